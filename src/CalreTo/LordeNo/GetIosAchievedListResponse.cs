/*
 * Wraps one list of AchievedContainer entries, serialised by ToString and built from JSON text or
 * a JsonData tree by Parse.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class GetIosAchievedListResponse
	{
		public List<AchievedContainer> AchievedList { get; set; }

		public override string ToString()
		{
			string[] fields = new string[]
			{
				"\"achieved_list\":[" + string.Join(",", AchievedList.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", fields) + "}";
		}

		/// <summary>
		/// Text goes through JsonMapper.ToObject first, then the JsonData overload, so both entry
		/// points share one path.
		/// </summary>
		public static GetIosAchievedListResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetIosAchievedListResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (GetIosAchievedListResponse)null);
		}
	}
}
