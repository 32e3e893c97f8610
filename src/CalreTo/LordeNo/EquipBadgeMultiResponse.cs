/*
 * Holds a result code, a list of detail card containers and a list of badge containers. ToString
 * writes them out as one JSON object string, and Parse builds the object from JSON text or from an
 * already parsed JsonData tree. The text overload parses with JsonMapper.ToObject and hands the
 * tree on.
 */
using System.Linq;
using System.Collections.Generic;
using litjson = LitJson.CalreTo;

namespace CalreTo.LordeNo
{
    public class EquipBadgeMultiResponse
    {
        public EquipBadgeMultiResponse()
        {
        }

        // Properties =============================================================

        public int Rescode { get; set; }

        public List<litjson.UserDetailCardContainer> UserCardList { get; set; }

        public List<litjson.UserBadgeContainer> UserBadgeList { get; set; }

        // ========================================================================

        public override string ToString()
        {
            // Keys come out in the order rescode, user_card_list, user_badge_list, and Select
            // throws if either list is null.
            string[] arr = new string[]
            {
                        "\"rescode\":" + Rescode.ToJson(),
                        "\"user_card_list\":[" + string.Join(",", UserCardList.Select(i => i.ToJson()).ToArray()) + "]",
                        "\"user_badge_list\":[" + string.Join(",", UserBadgeList.Select(i => i.ToJson()).ToArray()) + "]",
            };

            return "{" + string.Join(",", arr) + "}";
        }

        public static EquipBadgeMultiResponse Parse(string json)
        {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }

        public static EquipBadgeMultiResponse Parse(LitJson.JsonData jsonData)
        {
            // Casting null to the response type only gives Create a type to resolve against.
            return jsonData.Create((EquipBadgeMultiResponse)null);
        }
    }
}
