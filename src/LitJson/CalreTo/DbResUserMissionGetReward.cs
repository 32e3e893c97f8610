/*
 * Records one mission reward for a user, with a short delete flag plus registration and modify
 * times. It serializes the record to JSON.
 */
using System;

namespace LitJson.CalreTo
{
	[Serializable()]
	public class DbResUserMissionGetReward
	{
		public long user_id;
		public int mission_id;
		public int contents_id;
		public short delete_flag;
		public DateTime regist_date;
		public DateTime modify_date;
		public DbResUserMissionGetReward()
		{
		}
		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}
