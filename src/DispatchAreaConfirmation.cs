/*
 * Builds the dispatch confirmation page from the active quest deck: it shows the deck's first
 * card, fills the area labels and loads the area icon. Init runs in Awake, before the object is
 * hidden, and again in Begin, so each opening rebuilds the card and labels. Button codes open the
 * area select, unit, success-up and dispatch confirmation screens.
 */
using UnityEngine;
using System.Collections.Generic;

public class DispatchAreaConfirmation : MenuBaseSingleton<DispatchAreaConfirmation> {

    [SerializeField]
    private Transform m_CardPivot;


	/// <summary>
	/// Shared by the status bar's return button and Prev, so both leave the page the same way.
	/// </summary>
	private System.Action m_ReturnAct = () =>
	{
		MyPageTransControl.Instance.Back();
	};


	private int m_SelectDeckNum;
	private CardSmall m_CardSmall;

	private DispatchAreaInfo m_AreaInfo;

	//UILabelリストアップ
	private Dictionary<string,UILabel> m_Labels;

	[SerializeField]
	private UITexture m_AreaIcon;
	private AssetBundleObjects m_StageIconBundle;
	private string m_AreaIconFile;

	public static DispatchAreaConfirmation GetInstance() {
		return MenuBaseSingleton<DispatchAreaConfirmation >.GetInstance("Prefabs/MyPage/Dispatch/DispatchAreaConfirmation");
	}

	//「オープン時に呼ばれる関数」
	public override void Begin() {
		gameObject.SetActive(true);
		BackGroundManager.SetBG(1);
		Init();
	}

	//「クローズ時に呼ばれる関数」
	public override void End()
	{
		base.End();
		this.gameObject.SetActive(false);
	}

	//「初期化時に呼ばれる関数」
	protected override void Awake()
	{
		base.Awake();
		Init();
		this.gameObject.SetActive(false);
	}

	//遷移制御
	private bool PopupCheck(){
		if(PopupBase.PopupBaseTotal() > 0)
		{
			return true;
		}
		return false;
	}

	//初期化
	private void Init()
	{
		m_SelectDeckNum = dataContainer.QuestActiveDeckID;
		// Arguments run short cost, short time, long cost, long time, so 1000 and 3 become
		// ShortCost and ShortTime, and 3000 and 8 become LongCost and LongTime.
		m_AreaInfo = new DispatchAreaInfo(0, 1, string.Empty, string.Empty, "テスト", "テスト", "Quest/World/tx_q_world_map_icon02",1000,3,3000,8);
		m_Labels = MyPageUtility.ListupComponent<UILabel>(this.gameObject);
		SetCardData();
		SetAreaInfo();
	}


	//前のページに戻る処理
	public override bool Prev()
	{
		// Returns false without acting while any popup is open, which leaves the back press to
		// that popup.
		if(!PopupCheck())
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			m_ReturnAct();
			return true;
		}
		return false;
	}

	//選択しているデッキの先頭のユニットを表示する
	private void SetCardData()
	{
		// The card view is created once under m_CardPivot and reused; slot 0 of the selected deck
		// is the card shown.
		if(m_CardSmall == null) {
			m_CardSmall = CardSmall.GetInstance(m_CardPivot);
		}
		LitJson.CalreTo.UserDetailCardContainer leader_card =  dataContainer.GetUserDeckCard(m_SelectDeckNum, 0);
		m_CardSmall.ViewParty(leader_card, 0, null, null, null);
	}

	private void SetAreaInfo()
	{
		// Registered again on each call, including when the area select window's reset callback
		// reruns this method.
		MenuStatusBar.GetInstance().SetReturnBar(m_ReturnAct);

		Load(m_AreaInfo.AreaIcon);
		// Each key must be in the dictionary built by Init, or the Dictionary indexer throws
		// KeyNotFoundException.
		m_Labels["DetailLabel"].text = m_AreaInfo.Detail;
		m_Labels["RewardLabel"].text = m_AreaInfo.RewardDetail;
		m_Labels["SCost"].text = m_AreaInfo.ShortCost + "ユニ";
		m_Labels["LCost"].text = m_AreaInfo.LongCost + "ユニ";
		m_Labels["STime"].text = m_AreaInfo.ShortTime + "時間";
		m_Labels["LTime"].text = m_AreaInfo.LongTime + "時間";
	}

	public void Load(string area_icon)
	{
		if(m_StageIconBundle == null)
		{
			m_AreaIcon.mainTexture = null;

			m_AreaIconFile = area_icon;

			var load = Instantiate(Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto"));
			m_StageIconBundle = load.LoadStart(m_AreaIconFile,
				asset => {
					var main_obj = (GameObject)asset;
					var sprite = main_obj.GetComponent<SpriteRenderer>();
					if (sprite != null)
					{
						m_AreaIcon.mainTexture = sprite.sprite.texture;
						m_AreaIcon.depth = 1;
						m_AreaIcon.MakePixelPerfect();
					}
					m_StageIconBundle = null;
				},
				()=>{ 
					// The handle goes to the error popup before it is cleared; the retry reruns
					// Load, which passes the null guard because the field is null by then.
					PopupError.Open(m_StageIconBundle, ()=>{Load(m_AreaIconFile);});
					m_StageIconBundle = null; 
				}
				, false);
		}
	}

	//ボタン制御部分
	public void PressCall_Click(string code)
	{
		switch(code)
		{
			case "Button_Area":
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				System.Action resetact = () =>
				{
					SetAreaInfo();
				};
				DispatchAreaSelectWindow.Open(resetact);
				break;
			case "Button_Unit":
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyPageTransControl.Instance.Trans("DispatchConfirmationMenu", null);
				break;
			case "Button_Short":
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				// 0 asks the confirmation window for the short dispatch, 1 for the long one.
				DispatchConfirmationWindow.Open(0);
				break;
			case "Button_Long":
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				DispatchConfirmationWindow.Open(1);
				break;
			case "Button_SuccessUp":
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				DispatchSuccessUpWindow.Open();
				break;

		}
	}
}
