/*
 * Holds the result code of the duel defense deck request. It is built from JSON through LitJson
 * and written back by ToString as a one-field JSON object.
 */
using LitJson;

namespace CalreTo.LordeNo
{
    public class DuelSetDeckDefenseResponse
    {
        public DuelSetDeckDefenseResponse() {}

        public int Rescode
        {
            get;
            set;
        }

        public override string ToString()
        {
            var json = new[] {
                "\"rescode\":" + JsonExtensions.ToJson(this.Rescode)
            };

            return "{" + string.Join(",", json) + "}";
        }

        public static DuelSetDeckDefenseResponse Parse(string json)
        {
            // Parses the text into a JsonData tree first, then hands that tree to the JsonData
            // overload.
            return Parse(JsonMapper.ToObject(json));
        }

        public static DuelSetDeckDefenseResponse Parse(JsonData jsonData)
        {
            return JsonExtensions.Create<DuelSetDeckDefenseResponse>(jsonData, null);
        }
    }
}
