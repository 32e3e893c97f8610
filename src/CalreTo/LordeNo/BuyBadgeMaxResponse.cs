/*
 * Holds a result code and a list of user base containers, turns them into a JSON object string in
 * ToString, and is built by Parse from JSON text, which JsonMapper.ToObject parses before the
 * JsonData overload takes over.
 */
using System.Linq;
using System.Collections.Generic;
using litjson = LitJson.CalreTo;

namespace CalreTo.LordeNo
{
    public class BuyBadgeMaxResponse
    {
        public BuyBadgeMaxResponse()
        {
        }

        // Properties =============================================================

        public int Rescode { get; set; }

        public List<litjson.UserBaseContainer> UserBase { get; set; }

        // ========================================================================

        public override string ToString()
        {
            // UserBase must not be null, because Select throws on a null source; an empty list
            // writes "user_base":[].
            string[] arr = new string[]
            {
                "\"rescode\":" + Rescode.ToJson(),
                "\"user_base\":[" + string.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]",
            };

            return "{" + string.Join(",", arr) + "}";
        }

        public static BuyBadgeMaxResponse Parse(string json)
        {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }

        public static BuyBadgeMaxResponse Parse(LitJson.JsonData jsonData)
        {
            return jsonData.Create((BuyBadgeMaxResponse)null);
        }
    }
}
