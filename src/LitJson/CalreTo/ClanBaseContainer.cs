/*
 * One clan's base record; its public field names serve as the JSON keys when it is serialized.
 */
using System;

namespace LitJson.CalreTo
{
	public class ClanBaseContainer
	{

		public long clan_id;
		public String name;
		public String profile;
		public String memo;
		public Int32 plan;
		public Int32 schedule;
		public Int32 add_limit;

		public String ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}
