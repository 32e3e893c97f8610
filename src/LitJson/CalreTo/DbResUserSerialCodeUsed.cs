/*
 * Records which target a user took under a campaign, with its registration and modify times, and
 * serializes the row to JSON.
 */
using System;

namespace LitJson.CalreTo
{
	[Serializable()]
	public class DbResUserSerialCodeUsed
	{
		public long user_id;
		public int campaign_id;
		public long target_id;
		public DateTime regist_date;
		public DateTime modify_date;
		public DbResUserSerialCodeUsed()
		{
		}
		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}
