/*
 * Holds a result code and a support card id. ToString writes them by hand as a two-key JSON
 * object. The string Parse converts the text to JsonData with JsonMapper and defers to the
 * JsonData overload.
 */
using LitJson;

namespace CalreTo.LordeNo
{
    public class SetGvgSupportUserCardIdResponse
    {
        public SetGvgSupportUserCardIdResponse()
        {
        }

        public int Rescode { get; set; }
        public int SupportCardId { get; set; }

        public override string ToString()
        {
            // The keys are written in snake_case, not as the PascalCase property names, so
            // renaming a property leaves the output unchanged.
            string[] ary =
            {
                "\"rescode\":" + Rescode.ToJson(),
                "\"support_card_id\":" + SupportCardId.ToJson()
            };

            return "{" + string.Join(",", ary) + "}";
        }

        public static SetGvgSupportUserCardIdResponse Parse(string json)
        {
            JsonData jd = JsonMapper.ToObject(json);
            return Parse(jd);
        }

        public static SetGvgSupportUserCardIdResponse Parse(JsonData jsonData)
        {
            // The typed null only tells Create which result type to build.
            return jsonData.Create((SetGvgSupportUserCardIdResponse) null);
        }
    }
}
