using System;
using UnityEngine;

/// <summary>
/// 規約メニュー.
/// Each button shows one of the documents of the information pages (terms of use, the commercial
/// transactions law, privacy policy, payment, credits) in a web view.
/// </summary>
public class OtherMenuRule : MenuBaseSingleton<OtherMenuRule>
{
	[SerializeField] private OnClickCallAction	m_RuleButton = null;		// 利用規約.
	[SerializeField] private OnClickCallAction	m_LawButton = null;			// 特定商取引法.
	[SerializeField] private OnClickCallAction	m_PolicyButton = null;		// プライバシーポリシー.
	[SerializeField] private OnClickCallAction	m_PaymentButton = null;		// 支払い.
	[SerializeField] private OnClickCallAction	m_CreditButton = null;		// クレジット.

	private Action		m_ReturnAct = null;
	private GameObject	m_WebViewObject = null;

	public static OtherMenuRule GetInstance()
	{
		return GetInstance("Prefabs/MyPage/Other/RuleMenu");
	}

	/// <summary>
	/// Run by the return bar and the back key.
	/// </summary>
	public void SetReturnAct(Action act)
	{
		m_ReturnAct = act;
	}

	protected override void Awake()
	{
		base.Awake();

		m_RuleButton.m_Action = () => { OpenWebView("利用規約", dataContainer.RULE_PAGE_URL); };
		m_LawButton.m_Action = () => { OpenWebView("特定商取引法", dataContainer.LAW_PAGE_URL); };
		m_PolicyButton.m_Action = () => { OpenWebView("プライバシーポリシー", dataContainer.POLICY_PAGE_URL); };
		m_PaymentButton.m_Action = () => { OpenWebView("支払い", dataContainer.PAYMENT_PAGE_URL); };
		m_CreditButton.m_Action = () => { OpenWebView("クレジット", dataContainer.CREDIT_PAGE_URL); };

		// Stays hidden until Begin activates it.
		this.gameObject.SetActive(false);
	}

	public override void Begin()
	{
		this.gameObject.SetActive(true);

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Rule);
		MenuStatusBar.GetInstance().SetReturnBar(() => {
			if (m_ReturnAct != null) {
				m_ReturnAct();
			}
		});
	}

	public override void End()
	{
		CloseWebView();
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// The back key closes an open web view first, and leaves the menu the next time.
	/// </summary>
	public override bool Prev()
	{
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		if (m_WebViewObject != null) {
			CloseWebView();
		}
		else if (m_ReturnAct != null) {
			m_ReturnAct();
		}
		return true;
	}

	private void OpenWebView(string title, string page)
	{
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		if (m_WebViewObject != null) {
			return;
		}
		m_WebViewObject = Global.CreateWebViewObject();
		m_WebViewObject.GetComponent<WebViewPopup>().Opening(
			new WebViewPopup.InitialState().Set(title, dataContainer.InfoURL + page, () => { m_WebViewObject = null; })
		);
	}

	private void CloseWebView()
	{
		if (m_WebViewObject != null) {
			m_WebViewObject.GetComponent<WebViewPopup>().Close();
			m_WebViewObject = null;
		}
	}
}
