/*
 * Maps a card quest list reply, a result code and quest entries, to and from JSON; ToString writes
 * the keys in declaration order.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class GetCardQuestListResponse
	{
		public int Rescode { get; set; }
		public List<CardQuestContainer> QuestList { get; set; }

		public override string ToString()
		{
			// Each quest entry renders itself through ToJson, and a null QuestList makes Select
			// throw.
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"quest_list\":[" + string.Join(",", QuestList.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static GetCardQuestListResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetCardQuestListResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (GetCardQuestListResponse)null);
		}
	}
}
