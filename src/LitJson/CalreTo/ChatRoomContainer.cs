/*
 * One chat room's data as LitJson maps it; ToJson writes its public fields as JSON.
 */
namespace LitJson.CalreTo
{
	public class ChatRoomContainer
	{
		public long room_id;
		public long owner_user_id;
		public string room_name;
		public string room_info;
		public int type;
		public long time_ago;

		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}
