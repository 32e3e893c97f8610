/*
 * JSON-mapped layout entry for a super daily quest page, with its banner list.
 */
using LitJson;

public class SuperDailyQuestContainer {
	public int KeyID;
	public string AtlasPath;
	public string BGPath;
	public string TitleName;
	public _Banners[] Banners;

	public class _Banners {
		public string Name;
		public string Code;
	}
}
