/*
 * Runs the home top-menu screen: it loads my-page data, the help-icon layout and quest battle
 * parameters from the server, fills the gauges, counters and buttons, and then steps through a
 * startup state machine once per frame. Initialize starts the chain InitGetMyPage, then LoadXml,
 * then LoadIcon, and the end of that chain sets m_isLoadMyPageData, which IsInitializeEnd reports.
 * Begin fills the UI and sets StartUp1. Update then moves m_MenuState through login bonus,
 * achievements, the card list, quest parameters, tutorials, news and the support popup until it
 * reaches Run. In Run it refreshes HP, plays the notice voice and, through VoiceUpdate, random
 * leader voices. End destroys the emblem and help icon and stops any notice voice.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using LitJson;
using LitJson.CalreTo;
using CalreTo.LordeNo;

public class TopMenu : MenuBaseSingleton<TopMenu>
{
	/// <summary>
	/// Update acts only in StartUp1, StartUp2 and Run; each other state waits for a callback or
	/// setMenuState to move it on.
	/// </summary>
	public enum MenuState
	{
		Non,
		StartUp1,
		StartUp1_Wait,
		StartUp2,
		Run,
		LoginBonus,
		Achievement,
		NewsWindow,
		PanelMission,
		Support,
	};

	// Get MyPage
	private bool MyGetMyPageSuppress = false;
	
	// Check Achievement
	private bool MyAchievementCheck = false;
	
	/// <summary>
	/// Full pixel widths of the HP and AP bars; UpdateHP and UpdateAp scale these by the integer
	/// percentage.
	/// </summary>
	private const int HpGaugeBarWidth = 197;
	private const int ApGaugeBarWidth = 197;
	
	private MenuState m_MenuState = MenuState.Non;
	/// <summary>
	/// False while Initialize's load chain runs; it gates both IsInitializeEnd and the StartUp1
	/// step in Update.
	/// </summary>
	private bool m_isLoadMyPageData = false;
	/// <summary>
	/// Seconds of idle time that must build up in m_Delta before VoiceUpdate plays a random leader
	/// voice.
	/// </summary>
	private const float AUTO_VOICE_PLAY_TIME = 10;
	
	// ヘルプアイコン
	private class HelpIcon
	{
		/// <summary>
		/// Read from the LimitRank element, and set to 0 when that element is missing or not an
		/// integer.
		/// </summary>
		public int     m_LimitRank;
		public string  m_FileName;
		public string  m_Url;
		/// <summary>
		/// Begin uses m_Pos1 while a gacha limit timer is shown and m_Pos2 otherwise.
		/// </summary>
		public Vector3 m_Pos1;
		public Vector3 m_Pos2;
		/// <summary>
		/// Instance created by LoadIcon under this menu and destroyed in End; while it exists,
		/// LoadIcon does not load it again.
		/// </summary>
		public GameObject m_Obj;
	};
	/// <summary>
	/// Created once in Awake and reused on every visit, so any value the XML does not overwrite
	/// carries over from the last visit.
	/// </summary>
	private HelpIcon m_HelpIcon;
	
	// ------------------------------------------------------------------------
	// public property
	public bool isGetMyPageSuppress { set { MyGetMyPageSuppress = value; } }
	
	// ------------------------------------------------------------------------
	[SerializeField] private LeaderCardImage		m_LeaderCard;
	[SerializeField] private AudioManager			m_AudioManager;
	[SerializeField] private OnClickCallAction 		m_Action;
	[SerializeField] private UnitVoiceAction  		m_VoiceAction;
	[SerializeField] private Transform				m_Emblem;
	/// <summary>
	/// Created by EmblemView in Begin and destroyed in End.
	/// </summary>
	private GameObject								m_EmblemObj;
	/// <summary>
	/// Emblem count taken from the GetMyPage response; EmblemView passes whether it is above zero.
	/// </summary>
	private int										m_NumEmblem;
	
	[SerializeField] private GameObject				MyInfoNewObject;
	/// <summary>
	/// Set in Begin when the present, trophy or friend counts exceed the values shown last time. It
	/// stays set until InfoButton opens the frame, and while it is set Run keeps the new mark
	/// visible.
	/// </summary>
	private bool									MyInfoNewFlg = false;
	[SerializeField] private UISprite				MyInfoButtonSprite;
	[SerializeField] private GameObject				MyInfoFrameObject;
	
	[SerializeField] private GameObject				MyShopButtonObject;
	[SerializeField] private AssetBundleLoadObject	MyShopButtonLoadObject;
	
	/// <summary>
	/// These lookups are filled in Awake and read by string key with the indexer, so a key missing
	/// from the prefab throws.
	/// </summary>
	private Dictionary<string, UISprite> 			m_Sprites;
	private Dictionary<string, UILabel>  			m_Labels;
	private Dictionary<string, AtlasNumber> 		m_AtlasNumbers;
	private Dictionary<string, OnClickCallAction> 	m_Clicks;
	/// <summary>
	/// Set in Begin to the first user limit with limit_id 3 to 6, or null. It decides whether the
	/// timer button shows and where the help icon goes.
	/// </summary>
	private UserLimitData							m_GachaLimit;
	/// <summary>
	/// When non-null, Prev refuses to go back.
	/// </summary>
	private GameObject								m_PopupWindow;
	private bool									m_IsVersionCheck;
	private bool									m_isVoice;
	private GameObject								MyWebViewObject;
	private bool									IsTutorial;
	
	public static TopMenu GetInstance()
	{
		// Gets the singleton through the base class, which is given this prefab path.
		return MenuBaseSingleton<TopMenu>.GetInstance("Prefabs/MyPage/Home/TopMenu");
	}
	
	/// <summary>
	/// Handles button codes; any code not listed is ignored.
	/// </summary>
	public void PressCall_Click(string code)
	{
		switch(code)
		{
		case "ShopSaleButton":
			// TABあり
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// The container is set only when InitGetMyPage found a sale entry matching
			// ShopSaleMode.
			if (dataContainer.MyHomeSaleButtonContainer != null)
				MyPageTransControl.Instance.Trans(dataContainer.MyHomeSaleButtonContainer.TransCode, null);
			break;

		case "PowerRankingButton":
			// TABあり
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			CombatRankingWindow.Open();
			break;
			
		case "InfoButton":	// 拡張メニューのチェック.
			// The button toggles: if the frame is open it closes it, otherwise it opens it and
			// clears the new mark.
			if (MyInfoFrameObject.activeSelf)
			{
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
				MyInfoFrameObject.SetActive(false);
				MyInfoButtonSprite.spriteName = "tx_t_icon_info_btn";
			}
			else
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyInfoFrameObject.SetActive(true);
				MyInfoNewObject.SetActive(false);
				MyInfoNewFlg = false;
				MyInfoButtonSprite.spriteName = "tx_t_icon_info_btn_2";
				// Stores the notice count now shown as seen; Run compares NumNotice with
				// NoticeValue, so after this line the notice mark stays hidden until the count
				// goes up.
				dataContainer.NumNotice = m_AtlasNumbers["NoticeValue"].m_Value;
			}
			break;
			
		case "InfoCloseButton":	// 拡張メニューのキャンセルオブジェクト.
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			MyInfoFrameObject.SetActive(false);
			MyInfoButtonSprite.spriteName = "tx_t_icon_info_btn";
			break;
		}
	}
	
	// Get Init
	private void InitGetMyPage(Action complete)
	{
		// The two banner layouts are requested before the page data.
		XUIManager.getInstance().loadXml("XUI/mypage_sbanner/MypageSbanner.xml");
		XUIManager.getInstance().loadXml("XUI/mypage_lbanner/MypageLbanner.xml");

		// Inside the GetMyPage callback the steps run in order resultC (help list), then resultB
		// (sale button, only when ShopSaleMode is above 0), then resultA (finish and complete). If
		// a request fails to send, the error handler reruns the same step.
		MyPageConnectAPI.GetMyPage.Request(delegate(GetMyPageResponse getMyPageRes)
		{
			// Declaring each delegate as null first lets its own body refer to it, so the error
			// handler can retry it.
			Action resultA = null;
			resultA = delegate()
			{
				// Cm終了
				dataContainer.Cm.finish();
				// エンブレム数
				m_NumEmblem = getMyPageRes.NumEmblem;
				
				if (complete != null) complete();
			};
			Action resultB = null;
			resultB = delegate()
			{
				// ゲーム画面ショップセールボタン情報の取得
				dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml(
				"Home/HomeSaleButton.txt",
				delegate(GetLayoutXmlResponse res)
				{
					WaitIcon.Stop();
					if (res.Rescode == 0)
					{
					
						// Find returns null when no entry's KeyID equals ShopSaleMode, and then
						// Begin leaves the shop button hidden.
						dataContainer.MyHomeSaleButtonContainer = JsonMapper.ToObject<List<HomeSaleButtonContainer>>(res.XmlData).Find(x => x.KeyID == dataContainer.ShopSaleMode);
					}
					else
					{
						// A non-zero result code shows an error, but resultA still runs, so
						// startup continues.
						PopupError.Open();
					}
					resultA();
				},
				PopupError.GetHandler(delegate(){ resultB();})));
			};
			Action resultC = null;
			resultC = delegate()
			{
				// ヘルプ情報の取得
				dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml(
				"Help/HelpPageList.txt",
				delegate(GetLayoutXmlResponse res)
				{
					WaitIcon.Stop();
					if (res.Rescode == 0)
					{
                        // Only the first entry of the list is kept; First throws if the list is
                        // empty.
                        dataContainer.MyHelpPageListContainer = JsonMapper.ToObject<List<HelpPageListContainer>>(res.XmlData).First();
					}
					else
					{
						PopupError.Open();
					}
					// Cleared before the sale lookup, so a button from an earlier visit does not
					// show when ShopSaleMode is 0 or the lookup fails.
					dataContainer.MyHomeSaleButtonContainer = null;
					if (dataContainer.ShopSaleMode > 0){
						resultB();
					}else{
						resultA();
					}
				},
				PopupError.GetHandler(delegate(){ resultC(); })));
			};
			resultC();
		});
	}
	
	// アチーブメントの取得
	private void CheckAchievement()
	{
		dataContainer.Cm.setTask(dataContainer.Con.GetAndroidAchievedList(
		delegate(GetAndroidAchievedListResponse res)
		{
			NativeGameService.GetInstance.UnlockAchievements(res.AchievedList);
			
			m_MenuState = MenuState.StartUp1;
		},
		PopupError.GetHandler(CheckAchievement)));
	}

	private void InitUserCardList(Action complete)
	{
		// The list is requested only when the card or deck list is missing or a reload is flagged;
		// otherwise complete runs at once, in the same call.
		if((dataContainer.UserCardList == null)||(dataContainer.UserDeckList == null)||(dataContainer.IsReloadUserCardList)){
			MyPageConnectAPI.UserCardList.Request(
				delegate(GetUserCardListResponse GetUserCardListRes){
					if(complete != null) complete();
				}
			);
		}else{
			if(complete != null) complete();
		}
	}
	
	// Xml読み込み
	private void LoadXml(Action complete)
	{
		Action get_xml = null;
		get_xml = delegate()
		{
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml(
			"Home/TopMenuHelp.xml",
			delegate(GetLayoutXmlResponse GetLayoutXmlRes)
			{
				if(GetLayoutXmlRes.Rescode == 0)
				{
					DecompressXmlVer_0_1(GetLayoutXmlRes.XmlData);
				}else{
					DefaultAtlasSetting();
				}
				if(complete != null) complete();
			},
			PopupError.GetHandler(get_xml)));
		};
		get_xml();
	}
	
	// ヘルプアイコンのデフォルト設定
	private void DefaultAtlasSetting()
	{
		m_HelpIcon.m_LimitRank = 0;
		m_HelpIcon.m_FileName = string.Empty;
		m_HelpIcon.m_Url = string.Empty;
	}
	
	// XMLデータ分解処理ver0.1
	private void DecompressXmlVer_0_1(string xml_text)
	{
		XmlDocument doc = new XmlDocument();
		// With no resolver, no external resources are fetched while the text is parsed.
		doc.XmlResolver = null;
		doc.LoadXml(xml_text);
		XmlElement root = doc.DocumentElement;
		//--------------------------
		XmlNodeList item_list = root.GetElementsByTagName("HelpIcon");
		foreach (XmlNode item in item_list)
		{
			XmlNode attr = item.Attributes["id"];
			int i;
			// An id that is not an integer counts as 0; for example, id="x" matches m_Navi 0.
			if (int.TryParse(attr.Value, out i) == false)
				i = 0;
			
			if (i != MyPageData.m_Navi)
				continue;
			
			//ヘルプアイコン
			XmlNode limit_rank = item.SelectSingleNode("LimitRank");
			// TryParse already writes 0 on failure; the assignment also covers a missing element.
			if (limit_rank == null ||
				limit_rank.InnerXml == null ||
				!int.TryParse(limit_rank.InnerXml, out m_HelpIcon.m_LimitRank))
				m_HelpIcon.m_LimitRank = 0;
			
			//ファイル名
			XmlNode file_name = item.SelectSingleNode("FileName");
			if (file_name != null)
				m_HelpIcon.m_FileName = file_name.InnerXml;
			
			XmlNode url = item.SelectSingleNode("URL");
			if (url == null ||
				url.InnerXml == null)
				m_HelpIcon.m_Url  = string.Empty;
			else
				m_HelpIcon.m_Url  = url.InnerXml;
			
			// The x and y attributes are read as floats, and a value that is not a number becomes
			// 0; z is always 0.
			XmlNode pos1 = item.SelectSingleNode("Pos1");
			if (pos1 != null)
			{
				XmlNode pos1_x_attr = pos1.Attributes["x"];
				float pos1_x;
				if (float.TryParse(pos1_x_attr.Value, out pos1_x) == false)
					pos1_x = 0.0f;
				
				XmlNode pos1_y_attr = pos1.Attributes["y"];
				float pos1_y;
				if (float.TryParse(pos1_y_attr.Value, out pos1_y) == false)
					pos1_y = 0.0f;
				
				m_HelpIcon.m_Pos1 = new Vector3(pos1_x, pos1_y, 0.0f);
			}

            XmlNode pos2 = item.SelectSingleNode("Pos2");
			if (pos2 != null)
			{
				XmlNode pos2_x_attr = pos2.Attributes["x"];
				float pos2_x;
				if (float.TryParse(pos2_x_attr.Value, out pos2_x) == false)
					pos2_x = 0.0f;
				
				XmlNode pos2_y_attr = pos2.Attributes["y"];
				float pos2_y;
				if (float.TryParse(pos2_y_attr.Value, out pos2_y) == false)
					pos2_y = 0.0f;
				
				m_HelpIcon.m_Pos2 = new Vector3(pos2_x, pos2_y, 0.0f);
			}
			// Stops after the first match, so later duplicates with the same id are ignored.
			break;
		}
	}
	
	// アイコン読み込み
	private void LoadIcon(Action complete)
	{
		// The icon is not loaded when no file name was set, or when it is already instantiated
		// from an earlier visit, which holds until End destroys it.
		if (string.IsNullOrEmpty(m_HelpIcon.m_FileName) ||
			m_HelpIcon.m_Obj != null)
		{
			if (complete != null) complete();
			return;
		}
	
		AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry(m_HelpIcon.m_FileName, delegate(UnityEngine.Object asset)
		{
			m_HelpIcon.m_Obj = (GameObject)Instantiate(asset);
			// Passing false keeps the prefab's local values, so the localPosition set in Begin is
			// relative to this menu.
			m_HelpIcon.m_Obj.transform.SetParent(transform, false);
			if (complete != null) complete();
		});
	}
	
	// エンブレムの取得・生成
	private void EmblemView()
	{
		// The last argument tells UserAward.Load whether the emblem count is above zero.
		m_EmblemObj = MyPage.UserAward.Load(dataContainer.UserBase.user_emblem_id, m_Emblem.transform, MyPage.UserAward.LoadingType.TOP , m_NumEmblem > 0);
		
		m_EmblemObj.name = "EmblemIcon";
	}
	
	// ガチャ開催中
	private bool isLotoLimitView()
	{
		// Same as testing m_GachaLimit for null.
		if (m_GachaLimit == null)
			return false;
		
		return true;
	}
	
	// 経験値ゲージの算出
	private void UpdateExp()
	{
		// The fill is the progress inside the current rank. Example: totals of 100 and 300 with
		// 150 exp give 50/200 = 0.25. This needs rank to be at least 1 and the table to have an
		// entry at index rank.
		int min_exp = dataContainer.UserExpTbl[dataContainer.UserBase.rank - 1].total;
		int max_exp = dataContainer.UserExpTbl[dataContainer.UserBase.rank].total;
		int now_exp = dataContainer.UserBase.exp;
		int a = now_exp - min_exp;
		int b = max_exp - min_exp;
		// A zero-width span would divide by zero, so the bar is shown empty instead.
		if (b < 1)
			m_Sprites["ExpGauge"].fillAmount = 0.0f;
		else
			m_Sprites["ExpGauge"].fillAmount = a / (float)b;
	}
	
	// 回復時間までの残り秒数を求める
	private int _CompleteRestSecond()
	{
		var time = (DateTime.Now - dataContainer.UpdateUserBaseTime);
		// comp_recovery_time is taken as milliseconds left at UpdateUserBaseTime. Example: 90,500
		// ms with 30,000 ms elapsed gives 60.5 s, which is truncated to 60; negative values are
		// clamped to 0.
		double s = dataContainer.UserBase.comp_recovery_time - time.TotalMilliseconds;
		s /= 1000.0;
		if (s < 0.0)
			s = 0.0;
		
		return (int)s;
	}
	
	// HPゲージの算出
	private void UpdateHP()
	{
		float a = dataContainer.UserBase.hp;
		float b = dataContainer.UserBase.max_hp;
		// A max_hp below 1 counts as 1, which keeps the percentage finite.
		if (b < 1.0f)
			b = 1.0f;
		int now = (int)a;
		int max = (int)b;
		
		// now * 100 is an integer product, then divided by b. Example: hp 50, max 200 gives 25, so
		// the bar is 197 * 25 / 100 = 49 px. Above 100, the label turns yellow and the bar uses
		// the max sprite at full width.
		float sc = now * 100 / b;
		if(sc > 100.0f){
			m_Labels["HPLabel"].text = "[FFFF00]" + now.ToString() + "[-] / " + max.ToString();
		}else{
			m_Labels["HPLabel"].text = now.ToString() + " / " + max.ToString();
		}
		if (sc == 0.0f)
		{
			m_Sprites["HPGauge"].gameObject.SetActive(false);
		}
		else
		{
			if(sc > 100.0f){
				// 長さ100%を越えた
				m_Sprites["HPGauge"].gameObject.SetActive(true);
				m_Sprites["HPGauge"].GetComponent<UISprite>().spriteName = "tx_t_gauge_hp_max";
				m_Sprites["HPGauge"].width = HpGaugeBarWidth;
			}else{
				m_Sprites["HPGauge"].GetComponent<UISprite>().spriteName = "tx_t_gauge_hp";
	            m_Sprites["HPGauge"].gameObject.SetActive(true);
				m_Sprites["HPGauge"].width = HpGaugeBarWidth * (int)sc / 100;
			}
		}
		UILabel label = m_Labels["HPTime"];
		if (dataContainer.UserBase.hp >= dataContainer.UserBase.max_hp)
		{
			label.gameObject.SetActive(false);
		}
		else
		{
			label.gameObject.SetActive(true);
			// rev is the seconds per point and sec is the seconds until full plus 1. sec % rev is
			// the time to the next point, with 0 meaning a whole rev. Example: rev 180 and 400 s
			// left give 401 % 180 = 41, shown as "41秒"; 539 s left gives 0, which becomes 180 and
			// shows "3分".
			int rev  = dataContainer.UserBase.recovery_time / 1000;			// 回復にかかる秒数
			int sec  = _CompleteRestSecond() + 1;	                        // 完了までの残り秒数
			int comp = 0;													// 今回復にかかっている秒数
			// When rev is 0, comp stays 0 and the label ends up empty.
			if (rev != 0)
				comp = sec % rev;
			if (comp == 0)
				comp = rev;
			int comp_min = comp / 60;
			comp -= comp_min * 60;
			string comp_str = string.Empty;
			if (comp_min > 0)
				comp_str += comp_min.ToString() + "分";
			if (comp > 0)
				comp_str += comp.ToString() + "秒";
			label.text = comp_str;
		}
	}
	
	private void UpdateAp()
	{
		int ap = dataContainer.UserBase.ap;
		int max_ap = dataContainer.UserBase.max_ap;
		if (max_ap < 1)
			max_ap = 1;
		m_Labels["APLabel"].text = ap.ToString() + " / " + max_ap.ToString();
		
		// Integer percentage. Example: ap 30 of 120 gives 25, so the bar is 49 px; 0 hides the
		// bar.
		int sc = ap * 100 / max_ap;
		if (sc == 0)
		{
			m_Sprites["APGauge"].gameObject.SetActive(false);
		}
		else
		{
			m_Sprites["APGauge"].gameObject.SetActive(true);
			m_Sprites["APGauge"].width = ApGaugeBarWidth * sc / 100;
		}
	}
	
	/// <summary>
	/// Coroutine that rewrites the remaining-time label every frame until IsLimitOver, leaving the
	/// last text in place. It exits early when the label or button is missing, and Terminate's
	/// StopAllCoroutines ends it.
	/// </summary>
	private IEnumerator UpdateGachaLimit()
	{
		UILabel  label;
		if (!m_Labels.TryGetValue("LotoTimerValue", out label))
			yield break;
		OnClickCallAction click;
		if (!m_Clicks.TryGetValue("LotoTimerButton", out click))
			yield break;
		
		if (m_GachaLimit == null)
		{
			click.gameObject.SetActive(false);
			yield break;
		}
		click.gameObject.SetActive(true);
		
		var user_limit = m_GachaLimit;

		while (true)
		{
			var limit = user_limit.GetElapsedTime();
			string limit_text = string.Empty;
			
			// At one day or more it shows days and hours, for example "1日3時間". Under a day it
			// shows hours when above zero and then minutes, for example "2時間0分".
			if (limit.Days > 0)
			{
				limit_text += limit.Days.ToString() + "日";
				limit_text += limit.Hours.ToString() + "時間";
			}
			else
			{
				if (limit.Hours > 0)
					limit_text += limit.Hours.ToString() + "時間";
				if (limit.Minutes > 0)
					limit_text += limit.Minutes.ToString() + "分";
				else
					limit_text += "0分";
			}
			label.text = limit_text;
			
			if (user_limit.IsLimitOver())
				yield break;
			yield return null;
		}
	}

	// ニュース画面
	private void OpenNewsWindow(bool is_startup)
	{
		// In the startup case it shows a loading icon and loads the news-update layout. If news
		// was updated, it opens the news with a callback; otherwise, or if the load fails, it goes
		// straight to StartUp2. The other case just opens the news.
		TopNews.is_startup = is_startup;
		if (is_startup)
		{
			// 演出開始
			LoadingIcon.Instance.ON(new LoadingIcon.ONState().SetParent(gameObject));
			
			Action setMenuState = ()=>{
				// The loading icon is hidden only while the singleton's object exists and is
				// active.
				if (GetInstance().gameObject != null && GetInstance().gameObject.activeSelf)
					LoadingIcon.Instance.OFF(new LoadingIcon.OFFState().SetParent(GetInstance().gameObject));
				
				GetInstance().setMenuState(MenuState.StartUp2);
			};
			
			Action onSucceedUpdatedNews = ()=>{
				if (GetInstance().gameObject != null && GetInstance().gameObject.activeSelf)
					LoadingIcon.Instance.OFF(new LoadingIcon.OFFState().SetParent(GetInstance().gameObject));
				
				if(TopNews.isUpdatedNews())
					TopNews.init(setMenuState);
				else
					setMenuState();
			};
			
			// XML読み込み.
			XUIManager.getInstance().loadXmlEx("XUI/top_news/TopNewsUpdate.xml", onSucceedUpdatedNews, setMenuState);
		}
		else
		{
			TopNews.init();
		}
	}
	
	// ヘルプ画面へ遷移
	private void OpenHelpWindow(string base_url, string page, string title)
	{
		// If the current transition code has its own help page, that popup opens with the code
		// plus the page. Otherwise a web view opens InfoURL plus base_url with a page parameter.
		if (HelpPagePopup.isHelpPage(MyPageTransControl.Instance.GetNowCode))
		{
			HelpPagePopup window = HelpPagePopup.Instance.GetComponent<HelpPagePopup>();
			window.Open(HelpPagePopup.GetHelpPageFile(MyPageTransControl.Instance.GetNowCode),
				MyPageTransControl.Instance.GetNowCode + page);
		}
		else
		{
			WebViewPopup window = Global.CreateWebViewObject().GetComponent<WebViewPopup>();
			window.Opening(new WebViewPopup.InitialState()
			               .Set(title, dataContainer.InfoURL + base_url, ()=>{})
			               .SetURLParameter(string.Format("&page={0}", page))
			               .SetReceiver((link)=>{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				// A link tapped in the page is passed to MainMenu, and the web view closes only
				// when ChangeMenu accepts the link.
				if (MainMenu.GetInstance().ChangeMenu(link, Manager))
					window.Close();
			})
			               .SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.9f), 60, 0))
			               .SetFullModeAction(new WebViewPopup.InitialState.FullModeAction(()=>{
				// In full mode the main root is hidden while the web view is open and shown again
				// when it closes.
				Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false);
			},()=>{
				Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true);
			})));
		}
	}
	
	private void OpenPanelMission()
	{
		// Update does nothing in PanelMission, so startup stops here unless StartUp2 sets a later
		// state afterward.
		m_MenuState = MenuState.PanelMission;
		Debug.Log("PanelMission is firstTime.");
		MyPageTransControl.Instance.Trans("PanelMissionsMenu", null);
	}
	
	// ---------------------------------------
	public override void Initialize()
	{
		// Order: hide the shop button, remove two named scene objects, send any stored device id,
		// link the notice icon for TopNews, reset the state, then start the load chain unless it
		// is suppressed.
		Global.SetActiveCompletion(MyShopButtonObject, false);
		
		// Both objects must exist and be active before either one is destroyed.
		if (GameObject.Find("NCMBManager") != null && GameObject.Find("NCMBManager").activeSelf &&GameObject.Find("NCMBSettings") != null && GameObject.Find("NCMBSettings").activeSelf)
		{
			Destroy (GameObject.Find("NCMBManager"));
			Destroy (GameObject.Find("NCMBSettings"));
		}
		
		// The stored id is sent, and the key is deleted only after success, so a failed send is
		// retried by the error handler and again on the next visit.
		if (PlayerPrefs.HasKey ("ncmb_objectId"))
		{
			int deviceType = 0;//Android
			string objectId = PlayerPrefs.GetString("ncmb_objectId");
			
			Action save_pushId = null;
			save_pushId = delegate()
			{
				dataContainer.Cm.setTask(dataContainer.Con.SetDeviceToken(
				deviceType,
				string.Empty,
				objectId,
				delegate(SetDeviceTokenResponse getResponse)
				{
					Debug.Log("NCMB SetDeviceToken Complete.\n");
					dataContainer.Cm.finish();
					PlayerPrefs.DeleteKey("ncmb_objectId");
				},
				PopupError.GetHandler(save_pushId),
				delegate()
				{},
				WaitIcon.Progress
				));
			};
			save_pushId ();
		}
		
		TopNews.noticeObject = m_Clicks["Icon_Notice"].gameObject;
		
		m_MenuState = MenuState.Non;
		WaitIcon.Go(0.8f);

		// The suppress flag affects only one Initialize, because it is reset below; that call
		// keeps the page data already loaded.
		if (!MyGetMyPageSuppress)
		{
			// ケース.MyPage情報取得
			m_isLoadMyPageData = false;
			InitGetMyPage(delegate(){
				
				// ヘルプ情報の取得.
				LoadXml(delegate(){
					LoadIcon(delegate() {
						m_isLoadMyPageData = true;
					});
				});
			});
		}
		else
		{
			m_isLoadMyPageData = true;
		}
		MyGetMyPageSuppress = false;
		// Reset so that achievements are checked once per Initialize.
		MyAchievementCheck = false;
	}

	//　アニメーション中はfalse
	public override bool IsInitializeEnd()
	{
		// True once the load chain has finished or was skipped.
		if (!m_isLoadMyPageData)
			return false;
		return true;
	}

	public override void Begin()
	{
		// Begin fills everything from dataContainer, so it must run after Initialize's data has
		// arrived.
		gameObject.SetActive(true);	

		XUIUtil.loadXml("XUI/top_news/TopNewsCount.xml");
		
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Home);
		
		BackGroundManager.SetBG(0);
		
		m_MenuState = MenuState.StartUp1;
		// The panel missions' guide runs while its step is kept (from the tutorial's end to the guide's own).
		IsTutorial = Global.Get_PanelMissionTutorialIsFirst();
		
		// ガチャ制限
		if (dataContainer.UserLimitList != null)
			m_GachaLimit = dataContainer.UserLimitList.Find(x=>(x.userLimit.limit_id == 3 || x.userLimit.limit_id == 4 || x.userLimit.limit_id == 5 || x.userLimit.limit_id == 6));
		else
			m_GachaLimit = null;
		
		// ロード終了
		WaitIcon.Stop();
		
		// リーダーカード
		int card_id = dataContainer.UserBase.leader_card_id;
		m_LeaderCard.Reload(Global.GetMImageUrl(card_id, dataContainer.UserBase.upgrade_level)); 
		MiddleCard.attachEffect(card_id, dataContainer.UserBase.upgrade_level);
		
		// ------------------------------------------------------------------------
		m_OldTime = Time.time;
		// Starting m_Delta at 5 makes the first automatic voice come after about 5 more idle
		// seconds.
		m_Delta = 5f;
		m_VoiceAction.Reset();
		m_isVoice = false;
		m_VoiceID = -1;
		// Tapping the leader plays a voice only when unit voices exist, no leader voice is playing
		// and the notice voice is not playing.
		m_Action.m_Action = ()=>{
			if (!m_isUnitVoice)	return;
			
			if (m_VoiceID == -1 || !m_AudioManager.IsPlayVoice(m_VoiceID))
			{
				bool isPlay = false;
				if (MyPageData.m_Navi != 0)
				{
					if(NaviChrAudio.isPlayVOICE(MyPageData.m_Navi,m_CheckID))
						isPlay = true;
				}
				else if (CommonAudio.isPlayVOICE(m_CheckID))
					isPlay = true;
		
				if(!isPlay)
				{
					// The last index played is left out, so the same clip never plays twice in a
					// row. Example: 5 clips with last index 2 leaves candidates 0, 1, 3 and 4.
					List<int> rand = new List<int>();
					for(int i = 0;i < m_AudioManager.mVoiceClip.Length;i++)
					{
						if (m_VoiceIndex == i) continue;
						rand.Add(i);
					}
					
					m_VoiceIndex = rand[UnityEngine.Random.Range(0,rand.Count)];
					
					// 同じ音声再生を抑制
					if (m_AudioManager.mVoiceClip[m_VoiceIndex] != null)
					{
						// Resetting m_Delta restarts the idle count for the automatic voice.
						m_Delta = 0.0f;
						m_AudioManager.SetVoiceVolume(MyPageData.m_VoiceVolume);
						m_VoiceID = m_AudioManager.PlayVoice(m_VoiceIndex);
						m_VoiceAction.SetJump();
					}
				}
			}
		};

		UpdateExp();
		UpdateHP();
		UpdateAp();
		StartCoroutine(UpdateGachaLimit());
		
		Debug.Log("m limit rank " + m_HelpIcon.m_LimitRank);
		Debug.Log("userbase rank " + dataContainer.UserBase.rank);
		Debug.Log("m help icon " + m_HelpIcon);
		//ヘルプアイコン　分かりづらいところ用
		if (dataContainer.UserBase.comp_mission_group_ids.Length < 2 &&
			m_HelpIcon != null && 
			m_HelpIcon.m_Obj != null)
		{
			m_HelpIcon.m_Obj.SetActive(true);
			
			OnClickCallAction action = m_HelpIcon.m_Obj.GetComponent<OnClickCallAction>();
			if (action != null)
			{
				action.m_Action  = ()=>{
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
					// A URL containing "/" opens as a web help page; any other value is used as a
					// transition code.
					if (m_HelpIcon.m_Url.IndexOf("/") >= 0)
						OpenHelpWindow(m_HelpIcon.m_Url, "0", "初心者ヘルプ");
					else
						MyPageTransControl.Instance.Trans(m_HelpIcon.m_Url, null);
				};
			}
			
			if(m_GachaLimit != null)
				m_HelpIcon.m_Obj.transform.localPosition = m_HelpIcon.m_Pos1;
			else
				m_HelpIcon.m_Obj.transform.localPosition = m_HelpIcon.m_Pos2;
		}
		else
		{
			if (m_HelpIcon != null && m_HelpIcon.m_Obj != null)
				m_HelpIcon.m_Obj.SetActive(false);
		}
		
		// ユーザー名.
		m_Labels["UserName"].text = dataContainer.Username;

		//クラン所属.
		if (dataContainer.UserBase.clan_name != null &&
			dataContainer.UserBase.clan_name != string.Empty)
		{
			m_Labels["Clan"].text = dataContainer.UserBase.clan_name;
		}
		else
		{
			m_Labels["Clan"].text = "未所属";
		}
		
		// Each badge is hidden at zero. The flag is set when a count exceeds the value still shown
		// from the last visit; for example, a PresentValue of 2 with NumPresent 3 sets it.
		if (dataContainer.NumPresent < 1)
		{
			m_Sprites["PresentNumFrame"].gameObject.SetActive(false);
		}
		else
		{
			m_Sprites["PresentNumFrame"].gameObject.SetActive(true);
			if (m_AtlasNumbers["PresentValue"].m_Value < dataContainer.NumPresent)
				MyInfoNewFlg = true;
			
			m_AtlasNumbers["PresentValue"].m_Value = dataContainer.NumPresent;
		}
		
		if (dataContainer.NumTrophy < 1)
		{
			m_Sprites["TrophyNumFrame"].gameObject.SetActive(false);
		}
		else
		{
			m_Sprites["TrophyNumFrame"].gameObject.SetActive(true);
			if (m_AtlasNumbers["TrophyValue"].m_Value < dataContainer.NumTrophy)
				MyInfoNewFlg = true;
			
			m_AtlasNumbers["TrophyValue"].m_Value = dataContainer.NumTrophy;
		}
		
		if (dataContainer.NumFriendRequest < 1)
		{
			m_Sprites["FriendNumFrame"].gameObject.SetActive(false);
		}
		else
		{
			m_Sprites["FriendNumFrame"].gameObject.SetActive(true);
			if (m_AtlasNumbers["FriendValue"].m_Value < dataContainer.NumFriendRequest)
				MyInfoNewFlg = true;
			
			m_AtlasNumbers["FriendValue"].m_Value = dataContainer.NumFriendRequest;
		}
		
		
		if (!MyInfoNewFlg)
		{
			// With nothing new, the notice voice is marked as played and IsBeginEnd is allowed at
			// once.
			m_Sprites["NoticeNumFrame"].gameObject.SetActive(false);
			dataContainer.PlayedNavVoice4news = true;
			m_isNaviVoiceLoad = true;
		}
		else
		{
			// TopMenuでのNavVoiceフラグが侵入時に前回から30分以上経っているとfalseに戻します（お知らせ欄あり時のみ）
			double unixtimeCS = (DateTime.UtcNow.ToUniversalTime()-new DateTime(1970, 1,1,0,0,0, DateTimeKind.Utc)).TotalSeconds;
			long unixtimeCSInt = (long)unixtimeCS;
			
			if(dataContainer.PlayedNewsNavVoice_date > 0){
				// 初回の読み込み時にお知らせ欄ありかつ30分以上たっていたらif内に入ってお知らせ気付き音声を再生
				long passed = unixtimeCSInt - dataContainer.PlayedNewsNavVoice_date;
				if(passed > 1800){
					dataContainer.PlayedNavVoice4news = false;
					dataContainer.PlayedNewsNavVoice_date = unixtimeCSInt;
				}
				
			}else{
				// ステータスが初期値の時にここ（お知らせ欄あり状態）に侵入してきたらその時間を格納
				dataContainer.PlayedNewsNavVoice_date = unixtimeCSInt;
			}
			
			if (MyPageData.m_Navi != 0)
			{
				// IsBeginEnd waits until this navigator voice has loaded.
				NaviChrAudio.LoadVoice(4,MyPageData.m_Navi,CommonAudio.VOICE.INFO, () => {
					m_isNaviVoiceLoad = true;
				});
			}
			else
				m_isNaviVoiceLoad = true;
		}
		
		m_AtlasNumbers["Rank"].m_Value = dataContainer.UserBase.rank;
		
		MenuStatusBar.GetInstance().SetMoneyJuelBar_Shop(()=>{ MyPageTransControl.Instance.Trans("ShopMenu", null);});
		
		EmblemView();
		
		MyInfoNewObject.SetActive(false);
		MyInfoFrameObject.SetActive(false);
		MyInfoButtonSprite.spriteName = "tx_t_icon_info_btn";
		
		dataContainer.m_VoiceScene = GameConst.TOP_MENU;
		
		// The previous card effect is removed; AttachEffect creates a new one during StartUp1.
		if (m_EffectObject != null)
		{
			Destroy (m_EffectObject);
		}
		
		// Clearing the slots means GetHomeUnitVoice must refill them for the current leader; until
		// then the null slots play nothing.
		for(int i = 0;i < m_AudioManager.mVoiceClip.Length;i++)
		{
			m_AudioManager.mVoiceClip[i] = null;
		}
		
		if (dataContainer.MyHomeSaleButtonContainer != null)
		{
			Global.SetActiveCompletion(MyShopButtonObject, true);
			MyShopButtonObject.transform.localPosition = new Vector3(dataContainer.MyHomeSaleButtonContainer.PosX,dataContainer.MyHomeSaleButtonContainer.PosY, 0);
			MyShopButtonLoadObject.Load(dataContainer.MyHomeSaleButtonContainer.ButtonPath);
		}

		// A last page of guild chat sends the user straight back to it, and the marker is cleared
		// so this happens once.
		if(MyPageData.m_LastPage == MyPageData.LastPage.GuildChat)
		{
			MyPageTransControl.Instance.Trans("GuildChatMenu", null);
			
			dataContainer.IsSparring = false;
			MyPageData.m_LastPage = MyPageData.LastPage.Non;
		}
	}
	
	// ------------------------------------------------------------------------
	private int m_AssetBundleID;
	private AssetBundleObjects m_UnitVoiceObject = null;
	private bool m_isNaviVoiceLoad = false;
	private void LoadVoice(string path)
	{
		// Starts the load and keeps its handle in the shared m_UnitVoiceObject, which GetUnitVoice
		// polls.
		m_AssetBundleID = Global.assetBundleManager.Load(path);
		m_UnitVoiceObject = Global.assetBundleManager.Get(m_AssetBundleID);
	}

	private int m_VoiceID = -1;
	private int m_CheckID = -1;
	private int m_VoiceIndex;
	private bool m_isUnitVoice = false;
	private bool m_isLoadVoice = false;
	/// <summary>
	/// Waits until the bundle is done or has failed, then puts the first object's AudioSource clip
	/// into slot clip_id. complete is always called.
	/// </summary>
	private IEnumerator GetUnitVoice(string path, int clip_id, Action complete)
	{
		LoadVoice(path);
		while (!m_UnitVoiceObject.isDone)
		{
			if (m_UnitVoiceObject.isError)
				break;
			yield return null;
		}
		if (m_UnitVoiceObject.Object[0] != null)
		{
			// ボイスを生成
			GameObject voice = (GameObject)m_UnitVoiceObject.Object[0].asset;
			m_AudioManager.mVoiceClip[clip_id] = voice.GetComponent<AudioSource>().clip;
			m_AssetBundleID = -1;
		}
		m_UnitVoiceObject = null;
		if (complete != null) complete();
	}
	public override bool IsBeginEnd()
	{
		// True once the navigator voice has loaded, or at once when none was needed.
		return m_isNaviVoiceLoad;
	}
	
	public override void Terminate()
	{
		// Stops the gacha timer and any voice loads still running in the chain.
		StopAllCoroutines();
	}
	
	public override bool IsTerminateEnd()
	{
		return true;
	}
	
	public override void End()
	{
		Destroy(m_EmblemObj);
		
		// The file name is cleared so LoadIcon loads again only if the next XML supplies one.
		m_HelpIcon.m_FileName = null;
		Destroy(m_HelpIcon.m_Obj);
		
		if (MyPageData.m_Navi == 0)
		{
			// The notice voice is stopped through whichever player started it, depending on
			// whether a navigator is set.
			if(m_CheckID != -1 && CommonAudio.isPlayVOICE(m_CheckID))
			{
				CommonAudio.StopVOICE(m_CheckID);
				m_CheckID = -1;
			}
		}
		else
		{
			if(m_CheckID != -1 && NaviChrAudio.isPlayVOICE(MyPageData.m_Navi,m_CheckID))
			{
				NaviChrAudio.StopVOICE(MyPageData.m_Navi);
				m_CheckID = -1;
			}
		}
		
		gameObject.SetActive(false);	
	}
	
	// ------------------------------------------------------------------------
	public override bool Prev()
	{
		// XUInews表示中は戻れないように処理修正.
		if (TopNews.isActive)
			return true;
		
		// Any open popup, the popup-window field, or any state other than Run makes Prev return
		// false without going back; while news is active it returns true at once.
		if (PopupBase.PopupBaseTotal() > 0)
			return false;
		
		if (m_PopupWindow != null)
		{
			return false;
		}
		
		if (m_MenuState != TopMenu.MenuState.Run)
			return false;

		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		MyPageTransControl.Instance.Back();
		return true;
	}
	
	// ------------------------------------------------------------------------
	// EventEffectオブジェクト
	private GameObject  	m_EffectObject = null;
	private float 			m_OldTime = 0.0f;
	private float 			m_Delta = 0.0f;
	
	/// <summary>
	/// Reference UI scale. The ratio of lossyScale.x to this scales the effect's children; for
	/// example, 0.00625 gives 2.
	/// </summary>
	private readonly float DEFAULT_UI_SCALE = 0.003125f;
	private void AttachEffect(long _id,int _upgrade)
	{
		// Only cards in the user list with rarity 6 or above get an effect, and only when the
		// unit-effect setting is on.
		if(_id <= 0)	return;
		
		UserDetailCardContainer container = dataContainer.getUserCardContainerCardId(_id);
		if(container == null)	return;
		int rarity = container.rarity;
		// ５＊以上
		if(rarity < 6)	return; 
		if (MyPageData.m_UnitEffect)
		{
			// Example: id 12 with an upgrade gives "CardImage/MCardEffect/CardEffect_M_0012_1".
			string key = "CardImage/MCardEffect/CardEffect_M_" + _id.ToString("0000") + (_upgrade > 0 ? "_1" : string.Empty);

			// 生成部分の処理
			Action<GameObject> init_gameobject = (GameObject obj) => {
				m_EffectObject = obj;
				
				Vector3 pos = obj.transform.localPosition;
				// The prefab's local position is kept across the reparent under the leader card,
				// and its scale is reset to one.
				m_EffectObject.transform.parent = m_LeaderCard.transform;
				m_EffectObject.transform.localScale = Vector3.one;
				m_EffectObject.transform.localPosition = pos;
				
				float scale_multi = this.transform.lossyScale.x / DEFAULT_UI_SCALE;
				for(int index = 0; index < m_EffectObject.transform.childCount; ++index){
					m_EffectObject.transform.GetChild(index).transform.localScale = new Vector3(scale_multi, scale_multi, scale_multi);
				}

			};

			AssetBundleObjects objects = null;
			AssetBundleLoadAuto auto = AssetBundleLoadAuto.GetInstance();
			//　リソース取得時の処理
			Action<UnityEngine.Object> success_event = (UnityEngine.Object asset) => {
				// Unity's null check on a destroyed object makes a late callback do nothing after
				// the menu is gone.
				if (this != null && gameObject != null)
				{
					GameObject obj = (GameObject)Instantiate(asset);
					obj.name = obj.name.Replace("(Clone)", string.Empty);
					init_gameobject(obj);
					objects = null;
				}
			};
			//　リソース取得失敗時の処理
			Action failed_event = () => {
				if (this != null && gameObject != null)
				{
					WaitIcon.Stop();
				}
			};
			objects = auto.LoadStart(key,success_event, failed_event);

		}
	}
	
	// ユニットボイス取得
	private void GetHomeUnitVoice(int card_id)
	{
		UserDetailCardContainer container = dataContainer.getUserCardContainerCardId(card_id);
		// A leader card that is not in the user list turns the tap and unit voices off.
		if(container == null)
		{
			m_isUnitVoice = false;
			return ;
		}
		m_isUnitVoice = true;
		// ５つボイスを用意
		StartCoroutine(GetUnitVoice("Sound/home/home_vo_" + card_id.ToString("0000") + "_0", 0,
		() =>
		{
			StartCoroutine(GetUnitVoice("Sound/home/home_vo_" + card_id.ToString("0000") + "_1", 1,
			() =>
			{
				StartCoroutine(GetUnitVoice("Sound/home/home_vo_" + card_id.ToString("0000") + "_2", 2,
				() =>
				{
					StartCoroutine(GetUnitVoice("Sound/home/home_vo_" + card_id.ToString("0000") + "_3", 3,
					() =>
					{
						StartCoroutine(GetUnitVoice("Sound/home/home_vo_" + card_id.ToString("0000") + "_4", 4,
						() =>
						{
						}));
					}));
				}));
			}));
		}));
	}
	
	// ------------------------------------------------------------------------
	// State : xxx
	protected override void Awake()
	{
		base.Awake();
		// Component lookups and button actions are set once here, and the object stays hidden
		// until Begin.
		m_MenuState = MenuState.Non;
		
		// 再利用するので取得しておく・・・
		m_Labels    = MyPageUtility.ListupComponent<UILabel>(gameObject);
		m_Sprites   = MyPageUtility.ListupComponent<UISprite>(gameObject);
		m_AtlasNumbers = MyPageUtility.ListupComponent<AtlasNumber>(gameObject);
		
		m_HelpIcon = new HelpIcon();
		
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject);
		m_Clicks["Icon_Friend"].m_Action = ()=>{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("PostMenu", null);
		};
		m_Clicks["Icon_Present"].m_Action = ()=>{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("PresentMenu", null);
		};
		m_Clicks["Icon_Trophy"].m_Action = ()=>{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("TrophyMenu", null);
		};
		m_Clicks["Icon_Notice"].m_Action = ()=>{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			OpenNewsWindow(false);
		};
		m_Clicks["PartyButton"].m_Action = ()=>{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("PartyFormationMenu", null);
		};
		m_Clicks["LotoTimerButton"].m_Action = ()=>{
			// The limited gacha opens only while the limit is still running; otherwise only the
			// cancel sound plays.
			if (m_GachaLimit != null && !m_GachaLimit.IsLimitOver())
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyPageTransControl.Instance.Trans("LimitLotoMenu", null);
			}
			else
			{
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			}
		};
		m_Clicks["EmblemButton"].m_Action = ()=>{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("UserEmblemMenuID",dataContainer.UserBase.user_id);
		};
		
		gameObject.SetActive(false);
	}

	// ------------------------------------------------------------------------
	public void setMenuState(MenuState stat)
	{
		// Lets outside callbacks, such as the news window, move the startup state on.
		m_MenuState = stat;
	}
	
	private void Update()
	{
		switch(m_MenuState)
		{
		case MenuState.Non:
			break;
		case MenuState.StartUp1:
			// StartUp1 waits for the manager to begin and for the page data. It then picks, in
			// order: login bonus, the one-time achievement check, then the card list chain.
			if (!Manager.isBegan)
			{
				return;
			}

			if (!m_isLoadMyPageData)
				return;
			
			// ログインボーナスを演出する時間ださせたくないのでチェック。
			if((dataContainer.FirstLoginData != null && dataContainer.FirstLoginData.is_first_login == 1) ||
			   Global.Get_TutorialBreak())
			{
				m_MenuState = MenuState.LoginBonus;
				
				if(dataContainer.FirstLoginData != null)
					dataContainer.FirstLoginData.is_first_login = 0;
				
				MyPageTransControl.Instance.Trans("LoginBonusMenu",null);
				
				Global.SetGVGInfoNotification();
			}
			else if(!MyAchievementCheck)
			{
				// Only with GameService 1 does it wait in Achievement; otherwise it stays in
				// StartUp1 and takes the card list branch next frame.
				if (dataContainer.GameService == 1)
				{
					// アチーブメントの取得
					m_MenuState = MenuState.Achievement;
					CheckAchievement();
				}
				
				MyAchievementCheck = true;
			}
			else
			{
				// StartUp1_Wait keeps the next frames from starting this async chain again.
				m_MenuState = MenuState.StartUp1_Wait;
				// 支援カード設定処理を先にしておく
				InitUserCardList(delegate(){
					// The order is native settings, then battle parameters, then StartUp2; the
					// effect and voice loads start alongside.
					Action act = ()=>{
						GetBattleParamData(()=>{
							m_MenuState = MenuState.StartUp2;
						});
					};
					NativeSettingsObject.GetNativeSettingsObject(act);
					AttachEffect(dataContainer.UserBase.leader_card_id, dataContainer.UserBase.upgrade_level);
					GetHomeUnitVoice(dataContainer.UserBase.leader_card_id);
				});
				
			}
			break;
		case MenuState.StartUp1_Wait:	// 暫定処理
			break;
		case MenuState.StartUp2:
			WaitIcon.Stop();
			if (IsTutorial || dataContainer.UserBase.is_update_mission == 1)
			{
				GoTutorial();
				// The panel mission opens for a mission update outside the tutorial, or when the
				// tutorial is at step 2 or lower.
				if (Global.Get_PanelMissionTutorialStep() <= 2 || !IsTutorial)
				{
					OpenPanelMission();
				}
				if (IsTutorial && Global.Get_PanelMissionTutorialStep() <= 5)
				{
					// フェードインをしていないならフェードインしてから任務へ
					if (FadeManager.Instance.isActive && !FadeManager.Instance.isFade)
					{
						// After the fade starts, the state stays as set above and this is checked
						// again on later frames.
						FadeManager.Instance.FadeIn(0.4f);
					}
					else
					{
						m_MenuState = MenuState.Run;
					}
				}
			}
			else
			{
				if (FadeManager.Instance.isActive && !FadeManager.Instance.isFade)
				{
					FadeManager.Instance.FadeIn(0.4f);
				}
				else if (MyPageData.m_LoginAfterNews)
				{
					MyPageData.m_LoginAfterNews = false;
					m_MenuState = MenuState.NewsWindow;
					OpenNewsWindow(true);
				}
				else if (dataContainer.SupportCount > 0 && dataContainer.SupportFp > 0)//支援演出
				{
					// The support popup shows only on the home code. Pressing OK goes back to
					// StartUp2 so the remaining checks run, and the zeroed counts keep it from
					// showing again.
					if(MyPageTransControl.Instance.GetNowCode == "HomeTopMenu")
					{
						m_MenuState = MenuState.Support;
						string message = string.Empty;
						if (dataContainer.SupportCount < 1)
						{
							message = "[000000]特にありません。";
						}
						else if (dataContainer.SupportCount == 1)
						{
							message = "[ff0000]" + dataContainer.BestSupportUserName + "[000000]さんから"+
							"\nパートナーのお礼が届いています。"+
							"\n\n付与FP：[ff0000]" + dataContainer.SupportFp;
						}
						else
						{
							message = "[ff0000]" + dataContainer.BestSupportUserName + "[000000]さん達" + 
							"[ff0000]" + dataContainer.SupportCount + "[000000]人から"+
							"\nパートナーのお礼が届いています。"+
							"\n\n合計付与FP：[ff0000]" + dataContainer.SupportFp;
						}
						
						new PopupMessage.Builder()
							.setTitle("パートナーのお礼")
							.setText(message)
							.addButton(PopupButton.typeOk, x=>
							{
								x.close();
								m_MenuState = MenuState.StartUp2;
							})
							.open();
						
						dataContainer.SupportCount = 0;
						dataContainer.SupportFp = 0;
					}
					else
						m_MenuState = MenuState.Run;
				}
				else
					m_MenuState = MenuState.Run;
			}
			break;
		case MenuState.Run:
			// 初回演出は画面遷移させてはならぬっ！
			if (Global.Get_PanelMissionTutorialIsFirst())
			{
				MyPageTutorialManager.Forward(MyPageTutorialManager.Type.Mission);
				break;
			}
			
			if (dataContainer.NewTrophy > 0)
			{
				dataContainer.NewTrophy = 0;
				MenuFrame.ShowNewTrophy();
			}
			// 冒険中もHP回復させる
			if (MainMenu.GetInstance().isHPUpdate)
				UpdateHP();
			
			// お知らせ確認用音声の再生
			if (!dataContainer.PlayedNavVoice4news)
			if (m_VoiceID == -1 || !m_AudioManager.IsPlayVoice(m_VoiceID))
			{
				if (MyPageData.m_Navi != 0)
				{
					if(m_CheckID == -1 || !NaviChrAudio.isPlayVOICE(MyPageData.m_Navi,m_CheckID))
					{
						m_CheckID = NaviChrAudio.PlayVOICE(MyPageData.m_Navi,CommonAudio.VOICE.INFO);
						dataContainer.PlayedNavVoice4news = true;
					}
				}
				else
				{
					if(m_CheckID == -1 || !CommonAudio.isPlayVOICE(m_CheckID))
					{
						m_CheckID = CommonAudio.PlayVOICE(CommonAudio.VOICE.INFO);
						dataContainer.PlayedNavVoice4news = true;
					}
				}
			}
				

			VoiceUpdate();
			
			if (MyInfoNewFlg)
			{
				Global.SetActiveCompletion(MyInfoNewObject, true);
			}
			else
			{
				// A notice count above what was seen shows the mark; a lower one hides it and
				// updates the seen value.
				if (dataContainer.NumNotice < m_AtlasNumbers["NoticeValue"].m_Value)
				{
					Global.SetActiveCompletion(MyInfoNewObject, true);
				}
				else if (dataContainer.NumNotice > m_AtlasNumbers["NoticeValue"].m_Value)
				{
					Global.SetActiveCompletion(MyInfoNewObject, false);
					dataContainer.NumNotice = m_AtlasNumbers["NoticeValue"].m_Value;
				}
				else
				{
					Global.SetActiveCompletion(MyInfoNewObject, false);
				}
			}
			break;
		case MenuState.LoginBonus:		// ログインボーナス操作中
			break;
		case MenuState.Achievement:		// アチーブメントを取得中
			break;
		case MenuState.NewsWindow:		// ニュース画面
			break;
		
		case MenuState.PanelMission:
			break;
		
		case MenuState.Support:
			break;
		}
	}
	
	/// <summary>
	/// This voice logic has three branches. When idle long enough, it picks and plays a clip. While
	/// idle, it adds up time, but not while the notice voice plays. Once flagged, it resets when
	/// the voice is reported playing.
	/// </summary>
	private void VoiceUpdate()
	{
		//10秒経過でボイス再生
		if (AUTO_VOICE_PLAY_TIME <= m_Delta && !m_isVoice && dataContainer.PlayedNavVoice4news && !dataContainer.m_isChat && !dataContainer.m_isWeb)
		{
			List<int> rand = new List<int>();
			for(int i = 0;i < m_AudioManager.mVoiceClip.Length;i++)
			{
				if (m_VoiceIndex == i) continue;
				rand.Add(i);
			}
			
			m_VoiceIndex = rand[UnityEngine.Random.Range(0,rand.Count)];
			if (m_AudioManager.mVoiceClip[m_VoiceIndex] != null)
			{
				bool isPlay = false;
				
				if (MyPageData.m_Navi != 0)
				{
					if(NaviChrAudio.isPlayVOICE(MyPageData.m_Navi,m_CheckID))
						isPlay = true;
				}
				else if (CommonAudio.isPlayVOICE(m_CheckID))
					isPlay = true;
					
				if(!isPlay){
					// m_isVoice is set even when no voice is started here; the last branch then
					// clears it once the player reports the voice playing.
					m_isVoice = true;
					
					// 音声はちゃんと終了してから測る
					if (!m_AudioManager.IsPlayVoice(m_VoiceID))
					{
						m_OldTime = Time.time;
						m_Delta = 0.0f;
						m_AudioManager.SetVoiceVolume(MyPageData.m_VoiceVolume);
						m_VoiceID = m_AudioManager.PlayVoice(m_VoiceIndex);
						m_VoiceAction.SetJump();
					}
				}
			}
		}
		else if (!m_isVoice)
		{
			bool isPlay = false;
			if (MyPageData.m_Navi != 0)
			{
				if(NaviChrAudio.isPlayVOICE(MyPageData.m_Navi,m_CheckID))
				{
					m_OldTime = Time.time;
					isPlay = true;
				}
			}
			else if (CommonAudio.isPlayVOICE(m_CheckID))
			{
				m_OldTime = Time.time;
				isPlay = true;
			}
			
			if(!isPlay){
				// Frame time is added up. Starting at 5 after Begin, the limit of 10 is reached
				// after 5 idle seconds.
				m_Delta += Time.time - m_OldTime;
				m_OldTime = Time.time;
			}
		}
		else if (m_AudioManager.IsPlayVoice(m_VoiceID))
		{
			m_OldTime = Time.time;
			m_Delta = 0.0f;
			m_isVoice = false;
		}
		m_VoiceAction.StateUpdata();
	}
	
	// チュートリアル進行
	private void GoTutorial()
	{
		// Runs only in the panel-mission tutorial; it registers the mission tutorial's finish
		// action and then moves the tutorial forward.
		if (IsTutorial)
		{
			MyPageTutorialManager.Set(MyPageTutorialManager.Type.Mission, ()=>{
				MyPageTutorialData.Set(MyPageTutorialData.TutorialType.Mission);
			});
			MyPageTutorialManager.Forward(MyPageTutorialManager.Type.Mission);
			dataContainer.m_isPanelMissionTurtrial = false;
		}
	}

	// Data作成と初回のデータ取得フラグ init
	private void GetBattleParamData(Action act = null)
	{
		// The parameter objects are created if missing, so the parsers below can write into them.
		if (dataContainer.TrooperParam == null)
			dataContainer.TrooperParam = new TrooperParameter();
		if (dataContainer.LancerParam == null)
			dataContainer.LancerParam = new LancerParameter();

		Action get_xml = null;
		get_xml = delegate()
		{
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml(
			"Quest/QuestData.xml",
			delegate(GetLayoutXmlResponse res)
			{
				// Cm終了
				dataContainer.Cm.finish();
				// A non-zero result code shows an error and keeps the current parameters. act is
				// still called, so startup moves on from StartUp1_Wait.
				if(res.Rescode == 0){
					DecompressSwitching(res.XmlData);
				}else{
					PopupError.Open();
				}
				if(act != null) act();
			},
			PopupError.GetHandler(get_xml)));
		};
		get_xml();
	}
	
	// XMLデータ分解処理バージョン分岐
	private void DecompressSwitching(string xml_text)
	{
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.LoadXml(xml_text);
		XmlElement root = doc.DocumentElement;

		// Only version "0.1" is parsed; any other version leaves the parameters unchanged.
		switch (root["Version"].InnerText)
		{
		case "0.1":		// どちらかしかないので
			DecompressXmlVer_0_2(xml_text);
			break;
		default:
			break;
		}
	}
	// XMLデータ分解処理Ver_0_2
	private void DecompressXmlVer_0_2(string xml_text)
	{
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.LoadXml(xml_text);
		XmlElement root = doc.DocumentElement;

		XmlNodeList item_list;
		//---Trooper---
		item_list = ((XmlElement)root.GetElementsByTagName("QuestParamData")[0]).GetElementsByTagName("Trooper");
		foreach (XmlNode item in item_list)
		{
			if (!item.HasChildNodes)
				continue;
			XmlNode attr = item.Attributes["id"];
			if (attr == null)
				continue;
			int id;
			// int.Parse throws when the id is not an integer.
			id = int.Parse(attr.Value);
			switch (id)
			{
			default:
				GetTrooperXMLData(item);
				break;
			case -1:
				GetTrooperXMLData(item);
				break;
			}
		}
		//---Lancer---
		item_list = ((XmlElement)root.GetElementsByTagName("QuestParamData")[0]).GetElementsByTagName("Lancer");
		foreach (XmlNode item in item_list)
		{
			if (!item.HasChildNodes)
				continue;
			XmlNode attr = item.Attributes["id"];
			if (attr == null)
				continue;
			int id;
			id = int.Parse(attr.Value);
			switch (id)
			{
			default:
				GetLancerXMLData(item);
				break;
			case -1:
				GetLancerXMLData(item);
				break;
			}
		}
	}
	
	// Troperの情報を取得処理
	private void GetTrooperXMLData(XmlNode data)
	{
		// Each child's local name is mapped to a field; unknown names are ignored, and bad numbers
		// make Parse throw.
		foreach (XmlNode item_s in data.ChildNodes)
		{
			switch (item_s.LocalName)
			{
			case "Active":
				dataContainer.TrooperParam.active = int.Parse(item_s.InnerText);
				break;
			case "ParalysisActive":
				dataContainer.TrooperParam.paralysis_active = int.Parse(item_s.InnerText);
				break;
			case "Count":
				dataContainer.TrooperParam.count = int.Parse(item_s.InnerText);
				break;
			case "RetryTime":
				dataContainer.TrooperParam.retry_time = int.Parse(item_s.InnerText);
				break;
			case "MoveTime":
				dataContainer.TrooperParam.move_time = int.Parse(item_s.InnerText);
				break;
			case "MoveEffectTime":
				dataContainer.TrooperParam.move_effect_time = int.Parse(item_s.InnerText);
				break;
			case "StopTime":
				dataContainer.TrooperParam.stop_time = int.Parse(item_s.InnerText);
				break;
			case "DamageRate":
				dataContainer.TrooperParam.damage_rate = float.Parse(item_s.InnerText);
				break;
			case "DamageRaidRate":
				dataContainer.TrooperParam.damage_raid_rate = float.Parse(item_s.InnerText);
				break;
			case "ParalysisTime":
				dataContainer.TrooperParam.paralysis_time = int.Parse(item_s.InnerText);
				break;
			case "ParalysisCount":
				dataContainer.TrooperParam.paralysis_count = int.Parse(item_s.InnerText);
				break;
			case "MoveRate":
				dataContainer.TrooperParam.move_rate = float.Parse(item_s.InnerText);
				break;
			case "MoveEffect":
				dataContainer.TrooperParam.move_effect = int.Parse(item_s.InnerText);
				break;
			case "AttackEffect":
				dataContainer.TrooperParam.attack_effect = int.Parse(item_s.InnerText);
				break;
			case "AnimTime":
				dataContainer.TrooperParam.anim_time = float.Parse(item_s.InnerText);
				break;
			}
		}
	}
	// Lanserの情報を取得処理
	private void GetLancerXMLData(XmlNode data)
	{
		foreach (XmlNode item_s in data.ChildNodes)
		{
			switch (item_s.LocalName)
			{
			case "Active":
				dataContainer.LancerParam.active = int.Parse(item_s.InnerText);
				break;
			case "SlowActive":
				dataContainer.LancerParam.slow_active = int.Parse(item_s.InnerText);
				break;
			case "Count":
				dataContainer.LancerParam.count = int.Parse(item_s.InnerText);
				break;
			case "DamageRate":
				dataContainer.LancerParam.damage_rate = float.Parse(item_s.InnerText);
				break;
			case "SlowTime":
				dataContainer.LancerParam.slow_time = int.Parse(item_s.InnerText);
				break;
			case "SlowCount":
				dataContainer.LancerParam.slow_count = int.Parse(item_s.InnerText);
				break;
			case "SlowRate":
				dataContainer.LancerParam.slow_rate = float.Parse(item_s.InnerText);
				break;
			case "AtkslowTime":
				dataContainer.LancerParam.atkslow_time = int.Parse(item_s.InnerText);
				break;
			case "AtkslowRate":
				dataContainer.LancerParam.atkslow_rate = float.Parse(item_s.InnerText);
				break;
			case "AttackEffect":
				dataContainer.LancerParam.attack_effect = int.Parse(item_s.InnerText);
				break;
			case "NormalPercent":
				dataContainer.LancerParam.normal_percent = int.Parse(item_s.InnerText);
				break;
			case "AntiTime":
				dataContainer.LancerParam.anti_time = int.Parse(item_s.InnerText);
				break;
			// Unlike the trooper's StopTime, the lancer's is read as a float.
			case "StopTime":
				dataContainer.LancerParam.stop_time = float.Parse(item_s.InnerText);
				break;
			case "CounterWaitTime":
				dataContainer.LancerParam.counter_wait_time = int.Parse(item_s.InnerText);
				break;
			}
		}
	}
}
