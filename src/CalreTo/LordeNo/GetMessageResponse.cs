/*
 * Holds one page of message containers and a next-page flag from a server reply, and converts it
 * to and from JSON. Parse turns a string into a LitJson tree and builds the instance with the
 * Create extension.
 */
using System.Linq;
using System.Collections.Generic;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
    public class GetMessageResponse
    {
        public List<MessageContainer> Messagelist {
            get;
            set;
        }
        public int Hasnext {
            get;
            set;
        }
        
        /// <summary>
        /// Builds the JSON by hand: each container is serialised with ToJson and the results are
        /// joined by commas inside brackets, so two items give {"messagelist":[a,b],"hasnext":1}.
        /// </summary>
        public override string ToString()
        {
            string[] ss = {
                "\"messagelist\":" + "[" + string.Join( ",", (from i in Messagelist select i.ToJson()).ToArray() ) + "]",
                "\"hasnext\":" + Hasnext.ToJson()
			};
            return "{" + string.Join( ",", ss ) + "}";
        }
        public static GetMessageResponse Parse( string json ){
            return GetMessageResponse.Parse( JsonMapper.ToObject( json ) );
        }
        
        public static GetMessageResponse Parse( JsonData jsonData ){
            return jsonData.Create( (GetMessageResponse)null );
        }
    }
}
