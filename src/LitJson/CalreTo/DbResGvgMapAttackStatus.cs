/*
 * Holds one map-element attack record, with long IDs, action and state codes and a string date,
 * and serializes it to JSON.
 */
using System;

namespace LitJson.CalreTo
{
	[Serializable()]
	public class DbResGvgMapAttackStatus
	{
		public long user_id;
		public long map_id;
		public long element_id;
		public long clan_id;
		public int actcion;
		public int state;
		public string date;
		public DbResGvgMapAttackStatus()
		{
		}
		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}
