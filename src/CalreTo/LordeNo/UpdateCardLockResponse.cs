/*
 * Holds a result code and a lock value as ints. ToString writes them as a two-key JSON object, and
 * Parse rebuilds an instance from a string or from JsonData.
 */
using LitJson;

namespace CalreTo.LordeNo
{
    public class UpdateCardLockResponse
    {
        public UpdateCardLockResponse()
        {
        }

        public int Rescode { get; set; }
        /// <summary>
        /// is_lock is kept as an int, not a bool, so it serializes as a number.
        /// </summary>
        public int IsLock { get; set; }

        public override string ToString()
        {
            string[] ary =
            {
                "\"rescode\":" + Rescode.ToJson(),
                "\"is_lock\":" + IsLock.ToJson()
            };

            return "{" + string.Join(",", ary) + "}";
        }

        public static UpdateCardLockResponse Parse(string json)
        {
            JsonData jd = JsonMapper.ToObject(json);
            return Parse(jd);
        }

        public static UpdateCardLockResponse Parse(JsonData jsonData)
        {
            // The typed null only fixes the result type for Create.
            return jsonData.Create((UpdateCardLockResponse) null);
        }
    }
}
