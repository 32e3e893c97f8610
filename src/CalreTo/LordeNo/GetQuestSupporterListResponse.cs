/*
 * Wraps a list of SupportUserListContainer entries, the same payload GetSpSupporterListResponse
 * carries, with JSON output in ToString and input through Parse.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class GetQuestSupporterListResponse
	{
		public List<SupportUserListContainer> SupportUserList { get; set; }

		public override string ToString()
		{
			string[] fields = new string[]
			{
				"\"support_user_list\":[" + string.Join(",", SupportUserList.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static GetQuestSupporterListResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		/// <summary>
		/// Returns whatever JsonExtensions.Create produces for this class from the given tree.
		/// </summary>
		public static GetQuestSupporterListResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (GetQuestSupporterListResponse)null);
		}
	}
}
