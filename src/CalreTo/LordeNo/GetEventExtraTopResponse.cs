/*
 * Maps an event extra top reply, a list of event quests with no result code, between JSON and
 * objects.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class GetEventExtraTopResponse
	{
		public List<EventQuestContainer> QuestList { get; set; }

		public override string ToString()
		{
			// Each quest is written by its ToJson and joined by commas inside one quest_list
			// array.
			string[] fields = new string[]
			{
				"\"quest_list\":[" + string.Join(",", QuestList.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static GetEventExtraTopResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetEventExtraTopResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (GetEventExtraTopResponse)null);
		}
	}
}
