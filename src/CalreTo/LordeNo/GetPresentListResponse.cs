/*
 * Wraps the present list from a server reply and converts it to and from JSON. The string Parse
 * goes through JsonMapper.ToObject into the JsonData overload, which builds the instance with the
 * Create extension.
 */
using System.Linq;
using System.Collections.Generic;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
    public class GetPresentListResponse
    {
        public List<PresentContainer> PresentList {
            get;
            set;
        }
        public override string ToString()
        {
            // An empty list serialises as {"present_list":[]}, since joining zero items gives an
            // empty string.
            string[] ss = {
                "\"present_list\":" + "[" + string.Join( ",", (from i in PresentList select i.ToJson()).ToArray() ) + "]"
			};
            return "{" + string.Join( ",", ss ) + "}";
        }
        public static GetPresentListResponse Parse( string json ){
            return GetPresentListResponse.Parse( JsonMapper.ToObject( json ) );
        }
        
        public static GetPresentListResponse Parse( JsonData jsonData ){
            return jsonData.Create( (GetPresentListResponse)null );
        }
    }
}
