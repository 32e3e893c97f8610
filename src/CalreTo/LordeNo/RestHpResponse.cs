/*
 * Holds a server reply that carries only a result code. It is written back out as a one-field JSON
 * object and read in through LitJson via the shared JsonExtensions helpers.
 */
namespace CalreTo.LordeNo
{
    public class RestHpResponse
    {
        public int Rescode { get; set; }

        public override string ToString()
        {
            string[] fields = new string[] { "\"rescode\":" + JsonExtensions.ToJson(Rescode) };
            return "{" + string.Join(",", fields) + "}";
        }

        public static RestHpResponse Parse(string json)
        {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }

        public static RestHpResponse Parse(LitJson.JsonData jsonData)
        {
            return JsonExtensions.Create(jsonData, (RestHpResponse)null);
        }
    }
}
