/*
 * Event info entry with four trade_item ids, each paired by number with count1 to count4, long
 * start and end dates and a webview URL.
 */
namespace LitJson.CalreTo {
	public class DifficultEventInfoContainer {
		
		
		public int event_id;
		public int shop_group_id;
		public int card_id;
		public int trade_item1;
		public int trade_item2;
		public int trade_item3;
		public int trade_item4;
		public int count1;
		public int count2;
		public int count3;
		public int count4;
		public long start_date;
		public long end_date;
		public string webview_url;
		
		/// <summary>
		/// Parse re-serializes the tree to text and maps that text back into a new instance.
		/// </summary>
		public static DifficultEventInfoContainer Parse(JsonData jsonData) {
			return JsonMapper.ToObject<DifficultEventInfoContainer>(jsonData.ToJson());
		}

		public string ToJson() {
			return JsonMapper.ToJson(this);
		}
	}
	
}
