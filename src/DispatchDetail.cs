/*
 * Drives the screen for one running or finished dispatch, and needs its DispatchInfo and a return
 * action set before it is shown. Initialize places the party leader's card. Begin loads the area
 * icon and takes the end as start time plus duration. It then either shows the finished view or
 * installs the early-return and stop handlers, and Update refreshes the countdown each frame while
 * the state is NOW. DispatchEnd switches to the finished view and sets END, which stops the
 * countdown. The DispatchInfo is the caller's object, so state and duration changes made here
 * persist in it.
 */
using System;
using UnityEngine;

public class DispatchDetail : MenuBaseSingleton<DispatchDetail>
{	
	[SerializeField] Transform m_Pivot;
		
	[SerializeField] UITexture m_AreaIcon;
	
	[SerializeField] UILabel m_CurrentStateLabel;
		
	[SerializeField] OnClickCallAction m_ClickReturnResult;
	[SerializeField] OnClickCallAction m_ClickStop;
	[SerializeField] UISprite m_ReturnResultButton;
	[SerializeField] UISprite m_StopButton;
	
	[SerializeField] UISprite m_StateWord;
	
	
	DispatchInfo m_DispatchInfo;
	string m_AreaIconFile;
	AssetBundleObjects m_StageIconBundle;
	Action m_ReturnAct;
	TimeSpan m_LimitTime;
	
	CardSmall m_Leader;
	LitJson.CalreTo.UserDetailCardContainer dummyCardCon = null;
	
	public static DispatchDetail GetInstance()
	{
		return MenuBaseSingleton<DispatchDetail>.GetInstance("Prefabs/MyPage/Dispatch/DispatchDetail");
	}
	
	public void SetReturnAct(Action act)
	{
		m_ReturnAct = act;
	}
	
	public void SetDispatchInfo(DispatchInfo _info)
	{
		m_DispatchInfo = _info;
	}
	
	// 初期化
	protected override void Awake()
	{
		base.Awake();
		gameObject.SetActive(false);
	}
	
	// 1F目のシーンの初期化処理
	public override void Initialize()
	{
		//リーダーの初期化
		if(m_Leader == null)
		{
			// The leader card is created once and reused by later Initialize calls.
			m_Leader = GameObject.Instantiate( Resources.Load<CardSmall>("Prefabs/MyPage/Common/CardSmall") );
			m_Leader.transform.parent = m_Pivot;
			m_Leader.transform.localScale = Vector3.one;
			m_Leader.transform.localPosition = new Vector3( -360, 0, 0);
		}
		
		// Slot 0 of the dispatched deck is taken as the leader, and with no card there (null or
		// card_id -1) the card is not activated.
		LitJson.CalreTo.UserDetailCardContainer leaderdata = dataContainer.GetUserDeckCard(m_DispatchInfo.nDeck, 0);
		
		// Used for both tap callbacks of the card: opens the unit status screen for that card, and
		// its callback calls Back to return here.
		Action<long> action = (long card_id) =>
		{
			MyPageTransControl.Instance.Trans("UnitStatusParam",
											new MyPageTransControl.UNIT_STATUS_INFO((int)MyPageTransControl.UNIT_STATUS_MODE.UNIT_STATUS_MODE_BASIC_STATUS_NO_EVOLUTION, card_id, () =>  {
				// Back後の処理.
				MyPageTransControl.Instance.Back();
			}, null, 0));
		};
		
		if( leaderdata != null && leaderdata.card_id != -1 )
		{
			m_Leader.gameObject.SetActive(true);
			m_Leader.ViewParty(leaderdata, (int)eMode.MYPAGE, action, null, action, false, false);
		}
	}
	
	// 最初のBegin
	public override void Begin()
	{
		gameObject.SetActive(true);
		BackGroundManager.SetBG(1);
		
		Load(m_DispatchInfo.strTexPath);
		TimeSpan intervalTime = new TimeSpan(0, m_DispatchInfo.nHours, m_DispatchInfo.nMinuts, m_DispatchInfo.nSeconds, 0);
		// The start time and server time are compared as tick counts. Example: a start at 10:00:00
		// with nSeconds 50 ends at 10:00:50, so at 10:00:20 the label shows 00:00:30.
		m_LimitTime = intervalTime.Add(m_DispatchInfo.startTime);
		TimeSpan lot = m_LimitTime.Subtract(new TimeSpan(Global.ServerTime().Ticks));
		// An expired dispatch returns before the handlers below are installed, so only the
		// finished view and the status bar's return action are set.
		if(lot.Ticks <= 0)
		{
			//時間切れ
			DispatchEnd();
			MenuStatusBar.GetInstance().SetMoneyJuelBar_Return(()=>{m_ReturnAct.Invoke();});
			return;
		}
		
		m_ReturnResultButton.spriteName = "tx_c_btn_continued";
		m_StateWord.spriteName = "tx_m_badge_arrow_before";
		m_StopButton.gameObject.SetActive(true);
		m_ClickStop.gameObject.SetActive(true);
		m_CurrentStateLabel.text = string.Format("{0:00}:{1:00}:{2:00}",lot.Hours, lot.Minutes, lot.Seconds );
		
		m_ClickReturnResult.m_Action = ()=> {
				string returnText = "ジュエルが不足しています\n購入しますか？\n\n[ff0000]現在の所持ジュエル : " + dataContainer.UserBase.juel + "個[-]";
				
				// The jewel count is read when the button is tapped, not when Begin ran. An early
				// return costs one jewel, and with no jewels the Yes button goes to the shop.
				if( dataContainer.UserBase.juel > 0 )
				{
					returnText = "ジュエルを消費して今すぐ帰還させますか？"
												+ "\n残り時間\n\n" 
												+ m_CurrentStateLabel.text
												+ "\n[ff0000]1ジュエル消費\n\n[-]現在のジュエル数:" + dataContainer.UserBase.juel
												+ "→消費後のジュエル数:" + (dataContainer.UserBase.juel-1);
				}
				new PopupMessage.Builder()
					.setText(returnText)
					.addButton(PopupButton.typeNo, null)
					.addButton(PopupButton.typeYes, (PopupMessage x) => {
						if( dataContainer.UserBase.juel > 0 )
						{
							DispatchReturn();
						}
						else
						{
							//ショップへ
							MyPageTransControl.Instance.Trans("ShopMenu",null);
						}
						x.close();
					} )
					.open();
			};
			
			// Cancelling only sets the state to END here; the state change shows when the player
			// is back on the dispatch top.
			m_ClickStop.m_Action = ()=> {
				string stopText = "探索を中止しますか？"
										+ "\n残り時間\n\n" 
										+ m_CurrentStateLabel.text
										+ "\n\n[ff0000]消費したユニは戻りません[-]";
			
				new PopupMessage.Builder()
					.setText(stopText)
					.addButton(PopupButton.typeNo, null)
					.addButton(PopupButton.typeYes, (PopupMessage x) => {
						x.close();
						m_DispatchInfo.eState = DispatchInfo.STATE.END;
						new PopupMessage.Builder()
							.setText("探索を中止しました！")
							.addButton(PopupButton.typeYes, (PopupMessage y) => {
								y.close();
								CommonAudio.PlaySE( CommonAudio.SE.MAIN_MENU_TAP );
								MyPageTransControl.Instance.Trans("DispatchMenu", null);
							} )
							.open();
					} )
					.open();
			};
			
		MenuStatusBar.GetInstance().SetMoneyJuelBar_Return(()=>{m_ReturnAct.Invoke();});
	}
	
