/*
 * Carries the same banner fields as DbResMypageBanner, with DateTime start and end, and serializes
 * them to JSON. A change to one class's fields does not reach the other.
 */
using System;

namespace LitJson.CalreTo
{
	[Serializable()]
	public class MypageBannerContainer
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
		public MypageBannerContainer()
		{
		}
		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}
