/*
 * Holds a result code and a list of strings under visited_list, converting them to JSON in
 * ToString and from JSON in Parse.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace CalreTo.LordeNo
{
    using Param = Dictionary<string, object>;

    public class SetUserVisitedResponse
    {
        public int Rescode { get; set; }
        public List<string> VisitedList { get; set; }

        public override string ToString()
        {
            // Each visited string goes through its ToJson extension, so an empty VisitedList gives
            // visited_list:[] and a null one throws.
            var parameters = new List<string>
            {
                "\"rescode\":" + Rescode.ToJson(),
                "\"visited_list\":[" + string.Join(",", VisitedList.Select(x => x.ToJson()).ToArray()) + "]"
            };
            return "{" + string.Join(",", parameters.ToArray()) + "}";
        }

        public static SetUserVisitedResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }
        public static SetUserVisitedResponse Parse(JsonData jsonData)
        {
            return JsonExtensions.Create(jsonData, (SetUserVisitedResponse)null);
        }
    }
}
