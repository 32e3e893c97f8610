/*
 * Holds the reply to using a quest skip item: rescode and five lists for quests, level-up user
 * data, user base, skip items and skipped quests. Parse builds it through JsonData, and ToString
 * writes every list as a JSON array of each entry's ToJson.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class UseQuestSkipItemResponse
	{
		public int Rescode { get; set; }
		public List<DbResQuest> Quest { get; set; }
		public List<QuestLvUpUserContainer> LvUpUser { get; set; }
		public List<UserBaseContainer> UserBase { get; set; }
		public List<GetQuestSkipItemContainer> SkipItem { get; set; }
		public List<SkipQuestContainer> SkipQuestList { get; set; }

		public override string ToString()
		{
			// All five lists must be non-null here, or Select throws; an empty one writes an empty
			// array, and the keys come out in this array's order.
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"quest\":[" + string.Join(",", Quest.Select(i => i.ToJson()).ToArray()) + "]",
				"\"lv_up_user\":[" + string.Join(",", LvUpUser.Select(i => i.ToJson()).ToArray()) + "]",
				"\"user_base\":[" + string.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]",
				"\"skip_item\":[" + string.Join(",", SkipItem.Select(i => i.ToJson()).ToArray()) + "]",
				"\"skip_quest_list\":[" + string.Join(",", SkipQuestList.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static UseQuestSkipItemResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static UseQuestSkipItemResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (UseQuestSkipItemResponse)null);
		}
	}
}
