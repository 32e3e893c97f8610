/*
 * Holds one integer result code for a duel quest reply and moves it between JSON text and LitJson
 * data through the JsonExtensions helpers.
 */
using LitJson;

namespace CalreTo.LordeNo
{
    public class DuelProcessQuestResponse
    {
        public DuelProcessQuestResponse() { }
    
        public int Rescode { get; set; }

        public override string ToString()
        {
            // Builds a single "rescode" entry; the trailing comma in the initializer adds no array
            // element.
            string[] temp_arr = new string[] {
                "\"rescode\":"
                    + JsonExtensions.ToJson(Rescode),
            };
            return "{" + string.Join(",", temp_arr) + "}";
        }

        public static DuelProcessQuestResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json)); ;
        }

        public static DuelProcessQuestResponse Parse(JsonData jsonData)
        {
            return JsonExtensions.Create(jsonData, (DuelProcessQuestResponse)null);
        }
    }

}
