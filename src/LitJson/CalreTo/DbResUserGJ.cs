/*
 * Holds a user's gj value and serializes it to JSON through JsonMapper.
 */
using System;

namespace LitJson.CalreTo
{
	[Serializable()]
	public class DbResUserGJ
	{
		public long user_id;
		public int gj;
		public DbResUserGJ()
		{
		}
		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}
