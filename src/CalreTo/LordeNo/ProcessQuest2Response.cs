/*
 * Carries one integer result code for a quest reply, writing it out as a one-field JSON object and
 * reading it back from JSON.
 */
using LitJson;

namespace CalreTo.LordeNo
{
    public class ProcessQuest2Response
    {
        public ProcessQuest2Response() { }
    
        public int Rescode { get; set; }

        public override string ToString()
        {
            string[] temp_arr = new string[] {
                "\"rescode\":"
                    + JsonExtensions.ToJson(Rescode),
            };
            return "{" + string.Join(",", temp_arr) + "}";
        }

        public static ProcessQuest2Response Parse(string json)
        {
            // The text is parsed into LitJson JsonData first, so both Parse overloads share one
            // conversion path.
            return Parse(JsonMapper.ToObject(json)); ;
        }

        public static ProcessQuest2Response Parse(JsonData jsonData)
        {
            // The null is cast so the call is resolved against this response type.
            return JsonExtensions.Create(jsonData, (ProcessQuest2Response)null);
        }
    }

}
