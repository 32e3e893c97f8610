/*
 * Holds the four lists returned by the duel top request and converts them to and from JSON.
 * ToString builds the JSON text by hand, serializing each element with ToJson and joining with
 * commas. Parse reads text with LitJson's JsonMapper and passes the tree to JsonExtensions.Create
 * to fill the properties.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
    public class DuelGetTopResponse
    {
        public List<DuelTopSelfContainer> Self { get; set; }
        public List<DuelTopMatchingContainer> Matching { get; set; }
        public List<DuelEventContainer> EventInfo { get; set; }
        public List<SupportDeckContainer> UserDeckList { get; set; }

        public override string ToString()
        {
            // All four lists must be set, because Enumerable.Select throws ArgumentNullException
            // on a null source; an empty list gives an empty array such as "self":[].
            string[] json_set = {
                "\"self\":[" + string.Join(",", Self.Select(i => i.ToJson()).ToArray()) + "]",
                "\"matching\":[" + string.Join(",", Matching.Select(i => i.ToJson()).ToArray()) + "]",
                "\"event_info\":[" + string.Join(",", EventInfo.Select(i => i.ToJson()).ToArray()) + "]",
                "\"user_deck_list\":[" + string.Join(",", UserDeckList.Select(i => i.ToJson()).ToArray()) + "]"
            };

            string json = "{" + string.Join(",", json_set) + "}";
            return json;
        }

        public static DuelGetTopResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }

        public static DuelGetTopResponse Parse(JsonData jsonData)
        {
            return JsonExtensions.Create(jsonData, (DuelGetTopResponse)null);
        }
    }
}
