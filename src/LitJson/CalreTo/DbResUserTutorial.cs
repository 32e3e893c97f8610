/*
 * Holds a user's tutorial place string with its modify time and tutorial_end time, and serializes
 * them to JSON.
 */
using System;

namespace LitJson.CalreTo
{
	[Serializable()]
	public class DbResUserTutorial
	{
		public long user_id;
		public string place;
		public DateTime modify_date;
		public DateTime tutorial_end;
		public DbResUserTutorial()
		{
		}
		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}
