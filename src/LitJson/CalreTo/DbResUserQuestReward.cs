/*
 * Holds one user's reward row (type, item, amount, sub_param) and serializes it to JSON.
 */
using System;

namespace LitJson.CalreTo
{
	[Serializable()]
	public class DbResUserQuestReward
	{
		public long id;
		public long user_id;
		public int contents_type;
		public int item_id;
		public int amount;
		public int sub_param;
		public DbResUserQuestReward()
		{
		}
		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}
