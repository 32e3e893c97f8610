/*
 * Holds a list of plain strings read from JSON. Parse goes through JsonData and Create, and
 * ToString writes the list under "gacha_recommend_url_list".
 */
using LitJson;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.LordeNo
{
	public class GetGachaRecommendListResponse
	{
		public List<string> GachaRecommendUrlList { get; set; }

		public override String ToString()
		{
	        // The static JsonExtensions.ToJson is passed to Select as a method group, so each
	        // string entry is encoded before the commas join them.
	        var outputs = new string[]{
				                    "\"gacha_recommend_url_list\":" + '[' + String.Join(",", GachaRecommendUrlList.Select(JsonExtensions.ToJson).ToArray()) + ']',
					            };

	        return "{" + String.Join(",", outputs) + "}";
		}

		public static GetGachaRecommendListResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetGachaRecommendListResponse Parse(JsonData jsonData)
		{
			return jsonData.Create(null as GetGachaRecommendListResponse);
		}
	}
}
