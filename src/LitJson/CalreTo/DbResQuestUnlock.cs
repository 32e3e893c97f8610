/*
 * Holds one quest row with its unrock_id and serializes it to JSON through JsonMapper.
 */
using System;

namespace LitJson.CalreTo
{
	[Serializable()]
	public class DbResQuestUnlock
	{
		public int id;
		public int quest_id;
		public int unrock_id;
		public DbResQuestUnlock()
		{
		}
		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}
