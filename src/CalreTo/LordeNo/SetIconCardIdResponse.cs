/*
 * Holds a result code and an icon card id. ToString writes them as a two-key JSON object. The
 * string Parse goes through JsonMapper.ToObject and the JsonData overload.
 */
using LitJson;

namespace CalreTo.LordeNo
{
    public class SetIconCardIdResponse
    {
        public SetIconCardIdResponse()
        {
        }

        public int Rescode { get; set; }
        public int IconCardId { get; set; }

        public override string ToString()
        {
            // The JSON keys rescode and icon_card_id are fixed strings, separate from the property
            // names.
            string[] ary =
            {
                "\"rescode\":" + Rescode.ToJson(),
                "\"icon_card_id\":" + IconCardId.ToJson()
            };

            return "{" + string.Join(",", ary) + "}";
        }

        public static SetIconCardIdResponse Parse(string json)
        {
            JsonData jd = JsonMapper.ToObject(json);
            return Parse(jd);
        }

        public static SetIconCardIdResponse Parse(JsonData jsonData)
        {
            // The null argument is cast only to give Create its target type.
            return jsonData.Create((SetIconCardIdResponse) null);
        }
    }
}
