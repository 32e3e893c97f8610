/*
 * Links a user to a support user with a login DateTime and serializes the row to JSON.
 */
using System;

namespace LitJson.CalreTo
{
	[Serializable()]
	public class DbResQuestSupport
	{
		public long support_id;
		public long user_id;
		public long support_user_id;
		public DateTime login_date;
		public DbResQuestSupport()
		{
		}
		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}
