/*
 * Drives a paged story-event quest menu. Initialize chains three asynchronous steps: server event
 * data, then a layout XML, then asset bundles. IsInitializeEnd reports true only after the last
 * callback. Begin wires the buttons, picks a starting page and builds one StoryQuestNode per page
 * under a wrap-around scroller. Fields such as m_PageData, m_EventInfo, m_XMLParam, m_Atlas and
 * m_AnimObj are filled during initialization and read in Begin, so Begin depends on Initialize
 * having finished. End destroys the nodes, the spawned animations and the menu object itself.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using LitJson.CalreTo;
using CalreTo.LordeNo;

public class NewStoryQuest : MenuBaseSingleton< NewStoryQuest >
{
	private enum MenuState {
		Non,
		Run,
		AppReview,
		WebView,
	}
	private MenuState m_MenuState = MenuState.Non;
	private bool m_Keeping = false;
	public bool IsPageKeeping{get{return m_Keeping;} private set{m_Keeping = value;}}

	private GameParam		m_GameParam = null;
	private XMLParam		m_XMLParam  = null;

	/// <summary>
	/// One entry per server quest list item, built in SetEventQuestData. When exactly two entries
	/// exist they are appended again, giving four entries so the wrap scroller has at least three
	/// items.
	/// </summary>
	private List<PageData> m_PageData;

	private GameObject 									m_BGObj 			= null;
	private UIAtlas 									m_Atlas 			= null;
	private Dictionary<string,UnityEngine.GameObject>	m_AnimObj 			= null;

	private QuestlistEventContainer						m_EventData			= null;

	private Dictionary<string,UILabel>					m_Labels;
	private Dictionary<string,OnClickCallAction>		m_Clicks;


	[SerializeField]
	private Transform 				m_PageNodePivot 	= null;	//ハードコーディングで 中央を基準とさせる為 HierarchyのEventStoryQuestMenuComponent下にPivotをぶら下げて配置させている。
	[SerializeField]
	private ScrollButton			m_ScrollButton	= null;
	[SerializeField]
	private UICenterOnChild			m_CenterOnChild	= null;
	[SerializeField]
	private UITexture[]				m_EventItem		= null;

	/// <summary>
	/// Node at list position p shows page (first_view + p) % page count, so a node index differs
	/// from its page index by m_ViewIndex.
	/// </summary>
	private List< StoryQuestNode > 	m_PageNode 			= null;

	private bool 					m_IsInitComplete 	= false;

	Animator m_PlayAnim		= null;
	GameObject 					MyWebViewObject		= null;

	/// <summary>
	/// Counts finished drop-item texture loads; Initialize resets it before each load chain.
	/// </summary>
	private int m_EventItemLoadCount = 0;

	private StoryEvent2InfoContainer m_EventInfo;

	/// <summary>
	/// Page index shown by node 0. The onCenter handler adds it to a centered node index to recover
	/// the real page.
	/// </summary>
	private int m_ViewIndex = 0;
	public static NewStoryQuest GetInstance()
	{
		string fileName = "Prefabs/MyPage/Quest/Story/NewStoryQuest";
		return GetInstance ( fileName );
    }

    protected override void Awake()
    {
		base.Awake();

		// Later code indexes these dictionaries by fixed keys such as "InfoLabel", "TradeButton"
		// and "LotoLink". A missing entry makes that lookup throw KeyNotFoundException.
		m_Labels = MyPageUtility.ListupComponent<UILabel>(gameObject);
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject);
		gameObject.SetActive(false);
	}

	public override void Initialize()
	{
		base.Initialize();
		m_EventItemLoadCount = 0;
		m_IsInitComplete	= false;
		// The nesting sets the order. RequestXml compares entries against
		// m_EventInfo.event_story2_id, which RequestData sets, and the asset loads read URLs from
		// the m_XMLParam that RequestXml produces.
		RequestData(()=>{
			RequestXml(()=>{
				RequestAssetbundle(()=>{
					m_IsInitComplete	= true;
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

		// ウェイトアイコンを停止します.
		WaitIcon.Stop();
		// ロード回数をリセットします.
		dataContainer.LoadXmlCount = 0;

		// ステータスバーのROBメニューへ戻るを有効
		MenuStatusBar.GetInstance().SetHpExpBar_Return(()=>{
			// ロード回数をリセットします.
			dataContainer.LoadXmlCount = 0;

			MyPageTransControl.Instance.Trans("EventQuestMenu", true);
		});

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.EventQuest);

		// Atlasの登録.
		SetAtlas( m_Atlas );

		SetSummonLink();

		// The trade animation was loaded hidden in LoadBonusAnim. Here it is reparented under the
		// trade button, keeping its local transform, and shown.
		m_AnimObj["Story_btn_trade"].transform.SetParent(m_Clicks["TradeButton"].transform, false);
		m_AnimObj["Story_btn_trade"].transform.gameObject.SetActive(true);
		m_Clicks["TradeButton"].m_Action = ()=>{
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			MyPageTransControl.Instance.Trans("EventTradeMenu",null);
		};
		m_Clicks["InfoButton"].m_Action = ()=>{
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			// With an empty or null URL from the XML, the button only plays the tap sound.
			string base_url = m_XMLParam.m_WebInfoURL;
			string page		= m_XMLParam.m_WebInfoPage;
			if (string.IsNullOrEmpty(base_url) == false) {
				OpenWebView(base_url, page, "イベント詳細");
			}
		};
		m_Clicks["RewardButton"].m_Action = ()=>{
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			string base_url = m_XMLParam.m_WebRewardURL;
			string page		= m_XMLParam.m_WebRewardPage;
			if (string.IsNullOrEmpty(base_url) == false) {
				OpenWebView(base_url, page, "報酬リスト");
			}
		};

		// Clears nodes from any earlier Begin so that pages are not built twice.
		DestroyNode();
		// 表示開始位置を探す.
		var first_view = 0;
		EventQuestContainer event_last = dataContainer.getCurrentEventQuest();
		Debug.Log("event data "+event_last);
		if(event_last!=null){
			//最後のデータ
			int last_quest_id = event_last.quest[0].quest[0].id;
			// Matches on the first quest id of the first quest group. FindIndex returns -1 when
			// nothing matches, and the next line clamps that to page 0.
			first_view = System.Array.FindIndex( dataContainer.Storylist, x => x.quest[0].quest[0].id == last_quest_id );
			first_view = Mathf.Max(first_view,0);
		}

		// 表示開始位置を調整
		int quest_idx = 0;
		// Sums quest counts page by page up to the first page holding a new quest. For example,
		// with 3, 3 and 3 quests and a new quest on page 1, quest_idx becomes 6; if
		// ActiveNewStoryQuest was 3, the view jumps to page 1. If no page has a new quest,
		// quest_idx ends as the total count.
		for( int p = 0; p < m_PageData.Count; p++ )
		{
			QuestDataContainer[] data = m_PageData[ p ].m_Quest;
			quest_idx += data.Length;
			if( !System.Array.Exists( data, x => x.disp_new ) ) continue;

			if( quest_idx > dataContainer.ActiveNewStoryQuest ){
				first_view = p;
			}
			break;
		}
		// Stores the count so a later Begin jumps only when a new quest appears beyond this point.
		dataContainer.ActiveNewStoryQuest = quest_idx;

		// Applies only while the start page is still 0 and at least 3 quests were counted. If no
		// page was selected before (-1), it uses (quest_idx / 3) - 1; for example, 9 quests give
		// page 2. Otherwise it restores the page saved by onCenter.
		if ( first_view == 0 && quest_idx >= 3) {
			// 前回選んでたページを継承
			if (dataContainer.SelectNewStoryQuest == -1) {
				first_view = ( quest_idx / 3 ) - 1;
			} else {
				first_view = dataContainer.SelectNewStoryQuest;
			}
		}

		m_PageNode = new List< StoryQuestNode >();
		// The modulo keeps the start inside the page list. A zero-length list would divide by zero
		// here.
		m_ViewIndex = first_view % m_PageData.Count;
		for ( int p = 0; p < m_PageData.Count; p++ )
		{
			// Builds the nodes in rotated order so node 0 shows the start page. For example, with
			// 4 pages and first_view 2, the nodes show pages 2, 3, 0 and 1.
			int idx = ( first_view + p ) % m_PageData.Count;
			var node = StoryQuestNode.GetInstanceNewNode( m_PageNodePivot );
			node.transform.localPosition = new Vector3( p * 1.0f, 0 );
			var pdata = m_PageData[ idx ];
			node.SetAtlas( m_Atlas );
			bool is_date_calc = false;
			string date_after_start = string.Empty;
			// Only the page whose number equals the event's stage, and only while is_after is
			// false, receives the date data for the date calculation.
			if(m_EventInfo.is_after == false && pdata.m_No == m_EventInfo.stage){
				is_date_calc = true;
				date_after_start = m_EventInfo.date_after_start;
			}

			node.SetParam( pdata.m_No, pdata.m_Element, pdata.m_Quest, GetInstance(), m_XMLParam.m_StageNum,is_date_calc,date_after_start );
			m_PageNode.Add( node );
		}

		// Runs after every node exists, so the grid, wrap sorting and recentering all see the full
		// set.
		m_PageNodePivot.GetComponent<GridItemList>().Init();
		m_PageNodePivot.GetComponent<UIWrapContent>().SortBasedOnScrollMovement();
		m_CenterOnChild.Recenter();

		string helpKey = "NewStoryQuestMenuPop";
		System.Action helpAction = ()=>{
			var helpPage = HelpPagePopup.Instance.GetComponent<HelpPagePopup>();
			helpPage.Open( HelpPagePopup.GetHelpPageFile( helpKey ), helpKey );
		};
		// The help action is passed in either case. The button is active only when a help page
		// exists for this key.
		if ( HelpPagePopup.isHelpPage( helpKey ) ) {
			MenuFrame.SetActiveHelpButton( true, helpAction );
		}else{
			MenuFrame.SetActiveHelpButton( false, helpAction );
		}

		dataContainer.IsNewStoryQuest = true;
		m_MenuState = MenuState.Run;
	}

	void OpenWebView(string base_url, string page, string title) {
		// When the current menu code has a help page, the help popup opens instead of a web view.
		// The key is the menu code with the title appended.
		if(HelpPagePopup.isHelpPage(MyPageTransControl.Instance.GetNowCode)) {
			HelpPagePopup helpPageObj = HelpPagePopup.Instance.GetComponent<HelpPagePopup>();
			helpPageObj.Open( HelpPagePopup.GetHelpPageFile(MyPageTransControl.Instance.GetNowCode), MyPageTransControl.Instance.GetNowCode + title );
			return ;
		}

		// Keeps a reference so Prev closes the popup instead of navigating back. The close
		// callback clears it.
		MyWebViewObject = Global.CreateWebViewObject();			
		MyWebViewObject.gameObject.GetComponent<WebViewPopup>().Opening(
			new WebViewPopup.InitialState().Set( title, dataContainer.InfoURL + base_url, ()=>{
				MyWebViewObject = null;
			})
			.SetURLParameter(string.Format("&page={0}", page))
			.SetReceiver( (link) => {
				CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
				// A link tapped inside the web content switches menus. The popup closes only when
				// ChangeMenu reports success.
				if ( MainMenu.GetInstance().ChangeMenu( link, Manager ) ) {
					MyWebViewObject.gameObject.GetComponent<WebViewPopup>().Close();
				}
			} )
			.SetFullMode( new WebViewPopup.InitialState.CloseButtonInfo( (int)(Screen.width*0.9f), 60, 0 ) )
			.SetFullModeAction(
				new WebViewPopup.InitialState.FullModeAction(
					()=>{ Global.SetActiveCompletion( MainMenu.GetInstance().hasRoot, false ); },
					()=>{ Global.SetActiveCompletion( MainMenu.GetInstance().hasRoot,  true ); }
				)
			)
		);
	}

	/// <summary>
	/// 全ての子供のAtlas参照をセットする.
	/// </summary>
	/// <param name="atlas">Atlas.</param>
	private void SetAtlas( UIAtlas atlas )
	{
		// Includes inactive children. Sprites that already have an atlas keep it, and only those
		// with none receive the event atlas.
		UISprite[] nodes = GetComponentsInChildren<UISprite>(true);
		foreach (var sprite in nodes) {
			if(sprite.atlas != null){
				continue;
			}
			sprite.atlas = atlas;
		}
	}

	public override void End()
	{
		base.End();
		// Stops coroutines before this object and its children are destroyed below.
		StopAllCoroutines();
		DestoryAnim();
		DestroyNode();
		Destroy( this.gameObject );
	}
	/// <summary>
	/// Reads Storylist[0], so it expects at least one quest list entry; an empty array throws
	/// IndexOutOfRangeException.
	/// </summary>
	private void SetEventQuestData(EventQuestContainer[] _data) {
		dataContainer.Storylist = _data ;
		m_EventData = dataContainer.Storylist[0].eventdata;

		List<PageData> page_data = new List<PageData>();
		for( int i = 0; i < dataContainer.Storylist.Length;i++)
		{
			PageData pd = new PageData();
			pd.m_No		= i;
			pd.m_Element= dataContainer.Storylist[i].eventdata.element;
			pd.m_Quest	= dataContainer.Storylist[i].quest;
			page_data.Add( pd );
		}
		m_PageData = page_data;

		// Captures the original page count before any duplication. The scroll buttons and the page
		// modulo use this count, not the padded list length.
		var view_button_count = m_PageData.Count;
		// 例外対処
		if ( view_button_count == 2 ) {
			// 最小単位が3以上必要なので 0,1 を 2,3へコピペ（紛らわしいので !limitedとか消すなら見直し必要）
			m_PageData.Add( m_PageData[0] );
			m_PageData.Add( m_PageData[1] );
		}
		m_ScrollButton.Initialize( view_button_count );
		m_CenterOnChild.onCenter = ( UnityEngine.GameObject center_obj ) => {
			// Converts the centered node back to a real page. For example, with 2 pages padded to
			// 4, m_ViewIndex 1 and centered node 2, the saved page is (2 + 1) % 2 = 1.
			var idx = m_PageNode.FindIndex ( x => x.gameObject == center_obj );
			m_ScrollButton.Update( idx % view_button_count );
			dataContainer.SelectNewStoryQuest = ( ( idx + m_ViewIndex ) % view_button_count );
		};
	}

	private void RequestData( System.Action complete ){
		// イベント情報.
		System.Action story_event_top = null;

		// The delegate is declared before it is assigned so the lambda can pass itself to
		// PopupError as the retry action, which repeats the whole request.
		story_event_top = ()=>{
			// WaitIcon.
			WaitIcon.Go();

			dataContainer.Cm.setTask ( dataContainer.Con.GetStoryEventTop2( (GetStoryEventTopRes)=>{

				if( GetStoryEventTopRes.Rescode == CompleteResponse.ResCode.OK)
				{
					m_GameParam = new GameParam();
					dataContainer.LastGetCommonStoryInfo = Time.realtimeSinceStartup;
					m_GameParam.m_GachaID = GetStoryEventTopRes.GachaId;
					m_GameParam.m_GachaType = GetStoryEventTopRes.GachaType;
					// Only the first StoryEventInfo element is used. It later selects the XML
					// entry and the dated stage.
					m_EventInfo = GetStoryEventTopRes.StoryEventInfo[0];
					m_GameParam.m_Info	= m_EventInfo.date_info;
					m_Labels["InfoLabel"].text = m_EventInfo.date_info;
					m_Labels["ItemNum1"].text = m_EventInfo.drop_item1.ToString();
					m_Labels["ItemNum2"].text = m_EventInfo.drop_item2.ToString();
					m_Labels["ItemNum3"].text = m_EventInfo.drop_item3.ToString();
					SetEventQuestData( GetStoryEventTopRes.QuestList.ToArray() );

					if( complete != null ){
						//ローディング中です終了
						complete();
					}
				} else {
					PopupError.Open( null, story_event_top );
				}
				
			}, PopupError.GetHandler( story_event_top ), ()=>{ }, ( progress )=>{
                WaitIcon.Progress( progress );
            } ));
		};
		story_event_top();
	}

	private void RequestXml( System.Action complete ){
		// イベント情報.
		System.Action get_xml = null;

		get_xml = ()=>{
            // WaitIcon.
			WaitIcon.Go();
			
			// This uses the same self-referencing retry pattern as RequestData. On success the
			// layout XML is parsed before complete runs.
			dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml( "NewStoryQuest.xml", ( GetLayoutXmlRes ) =>  {
				dataContainer.Cm.finish();
				if (GetLayoutXmlRes.Rescode == CompleteResponse.ResCode.OK) {
					DecompressSwitching(GetLayoutXmlRes.XmlData);
					if ( complete != null ){
						complete();
					}
				} else {
					PopupError.Open( null, get_xml );
				}
			}, PopupError.GetHandler( get_xml ), ()=>{ }, ( progress )=>{
                WaitIcon.Progress( progress );
            } ));
		};
		get_xml();
	}

	/// <summary>
	/// Only version "0.1" is parsed; any other version leaves m_XMLParam as it was. A root without
	/// a Version child throws NullReferenceException.
	/// </summary>
	private void DecompressSwitching(string xml_text) {
		XmlDocument xmlDoc = new XmlDocument();
		// A null resolver stops the parser from loading external entities or DTDs.
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(xml_text);
		XmlElement root = xmlDoc.DocumentElement;

		switch (root["Version"].InnerText) {
		case "0.1":
		DecompressXmlVer_0_1(xml_text);
			break;
		default:
			break;
		}
	}

	private void DecompressXmlVer_0_1(string xml_text) {
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(xml_text);
		XmlElement root = xmlDoc.DocumentElement;

		var datas = root.GetElementsByTagName("QuestData");
		m_XMLParam = null;
		XMLParam default_param = null;
		// An entry with id -1 supplies the defaults, and an entry whose id equals event_story2_id
		// is the match. Entries with no children or no id are skipped. If several entries match,
		// the last one wins. A non-numeric id makes int.Parse throw.
		foreach (XmlElement quest_data in datas) {
			if (quest_data.HasChildNodes == false) {
				continue ;
			}
			XmlNode id = quest_data.Attributes["id"];
			if (id == null) {
				continue ;
			}

			var id_num = int.Parse(id.Value);
			if (id_num == -1) {
				//初期値だから代入に回さない
				default_param = new XMLParam();
				GetXMLData(default_param, quest_data);
				continue ;
			} else if (id_num != m_EventInfo.event_story2_id) {
				continue ;
			}

			m_XMLParam = new XMLParam();
			GetXMLData(m_XMLParam, quest_data);
		}
		// ここで初期値を突っ込むと、初期値がid=-1番目に並んでいないISOでバグる
		if (m_XMLParam == null) {
			// 初期値を採用
			m_XMLParam = default_param;
		}
	}

	/// <summary>
	/// Fields absent from the entry keep their defaults, and unknown elements are ignored. A
	/// missing page attribute becomes an empty string. A non-numeric StageNum throws.
	/// </summary>
	private void GetXMLData(XMLParam param, XmlNode quest_data) {
		foreach (XmlNode node in quest_data.ChildNodes) {
			switch (node.LocalName) {
			case "BGUrl":
				param.m_BGUrl = node.InnerText;
				break;
			case "AtlasUrl":
				param.m_AtlasUrl = node.InnerText;
				break;
			case "StageNum":
				param.m_StageNum = int.Parse(node.InnerText);
				break;
			case "WebviewInfo":
				param.m_WebInfoURL = node.InnerText;
				XmlNode page = node.Attributes["page"];
				if( page != null ){
					param.m_WebInfoPage = page.Value;
				} else {
					param.m_WebInfoPage = string.Empty;
				}
				break;
			case "WebviewReward":
				param.m_WebRewardURL = node.InnerText;
				XmlNode page_reward = node.Attributes["page"];
				if( page_reward != null ){
					param.m_WebRewardPage = page_reward.Value;
				} else {
					param.m_WebRewardPage = string.Empty;
				}
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// The three loads run one after another, and complete runs after the animations finish.
	/// </summary>
	private void RequestAssetbundle( System.Action complete ){
		LoadBG( ()=>{
			LoadAtlas(()=>{
				LoadBonusAnim(()=>{
					if ( complete != null ){
						complete();
					}
				});
			});
		});
	}

	private void LoadBG(System.Action complete) {
		System.Action<GameObject> next_ = ( GameObject obj ) => {
			// The loaded prefab is instantiated as a child of this menu, keeping its local
			// transform, so End's destruction of the menu removes it too.
			m_BGObj = Instantiate( obj, Vector3.zero, Quaternion.identity );
			m_BGObj.transform.SetParent( this.transform, false );
			if ( complete != null ){
				complete();
			}
		};
		LoadAssetBundle( m_XMLParam.m_BGUrl, next_ );
	}
	private void LoadAtlas(System.Action complete) {
        System.Action<GameObject> next_ = ( GameObject obj ) => {
			// The atlas component is taken from the loaded asset directly, without instantiating
			// it.
			m_Atlas = obj.GetComponent<UIAtlas>();
			if ( complete != null ){
				complete();
			}
		};
		LoadAssetBundle( m_XMLParam.m_AtlasUrl, next_ );
	}

	/// <summary>
	/// Loads the three animation prefabs one at a time. Each callback stores the result under the
	/// head name, removes that name and calls load again; when the list is empty, complete runs.
	/// Instances are parented under StoryQuest.GetInstance() and hidden until Begin or
	/// SetSummonLink shows them.
	/// </summary>
	private void LoadBonusAnim(System.Action complete) {
		//読み込み順がきちんとしないといけないので、再帰で読みこむ。
		List<string> anim_list = new List<string>();
		anim_list.Add("Story_btn_gacya");
		anim_list.Add("Story_tokkou");
		anim_list.Add("Story_btn_trade");
		
		m_AnimObj = new Dictionary<string,GameObject>();

		System.Action load = null;
		load = ()=>{
			System.Action<GameObject> next_ = ( GameObject obj ) => {
				GameObject bonus = Instantiate( obj, Vector3.zero, Quaternion.identity );
				bonus.transform.SetParent( StoryQuest.GetInstance().transform, false );
				bonus.SetActive(false);
				m_AnimObj.Add( anim_list[0], bonus );
				anim_list.RemoveAt(0);
				load();
			};
			
			if (anim_list.Count > 0) {
				LoadAssetBundle( "Event/StoryQuest/"+anim_list[0], next_ );
			} else {
				if ( complete != null ){
					complete();
				}
			}
		};

		// The drop-item textures are cached in dataContainer. When the cache exists, the textures
		// are assigned and the animation chain starts at once. Otherwise the three textures are
		// loaded, filling both the cache and the UI.
		if (dataContainer.NewStoryQuestItem != null) {
			for (int i = 0; i < 3; i++) {
				m_EventItem[i].mainTexture = dataContainer.NewStoryQuestItem[i];
			}
			load();
		} else {
			dataContainer.NewStoryQuestItem = new Texture[3];
			string[] list = { "tx_q_event_item1", "tx_q_event_item2", "tx_q_event_item3"};
			for (int i = 0; i < 3; ++i) {
				// Copies the loop index so each callback writes its own slot.
				int idx = i;
				AssetBundleLoadAuto.GetInstance (null).LoadStartDefaultRetry ("Event/DropItem/" + list[i], (asset) => {
					dataContainer.NewStoryQuestItem[idx] = ((GameObject)asset).GetComponent<UITexture>().mainTexture;
					m_EventItem[idx].mainTexture = dataContainer.NewStoryQuestItem[idx];
					m_EventItemLoadCount++;
					if (m_EventItemLoadCount == 2) {
						load();
					}
				});
			}
		}
	}

	/// <summary>
	/// Treats every loaded asset as a GameObject. A null callback discards the result.
	/// </summary>
	private void LoadAssetBundle( string path, System.Action<GameObject> next_ ){
		AssetBundleLoadAuto.GetInstance ( null ).LoadStartDefaultRetry ( path, ( asset ) => {
			if ( next_ != null ){
				GameObject bonus = ( GameObject )asset;
				next_( bonus );
			}
		} );
	}

	/// <summary>
	/// クエストへのリンクのノードを破棄します
	/// </summary>
	private void DestroyNode(){
		// Uses DestroyImmediate so the old nodes are gone before Begin builds new ones in the same
		// frame.
		if ( m_PageNode == null ){
			return ;
		}
		foreach (var node in m_PageNode) {
			DestroyImmediate( node.gameObject );
		}
		m_PageNode.Clear();
	}

    /// <summary>
    /// Animationを破棄する
    /// </summary>
    private void DestoryAnim(){
		// Destroys every spawned animation instance and empties the map. End calls it before
		// destroying the menu.
		if ( m_AnimObj == null ){
			return ;
		}
		foreach (var obj in m_AnimObj.Values) {
			GameObject.Destroy( obj );
		}
		m_AnimObj.Clear();
	}

	private void SetSummonLink() {
		// A gacha id of -1 hides the link button so it cannot be tapped.
		if (m_GameParam.m_GachaID == -1) {
			// リンクなしは触れらないように.
			m_Clicks["LotoLink"].gameObject.SetActive(false);
		} else {
			m_Clicks["LotoLink"].gameObject.SetActive(true);
			Transform bonus;
			bool change_pos = true;
			if (dataContainer.CommonStoryInfo != null)
			{
				int offset_tokkou = -1;
				if (offset_tokkou > -1) {
					//傷ガチャの種類を表示切替
					bool is_tokkou_display = false;
					bonus = m_AnimObj["Story_tokkou"].transform;
					string tokkou_name = "Story_bonus_tokkou"+offset_tokkou.ToString();
					for (int i = 0; i < bonus.childCount; i++) {
						var child = bonus.GetChild(i).gameObject;
						if (child.name == tokkou_name) {
							child.SetActive(true);
							is_tokkou_display = true;
						} else {
							child.SetActive(false);
						}
					}
					if (is_tokkou_display == false) {
						bonus = m_AnimObj["Story_btn_gacya"].transform;
						change_pos = false;
					}
				} else {
					bonus = m_AnimObj["Story_btn_gacya"].transform;
					change_pos = false;
				}
			} else {
				bonus = m_AnimObj["Story_btn_gacya"].transform;
				change_pos = false;
			}

			// The x offset is -420 when the bonus animation is shown and -422 for the plain gacha
			// animation.
			if (change_pos) {
				m_Clicks["LotoLink"].transform.localPosition = new Vector3(-420,-19,0);
			} else {
				m_Clicks["LotoLink"].transform.localPosition = new Vector3(-422,-19,0);
			}

			bonus.SetParent(m_Clicks["LotoLink"].transform, false);
			bonus.gameObject.SetActive(true);

			// ガチャ表示の場合はスケール効果をToggleにする.
			UIButtonScale btn_scale = m_Clicks["LotoLink"].GetComponent<UIButtonScale>();
			if (btn_scale != null) {
				btn_scale.tweenTarget = bonus;
			}
		
			m_Clicks["LotoLink"].m_Action = () => {
				CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
				// Opens the gacha menu with the gacha type returned by the server.
				MyPageTransControl.Instance.Trans("LotoMenuID", new MyPageTransControl.LOTO_INFO(m_GameParam.m_GachaType, -1));
			};
		}
	}

	public override bool Prev()
	{
		CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
		// Back closes an open web view first. Otherwise it navigates to the previous menu. It
		// always reports the input as handled.
		if ( MyWebViewObject == null ) {
			MyPageTransControl.Instance.Back();
		} else {
			MyWebViewObject.gameObject.GetComponent<WebViewPopup>().Close();
		}
		return true;
	}

	/// <summary>
	/// Gacha values from the event-top response. An id of -1 means no gacha link is shown.
	/// </summary>
	private class GameParam {
		public int m_GachaID = 0;
		public int m_GachaType = 0;
		public string m_Info;
	}

	/// <summary>
	/// Values read from the layout XML entry. They supply the asset bundle paths, the stage count
	/// and the web view targets.
	/// </summary>
	private class XMLParam {
		public string	m_BGUrl		= null;
		public string	m_AtlasUrl	= null;
		public int	m_StageNum	= 0;
		public string	m_WebInfoURL		= null;
		public string	m_WebInfoPage		= null;
		public string	m_WebRewardURL		= null;
		public string	m_WebRewardPage		= null;
	}

	/// <summary>
	/// m_No is the index into dataContainer.Storylist. Padded duplicates share the same PageData
	/// objects.
	/// </summary>
	private class PageData {
		public int					m_No		= 0;
		public int					m_Element	= 0;
		public QuestDataContainer[]	m_Quest		= null;
	}
}
