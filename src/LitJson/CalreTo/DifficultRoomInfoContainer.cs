/*
 * Room state with a string room_id, owner and partner ids, a state and deck id per side, a string
 * modify_date and the base data of both users. DifficultRoomTopContainer carries this type next to
 * its own two user_base fields.
 */
namespace LitJson.CalreTo {
	public class DifficultRoomInfoContainer {
		
		
		public string room_id;
		public long user_id;
		public long clan_id;
		public long partner_user_id;
		public int room_type;
		public int quest_id;
		public int owner_state;
		public int partner_state;
		public int owner_deck_id;
		public int partner_deck_id;
		public string modify_date;
		public UserBaseContainer user_base;
		public UserBaseContainer partner_user_base;
		
		public static DifficultRoomInfoContainer Parse(JsonData jsonData) {
			return JsonMapper.ToObject<DifficultRoomInfoContainer>(jsonData.ToJson());
		}

		public string ToJson() {
			return JsonMapper.ToJson(this);
		}
	}
	
}
