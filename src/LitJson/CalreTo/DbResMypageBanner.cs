/*
 * Holds one banner row: position, size, asset and decoration URLs, link text and a DateTime
 * display window. It serializes to JSON, and its fields match MypageBannerContainer's.
 */
using System;

namespace LitJson.CalreTo
{
	[Serializable()]
	public class DbResMypageBanner
	{
		public int banner_id;
		public int devicetype;
		public int type;
		public short state;
		public int size;
		public int x;
		public int y;
		public string asset_url;
		public string[] deco_url;
		public string link;
		public string message;
		public DateTime start_date;
		public DateTime end_date;
		public DbResMypageBanner()
		{
		}
		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}
