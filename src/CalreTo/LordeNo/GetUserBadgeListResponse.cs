/*
 * Holds a user badge list and a detail card list, with no result code, and writes them to a JSON
 * object string in ToString. Parse builds the object from JSON text, which JsonMapper.ToObject
 * turns into a JsonData tree before Create runs.
 */
using System.Linq;
using System.Collections.Generic;
using litjson = LitJson.CalreTo;

namespace CalreTo.LordeNo
{
    public class GetUserBadgeListResponse
    {
        public GetUserBadgeListResponse()
        {
        }

        // Properties =============================================================

        public List<litjson.UserBadgeContainer> UserBadgeList { get; set; }

        public List<litjson.UserDetailCardContainer> UserCardList { get; set; }

        // ========================================================================

        public override string ToString()
        {
            // The badge list is written before the card list, and Select throws if either one is
            // null.
            string[] arr = new string[]
            {
                "\"user_badge_list\":[" + string.Join(",", UserBadgeList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"user_card_list\":[" + string.Join(",", UserCardList.Select(i => i.ToJson()).ToArray()) + "]",
            };

            return "{" + string.Join(",", arr) + "}";
        }

        public static GetUserBadgeListResponse Parse(string json)
        {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }

        public static GetUserBadgeListResponse Parse(LitJson.JsonData jsonData)
        {
            // Create is given a typed null so that the call resolves for this response type.
            return jsonData.Create((GetUserBadgeListResponse)null);
        }
    }
}
