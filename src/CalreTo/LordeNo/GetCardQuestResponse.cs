/*
 * Maps a single card quest reply, holding a result code, quest data entries and two message
 * strings, between JSON and objects; ToString builds the text by hand.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class GetCardQuestResponse
	{
		public int Rescode { get; set; }
		public List<QuestDataContainer> QuestList { get; set; }
		public string RequireMsg { get; set; }
		public string RewardMsg { get; set; }

		public override string ToString()
		{
			// The message strings pass through JsonExtensions.ToJson and are not quoted here,
			// while the list gets its brackets from this code.
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"quest_list\":[" + string.Join(",", QuestList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"require_msg\":" + JsonExtensions.ToJson(RequireMsg),
				"\"reward_msg\":" + JsonExtensions.ToJson(RewardMsg)
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static GetCardQuestResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetCardQuestResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (GetCardQuestResponse)null);
		}
	}
}
