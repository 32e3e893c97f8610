/*
 * Holds a gacha lineup as a list of card containers. It writes its own JSON by joining each card's
 * ToJson output, and it builds instances from JSON text or from an already parsed LitJson tree.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
    public class GetGachaLineupResponse
    {
        public List<GachaDetailCardContainer> GachaList { get; set; }

        public override string ToString()
        {
            var jsons = new[]
            {
                "\"gacha_list\":[" + string.Join(",",
                 GachaList.Select(i => i.ToJson()).ToArray()) + "]",
            };

            return "{" + string.Join(",", jsons) + "}";
        }

        public static GetGachaLineupResponse Parse(string json)
        {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }

        public static GetGachaLineupResponse Parse(LitJson.JsonData jsonData)
        {
            return jsonData.Create((GetGachaLineupResponse)null);
        }
    }
}
