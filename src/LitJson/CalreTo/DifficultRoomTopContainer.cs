/*
 * Bundles a room's info with its chat list and the base data of both users; Parse maps JsonData
 * through a round trip of JSON text.
 */
namespace LitJson.CalreTo {
	public class DifficultRoomTopContainer {
		
		
		public DifficultRoomInfoContainer room_info;
		public ChatContainer[] chat_list;
		public UserBaseContainer user_base;
		public UserBaseContainer partner_user_base;
		
		public static DifficultRoomTopContainer Parse(JsonData jsonData) {
			return JsonMapper.ToObject<DifficultRoomTopContainer>(jsonData.ToJson());
		}

		public string ToJson() {
			return JsonMapper.ToJson(this);
		}
	}
	
}
