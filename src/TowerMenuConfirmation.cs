/*
 * Drives a tower-mode confirmation screen. It sets up a party display and keeps the start,
 * recovery and recommend buttons in step with the shared tower state in dataContainer.TowerSelf,
 * then starts the tower battle. Awake collects named child components into dictionaries keyed by
 * name, Initialize prunes null entries and requests two UI atlases, and Begin wires the party view
 * and buttons before showing the screen. A coroutine polls the recovery time each frame and
 * re-fetches the tower state once that time has passed. Server calls go through
 * dataContainer.Cm.setTask, with closures that can rerun themselves from the error popup.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using LitJson;
using LitJson.CalreTo;

public class TowerMenuConfirmation : MenuBaseSingleton<TowerMenuConfirmation>{

	[SerializeField] UIPanel m_Panel;
	[SerializeField] Transform m_Pivot;
	
	/// <summary>
	/// Party display nodes created in Initialize; Begin and ResetDeck configure each one, and End
	/// destroys them and clears the list.
	/// </summary>
	List<QuestPartyManager> m_Partys = null;
	
	List<GameObject> m_ButtonObj;
	
	/// <summary>
	/// Child components keyed by object name, filled in Awake. Code below reads them by fixed names
	/// such as "StartNormalButton", so a missing child makes the Dictionary indexer throw
	/// KeyNotFoundException.
	/// </summary>
	Dictionary<string, OnClickCallAction> m_Clicks = null;
	Dictionary<string, UILabel>			  m_Labels = null;
	Dictionary<string, ButtonCollider>	  m_Colliders = null;
	Dictionary<string, UISprite>		  m_Sprites = null;
	
	/// <summary>
	/// Two alternative recovery displays: m_Juel shows a jewel cost and countdown, and m_Free shows
	/// free recovery. SetRecoverButton turns exactly one of them on, and RecoverPopUp reads
	/// m_Free.activeSelf to pick its message.
	/// </summary>
	[SerializeField] GameObject m_Juel;
	[SerializeField] GameObject m_Free;

	private	UIAtlas m_Atlas = null;
	private const string DuelStartDir = "Duel/";
	private const string DuelUIAtlas = "Duel_UI";
	
	private const string TowerStartDir = "Event/Tower/";
	private const string TowerUIAtlas = "Tower_UI";
	
	
	/// <summary>
	/// Indices into dataContainer.UserCardList, sorted in Begin by DPSSort so that ChangeForm scans
	/// the strongest cards first.
	/// </summary>
	private int[] m_UserCardIndex = null;
	private int[] m_ElementIndex = null;
	
	/// <summary>
	/// Indexed by enemy element, this gives the elementType that ChangeForm looks for; for example,
	/// enemy element 3 selects cards whose elementType is 4.
	/// </summary>
	readonly System.Collections.ObjectModel.ReadOnlyCollection<int> WEAK_POINT =
	    Array.AsReadOnly(new int[] { 1, 2, 0, 4, 3 });
	
	public static TowerMenuConfirmation GetInstance()
	{
		// Delegates to the base singleton accessor with this menu's prefab path.
		return MenuBaseSingleton<TowerMenuConfirmation>.GetInstance("Prefabs/MyPage/Tower/TowerConfirmationMenu");
	}
	
	/// <summary>
	/// Loads an asset bundle asynchronously and stores the UIAtlas found on its root object or,
	/// failing that, on a child. Initialize calls this twice, so each callback overwrites m_Atlas.
	/// The atlas name decides where it goes: a name containing "Duel" goes to the recommend
	/// button's sprite, and anything else fills sprites that have no atlas yet.
	/// </summary>
	private void AtlasLoad(string path)
	{
		m_Atlas = null;
		AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry(path, (asset) =>
		{
			// The callback can run after the menu has been destroyed; Unity's overloaded equality
			// makes this check false then, so no destroyed object is touched.
			if (this != null && gameObject != null)
			{
				UnityEngine.Debug.Log("Load " + path);
				
				GameObject go = asset as GameObject;
				if (go != null)
				{
					m_Atlas = go.GetComponent<UIAtlas>();
					if(m_Atlas == null )
					{
						m_Atlas = go.GetComponentInChildren<UIAtlas>();
					}
				}
				
				if(m_Atlas.name.IndexOf("Duel") != -1)
				{
					m_Clicks["DuelRecommendButton"].GetComponent<UISprite>().atlas = m_Atlas;
				}
				else
				{
					// Only sprites whose atlas is still null are filled, so sprites already
					// assigned in the prefab keep their atlas.
					for (int i = 0; i < m_Sprites.Count; ++i)
					{
						foreach(UISprite sprite in m_Sprites.Values)
						{
							if(sprite.atlas == null)
							{
								sprite.atlas = m_Atlas;
							}
						}
					}
				}
			}
		});
	}
	
	protected override void Awake()
	{
		// Collects the components once, registers the two click handlers that don't depend on
		// tower state, and hides the menu until Begin shows it.
		base.Awake();

		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject);
		m_Labels = MyPageUtility.ListupComponent<UILabel>(gameObject);
		m_Colliders = MyPageUtility.ListupComponent<ButtonCollider>(gameObject);
		m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject);
		
		MyPageUtility.SetDictionaryClick(m_Clicks, "SkillViewButton", () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// Reads the leader card of the tower deck, which needs deck_list[0].card_param to be
			// set when the button is tapped.
			UserDetailCardContainer target = dataContainer.TowerSelf.deck_list[0].card_param;
			string s_target = string.Empty;
			// Fixed note passed as the fourth argument to SkillInfoWindow.Open, while the third
			// argument stays empty.
			string s_fri_lead = "フレンド以外はパートナースキルが有効になりません。";
			SkillInfoWindow.Open(target.leader_skill_name, target.leader_skill_summary, s_target, s_fri_lead);
		} );

		MyPageUtility.SetDictionaryClick(m_Clicks , "PartyMenuButton" , () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("DuelSelectPartyMenu", 1);
		});
		
		gameObject.SetActive(false);
	}
	
	public override void Initialize()
	{
		// Builds the party node under m_Pivot, then drops dictionary entries whose component is
		// null, so ContainsKey checks such as IsInitializedButton see only live components.
		m_Partys = new List<QuestPartyManager>();
		for(int i = 0 ; i < 1 ; ++i)
		{
			QuestPartyManager party = QuestPartyManager.GetInstance(m_Pivot);
			party.name = "PartyNode"+i.ToString();
			m_Partys.Add(party);
		}
		
		// The keys are copied into a new list first because removing from a Dictionary while
		// enumerating its Keys throws.
		new List<string>(m_Clicks.Keys).ForEach((x) => { if (m_Clicks[x] == null) m_Clicks.Remove(x); });
		new List<string>(m_Labels.Keys).ForEach((x) => { if (m_Labels[x] == null) m_Labels.Remove(x); });
		new List<string>(m_Colliders.Keys).ForEach((x) => { if (m_Colliders[x] == null) m_Colliders.Remove(x); });
		new List<string>(m_Sprites.Keys).ForEach((x) => { if (m_Sprites[x] == null) m_Sprites.Remove(x); });
		// Both loads are asynchronous and may finish in either order; their callbacks route the
		// atlas by its name, not by call order.
		AtlasLoad("Event/Tower/Tower_UI");
		AtlasLoad("Duel/Duel_UI");
	}
	private bool IsInitializedButton(params string[] keys)
	{
		// True when every given key exists in m_Clicks; with no keys it returns true, because
		// Array.TrueForAll holds for an empty array.
		return Array.TrueForAll(keys, (x) => m_Clicks.ContainsKey(x));
	}
	
	public override bool IsInitializeEnd()
	{
		return base.IsInitializeEnd();
	}
	
	public override void Begin()
	{
		// Resets the screen on every entry: it scrolls the panel back, builds the sorted card
		// index and configures each party node. It then sets buttons and labels from TowerSelf
		// before showing the object and starting the recovery poll.
		gameObject.SetActive(false);
		bool isTutorial = MyPageTutorialData.Get(MyPageTutorialData.TutorialType.Quest);
		// Advances the quest tutorial only when its flag is not yet set.
		if (!isTutorial)	MyPageTutorialManager.Forward(MyPageTutorialManager.Type.Quest);

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Confirmation);

		BackGroundManager.SetBG(3);
		MenuStatusBar.GetInstance().SetReturnBar(() => { MyPageTransControl.Instance.Back(); });
		
		// Horizontal scroll reset: clip offset x and panel local x go back to 0, while y and z are
		// kept.
		m_Panel.clipOffset = new Vector2(0f, m_Panel.clipOffset.y);
		m_Panel.transform.localPosition = new Vector3(0f, m_Panel.transform.localPosition.y, m_Panel.transform.localPosition.z);
		                                           
		// Opens the unit status screen; myCard is 1 when the id resolves to one of the player's
		// cards and 0 otherwise. On return it re-fetches tower state and goes back only after a
		// Rescode 0 answer.
		Action<long> ViewAction = (user_card_id) =>
		{
			// 自分のか?
			UserDetailCardContainer target_card = dataContainer.getUserCardContainer(user_card_id);
			int myCard = 1;
			if (target_card == null) myCard = 0;

			MyPageTransControl.Instance.Trans("UnitStatusParam", new MyPageTransControl.UNIT_STATUS_INFO(myCard, user_card_id, () => 
			{
				Action act = null;
				// act captures itself through the variable declared first, so the error popup can
				// rerun the same request.
				act = () =>
				{
					WaitIcon.Go(0.8f);
					dataContainer.Cm.setTask(dataContainer.Con.GetTowerTop((CalreTo.LordeNo.GetTowerTopResponse Res) => 
					{
						WaitIcon.Stop();
						if (Res.Rescode == 0)
						{
							dataContainer.TowerSelf = Res.Self[0];
							MyPageTransControl.Instance.Back();
						}
						else PopupError.Open(null, act);
					}, PopupError.GetHandler(act)));
				};
				act();
			}));

		};
		
		
		
		// m_UserCardIndex starts as 0..n-1 and is then sorted by DPSSort; for example, three cards
		// with DPS 10, 30 and 20 end up in the order 1, 2, 0.
		m_UserCardIndex = new int[dataContainer.UserCardList.Length];
		m_ElementIndex = new int[5];
		for(int i = 0 ; i < m_ElementIndex.Length ; ++i)	m_ElementIndex[0] = -1;
		for(int i = 0 ; i < m_UserCardIndex.Length ; ++i)	m_UserCardIndex[i] = i;
		System.Array.Sort(m_UserCardIndex, (int l,int r) => DPSSort(l,r));
		
		Action<int> CardAction = null;
		
		for(int i = 0 ; i < m_Partys.Count ; ++i)
		{
			int index = 0;
			CardAction = (user_card_id) =>
			{
				dataContainer.IsTower = 1;
				// The id passed on is 100 + IsTower, which is 101 because IsTower was just set to
				// 1.
				int MyPageId = 100 + dataContainer.IsTower ;
				
				
				MyPageTransControl.Instance.Trans("PartySelectMemberMenu", new MyPageTransControl.PARTY_SELECT_INFO(MyPageId,user_card_id));
			};
			QuestPartyManager party = m_Partys[i];
			// index is the literal 0, so every party node is given deck index 0.
			party.m_DeckIndex = index;
			party.ViewAction = ViewAction;
			party.Initialize(QuestPartyManager.Mode.Tower,CardAction);
			
		}
		
		SetButton();
		SetLabel();
		gameObject.SetActive(true);
		
		SetRecoverButton();
		// Started after SetActive(true) because Unity cannot start a coroutine on an inactive
		// GameObject; starting it by string name lets StopCoroutine("CheckRecover") end it later.
		StartCoroutine("CheckRecover");
	}
	
	private void SetRecoverButton()
	{
		// Shows the jewel cost with a countdown while need_recovery_time is ahead of server time,
		// and the free display otherwise. The countdown uses the two largest units: 1h5m30s shows
		// hours and minutes, 0h5m30s shows minutes and seconds, and 30s shows only seconds.
		// TimeSpan.Hours excludes whole days, so spans of a day or more show only the remaining
		// hours.
		TimeSpan span = Global.STime2CTime(dataContainer.TowerSelf.need_recovery_time).Subtract(Global.ServerTime());
		
		if (m_Juel == null || m_Free == null)
			return;
		
		if (span.Ticks > 0)
		{
			m_Juel.SetActive(true);
			m_Free.SetActive(false);
			m_Labels["JuelLabel"].text = "×" + dataContainer.TowerSelf.need_recovery_juel;
			
			if (span.Hours > 0)
			{
				m_Labels["TimeLabel"].text = "全回復まで" + span.Hours + "時間" + span.Minutes + "分";
			}
			else if (span.Minutes > 0)
			{
				m_Labels["TimeLabel"].text = "全回復まで" + span.Minutes + "分" + span.Seconds + "秒";
			}
			else
			{
				m_Labels["TimeLabel"].text = "全回復まで" + span.Seconds + "秒";
			}
		}
		else
		{
			m_Juel.SetActive(false);
			m_Free.SetActive(true);
		}
	}
	
	private IEnumerator CheckRecover()
	{
		// Runs once per frame while need_recovery_juel_time is in the future, refreshing the
		// button text; once that time has passed it requests fresh tower state and ends the loop.
		while(true)
		{
			TimeSpan span = Global.STime2CTime(dataContainer.TowerSelf.need_recovery_juel_time).Subtract(Global.ServerTime());
			
			if(span.Ticks < 0)
			{
				GetTowerTop();
				break;
			}
			
			SetRecoverButton();
			yield return null;
		}
	}
	
	private void GetTowerTop()
	{
		// Fetches tower state, with retries through the error popup. On success it restarts
		// CheckRecover only while a jewel cost remains, then refreshes the recovery display.
		Action act = null;
		act = () =>
		{
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetTowerTop((CalreTo.LordeNo.GetTowerTopResponse Res) => 
			{
				WaitIcon.Stop();
				if (Res.Rescode == 0)
				{
					dataContainer.TowerSelf = Res.Self[0];
					if(dataContainer.TowerSelf.need_recovery_juel > 0)
					{
						StartCoroutine("CheckRecover");
					}
					SetRecoverButton();
				}
				else PopupError.Open(null, act);
			}, PopupError.GetHandler(act)));
		};
		act();
	}
	
	private void RecoverPopUp()
	{
		// Chooses the confirmation before any request is sent. If every unit is alive it says
		// there is nothing to recover, and if jewels are short it offers the shop. Otherwise it
		// shows a yes/no popup whose yes runs the recovery request.
		Action act = null;
		Action<string>	check_mes = (string mes) =>
		{
			new PopupMessage.Builder().setTitle("確認").setText(mes).addButton(PopupButton.typeOk).open();
		};
		act = () =>
		{
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.SetTowerAllUnitRecovery((CalreTo.LordeNo.SetTowerAllUnitRecoveryResponse Res) =>
			{
				WaitIcon.Stop();
				if (Res.Rescode == 0)
				{
					// The poll is stopped before the state is replaced and started again
					// afterwards, so a single loop runs on the new times.
					StopCoroutine("CheckRecover");
					dataContainer.TowerSelf.alive_card_num				= Res.AliveCardNum;
					dataContainer.TowerSelf.dead_card_list				= Res.DeadCardList.ToArray();
					dataContainer.TowerSelf.deck_list					= Res.DeckList.ToArray();
					dataContainer.TowerSelf.need_recovery_juel			= Res.NeedRecoveryJuel;
					dataContainer.TowerSelf.need_recovery_juel_time		= Res.NeedRecoveryJuelTime;
					dataContainer.TowerSelf.need_recovery_time			= Res.NeedRecoveryTime;
					dataContainer.TowerSelf.bonus_attack_num			= Res.BonusAttackNum;
					dataContainer.UserBase								= Res.UserBase[0];
					SetButton();
					SetLabel();
					StartCoroutine("CheckRecover");
					SetRecoverButton();
				}
				else check_mes("エラーが発生したため、\nキャンセルされました。");
			}, PopupError.GetHandler(() => { act(); }), () => { }, WaitIcon.Progress));
		};
		// Price message built with NGUI colour tags ([FF0000] ... [-]); it is replaced by the free
		// message when the free display is active.
		string mes = "[FF0000]ジュエル" + dataContainer.TowerSelf.need_recovery_juel + "個" +
					"[-][000000]で\n" + "すべてのユニットを回復します。\n\n" + "[-][FF0000]現在の所持ジュエル：" + dataContainer.UserBase.juel + "個[-]";
		
		if(m_Free.activeSelf)
		{
			mes = "[000000]無料で\n" + "すべてのユニットを回復します。[-]";
		}
		
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		
		Action<PopupMessage> moveToShop = (x) => { 
			x.close();
			MyPageTransControl.Instance.Trans("ShopMenu");
		};

		// Checks run in order: the full-roster case comes first, so a jewel shortfall is reported
		// only when there is something to recover.
		if(dataContainer.TowerSelf.alive_card_num == dataContainer.TowerSelf.alive_card_num_max)
		{
			new PopupMessage.Builder().setTitle("確認").setText("回復するユニットがありません").addButton(PopupButton.typeOk).open();
			return;
		}
		else if(dataContainer.TowerSelf.need_recovery_juel > dataContainer.UserBase.juel)
		{
			new PopupMessage.Builder().setTitle("確認").setText( "ジュエルが不足しています。\n" + "ショップに移動しますか？").addButton(PopupButton.typeNo).addButton(PopupButton.typeYes, moveToShop).open();
			return;
		}
		else
		{
			new PopupMessage.Builder().setTitle("確認").setText(mes).addButton(PopupButton.typeNo).addButton(PopupButton.typeYes, (x) => { x.close(); act(); }).open();
		}
	}
	
	private void SetLabel()
	{
		// Shows the bonus attack count and the living unit count; call it again after TowerSelf
		// changes.
		m_Labels["PowerUpLabel"].text = dataContainer.TowerSelf.bonus_attack_num.ToString();
		m_Labels["UnitCountLabel"].text = dataContainer.TowerSelf.alive_card_num + "体";
	}

	private void SetButton()
	{
		// Past step 10 only StartNormalButton2 is offered. At step 10 or below, the normal button
		// starts with action 0. The power-up button starts with action 1 only when
		// bonus_attack_num is positive; otherwise it is greyed, its collider is off and its
		// children are hidden.
		if(dataContainer.TowerSelf.now_step > 10)
		{
			m_Clicks["StartNormalButton"].gameObject.SetActive(false);
			m_Clicks["StartNormalButton2"].gameObject.SetActive(true);
			m_Clicks["StartNormalButton2"].m_Action = () => { TowerStart(0); };
			m_Clicks["StartPowerUpButton"].gameObject.SetActive(false);
		}
		else
		{
			if(dataContainer.TowerSelf.bonus_attack_num <= 0)
			{
				m_Clicks["StartPowerUpButton"].GetComponent<UISprite>().color = Color.gray;
				m_Clicks["StartPowerUpButton"].GetComponent<Collider>().enabled = false;
				for(int i = 0 ; i < m_Clicks["StartPowerUpButton"].transform.childCount ; ++i)	m_Clicks["StartPowerUpButton"].transform.GetChild(i).gameObject.SetActive(false);
				m_Clicks["StartNormalButton"].gameObject.SetActive(true);
				m_Clicks["StartNormalButton"].m_Action = () => { TowerStart(0); };
			}
			else
			{
				m_Clicks["StartNormalButton"].gameObject.SetActive(true);
				m_Clicks["StartNormalButton"].m_Action = () => { TowerStart(0); };
				m_Clicks["StartPowerUpButton"].GetComponent<UISprite>().color = Color.white;
				m_Clicks["StartPowerUpButton"].GetComponent<Collider>().enabled = true;
				for(int i = 0 ; i < m_Clicks["StartPowerUpButton"].transform.childCount ; ++i)	m_Clicks["StartPowerUpButton"].transform.GetChild(i).gameObject.SetActive(true);
				m_Clicks["StartPowerUpButton"].gameObject.SetActive(true);
				m_Clicks["StartPowerUpButton"].m_Action = () => { TowerStart(1); };
			}
		}
		
		{
			m_Clicks["UnitRecoveryButton"].gameObject.SetActive(true);
			m_Clicks["UnitRecoveryButton"].m_Action = () => { RecoverPopUp(); };
		}
		
		// The recommend button is disabled in the same grey, no-collider way when no unit is
		// alive.
		if(dataContainer.TowerSelf.alive_card_num <= 0)
		{
			m_Clicks["DuelRecommendButton"].GetComponent<UISprite>().color = Color.gray;
			m_Clicks["DuelRecommendButton"].GetComponent<Collider>().enabled = false;
		}
		else
		{
			m_Clicks["DuelRecommendButton"].GetComponent<UISprite>().color = Color.white;
			m_Clicks["DuelRecommendButton"].GetComponent<Collider>().enabled = true;
		}
		
		// Requests a recommended deck and copies card_param for the first four slots, which
		// requires both deck lists to have at least four entries. It then rebuilds the party view
		// through ResetDeck.
		m_Clicks["DuelRecommendButton"].m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			UnityEngine.Debug.Log("push recommend button");

			System.Action rest = null;
			System.Action<string>	check_mes = (string mes) =>
			{
				new PopupMessage.Builder().setTitle("確認").setText(mes).addButton(PopupButton.typeOk).open();
			};
			rest = () =>
			{
				WaitIcon.Go(0.8f);
				dataContainer.Cm.setTask(dataContainer.Con.SetTowerDeckRecommend((CalreTo.LordeNo.SetTowerDeckRecommendResponse Res) =>
				{
					WaitIcon.Stop();
					if (Res.Rescode == 0)
					{
						for (int i = 0; i < 4; ++i)
						{
							dataContainer.TowerSelf.deck_list[i].card_param = Res.DeckList[i].card_param;
						}
						ResetDeck();
					}
					else check_mes("エラーが発生したため、\nキャンセルされました。");
				}, PopupError.GetHandler(() => { rest(); }), () => { }, WaitIcon.Progress));
			};
			rest();
		};
	}
	
	public override void End()
	{
		// Detaching RaidTPObject from its parent keeps it out of the Destroy calls that follow.
		// Party nodes and then the menu itself are destroyed, so Begin must build everything again
		// on the next visit.
		if (dataContainer.RaidTPObject != null)
		{
			// 邪魔なので移動させておく
			dataContainer.RaidTPObject.transform.parent = null;
			dataContainer.RaidTPObject.SetActive(false);
		} 
		for (int i = 0; i < m_Partys.Count; i++)
		{
			GameObject.Destroy(m_Partys[i].gameObject);
			m_Partys[i] = null;
		}
		m_Partys.Clear();

		gameObject.SetActive(false);
		GameObject.Destroy(gameObject);
	}
	
	public override bool Prev()
	{
		// Back is refused while an alert window or any popup is open, and the method returns false
		// so the caller knows nothing happened.
		if (QuestMenu.GetInstance().IsOpenAlretMessageWindow()) return false;
		if (PopupBase.PopupBaseTotal() > 0) return false;
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		MyPageTransControl.Instance.Back();
		return true;
	}

	/// <summary>
	/// _action is the start mode sent to the server: 0 from the normal buttons and 1 from the
	/// power-up button. The method requires at least one living unit, offering recovery when there
	/// is none, and a leader card in slot 0.
	/// </summary>
	public void TowerStart(int _action)
	{
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		if(dataContainer.TowerSelf.alive_card_num <= 0)
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			new PopupMessage.Builder().setTitle("確認").setText("出撃可能なユニットがいません。\nユニットを回復してください。").addButton(PopupButton.typeBack).addButton(PopupButton.typeOk, (x) => { RecoverPopUp(); x.close(); }).open();
			return;
		}
		else
		{
			if (dataContainer.TowerSelf.deck_list[0].card_param == null)
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				new PopupMessage.Builder().setTitle("確認").setText("リーダーユニットが設定されていません。\nリーダーユニットは必ず設定してください。").addButton(PopupButton.typeOk, (x) => { x.close(); }).open();
				return;
			}
		}

		// スタートクエスト
		Action start_quest = null;
		
		// Fixed active deck id used for tower battles.
		dataContainer.QuestActiveDeckID = 101;

		start_quest = () =>
		{
			WaitIcon.Go(0.8f);

			// カードIDに置き換える
			System.Collections.Generic.List<string> card_list = new System.Collections.Generic.List<string>();
			// Each of the four slots contributes its user_card_id as a string, or "-1" when the
			// slot is empty.
			for (int i = 0; i < 4; ++i)
			{
				if (dataContainer.TowerSelf.deck_list[i].card_param != null)
					card_list.Add(dataContainer.TowerSelf.deck_list[i].card_param.user_card_id.ToString());
				else
					card_list.Add("-1");
			}
			dataContainer.Cm.setTask(dataContainer.Con.TowerStartQuest(dataContainer.TowerEnemy.user_id, _action, (CalreTo.LordeNo.TowerStartQuestResponse TowerStartQuestRes) =>
			{
				Action temp = () =>
				{
					MyPageTransControl.Instance.Trans("TowerTopMenu");
				};
				WaitIcon.Stop();
				// On success the battle setup is copied into dataContainer, reward counters and
				// reward lists are reset to zero and empty, and the scene fades to battle loading.
				if (TowerStartQuestRes.Rescode == 0)
				{
					// ここで記録を取る
					dataContainer.DuelParam			= TowerStartQuestRes.DuelXml[0];
					dataContainer.QuestInfo			= TowerStartQuestRes.Quest[0];
					dataContainer.QuestInfo.category = 106;
					dataContainer.MapXml			= TowerStartQuestRes.MapXml;
					dataContainer.FormationXml		= TowerStartQuestRes.FormationXml;
					dataContainer.QuestCardList		= TowerStartQuestRes.QuestCardList.ToArray();
					dataContainer.QuestDeckList		= TowerStartQuestRes.QuestDeckList.ToArray();
					dataContainer.ClanEquipBattle	= TowerStartQuestRes.ClanEquipList[0];
					dataContainer.QuestEnemyList	= TowerStartQuestRes.QuestEnemyList.ToArray();
					
					for(int i = 0; i < dataContainer.QuestEnemyList.Length; ++i)
					{
						// Enemies at 0 HP or below get card_id -1.
						if(dataContainer.QuestEnemyList[i].current_hp <= 0)
						{
							dataContainer.QuestEnemyList[i].card_id = -1;
						}
					}
					
					dataContainer.QuestBossList		= TowerStartQuestRes.QuestBossList.ToArray();
					dataContainer.BattleMessage		= TowerStartQuestRes.BattleMessage.ToArray();
					dataContainer.CollaborationType	= TowerStartQuestRes.CollaborationType;  //0なしの1あり
					dataContainer.NewStoryQuestDrop = null;
					
					
					dataContainer.SetUserBase(TowerStartQuestRes.UserBase[0]);
					
					dataContainer.GetExp			= 0;
					dataContainer.GetMoney			= 0;
					dataContainer.GetAp				= 0;
					dataContainer.GetJuel			= 0;
					dataContainer.GetTicket			= 0;
					
					dataContainer.QuestItemList		= new UserItemContainer[0];
					dataContainer.QuestBadgeList	= new UserBadgeContainer[0];
					dataContainer.QuestGetCardList	= new MasterCardContainer[0];
					
					MyPageData.m_LastPage = MyPageData.LastPage.Tower;
					MainMenu.GetInstance().ChangeSceneFade("BattleLoad");

					// Clearing the start actions stops a second tap from sending another start
					// request while the scene fades.
					m_Clicks["StartNormalButton"].m_Action = null;
					m_Clicks["StartPowerUpButton"].m_Action = null;
					m_Clicks["StartNormalButton2"].m_Action = null;
				}
				else if (TowerStartQuestRes.Rescode == 1010)
				{
					// Rescode 1010 tells the player that the formation holds more units than are
					// alive and shows the alive count.
					new PopupMessage.Builder().setTitle("確認").setText("残り" + dataContainer.TowerSelf.alive_card_num + "体しか出撃できません。" + "\n編成を" + dataContainer.TowerSelf.alive_card_num  + "体以下にしてください。").addButton(PopupButton.typeOk, (x) => {  x.close(); }).open();
				}
				else
				{
					new PopupMessage.Builder().setText("エラー" + TowerStartQuestRes.Rescode.ToString() + "\n予期せぬエラーが発生しました。").addButton(PopupButton.typeOk, (x) => { x.close(); }).open();
				}

				// Cleared on every response, success or error.
				dataContainer.SupportUserList = null;
			}
			, PopupError.GetHandler(() => { start_quest(); }), // In exception.
				null
				
			));
		};

		if (dataContainer.TowerSelf.deck_list[0] == null)
		{
			new PopupMessage.Builder().setText("リーダーユニットが設定されていません。\nリーダーユニットは必ず設定してください。").addButton(PopupButton.typeOk, (x) => { x.close(); }).open();
		}
		else
		{
			start_quest();
		}
            
	}
	
	
	private int ElementSort(int l, int r)
	{
		// Orders card indices by elementType ascending and breaks ties with DPSSort.
		if (dataContainer.UserCardList[l].elementType == dataContainer.UserCardList[r].elementType) 	return DPSSort (l, r);
		else if (dataContainer.UserCardList[l].elementType < dataContainer.UserCardList[r].elementType)	return -1;
		else																return 1;
	}
	
	private int UserCardIDSort(int l,int r)
	{
		// Orders by user_card_id ascending; DPSSort uses it as the final tiebreak.
		if (dataContainer.UserCardList[l].user_card_id < dataContainer.UserCardList[r].user_card_id)	return -1;
		else																return 1;
	}
	
	private int DPSSort(int l,int r)
	{
		// Orders by attack per second, highest first. For example, attackSpeed 0.5 with last_atk
		// 100 gives 200, which sorts ahead of speed 1.0 with 150; equal values fall back to
		// user_card_id.
		float a = CalcDPS(dataContainer.UserCardList[l].attackSpeed, dataContainer.UserCardList[l].last_atk);
		float b = CalcDPS(dataContainer.UserCardList[r].attackSpeed, dataContainer.UserCardList[r].last_atk);
		if (a == b)		return UserCardIDSort(l,r);
		else if (a < b)	return 1;
		else			return -1;
	}
	
	private float CalcDPS(float ASP,int ATK)
	{
		// Attack divided by attack interval: ATK 120 at ASP 1.5 gives 80. Under float rules, an
		// ASP of 0 gives infinity, or NaN when ATK is 0.
		float a = 1.0f / ASP;
		return ATK * a;
	}
	
	private float CalcDPS(float ASP,int ATK,int CRI)
	{
		// Same rate scaled by CRI as a percentage: ATK 100, ASP 0.5 and CRI 50 give 100.
		float a = 1.0f / ASP;
		return ATK * a * (CRI / 100.0f);
	}
	
	private void ChangeForm(int EnemyElement, int DeckPos)
	{
		// Walks cards in DPS order and puts into slot DeckPos the first card whose element equals
		// WEAK_POINT[EnemyElement] and that no other slot holds; the inner loop ends with i == 4
		// only in that case.
		int i = 0;
		for(int j = 0 ; j < m_UserCardIndex.Length ; ++j)
		{
			if(dataContainer.UserCardList[m_UserCardIndex[j]].elementType == WEAK_POINT[EnemyElement])
			{
				for(i = 0 ; i < 4 ; ++i)
				{
					if(DeckPos == i)
					{
						continue;
					}
					if(dataContainer.TowerSelf.deck_list[i].card_param == dataContainer.UserCardList[m_UserCardIndex[j]])
					{
						break;
					}
				}
				if(i == 4)
				{
					dataContainer.TowerSelf.deck_list[DeckPos].card_param = dataContainer.UserCardList[m_UserCardIndex[j]];
					break;
				}
			}
		}
		
		// If the slot indexed by i then holds user_card_id -1, every card is scanned without the
		// element filter, and each one absent from the other slots is assigned to DeckPos in turn.
		if(dataContainer.TowerSelf.deck_list[i].card_param.user_card_id == -1)
		{
			for(int j = 0; j < m_UserCardIndex.Length ; ++j)
			{
				for(i = 0 ; i < 4; ++i)
				{
					if(DeckPos == i)
					{
						continue;
					}
					if(dataContainer.TowerSelf.deck_list[i].card_param == dataContainer.UserCardList[m_UserCardIndex[j]])
					{
						break;
					}
				}
				if(i == 4)
				{
					dataContainer.TowerSelf.deck_list[DeckPos].card_param = dataContainer.UserCardList[m_UserCardIndex[j]];
				}
			}
		}
	}
	private void ResetDeck()
	{
		// Rebuilds the party nodes after a deck change. It uses the same card action as Begin, but
		// its view action simply goes back instead of re-fetching tower state.
		Action<long> ViewAction = (user_card_id) =>
		{
			// 自分のか?
			UserDetailCardContainer target_card = dataContainer.getUserCardContainer(user_card_id);
			int myCard = 1;
			if (target_card == null) myCard = 0;

			MyPageTransControl.Instance.Trans("UnitStatusParam", new MyPageTransControl.UNIT_STATUS_INFO(myCard, user_card_id,() => { MyPageTransControl.Instance.Back(); } ));

		};

		for (int i = 0; i < m_Partys.Count; ++i)
		{
			int index = 0;
			Action<int> CardAction = (user_card_id) =>
			{
				dataContainer.IsTower = 1;
				int MyPageId = 100 + dataContainer.IsTower;
				
				
				MyPageTransControl.Instance.Trans("PartySelectMemberMenu", new MyPageTransControl.PARTY_SELECT_INFO(MyPageId,user_card_id));
			};
			QuestPartyManager party = m_Partys[i];
			party.m_DeckIndex = index;
			party.ViewAction = ViewAction;
			party.Initialize(QuestPartyManager.Mode.Tower,CardAction);
		}
	}
}
