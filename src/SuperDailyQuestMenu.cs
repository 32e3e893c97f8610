/*
 * Menu for the super daily quest event. Initialize resets the view and starts _Load, which fetches
 * a layout config and loads its atlas and background. _Load then fills the quest nodes, the period
 * label and the banner carousel, and sets LOADED so IsInitializeEnd reports true. Begin shows the
 * menu and enters WAIT, where Update keeps the page indicator in step with the centred banner.
 * PressCall_Click handles tap codes.
 */
using System.Collections;
using System.Collections.Generic;
using CalreTo.LordeNo;
using UnityEngine;

public class SuperDailyQuestMenu : MenuBaseSingleton<SuperDailyQuestMenu> {
	private enum STATE {
		INIT,
		LOADED,
		WAIT,
	}
	public static SuperDailyQuestMenu GetInstance () { return GetInstance("Prefabs/MyPage/Quest/SuperDailyQuestMenu"); }

	[SerializeField]
	private GameObject	MyHideObject;
	[SerializeField]
	private LoaderManager	MyLoaderManager;
	[SerializeField]
	private AssetBundleLoadAtlas	MyAtlasLoader;
	[SerializeField]
	private AssetBundleLoadObject	MyBGLoader;
	[SerializeField]
	private AssetBundleLoadObject	MyCampaignLoader;
	[SerializeField]
	private UISprite	MyTitleSprite;
	[SerializeField]
	private UILabel	MyLimitLabel;
	[SerializeField]
	private UISprite	MyCampaignTitle;
	[SerializeField]
	private DailyEventNode[] MyDailyEventNode;
	[SerializeField]
	private GameObject MyScrollObject;
	[SerializeField]
	private NodeListBase MyNodeListBase;
	[SerializeField]
	private PageManager	MyPageManager;
	[SerializeField]
	private SuperDailyBanner	MyBannerObject;

	private SuperDailyQuestContainer MySuperDailyQuestContainer;
	private LitJson.CalreTo.EventQuestContainer MyEventQuestContainer;
	private STATE	MyState;
	/// <summary>
	/// Maps each banner's GameObject name to its link code, so PressCall_Click can resolve a tapped
	/// banner.
	/// </summary>
	private Dictionary<string, string> MyBannerDictionary = new Dictionary<string, string>();
	/// <summary>
	/// Design-time text of MyLimitLabel, kept as the format template for the event period.
	/// </summary>
	private string	MyBufferLimitLabel;
	private bool	MyCampaign;
	private int MyPageIndex;
	private GameObject MyWebViewObject;

	private bool isAssetLoaded { get { return MyAtlasLoader.isEnd && MyAtlasLoader.hasAtlas != null && MyBGLoader.isEnd && MyBGLoader.hasObject != null; } }

	public void PressCall_Click (string code) {
		switch (code) {
		// Quest1Node to Quest4Node map to indexes 0 to 3 of the current event's first quest group.
		case "Quest1Node":
			CommonAudio.PlaySE(CommonAudio.SE.MAIN_MENU_TAP);
			QuestStart(dataContainer.CurrentEventQuest.quest[0].quest[0]);
			break;
		case "Quest2Node":
			CommonAudio.PlaySE(CommonAudio.SE.MAIN_MENU_TAP);
			QuestStart(dataContainer.CurrentEventQuest.quest[0].quest[1]);
			break;
		case "Quest3Node":
			CommonAudio.PlaySE(CommonAudio.SE.MAIN_MENU_TAP);
			QuestStart(dataContainer.CurrentEventQuest.quest[0].quest[2]);
			break;
		case "Quest4Node":
			CommonAudio.PlaySE(CommonAudio.SE.MAIN_MENU_TAP);
			QuestStart(dataContainer.CurrentEventQuest.quest[0].quest[3]);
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
			// Any other code is looked up as a banner name. A code with a slash opens a web view
			// on that path, any other code is used as a page name for a transition, and an unknown
			// or empty code does nothing.
			if (MyBannerDictionary.ContainsKey(code) && !string.IsNullOrEmpty(MyBannerDictionary[code])) {
				if (MyBannerDictionary[code].IndexOf("/") >= 0) {
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					_WebView(MyBannerDictionary[code]);
				} else {
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					MyPageTransControl.Instance.Trans(MyBannerDictionary[code]);
				}
			}
			break;
		}
	}

	public void NodeNext () {
		MyNodeListBase.Next(true);
	}

	public void NodePrev () {
		MyNodeListBase.Prev(true);
	}

