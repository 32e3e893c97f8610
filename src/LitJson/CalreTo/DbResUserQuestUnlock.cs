/*
 * Per-user quest status row with a DateTime modify_date; ToJson serializes it.
 */
namespace LitJson.CalreTo {
	public class DbResUserQuestUnlock {
		
		
		public long user_id;
		public int quest_id;
		public int status;
		public System.DateTime modify_date;
		
		public string ToJson() {
			return JsonMapper.ToJson(this);
		}
	}
	
}
