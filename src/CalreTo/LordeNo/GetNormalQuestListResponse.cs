/*
 * Carries a result code plus five lists from one JSON reply: normal and extra quest maps, URLs,
 * raid info and user base. Parse turns text into JsonData and then into an instance through
 * Create, and ToString reassembles the JSON object by hand.
 */
using LitJson;
using LitJson.CalreTo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.LordeNo
{
	public class GetNormalQuestListResponse
	{
		public int Rescode { get; set; }

		public List<QuestMapNormalContainer> Questlist { get; set; }

		public List<QuestMapNormalContainer> Exquestlist { get; set; }

		public List<UrlContainer> UrlList { get; set; }

		public List<RaidInfoContainer> RaidInfo { get; set; }

		public List<UserBaseContainer> UserBase { get; set; }

		/// <summary>
		/// Writes six keys in a fixed order. Questlist and Exquestlist map to "questlist" and
		/// "exquestlist" without underscores, while the other fields use snake_case.
		/// </summary>
		public override String ToString()
		{
	        // All five lists must be non-null, or Select throws before any text is returned.
	        var outputs = new string[]{
				                    "\"rescode\":" + Rescode.ToJson(),
				                    "\"questlist\":" + '[' + String.Join(",", Questlist.Select(i => i.ToJson()).ToArray()) + ']',
				                    "\"exquestlist\":" + '[' + String.Join(",", Exquestlist.Select(i => i.ToJson()).ToArray()) + ']',
				                    "\"url_list\":" + '[' + String.Join(",", UrlList.Select(i => i.ToJson()).ToArray()) + ']',
				                    "\"raid_info\":" + '[' + String.Join(",", RaidInfo.Select(i => i.ToJson()).ToArray()) + ']',
				                    "\"user_base\":" + '[' + String.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + ']',
					            };

	        return "{" + String.Join(",", outputs) + "}";
		}

		public static GetNormalQuestListResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetNormalQuestListResponse Parse(JsonData jsonData)
		{
			return jsonData.Create(null as GetNormalQuestListResponse);
		}
	}
}
