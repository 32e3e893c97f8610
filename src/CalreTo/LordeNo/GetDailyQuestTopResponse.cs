/*
 * Holds the quest list from a daily quest top response as event quest containers, and can write it
 * back out as JSON. Parse(string) builds a LitJson tree with JsonMapper and passes it to
 * Parse(JsonData), which fills a new instance through the Create extension.
 */
using System.Collections.Generic;
using LitJson;
using LitJson.CalreTo;
using System.Linq;
namespace CalreTo.LordeNo
{
    public class GetDailyQuestTopResponse
    {
        public GetDailyQuestTopResponse()
        {

        }

        public List<EventQuestContainer> QuestList { get; set; }

        public override string ToString()
        {
            // QuestList must be non-null here, because Select on a null list throws.
            string[] member = new string[] {
                "\"quest_list\":[" + string.Join(",", QuestList.Select(i => i.ToJson()).ToArray()) + "]",
            };

            return "{" + string.Join(",", member) + "}";
        }

        public static GetDailyQuestTopResponse Parse(string json)
        {
            return GetDailyQuestTopResponse.Parse(JsonMapper.ToObject(json));
        }
        public static GetDailyQuestTopResponse Parse(JsonData jsonData)
        {
            return jsonData.Create((GetDailyQuestTopResponse)null);
        }
    }
}
