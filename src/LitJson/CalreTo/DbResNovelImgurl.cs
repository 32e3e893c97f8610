/*
 * Links a novel_id and index_id under an integer id and serializes the row to JSON unchanged.
 */
using System;

namespace LitJson.CalreTo
{
	[Serializable()]
	public class DbResNovelImgurl
	{
		public int id;
		public string novel_id;
		public int index_id;
		public DbResNovelImgurl()
		{
		}
		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}
