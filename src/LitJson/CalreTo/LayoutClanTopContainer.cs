/*
 * Three URL strings and a nested ClanMessageContainer, written together as one JSON object by
 * ToJson.
 */
namespace LitJson.CalreTo
{
	public class LayoutClanTopContainer
	{
		public string bg_bundle_url;
		public string gvg_btn_bundle_url;
		public string gvg_webview_url;
		public ClanMessageContainer clan_message;

		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}
