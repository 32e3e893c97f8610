/*
 * Holds one news entry, a command type with its string parameter and a url, and serializes it to
 * JSON.
 */
using System;

namespace LitJson.CalreTo
{
	[Serializable()]
	public class NewsContainer
	{
		public int news_id;
		public int cmd_type;
		public string cmd_param;
		public string url;
		public NewsContainer()
		{
		}
		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}