	void _WebView (string url) {
		// The close callback clears MyWebViewObject, so Prev stops treating the web view as open.
		MyWebViewObject = Global.CreateWebViewObject();
		// A link tapped in the page is passed to MainMenu.ChangeMenu, and the web view closes only
		// if that call returns true. The close button is 90% of the screen width by 60, for
		// example 972 by 60 at 1080 wide.
		MyWebViewObject.GetComponent<WebViewPopup>().Opening(
			new WebViewPopup.InitialState().Set("WebView", dataContainer.InfoURL + url, delegate () { MyWebViewObject = null; })
			.SetReceiver(delegate (string link) {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				if (MainMenu.GetInstance().ChangeMenu(link, this.Manager)) {
					MyWebViewObject.GetComponent<WebViewPopup>().Close();
				}
			})
			.SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width*0.9f), 60))
			.SetFullModeAction(new WebViewPopup.InitialState.FullModeAction(
				delegate () {
					Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false);
				},
				delegate () {
					Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true);
				}
			)));
	}

	private void QuestStart (LitJson.CalreTo.DbResQuest quest) {
		dataContainer.EventQuestDataSelectId = 0;
		dataContainer.EventQuestRankSelectId = quest.questrank;
		// The quest starts only if its cost fits within current HP; cost 10 with hp 10 proceeds.
		// Otherwise a rest window opens, and its callback moves to the shop.
		if (quest.cost <= dataContainer.UserBase.hp) {
			dataContainer.QuestTypeID = dataContainer.QuestType.SuperDaily;
			MyPageTransControl.Instance.Trans("QuestFriendMenu");
		} else {
			new RestWindow().Open(delegate () {
				MyPageTransControl.Instance.Trans("ShopMenu");
			});
		}
	}

	private void GetDailyQuestConfig () {
		WaitIcon.Go();
		dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml("Quest/SuperDailyQuest.txt", delegate (CalreTo.LordeNo.GetLayoutXmlResponse res) {
			WaitIcon.Stop();
			switch (res.Rescode) {
			case 0:
				// Picks the config entry whose KeyID matches the first quest's id, and falls back
				// to the entry with KeyID -1.
				MySuperDailyQuestContainer = LitJson.JsonMapper.ToObject<List<SuperDailyQuestContainer>>(res.XmlData).Find(delegate (SuperDailyQuestContainer x) { return x.KeyID == MyEventQuestContainer.quest[0].quest[0].id; });
				if (MySuperDailyQuestContainer == null)
					MySuperDailyQuestContainer = LitJson.JsonMapper.ToObject<List<SuperDailyQuestContainer>>(res.XmlData).Find(delegate (SuperDailyQuestContainer x) { return x.KeyID == -1; });
				break;
			default:
				PopupError.Open();
				break;
			}
		}, PopupError.GetHandler(GetDailyQuestConfig)));
	}

	private IEnumerator _Load () {
		// Clearing the container first lets the loop below wait until the response callback stores
		// an entry.
		MySuperDailyQuestContainer = null;
		GetDailyQuestConfig();
		do {
			yield return null;
		} while (MySuperDailyQuestContainer == null);

		MyAtlasLoader.Load(MySuperDailyQuestContainer.AtlasPath);
		MyBGLoader.Load(MySuperDailyQuestContainer.BGPath);
		do { yield return null; } while (!isAssetLoaded);

		// A non-empty ext_bundle_url entry with a slash is loaded as a campaign bundle. Any other
		// non-empty entry replaces the default title sprite and marks the campaign as active.
		MyCampaign = false;
		MyCampaignTitle.spriteName = "tx_e_week_frm_title";
		for (int n = 0; n < dataContainer.CurrentEventQuest.quest[0].ext_bundle_url.Length; n++) {
			string name = dataContainer.CurrentEventQuest.quest[0].ext_bundle_url[n];
			if (!string.IsNullOrEmpty(name)) {
				if (name.IndexOf("/") >= 0) {
					MyCampaignLoader.Load(name);
				} else {
					MyCampaignTitle.spriteName = name;
					MyCampaign = true;
				}
			}
		}

		// All nodes are hidden first, so nodes beyond the quest count stay hidden. Quests beyond
		// the node count are skipped, and a quest without a matching reward entry gets an empty
		// reward name.
		for (int n = 0; n < MyDailyEventNode.Length; n++) {
			MyDailyEventNode[n].gameObject.SetActive(false);
		}

		for (int n = 0; n < dataContainer.CurrentEventQuest.quest[0].quest.Length; n++) {
			if (n < MyDailyEventNode.Length) {
				MyDailyEventNode[n].gameObject.SetActive(true);
				string name = string.Empty;
				if (dataContainer.CurrentEventQuest.quest[0].reward != null && n < dataContainer.CurrentEventQuest.quest[0].reward.Length)
					name = dataContainer.CurrentEventQuest.quest[0].reward[n];
				MyDailyEventNode[n].Set(dataContainer.CurrentEventQuest.quest[0].quest[n], name, this.MyCampaign, dataContainer.QuestType.SuperDaily);
			}
		}

		MyTitleSprite.spriteName = MySuperDailyQuestContainer.TitleName;
		System.DateTime StartTime = Global.STime2CTime(MyEventQuestContainer.eventdata.start_date);
		System.DateTime EndTime = Global.STime2CTime(MyEventQuestContainer.eventdata.end_date);
		// The template gets the start month, day and weekday as {0} to {2}, the end month, day and
		// weekday as {3} to {5}, and the end hour and minute as {6} and {7}.
		MyLimitLabel.text = string.Format(MyBufferLimitLabel, StartTime.Month, StartTime.Day, Global.GetDayOfWeekJP(StartTime), EndTime.Month, EndTime.Day, Global.GetDayOfWeekJP(EndTime), EndTime.Hour, EndTime.Minute);
		MyNodeListBase.Reset();
		// Cleared before refilling, because Dictionary.Add throws on a duplicate key when the menu
		// loads again.
		MyBannerDictionary.Clear();
		// The carousel is built only when the first banner has a name. Banner names keep their
		// original index, so named entries at 0 and 2 give Banner0 and Banner2, with cnt set to 2
		// pages.
		if (MySuperDailyQuestContainer.Banners.Length > 0 && !string.IsNullOrEmpty(MySuperDailyQuestContainer.Banners[0].Name)) {
			MyScrollObject.SetActive(true);
			int cnt = 0;
			for (int n = 0; n < MySuperDailyQuestContainer.Banners.Length; n++) {
				if (!string.IsNullOrEmpty(MySuperDailyQuestContainer.Banners[n].Name)) {
					SuperDailyBanner Banner = GameObject.Instantiate<SuperDailyBanner>(MyBannerObject);
					Banner.Set(MySuperDailyQuestContainer.Banners[n].Name, MySuperDailyQuestContainer.Banners[n].Code);
					Banner.gameObject.SetActive(true);
					Banner.gameObject.name = string.Format("Banner{0}", n);
					MyNodeListBase.Add(Banner.gameObject);
					MyBannerDictionary.Add(Banner.gameObject.name, MySuperDailyQuestContainer.Banners[n].Code);
					++cnt;
				}
			}
			MyPageManager.Create(cnt);
			MyNodeListBase.Renew();
		}

		// Setting -1 makes the first WAIT-state Update push the centred index to MyPageManager,
		// unless that index is itself -1.
		MyPageIndex = -1;
		MyState = STATE.LOADED;
	}

	public override void Initialize () {
		MyState = STATE.INIT;
		gameObject.SetActive(true);
		MyHideObject.SetActive(false);
		MyScrollObject.SetActive(false);
		MyBannerObject.gameObject.SetActive(false);

		MyEventQuestContainer = dataContainer.getCurrentEventQuest();

		MyLoaderManager.Move();
		// The coroutine runs on MainMenu, so deactivating this menu's GameObject does not stop it.
		MainMenu.GetInstance().StartCoroutine(this._Load());
	}

	public override bool IsInitializeEnd () { return MyState == STATE.LOADED ? true : false; }

	public override void Begin () {
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Mission);
		MenuStatusBar.GetInstance().SetHpExpBar_Return(delegate () { MyPageTransControl.Instance.Back(); });
		gameObject.SetActive(true);
		MyHideObject.SetActive(true);
		MyLoaderManager.ComeBack();
		MyState = STATE.WAIT;
	}

	public override void End () {
		gameObject.SetActive(false);
		MyHideObject.SetActive(false);
	}

	/// <summary>
	/// Closes an open web view, or goes back a page, and returns true. It returns false while the
	/// quest menu shows an alert window.
	/// </summary>
	public override bool Prev () {
		if (MyWebViewObject != null) {
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			MyWebViewObject.GetComponent<WebViewPopup>().Close();
			return true;
		} else if (QuestMenu.GetInstance().IsOpenAlretMessageWindow()) {
			return false;
		}
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		MyPageTransControl.Instance.Back();
		return true;
	}

	void Start () {
		// Saves the label's original text so the template is still there after _Load overwrites
		// the label.
		MyBufferLimitLabel = MyLimitLabel.text;
	}

	public void Update () {
		switch (MyState) {
		case STATE.WAIT:
			if (MyPageIndex != MyNodeListBase.GetCenterIndex()) {
				MyPageIndex = MyNodeListBase.GetCenterIndex();
				MyPageManager.NowPage(MyPageIndex);
			}
			break;
		default:
			break;
		}
	}
}
