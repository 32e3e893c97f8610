/*
 * Holds the first-download URL list parsed from JSON through LitJson, and writes it back as a JSON
 * object keyed url_list.
 */
using System.Linq;
using System.Collections.Generic;

namespace CalreTo.LordeNo
{
    public class GetFirstDownloadUrlListResponse
    {
        public List<LitJson.CalreTo.UrlContainer> UrlList { get; set; }

        public override string ToString()
        {
            // UrlList must be non-null here, as Select is applied to it directly; an empty list
            // gives "url_list":[].
            var properties = new List<string>
            {
                "\"url_list\":" + "[" + string.Join(",", UrlList.Select(i => i.ToJson()).ToArray()) + "]",
            };
            return "{" + string.Join(",", properties.ToArray()) + "}";
        }

        public static GetFirstDownloadUrlListResponse Parse(string json)
        {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }

        public static GetFirstDownloadUrlListResponse Parse(LitJson.JsonData jsonData)
        {
            return jsonData.Create<GetFirstDownloadUrlListResponse>(null);
        }
    }
}
