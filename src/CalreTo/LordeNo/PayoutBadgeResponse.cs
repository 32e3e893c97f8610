/*
 * Carries the badge payout reply: a result code, the user's updated badge list and money, which
 * SaleConfine writes back into the global data. Parse builds it from JSON text or a JsonData tree,
 * and ToString writes the three fields as JSON with snake_case keys.
 */
using LitJson;
using LitJson.CalreTo;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.LordeNo
{
    public class PayoutBadgeResponse
    {
        public int Rescode { get; set; }
        public List<UserBadgeContainer> UserBadgeList { get; set; }
        public int Money { get; set; }

        public override string ToString()
        {
            return "{"
                + string.Join(",", new string[] {
                    "\"rescode\":" + this.Rescode.ToJson(),
                    "\"user_badge_list\":[" + string.Join(",", this.UserBadgeList.Select(i => i.ToJson()).ToArray()) + "]",
                    "\"money\":" + this.Money.ToJson(),
                })
                + "}";
        }

        public static PayoutBadgeResponse Parse(string json)
        {
            // LitJson first parses the text into a JsonData tree, and the overload below maps that
            // tree.
            return Parse(JsonMapper.ToObject(json));
        }

        public static PayoutBadgeResponse Parse(JsonData jsonData)
        {
            return jsonData.Create((PayoutBadgeResponse)null);
        }
    }
}
