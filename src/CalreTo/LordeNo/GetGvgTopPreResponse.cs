/*
 * Carries a result code, an IsRefresh value and GvgMapAttackContainer entries, written out as one
 * JSON object by ToString and read back through either Parse overload.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class GetGvgTopPreResponse
	{
		public int Rescode { get; set; }
		public int IsRefresh { get; set; }
		public List<GvgMapAttackContainer> AttakerList { get; set; }

		public override string ToString()
		{
			// Elements are joined with commas inside brackets, so an empty AttakerList gives []
			// and a null one throws in Select.
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"is_refresh\":" + JsonExtensions.ToJson(IsRefresh),
				"\"attaker_list\":[" + string.Join(",", AttakerList.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static GetGvgTopPreResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetGvgTopPreResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (GetGvgTopPreResponse)null);
		}
	}
}