	public override bool IsBeginEnd()
	{
		return true;
	}
	
	public override void Terminate()
	{
		base.Terminate();		
	}
	
	public override bool IsTerminateEnd()
	{
		return true;
	}
	
	public override void End()
	{
		gameObject.SetActive(false);
	}
	
	public void Update()
	{
		// Runs only while the state is NOW. DispatchEnd sets END, so the countdown stops after the
		// first expired frame.
		if(m_DispatchInfo.eState == DispatchInfo.STATE.NOW)
		{
			TimeSpan lot = m_LimitTime.Subtract(new TimeSpan(Global.ServerTime().Ticks));
			if (lot.Ticks > 0) {
				m_CurrentStateLabel.text = string.Format("{0:00}:{1:00}:{2:00}",lot.Hours, lot.Minutes, lot.Seconds );
			}else{
				DispatchEnd();
			}
		}
	}
	
	//ジュエル消費し帰還
	void DispatchReturn()
	{
		// Zeroing the duration makes any later Begin compute an end equal to the start time, which
		// is already past, so the dispatch opens as finished. DispatchEnd finishes it now without
		// recomputing m_LimitTime.
		m_DispatchInfo.nHours = 0;
		m_DispatchInfo.nMinuts = 0;
		m_DispatchInfo.nSeconds = 0;
		DispatchEnd();
	}
	
	void DispatchEnd()
	{
		m_ReturnResultButton.spriteName = "tx_c_btn_ok";
		m_StateWord.spriteName = "tx_m_badge_arrow_aftre";	//終了時
		m_StopButton.gameObject.SetActive(false);
		m_ClickStop.gameObject.SetActive(false);
		// The return button gets an empty action, so tapping it after the end does nothing.
		m_ClickReturnResult.m_Action = ()=> {};
		m_DispatchInfo.eState = DispatchInfo.STATE.END;
		m_CurrentStateLabel.text = "探索が完了しました";
	}
	
	public void Load(string area_icon)
	{
		// Only one icon load runs at a time: m_StageIconBundle is non-null during a load, both
		// callbacks clear it, and a call made during a load is ignored.
		if (m_StageIconBundle == null)
		{
			m_AreaIcon.mainTexture = null;
			
			m_AreaIconFile = area_icon;
			
			string path = "Quest/World/" + m_AreaIconFile;
			
			// Each load instantiates its own loader object.
			AssetBundleLoadAuto load_system = GameObject.Instantiate( Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto") );
			
			Action<UnityEngine.Object> action = new Action<UnityEngine.Object>((UnityEngine.Object asset) =>
			{
				// The asset must be a GameObject or the cast throws. Without a SpriteRenderer the
				// icon stays empty.
				GameObject MapIconObj = (GameObject)asset;
				
				SpriteRenderer spriteRendere = MapIconObj.GetComponent<SpriteRenderer>();
				if(spriteRendere != null)
				{
					//アイコンのセット
					m_AreaIcon.mainTexture = spriteRendere.sprite.texture;
					//DepthとMakePixelPerfectは2個ともセットで使うこと！
					//DepthをBG<アイコン<フレームにしたいためこうしている
					m_AreaIcon.depth = 1;
					m_AreaIcon.MakePixelPerfect();
				}

				m_StageIconBundle = null;
			});
			
			Action error_action = new Action(() =>
			{
				// The error popup's retry calls Load again with the same file, and clearing
				// m_StageIconBundle after opening the popup lets that retry pass the guard.
				PopupError.Open(m_StageIconBundle, () => {
					Load(m_AreaIconFile);
				});
				
				m_StageIconBundle = null;
			});
			
			m_StageIconBundle = load_system.LoadStart(path, action, error_action, false);
		}
	}
}
