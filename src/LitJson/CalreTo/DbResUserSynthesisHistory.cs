/*
 * Holds one synthesis history row for a user card and badge. It keeps a short type code and the
 * money before and after, and serializes to JSON.
 */
using System;

namespace LitJson.CalreTo
{
	[Serializable()]
	public class DbResUserSynthesisHistory
	{
		public long synthesis_history_id;
		public long user_id;
		public long user_card_id;
		public long user_badge_id;
		public short synthesis_type;
		public int before_money;
		public int after_money;
		public DateTime regist_date;
		public DbResUserSynthesisHistory()
		{
		}
		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}
