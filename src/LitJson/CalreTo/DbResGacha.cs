/*
 * Holds one gacha row as public fields and turns it into JSON through JsonMapper; the start and
 * end dates stay plain strings.
 */
using System;

namespace LitJson.CalreTo
{
	[Serializable()]
	public class DbResGacha
	{
		public int gacha_id;
		public int gacha_type;
		public int pay_type;
		public int gacha_count;
		public string name;
		public int value;
		public string start_date;
		public string end_date;
		public DbResGacha()
		{
		}
		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}
