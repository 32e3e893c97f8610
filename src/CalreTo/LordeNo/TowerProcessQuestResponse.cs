/*
 * Wraps one integer result code for a tower quest reply, with a ToString that emits JSON text and
 * Parse overloads that build it from JSON.
 */
using LitJson;

namespace CalreTo.LordeNo
{
    public class TowerProcessQuestResponse
    {
        public TowerProcessQuestResponse() { }
    
        public int Rescode { get; set; }

        public override string ToString()
        {
            string[] temp_arr = new string[] {
                "\"rescode\":"
                    + JsonExtensions.ToJson(Rescode),
            };
            // Joining the entries inside braces gives text shaped like {"rescode":…}, with the
            // value written by JsonExtensions.ToJson.
            return "{" + string.Join(",", temp_arr) + "}";
        }

        public static TowerProcessQuestResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json)); ;
        }

        public static TowerProcessQuestResponse Parse(JsonData jsonData)
        {
            return JsonExtensions.Create(jsonData, (TowerProcessQuestResponse)null);
        }
    }

}
