/*
 * Holds one session row, with account and user IDs, a shared string and the login time, and
 * serializes it to JSON.
 */
using System;

namespace LitJson.CalreTo
{
	[Serializable()]
	public class DbResSession
	{
		public string session_id;
		public long account_id;
		public long user_id;
		public string shared;
		public DateTime login_date;
		public DbResSession()
		{
		}
		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}
