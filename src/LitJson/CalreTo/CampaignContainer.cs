/*
 * Campaign record; ToJson serializes its public fields through JsonMapper, using the field names
 * as keys.
 */
namespace LitJson.CalreTo {
	public class CampaignContainer {
		
		
		public int campaign_id;
		public int campaign_type;
		public string campaign_name;
		public string campaign_text;
		public int is_get;
		
		public string ToJson() {
			return JsonMapper.ToJson(this);
		}
	}
	
}
