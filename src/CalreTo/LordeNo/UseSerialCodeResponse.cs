/*
 * Pairs a result code with a campaign list from a JSON reply. Parse turns the text into JsonData
 * and then into an instance through Create, and ToString rebuilds the JSON object.
 */
using LitJson;
using LitJson.CalreTo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.LordeNo
{
	public class UseSerialCodeResponse
	{
		public int Rescode { get; set; }

		public List<CampaignContainer> CampaignList { get; set; }

		public override String ToString()
		{
	        // CampaignList is written as a "campaign_list" array of its items' ToJson output, and
	        // a null list throws from Select.
	        var outputs = new string[]{
				                    "\"rescode\":" + Rescode.ToJson(),
				                    "\"campaign_list\":" + '[' + String.Join(",", CampaignList.Select(i => i.ToJson()).ToArray()) + ']',
					            };

	        return "{" + String.Join(",", outputs) + "}";
		}

		public static UseSerialCodeResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static UseSerialCodeResponse Parse(JsonData jsonData)
		{
			return jsonData.Create(null as UseSerialCodeResponse);
		}
	}
}
