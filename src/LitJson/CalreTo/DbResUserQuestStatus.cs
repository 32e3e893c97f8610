/*
 * Holds a user's quest status: current and maximum HP, long experience, the next-level experience
 * figures, current country and area, and the modify time. It serializes them to JSON.
 */
using System;

namespace LitJson.CalreTo
{
	[Serializable()]
	public class DbResUserQuestStatus
	{
		public long user_id;
		public int hp;
		public int hp_max;
		public long experience;
		public int next_level_experience;
		public int next_level_require_experience;
		public int current_country_id;
		public int current_area_id;
		public DateTime modify_date;
		public DbResUserQuestStatus()
		{
		}
		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}
