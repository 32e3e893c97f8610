/*
 * Holds the list of world area containers from a world area response, and can turn it back into
 * JSON. Parse(string) builds a LitJson tree, and Parse(JsonData) fills a new instance through the
 * Create extension.
 */
using System.Collections.Generic;
using LitJson;
using LitJson.CalreTo;
using System.Linq;
namespace CalreTo.LordeNo
{
    public class GetWorldAreaResponse
    {
        public GetWorldAreaResponse()
        {

        }

        public List<WorldAreaContainer> WorldAreaList { get; set; }

        public override string ToString()
        {
            // WorldAreaList must be non-null, because Select on null throws. An empty list gives
            // {"world_area_list":[]}.
            string[] member = new string[] {
                "\"world_area_list\":[" + string.Join(",", WorldAreaList.Select(i => i.ToJson()).ToArray()) + "]",
            };

            return "{" + string.Join(",", member) + "}";
        }

        public static GetWorldAreaResponse Parse(string json)
        {
            return GetWorldAreaResponse.Parse(JsonMapper.ToObject(json));
        }
        public static GetWorldAreaResponse Parse(JsonData jsonData)
        {
            return jsonData.Create((GetWorldAreaResponse)null);
        }
    }
}
