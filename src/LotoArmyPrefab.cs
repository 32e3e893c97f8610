/*
 * Shows one of six army-specific gacha pages, loads their configuration and assets, and lets the
 * player switch armies, open help and start draws. StartUp applies atlases and fonts, hides the
 * content and starts the _Load coroutine, which requests the army JSON, waits for the response
 * callback to move MyState off GET, then loads bundles and unit textures, fills the period label
 * and bonus track, and shows the selected army's panel before entering WAIT. Button handlers act
 * only in WAIT. Switching army fades the current panel out with iTween, then swaps panels and
 * fades in. _GetGachaID maps the base 1-draw or 10-draw ID onto the per-army ID arrays indexed by
 * MySelectArmy.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using LitJson.CalreTo;

public class LotoArmyPrefab : MonoBehaviour {
	/// <summary>
	/// STARTUP is the default value. GET lasts until the config response arrives, LOAD follows it,
	/// WAIT means ready for input, and FADE blocks input during a fade-out.
	/// </summary>
	public enum STATE
	{
		STARTUP,
		GET,
		LOAD,
		WAIT,
		FADE
	}

	/// <summary>
	/// The ordinal is used as an index into the unit and gacha ID arrays, MyArmyUnitLoader, both
	/// button arrays and m_FadePanels, so those arrays must follow this order.
	/// </summary>
	public enum ARMY
	{
		FENCER,
		LANCER,
		ARCHER,
		TROOPER,
		SORCERER,
		BERSERKER,
	}
	[SerializeField]
	private GameObject MyHideObject;
	[SerializeField]
	private LoaderManager MyLoaderManager;

	[SerializeField]
	private UISprite[] MyCommonSprites;
	[SerializeField]
	private UISprite[] MyLotoSprites;
	[SerializeField]
	private UISprite[] MyLotoCommonSprites;
	[SerializeField]
	private UILabel[] MyUILabels;

	[SerializeField]
	private AssetBundleLoadAtlas MyArmyAtlasLoad;
	[SerializeField]
	private AssetBundleLoadObject MyArmyBGLoad;
	[SerializeField]
	private AssetBundleLoadObject MyCursorLoad;
	[SerializeField]
	private AssetBundleLoadUITexture[] MyArmyUnitLoader;

	[SerializeField]
	private GameObject[] MyArmyONButtonObjects;
	[SerializeField]
	private GameObject[] MyArmyOFFButtonObjects;

	[SerializeField]
	private UILabel MyLimitLabel;
	/// <summary>
	/// Holds the label's original format template, so a later _Load formats from the template
	/// rather than from already-filled text.
	/// </summary>
	private string MyBufferLimitLabel = string.Empty;

	[SerializeField]
	private GameObject[] MyBonusRankObjects;
	[SerializeField]
	private GameObject MyBonusCursorObject;
	[SerializeField]
	private Vector3 MyBonusCursorPosition;
	/// <summary>
	/// Local cursor position used only when the current bonus rank is the last frame.
	/// </summary>
	[SerializeField]
	private Vector3 MyLastBonusCursorPosition;
	[SerializeField]
	private BONUSITEM_INFO[] MyBonusItemInfos;
	[SerializeField]
	private AssetBundleLoadObject MyBonusItemCursorLoad;

	[SerializeField]
	private UIPanel[] m_FadePanels;
	[SerializeField]
	private iTween.EaseType m_FadeIn;
	[SerializeField]
	private iTween.EaseType m_FadeOut = iTween.EaseType.easeOutQuad;
	[SerializeField]
	private float m_FadeOutSecond = 0.05f;
	[SerializeField]
	private float m_FadeInSecond = 0.15f;
	/// <summary>
	/// The panel currently shown. It stays null until the first _Load picks one, and it is kept on
	/// later loads.
	/// </summary>
	private UIPanel m_TargetPanel;

	private GameObject MyWebViewObject;

	private ArmyGachaContainer MyArmyGachaContainer;
	/// <summary>
	/// These three arrays hold six entries each, in ARMY order, and are filled only by a successful
	/// config response. A null MyArmyUserIDs tells _Load the config failed.
	/// </summary>
	private int[] MyArmyUserIDs;
	private int[] MyArmyGacha1IDs;
	private int[] MyArmyGacha10IDs;

	private STATE MyState;

	/// <summary>
	/// Base IDs passed to StartUp. My1GachaID also selects the config entry by KeyID, and both act
	/// as keys in _GetGachaID.
	/// </summary>
	private int My1GachaID;
	private int My10GachaID;

	private ARMY MySelectArmy;

	[Serializable]
	private struct BONUSITEM_INFO
	{
		public GameObject MyFrameObject;
		public UILabel MyItemLabel;
	}

	public bool isAssetLoad
	{
		get
		{
			// Covers only the three bundle loads. Unit textures are tracked separately in _Load.
			return MyArmyAtlasLoad.isLoadDone && MyArmyBGLoad.isLoadDone && MyCursorLoad.isLoadDone;
		}
	}

	public UIAtlas hasAtlas
	{
		get
		{
			if (MyArmyAtlasLoad.isLoadDone)
			{
				return MyArmyAtlasLoad.hasAtlas;
			}

			return null;
		}
	}

	/// <summary>
	/// True only when the page is idle, not fetching, loading or fading.
	/// </summary>
	public bool isWait { get { return MyState == LotoArmyPrefab.STATE.WAIT; } }

	//===============================================
	// ここから初期化
	//===============================================
	public void StartUp(int gacha1, int gacha10, UIAtlas commonAtlas, UIAtlas lotoAtlas, UIAtlas lotoCommonAtlas)
	{
		My1GachaID = gacha1;
		My10GachaID = gacha10;

		foreach (UISprite CommonSprite in MyCommonSprites)
		{
			if (CommonSprite != null)
			{
				CommonSprite.atlas = commonAtlas;
				// Only sprites at unit scale are resized to their pixel size, so sprites scaled in
				// the scene keep their size. Null entries are skipped.
				if (CommonSprite.transform.localScale == Vector3.one)
				{
					CommonSprite.MakePixelPerfect();
				}
			}
			else
			{
				continue;
			}
		}

		foreach (UISprite LotoSprite in MyLotoSprites)
		{
			if (LotoSprite != null)
			{
				LotoSprite.atlas = lotoAtlas;
				if (LotoSprite.transform.localScale == Vector3.one)
				{
					LotoSprite.MakePixelPerfect();
				}
			}
			else
			{
				continue;
			}
		}

		foreach (UISprite LotoCommonSprite in MyLotoCommonSprites)
		{
			if (LotoCommonSprite != null)
			{
				LotoCommonSprite.atlas = lotoCommonAtlas;
				if (LotoCommonSprite.transform.localScale == Vector3.one)
				{
					LotoCommonSprite.MakePixelPerfect();
				}
			}
			else
			{
				continue;
			}
		}
			
		// Unlike the sprite loops, these label entries are not null-checked.
		foreach (UILabel Label in MyUILabels)
			Label.trueTypeFont = ResourceRetention_Font.Instance.Resource;
		
		// The content stays hidden until _Load completes. The coroutine runs on the MainMenu
		// instance, not on this component.
		Global.SetActiveCompletion(MyHideObject, false);
		MainMenu.GetInstance().StartCoroutine(_Load());
	}

	//===============================================
	// ここからコール
	//===============================================
	public void PressCall_Click(string code)
	{
		// Army buttons ignore a tap on the army already selected. Draw buttons look up the gacha
		// entry for the current army. Array.Find returns null if no entry matches.
		switch (code)
		{
			case "FencerArmyButton":
				{
					if (MyState == STATE.WAIT && MySelectArmy != ARMY.FENCER)
					{
						CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
						MySelectArmy = ARMY.FENCER;
						_PageChange();
					}
				}
				break;
			case "LancerArmyButton":
				{
					if (MyState == STATE.WAIT && MySelectArmy != ARMY.LANCER)
					{
						CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
						MySelectArmy = ARMY.LANCER;
						_PageChange();
					}
				}
				break;
			case "ArcherArmyButton":
				{
					if (MyState == STATE.WAIT && MySelectArmy != ARMY.ARCHER)
					{
						CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
						MySelectArmy = ARMY.ARCHER;
						_PageChange();
					}
				}
				break;
			case "TrooperArmyButton":
				{
					if (MyState == STATE.WAIT && MySelectArmy != ARMY.TROOPER)
					{
						CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
						MySelectArmy = ARMY.TROOPER;
						_PageChange();
					}
				}
				break;
			case "SorcererArmyButton":
				{
					if (MyState == STATE.WAIT && MySelectArmy != ARMY.SORCERER)
					{
						CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
						MySelectArmy = ARMY.SORCERER;
						_PageChange();
					}
				}
				break;
			case "BerserkerArmyButton":
				{
					if (MyState == STATE.WAIT && MySelectArmy != ARMY.BERSERKER)
					{
						CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
						MySelectArmy = ARMY.BERSERKER;
						_PageChange();
					}
				}
				break;
			case "Army1Button":
				{
					if (MyState == STATE.WAIT)
					{
						CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
						// For example, with ARCHER selected, _GetGachaID(My1GachaID) returns
						// MyArmyGacha1IDs[2], and that ID is searched in GachaList.
						_GachaButton(System.Array.Find(dataContainer.GachaList, x => x.gacha_id == _GetGachaID(My1GachaID)), 1);
					}
				}
				break;
			case "Army10Button":
				{
					if (MyState == STATE.WAIT)
					{
						CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
						_GachaButton(System.Array.Find(dataContainer.GachaList, x => x.gacha_id == _GetGachaID(My10GachaID)), 1);
					}
				}
				break;
			case "BonusInfoButton":
				{
					if (MyState == STATE.WAIT)
					{
						CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
						new PopupMessage.Builder()
							.setTitle("おまけ排出率一覧")
							.setText(MyArmyGachaContainer.BonusInfo)
							.addButton(PopupButton.typeOk, null)
							.open();
					}
				}
				break;
			case "UnitListButton":
				{
					if(MyState == STATE.WAIT)
					{
						CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
						MyPageTransControl.Instance.Trans("LotoProductListMenuID", _GetGachaID(My1GachaID));
					}
				}
				break;
			case "HelpWebViewButton":
				{
					// The URL comes from the loaded config. A null URL is ignored by
					// PressCall_ClickWebView.
					PressCall_ClickWebView(MyArmyGachaContainer.HelpURL);
				}
				break;
		}
	}
	
	public void PressCall_ClickWebView(string url)
	{
		// If an "ArmyLoto" help page is registered, the local help opens with the key "ArmyLoto"
		// plus the current army's 1-draw ID. Otherwise a web view opens.
		if (url == null)
			return;

		if (MyState == STATE.WAIT)
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			HelpPagePopup helpPagePopop;
			if (HelpPagePopup.isHelpPage("ArmyLoto")) {
				helpPagePopop = HelpPagePopup.Instance.GetComponent<HelpPagePopup>();
				helpPagePopop.Open(HelpPagePopup.GetHelpPageFile("ArmyLoto"),"ArmyLoto" + MyArmyGacha1IDs[(int)MySelectArmy]);

			} else {
				MyWebViewObject = Global.CreateWebViewObject();
				// A URL starting with "http" is used as is, otherwise it is prefixed with InfoURL.
				// The page parameter is the army ordinal, so LANCER appends "&page=1". The close
				// callback clears MyWebViewObject.
				MyWebViewObject.GetComponent<WebViewPopup>().Opening(new WebViewPopup.InitialState().Set("詳細", url.StartsWith("http") ? url : dataContainer.InfoURL + url,
				() => { MyWebViewObject = null; }).SetURLParameter("&page=" + (int)MySelectArmy).SetReceiver((link) =>
						{
							CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
							// The popup closes only if the main menu accepted the link and changed
							// menu.
							if (MainMenu.GetInstance().ChangeMenu(link, LotoMenu.GetInstance()))
									MyWebViewObject.GetComponent<WebViewPopup>().Close();
						}).SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo(
						(int)(Screen.width * 0.9f), 60, 0)).SetFullModeAction(
						new WebViewPopup.InitialState.FullModeAction(() =>
						{
							// Full mode hides the main menu root while the view is open and
							// restores it on exit.
							Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false);
						}, () =>
						{
							Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true);
						}))
				);
			}
		}
	}
	
	public void _ReturnAction()
	{
		MyPageTransControl.Instance.Back();
	}
	
	public void _ReturnActionGachaListRenew()
	{
		MyPageTransControl.Instance.Back();
	}

	/// <summary>
	/// Fetches the ArmyGacha layout JSON and picks the entry whose KeyID equals My1GachaID. If none
	/// matches, it falls back to the entry with KeyID -1. On a communication error, the handler
	/// reissues the request.
	/// </summary>
	private void GetArmyGachaInfo()
	{
		WaitIcon.Go(0.8f);
		dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml("Loto/ArmyGacha.txt",
			(CalreTo.LordeNo.GetLayoutXmlResponse res) =>
			{
				WaitIcon.Stop();
				switch (res.Rescode)
				{
					case 0:
						{
							MyArmyGachaContainer = JsonMapper.ToObject<List<ArmyGachaContainer>>(res.XmlData).Find(x => x.KeyID == My1GachaID);
							if (MyArmyGachaContainer == null)
							{
								MyArmyGachaContainer = JsonMapper.ToObject<List<ArmyGachaContainer>>(res.XmlData).Find(x => x.KeyID == -1);
							}
							if (MyArmyGachaContainer == null)
							{
								PopupError.Open((object)null, null);
								break;
							}
							MyArmyUserIDs = new int[]
							{
								MyArmyGachaContainer.UnitIDs.Fencer,
								MyArmyGachaContainer.UnitIDs.Lancer,
								MyArmyGachaContainer.UnitIDs.Archer,
								MyArmyGachaContainer.UnitIDs.Trooper,
								MyArmyGachaContainer.UnitIDs.Sorcerer,
								MyArmyGachaContainer.UnitIDs.Berserker
							};
							MyArmyGacha1IDs = new int[]
							{
								MyArmyGachaContainer.GachaIDs.Fencer1,
								MyArmyGachaContainer.GachaIDs.Lancer1,
								MyArmyGachaContainer.GachaIDs.Archer1,
								MyArmyGachaContainer.GachaIDs.Trooper1,
								MyArmyGachaContainer.GachaIDs.Sorcerer1,
								MyArmyGachaContainer.GachaIDs.Berserker1
							};
							MyArmyGacha10IDs = new int[]
							{
								MyArmyGachaContainer.GachaIDs.Fencer10,
								MyArmyGachaContainer.GachaIDs.Lancer10,
								MyArmyGachaContainer.GachaIDs.Archer10,
								MyArmyGachaContainer.GachaIDs.Trooper10,
								MyArmyGachaContainer.GachaIDs.Sorcerer10,
								MyArmyGachaContainer.GachaIDs.Berserker10
							};
						}
						break;
					default:
						PopupError.Open((object)null, null);
						break;
				}
				// Runs on success and on error alike, so the wait loop in _Load always ends. On
				// error the arrays stay null and _Load stops.
				MyState = STATE.LOAD;
			},
			PopupError.GetHandler(() => GetArmyGachaInfo()), null, null)
		);
	}

	/// <summary>
	/// Adds the failed bundle load to the retry list and opens a retry window that targets the HOME
	/// scene.
	/// </summary>
	private void CreateErrorAssetBundleWindow(AssetBundleLoadBase assetBundleLoad)
	{
		Global.assetBundleManager.AddRetryList(assetBundleLoad);
		Global.assetBundleManager.RetryWindow(assetBundleLoad, AssetBundleManager.GOTO_SCENE.HOME, () => { });
	}

	private IEnumerator _Load()
	{
		MyState = STATE.GET;
		GetArmyGachaInfo();
		do
		{
			yield return null;
		} while (MyState == STATE.GET);
		// Without config, loading stops here. The content stays hidden and MyState stays LOAD, so
		// no button responds.
		if (MyArmyUserIDs == null)
		{
			yield break;
		}

		// Paired with ComeBack at the end of a completed load.
		MyLoaderManager.Move();
		MyArmyAtlasLoad.Load(CreateErrorAssetBundleWindow, false);
		MyArmyBGLoad.Load(CreateErrorAssetBundleWindow, false);
		MyCursorLoad.Load(CreateErrorAssetBundleWindow, false);

		while (!isAssetLoad)
		{
			yield return null;
		}

		for (int I = 0; I < MyArmyUnitLoader.Length; I++)
		{
			if (MyArmyUnitLoader[I] != null)
			{
				MyArmyUnitLoader[I].Load(Global.GetMImageUrl(MyArmyUserIDs[I], 0), null, false);
			}
		}

		{
			bool UnitLoad = false;

			// Waits at least one frame, then polls every frame until each unit texture loader
			// reports isEnd.
			do
			{
				yield return null;
				UnitLoad = false;
				foreach (AssetBundleLoadUITexture CHARA in MyArmyUnitLoader)
				{
					if (!CHARA.isEnd)
					{
						UnitLoad = true;
					}
				}
			} while (UnitLoad);
		}

		foreach (GameObject ONButton in MyArmyONButtonObjects)
		{
			Global.SetActiveCompletion(ONButton, false);
		}

		foreach (GameObject OFFButton in MyArmyOFFButtonObjects)
		{
			Global.SetActiveCompletion(OFFButton, true);
		}

		// Captures the template only on the first pass.
		if (MyBufferLimitLabel == string.Empty)
		{
			MyBufferLimitLabel = MyLimitLabel.text;
		}

		{
			// The period comes from the selected army's 1-draw entry. Format arguments 0 to 7 are
			// the start month, day and weekday, then the end month, day, weekday, hour and minute.
			GachaListContainer I = System.Array.Find(dataContainer.GachaList, x => x.gacha_id == _GetGachaID(My1GachaID));
			DateTime From = Global.STime2CTime(I.start_date_ut);
			DateTime To = Global.STime2CTime(I.end_date_ut);

			MyLimitLabel.text = string.Format(MyBufferLimitLabel, new object[]
				{
					From.Month,
					From.Day,
					Global.GetDayOfWeekJP(From),
					To.Month,
					To.Day,
					Global.GetDayOfWeekJP(To),
					To.Hour,
					To.Minute
				});

			// The bonus track is read from the selected army's 10-draw entry.
			I = System.Array.Find(dataContainer.GachaList, x => x.gacha_id == _GetGachaID(My10GachaID));

			if (I.present_drop_count != null && I.present_drop_count.Length > 0)
			{
				// Each drop-count entry gets one label, with text from BonusFrame at the same
				// index. The last entry gets a red outline and the others get black.
				for (int Index = 0; Index < I.present_drop_count.Length; Index++)
				{
					MyBonusItemInfos[Index].MyItemLabel.color = new Color(255, 255, 255);
					if (Index == I.present_drop_count.Length - 1)
					{
						MyBonusItemInfos[Index].MyItemLabel.effectColor = new Color(255, 0, 0);
					}
					else
					{
						MyBonusItemInfos[Index].MyItemLabel.effectColor = new Color(0, 0, 0);
					}
					MyBonusItemInfos[Index].MyItemLabel.text = MyArmyGachaContainer.BonusFrame[Index].Bonus;
				}

				// Wraps the current count onto the frames. For example, with 5 frames and a count
				// of 7, the rank is 2: the cursor moves to frame 2 and that label turns yellow.
				int CurrecntRank = I.present_drop_current_count % MyBonusItemInfos.Length;
				MyBonusItemCursorLoad.hasParent = MyBonusItemInfos[CurrecntRank].MyFrameObject;
				MyBonusItemCursorLoad.Load(null, false);
				MyBonusItemInfos[CurrecntRank].MyItemLabel.color = new Color(255, 255, 0);
				MyBonusCursorObject.transform.parent = MyBonusRankObjects[CurrecntRank].transform;
				if (CurrecntRank == MyBonusItemInfos.Length - 1)
				{
					MyBonusCursorObject.transform.localPosition = MyLastBonusCursorPosition;
				}
				else
				{
					MyBonusCursorObject.transform.localPosition = MyBonusCursorPosition;
				}
			}
		}

		// Every panel is hidden at alpha 0, so afterwards only the target panel is visible.
		foreach (var P in m_FadePanels)
		{
			Global.SetActiveCompletion(P.gameObject, false);
			P.alpha = 0;
		}

		// On the first load, this picks the army whose 1-draw or 10-draw ID equals the base ID.
		// For example, if My1GachaID equals MyArmyGacha1IDs[3], TROOPER is selected. If nothing
		// matches, MySelectArmy keeps its current value.
		if(m_TargetPanel == null)
		{
			for (int I = 0; I < MyArmyGacha1IDs.Length; I++)
			{
				if (MyArmyGacha1IDs[I] == My1GachaID)
				{
					MySelectArmy = (ARMY)I;

					break;
				}
				else if (MyArmyGacha10IDs[I] == My10GachaID)
				{
					MySelectArmy = (ARMY)I;

					break;
				}
			}

			m_TargetPanel = m_FadePanels[(int)MySelectArmy];
		}

		Global.SetActiveCompletion(m_TargetPanel.gameObject, true);
		m_TargetPanel.alpha = 1;

		_RenewArmyPageButton();
		// Entering WAIT enables the button handlers.
		MyState = STATE.WAIT;
		Global.SetActiveCompletion(MyHideObject, true);
		MyLoaderManager.ComeBack();
	}

	private void _RenewArmyPageButton()
	{
		// Resets every button to OFF, then shows the selected army's ON button and hides its OFF
		// button. The cursor is reparented under that ON button at its local origin.
		foreach (GameObject ONButton in MyArmyONButtonObjects)
		{
			Global.SetActiveCompletion(ONButton, false);
		}

		foreach (GameObject OFFButton in MyArmyOFFButtonObjects)
		{
			Global.SetActiveCompletion(OFFButton, true);
		}

		Global.SetActiveCompletion(MyArmyONButtonObjects[(int)MySelectArmy], true);
		Global.SetActiveCompletion(MyArmyOFFButtonObjects[(int)MySelectArmy], false);
		MyCursorLoad.hasParent = MyArmyONButtonObjects[(int)MySelectArmy];
		MyCursorLoad.hasObject.transform.localPosition = Vector3.zero;
	}

	private void _PageChange()
	{
		OnChangeFade("FADE_OUT");
	}

	private void OnFrameAlpha(float alpha)
	{
		// iTween's onupdate callback passes the interpolated alpha here, by method name.
		m_TargetPanel.alpha = alpha;
	}

	private void OnChangeFade(string state)
	{
		Hashtable MoveHashtable = new Hashtable();
		// Destroys any tween still running on the panel, so a new fade does not compete with an
		// old one.
		iTween Temp = m_TargetPanel.gameObject.GetComponent<iTween>();
		if (Temp != null)
		{
			Destroy(Temp);
		}

		switch (state)
		{
			case "FADE_OUT":
				// FADE blocks input until the fade-in starts. When the fade-out completes, iTween
				// calls this method again, by name, with "FADE_IN".
				MyState = STATE.FADE;
				MoveHashtable.Add("from", m_TargetPanel.alpha);
				MoveHashtable.Add("to", 0f);
				MoveHashtable.Add("time", m_FadeOutSecond);
				MoveHashtable.Add("easetype", m_FadeOut);
				MoveHashtable.Add("onupdate", "OnFrameAlpha");
				MoveHashtable.Add("onupdatetarget", this.gameObject);
				MoveHashtable.Add("oncomplete", "OnChangeFade");
				MoveHashtable.Add("oncompletetarget", this.gameObject);
				MoveHashtable.Add("oncompleteparams", "FADE_IN");
				iTween.ValueTo(m_TargetPanel.gameObject, MoveHashtable);
				break;

			case "FADE_IN":
				// Swaps to the selected army's panel and fades it from its current alpha, which is
				// 0 after _Load or after its last fade-out. WAIT is set before the fade-in ends,
				// so input is accepted during it.
				Global.SetActiveCompletion(m_TargetPanel.gameObject, false);
				m_TargetPanel = m_FadePanels[(int)MySelectArmy];
				Global.SetActiveCompletion(m_TargetPanel.gameObject, true);
				_RenewArmyPageButton();
				MyState = STATE.WAIT;
				MoveHashtable.Add("from", m_TargetPanel.alpha);
				MoveHashtable.Add("to", 1f);
				MoveHashtable.Add("time", m_FadeInSecond);
				MoveHashtable.Add("easetype", m_FadeIn);
				MoveHashtable.Add("onupdate", "OnFrameAlpha");
				MoveHashtable.Add("onupdatetarget", this.gameObject);
				iTween.ValueTo(m_TargetPanel.gameObject, MoveHashtable);
				break;
		}
	}

	public void Update()
	{
		// No state has per-frame work.
		switch (MyState)
		{
			case STATE.WAIT:
				break;
		}
	}

	private void _GachaButton(GachaListContainer container, int amount)
	{
		// The menu receives two actions: one runs the draw and one is the back action. The back
		// action goes to ShopMenu.
		LotoMenu.GetInstance().ClickGachaButton(
				// ガチャ処理
				container, () =>
				{
					RunGacha(container, amount);
				},
				// 戻る処理
				() =>
				{
					MyPageTransControl.Instance.Trans("ShopMenu", null);
				}
			);
	}

	private void RunGacha(GachaListContainer container, int amount)
	{
		// The retry action re-enters _GachaButton with the same container and amount. The result
		// info is built only when called, using the rarest entry in GachaResultList at that time
		// and Back as its return action.
		System.Action retryAct = () => { _GachaButton(container, amount); };
		System.Func<object> resultInfoFunc = () =>
			{
				return new MyPageTransControl.LOTO_ANIM_INFO(MyPageTransControl.Instance.Back
				, LotoMenuResultList.ResultType.Army
				, LotoAnimMenu.LOTO_STONE.Rare
				, dataContainer.GetRarest(dataContainer.GachaResultList)
				, retryAct
				);
			};
		CommonRunGacha.SetEx(container, amount, resultInfoFunc, null);
	}

	private int _GetGachaID(int id)
	{
		// Requires the per-army arrays to be loaded. Any ID other than the two base IDs yields -1.
		// For example, with SORCERER selected, My10GachaID maps to MyArmyGacha10IDs[4].
		if (id == My1GachaID)
		{
			return MyArmyGacha1IDs[(int)MySelectArmy];
		}
		else if (id == My10GachaID)
		{
			return MyArmyGacha10IDs[(int)MySelectArmy];
		}

		return -1;
	}
}
