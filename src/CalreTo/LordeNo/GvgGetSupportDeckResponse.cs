/*
 * Holds a reply made of a result code and a list of support deck containers, writes it back as a
 * JSON object string in ToString, and builds instances from JSON text or an already parsed
 * JsonData tree.
 */
using System.Collections.Generic;
using LitJson.CalreTo;
using System.Linq;

namespace CalreTo.LordeNo
{
    public class GvgGetSupportDeckResponse
    {
        public int Rescode { get; set; }
        public List<SupportDeckContainer> UserDeckList { get; set; }

        public override string ToString()
        {
            // Select throws on a null UserDeckList, so ToString needs the list set. Each element's
            // own ToJson text is joined with commas inside the brackets.
            var els = new string[]
            {
                "\"rescode\":" + Rescode.ToJson(),
                "\"user_deck_list\":[" + string.Join(",", UserDeckList.Select(i => i.ToJson()).ToArray()) + "]",
            };

            return @"{" + string.Join(",", els) + @"}";
        }

        public static GvgGetSupportDeckResponse Parse(string json)
        {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }

        public static GvgGetSupportDeckResponse Parse(LitJson.JsonData jsonData)
        {
            return jsonData.Create(default(GvgGetSupportDeckResponse));
        }
    }
}
