/*
 * Holds one chat line in a room: the sender's ID and name, a type code, the text and a DateTime.
 * It serializes to JSON.
 */
using System;

namespace LitJson.CalreTo
{
	[Serializable()]
	public class DbResRoomChat
	{
		public long chat_id;
		public long room_id;
		public long user_id;
		public string name;
		public int type;
		public string message;
		public DateTime date;
		public DbResRoomChat()
		{
		}
		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}
