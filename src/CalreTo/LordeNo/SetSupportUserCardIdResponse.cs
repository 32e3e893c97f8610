/*
 * Holds a result code and a support card id. ToString writes them as a two-key JSON object, and
 * the two Parse overloads rebuild an instance from JSON text or from parsed JsonData.
 */
using LitJson;

namespace CalreTo.LordeNo
{
    public class SetSupportUserCardIdResponse
    {
        public SetSupportUserCardIdResponse()
        {
        }

        public int Rescode { get; set; }
        public int SupportCardId { get; set; }

        public override string ToString()
        {
            // The JSON keys are fixed literals, so the output stays the same if the properties are
            // renamed.
            string[] ary =
            {
                "\"rescode\":" + Rescode.ToJson(),
                "\"support_card_id\":" + SupportCardId.ToJson()
            };

            return "{" + string.Join(",", ary) + "}";
        }

        public static SetSupportUserCardIdResponse Parse(string json)
        {
            JsonData jd = JsonMapper.ToObject(json);
            return Parse(jd);
        }

        public static SetSupportUserCardIdResponse Parse(JsonData jsonData)
        {
            // The cast null carries no data; it selects the type Create returns.
            return jsonData.Create((SetSupportUserCardIdResponse) null);
        }
    }
}
