/*
 * Clan board entry keyed by id, clan and user, with a type, message and date; JsonMapper
 * serializes it.
 */
namespace LitJson.CalreTo {
	public class DbResClanBbs {
		
		
		public long id;
		public long clan_id;
		public long user_id;
		public int type;
		public string message;
		public System.DateTime date;
		
		public string ToJson() {
			return JsonMapper.ToJson(this);
		}
	}
	
	
}
