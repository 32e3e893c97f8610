/*
 * Drives the event mini-story quest menu, where one of several quest groups is shown at a time
 * inside a frame that the player can page through. Initialize chains three asynchronous steps: the
 * event data request, the layout XML download and the asset bundle loads. Only after all three
 * does IsInitializeEnd report true. Begin then wires the buttons, builds the quest nodes and the
 * banner carousel, and loads the card image. Switching groups by button or swipe updates
 * m_QuestIndex and dataContainer.MiniQuestIndex. It then runs a short fade-out, rebuilds the nodes
 * while the frame is invisible, and fades back in.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;
using System.Xml;

/// <summary>
/// イベントクエストメニュー
/// 
/// 固有功能
/// quest : 0 event_quest取得
/// quest : 1 リザルト
/// </summary>
public class MiniStoryQuest : MenuBaseSingleton<MiniStoryQuest>
{
    [SerializeField]
	private Transform				m_NodePivot;
	[SerializeField]
	private UIScrollView			m_NodeScroll;
	[SerializeField]
	private Transform				m_BannerPivot;
	[SerializeField]
	private Transform				m_SBannerPivot;
	[SerializeField]
	private GridItemList			m_GridItemList;
	[SerializeField]
	private UIScrollView			m_ScrollView;
	[SerializeField]
	private ScrollButton			m_ScrollButton;
	[SerializeField]
	private UICenterOnChild			m_CenterOnChild;
	[SerializeField]
	private GameObject				m_SliderObj;
	[SerializeField]
	private UIWidget				m_TotalWidget;
	[SerializeField]
	private UILabel				    MyPeriodLabel;
    [SerializeField]
    private GameObject              m_MCard;
    [SerializeField]
    private GameObject              m_Arrow;
    [SerializeField]
    private UIPanel                 m_FramePanel;

    /// <summary>
    /// Vertical spacing of one quest node; node i sits at y = 96 * i and the total widget grows by
    /// 96 per node.
    /// </summary>
    private const float             MiniStoryQuestHeight = 96f;
    /// <summary>
    /// Extra height added to the total widget on top of the node rows: 6 * 4 + 2 = 26.
    /// </summary>
    private const int               m_HeadFootSpace = 6 * 4 + 2;
	/// <summary>
	/// Settings parsed from the layout XML for the current event, or the id -1 default block when
	/// no block matches; reparsed on every group switch.
	/// </summary>
	private XMLParam				m_XMLParam;
	private List<NodeData>			m_NodeData;
	private UIAtlas					m_Atlas;
	private GameObject				m_BGObj;
	/// <summary>
	/// Released by DestoryAnim in End; DestoryAnim returns early while this is null.
	/// </summary>
	private Dictionary<string, GameObject> m_AnimObj;
	private LitJson.CalreTo.QuestlistEventContainer m_EventData;
    private Dictionary<string, UISprite> m_Sprites;
    private Dictionary<string, OnClickCallAction> m_Clicks;
	/// <summary>
	/// Number of distinct banner sprites, used as the modulo that maps carousel positions back to
	/// banner numbers and indicator dots.
	/// </summary>
	private int						m_ViewButtonCount = 0;
	/// <summary>
	/// Nodes currently under m_NodePivot; ChangeQuestData and End destroy them before the list is
	/// replaced or dropped.
	/// </summary>
	private List<MiniStoryQuestNode>m_QuestNode;
	private bool					m_IsInitComplete = false;
	/// <summary>
	/// -1 means no specific event was requested; RequestData then replaces it with the id of the
	/// group it settles on.
	/// </summary>
	private int						m_EventId;
	private int						m_GachaId;
	private int						m_GachaType;
    private int                     m_MCardId;
	private LitJson.CalreTo.PresentContainer[] m_PresentList;
    /// <summary>
    /// Index into dataContainer.MiniStoryQuest of the group on screen; every change is copied back
    /// to dataContainer.MiniQuestIndex.
    /// </summary>
    private int                     m_QuestIndex;
    /// <summary>
    /// Raw layout XML kept so DecompressSwitching can reparse it for a different event when the
    /// group changes.
    /// </summary>
    private string                  m_XmlData;

    private bool                    m_DragFlg = false;      //ドラッグの押下確認フラグ
    private bool                    m_DragOnceFlg = false;  //ドラッグで1度はディレクションを呼んだかどうか
    private float                   m_DragValue = 0f;       //ドラッグ値
    /// <summary>
    /// Non-null only while a web view popup is open; its close callback resets it, and Prev uses it
    /// to choose between closing the popup and going back.
    /// </summary>
    private GameObject              MyWebViewObject;

    public static MiniStoryQuest GetInstance()
    {
        // Uses -1 so the group is chosen from the stored dataContainer.MiniQuestIndex rather than
        // by event id.
        return GetInstance(-1);
    }

	public static MiniStoryQuest GetInstance(int event_id)
	{
		var prefab_path = "Prefabs/MyPage/Quest/Story/MiniStoryQuest";
		var instance = MenuBaseSingleton<MiniStoryQuest>.GetInstance(prefab_path);
		// Set before Initialize runs, because RequestData reads m_EventId to decide which group to
		// show.
		instance.m_EventId	= event_id;
		return instance;
	}

	private void CreateBanner()
	{
		// The wrap component's itemSize is the horizontal step between banners, so banner i is
		// placed at x = itemSize * i.
		var wrap = m_SBannerPivot.GetComponent<UIWrapContent>();
		var width = wrap.itemSize;
        string banner_base_name = "tx_e_ministory_about";
		var sprite = m_Atlas.spriteList.FindAll(x => x.name.StartsWith(banner_base_name));
		m_ViewButtonCount = sprite.Count;

		// With exactly two banners the list is doubled to A, B, A, B. The carousel then has four
		// items, and idx = i % 2 still maps them back to banners 1 and 2.
		if(m_ViewButtonCount == 2)
		{
			sprite.Add(sprite[0]);
			sprite.Add(sprite[1]);
		}

		for(int i = 0; i < sprite.Count; ++i)
		{
			UISprite spr;
			var idx = i % m_ViewButtonCount;
			// Reuses existing children of the pivot first and creates new sprite objects only for
			// the positions that are still missing.
			if(i < m_SBannerPivot.childCount)
			{
                spr = m_SBannerPivot.GetChild(i).GetComponent<UISprite>();
			}
			else
			{
				var obj	 = new GameObject("SBanner" + idx);
				spr		 = obj.AddComponent<UISprite>();
				obj.transform.SetParent(m_SBannerPivot, false);
			}

            // Sprite names are numbered from 1, so index 0 uses suffix 1; for example i = 3 with
            // two banners gives idx 1 and the name ending in 2.
            var img_no = idx + 1;
			spr.atlas = m_Atlas;
            spr.spriteName = banner_base_name + img_no;
			spr.autoResizeBoxCollider = true;
            spr.MakePixelPerfect();
            spr.transform.localPosition = new Vector3(width * i, 0f, 0f);
		}

		// The grid, indicator and centering are set up only after every banner exists and is
		// positioned, so they see the final child count.
		m_GridItemList.Init();
		m_ScrollButton.Initialize(m_ViewButtonCount);
		m_CenterOnChild.Recenter();
		StartCoroutine(BannerMove());
	}

	private void OpenWebView(string base_url, string page, string title)
	{
		// When the current transition code has a bundled help page, that page is opened instead of
		// the web view, with the title prefixed by the code.
		if (HelpPagePopup.isHelpPage(MyPageTransControl.Instance.GetNowCode)) {
			var helpPage = HelpPagePopup.Instance.GetComponent<HelpPagePopup> ();
			helpPage.Open(HelpPagePopup.GetHelpPageFile(MyPageTransControl.Instance.GetNowCode), string.Format("{0}{1}", MyPageTransControl.Instance.GetNowCode, title));
		} else {
			MyWebViewObject = Global.CreateWebViewObject ();
			MyWebViewObject.GetComponent<WebViewPopup> ().Opening (new WebViewPopup.InitialState ()
				.Set (title, dataContainer.InfoURL + base_url, () => {
					MyWebViewObject = null;
				})
				.SetURLParameter (string.Format ("&page={0}", page))
				.SetReceiver (new Action<string> ((link) => 
					{
						CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
						// A tapped link inside the page is treated as a menu change; the popup
						// closes only when ChangeMenu reports that the change happened.
						if (MainMenu.GetInstance ().ChangeMenu (link, Manager)) {
							MyWebViewObject.GetComponent<WebViewPopup> ().Close ();
						}
					}))
				.SetFullMode (new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.9f), 60, 0))
				.SetFullModeAction (new WebViewPopup.InitialState.FullModeAction(
					() => { // StartAction
						// The menu root is hidden while the full-screen web view is up and shown
						// again when it is cancelled.
						Global.SetActiveCompletion (MainMenu.GetInstance ().hasRoot, false);
					}, () => { // CancelAction
						Global.SetActiveCompletion (MainMenu.GetInstance ().hasRoot, true);
					})));
	   }
	}

	private void SetAtlas(UIAtlas atlas)
	{
        // Keys missing from m_Sprites are skipped, so a prefab without one of these sprites still
        // works.
        var keys = new string[] { "BackFrame", "FrameLT", "FrameRT", "FrameRB", "FrameLB", "InfoButtonImage", "Title" };
		foreach(var key in keys)
		{
			UISprite spr;
			if(m_Sprites.TryGetValue(key, out spr))
			{
				spr.atlas = atlas;
			}
		}
	}

	/// <summary>
	/// Runs until StopAllCoroutines in Terminate. It checks the centered banner every frame and
	/// moves the indicator when that banner changes. It also advances the carousel after more than
	/// 5 seconds with no drag and no change of banner.
	/// </summary>
	private IEnumerator BannerMove()
	{
		var last = DateTime.Now;
		var prev_index = -1;
		while(true)
		{
			var index = m_GridItemList.GetCenterObjectIndex();
			if(index != prev_index)
			{
				last		= DateTime.Now;
				prev_index	= index;
				// The grid index counts duplicated banners, so it is reduced modulo the distinct
				// count; for example index 3 of four items with two banners lights dot 1.
				m_ScrollButton.Update(index % m_ViewButtonCount);
			}
			if(m_ScrollView.isDragging)
			{
				// Any drag resets the idle timer, so auto-advance waits a full 5 seconds after the
				// user lets go.
				last = DateTime.Now;
			}
			else
			{
				var now = DateTime.Now;
				if((now - last).TotalSeconds > 5f)
				{
					m_GridItemList.Next(true);
					last = DateTime.Now;
				}
			}
			yield return null;
		}
	}

	private void RequestData(Action complete)
	{
		// The lambda refers to itself, so it is declared as null first; the error handler gets the
		// same lambda and can re-run the whole request.
		Action story_event_top = null; story_event_top = () => {
			WaitIcon.Go	();
		    dataContainer.Cm.setTask(dataContainer.Con.GetEventCollaboTop(m_EventId, 
		    (res)=>{
				//IDをもたない場合はなにが表示されるか分からないので、有効なものを表示するかを決める。 
		        m_QuestIndex = dataContainer.MiniQuestIndex;
		        dataContainer.Cm.finish();
				var quest_group = res.EventGroupList;
		        // Rewards are always taken from the first group in the list, and quest i is paired
		        // with reward i when one exists.
		        var present =res.EventGroupList[0].reward_list;

		        DateTime sTime = Global.STime2CTime(res.StartDateUt);
		        DateTime eTime = Global.STime2CTime(res.EndDateUt);
		        // The label's own text is used as the format string: placeholders 0 to 2 are start
		        // month, day and weekday, 3 to 5 the same for the end, and 6 and 7 the end hour
		        // and minute.
		        MyPeriodLabel.text = string.Format(MyPeriodLabel.text, sTime.Month, sTime.Day, Global.GetDayOfWeekJP(sTime), eTime.Month, eTime.Day, Global.GetDayOfWeekJP(eTime), eTime.Hour, eTime.Minute); 
                dataContainer.MiniStoryQuest = quest_group.ToArray();

		        //クエスト数分作る
		        m_NodeData = new List<NodeData>();
		        // Builds one NodeData per quest in the chosen group; every entry holds the whole
		        // group container, and ChangeQuestData picks quest i out of it.
		        for (int i = 0; i < quest_group[m_QuestIndex].event_data_list.quest.Length; i++)
		        {
		            var child = new NodeData();
                    child.m_Quest = quest_group[m_QuestIndex].event_data_list;
		            if (i < present.Length)
                    {
                        child.m_Present = present[i];
		            }
		            m_NodeData.Add(child);
		        }

		        // イベントIDの検索
		        if (m_EventId != -1)		// イベントIDから
		        {
		            // Looks up the group whose event id matches the requested one and moves
		            // m_QuestIndex to that group.
		            var q = Array.Find(dataContainer.MiniStoryQuest, x => x.event_data_list.eventdata.questlist_event_id == m_EventId);
		            m_EventData = q.event_data_list.eventdata;
		            m_QuestIndex = Array.IndexOf(dataContainer.MiniStoryQuest, q);
		        }
		        else
		        {
                    //必要な値が取れていないので、リストから有効なものを引っ張ってくる
		            m_EventData = dataContainer.MiniStoryQuest[m_QuestIndex].event_data_list.eventdata;
		        }
		        // From here on m_EventId always holds a real event id, which DecompressXmlVer_0_1
		        // matches against XML blocks.
		        m_EventId = m_EventData.questlist_event_id;
		        if (complete != null) { complete(); }
		    },
		    PopupError.GetHandler(story_event_top)));
		}; story_event_top();

	}

	private void RequestXml(System.Action complete)
	{
		System.Action get_xml = null; get_xml = () => {
            WaitIcon.Go();
            dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml("Quest/MiniStoryQuest.xml", 
			(res)=>{
				dataContainer.Cm.finish();
				// Only result code 0 continues the chain; with any other code complete is not
				// called and m_IsInitComplete stays false.
				if (res.Rescode == 0) {
					DecompressSwitching(res.XmlData);
					// Stored after parsing so ChangeQuestData can reparse the same text for
					// another event without another download.
					m_XmlData = res.XmlData;
					if (complete != null) { complete(); }
				}
			},
			PopupError.GetHandler(get_xml)));
		}; get_xml();
	}

	private void DecompressSwitching(string xml_text)
	{
		XmlDocument document = new XmlDocument();
		// With no resolver, external DTDs and entities referenced by the downloaded XML are not
		// fetched.
		document.XmlResolver = null;
		document.LoadXml(xml_text);
		XmlElement xmlElem = document.DocumentElement;
		var version = xmlElem["Version"].InnerText;
		// Only version "0.1" is understood; any other version leaves m_XMLParam as it was.
		switch (version)
		{
			case "0.1":
				DecompressXmlVer_0_1(xml_text);
			break;
		}
	}

	private void DecompressXmlVer_0_1(string xml_text)
	{
		XmlDocument document = new XmlDocument();
		document.XmlResolver = null;
		document.LoadXml(xml_text);
		XmlElement xmlElem = document.DocumentElement;
		var elements = xmlElem.GetElementsByTagName("QuestData");
        m_XMLParam = null;
        XMLParam defaultParam = null;
		// Scans every QuestData element and skips those without children or without an id
		// attribute; int.Parse throws if an id is not numeric.
		for(var i = 0; i < elements.Count; ++i)
		{
			var element = elements[i];
			if(!element.HasChildNodes) continue;
			var attribute = element.Attributes["id"];
			if(attribute == null) continue;
			var id = int.Parse(attribute.Value);
            // Id -1 marks the default block, which is used only when no block matches the current
            // event.
            if (id == -1) {
                // -1が帰ってきたら、デフォルト値とする
                defaultParam = new XMLParam ();
				GetXMLData (defaultParam, element);
                continue;
            }
			// When several blocks match, the last one wins, because each match replaces
			// m_XMLParam.
			if(id != m_EventData.questlist_event_id) continue;
            m_XMLParam = new XMLParam();
			GetXMLData(m_XMLParam, element);
		}
        // If neither a matching block nor a default exists, m_XMLParam stays null.
        if (m_XMLParam == null) {
            m_XMLParam = defaultParam;
        }
	}

	private void GetXMLData(XMLParam param, XmlNode quest_data)
	{
		// Copies known child tags into param as raw strings; unknown tags are ignored and missing
		// tags leave the field null.
		foreach(XmlNode node in quest_data.ChildNodes)
		{
			switch(node.LocalName)
			{
			case "BGUrl":
				param.m_BGUrl = node.InnerText;
                break;

			case "AtlasUrl":
				param.m_AtlasUrl = node.InnerText;
				break;

            case "MCardId":
                param.m_CardId = node.InnerText;
                break;

            case "MCardUpgrade":
                param.m_CardUpgrade = node.InnerText;
                break;

            case "MCardPosX":
                param.m_CardPosX = node.InnerText;
                break;

            case "MCardPosY":
                param.m_CardPosY = node.InnerText;
                break;

            case "MCardScale":
                param.m_CardScale = node.InnerText;
                break;

            case "WebviewInfo":
                param.m_WebInfoURL = node.InnerText;
                // The optional page attribute becomes the page query parameter of the web view; an
                // empty string is stored when it is absent.
                var attribute = node.Attributes ["page"];
                if (attribute != null) {
                    param.m_WebInfoPage = attribute.Value;
                } else {
                    param.m_WebInfoPage = string.Empty;
                }
                break;
            }
        }
    }

	private void RequestAssetbundle(Action complete)
	{
        // Loads the background first and the atlas second, so complete runs only after both have
        // arrived.
        LoadBG(()=> {
            LoadAtlas(()=>{
                if (complete != null) { complete(); }
            });
        });
	}

	private void LoadBG(Action complete)
	{	
        Action<GameObject> next_ = (GameObject obj)=> {
            // The instance is parented with worldPositionStays false, so it keeps a local origin
            // under this menu.
            m_BGObj = Instantiate(obj, Vector3.zero, Quaternion.identity);
            m_BGObj.transform.SetParent(transform, false);
            if (complete != null) { complete(); }
        };
        LoadAssetBundle(m_XMLParam.m_BGUrl, next_);
    }

	private void LoadAtlas(Action complete)
	{
        Action<GameObject> next_ = (GameObject obj)=> {
            m_Atlas = obj.GetComponent<UIAtlas>();
            if (complete != null) { complete(); }
        };
        // The atlas comes from this fixed bundle path whatever the XML contains.
        LoadAssetBundle("Event/MiniStoryQuest/MiniStoryQuestAtlas", next_);
	}


    private void LoadAssetBundle(string path, Action<GameObject> next_)
    {
		// The loaded asset is cast straight to GameObject, so each bundle given here must hold a
		// GameObject at its root.
		AssetBundleLoadAuto.GetInstance(null).LoadStartDefaultRetry(path, (asset)=>{
			if (next_ != null) { 
                GameObject obj = (GameObject)asset;
                next_(obj);
            }
		}, false, true);
    }

	private void DestoryAnim()
	{
		// Nothing to release when no animation objects were ever collected.
		if(m_AnimObj == null) return;
		foreach(var obj in m_AnimObj.Values)
		{
			Destroy(obj);
		}
		m_AnimObj.Clear();
	}

	private void SetSummonLink()
	{
		// A gacha id of -1 hides the lottery link.
		if(m_GachaId == -1)
		{
			m_Clicks["LotoLink"].gameObject.SetActive(false);
		}
		else
		{
			m_Clicks["LotoLink"].gameObject.SetActive(true);
			// The gacha animation is reparented under the link button so that the button's scale
			// tween moves it as well.
			var tf = m_AnimObj["Story_btn_gacya"].transform;
			tf.SetParent(m_Clicks["LotoLink"].transform, false);
			tf.gameObject.SetActive(true);
			var btn = m_Clicks["LotoLink"].GetComponent<UIButtonScale>();
			if(btn != null) btn.tweenTarget = tf;
			m_Clicks["LotoLink"].m_Action = () => {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyPageTransControl.Instance.Trans("LotoMenuID", new MyPageTransControl.LOTO_INFO(m_GachaType, m_GachaId));
			};
		}
	}

 	/// <summary>
    //FadeOut演出
 	/// </summary>
 	/// <param name="alpha">透明度変更値</param>
    private void OnFrameAlpha(float alpha)
    {
        // Called by name from iTween's onupdate, so renaming it would silently stop the fade.
        m_FramePanel.alpha = alpha;
    }

    /// <summary>
    //アルファ変更値を設定
    /// </summary>
    /// <param name="state">フェード状態</param>
    private void OnChangeFade(string state) 
    {
        Hashtable arg = new Hashtable();

        // Any running fade is removed first, so a quick second switch restarts cleanly instead of
        // stacking tweens on the panel.
        iTween oldTween = m_FramePanel.gameObject.GetComponent<iTween>();
        if(oldTween != null) Destroy(oldTween);

        switch (state)
        {
            case "FADE_OUT":
                arg.Add("from", m_FramePanel.alpha);
                arg.Add("to", 0f);
                arg.Add("time", 0.05f);
                arg.Add("easetype", iTween.EaseType.easeOutQuad);
                arg.Add("onupdate", "OnFrameAlpha");
                arg.Add("onupdatetarget", this.gameObject);
                // On completion iTween calls OnChangeFade with "FADE_IN", which is how the rebuild
                // gets chained after the 0.05 second fade-out.
                arg.Add("oncomplete", "OnChangeFade");
                arg.Add("oncompletetarget", this.gameObject);
                arg.Add("oncompleteparams", "FADE_IN");

                iTween.ValueTo(m_FramePanel.gameObject, arg);
                break;
            case "FADE_IN":
                // The nodes are rebuilt while the frame is fully transparent, before the 0.15
                // second fade back to alpha 1.
                ChangeQuestData();

                arg.Add("from", m_FramePanel.alpha);
                arg.Add("to", 1f);
                arg.Add("time", 0.15f);
                arg.Add("easetype", iTween.EaseType.easeInQuad);
                arg.Add("onupdate", "OnFrameAlpha");
                arg.Add("onupdatetarget", this.gameObject);


                iTween.ValueTo(m_FramePanel.gameObject, arg);
                break;
        }
    }

    /// <summary>
    //フレームに表示する画像とイベントクエスト画像を変更する
    /// </summary>
    private void ChangeQuestData() {
        // 現在クエスト一覧に表示しているものを削除して、データを更新する
        if (m_QuestNode != null && m_QuestNode.Count > 0)
        {
            // DestroyImmediate removes the old nodes at once, so new nodes under the same pivot do
            // not sit beside them for a frame.
            m_QuestNode.ForEach(x => DestroyImmediate(x.gameObject));
            m_QuestNode.Clear();
        }

        var present = dataContainer.MiniStoryQuest[m_QuestIndex].reward_list;

        //クエスト数分作る
        m_NodeData = new List<NodeData>();
        for (int i = 0; i < dataContainer.MiniStoryQuest[m_QuestIndex].event_data_list.quest.Length; i++)
        {
            var child = new NodeData();
            child.m_Quest = dataContainer.MiniStoryQuest[m_QuestIndex].event_data_list;
            // Quests beyond the reward list get a null present, which shows as an empty reward
            // text below.
            if (i < present.Length)
            {
                child.m_Present = present[i];
            }
            m_NodeData.Add(child);
        }
        m_QuestNode = new List<MiniStoryQuestNode>();
        for (int i = 0; i < m_NodeData.Count; ++i)
        {
            var node = MiniStoryQuestNode.GetInstance(m_NodePivot);
            // Each node is stacked 96 units above the previous one: node 0 at y 0, node 1 at 96,
            // node 2 at 192.
            node.transform.localPosition = new Vector3(0f, MiniStoryQuestHeight * i, 0f);
            var param = new MiniStoryQuestNode.Param();
            var page_data = m_NodeData[i];
            param.m_QuestTitle = page_data.m_Quest.quest[i].name;
            if (page_data.m_Present == null || string.IsNullOrEmpty(page_data.m_Present.name))
            {
                param.m_Reward = "";
            }
            else
            {
                // The amount and unit are added only for a positive amount; for example amount 3
                // adds "×3" followed by the unit name.
                param.m_Reward = "クリア報酬：" + page_data.m_Present.name;
                if(page_data.m_Present.amount > 0)
                    param.m_Reward += "×" + page_data.m_Present.amount + page_data.m_Present.unit_name;
            }
			// A reward counts as received only when the quest is cleared and a real present with
			// id other than -1 is attached.
			param.m_GotReward = page_data.m_Quest.quest[i].disp_clear[0] && page_data.m_Present != null && page_data.m_Present.present_id != -1;
			param.m_Element = page_data.m_Quest.eventdata.element;
			param.m_IsNew = page_data.m_Quest.quest[i].disp_new;
			param.m_IsClear = page_data.m_Quest.quest[i].disp_clear[0];
            // Copies the loop variable so each tap handler keeps its own quest index rather than
            // the final value of i.
            int index = i;
            Action act = () => {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                // Stores the selected quest in dataContainer before moving to the friend selection
                // menu, which reads it from there.
                dataContainer.EventQuestSelectId = page_data.m_Quest.quest[index].quest[0].id;
                dataContainer.EventQuestDataSelectId = index;
                dataContainer.CurrentEventQuest = page_data.m_Quest;
                dataContainer.QuestTypeID = dataContainer.QuestType.MiniStory;
                MyPageTransControl.Instance.Trans("QuestFriendMenu", null);
            };
            node.Set(param, act, m_Atlas, gameObject);

            m_QuestNode.Add(node);
        }
        float baseSize = MiniStoryQuestHeight  * m_QuestNode.Count;
        m_TotalWidget.height = (int)baseSize + m_HeadFootSpace;
        // Worked example with three nodes: height = 288 + 26 = 314, and y = 96 * 2 / 2 - 8 = 88,
        // centering the frame on the node rows.
        m_TotalWidget.transform.localPosition = new Vector3(0f, MiniStoryQuestHeight * (m_QuestNode.Count - 1) / 2f - 8f, 0f);
        // The slider appears only for more than three nodes, and the node column shifts 11 units
        // left to make room for it.
        if (m_NodeData.Count > 3)
        {
            m_SliderObj.gameObject.SetActive(true);
            m_NodePivot.transform.localPosition = new Vector3(-11f, 0f, 0f);
        }
        else
        {
            m_SliderObj.gameObject.SetActive(false);
            m_NodePivot.transform.localPosition = Vector3.zero;
        }
        m_NodeScroll.ResetPosition();

        m_EventData = dataContainer.MiniStoryQuest[m_QuestIndex].event_data_list.eventdata;
        // The XML is reparsed for the new group's event, so the card image and info settings
        // follow the group on screen.
        this.DecompressSwitching(m_XmlData);
        this.SetMCardTexture(m_XMLParam.m_CardId, m_XMLParam.m_CardUpgrade, m_XMLParam.m_CardPosX, m_XMLParam.m_CardPosY, m_XMLParam.m_CardScale);
    }

    /// <summary>
    //コールバック用
    /// </summary>
    /// <param name="code">データ判定用にタグを付けて</param>
    public void PressCall_Up(string code)
    {
        switch(code)
        { 
            case "SwipeArea":
            // Releasing the swipe area ends the gesture, so the next drag starts a fresh
            // accumulation and may switch again.
            m_DragFlg = false;
                break;
        }
    }

    public void PressCall_Drag(OnEventSendMessage.DragData data)
    {
        switch(data.name)
        {
            case "SwipeArea":
            {
                // The first drag event of a press only records its x delta as the starting total.
                if(m_DragFlg == false)
                {
                    m_DragValue = data.delta.x;
                    m_DragFlg = true;
                    m_DragOnceFlg = false;
                }
                else if(m_DragOnceFlg == false)
                {
                    // Later events compare the running total before adding to it. For example,
                    // deltas 60, 70 and 60 give totals 60, 130 and 190. The group then switches on
                    // the event after that.
                    if(m_DragValue > 180f)
                    {
                        // A total above 180 (drag to the right) goes to the previous group,
                        // wrapping from 0 to the last group.
                        m_QuestIndex--;
                        if(m_QuestIndex < 0)
                        {
                            m_QuestIndex = dataContainer.MiniStoryQuest.Length - 1;
                        }
                        dataContainer.MiniQuestIndex = m_QuestIndex;
                        this.OnChangeFade("FADE_OUT");
                        m_DragValue = data.delta.x;

                        m_DragOnceFlg = true;
                    }
                    else if(m_DragValue < -180f)
                    {
                        // A total below -180 (drag to the left) goes to the next group, wrapping
                        // from the last group to 0.
                        m_QuestIndex++;
                        if(m_QuestIndex > (dataContainer.MiniStoryQuest.Length - 1))
                        {
                            m_QuestIndex = 0;
                        }
                        dataContainer.MiniQuestIndex = m_QuestIndex;
                        this.OnChangeFade("FADE_OUT");
                        m_DragValue = data.delta.x;

                        // At most one switch happens per press; further drag events are ignored
                        // until PressCall_Up clears m_DragFlg.
                        m_DragOnceFlg = true;
                    }
                    else
                    {
                        m_DragValue += data.delta.x;
                    }
                }
                else
                {
                    // 一度でもDirectionを呼んでいたら入ってくる
                }
            }
            break;
        }
    }

    public override void Initialize()
	{
		base.Initialize();
		m_IsInitComplete = false;
		// Each step starts only inside the previous step's completion callback, because the XML
		// parse needs m_EventData and the bundle loads need m_XMLParam.
		RequestData(()=>{
			RequestXml(()=>{
				RequestAssetbundle(()=>{
					m_IsInitComplete = true;
				});
			});
		});
	}

	public override bool IsInitializeEnd()
	{
		return m_IsInitComplete;
	}

	public override void Begin()
	{
		base.Begin();

        WaitIcon.Stop();
        MenuStatusBar.GetInstance().SetHpExpBar_Return(() =>
        {
            MyPageTransControl.Instance.Back();
        });
        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.EventQuest);
        
		// Requires the atlas loaded by RequestAssetbundle, which IsInitializeEnd guarantees before
		// Begin runs.
		SetAtlas(m_Atlas);

		m_Clicks["InfoButton"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			var url = m_XMLParam.m_WebInfoURL;
            var page = m_XMLParam.m_WebInfoPage;
			if(!string.IsNullOrEmpty(url))
				OpenWebView(url, page, "イベント詳細");
		};

		m_Clicks["ArrowLeft"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_GridItemList.Prev(true);
		};

		m_Clicks["ArrowRight"].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_GridItemList.Next(true);
		};

        m_Clicks["PanelLeft"].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            // Same wrap-around as a right swipe: index 0 goes to the last group.
            m_QuestIndex--;
            if (m_QuestIndex < 0)
            {
                m_QuestIndex = dataContainer.MiniStoryQuest.Length - 1;
            }
            dataContainer.MiniQuestIndex = m_QuestIndex;
            this.OnChangeFade("FADE_OUT");
        };

        m_Clicks["PanelRight"].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            m_QuestIndex++;
            if (m_QuestIndex > (dataContainer.MiniStoryQuest.Length - 1))
            {
                m_QuestIndex = 0;
            }
            dataContainer.MiniQuestIndex = m_QuestIndex;
            this.OnChangeFade("FADE_OUT");
        };

		// Builds the nodes for the initial group directly, without the fade.
		ChangeQuestData();

		CreateBanner();

		// Hides the banner area when no banners were created.
		if (m_SBannerPivot.childCount == 0) {
			m_BannerPivot.gameObject.SetActive ( false );
		} else {
			m_BannerPivot.gameObject.SetActive ( true );
		}

		// Without an info URL the info button is hidden and the banner area moves down 40 units
		// into its place.
		if (string.IsNullOrEmpty(m_XMLParam.m_WebInfoURL)) {
			m_Clicks ["InfoButton"].gameObject.SetActive ( false );
			m_BannerPivot.localPosition = new Vector3 ( -237.0f, -114.0f, 0.0f );
		} else {
			m_Clicks ["InfoButton"].gameObject.SetActive ( true );
			m_BannerPivot.localPosition = new Vector3 ( -237.0f, -74f, 0.0f );
		}

		// 現在のクエストで、クリアしていないクエストはプレゼントBOXにアイテムを送る旨を創るし増す
		var prev_quest = dataContainer.getCurrentEventQuest();
		if(prev_quest != null)
		{
			var data = m_NodeData.Find(x => x.m_Quest.eventdata.questlist_event_id == prev_quest.eventdata.questlist_event_id);
			// Shows the reward notice only when the remembered quest was not cleared before and is
			// cleared now. CurrentEventQuest is then updated, so the same notice is not shown
			// again.
			if(data != null && !prev_quest.quest[0].isClear() && data.m_Quest.quest[0].isClear())
			{
				var p = data.m_Present;
				new PopupMessage.Builder().setText(string.Format("[000000]クエストクリアの報酬として[-]\n[FF0000]{0}x{1}{2}[-]\n[000000]がプレゼントボックスに贈られました。[-]", p.name, p.amount, p.unit_name)).setTitle("確認").addButton(PopupButton.typeOk, null).open();
				dataContainer.CurrentEventQuest = data.m_Quest;
			}
		}
        this.SetMCardTexture(m_XMLParam.m_CardId, m_XMLParam.m_CardUpgrade, m_XMLParam.m_CardPosX, m_XMLParam.m_CardPosY, m_XMLParam.m_CardScale);
		dataContainer.IsNewStoryQuest = false;
	}

    private void SetMCardTexture(string _id, string _upgrade, string _posx, string _posy, string _scale) {
        // All values come from the XML as strings; int.Parse and float.Parse throw if a tag was
        // missing or is not numeric.
        int id = int.Parse (_id);
        int upgrade = int.Parse (_upgrade);
        int posx = int.Parse (_posx);
        int posy = int.Parse (_posy);
        // The invariant culture makes a value like "0.8" parse the same way on every device
        // locale.
        float scale = float.Parse (_scale, System.Globalization.CultureInfo.InvariantCulture);

        // An id of 0 or less, or a negative upgrade, leaves the current card image as it is.
        if (id <= 0 || upgrade < 0) {
            return;
        }

        AssetBundleLoadAuto.GetInstance(null).LoadStartDefaultRetry(Global.GetMImageUrl(id, upgrade), (asset)=>{
            // The previous card image is removed before the new one is added under m_MCard.
            if (m_MCard.transform.childCount != 0) {
                for (int i = 0; i < m_MCard.transform.childCount; ++i) {
                    DestroyImmediate (m_MCard.transform.GetChild (i).gameObject);
                }
            }
            GameObject obj = Instantiate((GameObject)asset);
            Transform objTransform = obj.transform;
            objTransform.parent = m_MCard.transform;
            objTransform.localScale = Vector3.one;
            objTransform.localPosition = Vector3.zero;
            var itex = obj.GetComponent<UITexture> ();
            // The texture is sized to its pixels first, and the holder's XML scale and position
            // are then applied on top.
            itex.MakePixelPerfect ();
            m_MCard.transform.localPosition = new Vector3 (posx, posy);
            m_MCard.transform.localScale = new Vector3 (scale, scale, 1.0f);
        }, false, true);

    }

	public override void Terminate()
	{
		// Stops the BannerMove loop, which would otherwise keep running.
		StopAllCoroutines();
	}

	public override void End()
	{
		base.End();
		if(m_QuestNode != null && m_QuestNode.Count > 0)
		{
			m_QuestNode.ForEach(x => Destroy(x.gameObject));
			m_QuestNode.Clear();
		}
		DestoryAnim();
		// The whole menu object is destroyed, so the next GetInstance creates a fresh one from the
		// prefab.
		Destroy(gameObject);
	}

	public override bool Prev()
	{
        CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
        // The back action closes an open web view first; only without one does it leave the menu.
        if(MyWebViewObject == null)	{ MyPageTransControl.Instance.Back();}
		else 						{ MyWebViewObject.GetComponent<WebViewPopup>().Close();}
		return true;
	}

	protected override void Awake()
	{
		base.Awake();
		// Collects the sprites and click handlers once, into dictionaries that the rest of the
		// class reads by keys such as "InfoButton", "PanelLeft" and "BackFrame".
		m_Sprites = MyPageUtility.ListupComponent<UISprite>(this.gameObject);
		m_Clicks  = MyPageUtility.ListupComponent<OnClickCallAction>(this.gameObject);
		// Kept inactive until the menu system shows it.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Holds the settings of one QuestData block as raw strings; SetMCardTexture parses the card
	/// values when it uses them.
	/// </summary>
	private class XMLParam
	{
		public string m_BGUrl;
		public string m_AtlasUrl;
		public string m_WebInfoURL;
		public string m_WebInfoPage;
        public string m_CardId;
        public string m_CardUpgrade;
        public string m_CardPosX;
        public string m_CardPosY;
        public string m_CardScale;
    }

	/// <summary>
	/// Pairs a quest group container with the reward for one quest position; the reward is null
	/// when the group has fewer rewards than quests.
	/// </summary>
	private class NodeData
	{
		public LitJson.CalreTo.EventQuestContainer m_Quest;
		public LitJson.CalreTo.PresentContainer m_Present;
	}
}
