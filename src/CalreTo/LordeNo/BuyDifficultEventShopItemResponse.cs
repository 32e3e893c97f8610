/*
 * Holds the reply to buying a difficult-event shop item: an integer result code, event info
 * entries and shop entries. ToString hand-builds a JSON object with snake_case keys, and Parse
 * reads either JSON text or a JsonData tree into an instance.
 */
namespace CalreTo.LordeNo {
	using LitJson;
	using LitJson.CalreTo;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.Serialization;
		
	public class BuyDifficultEventShopItemResponse {
	
		public int Rescode { get; set; }
		public List<LitJson.CalreTo.DifficultEventInfoContainer> EventInfo { get; set; }
		public List<LitJson.CalreTo.DifficultEventShopContainer> ShopItemList { get; set; }
		
		// Methods
		
		public override string ToString() {
			// Select throws if either list is null, and an empty list gives "[]".
			var fields = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
				"\"event_info\":[" + string.Join(",", EventInfo.Select(i => i.ToJson()).ToArray()) + "]",
				"\"shop_item_list\":[" + string.Join(",", ShopItemList.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", fields) + "}";
		}
		
		/// <summary>
		/// The string overload reads the text into a JsonData tree and then defers to the JsonData
		/// overload.
		/// </summary>
		public static BuyDifficultEventShopItemResponse Parse(string json) {
			return Parse(JsonMapper.ToObject(json));
		}
		public static BuyDifficultEventShopItemResponse Parse(JsonData jsonData) {
			return jsonData.Create((BuyDifficultEventShopItemResponse)null);
		}
	}
}
