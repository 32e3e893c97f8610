/*
 * Records how much of one user material a synthesis history entry used, with its modify time, and
 * serializes the row to JSON.
 */
using System;

namespace LitJson.CalreTo
{
	[Serializable()]
	public class DbResUserSynthesisHistoryMaterial
	{
		public long synthesis_history_card_id;
		public long synthesis_history_id;
		public long user_material_id;
		public int used;
		public DateTime modify_date;
		public DbResUserSynthesisHistoryMaterial()
		{
		}
		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}
