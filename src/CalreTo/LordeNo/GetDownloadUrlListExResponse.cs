/*
 * Response model for the download URL list, with hand-built JSON output and parsing through
 * LitJson.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
    public class GetDownloadUrlListExResponse
    {
        public List<UrlContainer> UrlList { get; set; }


        
        /// <summary>
        /// Builds {"url_list":[...]} by joining each item's ToJson output with commas; a null
        /// UrlList throws.
        /// </summary>
        public override string ToString()
        {
            string[] jsonArray = new string[] {
                "\"url_list\":[" + string.Join(",", UrlList.Select(i => i.ToJson()).ToArray()) + "]"
        };
            return "{" + string.Join(",", jsonArray) + "}";
        }



        public static GetDownloadUrlListExResponse Parse( string json ) {
            return GetDownloadUrlListExResponse.Parse(JsonMapper.ToObject( json ));
        }
        
        /// <summary>
        /// The cast null only selects the target type at compile time; JsonExtensions.Create does
        /// the actual mapping.
        /// </summary>
        public static GetDownloadUrlListExResponse Parse( JsonData jsonData ) {
            return JsonExtensions.Create( jsonData, (GetDownloadUrlListExResponse)null );
        }


    }
}
