/*
 * Links a novel_id and index_id under an integer id and serializes the row to JSON.
 */
using System;

namespace LitJson.CalreTo
{
	[Serializable()]
	public class DbResNovelBgi
	{
		public int id;
		public string novel_id;
		public int index_id;
		public DbResNovelBgi()
		{
		}
		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}
