/// <summary>
/// One help page layout (a GetLayoutXml JSON list, picked by KeyID): an optional web page and the
/// image pages shown in order.
/// </summary>
public class _HelpPageContainer
{
	public string KeyID;					// Key
	public string URL;						// WebView URL
	public string URLParameter;				// URLに付けるパラメータ
	public _PageInfo[] PageInfo;

	public class _PageInfo
	{
		public string TitleName;			// タイトル
		public string AtlasPath;			// ページ画像のアセットバンドル
	}
}
