/*
 * Shows the hero trial quest menu. Initialize starts `_Load` as a coroutine on the main menu,
 * which does the following in order: it fetches a JSON layout config and waits for it; it loads an
 * atlas, a background and a button asset and waits until all three are ready; it fills the quest
 * nodes from the first entry of the current event quest; it builds banner nodes from the config;
 * and it sets LOADED, which IsInitializeEnd reports. Begin shows the menu and moves to WAIT, so
 * Update keeps the page indicator on the centered banner. On a first visit Begin also opens help
 * and records the visit. Taps arrive as string codes in PressCall_Click.
 */
using CalreTo;
using CalreTo.LordeNo;
using LitJson;
using LitJson.CalreTo;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class HeroTrialQuestMenu : MenuBaseSingleton<HeroTrialQuestMenu>
{
	/// <summary>
	/// IsInitializeEnd is true only in LOADED, and Update acts only in WAIT.
	/// </summary>
	enum STATE
	{
		INIT = 0,
		LOADED = 1,
		WAIT = 2,
	};

	[SerializeField]
	GameObject			MyHideObject;
	[SerializeField]
	LoaderManager		MyLoaderManager;

	[SerializeField]
	AssetBundleLoadAtlas	MyAtlasLoader;
	[SerializeField]
	AssetBundleLoadObject	MyBGLoader;
	[SerializeField]
	AssetBundleLoadObject	MyButtonLoader;

	[SerializeField]
	UISprite			MyCampaignTitle;

	[SerializeField]
	HeroTrialQuestNode[]	MyHeroTrialQuestNode;

	//---------------------------------------------------------------

	[SerializeField]
	NodeListBase		MyNodeListBase;
	[SerializeField]
	PageManager			MyPageManager;

	[SerializeField]
	HeroTrialQuestBanner	MyBannerObject;

	HeroTrialQuestContainer	MyHeroTrialQuestContainer;
	/// <summary>
	/// Maps a banner object's name, such as "Banner0", to the Code from its config entry, for
	/// lookup in PressCall_Click's default branch.
	/// </summary>
	Dictionary<string, string>	MyBannerDictionary = new Dictionary<string, string>();

	//---------------------------------------------------------------

	public static HeroTrialQuestMenu GetInstance()
	{
		return MenuBaseSingleton<HeroTrialQuestMenu>.GetInstance ("Prefabs/MyPage/Quest/HeroTrialQuestMenu");
	}
	STATE	MyState	= STATE.INIT;
	/// <summary>
	/// Each loader must both report done and hold a non-null result; `_Load` polls this once per
	/// frame.
	/// </summary>
	bool isAssetLoaded
	{
		get {
			return MyAtlasLoader.isEnd && MyAtlasLoader.hasAtlas != null
			    && MyBGLoader.isEnd && MyBGLoader.hasObject != null
			    && MyButtonLoader.isEnd && MyButtonLoader.hasObject != null;
		}
	}
	/// <summary>
	/// Set by `_Load` when any ext_bundle_url entry of the first event quest is non-empty, and
	/// passed to every shown node.
	/// </summary>
	bool	MyCampaign;
	/// <summary>
	/// Holds the center index last pushed to the page manager; `_Load` sets it to -1, so the first
	/// Update in WAIT always pushes a page.
	/// </summary>
	int		MyPageIndex;

	public void				PressCall_Click(string code)
	{
		// Each QuestNNode code uses N-1 both as DailySelectDifficulty and as the index into
		// quest[0].quest; for example "Quest3Node" sets 2 and starts quest[0].quest[2], so that
		// entry must exist.
		switch(code)
		{
			case "Quest1Node":
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				dataContainer.DailySelectDifficulty = 0;
				QuestStart(dataContainer.CurrentEventQuest.quest[0].quest[0]);
				break;
			case "Quest2Node":
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				dataContainer.DailySelectDifficulty = 1;
				QuestStart(dataContainer.CurrentEventQuest.quest[0].quest[1]);
				break;
			case "Quest3Node":
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				dataContainer.DailySelectDifficulty = 2;
				QuestStart(dataContainer.CurrentEventQuest.quest[0].quest[2]);
				break;
			case "Quest4Node":
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				dataContainer.DailySelectDifficulty = 3;
				QuestStart(dataContainer.CurrentEventQuest.quest[0].quest[3]);
				break;
			case "Quest5Node":
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				dataContainer.DailySelectDifficulty = 4;
				QuestStart(dataContainer.CurrentEventQuest.quest[0].quest[4]);
				break;
			case "TransButton":
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyPageTransControl.Instance.Trans("HeroTrialSmeltingMenu", null);
				break;
			case "HelpButton":
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				_WebView(string.Empty);
				break;
			case "LeftArrowButton":
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				NodePrev();
				break;
			case "RightArrowButton":
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				NodeNext();
				break;
			default:
				// Any other code is looked up as a banner name, and unknown or empty entries do
				// nothing, not even a sound. A Code containing "/" is shown in the web view as a
				// path after InfoURL; any other Code is a menu code handed to the page transition.
				if (MyBannerDictionary.ContainsKey(code)
					&& string.IsNullOrEmpty(MyBannerDictionary[code]) == false)
				{
					if (MyBannerDictionary[code].IndexOf("/") >= 0)
					{
						CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
						_WebView(MyBannerDictionary[code]);
					}
					else
					{
						CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
						MyPageTransControl.Instance.Trans(MyBannerDictionary[code], null);
					}
				}
				break;
		}
	}

	public void				NodeNext()
	{
		MyNodeListBase.Next(true);
	}
	public void				NodePrev()
	{
		MyNodeListBase.Prev(true);
	}

	// WebView.
	GameObject	MyWebViewObject = null;
	
	/// <summary>
	/// When the current page has its own help page, the popup opens it and url is ignored.
	/// Otherwise the web view opens InfoURL plus url, and its close callback clears MyWebViewObject
	/// so that Prev stops treating it as open. A link tapped inside the view closes it only if
	/// ChangeMenu accepts the link. Full mode hides the main menu root while the view is open and
	/// shows it again afterwards.
	/// </summary>
	void			_WebView(string url)
	{
		if (HelpPagePopup.isHelpPage(MyPageTransControl.Instance.GetNowCode))
		{
			var help = HelpPagePopup.Instance.GetComponent<HelpPagePopup>();
			help.Open(HelpPagePopup.GetHelpPageFile(MyPageTransControl.Instance.GetNowCode), MyPageTransControl.Instance.GetNowCode);
		}
		else
		{
			MyWebViewObject = Global.CreateWebViewObject();
			
			MyWebViewObject.GetComponent<WebViewPopup>().Opening(
				new WebViewPopup.InitialState()
				.Set("WebView", dataContainer.InfoURL + url, () => { MyWebViewObject = null; })
				.SetReceiver((string link) =>
				             {
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					if (MainMenu.GetInstance().ChangeMenu(link, Manager) == true)
						MyWebViewObject.GetComponent<WebViewPopup>().Close();
				})
				.SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.9f), 60, 0))
				.SetFullModeAction(new WebViewPopup.InitialState.FullModeAction(
					() => {
						Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false);
					},
					() => {
						Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true);
					})));
		}
	}
	/// <summary>
	/// The quest's cost is compared with the user's hp: a cost of 20 goes on to friend selection
	/// when hp is 20, and opens the rest window, which can lead to the shop, when hp is 19.
	/// </summary>
	void		QuestStart(DbResQuest quest)
	{
		dataContainer.EventQuestDataSelectId = 0;
		dataContainer.EventQuestRankSelectId = quest.questrank;

		if (quest.cost <= dataContainer.UserBase.hp)
		{
			dataContainer.QuestTypeID = dataContainer.QuestType.HeroTrial;
			MyPageTransControl.Instance.Trans("QuestFriendMenu", null);
		}
		else
		{
			// LP不足
			RestWindow rw = new RestWindow();
			rw.Open(() => {
				MyPageTransControl.Instance.Trans("ShopMenu", null);
			});
		}
	}

	//---------------------------------------------------------------

	void		GetHeroTrialQuestConfig()
	{
		WaitIcon.Go();
		
		// A response with Rescode 0 is parsed as a JSON list and its first element kept, which
		// releases the wait in `_Load`. Any other Rescode shows an error and leaves the container
		// null, so `_Load` keeps waiting. The communication-error handler retries this same
		// method.
		dataContainer.Cm.setTask(
			dataContainer.Con.GetLayoutXml(
				"Quest/HeroTrialQuest.txt",
				(GetLayoutXmlResponse res) =>
				{
					WaitIcon.Stop();

					if(res.Rescode == 0)
					{
						MyHeroTrialQuestContainer = JsonMapper.ToObject<List<HeroTrialQuestContainer>>(res.XmlData).First();
					}
					else
					{
						PopupError.Open(null);
					}
				}, PopupError.GetHandler(GetHeroTrialQuestConfig)
				));
	}

	IEnumerator	_Load()
	{
		// Clearing first makes the wait below block until this load's own response has been
		// parsed.
		MyHeroTrialQuestContainer = null;

		GetHeroTrialQuestConfig();
		// コンテナの読み込みは当然、コルーチンの中でよしなに。
		do { yield return null; } while (MyHeroTrialQuestContainer == null);

		MyAtlasLoader.Load("Event/Herotrial/Herotrial_UI");
		MyBGLoader.Load("Event/Bg/tx_e_herotrial_bg1");
		MyButtonLoader.Load("Event/Herotrial/Herotrial_btn_seilen");

		do
		{
			yield return null;
		} while(isAssetLoaded == false);

		MyCampaign = false;
		// Later non-empty entries overwrite the sprite name, so the last non-empty entry is the
		// one shown.
		for(int i = 0;i < dataContainer.CurrentEventQuest.quest[0].ext_bundle_url.Length;i++)
		{
			string sprite_name = dataContainer.CurrentEventQuest.quest[0].ext_bundle_url[i];
			if(string.IsNullOrEmpty(sprite_name) == false)
			{
				MyCampaignTitle.spriteName = sprite_name;
				MyCampaign = true;
			}
		}
		MyCampaignTitle.gameObject.SetActive(MyCampaign);

		// Every node is hidden first, so nodes beyond the quest count stay hidden, and quests
		// beyond the node count are skipped. A missing or shorter reward array gives those nodes
		// an empty reward.
		for(int i = 0;i < MyHeroTrialQuestNode.Length;i++)
		{
			MyHeroTrialQuestNode[i].gameObject.SetActive(false);
		}
		for(int i = 0;i < dataContainer.CurrentEventQuest.quest[0].quest.Length;i++) {
			if(i < MyHeroTrialQuestNode.Length) {
				MyHeroTrialQuestNode[i].gameObject.SetActive(true);
				string reward = string.Empty;
				if(dataContainer.CurrentEventQuest.quest[0].reward != null
					&& i < dataContainer.CurrentEventQuest.quest[0].reward.Length)
				{
					reward = dataContainer.CurrentEventQuest.quest[0].reward[i];
				}
				MyHeroTrialQuestNode[i].Set(dataContainer.CurrentEventQuest.quest[0].quest[i], reward, MyCampaign);
			}
		}

		// Both are cleared before banners are added, because reloading would otherwise duplicate
		// nodes, and Dictionary.Add throws on a repeated name.
		MyNodeListBase.Reset();
		MyBannerDictionary.Clear();

		yield return null;

		// Banners are built only when the first banner has a name. Later unnamed entries are
		// skipped but keep their index in the object name, so names can run "Banner0", "Banner2".
		// total_count counts only the created banners and sets the page count.
		if(MyHeroTrialQuestContainer.Banners.Length > 0 &&
		   string.IsNullOrEmpty(MyHeroTrialQuestContainer.Banners[0].Name) == false)
		{
			int	total_count = 0;

			for(int i = 0;i < MyHeroTrialQuestContainer.Banners.Length;i++)
			{
				if(string.IsNullOrEmpty(MyHeroTrialQuestContainer.Banners[i].Name) == false)
				{
					HeroTrialQuestBanner	banner_object = Instantiate(MyBannerObject);
					banner_object.Set(MyHeroTrialQuestContainer.Banners[i].Name, MyHeroTrialQuestContainer.Banners[i].Code);
					banner_object.gameObject.SetActive(true);
					banner_object.name = string.Format("Banner{0}", i);

					MyNodeListBase.Add(banner_object.gameObject);
					MyBannerDictionary.Add(banner_object.name, MyHeroTrialQuestContainer.Banners[i].Code);
					total_count++;
				}
			}

			MyPageManager.Create(total_count);
			MyNodeListBase.Renew();
		}

		MyPageIndex = -1;
		MyState = STATE.LOADED;
	}

	//---------------------------------------------------------------

	public override void Initialize()
	{
		MyState = STATE.INIT;

		// The menu object is active for loading, but its visible part stays hidden until Begin.
		// The banner template is turned off so that only its clones, activated one by one in
		// `_Load`, are shown.
		base.gameObject.SetActive(true);
		MyHideObject.SetActive(false);
		
		MyBannerObject.gameObject.SetActive(false);

		MyLoaderManager.Move();

		MainMenu.GetInstance().StartCoroutine(_Load());
	}
	public override bool IsInitializeEnd()
	{
		if(MyState != STATE.LOADED)
			return false;

		return true;
	}

	//---------------------------------------------------------------

	public override void Begin()
	{
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Mission);
		
		MenuStatusBar.GetInstance().SetHpExpBar_Return(() => {
			MyPageTransControl.Instance.Back();
		});
		
		base.gameObject.SetActive(true);
		MyHideObject.SetActive(true);

		MyLoaderManager.ComeBack();

		MyState = STATE.WAIT;
		
		// ---------------------------------------------------
		string	visited_key = "GetHeroUpgradeQuestTop";
		
		// When the key is absent from VisitedList, help opens at once and the visit is sent to the
		// server, whose reply replaces VisitedList. set_visited is declared null before it is
		// assigned so that the lambda can pass itself as its own retry handler.
		if (Array.IndexOf(dataContainer.VisitedList, visited_key) == -1)
		{
			// 未訪問
			Debug.Log("============================= GetNowCode : " + MyPageTransControl.Instance.GetNowCode);
			PressCall_Click("HelpButton");
			
			dataContainer.QuestFirstView = 0;
			Action set_visited = null;
			set_visited = () => {
				dataContainer.Cm.setTask(
					dataContainer.Con.SetUserVisited(
						visited_key,
						(SetUserVisitedResponse res) => {
							dataContainer.VisitedList = res.VisitedList.ToArray();
						},
						PopupError.GetHandler(set_visited)
						));
			};
			set_visited();
		}
		
		Action act = () => { _WebView(string.Empty); };
		MenuFrame.SetActiveHelpButton(true, act);
	}
	public override void End()
	{
		base.gameObject.SetActive(false);
		MyHideObject.SetActive(false);
	}
	public override bool Prev()
	{
		// Returns true when it handled back itself, either by closing an open web view or by going
		// back a page. It returns false, with no sound, while QuestMenu's alert window is open.
		if (MyWebViewObject != null)
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			MyWebViewObject.GetComponent<WebViewPopup>().Close();
			return true;
		}
		else if (QuestMenu.GetInstance().IsOpenAlretMessageWindow() == true)
		{
			return false;
		}
		
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		
		MyPageTransControl.Instance.Back();
		return true;
	}

	void		Start()
	{
	}
	public void		Update()
	{
		switch(MyState)
		{
			case STATE.WAIT:
				// The center index is polled every frame, and the page manager is told only when
				// it changes.
				if(MyPageIndex != MyNodeListBase.GetCenterIndex())
				{
					MyPageIndex = MyNodeListBase.GetCenterIndex();
					MyPageManager.NowPage(MyPageIndex);
				}
				break;
		}
	}
}
