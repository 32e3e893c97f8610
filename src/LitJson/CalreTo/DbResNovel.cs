/*
 * Pairs a string id with a raw data string and serializes both to JSON.
 */
using System;

namespace LitJson.CalreTo
{
	[Serializable()]
	public class DbResNovel
	{
		public string id;
		public string data;
		public DbResNovel()
		{
		}
		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}
