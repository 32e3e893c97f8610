/*
 * Wraps a single list of URL containers: Parse builds it from JSON text through a JsonData tree,
 * and ToString emits the list under the "url_list" key.
 */
using LitJson;
using LitJson.CalreTo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.LordeNo
{
	public class GetDownloadUrlListResponse
	{
		public List<UrlContainer> UrlList { get; set; }

		/// <summary>
		/// A null UrlList makes Select throw, and an empty one yields "url_list":[].
		/// </summary>
		public override String ToString()
		{
	        var outputs = new string[]{
				                    "\"url_list\":" + '[' + String.Join(",", UrlList.Select(i => i.ToJson()).ToArray()) + ']',
					            };

	        return "{" + String.Join(",", outputs) + "}";
		}

		public static GetDownloadUrlListResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetDownloadUrlListResponse Parse(JsonData jsonData)
		{
			return jsonData.Create(null as GetDownloadUrlListResponse);
		}
	}
}
