/*
 * Holds a hero upgrade quest top response, which is a list of event quest containers plus an
 * integer first-time value, and can write it back out as JSON. Parse(string) builds a LitJson
 * tree, and Parse(JsonData) fills a new instance through the Create extension.
 */
using System;
using System.Collections.Generic;
using LitJson;
using LitJson.CalreTo;
using System.Linq;
namespace CalreTo.LordeNo
{
    public class GetHeroUpgradeQuestTopResponse
    {
        public GetHeroUpgradeQuestTopResponse()
        {

        }

        public List<EventQuestContainer> QuestList { get; set; }
        public Int32 IsFirstTime { get; set; }

        public override string ToString()
        {
            // Members are written in this fixed order and joined with commas, e.g.
            // {"quest_list":[],"is_first_time":1}.
            string[] member = new string[] {
                "\"quest_list\":[" + string.Join(",", QuestList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"is_first_time\":" + this.IsFirstTime.ToJson(),
            };

            return "{" + string.Join(",", member) + "}";
        }

        public static GetHeroUpgradeQuestTopResponse Parse(string json)
        {
            return GetHeroUpgradeQuestTopResponse.Parse(JsonMapper.ToObject(json));
        }
        public static GetHeroUpgradeQuestTopResponse Parse(JsonData jsonData)
        {
            return jsonData.Create((GetHeroUpgradeQuestTopResponse)null);
        }
    }
}
