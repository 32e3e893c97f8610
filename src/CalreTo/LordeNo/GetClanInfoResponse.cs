/*
 * Maps a clan info response to and from JSON. Both Parse overloads end in the Create call on
 * JsonData, and ToString builds a "clan_info" array by calling ToJson on each ClanInfo entry, so
 * ClanInfo must not be null there.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
    public class GetClanInfoResponse
    {
        public List<ClanListContainer> ClanInfo { get; set; }

        public override string ToString()
        {
            var results = new[] {
                "\"clan_info\":[" + string.Join(",", ClanInfo.Select(i => i.ToJson()).ToArray()) + "]"
            };
            return "{" + string.Join(",", results) + "}";
        }


        public static GetClanInfoResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }

        public static GetClanInfoResponse Parse(JsonData jsonData)
        {
            return jsonData.Create((GetClanInfoResponse) null);
        }
    }
}
