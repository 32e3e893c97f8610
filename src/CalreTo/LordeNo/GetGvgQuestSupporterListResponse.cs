/*
 * Carries the support user list for a gvg quest, with no result code, between JSON and objects;
 * ToString writes one support_user_list array.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class GetGvgQuestSupporterListResponse
	{
		public List<SupportUserListContainer> SupportUserList { get; set; }

		public override string ToString()
		{
			// Supporters are joined by commas, so three give [a,b,c] and none gives [].
			string[] fields = new string[]
			{
				"\"support_user_list\":[" + string.Join(",", SupportUserList.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static GetGvgQuestSupporterListResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetGvgQuestSupporterListResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (GetGvgQuestSupporterListResponse)null);
		}
	}
}
