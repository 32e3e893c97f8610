/*
 * Holds one response made of counts, ranks and lists of container objects, with snake_case JSON
 * names such as "kill_count" and "boss_list". The two Parse overloads turn JSON into an instance.
 * The string overload reads the text into JsonData and passes it to the JsonData overload, which
 * hands the mapping to the Create extension. ToString turns the instance back into JSON text.
 */
using System.Linq;
using System.Collections.Generic;
using LitJson;
using LitJson.CalreTo;


namespace CalreTo.LordeNo
{
    public class GetMusouTopResponse
    {
        public int Rescode { get; set; }
        public int KillCount { get; set; }
        public List<MusouQuestContainer> BossList { get; set; }
        public List<UserBaseContainer> UserBase { get; set; }
        public List<PresentContainer> GetReward { get; set; }
        public List<PresentContainer> NextReward { get; set; }
        public List<MusouInfoContainer> MusouInfo { get; set; }
        public int TotalRank { get; set; }
        public int DailyRank { get; set; }

        /// <summary>
        /// Builds the JSON object by hand. Each list becomes an array of its elements' ToJson
        /// results joined by commas, so an empty BossList gives "boss_list":[]. Every list must be
        /// non-null, since Select is called on each one.
        /// </summary>
        public override string ToString ()
        {
            var items = new string[]
            {
                "\"rescode\":" + Rescode.ToJson(),
                "\"kill_count\":" + KillCount.ToJson(),
                "\"boss_list\":[" + string.Join(",", BossList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"user_base\":[" + string.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]",
                "\"get_reward\":[" + string.Join(",", GetReward.Select(i => i.ToJson()).ToArray()) + "]",
                "\"next_reward\":[" + string.Join(",", NextReward.Select(i => i.ToJson()).ToArray()) + "]",
                "\"musou_info\":[" + string.Join(",", MusouInfo.Select(i => i.ToJson()).ToArray()) + "]",
                "\"total_rank\":" + TotalRank.ToJson(),
                "\"daily_rank\":" + DailyRank.ToJson(),
            };

            return "{" + string.Join(",", items) + "}";
        }

        /// <summary>
        /// Reads the text into JsonData and passes the result to the JsonData overload.
        /// </summary>
        public static GetMusouTopResponse Parse (string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }

        public static GetMusouTopResponse Parse (JsonData jsonData)
        {
            return jsonData.Create<GetMusouTopResponse>(null);
		}
    }
}
