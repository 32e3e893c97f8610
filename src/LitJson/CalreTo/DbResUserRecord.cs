/*
 * Holds one user's value for a record_id, stored as a long, with its registration and modify
 * times. It serializes to JSON.
 */
using System;

namespace LitJson.CalreTo
{
	[Serializable()]
	public class DbResUserRecord
	{
		public long user_id;
		public int record_id;
		public long value;
		public DateTime regist_date;
		public DateTime modify_date;
		public DbResUserRecord()
		{
		}
		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}
