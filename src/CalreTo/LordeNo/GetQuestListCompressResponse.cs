/*
 * Holds a quest list response made of a result code and thirteen lists: two of quest map
 * containers, eight of event quest containers, and one list each of URL, raid info and user base
 * containers. ToString writes all of these as one JSON object. Parse(string) builds a LitJson tree
 * with JsonMapper, and Parse(JsonData) fills a new instance from it through the Create extension.
 */
using System;
using System.Collections.Generic;
using LitJson;
using LitJson.CalreTo;
using System.Linq;
namespace CalreTo.LordeNo
{
    public class GetQuestListCompressResponse
    {
        public GetQuestListCompressResponse()
        {

        }

        /// <summary>
        /// Result code of the call, written first as a bare number.
        /// </summary>
        public Int32 Rescode { get; set; }
        public List<QuestMapContainer> Questlist { get; set; }
        public List<QuestMapContainer> Exquestlist { get; set; }
        public List<EventQuestContainer> Guerrillalist { get; set; }
        public List<EventQuestContainer> Dailylist { get; set; }
        public List<EventQuestContainer> Storylist { get; set; }
        public List<EventQuestContainer> Droplist { get; set; }
        public List<EventQuestContainer> Raidlist { get; set; }
        public List<EventQuestContainer> Musoulist { get; set; }
        public List<EventQuestContainer> Splist { get; set; }
        public List<EventQuestContainer> Splist2 { get; set; }
        public List<UrlContainer> UrlList { get; set; }
        public List<RaidInfoContainer> RaidInfo { get; set; }
        public List<UserBaseContainer> UserBase { get; set; }

        public override string ToString()
        {
            // Each member is built as a quoted key followed by a bracketed, comma-joined list of
            // the items' ToJson output. For example, an empty Droplist becomes "droplist":[], and
            // two items become "droplist":[a,b]. The members are then joined with commas inside
            // braces in the order listed here. Every list must be non-null, because Select on a
            // null list throws. So a response with any list left unset cannot be printed.
            string[] member = new string[] {
                "\"rescode\":" + this.Rescode.ToJson(),
                "\"questlist\":[" + string.Join(",", Questlist.Select(i => i.ToJson()).ToArray()) + "]",
                "\"exquestlist\":[" + string.Join(",", Exquestlist.Select(i => i.ToJson()).ToArray()) + "]",
                "\"guerrillalist\":[" + string.Join(",", Guerrillalist.Select(i => i.ToJson()).ToArray()) + "]",
                "\"dailylist\":[" + string.Join(",", Dailylist.Select(i => i.ToJson()).ToArray()) + "]",
                "\"storylist\":[" + string.Join(",", Storylist.Select(i => i.ToJson()).ToArray()) + "]",
                "\"droplist\":[" + string.Join(",", Droplist.Select(i => i.ToJson()).ToArray()) + "]",
                "\"raidlist\":[" + string.Join(",", Raidlist.Select(i => i.ToJson()).ToArray()) + "]",
                "\"musoulist\":[" + string.Join(",", Musoulist.Select(i => i.ToJson()).ToArray()) + "]",
                "\"splist\":[" + string.Join(",", Splist.Select(i => i.ToJson()).ToArray()) + "]",
                "\"splist2\":[" + string.Join(",", Splist2.Select(i => i.ToJson()).ToArray()) + "]",
                "\"url_list\":[" + string.Join(",", UrlList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"raid_info\":[" + string.Join(",", RaidInfo.Select(i => i.ToJson()).ToArray()) + "]",
                "\"user_base\":[" + string.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]",
            };

            // The array has no trailing member, so the commas from string.Join fall only between
            // members.
            return "{" + string.Join(",", member) + "}";
        }

        public static GetQuestListCompressResponse Parse(string json)
        {
            return GetQuestListCompressResponse.Parse(JsonMapper.ToObject(json));
        }
        public static GetQuestListCompressResponse Parse(JsonData jsonData)
        {
            return jsonData.Create((GetQuestListCompressResponse)null);
        }
    }
}
