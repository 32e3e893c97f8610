/*
 * Holds one user's mission progress count, a short completion flag and its modify time, and
 * serializes them to JSON.
 */
using System;

namespace LitJson.CalreTo
{
	[Serializable()]
	public class DbResUserMission
	{
		public long user_id;
		public int mission_id;
		public int count;
		public short complete_flag;
		public DateTime modify_date;
		public DbResUserMission()
		{
		}
		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}
