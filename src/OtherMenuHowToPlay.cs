using UnityEngine;

/// <summary>
/// 遊び方.
/// Shows the help top of the information pages in a web view; closing the web view leaves the menu.
/// </summary>
public class OtherMenuHowToPlay : MenuBaseSingleton<OtherMenuHowToPlay>
{
	private GameObject m_WebViewObject = null;

	public static OtherMenuHowToPlay GetInstance()
	{
		return GetInstance("Prefabs/MyPage/Other/HowToPlayMenu");
	}

	protected override void Awake()
	{
		base.Awake();

		// Stays hidden until Begin activates it.
		this.gameObject.SetActive(false);
	}

	public override void Begin()
	{
		this.gameObject.SetActive(true);

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Rule);
		MenuStatusBar.GetInstance().SetReturnBar(() => { MyPageTransControl.Instance.Back(); });

		if (m_WebViewObject == null) {
			m_WebViewObject = Global.CreateWebViewObject();
			m_WebViewObject.GetComponent<WebViewPopup>().Opening(
				new WebViewPopup.InitialState().Set("遊び方", dataContainer.InfoURL + dataContainer.HELP_TOP_PAGE_URL, () => {
					// Closed by its own button: the menu goes back. Closed by End: nothing more.
					if (m_WebViewObject != null) {
						m_WebViewObject = null;
						MyPageTransControl.Instance.Back();
					}
				})
			);
		}
	}

	public override void End()
	{
		if (m_WebViewObject != null) {
			GameObject obj = m_WebViewObject;
			m_WebViewObject = null;
			obj.GetComponent<WebViewPopup>().Close();
		}
		this.gameObject.SetActive(false);
	}

	public override bool Prev()
	{
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		MyPageTransControl.Instance.Back();
		return true;
	}
}
