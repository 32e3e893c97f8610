/*
 * Holds an invited code and a campaign list from a JSON reply. Parse goes from text to JsonData to
 * an instance through Create, and ToString hand-writes the JSON object.
 */
using LitJson;
using LitJson.CalreTo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.LordeNo
{
	public class GetCampaignListResponse
	{
		public string InvitedCode { get; set; }

		public List<CampaignContainer> CampaignList { get; set; }

		public override String ToString()
		{
	        var outputs = new string[]{
				                    "\"invited_code\":" + InvitedCode.ToJson(),
				                    "\"campaign_list\":" + '[' + String.Join(",", CampaignList.Select(i => i.ToJson()).ToArray()) + ']',
					            };

	        return "{" + String.Join(",", outputs) + "}";
		}

		public static GetCampaignListResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetCampaignListResponse Parse(JsonData jsonData)
		{
			// The cast null only gives the argument the static type GetCampaignListResponse, which
			// selects the Create overload or type argument that applies.
			return jsonData.Create(null as GetCampaignListResponse);
		}
	}
}
