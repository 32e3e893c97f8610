/*
 * Holds a user's current and maximum AP and serializes both to JSON through JsonMapper.
 */
using System;

namespace LitJson.CalreTo
{
	[Serializable()]
	public class DbResUserGvgStatus
	{
		public long user_id;
		public int ap;
		public int ap_max;
		public DbResUserGvgStatus()
		{
		}
		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}
