/*
 * Wraps the result code returned when the guild battle deck is set. Parse turns JSON text or a
 * JsonData tree into an instance, and ToString writes it back as JSON.
 */
using LitJson;

namespace CalreTo.LordeNo
{
    public class SetGvgDeckResponse
    {
        public SetGvgDeckResponse() {}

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

        public static SetGvgDeckResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }

        public static SetGvgDeckResponse Parse(JsonData jsonData)
        {
            return JsonExtensions.Create<SetGvgDeckResponse>(jsonData, null);
        }
    }
}
