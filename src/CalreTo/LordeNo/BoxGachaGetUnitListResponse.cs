/*
 * Response model for the box gacha unit list: a result code, the card list and two integer lists
 * of flags and limited markers. Either Parse overload fills it from JSON through
 * JsonExtensions.Create.
 */
using LitJson;
using System.Linq;
using System.Collections.Generic;
using LitJson.CalreTo;

namespace CalreTo.LordeNo {
	public class BoxGachaGetUnitListResponse {
		public BoxGachaGetUnitListResponse() {}
		
		public int Rescode { get; set; }
		public List<MasterCardContainer> BoxCardList { get; set; }
		public List<int> BoxCardListFlag { get; set; }
		public List<int> BoxCardListLimited { get; set; }
		
		/// <summary>
		/// Builds the JSON object by hand in the order rescode, box_card_list, box_card_list_flag,
		/// box_card_list_limited; a null list makes its Select throw.
		/// </summary>
		public override string ToString() {
			List<string> itemList = new List<string>();
			itemList.Add("\"rescode\":" + JsonExtensions.ToJson(this.Rescode));
			itemList.Add("\"box_card_list\":[" + string.Join(",", BoxCardList.Select(i => i.ToJson()).ToArray()) + "]");
			itemList.Add("\"box_card_list_flag\":[" + string.Join(",", BoxCardListFlag.Select(i => JsonExtensions.ToJson(i)).ToArray()) + "]");
			itemList.Add("\"box_card_list_limited\":[" + string.Join(",", BoxCardListLimited.Select(i => JsonExtensions.ToJson(i)).ToArray()) + "]");
			return "{" + string.Join(",", itemList.ToArray()) + "}";
		}
		
		public static BoxGachaGetUnitListResponse Parse(string json) {
			return Parse(JsonMapper.ToObject(json));
		}
		
		public static BoxGachaGetUnitListResponse Parse(JsonData jsonData) {
			return JsonExtensions.Create<BoxGachaGetUnitListResponse>(jsonData, null);
		}
	}
}
