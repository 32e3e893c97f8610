/*
 * Shop entry extending MasterCardContainer with four prices, a buy limit, priority, the contents
 * and item details and a buy count. Parse and ToJson convert through JSON text with JsonMapper.
 */
namespace LitJson.CalreTo {
	public class DifficultEventShopContainer : MasterCardContainer {
		
		public int shop_id;
		public int contents_id;
		public string item_text;
		public int price1;
		public int price2;
		public int price3;
		public int price4;
		public int buy_limit;
		public int priority;
		/// <summary>
		/// These dates are strings, unlike the long start_date and end_date of
		/// DifficultEventInfoContainer.
		/// </summary>
		public string start_date;
		public string end_date;
		public int contents_type;
		public int contents_amount;
		public int item_id;
		public string item_name;
		/// <summary>
		/// Marked new, so if the base declares this name, access through a MasterCardContainer
		/// reference reaches the base member instead.
		/// </summary>
		new public int my_item_amount;
		public int buy_count;
		
		public static DifficultEventShopContainer Parse(JsonData jsonData) {
			return JsonMapper.ToObject<DifficultEventShopContainer>(jsonData.ToJson());
		}

		public string ToJson() {
			return JsonMapper.ToJson(this);
		}
	}
	
}
