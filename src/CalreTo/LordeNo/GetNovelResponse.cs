/*
 * Carries a novel response: a result code, three integer id lists and the novel data string. Parse
 * reads it from JSON text or from a LitJson JsonData, and ToString rebuilds a JSON object by hand
 * from the five fields.
 */
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.LordeNo
{
    public class GetNovelResponse
    {
        public int Rescode { get; set; }
        public List<int> Loadimglist { get; set; }
        public List<int> Loadbgilist { get; set; }
        public List<int> Loadbgmlist { get; set; }
        public string Noveldata { get; set; }

        public override string ToString()
        {
            // Each list is joined with commas between brackets, so an empty list yields [] and all
            // three lists must be non-null.
            var properties = new List<string>
            {
                "\"rescode\":" + Rescode.ToJson(),
                "\"loadimglist\":" + "[" + string.Join(",", Loadimglist.Select(i => i.ToJson()).ToArray()) + "]",
                "\"loadbgilist\":" + "[" + string.Join(",", Loadbgilist.Select(i => i.ToJson()).ToArray()) + "]",
                "\"loadbgmlist\":" + "[" + string.Join(",", Loadbgmlist.Select(i => i.ToJson()).ToArray()) + "]",
                "\"noveldata\":" + Noveldata.ToJson(),
            };
            return "{" + string.Join(",", properties.ToArray()) + "}";
        }

        public static GetNovelResponse Parse(string json)
        {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }

        public static GetNovelResponse Parse(LitJson.JsonData jsonData)
        {
            return jsonData.Create<GetNovelResponse>(null);
        }
    }
}
