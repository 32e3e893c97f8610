/*
 * Holds the quest list from an event daily quest top response as event quest containers, and can
 * turn it back into JSON. Parse(string) first builds a LitJson tree, then Parse(JsonData) fills a
 * new instance through the Create extension.
 */
using System.Collections.Generic;
using LitJson;
using LitJson.CalreTo;
using System.Linq;
namespace CalreTo.LordeNo
{
    public class GetEventDailyQuestTopResponse
    {
        public GetEventDailyQuestTopResponse()
        {

        }

        public List<EventQuestContainer> QuestList { get; set; }

        public override string ToString()
        {
            // An empty QuestList gives {"quest_list":[]}, while a null QuestList throws when
            // Select is called on it.
            string[] member = new string[] {
                "\"quest_list\":[" + string.Join(",", QuestList.Select(i => i.ToJson()).ToArray()) + "]",
            };

            return "{" + string.Join(",", member) + "}";
        }

        public static GetEventDailyQuestTopResponse Parse(string json)
        {
            return GetEventDailyQuestTopResponse.Parse(JsonMapper.ToObject(json));
        }
        public static GetEventDailyQuestTopResponse Parse(JsonData jsonData)
        {
            return jsonData.Create((GetEventDailyQuestTopResponse)null);
        }
    }
}
