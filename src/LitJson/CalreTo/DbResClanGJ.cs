/*
 * Row tying a clan and a user to an integer property_id and value at a date; JsonMapper serializes
 * it.
 */
namespace LitJson.CalreTo {
	public class DbResClanGJ {
		
		
		public long id;
		public long clan_id;
		public long user_id;
		public int property_id;
		public int value;
		public System.DateTime date;
		
		public string ToJson() {
			return JsonMapper.ToJson(this);
		}
	}
	
	
}
