/*
 * Response model for a box gacha reset, carrying a result code, the new card list and its integer
 * flag list, parsed from a JSON string or an already parsed JsonData tree.
 */
using LitJson;
using System.Linq;
using System.Collections.Generic;
using LitJson.CalreTo;

namespace CalreTo.LordeNo {
	public class BoxGachaResetResponse {
		public BoxGachaResetResponse() {}
		
		public int Rescode { get; set; }
		public List<MasterCardContainer> BoxCardList { get; set; }
		public List<int> BoxCardListFlag { get; set; }
		
		/// <summary>
		/// Writes rescode, box_card_list and box_card_list_flag as one JSON object; either list
		/// being null makes Select throw.
		/// </summary>
		public override string ToString() {
			List<string> itemList = new List<string>();
			itemList.Add("\"rescode\":" + JsonExtensions.ToJson(this.Rescode));
			itemList.Add("\"box_card_list\":[" + string.Join(",", BoxCardList.Select(i => i.ToJson()).ToArray()) + "]");
			itemList.Add("\"box_card_list_flag\":[" + string.Join(",", BoxCardListFlag.Select(i => JsonExtensions.ToJson(i)).ToArray()) + "]");
			return "{" + string.Join(",", itemList.ToArray()) + "}";
		}
		
		public static BoxGachaResetResponse Parse(string json) {
			return Parse(JsonMapper.ToObject(json));
		}
		
		public static BoxGachaResetResponse Parse(JsonData jsonData) {
			return JsonExtensions.Create<BoxGachaResetResponse>(jsonData, null);
		}
	}
}
