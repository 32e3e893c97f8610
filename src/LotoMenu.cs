/*
 * Builds the gacha (loto) top menu by first fetching the gacha list from the server, then the
 * "LotoMenu.xml" layout, and only then loading the atlas asset bundles one after another. The
 * layout is parsed into tab, prefab, web-view and data lists filtered to gachas the server
 * returned, and it also picks the gacha whose sub-menu opens first. Initialize starts the chain,
 * and IsInitializeEnd polls m_LoadState and m_IsAssetBundleLoadEnd until both the layout and the
 * bundles are done. Begin then shows the top parts and one-shot popups for jewel conversion, the
 * point-trade help page and expired summon points.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using MyPageConnectAPI;
using CalreTo.LordeNo;
using LitJson.CalreTo;

public class LotoMenu : MenuBaseManagerSingleton<LotoMenu>
{
	/// <summary>
	/// Client-side sub-menu categories. ConvertGachaType2LotoType maps the server's numeric gacha
	/// types onto them and never returns NON.
	/// </summary>
	public enum Type
	{
		NON,
		FRIEND,
		RARE,
		EVENT,
		TICKET,
		TUTORIAL,
		KILLER,
		SCRATCH,
		LIMIT,
		MEDAL,
		ARMY,			// Sランク
		ELEMENT,
		STEPUP, //!< ステップアップ
		BEGINNER_SU, //!< 初心者ステップアップ
		FORTUNE,
		SELECT,			//!< ハートだけに交換ガチャ
		BOX, //!< ガチャ指定限定BOX
	};
	
	/// <summary>
	/// Filled from the gacha-list response and read once in Begin. When the before and after counts
	/// differ, a conversion popup is shown and all four are zeroed.
	/// </summary>
	private int MyJewelFragmentsCount;
	private int MyJewelConvertCount;
	private int MyJewelCountBefor;
	private int MyJewelCountAfter;
	private int MyGachaPoint;
	private int MyResetPoint;
	private long MyGPLimitDate;

    public int MyArmyIndex = -1;
	public int MyArmyType = -1;
	
	public int m_FriendPoint { get; set; }
	
	[SerializeField] private GameObject MyLotoTopPartsPrefab = null;

	private enum LoadState
	{
		NON, REQUEST, FINISH, CANCEL
	};

	/// <summary>
	/// Set to REQUEST by InitLoad, and to FINISH or CANCEL by the LoadXml callback. IsInitializeEnd
	/// and IsInitializeCancel read it.
	/// </summary>
	private LoadState m_LoadState;

	private LotoMenuTopParts m_TopParts;

	/// <summary>
	/// Atlas asset names in the order their bundles finished loading. Bundles load one at a time,
	/// so this follows the request list order. GetLotoAtlas(int) indexes into it.
	/// </summary>
	private List<string> m_Keys;
	private Dictionary<string, UIAtlas> m_Atlas;

	/// <summary>
	/// Set by the completion callback that LoadXml passes to AssetBundleLoad, once the last bundle
	/// has loaded.
	/// </summary>
	private bool m_IsAssetBundleLoadEnd;

	public bool m_FrameOutEnd { get; private set; }

	public LotoMenuTopParts GetTopParts()
	{
		return m_TopParts;
	}

	/// <summary>
	/// Gacha to open first, taken from the 0.2 layout's LotoFirstMenu entries or from
	/// SetDefaultFirstMenuPriority. When it is null, SetFirstMenu falls back to type 0.
	/// </summary>
	private LitJson.CalreTo.GachaListContainer m_DefaultGacha;

	/// <summary>
	/// When true, GetGachaList skips the cached list and refetches. Every server response sets it
	/// back to false.
	/// </summary>
	public bool MyListRenew = false;

	/// <summary>
	/// Requested first menu. The default constructor gives NON and -1, and neither can match a
	/// listed gacha, so the default menu is kept.
	/// </summary>
	private class ReserveParam {
		public Type m_GachaType;
		public int m_GachaID;
		
		public ReserveParam() : this(Type.NON, -1) {}
		public ReserveParam(Type gacha_type, int gacha_id) {
			m_GachaType = gacha_type;
			m_GachaID = gacha_id;
		}
	}

	private ReserveParam m_ReserveParam;

	public static LotoMenu GetInstance()
	{
		return MenuBaseManagerSingleton<LotoMenu>.GetInstance("Prefabs/MyPage/Manager/LotoManager");
	}

	/// <summary>
	/// Overload for server gacha type numbers. For example, 22 converts to LIMIT before being
	/// stored.
	/// </summary>
	public static void SetFirstMenu(int gacha_type, int gacha_id = -1)
	{
		Type type = ConvertGachaType2LotoType(gacha_type);
		SetFirstMenu(type, gacha_id);
	}
	/// <summary>
	/// Only stores the request on the singleton; it is read the next time the layout loads and
	/// SetFirstMenu() runs. Nothing in this class clears it, so it stays in effect for later loads.
	/// </summary>
	public static void SetFirstMenu(Type gacha_type, int gacha_id = -1)
	{
		GetInstance().m_ReserveParam = new ReserveParam(gacha_type, gacha_id);
	}

	/// <summary>
	/// Several server codes share one category, and any unlisted code, 0 included, falls to RARE.
	/// For example, 31 gives LIMIT and 9 gives RARE.
	/// </summary>
	private static Type ConvertGachaType2LotoType(int gacha_type)
	{
		switch (gacha_type)
		{
			case 1:
			case 2:
				return Type.FRIEND;
			case 3:
			case 4:
				return Type.RARE;
			case 5:
			case 6:
				return Type.EVENT;
			case 7:
				return Type.TICKET;
			case 10:
				return Type.TUTORIAL;
			case 11:
			case 12:
				return Type.KILLER;
			case 13:
			case 14:
				return Type.SCRATCH;
			case 20:
			case 21:
			case 22:
			case 23:
			case 30: /* トークンガチャ */
			case 31: /* トークンプチガチャ */
				return Type.LIMIT;
			case 101:
			case 102:
			case 103:
			case 104:
			case 105:
			case 106:
			case 107:
			case 108:
				return Type.MEDAL;
			case 24:
			case 25:
				return Type.ARMY;
			case 28:
			case 29:
				return Type.ELEMENT;
			case 26:
			case 27:
				return Type.STEPUP;
			case 32: //!< 初心者ステップアップガチャ通常
			case 33: //!< 初心者ステップアップガチャプチ
				return Type.BEGINNER_SU;
			case 34: //!< 割れたガチャ通常
			case 35: //!< 割れたガチャプチ
				return Type.FORTUNE;
			case 36: //!< ハートのみ交換ガチャ通常
			case 37: //!< ハートのみ交換ガチャプチ
				return Type.SELECT;
			case 38: //!< 期間限定BOX 無制限
			case 39: //!< 期間限定BOX 回数制限
				return Type.BOX;
			default:
				return Type.RARE;
		}
	}

	/// <summary>
	/// Without a renew request, with a cached list and with this object active, it only reparses
	/// the layout. Otherwise it refetches the list. The error handler retries this method.
	/// </summary>
	public void GetGachaList()
	{
		if (!MyListRenew && dataContainer.GachaList != null && gameObject.activeSelf)
		{
			LoadXml();
			TopNews.close();
			return;
		}
		WaitIcon.Go();
		dataContainer.Cm.setTask(dataContainer.Con.GetGachaListEx(dataContainer.ClientVer, (GetGachaListExResponse res) =>
		{
			dataContainer.Cm.finish();
			Debug.Log("GetGachaList Complete.\n");
			
			MyListRenew = false;
			MyJewelFragmentsCount = res.JuelFragmentsCount;
			MyJewelConvertCount = res.JuelConvertCount;
			MyJewelCountBefor = res.JuelCountBefor;
			MyJewelCountAfter = res.JuelCountAfter;
			switch (res.Rescode)
			{
				//正常
			case 0:
				// The limit list is built from the unsorted array, so it keeps server order.
				// Entries with a negative gacha_limit get no limit record.
				dataContainer.GachaList = res.GachaList.ToArray();
				dataContainer.GachaLimitList = new List<UserLimitData>();
				for (int i = 0; i < dataContainer.GachaList.Length; ++i) 
				{
					GachaListContainer data = dataContainer.GachaList[i];
					if (data.gacha_limit < 0) continue;
					
					UserLimitData limitData = new UserLimitData();
					limitData.SetUserLimitContainer(data.gacha_id, data.gacha_time_limit);
					dataContainer.GachaLimitList.Add(limitData);
				}
				// Sorts by descending priority, so later Array.Find calls on GachaList return the
				// highest-priority match.
				Array.Sort(dataContainer.GachaList, this.GachaListSort);
				dataContainer.GachaParts = res.GachaParts.ToArray();
				m_FriendPoint = res.FriendPoint;
				dataContainer.UserBase.gacha_point = res.GachaPoint;
                dataContainer.SummonPointTimeLimit = res.GpLimitDate;
				MyResetPoint = res.ResetPoint;
				AssetBundleData.CheckAndUpdateBundleHashTbl(res.UrlList);
				// The XML is requested only after GachaList is set, because both parsers drop
				// entries whose ids are not in it.
				this.LoadXml();
				break;
				//新しい配信データあり
			case ResponseCode.RESOURCE_UPDATE:
				WaitIcon.Stop();
				string caution_900 = "新しい配信データがあります。\nロードするためにホームに戻ります。";
				Action<PopupMessage> close900 = (x) => { MainMenu.GetInstance().ChangeSceneFade("MyPage"); x.close(); };
				new PopupMessage.Builder().setText(caution_900).addButton(PopupButton.typeOk, close900).setErrorPop(true).open();
				break;
			case ResponseCode.SERVER_UPDATE:
				WaitIcon.Stop();
				string caution_901 = "新しい配信データがあります。\nロードするためにタイトルに戻ります。";
				Action<PopupMessage> close901 = (x) => { MainMenu.GetInstance().ChangeSceneFade("Title"); x.close(); };
				new PopupMessage.Builder().setText(caution_901).addButton(PopupButton.typeOk, close901).setErrorPop(true).open();
				break;
			default:
				WaitIcon.Stop();
				PopupError.Open();
				break;
			}
			TopNews.close();
		}, PopupError.GetHandler(() => this.GetGachaList()), null));
	}

	/// <summary>
	/// On result code 0 it parses the layout, resets the atlas caches, starts the bundle chain and
	/// chooses the first menu, then marks FINISH. Any other code marks CANCEL, which
	/// IsInitializeCancel reports. The transport error handler retries this method.
	/// </summary>
	public void LoadXml()
	{
		WaitIcon.Go();
		dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml("LotoMenu.xml", (x) => {
			int rescode = x.Rescode;
			switch (rescode)
			{
				case 0:
					this.DecompressSwitching(x.XmlData);
					m_Keys = new List<string>();
					m_Atlas = new Dictionary<string, UIAtlas>();
					// The bundle load runs asynchronously, so SetFirstMenu below runs before the
					// atlases are ready. Initialization still waits on m_IsAssetBundleLoadEnd.
					AssetBundleLoad(() => m_IsAssetBundleLoadEnd = true);
					this.SetFirstMenu();
					m_LoadState = LoadState.FINISH;
					break;
				default:
					m_LoadState = LoadState.CANCEL;
					break;
			}

		}, PopupError.GetHandler(() => this.LoadXml())));
	}

	/// <summary>
	/// The index refers to load order in m_Keys. An index past the loaded count throws.
	/// </summary>
	public UIAtlas GetLotoAtlas(int index = 0)
	{
		return GetLotoAtlas(m_Keys[index]);
	}
	public UIAtlas GetLotoAtlas(string key)
	{
		UIAtlas atlas;
		// Returns null for an unknown key instead of throwing.
		if(!m_Atlas.TryGetValue(key, out atlas))
			return null;
		return atlas;
	}

	/// <summary>
	/// True while any popup counted by PopupBase is open.
	/// </summary>
	public bool IsOpenAlretMessageWindow()
	{
		if (0 < PopupBase.PopupBaseTotal())
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 指定タイプ指定グループから一度回すガチャを取得する.
	/// </summary>
	/// <param name="type">タイプ.MAX -> 全タイプ指定.</param>
	/// <param name="group">グループ.MAX -> 全グループ指定.</param>
	/// <param name="gacha_data">ガチャデータ.</param>
	public static bool TryOnceLotoData(int type, int group, out LitJson.CalreTo.GachaListContainer gacha_data)
	{
		gacha_data = null;

		// Type and group are matched by plain equality against the parsed LotoDatas, which the 0.2
		// layout parser fills.
		List<LotoMenuDataContainers.LotoData> loto_data = dataContainer.LotoDatas.FindAll(x => ((x.groupId == group) && (x.type == type)));

		LitJson.CalreTo.GachaListContainer[] gacha_list = Array.FindAll(dataContainer.GachaList, x => loto_data.Exists(y => y.id == x.gacha_id));
		// Succeeds only when exactly one listed gacha matches. With zero or several matches it
		// returns false and gacha_data stays null.
		if ((gacha_list != null) && (gacha_list.Length == 1))
		{
			gacha_data = gacha_list[0];
		}
		return gacha_data != null;
	}

	/// <summary>
	/// The jewel shortage check comes first, and shop_ret runs only on Yes. A value of 0 gets the
	/// free wording. In both confirm branches the gacha action runs only after Yes closes the
	/// popup.
	/// </summary>
	public void ClickGachaButton(GachaListContainer gacha_list, Action gacha, Action shop_ret)
	{
		if (dataContainer.UserBase.juel < gacha_list.value)
		{
			new PopupMessage.Builder().setText("[000000]ジュエルが不足しています。\n購入しますか？\n\n[ff0000]現在の所持ジュエル：" + dataContainer.UserBase.juel + "個")
				.addButton(PopupButton.typeNo, null)
				.addButton(PopupButton.typeYes, (x) => { x.close(); if(shop_ret != null) shop_ret(); })
				.open();
		}
		else if (gacha_list.value != 0)
		{
			new PopupMessage.Builder().setTitle("召喚確認 ").setText(string.Format("[ff0000]{0}[000000]をしますか？\n[ff0000]ジュエル{1}個[000000]必要", gacha_list.name, gacha_list.value))
				.addButton(PopupButton.typeNo, null)
				.addButton(PopupButton.typeYes, (x) => { x.close(); gacha(); })
				.open();
		}
		else
		{
			new PopupMessage.Builder().setTitle("召喚確認 ").setText(string.Format("[ff0000]{0}（無料）[000000]をしますか？", gacha_list.name))
				.addButton(PopupButton.typeNo, null)
				.addButton(PopupButton.typeYes, (x) => { x.close(); gacha(); })
				.open();
		}
	}

	/// <summary>
	/// Saves jewel and money, refreshes my-page data, then puts the saved values back before
	/// requesting the card list. The callback stops the wait icon and calls next_act.
	/// </summary>
	public void GetMyPage(Action next_act = null)
	{
		int prev_juel = dataContainer.UserBase.juel;
		int prev_money = dataContainer.UserBase.money;
		MyPageConnectAPI.GetMyPage.Request((GetMyPageResponse getMyPageRes) =>
		{
			// Keeps the pre-request jewel and money values, whatever the my-page response carried.
			dataContainer.UserBase.juel = prev_juel;
			dataContainer.UserBase.money = prev_money;
			MyPageConnectAPI.UserCardList.Request((GetUserCardListResponse GetUserCardListRes) =>
			{
				WaitIcon.Stop();
				if (next_act != null) next_act();
			});
		});
	}

	/// <summary>
	/// Descending priority. For example, with l.priority 5 and r.priority 10 the result is 5, so r
	/// sorts before l.
	/// </summary>
	private int GachaListSort(GachaListContainer l, GachaListContainer r)
	{
		return r.priority - l.priority;
	}

	/// <summary>
	/// When the connection manager is not ready, the state stays NON, and IsInitializeEnd calls
	/// this again on each poll.
	/// </summary>
	private void InitLoad()
	{
		if (dataContainer.Cm.isConnectComplete())
		{
			m_LoadState = LoadState.REQUEST;
			this.GetGachaList();
		}
	}

	/// <summary>
	/// The rare gacha part bundle comes first, only when parts exist. The three fixed bundles
	/// follow, so the list never starts empty.
	/// </summary>
	private void AssetBundleLoad(Action complete)
	{
		List<string> list = new List<string>();

		//レアガチャ
		if (dataContainer.GachaParts != null && dataContainer.GachaParts.Length > 0)
			list.Add(dataContainer.GachaParts[0].url);
		//コモンガチャ
		list.Add ("LotoImage/Loto_Bundle_Common");
		//メダルガチャ
		list.Add ("LotoImage/Loto_Bundle_medal");
		//トレード
		list.Add ("LotoImage/TicketTrade/Trade");

		LoadStart(list, complete);
	}

	//ロード
	private void LoadStart(List<string> asset_bundle_file_names, Action complete)
	{
		// Loads the head of the list, records its atlas, removes that entry and recurses until the
		// list is empty. This changes the caller's list.
		if (asset_bundle_file_names.Count == 0)
			return;
		AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry(asset_bundle_file_names[0], ((asset) => {
			GameObject go = (GameObject)asset;
			
			UIAtlas atlas = go.GetComponent<UIAtlas>();
			// Duplicate asset names are skipped, so m_Keys and m_Atlas stay in step.
			if(!m_Atlas.ContainsKey(asset.name))
			{
				m_Keys.Add(asset.name);
				m_Atlas.Add(asset.name, atlas);
			}

			//現在ロード中のアセットバンドルを除去
			asset_bundle_file_names.RemoveAt(0);
			if (asset_bundle_file_names.Count == 0) 
			{
				if(complete != null)
					complete();
				// The base initialization runs only after the last bundle has loaded, right after
				// the completion callback.
				base.Initialize();
			} 
			else
			{
				LoadStart(asset_bundle_file_names, complete);
			}
		}));
	}

	/// <summary>
	/// If the gacha-top tutorial has not been seen and no tutorial is running, the rare page opens.
	/// Otherwise the default gacha is used, unless the reservation names a listed gacha id or,
	/// failing that, a category.
	/// </summary>
	private void SetFirstMenu()
	{
		//ガチャページのチュートリアルを見たことがないのならこっち表示
		bool gt = MyPageTutorialData.Get(MyPageTutorialData.TutorialType.GachaTop);
		if (!gt && !MyPageTutorialManager.IsTutorial())
		{
			this.SetFirstMenu(LotoMenuRare2.GetInstance());
			return;
		}

		// If the layout was version 0.1, or if no default or priority type matched,
		// m_DefaultGacha is null here and the rare page is used.
		int gacha_type = m_DefaultGacha != null ? m_DefaultGacha.gacha_type : 0;
		int gacha_id = m_DefaultGacha != null ? m_DefaultGacha.gacha_id : -1;

		// The id match wins over the category match. Because GachaList is sorted, the category
		// match picks the highest-priority gacha of that category.
		ReserveParam reserve = m_ReserveParam ?? new ReserveParam();
		LitJson.CalreTo.GachaListContainer find_list = Array.Find(dataContainer.GachaList, x => x.gacha_id == reserve.m_GachaID);
		if (find_list != null) {
			gacha_type = find_list.gacha_type;
			gacha_id = find_list.gacha_id;
		} else {
			find_list = Array.Find(dataContainer.GachaList, x => ConvertGachaType2LotoType(x.gacha_type) == reserve.m_GachaType);
			if (find_list != null) {
				gacha_type = find_list.gacha_type;
				gacha_id = find_list.gacha_id;
			}
		}
		SetFirstMenuAtType(ConvertGachaType2LotoType(gacha_type), gacha_id);
	}

	/// <summary>
	/// Opens the sub-menu singleton for the category, passing gacha_id where the menu takes one.
	/// RARE and NON both reach the default rare page.
	/// </summary>
	private void SetFirstMenuAtType(Type type, int gacha_id = -1)
	{
		Debug.Log(string.Format("GACHA ID={0}, TYPE={1}", gacha_id, type));
		switch (type)
		{
		case Type.FRIEND:
			this.SetFirstMenu(LotoMenuFriend.GetInstance(gacha_id));
			break;
		case Type.EVENT:
			this.SetFirstMenu(LotoMenuEvent2.GetInstance(gacha_id));
			break;
		case Type.TICKET:
            this.SetFirstMenu(LotoMenuTrade.GetInstance());
            break;
            // TUTORIAL opens no sub-menu here.
            case Type.TUTORIAL:
                break;
            case Type.KILLER:
                this.SetFirstMenu(LotoMenuKiller2.GetInstance(gacha_id));
                break;
            case Type.SCRATCH:
                this.SetFirstMenu(LotoMenuScratch.GetInstance(gacha_id));
                break;
            case Type.LIMIT:
                this.SetFirstMenu(LotoMenuLimit.GetInstance(gacha_id));
                break;
		case Type.MEDAL:
			this.SetFirstMenu(LotoMenuMedal.GetInstance(gacha_id));
			break;
		case Type.ARMY:
			this.SetFirstMenu(LotoMenuArmy2.GetInstance(gacha_id));
			break;
		case Type.STEPUP:
			this.SetFirstMenu(LotoMenuStepUp.GetInstance(gacha_id));
			break;
		case Type.ELEMENT:
			this.SetFirstMenu(LotoMenuElement.GetInstance(gacha_id));
			break;
        case Type.BEGINNER_SU:
            this.SetFirstMenu(LotoMenuBeginnerSU.GetInstance(gacha_id));
            break;
        case Type.FORTUNE:
            this.SetFirstMenu(LotoMenuFortune.GetInstance(gacha_id));
            break;
        case Type.SELECT:
            this.SetFirstMenu(LotoMenuSelect.GetInstance(gacha_id));
            break;
        case Type.BOX:
            this.SetFirstMenu(LotoMenuBox.GetInstance(gacha_id));
            break;
		default:
			this.SetFirstMenu(LotoMenuRare2.GetInstance(gacha_id));
			break;
		}
	}

	/// <summary>
	/// Clears the menu stack before opening, so the chosen page becomes the only open menu.
	/// </summary>
	private void SetFirstMenu(MenuBase menu)
	{
		this.MenuClear();
		this.SetOpenMenu(menu, true);
	}

	/// <summary>
	/// With no gacha list, every id counts as inactive, so both layout parsers then produce empty
	/// lists.
	/// </summary>
	private bool isActiveGachaId(int id)
	{
		if (dataContainer.GachaList == null) return false;
		return Array.Exists(dataContainer.GachaList, x => (x.gacha_id == id));
	}

    /// <summary>
    /// The document is parsed here only to read the version, and the chosen parser parses the text
    /// again.
    /// </summary>
    private void DecompressSwitching(string xml_text)
    {
        XmlDocument document = new XmlDocument();
        document.LoadXml(xml_text);
        XmlElement root = document.DocumentElement;

		// The root must have a Version child whose text parses as a float in the invariant
		// culture.
		string s_version = root["Version"].InnerText;
		// Example: "0.2" picks the 0.2 format, and any value below 0.2 picks the tab-only 0.1
		// format.
		float version = float.Parse(s_version, System.Globalization.CultureInfo.InvariantCulture);
		if (version < 0.2f)
		{
			this.DecompressXmlVer_0_1(xml_text);
		}
		else
		{
			this.DecompressXmlVer_0_2(xml_text);
		}
    }

    /// <summary>
    /// Reads every Tab element under the root. A Tab needs a gachaid attribute naming a listed
    /// gacha, and missing attributes leave the container's defaults. Only LotoTabs is written; the
    /// data, prefab and web-view lists and m_DefaultGacha are left as they were.
    /// </summary>
    private void DecompressXmlVer_0_1(string xml_text)
    {
        XmlDocument document = new XmlDocument();
        document.LoadXml(xml_text);
        XmlElement root = document.DocumentElement;

        XmlNodeList xml_tab_list = root.GetElementsByTagName("Tab");

        List<LotoMenuDataContainers.LotoTab> loto_tab_list = new List<LotoMenuDataContainers.LotoTab>();

        for (int i = 0; i < xml_tab_list.Count; ++i)
        {
            XmlNode node = xml_tab_list[i];

            XmlNode gacha_id = node.Attributes["gachaid"];
            if (gacha_id == null) { continue; }

            int id = int.Parse(gacha_id.Value);
            if (!this.isActiveGachaId(id)) { continue; }

            LotoMenuDataContainers.LotoTab container = new LotoMenuDataContainers.LotoTab();

            container.id = id;

            XmlNode tab_name = node.Attributes["name"];
            if (tab_name != null) { container.tabName = tab_name.Value; }

            XmlNode on_image = node.Attributes["onImage"];
            if (on_image != null) { container.onImage = on_image.Value; }

            XmlNode off_image = node.Attributes["offImage"];
            if (off_image != null) { container.offImage = off_image.Value; }

            XmlNode close_image = node.Attributes["closeImage"];
            if (close_image != null) { container.closeImage = close_image.Value; }

            XmlNode atlas = node.Attributes["atlas"];
            if (atlas != null) { container.atlas = atlas.Value; }

            XmlNode deco = node.Attributes["deco"];
            if (deco != null) { container.deco = deco.Value; }

            XmlNode weight = node.Attributes["weight"];
            // The weight must be an integer if present; other text makes int.Parse throw.
            if (weight != null) { container.weight = int.Parse(weight.Value); }

            loto_tab_list.Add(container);
        }

        dataContainer.LotoTabs = loto_tab_list.ToArray();
    }

	/// <summary>
	/// Each LotoData element needs an id of a listed gacha and an integer type. Its optional Tab,
	/// Prefab and WebView children each add one entry keyed by that id, and missing attributes
	/// become empty strings or 0.
	/// </summary>
	private void DecompressXmlVer_0_2(string xml_text)
	{
		XmlDocument document = new XmlDocument();
		document.LoadXml(xml_text);
		XmlElement root = document.DocumentElement;
		
		XmlNodeList xml_list = root.GetElementsByTagName("LotoData");
		
		List<LotoMenuDataContainers.LotoTab> loto_tab_list = new List<LotoMenuDataContainers.LotoTab>();
		List<LotoMenuDataContainers.LotoPrefab> loto_prefab_list = new List<LotoMenuDataContainers.LotoPrefab>();
		List<LotoMenuDataContainers.LotoWebView> loto_webview_list = new List<LotoMenuDataContainers.LotoWebView>();
		
		List<LotoMenuDataContainers.LotoData> loto_data_list = new List<LotoMenuDataContainers.LotoData>();
		
		foreach (XmlNode node in xml_list)
		{
			XmlNode node_id = node.Attributes["id"];
			if (node_id == null) 
			{
				continue; 	
			}
			
			int id = int.Parse(node_id.Value);
			if (!this.isActiveGachaId(id)) 
			{
				continue; 
			}

			XmlNode node_type = node.Attributes["type"];
			if(node_type == null)
			{
				continue;
			}

			int type = int.Parse(node_type.Value);

			XmlNode node_group = node.Attributes["group"];
			// Group is -1 only when the attribute is absent. A present but non-numeric value
			// leaves TryParse's 0.
			int group = -1;
			if(node_group != null)
			{
				int.TryParse(node_group.Value, out group);
			}
			
			LotoMenuDataContainers.LotoData data_container = new LotoMenuDataContainers.LotoData();

			data_container = new LotoMenuDataContainers.LotoData();
			
			data_container.id = id;
			data_container.type = type;
			data_container.groupId = group;
			loto_data_list.Add(data_container);

			XmlNode node_tab = node.SelectSingleNode("Tab");
			if (node_tab != null)
			{
				LotoMenuDataContainers.LotoTab container = new LotoMenuDataContainers.LotoTab();
				container.id = id;
				// The group number is appended to the tab name. For example, name "Rare" with
				// group 2 gives "Rare2", and with no group attribute it gives "Rare-1".
				container.tabName = node_tab.Attributes["name"] != null ? node_tab.Attributes["name"].Value + group : string.Empty;
				container.onImage = node_tab.Attributes["onImage"] != null ? node_tab.Attributes["onImage"].Value : string.Empty;
				container.offImage = node_tab.Attributes["offImage"] != null ? node_tab.Attributes["offImage"].Value : string.Empty;
				container.closeImage = node_tab.Attributes["closeImage"] != null ? node_tab.Attributes["closeImage"].Value : string.Empty;
				container.atlas = node_tab.Attributes["atlas"] != null ? node_tab.Attributes["atlas"].Value : string.Empty;
				container.deco = node_tab.Attributes["deco"] != null ? node_tab.Attributes["deco"].Value : string.Empty;
				container.weight = node_tab.Attributes["weight"] != null ? int.Parse(node_tab.Attributes["weight"].Value) : 0;
				loto_tab_list.Add(container);
			}

			XmlNode node_prefab = node.SelectSingleNode("Prefab");
			if (node_prefab != null)
			{
				LotoMenuDataContainers.LotoPrefab container = new LotoMenuDataContainers.LotoPrefab();
				container.id = id;
				container.path = node_prefab.Attributes["path"] != null ? node_prefab.Attributes["path"].Value : string.Empty;
				loto_prefab_list.Add(container);
			}

			XmlNode node_webView = node.SelectSingleNode("WebView");
			if(node_webView != null)
			{
				LotoMenuDataContainers.LotoWebView container = new LotoMenuDataContainers.LotoWebView();
				container.id = id;
				container.url = node_webView.Attributes["url"] != null ? node_webView.Attributes["url"].Value : string.Empty;
				container.page = node_webView.Attributes["page"] != null ? int.Parse(node_webView.Attributes["page"].Value) : 0;
				loto_webview_list.Add(container);
			}
		}
		
		dataContainer.LotoTabs = loto_tab_list.ToArray();
		dataContainer.LotoPrefabs = loto_prefab_list;
		dataContainer.LotoWebViews = loto_webview_list.ToArray();
		
		dataContainer.LotoDatas = loto_data_list;

		m_DefaultGacha = null;

		// デフォルトで開くガチャに対応する
		XmlNodeList nodeList = root.SelectNodes("/root/LotoFirstMenu/GachaID");
		// The absolute path only matches when the document element is named root. The first
		// GachaID that parses and names a listed gacha becomes the default.
		if(nodeList != null){
			for(int i=0; i<nodeList.Count; i++){
				int id;
				XmlNode node = nodeList.Item(i);
				if(!int.TryParse(node.InnerText, out id)) continue;

				LitJson.CalreTo.GachaListContainer gacha_data = Array.Find(dataContainer.GachaList, x => x.gacha_id == id);
				if(gacha_data==null) continue;

				// 発見したので正常終了
				m_DefaultGacha = gacha_data;
				break;
			}
		}
		if(m_DefaultGacha == null){
			// デフォルトと従来からの考慮
			m_DefaultGacha = this.SetDefaultFirstMenuPriority();
		}
	}

	/// <summary>
	/// Tries the listed server types in array order and returns the first gacha of the first type
	/// present. Per ConvertGachaType2LotoType these are two LIMIT codes, then EVENT, KILLER,
	/// SCRATCH, ARMY and RARE. For example, with no 21 or 23 but a type 6 gacha, the event gacha is
	/// chosen.
	/// </summary>
	private LitJson.CalreTo.GachaListContainer SetDefaultFirstMenuPriority()
	{
		int[] category = new int[] { 21, 23, 6, 12, 14, 25, 4 };
		for (int i = 0; i < category.Length; ++i)
		{
			LitJson.CalreTo.GachaListContainer gacha_data = Array.Find(dataContainer.GachaList, x => x.gacha_type == category[i]);
			if (gacha_data == null) { continue; }
			return gacha_data;
		}
		return null;
	}

	/// <summary>
	/// Resets both completion flags before starting the load chain, so a second initialization
	/// waits for a fresh list, layout and bundles.
	/// </summary>
	public override void Initialize()
	{
		m_LoadState = LoadState.NON;
		m_IsAssetBundleLoadEnd = false;

		this.InitLoad();
	}

	/// <summary>
	/// Completes only when the layout is FINISH, the bundles are done and the base reports
	/// completion. REQUEST and CANCEL keep returning false.
	/// </summary>
	public override bool IsInitializeEnd()
	{
		switch (m_LoadState)
		{
		case LoadState.NON:
			this.InitLoad();
			return false;
		case LoadState.REQUEST:
		case LoadState.CANCEL:
			return false;
		case LoadState.FINISH:
		default:
			break;
		}
		if(!m_IsAssetBundleLoadEnd)
			return false;
		return base.IsInitializeEnd();
	}

	public override void InitializeCancel()
	{
		WaitIcon.Stop();
		new PopupMessage.Builder().setText("通信に失敗しました。").addButton(PopupButton.typeOk, null).open();
	}

	/// <summary>
	/// A layout result code other than 0 is reported as a cancel, so the base flow shows
	/// InitializeCancel.
	/// </summary>
	public override bool IsInitializeCancel()
	{
		if (m_LoadState == LoadState.CANCEL)
		{
			return true;
		}
		return base.IsInitializeCancel();
	}

	/// <summary>
	/// The top parts receive every loaded atlas in the dictionary's enumeration order.
	/// </summary>
	public override void Begin()
	{
		if( FadeManager.Instance.isActive ){
			FadeManager.Instance.FadeIn(0.4f);
		}

		WaitIcon.Stop();
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Loto);
		BackGroundManager.SetBG( 0 );

		if (m_TopParts != null)
		{
			m_TopParts.gameObject.SetActive(true);
			m_TopParts.Initialize(new List<UIAtlas>(m_Atlas.Values));
		}
		
		base.Begin();

		// The response's new jewel count is applied to the user data here. Zeroing the fields
		// afterward keeps the popup from showing again on the next Begin without a new response.
		if (MyJewelCountBefor != MyJewelCountAfter)
		{
			GameObject prefab = JewelConvertPopup.Instance;
			prefab.GetComponent<JewelConvertPopup>().Set(MyJewelFragmentsCount, MyJewelConvertCount, MyJewelCountBefor, MyJewelCountAfter);
			dataContainer.UserBase.juel = MyJewelCountAfter;
			
			MyJewelFragmentsCount = 0;
			MyJewelConvertCount = 0;
			MyJewelCountBefor = 0;
			MyJewelCountAfter = 0;
		}

		//==================
		//ガチャページのチュートリアルを見たことがあったら
		//==================
		if(MyPageTutorialData.Get(MyPageTutorialData.TutorialType.GachaTop))
		{
			string s = "LotoMenuPointTrade";
			if (HelpPagePopup.isHelpPage(s) && System.Array.IndexOf (dataContainer.VisitedList, s) == -1)
			{
				HelpPagePopup hp = HelpPagePopup.Instance.GetComponent<HelpPagePopup>();
				hp.Open(HelpPagePopup.GetHelpPageFile(s), s);

				// Declared as null first so the lambda can pass itself to the error handler and
				// retry the visited request.
				Action set_visited = null;
				set_visited = () => {

					dataContainer.Cm.setTask(dataContainer.Con.SetUserVisited(s, (res)=>{
						dataContainer.VisitedList = res.VisitedList.ToArray();
					}, PopupError.GetHandler(set_visited)));
				};
				set_visited();
			}
			
			//==================
			//有効期限が切れた召喚ポイントをチケットに変換した数を表示
			//==================
			if(0 < MyResetPoint)
			{
				WaitIcon.Stop();
				// Each expired point becomes 10 tickets; for example, 3 points are shown as 30
				// tickets. Zeroing it afterward shows the message once.
				new PopupMessage.Builder().setText("[000000]有効期限が切れた召喚ポイント[ff0000]" + MyResetPoint + "[000000]ptが\n[000000]チケット[ff0000]" + MyResetPoint * 10 + "[000000]枚に変換されました。\n[000000](召喚ポイントx1=チケットx10)")
					.addButton(PopupButton.typeOk, null)
					.open ();
				MyResetPoint = 0;
			}
		}
		//back selectの音声用配列をクリアするため、仮で召喚トップから始まるフラグ名を入れています
		dataContainer.m_VoiceScene = GameConst.SUMMON_TOP;
	}

	public override bool IsBeginEnd()
	{
		return base.IsBeginEnd();
	}

	/// <summary>
	/// m_TopParts is created in Awake and is only released in _OnDestroy.
	/// </summary>
	public override void Terminate()
	{
		m_TopParts.Terminate();
		
		base.Terminate();
	}

	public override void End()
	{
		base.End();

		BackGroundManager.EnableBG();
		// Hides the top parts again, and Begin reactivates them.
		GetTopParts().gameObject.SetActive(false);
	}

	/// <summary>
	/// Creates the empty atlas caches and an inactive top parts instance. The instance is parented
	/// without keeping its world position.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		
		m_Keys = new List<string>();
		m_Atlas = new Dictionary<string, UIAtlas>();

		GameObject go = UnityEngine.GameObject.Instantiate(MyLotoTopPartsPrefab, Vector3.zero, Quaternion.identity);
		go.transform.SetParent(transform, false);
		go.SetActive(false);
		m_TopParts = go.GetComponent<LotoMenuTopParts>();
	}

	/// <summary>
	/// Destroys the top parts instance that Awake created and drops the prefab reference.
	/// </summary>
	protected override void _OnDestroy()
	{
		MyLotoTopPartsPrefab = null;
		if (m_TopParts != null)
		{
			UnityEngine.GameObject.Destroy(m_TopParts.gameObject);
			m_TopParts = null;
		}
	}
}
