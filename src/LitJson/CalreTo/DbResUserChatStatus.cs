/*
 * Holds a user's room link and a short today_create counter, and serializes them to JSON.
 */
using System;

namespace LitJson.CalreTo
{
	[Serializable()]
	public class DbResUserChatStatus
	{
		public long user_id;
		public long room_id;
		public short today_create;
		public DbResUserChatStatus()
		{
		}
		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}
