/*
 * Drives the story-quest menu screen: it builds one page per story entry, fetches event data, a
 * layout XML and asset bundles, then lays out pages, bonus animations, reward windows and web
 * links. Initialize fills m_PageData, then runs RequestData, RequestXml and RequestAssetbundle in
 * sequence, each starting the next from its success callback; m_IsInitComplete turns true only at
 * the end of that chain. Begin reads the state the chain leaves behind (m_GameParam, m_XMLParam,
 * m_Atlas, m_AnimObj), so it must run after IsInitializeEnd reports true. After the bonus
 * animation, the result window opens, and closing it starts a chain of present windows. End stops
 * coroutines and destroys the animations, the page nodes and this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml; //追加
using LitJson.CalreTo;


// メインメニュー(TopMenu) ＞ クエスト(Quest) ＞ ストーリークエスト(StoryQuestMenu)
public class StoryQuest : MenuBaseSingleton<StoryQuest>
{
	// ゲームパラメータ
	private class GameParam
	{
		/// <summary>
		/// Filled in RequestData from the first NextReward entry. Its present feeds the item icon,
		/// the reward label and the result window, and its point is the next target shown there.
		/// </summary>
		public StoryEventPointRewardContainer m_NextReward; //次の報酬が獲得できるポイントデータ

		public int m_TotalPoint;		//うちのポイント
		public int m_NextRewardPoint;	//次のポイント数

		public string m_Text1;			//トータルメダル獲得枚数表示テキスト
		public string m_Text2;			//ジム解放メダル枚数表示テキスト

		public int m_LastGetPoint;		//前回取得ポイント数
		public int m_LastGetPointBonus2;//前回取得ポイント数（ボーナス2）
		public int m_LastGetPointBonus3;//前回取得ポイント数（ボーナス3）
		public int m_LastGetPointSpUnit;//前回取得ポイント数（スペシャルユニット）
		public StoryEventPointRewardContainer[] m_LastGetRewardList; //前回取得した報酬リスト

		/// <summary>
		/// A value of -1 makes SetSummonLink hide the gacha link. m_GachaType is passed on when
		/// that link is tapped.
		/// </summary>
		public int m_GachaID;   //ガチャID
		public int m_GachaType; //ガチャタイプ
	}

	// XMLパラメータ
	private class XMLParam
	{
		/// <summary>
		/// Filled by GetXMLData from the child elements of the matching QuestData node, or of the
		/// default node whose id is -1.
		/// </summary>
		public string m_BGUrl;
		public string m_AtlasUrl;

		public int m_StageNum;

		public string m_WebInfoURL;		// イベント詳細画面
		public string m_WebInfoPage;	// 初回表示フラグ
		public string m_WebRewardURL;	// 報酬リスト一覧画面
		public string m_WebRewardPage;	// 初回表示フラグ
	}

	// ページ用データ
	private class PageData
	{
		/// <summary>
		/// Index of the source entry in dataContainer.Storylist. Pages duplicated in Initialize
		/// keep their original number.
		/// </summary>
		public int m_No;
		public int m_Element;
		public QuestDataContainer[] m_Quest;
	}

	// メニュー状態
	private enum MenuState
	{
		/// <summary>
		/// In the shown code only Run is ever assigned, at the end of Begin.
		/// </summary>
		Non = 0,

		Run,        // 実行中

		AppReview, // アプリレビュー中
		WebView,	// Webビュー表示中

	};

	// 引き継ぎ中フラグ
	public bool IsPageKeeping
	{
		get { return m_Keeping; }
		private set { m_Keeping = value; }
	}

	[SerializeField] private Transform m_PageNodePivot;	// ページノードの親
	[SerializeField] private Transform m_ItemFrame;	// ポイント交換報酬のアイコン表示フレーム

	[SerializeField] private ScrollButton m_ScrollButton;
	[SerializeField] private UICenterOnChild m_CenterOnChild;

	[SerializeField] private Transform m_BonusAnimCamera; //イベントアニメ背景
	[SerializeField] private Transform m_BonusTime; //イベント時間表示

	private MenuState m_MenuState;		// メニュー状態
	private bool m_Keeping;		// 交換中

	private GameParam m_GameParam;		// ゲームパラメータ
	private XMLParam m_XMLParam;		// XMLパラメータ

	private List<PageData> m_PageData;			// ページ用データ

	private List<StoryQuestNode> m_PageNode;	// ページのリスト(ノーマル)

	private GameObject m_BGObj;		// 背景オブジェクト
	private UIAtlas m_Atlas;		// 共通アトラス

	/// <summary>
	/// Keyed by the asset names listed in LoadBonusAnim. Each instance starts inactive until a
	/// method reparents and activates it.
	/// </summary>
	private Dictionary<string,GameObject> m_AnimObj; //イベント背景アニメ

	/// <summary>
	/// Taken from the first Storylist entry. Its questlist_event_id is sent to the server and
	/// selects the XML settings.
	/// </summary>
	private QuestlistEventContainer m_EventData; //Web番SE　EventDataContainerはないためQuestlistEvent

	// それぞれの情報
	private Dictionary<string, UILabel> m_Labels;		// ラベル
	private Dictionary<string, UISprite> m_Sprites;		// スプライト
	private Dictionary<string, OnClickCallAction> m_Clicks;		// クリック

	/// <summary>
	/// False from the start of Initialize until the last asset bundle in the load chain has
	/// arrived.
	/// </summary>
	private bool m_IsInitComplete; //初期化チェックフラグ

	/// <summary>
	/// Animator chosen by SetStartBonusAnim. WaitAnimFinish polls it.
	/// </summary>
	private Animator m_PlayAnim;

	/// <summary>
	/// インスタンス取得
	/// </summary>
	public static StoryQuest GetInstance()
	{
		// Resource path handed to the base singleton loader.
		string load_path = "Prefabs/MyPage/Quest/Story/StoryQuest";

		return GetInstance(load_path);
	}

	// Use this for initialization
	protected override void Awake()
	{
		base.Awake();

		// The three lookups are keyed by string and read later by fixed keys such as
		// "TotalPointValue" and "LotoLink".
		m_Labels = MyPageUtility.ListupComponent<UILabel>(gameObject, false);
		m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject, false);
		m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject, false);

		// 非アクティブ
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Builds the page list, wires scroll centering to the scroll buttons, and starts the request
	/// chain that ends by setting m_IsInitComplete.
	/// </summary>
	public override void Initialize()
	{
		// 基底
		base.Initialize();

		//イベントデータ
		m_EventData = dataContainer.Storylist[0].eventdata; //1つ目のゲットが必要なもの　

		//ページ作製

		//すべてのメダルを利用
		List<PageData> list = new List<PageData>();
		// One page per story entry, carrying that entry's element and quest array.
		for(int i = 0; i < dataContainer.Storylist.Length; ++i)
		{
			PageData d = new PageData();
			d.m_No = i;
			d.m_Element = dataContainer.Storylist[i].eventdata.element;
			d.m_Quest = dataContainer.Storylist[i].quest;
			
			list.Add(d);
		}

		m_PageData = list;

		int view_button_count = m_PageData.Count;
		// With exactly two pages the list is doubled to four in the order 0,1,0,1, so the wrapping
		// scroll has enough nodes. view_button_count stays 2, so the buttons still show two pages.
		if(view_button_count == 2)
		{
			m_PageData.Add(m_PageData[0]);
			m_PageData.Add(m_PageData[1]);
		}

		m_ScrollButton.Initialize(view_button_count);
		m_CenterOnChild.onCenter = (center_obj) =>
		{
			// Maps the centered node back to a button index by taking the modulo. With four nodes
			// built from two pages, node index 3 gives 3%2 = 1.
			int center = m_PageNode.FindIndex((x) => x.gameObject == center_obj);
			m_ScrollButton.Update(center%view_button_count);
		};

		// 初期化チェックフラグ
		m_IsInitComplete = false;

		//遷移準備
		RequestData(
		() => {
			// Each step starts the next only on success. A failed request retries through its own
			// error popup and does not move on.
			RequestXml(
			() => {
				RequestAssetbundle(
				() => {
					// 初期化チェックフラグ
					m_IsInitComplete = true;
				});
			});
		});
		
	}

	public override bool IsInitializeEnd ()
	{
		return m_IsInitComplete;
	}

	public override void Begin()
	{
		base.Begin();

		//クリーン　ローディング表示停止
		WaitIcon.Stop();

		// Reset here and again in the return handler before leaving for the event quest menu.
		dataContainer.LoadXmlCount = 0;

		//メニューのセットアップ
		{
			MenuStatusBar statusbar = MenuStatusBar.GetInstance();
			
			statusbar.SetHpExpBar_Return(() => {
				dataContainer.LoadXmlCount = 0;
				MyPageTransControl.Instance.Trans("EventQuestMenu", true);
			});

			MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.EventQuest);
		}

		// アトラス更新
		SetAtlas(m_Atlas);

		// SetSummonLink and SetBonusTime read m_AnimObj and CommonStoryInfo, which the request
		// chain filled during Initialize.
		SetSummonLink();
		SetBonusTime();

		// ポイント交換報酬のアイテム表示
		{
			ItemIcon.Param param = new ItemIcon.Param(m_GameParam.m_NextReward.present);
			ItemIcon itemIcon = ItemIcon.GetInstance(m_ItemFrame);
			itemIcon.Set(param, 0.6f, 0.7f);
		}

		// ラベル更新
		{	
			UILabel totalValue = m_Labels["TotalPointValue"];
			totalValue.text = m_GameParam.m_Text1;

			// トータル獲得枚数の「枚」の位置を調整
			float pos_x = totalValue.transform.localPosition.x + (totalValue.width / 2f);
			Vector3 unit_pos = m_Labels["TotalPointUnit"].transform.localPosition;
			unit_pos.x = pos_x;
			m_Labels["TotalPointUnit"].transform.localPosition = unit_pos;

 			m_Labels["NextPoint"].text = m_GameParam.m_Text2;
			m_Labels["Reward"].text = m_GameParam.m_NextReward.present.name;
		}

		// クリック設定
		{
			// イベント詳細
			m_Clicks["InfoButton"].m_Action = () =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				string url = m_XMLParam.m_WebInfoURL;
				string page = m_XMLParam.m_WebInfoPage;
				// An empty URL from the XML makes the button only play the tap sound.
				if (!string.IsNullOrEmpty(url))
				{
					OpenWebView(url, page, "イベント詳細");
				}
			};

			// 報酬リスト
			m_Clicks["RewardButton"].m_Action = () =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				string url = m_XMLParam.m_WebRewardURL;
				string page = m_XMLParam.m_WebRewardPage;
				if (!string.IsNullOrEmpty(url))
				{
					OpenWebView(url, page, "報酬リスト");
				}
			};
		}

		// Removes nodes left by an earlier Begin before the list is rebuilt below.
		DestroyNode();

		int page_start_node_no = 0;
		EventQuestContainer current_quest = dataContainer.getCurrentEventQuest();

		Debug.Log("event data " + current_quest);

		// 現在クリア中の地域に移動
		if (current_quest != null)
		{
			// Finds the story entry whose first quest id matches the current event quest.
			// FindIndex returns -1 when there is no match, which the clamp turns into 0.
			int last_quest_id = current_quest.quest[0].quest[0].id;
			page_start_node_no = System.Array.FindIndex<EventQuestContainer>(dataContainer.Storylist, (x) => x.quest[0].quest[0].id == last_quest_id);

			// 最初期 図鑑持込データ　問題回避
			page_start_node_no = System.Math.Max(page_start_node_no, 0);
		}

		//NEWクエストがあったらやめる
		int data_num_total = 0;
		// A page holding any quest flagged disp_new overrides the start page. Only quest counts up
		// to that page go into data_num_total.
		for(int i = 0; i < m_PageData.Count; ++i)
		{
			QuestDataContainer[] quest = m_PageData[i].m_Quest;
			data_num_total += quest.Length;

			if(System.Array.Exists(quest, (x)=> x.disp_new))
			{
				 page_start_node_no = i;
				 break;
			}

		}

		//無限ループしてしまうので回避
		//9番目NEWデータなしの状況だけ特殊対応　のためボスがグレになって埋まってしまい次に遷移できない
		if(page_start_node_no == 0 && data_num_total == 9)
		{ 
			page_start_node_no = 2;
		}

		// ページ更新
		m_PageNode = new List<StoryQuestNode>();
		for(int i = 0; i < m_PageData.Count; ++i)
		{
			// Rotates so the start page comes first. With 3 pages and a start of 1, nodes show
			// pages 1, 2, 0 at x = 0, 1, 2.
			int page_no = (page_start_node_no + i) % m_PageData.Count;

			StoryQuestNode node = StoryQuestNode.GetInstance(m_PageNodePivot);
			node.transform.localPosition = new Vector3(1f * i, 0f);

			PageData p = m_PageData[page_no];

			node.SetAtlas(m_Atlas);

			GameObject obj = null;
			// A feever_start_stat of 1 or 2 picks the matching bonus-up animation. Any other value
			// passes null to SetBonusSign.
			if (dataContainer.CommonStoryInfo.feever_start_stat == 1)
			{
				obj = m_AnimObj["Story_bonus_up1"];
			}
			else if(dataContainer.CommonStoryInfo.feever_start_stat == 2)
			{
				obj = m_AnimObj["Story_bonus_up2"];
			}
			else
			{
				// 何もしない
			}
			node.SetBonusSign(dataContainer.CommonStoryInfo.feever_start_stat, obj);

			//初期化
			node.SetParam(p.m_No, p.m_Element, p.m_Quest, StoryQuest.GetInstance(), m_XMLParam.m_StageNum);

			m_PageNode.Add(node);			
		}

		// The nodes are laid out by the grid and wrap components after all of them exist, and then
		// the centering is applied again.
		m_PageNodePivot.GetComponent<GridItemList>().Init();

		m_PageNodePivot.GetComponent<UIWrapContent>().SortBasedOnScrollMovement();
		m_CenterOnChild.Recenter();

		// Either starts the bonus animation, whose end opens the result window, or opens the
		// result window at once.
		SetStartBonusAnim();

		dataContainer.IsNewStoryQuest = false;

		// メニュー状態更新
		m_MenuState = MenuState.Run;
	}

	/// <summary>
	/// Records the layer-0 state when it starts and waits one frame at a time until the animator
	/// leaves that state. It then hides the animation camera and opens the result window.
	/// </summary>
	System.Collections.IEnumerator WaitAnimFinish()
	{
		AnimatorStateInfo state = m_PlayAnim.GetCurrentAnimatorStateInfo(0);
		while(m_PlayAnim.GetCurrentAnimatorStateInfo(0).fullPathHash == state.fullPathHash)
		{
			yield return null;
		}

		m_BonusAnimCamera.gameObject.SetActive(false);

		OpenResultWindow();
	}

	private void SetStartBonusAnim()
	{
		// The camera is shown only for a new bonus (is_new_feever == 1). feever_stat then chooses
		// animation 1 or 2.
		m_BonusAnimCamera.gameObject.SetActive(dataContainer.CommonStoryInfo.is_new_feever == 1);
		if (dataContainer.CommonStoryInfo.is_new_feever == 1)
		{
			if (dataContainer.CommonStoryInfo.feever_stat == 1)
			{
				m_PlayAnim = m_AnimObj["Story_bonusAnim1"].GetComponent<Animator>();
			}
			else if (dataContainer.CommonStoryInfo.feever_stat == 2)
			{
				m_PlayAnim = m_AnimObj["Story_bonusAnim2"].GetComponent<Animator>();
			}

			if (m_PlayAnim != null)
			{
				// Sets every AudioSource under the animation, inactive ones included, to the
				// current SE volume before playback.
				AudioSource[] anim_se_cell = m_PlayAnim.GetComponentsInChildren<AudioSource>(true);
				foreach (AudioSource player in anim_se_cell)
				{
					player.volume = CommonAudio.GetSeVolume();
				}

				m_PlayAnim.transform.SetParent(m_BonusAnimCamera, false);
				m_PlayAnim.gameObject.SetActive(true);
				m_PlayAnim.Play(0);
				//スキップ設定
				m_Clicks["BonusAnim"].m_Action = null;
				StartCoroutine(WaitAnimFinish());
			}
		}
		else
		{
			//異常なボーナスなのでアニメ再生なし
			OpenResultWindow();
		}
	}

	private void OpenResultWindow()
	{
		// Nothing opens when no points were gained in the previous run.
		if (m_GameParam.m_LastGetPoint > 0)
		{
			StoryQuestResultWindow.Param param = new StoryQuestResultWindow.Param();
			param.m_Bonus2 = m_GameParam.m_LastGetPointBonus2;
			param.m_Bonus3 = m_GameParam.m_LastGetPointBonus3;
			param.m_BonusKiller = m_GameParam.m_LastGetPointSpUnit;
			// Flags completion when no next reward name remains but rewards were gained in the
			// previous run.
			param.m_CompleteNow = m_GameParam.m_NextReward.present.name == string.Empty && m_GameParam.m_LastGetRewardList.Length > 0; //名前がなくなったぽい
			param.m_LastGetPoint = m_GameParam.m_LastGetPoint;
			param.m_TotalGetPoint = m_GameParam.m_TotalPoint;
			param.m_NextPoint = m_GameParam.m_NextReward.point;
			param.m_NextReward = m_GameParam.m_NextReward.present.name;

			// Closing the result window starts the present-window chain.
			StoryQuestResultWindow.Open(param, m_Atlas, OpenPresentWindows);
		}
	}


	private void OpenPresentWindows()
	{
		//全部のプレゼントを獲得してくるぞ　ここで再帰　もっと効率的に　アニメで見せるというてもあるかも

		List<StoryEventPointRewardContainer> list = new List<StoryEventPointRewardContainer>(m_GameParam.m_LastGetRewardList);

		OpenPresentWindow(list);
	}

	private void OpenPresentWindow(List<StoryEventPointRewardContainer> list)
	{
		// Ends the chain. Each window's close callback removes the head and calls this again, so
		// rewards appear one at a time in list order.
		if(list.Count == 0) { return; }

		System.Action next = null;
		next = () =>
		{
			list.RemoveAt(0);
			OpenPresentWindow(list);
		};

		// ガチャ結果報酬の名称
		ItemIcon.Param param = new ItemIcon.Param(list[0].present);

		// ポイント達成報酬
		string message = string.Format("[FF0000]{0}[-][320703]ポイント達成報酬が\nプレゼントボックスに贈られました。[-]", list[0].point);
		// The amount and unit are appended only when the present has a unit name.
		string reward = "[320703]" + list[0].present.name + "[-]";
		if(!string.IsNullOrEmpty(list[0].present.unit_name))
		{
		    reward += "[320703]×" + list[0].present.amount.ToString() + list[0].present.unit_name + "[-]";
		}

		//表示
		QuestPresentWindow.Open(message, reward, param, next);
	}


	//ウェブビューを開く（WebViewPopup.prefabのアタッチ）
	GameObject MyWebViewObject = null;
	/// <summary>
	/// Opens a help popup instead when the current screen has a help page, with the title appended
	/// to the screen code. Otherwise it creates a web view popup at InfoURL plus base_url with a
	/// page parameter. MyWebViewObject stays set while the popup is open, and Prev uses it.
	/// </summary>
	private void OpenWebView(string base_url, string page, string title)
	{
		if (HelpPagePopup.isHelpPage(MyPageTransControl.Instance.GetNowCode))
		{
			HelpPagePopup page_ = HelpPagePopup.Instance.GetComponent<HelpPagePopup>();
			page_.Open(HelpPagePopup.GetHelpPageFile(MyPageTransControl.Instance.GetNowCode), MyPageTransControl.Instance.GetNowCode+title);
			return;
		}

		MyWebViewObject = Global.CreateWebViewObject();

		var state = new WebViewPopup.InitialState();
		state.Set(title, dataContainer.InfoURL + base_url, () =>
		{
			// Cleared on close, so Prev goes back to navigation again.
			MyWebViewObject = null;
		});

		state.SetURLParameter(string.Format("&page={0}", page));
		state.SetReceiver((link) =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// A link closes the popup only when the main menu accepted the change to that menu.
			if (MainMenu.GetInstance().ChangeMenu(link, Manager))
			{
				MyWebViewObject.GetComponent<WebViewPopup>().Close();
			}
		});
		// The close button width is 90 percent of the screen width.
		state.SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.9f), 60, 0));
		state.SetFullModeAction(
			new WebViewPopup.InitialState.FullModeAction(
					() => { Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false); },
					() => { Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true); }
				));
		MyWebViewObject.GetComponent<WebViewPopup>().Opening(state);
	}

	// アトラスの変更
	private void SetAtlas(UIAtlas atlas)
	{
		// Only these sprites take the event atlas. Names missing from m_Sprites are skipped.
		string[] target_list =
		{
			"StateFrame", "TotalPointTitle", "InfoButton", "RewardButton",
			"Title"
		};

		foreach (string target in target_list)
		{
			UISprite target_sprite;
			if (m_Sprites.TryGetValue(target, out target_sprite))
			{
				target_sprite.atlas = atlas;
			}
		}
	}


	//アニメ認識を終了させて　停止しアセットバンドルを取得して配置してと繰り返したときコピーが醜く配置されるている
	//非表示程度だけじゃなく初回に消すことが必要
	public override void End()
	{
		// Coroutines are stopped first, so neither the countdown nor the animation wait touches
		// objects destroyed below.
		base.End();

		StopAllCoroutines();

		//アセットを削除
		DestoryAnim();

		//クエストノードのかたつけ
		DestroyNode();

		UnityEngine.Object.Destroy(gameObject);
	}

	//パネルに必要なものを取得して配置する
	//クエストIDなどを送信し、

	private void RequestData(System.Action complete)
	{
		// The request closure refers to itself, so the error popup and the error handler can rerun
		// the same request.
		int event_id = m_EventData.questlist_event_id;
		
		System.Action story_event_top = null;
		story_event_top = () =>
		{
			WaitIcon.Go(0.8f);
			
			dataContainer.Cm.setTask(
				dataContainer.Con.GetStoryEventTop(event_id,					
					(res) =>
					{
						if (res.Rescode == 0)
						{
							//情報の取り出し
							m_GameParam = new GameParam();
							// Only the first entries of NextReward and StoryEventInfo are used.
							m_GameParam.m_NextReward = res.NextReward[0];
							m_GameParam.m_TotalPoint = res.CurrentPoint;
							m_GameParam.m_NextRewardPoint = res.NextReward[0].point;
							m_GameParam.m_Text1 = res.Text1;
							m_GameParam.m_Text2 = res.Text2;
							m_GameParam.m_LastGetPoint = res.GetPoint;
							m_GameParam.m_LastGetPointBonus2 = res.GetPointBoostDouble;
							m_GameParam.m_LastGetPointBonus3 = res.GetPointBoostTriple;
							m_GameParam.m_LastGetPointSpUnit = res.GetPointSpUnit;
							m_GameParam.m_LastGetRewardList = res.GetRewardList.ToArray();	
	
							//情報の更新
							dataContainer.CommonStoryInfo = res.StoryEventInfo[0];
							// Stores the fetch time in seconds since startup. DrawBonusTime
							// subtracts it to count down feever_limit.
							dataContainer.LastGetCommonStoryInfo = Time.realtimeSinceStartup;
							
							//ガチャID
							m_GameParam.m_GachaID = res.GachaId;
							m_GameParam.m_GachaType = res.GachaType;
							
							//成功時のコールバック
							if (complete != null) complete();
						}
						else
						{
							PopupError.Open(null, story_event_top);
						}
					}
					, PopupError.GetHandler(story_event_top),
					() => { },
					WaitIcon.Progress
				));
		};

		story_event_top();
	}

	//xmlの取り出し
	private void RequestXml(System.Action complete)
	{
		System.Action get_xml = null;
		get_xml = () =>
		{
			WaitIcon.Go(0.8f);

			dataContainer.Cm.setTask(
				dataContainer.Con.GetLayoutXml("StoryQuest.xml",
					(res) =>
					{
						// A non-zero result here shows an error popup that retries this same
						// request. complete is only called on success.
						dataContainer.Cm.finish();
						if (res.Rescode == 0)
						{
							// Parses the XML into m_XMLParam before the chain goes on to the asset
							// loads, which read its URLs.
							DecompressSwitching(res.XmlData);

							if (complete != null) complete();
						}
						else
						{
							PopupError.Open(null, get_xml);
						}
					}
					, PopupError.GetHandler(get_xml),
					() => { },
					WaitIcon.Progress
				));
		};

		get_xml();
	}

	/// <summary>
	/// XMLデータを解読する
	/// </summary>
	/// <param name="xml_text">コンバートするXMLアセット</param>
	private void DecompressSwitching(string xml_text)
	{
		// コンポーネント
		XmlDocument xml = new XmlDocument();
		// With the resolver set to null, the document does not fetch external resources while it
		// loads.
		xml.XmlResolver = null;

		// XML読み込み
		xml.LoadXml(xml_text);

		// ドキュメント
		XmlElement document = xml.DocumentElement;

		// バージョン
		XmlNode versionNode = document["Version"];
		// Only version "0.1" is parsed. Any other version leaves m_XMLParam as it was.
		switch (versionNode.InnerText)
		{
			case "0.1":
				DecompressXmlVer_0_1(xml_text);
				break;

			default:
				break;
		}
	}

	/// <summary>
	/// XMLデータを解読する(イベントチップ Ver.0.1)
	/// </summary>
	/// <param name="xml_text">コンバートするXMLアセット</param>
	private void DecompressXmlVer_0_1(string xml_text)
	{
		// コンポーネント
		XmlDocument xml = new XmlDocument();
		xml.XmlResolver = null;

		// XML読み込み
		xml.LoadXml(xml_text);

		// ドキュメント
		XmlElement document = xml.DocumentElement;

		//クエスト設定を取得
		XmlNodeList quest_data_list = document.GetElementsByTagName("QuestData");

		//解析初期化
		m_XMLParam = null;
		XMLParam default_data = null;
		// Nodes without children or without an id attribute are skipped. A later QuestData with
		// the same event id replaces an earlier one.
		foreach(XmlNode quest_data in quest_data_list)
		{
			//クエストID属性を取得
			if(!quest_data.HasChildNodes) { continue; }

			XmlNode quest_id = quest_data.Attributes["id"];
			if (quest_id == null) { continue; }

			// int.Parse throws if the id attribute is not an integer.
			int id = int.Parse(quest_id.Value);
			if(id == -1) //デフォルト設定であれば記憶しておく
			{
				default_data = new XMLParam();
				GetXMLData(default_data, quest_data);
				continue;
			}
			else if(id != m_EventData.questlist_event_id) //イベントIDと異なる場合は無視
			{
				continue;
			}

			//一致していれば保存
			m_XMLParam = new XMLParam();
			GetXMLData(m_XMLParam, quest_data);
		}

		//デフォルトの設定しか見つからなかった場合はデフォルトで利用
		if(m_XMLParam == null)
		{
			// Used only when no QuestData matched the event id.
			m_XMLParam = default_data;
		}
	}

	//必要なデータを解析する
	private void GetXMLData(XMLParam param, XmlNode quest_data)
	{
		XmlNodeList param_data = quest_data.ChildNodes;
		foreach (XmlNode data in param_data)
		{
			// Unknown element names are ignored. A missing page attribute becomes an empty string.
			switch (data.LocalName)
			{
				case "BGUrl":
					param.m_BGUrl = data.InnerText;
					break;

				case "AtlasUrl":
					param.m_AtlasUrl = data.InnerText;
					break;

				case "StageNum":
					// int.Parse throws if StageNum is not an integer.
					param.m_StageNum = int.Parse(data.InnerText);
					break;

				case "WebviewInfo":
					param.m_WebInfoURL = data.InnerText;
					XmlNode info_page = data.Attributes["page"];
					param.m_WebInfoPage = info_page != null ? info_page.Value : string.Empty;
					break;

				case "WebviewReward":
					param.m_WebRewardURL = data.InnerText;
					XmlNode reward_page = data.Attributes["page"];
					param.m_WebRewardPage = reward_page != null ? reward_page.Value : string.Empty;
					break;

				default:
					break;
			}
		}
	}

	//アセットバンドル取得
	private void RequestAssetbundle(System.Action complete)
	{
		//配置して終了
		LoadBG(
			() => {
				// The loads run one after another: background, then atlas, then bonus animations.
				LoadAtlas(
					() => {
						LoadBonusAnim(() => {
							if (complete != null) complete();
					});
				});
			});
	}

	private void LoadBG(System.Action complete)
	{
		System.Action<GameObject> next_ = (GameObject obj) =>
		{
			// The background is instantiated and parented to this menu, keeping its local
			// transform.
			m_BGObj = GameObject.Instantiate(obj, Vector3.zero, Quaternion.identity);
			m_BGObj.transform.SetParent(transform, false);

			if (complete != null) complete();
		};

		LoadAssetBundle(m_XMLParam.m_BGUrl, next_);
	}

	private void LoadAtlas(System.Action complete)
	{
		System.Action<GameObject> next_ = (GameObject obj) =>
		{
			//オブジェクトを検出
			m_Atlas = obj.GetComponent<UIAtlas>();

			if (complete != null) complete();
		};

		LoadAssetBundle(m_XMLParam.m_AtlasUrl, next_);
	}

	private void LoadBonusAnim(System.Action complete)
	{
		List<string> anim_list = new List<string>(); //他から呼んできたこれを使うのでバグを引き起こした
		anim_list.Add("Story_bonusAnim1");
		anim_list.Add("Story_bonusAnim2");
		anim_list.Add("Story_bonus_time1");
		anim_list.Add("Story_bonus_time2");
		anim_list.Add("Story_bonus_up1");
		anim_list.Add("Story_bonus_up2");
		anim_list.Add("Story_btn_gacya");
		anim_list.Add("Story_tokkou");

		m_AnimObj = new Dictionary<string, GameObject>();

		System.Action load = null;
		// Loads the names one at a time. The next load starts only from the previous callback, so
		// the name at the head of the list is still the one that was loaded when it is used as the
		// key.
		load = () => {
			System.Action<GameObject> next_ = (GameObject obj) =>
			{
				GameObject anim = GameObject.Instantiate(obj, Vector3.zero, Quaternion.identity);
				// Each instance is parented under the singleton's transform and kept inactive
				// until a setup method reparents it.
				anim.transform.SetParent(StoryQuest.GetInstance().transform, false);

				anim.SetActive(false);
			
				m_AnimObj.Add(anim_list[0], anim);
				anim_list.RemoveAt(0);

				load();
			};

			if (anim_list.Count > 0)
			{
				LoadAssetBundle("Event/StoryQuest/" + anim_list[0], next_);
			}
			else
			{
				if (complete != null) complete();
			}
		};

		load();
	}

	private void LoadAssetBundle(string path, System.Action<GameObject> next_)
	{
		AssetBundleLoadAuto loader = AssetBundleLoadAuto.GetInstance();
		
		loader.LoadStartDefaultRetry(
		path,
		(Object asset) =>
		{
			if (next_ != null)
			{
				// The loaded asset is cast directly to GameObject, so every path passed here must
				// hold a GameObject.
				GameObject n = (GameObject)asset;
				next_(n);
			}
		},
		false, //アセットキャッシュ
		true //親へ反映
		);
	}

	//ノードのかたつけ
	private void DestroyNode()
	{
		if (m_PageNode == null) { return; }

		foreach (StoryQuestNode node in m_PageNode)
		{
			// Destroyed immediately, so old nodes are gone before Begin creates the replacements.
			UnityEngine.Object.DestroyImmediate(node.gameObject); //高速
		}
		m_PageNode.Clear();
	}

	//アニメのかたつけ
	private void DestoryAnim()
	{
		if (m_AnimObj == null) { return; }

		foreach (GameObject obj in m_AnimObj.Values)
		{
			// Destroy takes effect at the end of the frame. This runs in End, just before the menu
			// object is destroyed.
			UnityEngine.Object.Destroy(obj);
		}

		m_AnimObj.Clear();
	}

	//召喚のページリンク
	private void SetSummonLink()
	{
		//ガチャの配置
		if (m_GameParam.m_GachaID == -1)
		{
			//使わないため非表示
			m_Clicks["LotoLink"].gameObject.SetActive(false);
		}
		else
		{
			//利用
			m_Clicks["LotoLink"].gameObject.SetActive(true);

			//通常かどうか
			Transform gacha_panel;
			bool is_tokkou = true;

			if(dataContainer.CommonStoryInfo!=null)
			{ 
				// The rate is truncated to int and picks a child by name: a rate of 2 activates
				// "Story_bonus_tokkou2" and deactivates the other children. When no child matches,
				// the plain gacha button is used.
				int tokkou_temp = (int)dataContainer.CommonStoryInfo.sp_card_point_rate;
				if (tokkou_temp > -1)
				{
					bool change = false;
					gacha_panel = m_AnimObj["Story_tokkou"].transform;
					string name = "Story_bonus_tokkou" + tokkou_temp.ToString();
					for (int i = 0; i < gacha_panel.childCount; ++i)
					{
						GameObject obj = gacha_panel.GetChild(i).gameObject;
						if (obj.name == name)
						{
							obj.SetActive(true);
							change = true;
						}
						else
						{
							obj.SetActive(false);
						}
					}
					if (!change)
					{
						gacha_panel = m_AnimObj["Story_btn_gacya"].transform;
						is_tokkou = false;
					}
				}
				else
				{
					gacha_panel = m_AnimObj["Story_btn_gacya"].transform;
					is_tokkou = false;
				}
			}
			else
			{
				gacha_panel = m_AnimObj["Story_btn_gacya"].transform;
				is_tokkou = false;
			}

			if(is_tokkou)
			{
				// The special-rate panel is placed 2 units off from the plain button on each axis.
				m_Clicks["LotoLink"].transform.localPosition = new Vector3(-420, -22, 0); //本当はアニメサイズでとるべき
			}
			else
			{
				m_Clicks["LotoLink"].transform.localPosition = new Vector3(-422, -24, 0); //本当はアニメサイズでとるべき
			}

			//アニメーションを取得
			gacha_panel.SetParent(m_Clicks["LotoLink"].transform, false);
			gacha_panel.gameObject.SetActive(true);

			//スケールアニメーションを有効に
			UIButtonScale scaleAnime = m_Clicks["LotoLink"].GetComponent<UIButtonScale>();
			if (scaleAnime != null)
			{
				scaleAnime.tweenTarget = gacha_panel;
			}

			//リンクを設定
			m_Clicks["LotoLink"].m_Action = () =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				// Opens the gacha menu with the stored gacha type and -1.
				MyPageTransControl.Instance.Trans("LotoMenuID", new MyPageTransControl.LOTO_INFO(m_GameParam.m_GachaType,-1));
			};
		}
	}


	private void SetBonusTime()
	{
		// feever_stat 1 or 2 attaches the matching time animation and starts the countdown. If
		// that animation is missing, nothing changes. Any other value hides the timer.
		if(dataContainer.CommonStoryInfo.feever_stat == 1)
		{ 
			GameObject obj; 
			if(m_AnimObj.TryGetValue("Story_bonus_time1", out obj))
			{
				//接続して表示
				obj.transform.SetParent(m_BonusTime, false);
				obj.SetActive(true);
				m_BonusTime.gameObject.SetActive(true);

				//あと〇〇の更新
				StartCoroutine(DrawBonusTime());
			}
		}
		else if(dataContainer.CommonStoryInfo.feever_stat == 2)
		{
			GameObject obj; 
			if(m_AnimObj.TryGetValue("Story_bonus_time2", out obj))
			{
				//接続して表示
				obj.transform.SetParent(m_BonusTime, false);
				obj.SetActive(true);
				m_BonusTime.gameObject.SetActive(true);

				StartCoroutine(DrawBonusTime());
			}
		}
		else
		{
			//どちらも該当ない場合 時間切れ
			//非表示
			m_BonusTime.gameObject.SetActive(false);
		}
	}

	IEnumerator DrawBonusTime()
	{
		//NOW制限（測定より大きい前提とする）
		long now_limit = dataContainer.CommonStoryInfo.feever_limit;

		UILabel value_label = m_BonusTime.GetComponentInChildren<UILabel>();
		if (value_label == null) { yield break; }

		while (now_limit >= 0)
		{
			//経過時間
			long now = (long)Time.realtimeSinceStartup;
			long delta = now - (long)dataContainer.LastGetCommonStoryInfo;
			// Remaining seconds equal feever_limit minus the time since the last fetch. For a
			// limit of 600 fetched at 100s, the label shows 540 seconds at 160s.
			now_limit = dataContainer.CommonStoryInfo.feever_limit - delta;

			//あと
			value_label.text = "あと" + GetLimitStr(now_limit);

			yield return null;
		}

		// Hidden once the remaining time drops below zero.
		m_BonusTime.gameObject.SetActive(false);
	}

	private string GetLimitStr(long second)
	{
		// Shows the two largest nonzero units. For example, 3725 seconds gives 1時間2分 and 90061
		// seconds gives 1日1時間.
		System.TimeSpan limit = new System.TimeSpan(0, 0, (int)second);
		string str = string.Empty;

		if (limit.Days > 0)
		{
			str += limit.Days.ToString() + "日";
			str += limit.Hours.ToString() + "時間";
		}
		else if (limit.Hours > 0)
		{
			str += limit.Hours.ToString() + "時間";
			str += limit.Minutes.ToString() + "分";
		}
		else if (limit.Minutes > 0)
		{
			str += limit.Minutes.ToString() + "分";
			str += limit.Seconds.ToString() + "秒";
		}
		else
		{
			str += limit.Seconds.ToString() + "秒";
		}

		return str;
	}


	//端末の戻るボタン
	public override bool Prev()
	{
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		// The back key closes an open web view first. Otherwise it navigates back. It always
		// reports the key as handled.
		if(MyWebViewObject == null)
		{
			MyPageTransControl.Instance.Back();
		}
		else
		{
			MyWebViewObject.GetComponent<WebViewPopup>().Close();
		}
		return true;
	}
	
}
