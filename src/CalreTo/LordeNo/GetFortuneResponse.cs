/*
 * Carries a fortune result code and rank list and converts them to and from JSON. ToString
 * assembles the object text by hand from each entry's own JsonMapper output. Parse turns text into
 * JsonData and builds the response from that.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
    public class GetFortuneResponse
    {
        public int Rescode { get; set; }
        public List<GachaFortuneRankContainer> FortuneInfo { get; set; }

        public override string ToString()
        {
            var jsons = new string[]
            {
                $"\"rescode\":{Rescode.ToJson()}",
                $"\"fortune_info\":[{string.Join ( ",", FortuneInfo.Select ( i => i.ToJson ( ) ).ToArray ( ) )}]",
            };

            return "{" + string.Join(",", jsons) + "}";
        }

        public static GetFortuneResponse Parse( string json )
        {
            return Parse( JsonMapper.ToObject( json ) );
        }

        public static GetFortuneResponse Parse( JsonData jsonData )
        {
            return jsonData.Create ( (GetFortuneResponse)null );
        }

    }
}
