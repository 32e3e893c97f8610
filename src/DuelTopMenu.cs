/*
 * Drives the duel top screen. Begin chains three asynchronous steps: load the new-record prefab,
 * then the duel UI atlas, then the duel top request. Only that request's success callback fills
 * the screen through SetDuelData, applies the atlas and shows the object. The UI is reached
 * through label, button and sprite dictionaries gathered in Awake, so every setter assumes its
 * keys exist. Server results are read from dataContainer (DuelTopSelf, DuelTopMatching), and the
 * change, receive and lock-countdown paths write new results there and re-run the matching
 * setters. IsBeginEnd and End play and stop a scene voice.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using CalreTo.LordeNo;
using LitJson.CalreTo;

public class DuelTopMenu : MenuBaseSingleton<DuelTopMenu> {
	/// <summary>
	/// Set while a web view popup is open and cleared by its close callback; Prev checks it to
	/// close the view before navigating back.
	/// </summary>
	private GameObject MyWebViewObject;
	[SerializeField]
	private GameObject m_AttackOtherUser;
	[SerializeField]
	private GameObject m_NotRewardObject;
	[SerializeField]
	private Transform m_IconPivot;
	private FaceIcon[] m_MyDeckFaceIcon;
	private FaceIcon[] m_DuelFaceIcon;

	[SerializeField]
	private Transform[] m_DuelPivot = new Transform[2];
	[SerializeField]
	private DuelDefanceCardInfo m_DefanceBase;
	/// <summary>
	/// Badges under the four deck icons; slot 0 is the serialized m_DefanceBase itself, the other
	/// slots hold copies of it.
	/// </summary>
	private DuelDefanceCardInfo[] m_DdfanceDeckList = new DuelDefanceCardInfo[4]; 

	private Dictionary<string, UILabel> m_Labels;
	private Dictionary<string, OnClickCallAction> m_Buttons;
	private Dictionary<string, UISprite> m_Sprites;
	private readonly Color CHANGE_COLOR = new Color32(80,196,58,255);
	/// <summary>
	/// Remaining opponent changes, copied from limit_change and shown in the change-confirmation
	/// text.
	/// </summary>
	private int m_ChangeCnt = 0;
	/// <summary>
	/// Sum of hp, atk and def over the filled defence slots, rebuilt by SetMyDefanceDeck.
	/// </summary>
	private int m_DefanceCombat = 0;
	/// <summary>
	/// Client-time end of the opponent lock, counted down by UpdateTime.
	/// </summary>
	private DateTime m_LockTime;
	private ButtonCollider[] m_DuelButton;
	private GameObject m_NewRecord = null;
	private GameObject m_NewRecordPrefab = null;
	private DuelDPButton m_DPButton = null;
	/// <summary>
	/// Set once the voice is ready; IsBeginEnd reports the begin phase finished only after it turns
	/// true.
	/// </summary>
	private bool m_isVoice;
	private CommonAudio.VOICE m_VoiceID;
	/// <summary>
	/// Handle of the voice being played, -1 when none is tracked.
	/// </summary>
	private int m_CheckID = -1;

	public static DuelTopMenu GetInstance()
	{
		return MenuBaseSingleton<DuelTopMenu>.GetInstance("Prefabs/MyPage/Duel/DuelTopMenu");
	}
	
	public override void Initialize()
	{
		// The wait icon shown here is stopped in Begin's success callback once the duel top
		// response arrives.
		WaitIcon.Go(0.8f);
	}
	
	public override bool IsInitializeEnd()
	{
		return true;
	}
	
	public override void Begin()
	{
		// Hidden until the data arrives, so no half-filled screen shows.
		gameObject.SetActive(false);

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.DuelTop);		
		BackGroundManager.SetBG(BackGroundManager.BGType.DUEL);
		MenuStatusBar.GetInstance().SetMoneyJuelBar();

		// Runs last in the chain (NewRecordLoad, then DuelAtlasLoad, then this), so the atlas and
		// new-record prefab are ready before the data is applied.
		Action begin = () =>
		{	
			Action<DuelGetTopResponse> success = (res)=>{
				// When a duel event is running the screen hands over to the event menu and stays
				// hidden.
				if(dataContainer.DuelEvent.is_event)
				{
					MyPageTransControl.Instance.Trans("DuelEventMenu");
					return;
				}
				
				WaitIcon.Stop();
				
				// データセット
				SetDuelData();
				
				SetAtlas();

				gameObject.SetActive(true);
				if( m_AttackOtherUser.activeSelf == true )
				{
					// The countdown runs only when SetLockTime showed the lock panel.
					StartCoroutine("UpdateTime");
				}

				CheckRankUpReward();
			};	
			MyPageConnectAPI.GetDuelTop.Request(success);		
		};
		
		Action call = () => {
			DuelAtlasLoad ("Duel/Duel_UI", begin);
		};
		
		NewRecordLoad ("Duel/Duel_NewRecord", call);

		// On first entry to this scene a random voice is picked; Random.Range with ints excludes
		// the upper bound, so the id is 13 or 14. Re-entry uses the title call voice. With a
		// navigator character the voice must load first, so m_isVoice turns true in the load
		// callback.
		if(dataContainer.m_VoiceScene != GameConst.DUEL_TOP)
		{
			dataContainer.m_VoiceScene = GameConst.DUEL_TOP;
			m_VoiceID = (CommonAudio.VOICE)UnityEngine.Random.Range(13, 15);
			if(MyPageData.m_Navi != 0)
			{
				NaviChrAudio.LoadVoice((int)m_VoiceID, MyPageData.m_Navi, m_VoiceID, () => {
					m_isVoice = true;
				});
			}
			else
			{
				m_isVoice = true;
			}
		}
		else
		{
			m_VoiceID = CommonAudio.VOICE.TITLE_CALL;
			m_isVoice = true;
		}
	}
	
	public override bool IsBeginEnd()
	{
		// Returns false until the voice is ready, then plays it unless an earlier play is still
		// running, clears the flag and returns true.
		if(m_isVoice)
		{
			if(m_VoiceID != CommonAudio.VOICE.NONE)
			{
				if(MyPageData.m_Navi != 0)
				{
					if(m_CheckID == -1 || NaviChrAudio.isPlayVOICE(MyPageData.m_Navi, m_CheckID) == false){
						m_CheckID = NaviChrAudio.PlayVOICE(MyPageData.m_Navi, m_VoiceID);
					}
				}
				else if(m_CheckID == -1 || CommonAudio.isPlayVOICE(m_CheckID) == false){
					m_CheckID = CommonAudio.PlayVOICE(m_VoiceID);
				}
			}

			m_isVoice = false;
			return true;
		}
		return false;
	}
	
	public override void End()
	{
		base.End();
		// Stops the tracked voice through the same player that started it: CommonAudio without a
		// navigator, NaviChrAudio otherwise.
		if(MyPageData.m_Navi == 0)
		{
			if(m_CheckID != -1 && CommonAudio.isPlayVOICE(m_CheckID)){
				CommonAudio.StopVOICE(m_CheckID);
				m_CheckID = -1;
			}
		}
		else if(m_CheckID != -1 && NaviChrAudio.isPlayVOICE(MyPageData.m_Navi, m_CheckID)){
			NaviChrAudio.StopVOICE(MyPageData.m_Navi);
			m_CheckID = -1;
		}

		gameObject.SetActive(false);
	}
	
	public override bool Prev()
	{
		// Back first closes an open web view and consumes the input.
		if(MyWebViewObject != null)
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);

			MyWebViewObject.GetComponent<WebViewPopup>().Close();
			
			//動作を終了させるのでtrue
			return true;
		}

		// With no popup open, back returns to the previous menu; with a popup open the method
		// returns false.
		if(!PopupCheck())
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);

			MyPageTransControl.Instance.Back();
			return true;
		}

		return false;
	}

	private bool PopupCheck()
	{
		//ポップアップ開いてたらバック禁止
		int num = PopupBase.PopupBaseTotal();
		if(num > 0)
		{
			return true;
		}
		
		return false;
	}

	protected override void Awake()
	{
		base.Awake();
		
		// The dictionaries are filled once here; the setters look up fixed keys such as
		// "ChangeNum" and expect them present.
		m_Labels = MyPageUtility.ListupComponent<UILabel>(gameObject, true);
		m_Buttons = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject, false);
		m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject, true);
		gameObject.SetActive(false);
	}
	
	private void SetDuelData()
	{
		// ボタン設定
		SetButton();
		
		// ボタン設定
		SetWebButton();
		
		// 自分の防衛カード情報
		SetMyDefanceDeck();

		// デュエルポイント
		SetDuelPoint();

		// 対戦の情報
		SetDuelOpponent();

		// キープ報酬
		SetKeepReward();

		// SetLockTime must run before callers check m_AttackOtherUser to start UpdateTime.
		SetLockTime();

		SetChangeLimit();

		// ランキング設定
		SetMyRanking();
		
		// 自分の総戦闘力
		m_Labels["MyCombatNum"].text = m_DefanceCombat.ToString();
	}

	public void SetChangeLimit()
	{
		// A limit_change of 0 or less disables the change button and colours the count red; a
		// value such as 2 keeps it enabled in CHANGE_COLOR.
		m_ChangeCnt = dataContainer.DuelTopMatching.limit_change;
		m_Labels["ChangeNum"].text = m_ChangeCnt.ToString();
		if(m_ChangeCnt <= 0)
		{
			m_Buttons["ChangeButton"].GetComponent<ButtonCollider>().Set(false);
			m_Labels["ChangeNum"].color = Color.red;
		}
		else
		{
			m_Buttons["ChangeButton"].GetComponent<ButtonCollider>().Set(true);
			m_Labels["ChangeNum"].color = CHANGE_COLOR;
		}
	}

	// ボタン設定
	private void SetButton()
	{
		// キープ報酬受け取りボタン
		m_Buttons["ReceiveButton"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			
			// act is declared before assignment so the error handlers can call it again as a
			// retry.
			Action act = null;
			act = () => {
				WaitIcon.Go(0.8f);
				
				dataContainer.Cm.setTask(dataContainer.Con.DuelReceiveKeepReward((res) => {
					WaitIcon.Stop();
					if(res.Rescode == ResponseCode.SUCCESS)
					{
						// The ticket prize is always included; the jewel-fragment entry only when
						// GetJuelNum is positive, so GetJuelNum 0 gives a one-entry array.
						int prizeNum = 2;
						if(res.GetJuelNum <= 0)
						{
							prizeNum = 1;
						}

						PresentContainer[] prizes = new PresentContainer[prizeNum];
						prizes[0] = new PresentContainer();
						prizes[0].contents_type = 13;
						prizes[0].name = "デュエルチケット";
						prizes[0].amount = res.GetNum;
						if(res.GetJuelNum > 0)
						{
							prizes[1] = new PresentContainer();
							prizes[1].contents_type = 19;
							prizes[1].name = "ジュエルのかけら";
							prizes[1].amount = res.GetJuelNum;
						}

						string text = "[000000]順位キープ報酬が\nプレゼントボックスに贈られました。[-]";
						DuelRewardWindow.OpenKeepReward(string.Empty, text, prizes);

						// After receiving, the screen switches to the empty-stock state without
						// reloading the top data.
						m_NotRewardObject.SetActive(true);
						m_Buttons["ReceiveButton"].GetComponent<ButtonCollider>().Set(false);
						m_Labels["KeepRewardTicketNum"].text = "0枚";
						m_Labels["KeepRewardJuelNum"].text = "0個";
					}
					else
					{
						// A non-success result code shows an error popup whose action retries the
						// request.
						PopupError.Open(null, act);
					}
				}, PopupError.GetHandler(act)));
			};
			act();
		};
		
		// 攻撃相手変更ボタン
		m_Buttons["ChangeButton"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			new PopupMessage.Builder()
				.setTitle("確認")
				.setText("[000000]対戦者を変更します。\nよろしいですか？\n[FF0000]残り " + m_ChangeCnt + "回")
				.addButton(PopupButton.typeNo)
				.addButton(PopupButton.typeYes, (window) => {
					window.close();
					Action act = null;
					act = () => {
						WaitIcon.Go(0.8f);
						
						dataContainer.Cm.setTask(dataContainer.Con.DuelChangeEnemy((res) => {
							WaitIcon.Stop();
							// Only the first matching entry of the response is used.
							dataContainer.DuelTopMatching = res.Matching[0];
							
							// A limit_change of -1 makes the code reload the full top data after
							// an OK popup instead of updating the opponent, limit and lock in
							// place.
							if(dataContainer.DuelTopMatching.limit_change != -1)
							{
								SetDuelOpponent();		
								SetChangeLimit();	
								SetLockTime();
								if( m_AttackOtherUser.activeSelf == true )
								{
									StartCoroutine("UpdateTime");
								}
							}
							else
							{
								new PopupMessage.Builder()
									.setTitle("確認")
									.setText("[000000]戦況が更新されましたので、\n対戦相手を変更します。")
									.addButton(PopupButton.typeOk, (window1) => {
										window1.close();
										Action<DuelGetTopResponse> success = (res1)=>{
											WaitIcon.Stop();
											
											// データセット
											SetDuelData();
											if( m_AttackOtherUser.activeSelf == true )
											{
												StartCoroutine("UpdateTime");
											}
										};	
										MyPageConnectAPI.GetDuelTop.Request(success);		
									})
									.open();
							}
						}, PopupError.GetHandler(act)));
					};
					act();
				})
				.open();				
		};
		
		// 防衛編成変更ボタン
		m_Buttons["EditButton"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			// Opens the formation menu on the duel deck number.
			MyPageTransControl.Instance.Trans("PartyFormationMenu", dataContainer.UserBase.duel_deck_no);
		};   
		
		// ボタン描画非描画
		if(m_DuelButton == null)
		{
			m_DuelButton = new ButtonCollider[2];
			for(int i = 0;i < 2;++i)
			{
				m_DuelButton[i] = m_Buttons["Duel" + (i + 1) + "BattleButton"].GetComponent<ButtonCollider>();
			}
		}
		
		SetDuelButton();

		// 戦歴ボタン
		m_Buttons["HistoryButton"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			
			MyPageTransControl.Instance.Trans("DuelHistoryMenu");
		};   

		// ランキングボタン
		m_Buttons["RankingButton"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			
			CombatRankingWindow.DuelOpen();
		};

		// チケット交換
		m_Buttons["TicketButton"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			
			MyPageTransControl.Instance.Trans("DuelTradeMenu");
		};
	}

	// DPによるボタン切り替え
	void SetDuelButton()
	{
		// With dp above 0 the battle buttons select the first strong or other enemy, record its
		// index (0 or 1) and open the confirmation; otherwise both open the DP rest window.
		// DuelDPButton calls this method again through m_DPUpdateAction.
		if(dataContainer.DuelTopSelf.dp > 0)
		{
			m_Buttons["Duel1BattleButton"].m_Action = () => {
				dataContainer.DuelSelectUser = dataContainer.DuelTopMatching.strong_enemy_list[0];
				dataContainer.DuelSelectIdx = 0;
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyPageTransControl.Instance.Trans("DuelMenuConfirmation", 0);
			};   
			
			m_Buttons["Duel2BattleButton"].m_Action = () => {		
				dataContainer.DuelSelectUser = dataContainer.DuelTopMatching.other_enemy_list[0];
				dataContainer.DuelSelectIdx = 1;
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyPageTransControl.Instance.Trans("DuelMenuConfirmation", 0);
			};
			
			for(int i = 0;i < 2; ++i)
			{
				m_DuelButton[i].Set(true);
			}
		}
		else
		{
			for(int i = 0;i < 2; ++i)
			{
				m_Buttons["Duel" + (i + 1) + "BattleButton"].m_Action = DuelDPRestWindow;
			}
		}

		// 対戦者がいない場合は進めない
		if(dataContainer.DuelTopMatching.strong_enemy_list[0] == null)
		{
			m_DuelButton[0].Set(false);
		}

		if(dataContainer.DuelTopMatching.other_enemy_list[0] == null)
		{
			m_DuelButton[1].Set(false);
		}
	}

	// 自分の防衛デッキ情報
	void SetMyDefanceDeck()
	{
		// Icons and badges are built once; later calls only refresh their contents.
		if(m_MyDeckFaceIcon == null)
		{
			m_MyDeckFaceIcon = new FaceIcon[4];
			DuelDefanceCardInfo myDeckDefanceCardInfo_ = m_DefanceBase;
			for(int i = 0;i < 4; ++i)
			{
				m_MyDeckFaceIcon[i] = FaceIcon.GetInstance(m_IconPivot);
				m_MyDeckFaceIcon[i].transform.localScale = Vector3.one;
				m_MyDeckFaceIcon[i].transform.localPosition = Vector3.zero;
				m_MyDeckFaceIcon[i].m_Depth = 2;

				if(i == 0)
				{
					// Slot 0 reuses the serialized badge and slots 1 to 3 instantiate copies of
					// it, each parented to its icon.
					myDeckDefanceCardInfo_.transform.parent = m_MyDeckFaceIcon[i].transform;
					myDeckDefanceCardInfo_.transform.localPosition = Vector3.zero;
					myDeckDefanceCardInfo_.transform.localScale = Vector3.one;

					m_DdfanceDeckList[i] = myDeckDefanceCardInfo_;
				}
				else
				{
					DuelDefanceCardInfo alternatives = Instantiate(myDeckDefanceCardInfo_);
					alternatives.transform.parent = m_MyDeckFaceIcon[i].transform;
					alternatives.transform.localPosition = Vector3.zero;
					alternatives.transform.localScale = Vector3.one;
					m_DdfanceDeckList[i] = alternatives;
				}
			}
			
			// Re-lays out the grid after the four icons are added.
			m_IconPivot.GetComponent<UIGrid>().Reposition();
		}

		// The total is reset before summing, so repeated calls don't accumulate; a card with
		// last_hp 1000, last_atk 500 and last_def 300 adds 1800.
		m_DefanceCombat = 0;
		SupportDeckContainer[] supportDeckContainer = {
			dataContainer.GetUserSupportDeckCard(dataContainer.UserBase.duel_deck_no, 0),
			dataContainer.GetUserSupportDeckCard(dataContainer.UserBase.duel_deck_no, 1),
			dataContainer.GetUserSupportDeckCard(dataContainer.UserBase.duel_deck_no, 2),
			dataContainer.GetUserSupportDeckCard(dataContainer.UserBase.duel_deck_no, 3)
		};

		for(int i = 0;i < 4; ++i)
		{
			if(supportDeckContainer[i] == null)
			{
				// An empty slot clears the icon and hides its badge.
				m_MyDeckFaceIcon[i].Set(0, 0, 0, 0, -1, false, 0);
				m_DdfanceDeckList[i].gameObject.SetActive(false);
			}
			else
			{
				m_DefanceCombat += supportDeckContainer[i].card_param.last_hp + supportDeckContainer[i].card_param.last_atk + supportDeckContainer[i].card_param.last_def;
				m_MyDeckFaceIcon[i].Set(supportDeckContainer[i].card_param.cardno, supportDeckContainer[i].card_param.elementType, supportDeckContainer[i].card_param.army_type
				                        , supportDeckContainer[i].card_param.upgrade_level);
				// The third argument is true only for slot 0.
				m_DdfanceDeckList[i].Set(supportDeckContainer[i].card_param.level, supportDeckContainer[i].card_param.rarity, i == 0);
			}
		}
	}
	
	// デュエルポイント情報
	private void SetDuelPoint()
	{	
		// The DP button is created and laid out once; every call then refreshes it with the
		// current self data, atlas and last DP time.
		if(m_DPButton == null)
		{
			m_DPButton = DuelDPButton.GetInstance(transform);
			m_DPButton.transform.localPosition = new Vector3(-375f, 225f, 0f);
			m_DPButton.Set(dataContainer.DuelTopSelf, m_DuelAtlas, dataContainer.DPLastGetTime);
			m_DPButton.DPFreeRestPosScale(new Vector3(15f, 32f, 0f), Vector3.one);
			m_DPButton.NextFreeFramePosScale(new Vector3(0f, 35f, 0f));
			m_DPButton.InfoFramePos(new Vector3(-2f, -32f, 0f));
			m_DPButton.GetComponent<UIButtonScale>().pressed = new Vector3(0.9f, 0.9f, 1f);
			// Lets the DP button re-run SetDuelButton so the battle buttons follow DP changes.
			m_DPButton.m_DPUpdateAction = SetDuelButton;
			m_DPButton.UpdateView(false);
		}
		
		m_DPButton.Set(dataContainer.DuelTopSelf, m_DuelAtlas, dataContainer.DPLastGetTime);
	}
	
	// 自分のランキング情報
	private void SetMyRanking()
	{
		// ランキング設定
		int rank = dataContainer.DuelTopSelf.rank;
		// Ranks above 99999 are clamped to five digits. Leading zeros stay hidden: for rank 305
		// the 10000 and 1000 sprites are hidden, 100 shows 3, 10 shows 0 because a non-zero digit
		// came before, and 1 shows 5. Sprites are keyed by their place value, "10000" down to "1";
		// rank 0 hides all five.
		if(rank > 99999)
		{
			rank = 99999;
		}
		int digit = 10000;
		bool numOn = false;
		for(int i = 0; i < 5; ++i)
		{
			int num = (rank / digit) % 10;
			if(num > 0)
			{
				m_Sprites[digit.ToString()].spriteName = "tx_d_rank_suji_" + num;
				numOn = true;
			}
			else if(numOn)
			{
				m_Sprites[digit.ToString()].spriteName = "tx_d_rank_suji_0";
			}

			m_Sprites[digit.ToString()].gameObject.SetActive(numOn);
			digit = digit / 10;
		}
	}
	
	/// <summary>
	/// Only sprites without an atlas receive the duel atlas; sprites already bound keep theirs.
	/// </summary>
	private void SetAtlas()
	{
		foreach(UISprite sp in m_Sprites.Values)
		{
			if(sp.atlas == null)
			{
				sp.atlas = m_DuelAtlas;
			}
		}
	}	
	
	UIAtlas m_DuelAtlas;
	private const string DuelStartDir = "Duel/";
	private const string DuelUIAtlas = "Duel_UI";
	private void DuelAtlasLoad(string path,Action loadend)
	{
		// Cleared first so a failed load leaves it null rather than the previous atlas.
		m_DuelAtlas = null;
		
		AssetBundleLoadAuto.GetInstance(null).LoadStartDefaultRetry(path, (asset) => {
			// Skips the assignment if this component has been destroyed, but loadend still runs so
			// the chain continues.
			if(this != null && gameObject != null)
			{
				Debug.Log("Load DuelAtlas");
				
				GameObject obj = asset as GameObject;
				if(obj != null)
				{
					// Looks for the atlas on the loaded object first, then in its children.
					m_DuelAtlas = obj.GetComponent<UIAtlas>();
					if(m_DuelAtlas == null)
					{
						m_DuelAtlas = obj.GetComponentInChildren<UIAtlas>();
					}
				}
			}
			loadend();
		});	
	}

	private const string DuelNewRecord = "Duel_NewRecord";
	private void NewRecordLoad(string _path, Action _end)
	{
		AssetBundleLoadAuto.GetInstance(null).LoadStartDefaultRetry(_path, (asset) => {
			if(this != null && gameObject != null)
			{
				m_NewRecordPrefab = asset as GameObject;
			}
			// Runs even when the menu has been destroyed or the asset isn't a GameObject.
			_end();
		});	
	}

	private void DuelDPRestWindow()
	{
		m_DPButton.DuelDPRestWindow();
	}

	private void SetDuelOpponent()
	{
		// Only the first entry of each list is shown: index 0 is the strong enemy and index 1 the
		// other enemy, matching the Duel1 and Duel2 labels.
		DuelTopEnemyContainer[] matching = {
			dataContainer.DuelTopMatching.strong_enemy_list[0],
			dataContainer.DuelTopMatching.other_enemy_list[0]
		};

		if(m_DuelFaceIcon == null)
		{
			m_DuelFaceIcon = new FaceIcon[2];
			for(int i = 0;i < 2;++i)
			{
				m_DuelFaceIcon[i] = FaceIcon.GetInstance(m_DuelPivot[i]);
				m_DuelFaceIcon[i].transform.localScale = Vector3.one;
				m_DuelFaceIcon[i].transform.localPosition = Vector3.zero;
				m_DuelFaceIcon[i].m_Depth = 15;
			}
		}

		for(int i = 0;i < 2;++i)
		{
			string Prefix = "Duel" + (i + 1);
			if(matching[i] != null)
			{
				m_Labels[Prefix + "Name"].text = matching[i].name;
				m_Labels[Prefix + "RankNum"].text = matching[i].duel_rank.ToString() + "位";
				m_Labels[Prefix + "CombatNum"].text = matching[i].deck_total_status.ToString();
				m_DuelFaceIcon[i].Set(matching[i].leader_card_id, matching[i].elementType, matching[i].army_type, matching[i].upgrade_level);

				// Captures a copy of i so each click opens the status window for its own opponent.
				int idx = i;
				m_DuelFaceIcon[i].Click = () =>
				{
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					DuelStatusInfoWindow.Open(new BaseOpponentStatusWindow.BaseEnemyStatus(matching[idx]),m_DuelAtlas);
				};
			}
			else
			{
				m_Labels[Prefix + "Name"].text = string.Empty;
				m_Labels[Prefix + "RankNum"].text = "-位";
				m_Labels[Prefix + "CombatNum"].text = "-";
				// An empty slot blanks the labels and resets the icon with card id -1.
				m_DuelFaceIcon[i].Set(-1, 0, 0, 0, -1, false, 0);
			}
		}
	}

	private void SetKeepReward()
	{
		int num = dataContainer.DuelTopSelf.stock_num;
		int jel = dataContainer.DuelTopSelf.stock_juel_num;
		
		m_Labels["KeepRewardTicketNum"].text = num.ToString() + "枚";
		m_Labels["KeepRewardJuelNum"].text = jel.ToString() + "個";
		m_Labels["TimeTicketDetail"].text = dataContainer.DuelTopSelf.keep_num + "枚／1時間";
		m_Labels["TimeJuelDetail"].text = dataContainer.DuelTopSelf.keep_juel_num + "個／1時間";
		
		// The no-reward marker shows only when both ticket and jewel stock are 0 or less; the
		// receive button is enabled if either is positive, so 0 tickets and 3 jewels enables it.
		m_NotRewardObject.SetActive((num <= 0 && !(jel > 0)));
		m_Buttons["ReceiveButton"].GetComponent<ButtonCollider>().Set((num > 0 || jel > 0));
		m_Labels["NoKeepLabel"].text = dataContainer.DuelTopSelf.stock_message;
	}

	private void CheckRankUpReward()
	{
		// A pending reward in dataContainer is kept; only when none is pending is the server's
		// max-rank reward copied in.
		if(dataContainer.DuelReward == null || dataContainer.DuelReward.Length == 0)
		{
			if(dataContainer.DuelTopSelf.duel_max_reward.get_reward)
			{
				dataContainer.DuelReward = dataContainer.DuelTopSelf.duel_max_reward.reward;
				dataContainer.DuelRewardString = dataContainer.DuelTopSelf.duel_max_reward.reward_str;
			}
		}

		// Once true, the new-record flag stays set until the animation is started below.
		if(!dataContainer.DuelNewRecord)
		{
			dataContainer.DuelNewRecord = dataContainer.DuelTopSelf.duel_max_reward.new_record;
		}

		// Shows the max-rank reward window and clears the pending reward so it opens once.
		Action end = () => {
			if(dataContainer.DuelReward != null && dataContainer.DuelReward.Length > 0)
			{
				string text = "[FF0000]" + dataContainer.DuelTopSelf.rank + "位達成おめでとうございます！[-]";
				string rankName = "[FF0000]" + dataContainer.DuelRewardString + "位[-][000000]の最高ランキング報酬が\nプレゼントボックスに贈られました。[-]";
				DuelRewardWindow.Open(text, rankName, dataContainer.DuelReward);
				dataContainer.DuelReward = null;
			}
		};

		if(dataContainer.DuelNewRecord)
		{
			if(m_NewRecord == null)
			{
				// Instantiated from the prefab loaded in Begin and parented to this menu on first
				// use, then reused.
				m_NewRecord = GameObject.Instantiate(m_NewRecordPrefab);
				m_NewRecord.transform.parent = transform;
				m_NewRecord.transform.localPosition = Vector3.zero;
				m_NewRecord.transform.localScale = Vector3.one;
			}
			m_NewRecord.SetActive(true);

			// Includes inactive children so every audio source follows the SE volume.
			AudioSource[] audioSourceList = m_NewRecord.GetComponentsInChildren<AudioSource>(true);
			foreach(AudioSource audio in audioSourceList)
			{
				audio.volume = CommonAudio.GetSeVolume();
			}

			// The string overload passes end as the single object argument of CheckAnimEnd.
			StartCoroutine("CheckAnimEnd", end);
			dataContainer.DuelNewRecord = false;
		}
		else
		{
			// Without a new record the effect is hidden and the reward window, if any, opens at
			// once.
			if(m_NewRecord != null)
			{
				m_NewRecord.SetActive(false);
			}
			end();
		}
	}

	/// <summary>
	/// Polls each frame until layer 0 of the first child Animator reaches normalizedTime 1, then
	/// runs the callback and hides the effect; act must be an Action.
	/// </summary>
	public IEnumerator CheckAnimEnd(object act)
	{
		Animator anim = m_NewRecord.GetComponentInChildren<Animator>();
		while(true)
		{
			AnimatorStateInfo animInfo = anim.GetCurrentAnimatorStateInfo(0);
			if(animInfo.normalizedTime >= 1f)
			{
				((Action)act)();
				m_NewRecord.SetActive(false);
				break;
			}
			yield return null;
		}
	}

	public void SetLockTime()
	{
		// A positive limit_lock is converted from server time to client time and shows the lock
		// panel; 0 or less hides it.
		if(dataContainer.DuelTopMatching.limit_lock > 0)
		{
			m_LockTime = Global.STime2CTime(dataContainer.DuelTopMatching.limit_lock);
			m_AttackOtherUser.SetActive(true);
		}
		else
		{
			m_AttackOtherUser.SetActive(false);
		}
	}

	private void SetWebView(string _button, string _url, string _title)
	{
		// On help pages the offline HTML file opens instead of a web view.
		m_Buttons[_button].m_Action = () => {
			//　HELPページならばオフライン用HTML使用
			if(HelpPagePopup.isHelpPage(MyPageTransControl.Instance.GetNowCode))
			{
				HelpPagePopup webView = HelpPagePopup.Instance.GetComponent<HelpPagePopup>();
				webView.Open( HelpPagePopup.GetHelpPageFile(MyPageTransControl.Instance.GetNowCode), MyPageTransControl.Instance.GetNowCode + _title );
			}
			else
			{
				// The web view object is kept so Prev can close it; the close callback clears it.
				this.MyWebViewObject = Global.CreateWebViewObject();
				this.MyWebViewObject.GetComponent<WebViewPopup>().Opening(
					new WebViewPopup.InitialState()
					.Set(_title,dataContainer.InfoURL + _url,()=>{this.MyWebViewObject = null;})
					.SetURLParameter("&page=" + 0)
					.SetReceiver((link) => {
						CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
						// A link inside the page switches menus; the view closes only when
						// ChangeMenu reports success.
						if(MainMenu.GetInstance().ChangeMenu(link, this.Manager))
						{
							this.MyWebViewObject.GetComponent<WebViewPopup>().Close();
						}
					}).SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.9f),60)).SetFullModeAction(new WebViewPopup.InitialState.FullModeAction(
						delegate {
							// Full mode hides hasRoot while open and shows it again on leaving.
							Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot,false);
						},delegate {
							Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot,true);
						}
					))
				);
			}
		};
	}
	
	private void SetWebButton()
	{
		SetWebView("RuleButton","webview_html/event/duel_info.php","遊び方");
		SetWebView("CheckRewardButton","webview_html/event/duel_reward.php","報酬");
	}

	IEnumerator UpdateTime()
	{
		// Writes the remaining seconds to the label each frame while the span to m_LockTime stays
		// non-negative.
		UILabel label = m_Labels["LockTimeLable"];
		TimeSpan span;
		do
		{
			{
				span = m_LockTime.Subtract(Global.ServerTime());
				label.text = span.TotalSeconds + "秒";
			}
			yield return null;
			
			{
				span = m_LockTime.Subtract(Global.ServerTime());
			}

		}while( span.Ticks >= 0 );

		// When the lock ends, the panel is hidden and the top data is requested again to refresh
		// the screen.
		m_AttackOtherUser.SetActive(false);
		Action<DuelGetTopResponse> success = (res1)=>{
			WaitIcon.Stop();

			// データセット
			SetDuelData();
		};	
		MyPageConnectAPI.GetDuelTop.Request(success);
	}
}
