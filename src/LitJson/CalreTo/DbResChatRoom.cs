/*
 * Chat room row with owner id and name, a type code and a DateTime; ToJson serializes all seven
 * fields.
 */
namespace LitJson.CalreTo {
	public class DbResChatRoom {
		
		
		public long room_id;
		public string room_name;
		public string room_info;
		public long owner_user_id;
		public string owner_name;
		public int type;
		public System.DateTime date;
		
		public string ToJson() {
			return JsonMapper.ToJson(this);
		}
	}
	
	
	
	
}
