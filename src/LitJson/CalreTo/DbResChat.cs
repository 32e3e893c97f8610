/*
 * Chat row holding ids, a sender name, a type, the message and two DateTime values; ToJson hands
 * the whole object to JsonMapper.
 */
namespace LitJson.CalreTo {
	public class DbResChat {
		
		
		public long chat_id;
		public long clan_id;
		public long user_id;
		public string name;
		public int type;
		public string message;
		public System.DateTime limit_date;
		public System.DateTime date;
		
		public string ToJson() {
			return JsonMapper.ToJson(this);
		}
	}
	
	
	
	
}
