/*
 * Holds one message between two users, with a DateTime stamp, and turns it into JSON through
 * JsonMapper.
 */
using System;

namespace LitJson.CalreTo
{
	[Serializable()]
	public class DbResMessage
	{
		public long id;
		public long to_user_id;
		public long from_user_id;
		public string message;
		public DateTime date;
		public DbResMessage()
		{
		}
		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}
