/*
 * Runs a two-sheet panel mission screen. Initialize fetches the mission groups from the server,
 * and Begin wires tap handlers and starts the asset bundle loads. When the atlas arrives, SetParts
 * and SetPanel lay out the sheet that seat_number selects. When both clear-effect bundles arrive,
 * a chain starts: ClearAnimation, WaitPMCAnimCoroutine, then ClearPanels, which plays an effect
 * and opens the reward box for each panel with status 1. The OK button marks that panel status 2,
 * and when ToClearPanelCount reaches the queue length with every mission done, CompleteAnimation
 * plays. Switching sheets fades FadeItems out, rebuilds the panels and fades them back in.
 */
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using CalreTo.LordeNo;


/**
 * ミッションパネル.
 */
public class HomeMenuPanelMissions : MenuBaseSingleton<HomeMenuPanelMissions>
{
	/// <summary>
	/// Inspector-assigned loader reference; none of the methods read or write it.
	/// </summary>
	[SerializeField]
	AssetBundleLoadAtlas MyAssetBundleLoadAtlas;
	/// <summary>
	/// Atlas set by AssetbundleLoadStart's completion callback; the sheet sprites use Atlas_obj
	/// instead.
	/// </summary>
	UIAtlas m_Atlas = null;
	/// <summary>
	/// Holds the handle returned by AssetbundleLoadStart; both loaders set it back to null when a
	/// load finishes or fails.
	/// </summary>
	AssetBundleObjects m_AtlasAssetBundle = null;
    /// <summary>
    /// Panel mission atlas instantiated in LoadAssetBundle; every sprite assignment on this screen
    /// reads it, so layout can only run after that bundle has loaded.
    /// </summary>
    private UIAtlas Atlas_obj;

	/// <summary>
	/// Not assigned anywhere; SetBackground takes a parameter of the same name.
	/// </summary>
	private GameObject Bg_obj;
	
	/// <summary>
	/// Children of this panel, resolved by path in Awake; SetParts gives them sprites and
	/// currentParts toggles them per sheet.
	/// </summary>
	private GameObject Right_top_str;
	private GameObject Second_Mission_btn;
	private GameObject First_Mission_btn;
	private GameObject Left_top_str;
	private GameObject Left_bottom_str;
	private GameObject Left_bottom_btn;
	
	private GameObject Left_top_second_str;
	private GameObject Left_bottom_second_str;
	/// <summary>
	/// BlockBox is also the template cloned for clear overlays and lock shadows, so its sprite and
	/// position change whenever SetPanel styles it.
	/// </summary>
	private GameObject Panel_base;
	private GameObject BlockBox;
	private GameObject BlockChain;
	private GameObject ClearString;
	/// <summary>
	/// Animator of the most recent per-panel clear effect; the OK handler destroys its GameObject.
	/// </summary>
	private Animator clearpanel_animation;
	private GameObject RewardMessageBox;
	private GameObject RewardMessageBoxPanel;
	private GameObject RewardMessageTitle;
	private GameObject RewardMessageLabel_L;
	private GameObject RewardMessageLabel_R;
	
	/// <summary>
	/// Reward icon frame inside RewardBox, refreshed for each cleared mission in
	/// WaitPCAnimCoroutine.
	/// </summary>
	private PresentItemFrameBase MissionPresentItemFrameBase;

	/// <summary>
	/// Public lists; mission_panels collects the active sheet's panel transforms in SetPanel.
	/// </summary>
	public List<int> clear_nums = new List<int>();
	public List<Transform> mission_panels = new List<Transform>();
	/// <summary>
	/// Overlay objects (shadow and "clear" text) drawn for finished missions; CleanCleardPanels
	/// destroys them before each rebuild.
	/// </summary>
	private List<GameObject> CleardPanels = new List<GameObject>();
	/// <summary>
	/// Panels whose mission has status 1 and still needs its clear effect, in sheet order;
	/// ToClearPanelCount indexes the next one.
	/// </summary>
	private List<GameObject> ToClearPanels = new List<GameObject>();
	/// <summary>
	/// Objects destroyed in End: the loaded background and atlas instances plus every per-panel
	/// clear effect.
	/// </summary>
	private List<GameObject> ClearAnims = new List<GameObject>();
	/// <summary>
	/// Active sheet, 1 or 2; SetPanel derives mission_list_index as seat_number - 1.
	/// </summary>
	public int seat_number = 1;
	
    public GameObject bg;
    public System.Action m_Return;
    public int mission_list_index = 0;
    
	/// <summary>
	/// MissionBonusPopup found in the scene by Begin; it hosts the per-mission reward window.
	/// </summary>
	private GameObject RewardBox;
	private GameObject PopupRoot;
    private UIPanel Fade_items;
    
    /// <summary>
    /// BackGroundCamera_0, under which the background copy is placed.
    /// </summary>
    private GameObject bg_cam;
    /// <summary>
    /// complete_touch_block; Begin moves it under UICamera_70, and it is switched on while clear
    /// and complete effects run.
    /// </summary>
    private GameObject touched_block;
    
	/// <summary>
	/// Set once lock shadows were cloned for sheet 2, so an unlocked rebuild knows to remove them.
	/// </summary>
	public bool is_shadow_box = false;

	/***ミッションコンプリート演出***/
	private GameObject pm_missionComplete;
	/// <summary>
	/// Prefabs from the pm_complete and pm_complete_second bundles; CompleteAnimation picks one by
	/// mission_list_index.
	/// </summary>
	private GameObject pm_missionComplete_prefab;
	private GameObject pm_missionCompleteSecond_prefab;

	/***ミッションクリア演出***/
	private GameObject pm_missionClear;
	/// <summary>
	/// pm_missionclear is the full-screen effect played once; clearAnimation (pm_clear) is
	/// instantiated on each panel.
	/// </summary>
	private GameObject clearAnimation;

	/**ミッションクリア演出司令塔**/
	private int ToClearPanelCount = 0;
	/// <summary>
	/// Count of missions on the current sheet with status 1 or 2; when it equals the mission count
	/// the sheet is complete.
	/// </summary>
	private int AllDoneCount = 0;
	private Animator pmc_anim;

	/// <summary>
	/// Lets the complete_touch_block tap dismiss the complete effect; WaitCompleteAnimCoroutine
	/// sets it once that effect has finished.
	/// </summary>
	public bool allow_touch_completed_anim = false;

    /// <summary>
    /// OnClickCallAction components keyed by GameObject name; indexing a name absent from the
    /// prefab throws KeyNotFoundException.
    /// </summary>
    Dictionary< string, OnClickCallAction > m_Clicks;

    /// <summary>
    /// インスタンス取得.
    /// </summary>
    public static HomeMenuPanelMissions GetInstance()
    {
        // Delegates to the base singleton, passing this screen's prefab path.
        return MenuBaseSingleton< HomeMenuPanelMissions >.GetInstance( "Prefabs/MyPage/Home/PanelMissions" );
    }
	
    protected override void Awake()
    {
        base.Awake();
		
		// Every fresh instance starts on sheet 1; the atlas callback may move it to sheet 2.
		seat_number = 1;

        // タッチ一覧取得.
        {
            // The second argument is passed as false; the handlers below replace the actions of
            // the named buttons.
            m_Clicks = MyPageUtility.ListupComponent< OnClickCallAction >( this.gameObject, false );
            // Tab buttons only set seat_number and start the fade, which rebuilds the panels once
            // the fade-out completes.
            m_Clicks[ "FirstMissionBtn" ].m_Action = () =>
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                changeToFirst();
			};
            m_Clicks[ "SecondMissionBtn" ].m_Action = () =>
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                changeToSecond();
			};
            // Ignored until the complete effect has finished, so an early tap cannot destroy it
            // mid-play.
            m_Clicks[ "complete_touch_block" ].m_Action = () =>
            {
                if (allow_touch_completed_anim)
                {
                    Debug.Log("aa");
                    AfterCompleteAnim();
                    unvisibleCompleteRewardMessage();
                }
			};
			// Closes the reward window for the current queued panel and moves on to the next.
			m_Clicks[ "Button_OK" ].m_Action = () =>
			{
				// changeCleadPanel reads ToClearPanels[ToClearPanelCount], so it must run before
				// the counter is incremented.
				changeCleadPanel(clearpanel_animation.gameObject);
				// With 3 queued panels, the third OK press raises the count to 3, and ClearPanels
				// then takes its finishing branch.
				ToClearPanelCount++;
				RewardBox.SetActive(false);
				is_running_clear_anim = false;
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				// Rewinding and disabling the scale tween lets the next PlayForward in
				// WaitPCAnimCoroutine start from the first frame.
				RewardBox.transform.FindChild("Layer/Window").GetComponent<TweenScale>().ResetToBeginning();
				RewardBox.transform.FindChild("Layer/Window").GetComponent<TweenScale>().enabled = false;
				ClearPanels();
			};
			// Opens help page "0" with the Japanese title "What is Panel Mission?"; OpenHelpWindow
			// picks a native popup or a web view.
			m_Clicks[ "LeftBottomBtn" ].m_Action = () =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				string base_url = "webview_html/event/panel_mission.php";
				OpenHelpWindow( base_url ,"0", "パネルミッションとは？");
			};
			
			// Assigned to the status bar in Begin, so the bar's back button leaves through the
			// transition controller.
			m_Return = () =>
			{
                MyPageTransControl.Instance.Back();
            };
		}

		// Stays hidden until Begin, which runs only after IsInitializeEnd reports the mission data
		// has arrived.
		this.gameObject.SetActive( false );

		// 各タブを取得.
		Panel_base = this.transform.FindChild( "PanelBase" ).gameObject;
		// FindChild returns null for a missing path, and the .gameObject access then throws, so
		// every listed path must exist in the prefab.
		Right_top_str = this.transform.FindChild( "FadeItems/RightTopSTR" ).gameObject;
		Second_Mission_btn = this.transform.FindChild( "FadeItems/SecondMissionBtn" ).gameObject;
		First_Mission_btn = this.transform.FindChild( "FadeItems/FirstMissionBtn" ).gameObject;
		Left_top_str = this.transform.FindChild( "FadeItems/LeftTopSTR" ).gameObject;
		Left_bottom_str = this.transform.FindChild( "FadeItems/LeftBottomSTR" ).gameObject;
		Left_bottom_btn = this.transform.FindChild( "LeftBottomBtn" ).gameObject;
		Left_top_second_str = this.transform.FindChild( "FadeItems/LeftTopSecondSTR" ).gameObject;
		Left_bottom_second_str = this.transform.FindChild( "FadeItems/LeftBottomSecondSTR" ).gameObject;
		Fade_items = this.transform.FindChild("FadeItems").GetComponent<UIPanel>();
		BlockBox = this.transform.FindChild("FadeItems/BlockBox").gameObject;
		BlockChain = this.transform.FindChild("FadeItems/BlockChain").gameObject;
		ClearString = this.transform.FindChild("FadeItems/Clear_String").gameObject;
		touched_block = this.transform.FindChild("complete_touch_block").gameObject;
		RewardMessageBoxPanel = this.transform.FindChild("RewardMessageBox").gameObject;
		RewardMessageBox = this.transform.FindChild("RewardMessageBox/Background").gameObject;
		RewardMessageTitle = this.transform.FindChild("RewardMessageBox/RewardMessageTitle").gameObject;
		RewardMessageLabel_L = this.transform.FindChild("RewardMessageBox/Label_L").gameObject;
		RewardMessageLabel_R = this.transform.FindChild("RewardMessageBox/Label_R").gameObject;
		// It is then hidden and moved under UICamera_70 in Begin.
		touched_block.SetActive(true);

		PrepareCompleteRewardMessage();
    }

	/**
	 * 報酬プレゼントの初期化.
	 */
	private void PrepareCompleteRewardBox()
	{
		// Fixed offset for the reward window; it stays hidden until WaitPCAnimCoroutine shows it.
		RewardBox.transform.localPosition = new Vector3(180f, -35f, 0);
		RewardBox.SetActive(false);
	}
	
	/**
	 * アトラスの張り替え：報酬プレゼント
	 */
	private void setAtlasCompleteRewardBox(){
		// Swaps the window's title to a sprite from the panel mission atlas, drawn at depth 20
		// above the window.
		UISprite plate_title = RewardBox.transform.FindChild("Layer/Window/plate_title").GetComponent<UISprite>();
		plate_title.atlas = Atlas_obj;
		plate_title.spriteName = "tx_pm_result_mozi1";
		plate_title.MakePixelPerfect();
		plate_title.depth = 20;

		// Moves the item frame down to y = -22, leaving room for the swapped title plate.
		RewardBox.transform.FindChild("Layer/Window/InFrame").transform.localPosition = new Vector3(0f, -22f, 0f);
	}

	/**
	 * 報酬メッセージの初期化
	 */
	private void PrepareCompleteRewardMessage()
	{
		// The message panel stays hidden until the complete effect ends.
		RewardMessageBoxPanel.SetActive(false);
		UISprite bg_spr = RewardMessageBox.gameObject.GetComponent<UISprite>();
		bg_spr.MakePixelPerfect();
	}

	/**
	 * 報酬メッセージの表示
	 */
	private void visibleCompleteRewardMessage(){
		// Title sprite comes from the panel mission atlas, placed 50 units above the panel's
		// centre.
		UISprite title_spr = RewardMessageTitle.GetComponent<UISprite>();
		title_spr.atlas = Atlas_obj;
		title_spr.spriteName = "tx_pm_result_mozi2";
		title_spr.MakePixelPerfect();
		title_spr.depth = 4;
		RewardMessageTitle.transform.localPosition = new Vector3(0, 50, 0);
		
		// Moved under the scene's PopupRoot while visible; unvisibleCompleteRewardMessage moves it
		// back. PopupRoot must exist or the .transform access throws.
		Transform PopupRoot = GameObject.Find("PopupRoot").transform;
		RewardMessageBoxPanel.transform.parent = PopupRoot;
		RewardMessageBoxPanel.transform.localPosition = new Vector3(0, -162, 0);

		// Both labels read the current group, so mission_list_index must still point at the sheet
		// that was just completed.
		UILabel label_l = RewardMessageLabel_L.gameObject.GetComponent<UILabel>();
		label_l.text = "【" + dataContainer.MissionGroupContainer[mission_list_index].name + "】";
		label_l.depth = 4;

		UILabel label_r = RewardMessageLabel_R.gameObject.GetComponent<UILabel>();
		label_r.text = "" + dataContainer.MissionGroupContainer[mission_list_index].message;
		
		RewardMessageBoxPanel.SetActive(true);
		// The tween is enabled and rewound before PlayForward so the scale-in replays on each
		// show.
		RewardMessageBoxPanel.GetComponent<TweenScale>().enabled = true;
		RewardMessageBoxPanel.GetComponent<TweenScale>().ResetToBeginning();
		RewardMessageBoxPanel.GetComponent<TweenScale>().PlayForward();
	}

	/**
	 * 報酬メッセージの非表示
	 */
	private void unvisibleCompleteRewardMessage(){
		// Returns the panel to HomeMenuManager before hiding it, undoing the reparent done on
		// show.
		Transform HomeMenuManager = GameObject.Find ("HomeMenuManager").transform;
		RewardMessageBoxPanel.transform.parent = HomeMenuManager;
		RewardMessageBoxPanel.SetActive(false);
	}

	/**
	 * １から２に遷移
	 */
	private void changeToSecond()
	{
		// The sheet change shows only after the fade-out completes, when SetPanel reads the new
		// seat_number.
		seat_number = 2;
		ChangePanels();
	}

	/**
	 * ２から１に遷移
	 */
	private void changeToFirst()
	{
		seat_number = 1;
		ChangePanels();
	}

	/**
	 * インスタンス化ストーリー：背景の適用
	 */
    private void LoadImages()
	{
        // Five loads; the clear-effect chain adds a sixth (pm_clear) once pm_missionclear arrives.
        // Callbacks may complete in any order.
        LoadAssetBundle( "PanelMission/tx_pm_bg" );
        LoadAssetBundle( "PanelMission/PanelMissionAtlas" );
        LoadAssetBundle( "PanelMission/pm_missionclear" );
        LoadAssetBundle( "PanelMission/pm_complete" );
        LoadAssetBundle( "PanelMission/pm_complete_second" );
	}

	/**
	 * テクスチャ読込み.
	 */
	private void LoadAssetBundle(string path)
	{
		// Each load gets its own loader instance created from Resources.
		AssetBundleLoadAuto ABLObject = Instantiate(Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto"));
		// The path captured by the closure decides what each loaded asset is used for.
		System.Action<Object> complete_action = (asset) =>
		{
			// Unity's overloaded null check skips work when the screen was destroyed before the
			// load finished.
			if(this != null && gameObject != null){
				m_AtlasAssetBundle = null;
				if(asset != null){
					// The loaded object goes to SetBackground, which makes its own copy; the
					// loaded instance is kept in ClearAnims so End destroys it.
					if(path == "PanelMission/tx_pm_bg"){
						GameObject loadObject = (GameObject)Instantiate(asset);
						SetBackground(loadObject);
						ClearAnims.Add(loadObject);
					}else if(path == "PanelMission/PanelMissionAtlas"){
						GameObject loadObject = (GameObject)Instantiate(asset);
						Atlas_obj = loadObject.GetComponent<UIAtlas>();
						setTitlePlate();
						setAtlasCompleteRewardBox();
						SetParts();
						ClearAnims.Add(loadObject);
						// Starts on sheet 2 when sheet 1 is complete and none of sheet 1's
						// missions is still status 1 (awaiting its clear effect).
						if (firstMisssionIsComplete() && ZeroCleardMission4one()) {
							seat_number = 2;
						}
						SetPanel();
						currentParts();
					}else if(path == "PanelMission/pm_missionclear"){
						// The panel effect bundle is requested only after this one, so
						// ClearAnimation runs once both prefabs are loaded.
						pm_missionClear = asset as GameObject;
						LoadAssetBundle( "PanelMission/pm_clear" );
					}else if(path == "PanelMission/pm_clear"){
						clearAnimation = asset as GameObject;
						ClearAnimation();
					}else if(path == "PanelMission/pm_complete"){
						// These prefabs are stored, not instantiated; CompleteAnimation
						// instantiates one when a sheet is finished.
						pm_missionComplete_prefab = asset as GameObject;
					}else if(path == "PanelMission/pm_complete_second"){
						pm_missionCompleteSecond_prefab = asset as GameObject;
					}
				}				
			}
		};
		// On failure only the wait icon and handle are reset; the missing asset leaves its part of
		// the screen unbuilt.
		System.Action error_action = () =>
		{
			if(gameObject != null){
				WaitIcon.Stop();
				m_AtlasAssetBundle = null;
			}
		};

		ABLObject.LoadStart(path, complete_action, error_action, false);
	}

	/**
	 * 本来は、１クリア済で２のパネルを表示。しかしテストの為残しておく.
	 */
	private bool ZeroCleardMission4one() {
		// Counts missions in group 0 whose status is not 1. It returns true when that count equals
		// the list length, meaning no mission is awaiting its clear effect. With 9 missions and
		// one at status 1, the count is 8, so it returns false. An empty list gives 0 == 0 and
		// returns true.
		int clear_count = 0;
		for (int i=0; i<dataContainer.MissionGroupContainer[0].mission_list.Length; i++) {
			if (dataContainer.MissionGroupContainer[0].mission_list[i].status != 1) {
				clear_count++;
			}
		}
		if (clear_count == dataContainer.MissionGroupContainer[0].mission_list.Length) {
			return true;
		} else {
			return false;
		}
	}

	/**
	 * ミッション情報を取得.
	 */
	private void GetMission()
	{
		// Clearing the container makes IsInitializeEnd report false until the response fills it
		// again.
		dataContainer.MissionGroupContainer = null;
		// Declared before assignment so the lambda can pass itself to PopupError.GetHandler as the
		// retry action.
		System.Action get_mission = null;
		get_mission = () =>
		{
			WaitIcon.Go( 0.8f );
			dataContainer.Cm.setTask(dataContainer.Con.GetMission(
				// 成功レスポンス
				(getMissionList) =>
				{
					// Replaces the whole group array. Index 0 is read next, so the response must
					// contain at least one group.
					dataContainer.MissionGroupContainer = getMissionList.MissionGroupList.ToArray();
					// Only the first group's card_list updates UserCardList, and only when it is
					// present.
					if (getMissionList.MissionGroupList[0].card_list != null)
					{
						dataContainer.UserCardList = getMissionList.MissionGroupList[0].card_list;
					}

					// Cm.finish is called on success, and the wait icon started with a 0.8 second
					// argument is stopped.
					Debug.Log( "GetMission Complete.\n" );
					dataContainer.Cm.finish();
					WaitIcon.Stop();
				},
				// 失敗レスポンス
				PopupError.GetHandler( get_mission ),
				// キャンセル用レスポンス
				() =>
				{
				},
				WaitIcon.Progress
			));
		};
		get_mission();
	}

    /// <summary>
    /// 戻り時に実行する関数の取り扱い.
    /// </summary>
    public System.Action ReturnAction
    {
        // Prev invokes this delegate directly, so it must be set before a back input arrives.
        get
        {
            return this.m_ReturnAction;
        }
        set
        {
            this.m_ReturnAction = value;
        }
    }
    private System.Action m_ReturnAction;
	
	/**
	 * パネルミッションのタイトル、テキストプレートの貼り付け.
	 */
	private void setTitlePlate() {
		// Reaches into MyPageMainMenuPrefab's Depth_50/Title sprite and swaps it to the panel
		// mission title; that path must exist in the scene.
		UISprite title_spr = GameObject.Find("MyPageMainMenuPrefab").transform.FindChild("Depth_50/Title").gameObject.GetComponent<UISprite>();
		title_spr.atlas = Atlas_obj;
		title_spr.spriteName = "tx_pm_title0";
		title_spr.MakePixelPerfect();
	}
	
	/// <summary>
	/// 初期化.
	/// </summary>
	public override void Initialize()
	{
		// Only starts the request; the base menu flow polls IsInitializeEnd until data arrives.
		GetMission();
	}

	/// <summary>
	/// 初期化の終了を行っているかどうかを取得.
	/// </summary>
	public override bool IsInitializeEnd()
	{
		// Null until GetMission's success callback assigns the array; the base check is consulted
		// only after that.
		if( dataContainer.MissionGroupContainer == null )
		{
			return false;
		}
		return base.IsInitializeEnd();
	}
	
	/// <summary>
	/// 開始.
	/// </summary>
	public override void Begin()
	{
		// フェード状態異常対策.
		if( FadeManager.Instance.isActive && ! FadeManager.Instance.isFade )
		{
			// Recovers from a fade manager left active with no fade running by fading in over 0.4
			// seconds.
			FadeManager.Instance.FadeIn( 0.4f );
		}
		this.gameObject.SetActive( true );
		
		// 上部ステータスバー情報は共通の情報を使用する.
		MenuStatusBar.GetInstance().SetMoneyJuelBar_Return( this.m_Return );
		
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Present);

		// Registers a tap on every mission panel, named "mission{group}_{mission}" with both
		// numbers 1-based. The second mission of group 1 is "mission1_2". The prefab needs a child
		// for every pair the server returns.
		for(int i=0; i<dataContainer.MissionGroupContainer.Length; i++){
			int dc_idx = i + 1;
			
			for(int n=0; n<dataContainer.MissionGroupContainer[i].mission_list.Length; n++){
				int mission_idx = n + 1;
				string mission = "mission" + dc_idx + "_" + mission_idx;
				// Jump is declared inside the loop, so each closure captures its own jump target,
				// not the last one.
				string Jump = dataContainer.MissionGroupContainer[i].mission_list[n].jump_to;
				m_Clicks[ mission ].m_Action = () =>
				{
					CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				    JumpTo(Jump);
				};
			}
		}
		// UICamera_70 must exist. The blocker is reset to unit scale at the origin under it and
		// hidden until an effect needs it.
		GameObject UICamera_70 = GameObject.Find ("UICamera_70");
		touched_block.transform.parent = UICamera_70.transform;
		touched_block.transform.localScale = new Vector3(1, 1, 1);
		touched_block.transform.localPosition = new Vector3(0, 0, 0);
		touched_block.SetActive(false);
		// RewardBox is looked up by name in the scene, so MissionBonusPopup must be present before
		// Begin.
		RewardBox = GameObject.Find("MissionBonusPopup").gameObject;
		PrepareCompleteRewardBox();
		LoadImages();
		// Calls Global.Save_PanelMissionIsFirst each time the screen begins.
		Global.Save_PanelMissionIsFirst();
	}

	/**
	 * ジャンプ先.
	 */
	private void JumpTo(string jump_to)
	{
		// Maps the server's jump_to keys to menu codes. Some entries pass true or false as the
		// second argument, the rest pass null. Unknown keys do nothing.
		switch(jump_to)
		{
			case "ArtifactTop":
				MyPageTransControl.Instance.Trans( "ArtifactMenu", null );
				break;
			case "ProfileTop":
				MyPageTransControl.Instance.Trans( "MyProfileMenu", null );
				break;
			case "EvolutionUpUnitSelect":
				MyPageTransControl.Instance.Trans( "PartyEvolutionMenu", null );
				break;
			case "EventQuestTop":
				MyPageTransControl.Instance.Trans( "EventQuestMenu", true );
				break;
			case "TradeTop":
				MyPageTransControl.Instance.Trans( "TradeMenu", null );
				break;
			case "StoryPlayMain":
				MyPageTransControl.Instance.Trans( "StoryViewMenu", null );
				break;
			case "StoryPlayEvent":
				MyPageTransControl.Instance.Trans( "EventViewMenu", null );
				break;
			case "StoryPlayRaid":
				MyPageTransControl.Instance.Trans( "RaidViewMenu", null );
				break;
			case "StoryPlayCollabo":
				MyPageTransControl.Instance.Trans( "CollaboViewMenu", null );
				break;
			case "RaidMain":
				MyPageTransControl.Instance.Trans( "RaidMainMenu", false );
				break;
			case "RaidPrologue":
				MyPageTransControl.Instance.Trans( "RaidPrologueMenu", null );
				break;
			case "SerialCode":
				MyPageTransControl.Instance.Trans( "SerialCodeMenu", null );
				break;
			case "HeroQuestTop":
				MyPageTransControl.Instance.Trans( "HeroQuestMenu", true );
				break;
			case "UnitFormation":
				MyPageTransControl.Instance.Trans( "PartyFormationMenu", null );
				break;
			case "UnitSummary":
				MyPageTransControl.Instance.Trans( "PartySummaryMenu", null );
				break;
			case "PowerUpUnitSelect":
				MyPageTransControl.Instance.Trans( "PartyPowerUpMenu", null );
				break;
			case "GuildTop":
				MyPageTransControl.Instance.Trans( "GuildTopMenu", null );
				break;
			case "QuestWorldTop":
				MyPageTransControl.Instance.Trans( "QuestWorldMenu", null );
				break;
			case "QuestDailyTop":
				MyPageTransControl.Instance.Trans( "DailyQuestMenu", null );
				break;
			case "MusouQuestTop":
				MyPageTransControl.Instance.Trans( "MusouQuestMenu", null );
				break;
			// Exact "QuestDailyTop" is matched above, so only suffixed forms reach here.
			// "QuestDailyTop3" opens DailyQuestMenu with 3, and a non-numeric suffix makes
			// int.Parse throw.
			default:
			{
				if(jump_to.StartsWith("QuestDailyTop")){
					MyPageTransControl.Instance.Trans( "DailyQuestMenu", int.Parse(jump_to.Replace("QuestDailyTop", string.Empty)) );
				}
				break;
			}
		}
	}
	
	/**
	 * コンプリート演出.
	 */
	private void AfterCompleteAnim()
	{
		// Removes the complete effect and the blocker once the player taps after the effect ends.
		Destroy(pm_missionComplete);
		touched_block.SetActive(false);
	}

	/**
	 * クリア演出作成.
	 */
	private void ClearAnimation()
	{
		// Skips the effect when the current group has no status 1 mission, or when sheet 2 is
		// shown while still locked; the blocker is hidden in both cases.
		bool is_cleared_mission = false;
		for (int i=0; i<dataContainer.MissionGroupContainer[mission_list_index].mission_list.Length; i++) {
			if (dataContainer.MissionGroupContainer[mission_list_index].mission_list[i].status == 1) {
				is_cleared_mission = true;
			}
		}
		if (!is_cleared_mission || (!firstMisssionIsComplete() && seat_number == 2)) {
			touched_block.SetActive(false);
			return;
		}
		// Effect is placed under UICamera_70 at the origin with unit scale; OnDestroy removes any
		// copy left there.
		touched_block.SetActive(true);
		// 貼り付け先
		GameObject missionClear_prefab = GameObject.Instantiate(pm_missionClear);
		GameObject UICamera_70 = GameObject.Find ("UICamera_70");
		missionClear_prefab.transform.parent = UICamera_70.transform;
		missionClear_prefab.transform.localScale = new Vector3(1, 1, 1);
		missionClear_prefab.transform.localPosition = new Vector3(0, 0, 0);
		
		// Includes inactive children, so every sound in the effect follows the player's SE volume.
		AudioSource[] audioSources = missionClear_prefab.GetComponentsInChildren<AudioSource>(true);
		
		foreach (AudioSource audioSource in audioSources) {
			audioSource.volume = CommonAudio.GetSeVolume();
		}

		// Stored in a field because WaitPMCAnimCoroutine polls this animator.
		pmc_anim = missionClear_prefab.GetComponent<Animator>();
		// Started by name, so the coroutine can also be stopped by name and receives the effect
		// object as its argument.
		StartCoroutine("WaitPMCAnimCoroutine", missionClear_prefab);
	}

	/**
	 * ミッションクリア演出停止.
	 **/
	private IEnumerator WaitPMCAnimCoroutine(GameObject ps_missionclear) {
		// Flags a running clear sequence; the OK button clears it after each reward window.
		bool flg = true;
		is_running_clear_anim = true;
		while (flg) {
			// normalizedTime above 1 means layer 0's current state has played past its first full
			// cycle. Polling every 0.3 seconds can add up to that much delay.
			if (pmc_anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f) {
				flg = false;
				Destroy(ps_missionclear);
				ClearPanels();
				yield break;
			}
			yield return new WaitForSeconds(0.3f);
		}
	}

	/**
	 * ミッションクリア演出設置.
	 **/
	private void ClearPanels() {
		// Stops once every queued panel is handled. It then plays the complete effect only if all
		// missions on the sheet have status 1 or 2. Otherwise it releases the blocker. With no
		// queued panels, this branch is taken at once.
		if(ToClearPanels.Count == ToClearPanelCount){
			// Example: 9 missions, 3 already at status 2 and 6 at status 1, give AllDoneCount 9.
			// After the sixth OK press the sheet completes.
			if(AlldoneInSeat()) {
				CompleteAnimation();
			}else{
				touched_block.SetActive(false);
			}
			return;
		}

		// One panel effect per queued panel, kept in ClearAnims so End destroys any left over.
		GameObject missionClearAnim_prefab = GameObject.Instantiate(clearAnimation);
		
		AudioSource[] audioSources = missionClearAnim_prefab.GetComponentsInChildren<AudioSource>(true);
		
		foreach (AudioSource audioSource in audioSources) {
			audioSource.volume = CommonAudio.GetSeVolume();
		}
		
		clearpanel_animation = missionClearAnim_prefab.GetComponent<Animator>();
		ClearAnims.Add(missionClearAnim_prefab);
		// Parented to the queued panel at its origin, so the coroutine can identify the mission
		// from the parent's name.
		missionClearAnim_prefab.transform.parent = ToClearPanels[ToClearPanelCount].transform;
		missionClearAnim_prefab.transform.localScale = new Vector3(1, 1, 1);
		missionClearAnim_prefab.transform.localPosition = new Vector3(0, 0, 0);
		
		// WaitPCAnimCoroutine fills and opens the reward window. The OK handler then calls
		// ClearPanels again for the next panel.
		StartCoroutine("WaitPCAnimCoroutine", clearpanel_animation);
	}

	/**
	 * シートに属するミッションを完遂しているかどうかを取得.
	 */
	private bool AlldoneInSeat() {
		// Compares against the current group's mission count, so SetPanel must have counted the
		// same sheet.
		if (AllDoneCount == dataContainer.MissionGroupContainer[mission_list_index].mission_list.Length) {
			return true;
		}
		return false;
	}
	
	/**
	 * コンプリート演出.
	 * ミッションクリア演出司令塔.
	 */
	public void CompleteAnimation() {
		// Group 0 uses the first complete prefab and any other group the second; both bundles must
		// have loaded by now.
		if(mission_list_index == 0) {
			pm_missionComplete = GameObject.Instantiate(pm_missionComplete_prefab);
		}else{
			pm_missionComplete = GameObject.Instantiate(pm_missionCompleteSecond_prefab);
		}
		
		// Inactive children are included so every sound follows the SE volume.
		AudioSource[] audioSources = pm_missionComplete.GetComponentsInChildren<AudioSource>(true);
		
		foreach (AudioSource audioSource in audioSources) {
			audioSource.volume = CommonAudio.GetSeVolume();
		}
		
		// 貼り付け先
		GameObject UICamera_60 = GameObject.Find ("UICamera_60");
		// The child named "word" carries the animator whose end triggers the reward message; it
		// must exist in both prefabs.
		Animator pou = pm_missionComplete.transform.FindChild("word").GetComponent<Animator>();
		// Placed under UICamera_60 at the origin with unit scale.
		pm_missionComplete.transform.parent = UICamera_60.transform;
		pm_missionComplete.transform.localScale = new Vector3(1, 1, 1);
		pm_missionComplete.transform.localPosition = new Vector3(0, 0, 0);
		// The blocker is shown here and hidden again by its own tap handler after the effect.
		touched_block.SetActive(true);
		StartCoroutine("WaitCompleteAnimCoroutine", pou);
	}

	/**
	 * コンプリートアニメーション管理.
	 **/
	private IEnumerator WaitCompleteAnimCoroutine(Animator pca) {
		// Polls every 0.3 seconds until the "word" state has played past its first cycle.
		bool flg = true;
		while (flg) {
			if (pca.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f) {
				flg = false;
				
				// The message is shown before any sheet change so its labels still read the
				// finished group.
				visibleCompleteRewardMessage();
				allow_touch_completed_anim = true;
				
				// Finishing sheet 1 marks group 0 complete in local data, which unlocks sheet 2,
				// then fades to it. Finishing sheet 2 stays on that sheet.
				if(seat_number == 1) {
					dataContainer.MissionGroupContainer[mission_list_index].is_complete = 1;
					changeToSecond();
				}
				yield break;
			}
			yield return new WaitForSeconds(0.3f);
		}
	}

	/**
	 * ミッションクリアアニメーション管理.
	 **/
	private IEnumerator WaitPCAnimCoroutine(Animator pca) {
		// Reward text defaults to empty strings and stays empty if no mission name matches the
		// effect's parent panel.
		bool flg = true;
		string Item_name = "";
		string Amount = "";
		string Unit_name = "";
		string Mission_name = "";

	   	for(int i=0; i<dataContainer.MissionGroupContainer[mission_list_index].mission_list.Length; i++){
			int idx = i + 1;
			string mission = "mission" + seat_number + "_" + idx;
			
			// The parent is the queued panel; "mission{seat}_{idx}" matches its name, with
			// seat_number standing for mission_list_index + 1.
			if(pca.transform.parent.gameObject.name == mission){
				// Only the first reward of the mission is shown, so rewards must hold at least one
				// entry.
				Item_name = dataContainer.MissionGroupContainer[mission_list_index].mission_list[i].rewards[0].name;
				Amount = dataContainer.MissionGroupContainer[mission_list_index].mission_list[i].rewards[0].amount.ToString();
				Unit_name = dataContainer.MissionGroupContainer[mission_list_index].mission_list[i].rewards[0].unit_name;
				Mission_name = dataContainer.MissionGroupContainer[mission_list_index].mission_list[i].name;
				
				// Removes the icon left by the previous reward before PresentItemFrameBase.Set
				// builds the new one.
				if(RewardBox.transform.FindChild("Layer/Window/InFrame/ItemFrameBase/ItemIconPrefab(Clone)") != null){
					Debug.Log(RewardBox.transform.FindChild("Layer/Window/InFrame/ItemFrameBase/ItemIconPrefab(Clone)").gameObject);
					Destroy(RewardBox.transform.FindChild("Layer/Window/InFrame/ItemFrameBase/ItemIconPrefab(Clone)").gameObject);
				}
				MissionPresentItemFrameBase = RewardBox.transform.FindChild("Layer/Window/InFrame/ItemFrameBase").GetComponent<PresentItemFrameBase>();
				MissionPresentItemFrameBase.Set( dataContainer.MissionGroupContainer[mission_list_index].mission_list[i].rewards[0] );
			}
	   	}
		// Item line reads name, a full-width x, then amount and unit, e.g. name x100 plus the unit
		// name.
		UILabel rbin = RewardBox.transform.FindChild("Layer/Window/InFrame/ItemName").GetComponent<UILabel>();
		rbin.text = Item_name + "ｘ" + Amount + Unit_name;
		
		UILabel rbmes = RewardBox.transform.FindChild("Layer/Window/Message").GetComponent<UILabel>();
		// This one mission title gets a 23-point font instead of 26 so the longer text fits the
		// window.
		if (Mission_name == "☆3以上の英雄クエストを最終話までクリアしよう！") {
			rbmes.fontSize = 23;
		}else{
			rbmes.fontSize = 26;
		}
		// NGUI markup: [FF0000] colours the mission name red and [-] pops back to the previous
		// colour.
		rbmes.text = "[FF0000][" + Mission_name + "][-][000000]の\n達成報酬がプレゼントボックスに贈られました。[-][000000][-]";
		// The window opens only after the panel effect has played past one full cycle.
		while (flg) {
			if (pca.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f) {
				flg = false;
				// Re-enabling, rewinding and playing the scale tween reopens the window from its
				// first frame each time.
				RewardBox.SetActive(true);
				RewardBox.transform.FindChild("Layer/Window").GetComponent<TweenScale>().enabled = true;
				RewardBox.transform.FindChild("Layer/Window").GetComponent<TweenScale>().ResetToBeginning();
				RewardBox.transform.FindChild("Layer/Window").GetComponent<TweenScale>().PlayForward();
				yield break;
			}
			yield return new WaitForSeconds(0.3f);
		}
	}

	/**
	 * 「ミッションを完遂」の画像を切り替える.
	 */
	private void changeCleadPanel(GameObject pca){
		// Destroys the panel effect, then draws the finished-mission overlay on the panel at
		// ToClearPanels[ToClearPanelCount].
		Destroy(pca);

		// Shadow clone sits at depth 3 over the panel at depth 2. The "clear" text clone follows
		// at depth 4.
		GameObject Clear_Panel = Instantiate(BlockBox);
		Clear_Panel.transform.parent = Fade_items.transform;
		Clear_Panel.transform.localPosition = ToClearPanels[ToClearPanelCount].transform.localPosition;
		Clear_Panel.transform.localScale = new Vector3(1, 1, 1);
		Clear_Panel.SetActive(true);
		UISprite PCP_spr = Clear_Panel.GetComponent<UISprite>();
		PCP_spr.atlas = Atlas_obj;
		PCP_spr.spriteName = "tx_pm_clear_shadow";
		PCP_spr.MakePixelPerfect();
		PCP_spr.depth = 3;

		GameObject ClearStr = Instantiate(BlockBox);
		ClearStr.transform.parent = Fade_items.transform;
		// The text sits 17 right of and 33 below the panel: a panel at (190, 11) puts it at (207,
		// -22).
		float panelX = ToClearPanels[ToClearPanelCount].transform.localPosition.x + 17f;
		float panelY = ToClearPanels[ToClearPanelCount].transform.localPosition.y - 33f;
		ClearStr.transform.localPosition = new Vector3(panelX, panelY, 0);
		ClearStr.transform.localScale = new Vector3(1, 1, 1);
		ClearStr.SetActive(true);
		UISprite CS_spr = ClearStr.GetComponent<UISprite>();
		CS_spr.atlas = Atlas_obj;
		CS_spr.spriteName = "tx_pm_clear";
		CS_spr.MakePixelPerfect();
		CS_spr.depth = 4;

		// Recorded so the next sheet rebuild removes them. SetPanel redraws them from status 2.
		CleardPanels.Add(Clear_Panel);
		CleardPanels.Add(ClearStr);

		// Marks the matching mission status 2 so later rebuilds draw it as finished and do not
		// queue it again.
		for(int i=0; i<dataContainer.MissionGroupContainer[mission_list_index].mission_list.Length; i++){
			int idx = i + 1;
			string mission = "mission" + seat_number + "_" + idx;
			
			if(ToClearPanels[ToClearPanelCount].name == mission){
				dataContainer.MissionGroupContainer[mission_list_index].mission_list[i].status = 2;
			}
		}
	}

	/**
	 * 画像に変更が必要なモノを切り替え.
	 */
	private void currentParts() {
		// Sheet 1 shows the button leading to sheet 2 and hides the one back to sheet 1; sheet 2
		// does the reverse.
		if(seat_number == 1) {
			First_Mission_btn.SetActive(false);
			Second_Mission_btn.SetActive(true);
			Left_top_str.SetActive(true);
			Left_top_second_str.SetActive(false);
			Left_bottom_str.SetActive(true);
			Left_bottom_second_str.SetActive(false);

			// Only the sprite name changes; the atlas was assigned in SetParts, which must have
			// run first.
			UISprite rt_spr = Right_top_str.GetComponent<UISprite>();
			rt_spr.spriteName = "tx_pm_title1";
			rt_spr.MakePixelPerfect();
		}else{
			First_Mission_btn.SetActive(true);
			Second_Mission_btn.SetActive(false);
			Left_top_str.SetActive(false);
			Left_top_second_str.SetActive(true);
			Left_bottom_str.SetActive(false);
			Left_bottom_second_str.SetActive(true);

			UISprite rt_spr = Right_top_str.GetComponent<UISprite>();
			rt_spr.spriteName = "tx_pm_title2";
			rt_spr.MakePixelPerfect();
		}
		// Picks background child 0 for sheet 1 and child 1 for sheet 2.
		ActiveBackground(seat_number - 1);
	}
	
	/**
	 * 変更処理を実行する.
	 */
	private void ChangePanels() {
		// Starts the fade state machine; each step calls OnChangeFade again through iTween's
		// oncomplete.
		OnChangeFade( "start" );
	}
	
	/**
	 * パネルの切り替わりを行う.
	 */
	private void OnChangeFade( string state )
	{
		// A fresh parameter table per call, because each step passes its own keys to iTween.
		Hashtable t = new Hashtable();
		
		// 内部で動作中のアニメーションを破棄する
		iTween tween = Fade_items.gameObject.GetComponent< iTween >();
		// Removes any fade still running on FadeItems so two value tweens do not drive the alpha
		// at once.
		if( tween != null )
		{
			Destroy( tween );
		}
		
		// Three states run in order: start (fade out), completeOut (rebuild and fade in), then
		// completeIn (re-enable tabs).
		switch( state )
		{
		// fade out.
		case "start":
			// fadeoutの課程で、一通り終わってからじゃない限り切替不可.
			{
				// Tab colliders stay off until the fade-in ends, so a second switch cannot start
				// mid-transition.
				Second_Mission_btn.GetComponent<Collider>().enabled = false;
				First_Mission_btn.GetComponent<Collider>().enabled = false;
			}
			{
				// Fades alpha from its current value to 0 in 0.25 seconds. OnFrameAlpha receives
				// each value, and completion calls OnChangeFade("completeOut").
				t.Add( "from",			Fade_items.alpha );
				t.Add( "to", 			0f );
				t.Add( "time", 			0.25f );
				t.Add( "easetype", 		iTween.EaseType.easeInOutQuad );
				t.Add( "onstart",		"OnStartCallBack" );
				t.Add( "onupdate",		"OnFrameAlpha" );
				t.Add( "onupdatetarget", this.gameObject );
				// oncompleteparams becomes the state argument of the next OnChangeFade call.
				t.Add( "oncomplete",	"OnChangeFade" );
				t.Add( "oncompletetarget",	this.gameObject );
				t.Add( "oncompleteparams",	"completeOut" );
				iTween.ValueTo( Fade_items.gameObject, t );
			}
			break;
			
		// fade in.
		case "completeOut":
			{
				//clear判定を行う.
				CleanCleardPanels();
				SetPanel();
				// 画像に変更が必要なモノを切り替え.
				currentParts();
			}
			{
				// The rebuilt sheet fades from the current alpha to 1 in 0.15 seconds, then
				// completeIn runs.
				t.Add( "from",			Fade_items.alpha );
				t.Add( "to", 			1f );
				t.Add( "time", 			0.15f );
				t.Add( "easetype", 		iTween.EaseType.easeInQuad );
				t.Add( "onupdate",		"OnFrameAlpha" );
				t.Add( "onupdatetarget", this.gameObject );
				t.Add( "oncomplete",	"OnChangeFade" );
				t.Add( "oncompletetarget",	this.gameObject );
				t.Add( "oncompleteparams",	"completeIn" );
			
				iTween.ValueTo( Fade_items.gameObject, t );
			}
			break;
		case "completeIn":
			{
				// Both tabs are re-enabled; currentParts has already hidden the one for the
				// current sheet.
				Second_Mission_btn.GetComponent<Collider>().enabled = true;
				First_Mission_btn.GetComponent<Collider>().enabled = true;
			}
			break;
		}
	}
	
	/**
	 * 以前作成された「ミッションを完遂」プレートを削除する.
	 */
	private void CleanCleardPanels(){
		// Destroys every overlay recorded so far. SetPanel and changeCleadPanel add new ones after
		// the rebuild.
		for(int i=0; i<CleardPanels.Count; i++){
			Destroy(CleardPanels[i]);
		}
	}

	/**
	 * フレーム アルファ値.
	 */
	private void OnFrameAlpha( float alpha )
	{
		// フレーム透明化.
		Fade_items.alpha = alpha;
	}
	
	
	/**
	 * パーティ編成へ遷移
	 */
	private void CallPartyMenu(){
		// Opens PartyPowerUpMenu through the transition controller; nothing in the shown code
		// calls it.
		MyPageTransControl.Instance.Trans( "PartyPowerUpMenu", null );
	}

	/**
	 * 背景を貼り付ける
	 */
	private void SetBackground(GameObject Bg_obj){
		// BackGroundCamera_0 must exist in the scene. The copy is placed under it at the origin
		// with unit scale.
		bg_cam = GameObject.Find("BackGroundCamera_0");
		// bg holds the copy that ActiveBackground toggles and End destroys.
		bg = Instantiate(Bg_obj);
		bg.transform.parent = bg_cam.transform;
		bg.transform.localScale = new Vector3(1, 1, 1);
		bg.transform.localPosition = new Vector3(0, 0, 0);
	}
	
	/**
	 * 背景を表示する
	 */
	private void ActiveBackground(int _idx){
		// Does nothing before the background bundle arrives. Once it has, bg needs at least two
		// children or GetChild(1) throws.
		if(bg != null){
			bg.transform.GetChild(0).gameObject.SetActive(_idx == 0);
			bg.transform.GetChild(1).gameObject.SetActive(_idx != 0);
		}
	}
	
	/**
	 * 各パーツを割り当てる
	 */
	private void SetParts(){
		// Assigns atlas sprites and fixed positions to the static parts. MakePixelPerfect sizes
		// each sprite before its collider copies that size.
		UISprite baseF = Panel_base.GetComponent<UISprite>();
		baseF.atlas = Atlas_obj;
		baseF.spriteName = "tx_pm_basefrm";
		baseF.MakePixelPerfect();
		Panel_base.transform.localPosition = new Vector3(190, 24, 0);
		
		UISprite RgtStr = Right_top_str.GetComponent<UISprite>();
		RgtStr.atlas = Atlas_obj;
		RgtStr.spriteName = "tx_pm_title1";
		RgtStr.MakePixelPerfect();
		RgtStr.depth = 1;
		Right_top_str.transform.localPosition = new Vector3(190f, 238f, 0);
		
		UISprite Sec = Second_Mission_btn.GetComponent<UISprite>();
		Sec.atlas = Atlas_obj;
		Sec.spriteName = "tx_pm_btn2";
		Sec.MakePixelPerfect();
		Sec.depth = 4;
		Second_Mission_btn.transform.localPosition = new Vector3(429f, 226, 0);
		// AddComponent runs on every call, so each call adds another BoxCollider; only the atlas
		// callback calls it.
		Second_Mission_btn.AddComponent<BoxCollider>();
		Second_Mission_btn.GetComponent<BoxCollider>().size = new Vector3(Sec.width, Sec.height, 0f);
		
		UISprite Fir = First_Mission_btn.GetComponent<UISprite>();
		Fir.atlas = Atlas_obj;
		Fir.spriteName = "tx_pm_btn3";
		Fir.MakePixelPerfect();
		Fir.depth = 5;
		First_Mission_btn.transform.localPosition = new Vector3(-50f, 226, 0);
		First_Mission_btn.AddComponent<BoxCollider>();
		First_Mission_btn.GetComponent<BoxCollider>().size = new Vector3(Fir.width, Fir.height, 0f);
		
		UISprite lts = Left_top_str.GetComponent<UISprite>();
		lts.atlas = Atlas_obj;
		lts.spriteName = "tx_pm_mozi1_1";
		lts.MakePixelPerfect();
		lts.depth = 1;
		Left_top_str.transform.localPosition = new Vector3(-294, 216f, 0);
		
		UISprite ltss = Left_top_second_str.GetComponent<UISprite>();
		ltss.atlas = Atlas_obj;
		ltss.spriteName = "tx_pm_mozi2_1";
		ltss.MakePixelPerfect();
		ltss.depth = 1;
		Left_top_second_str.transform.localPosition = new Vector3(-294, 212f, 0);
		
		UISprite lbs = Left_bottom_str.GetComponent<UISprite>();
		lbs.atlas = Atlas_obj;
		lbs.spriteName = "tx_pm_mozi1_2";
		lbs.MakePixelPerfect();
		lbs.depth = 1;
		Left_bottom_str.transform.localPosition = new Vector3(-260, -91, 0);
		
		UISprite lbss = Left_bottom_second_str.GetComponent<UISprite>();
		lbss.atlas = Atlas_obj;
		lbss.spriteName = "tx_pm_mozi2_2";
		lbss.MakePixelPerfect();
		lbss.depth = 1;
		Left_bottom_second_str.transform.localPosition = new Vector3(-251, -95, 0);
		// Tilts the second sheet's lower caption by 2 degrees around z.
		Left_bottom_second_str.transform.Rotate(new Vector3(0f, 0f, 2f));
		
		UISprite lbb = Left_bottom_btn.GetComponent<UISprite>();
		lbb.atlas = Atlas_obj;
		lbb.spriteName = "tx_pm_btn1";
		lbb.MakePixelPerfect();
		lbb.depth = 1;
		Left_bottom_btn.transform.localPosition = new Vector3(-295, -171, 0);
		// The help button gets a collider sized to its sprite so its OnClickCallAction can receive
		// taps.
		Left_bottom_btn.AddComponent<BoxCollider>();
		Left_bottom_btn.GetComponent<BoxCollider>().size = new Vector3(lbb.width, lbb.height, 0f);
	}
	
	/// <summary>
	/// Rebuilds the panel grid for seat_number: resets the clear queue and counters, positions the
	/// sprites, queues status 1 missions, draws overlays for status 2, and adds or removes lock
	/// shadows on sheet 2.
	/// </summary>
	private void SetPanel(){
		// Sheet 1 reads group 0 and sheet 2 reads group 1.
		mission_list_index = seat_number - 1;
		// Drops destroyed transforms, then appends the active sheet's children.
		mission_panels.RemoveAll(x => x == null);
		ToClearPanels.Clear();
		// Reset so the next ClearPanels run starts from the first queued panel.
		ToClearPanelCount = 0;
		AllDoneCount = 0;
		GameObject Panels;
		UISprite PanelSpr;
		// Starting values place BlockBox at (5, 140) when sheet 2 is locked; the loop then
		// overwrites both values per mission.
		float panelX = 5f;
		float panelY = 140f;
		
		if(seat_number == 1){
			Panels = this.transform.FindChild("FadeItems/Panels/1").gameObject;
			Panels.SetActive(true);
			this.transform.FindChild("FadeItems/Panels/2").gameObject.SetActive(false);
		}else{
			Panels = this.transform.FindChild("FadeItems/Panels/2").gameObject;
			Panels.SetActive(true);
			this.transform.FindChild("FadeItems/Panels/1").gameObject.SetActive(false);
		}
		foreach(Transform childTransform in Panels.transform){
			mission_panels.Add(childTransform);
		}
		
		// Sheet 2 is locked until group 0 is complete. BlockBox becomes a shadow and BlockChain a
		// lock sprite over the grid.
		if(!firstMisssionIsComplete() && seat_number == 2){
			UISprite BBS = BlockBox.GetComponent<UISprite>();
			UISprite BCS = BlockChain.GetComponent<UISprite>();
			BBS.atlas = Atlas_obj;
			BBS.spriteName = "tx_pm_clear_shadow";
			BBS.MakePixelPerfect();
			BBS.depth = 3;
			BlockBox.transform.localPosition = new Vector3(panelX, panelY, 0);
			
			BCS.atlas = Atlas_obj;
			BCS.spriteName = "tx_pm_close";
			BCS.MakePixelPerfect();
			BCS.depth = 4;
			BlockChain.transform.localPosition = new Vector3(190f, 112f, 0);
		}
		
		// Up to 9 missions are laid out as a 3 by 3 grid; an index above 9 falls through to (5,
		// 136).
		for(int i=0; i<dataContainer.MissionGroupContainer[mission_list_index].mission_list.Length; i++){

			ToClearPanels.RemoveAll(x => x == null);

			int idx = i + 1;
			// Sprite and child names share the scheme: sheet 2, mission 4 uses tx_pm_panel2_4 at
			// FadeItems/Panels/2/mission2_4.
			string spr_name = "tx_pm_panel" + seat_number + "_" + idx;
			string mission = "FadeItems/Panels/" + seat_number + "/mission" + seat_number + "_" + idx;
			
			// Columns by index: 1/4/7 at x 5, 2/5/8 at 190, 3/6/9 at 375. Mission 5 lands at (190,
			// 11).
			if(idx == 2 || idx == 5 || idx == 8){
				panelX = 190f;
			}else if(idx == 3 || idx == 6 || idx == 9){
				panelX = 375f;
			}else{
				panelX = 5f;
			}
			
			// Rows: missions 1 to 3 at y 136, 4 to 6 at 11, 7 to 9 at -114.
			if(idx > 3 && idx < 7){
				panelY = 11f;
			}else if(idx > 6 && idx < 10){
				panelY = -114f;
			}else{
				panelY = 136f;
			}
			
			GameObject Obj 	= this.transform.FindChild(mission).gameObject;
			PanelSpr 	= Obj.GetComponent<UISprite>();
			PanelSpr.atlas = Atlas_obj;
			PanelSpr.spriteName = spr_name;
			PanelSpr.MakePixelPerfect();
			PanelSpr.depth = 2;
			Obj.transform.localPosition = new Vector3(panelX, panelY, 0);
			
			// A collider is added only when missing, so repeated rebuilds keep one collider per
			// panel.
			BoxCollider BCs = Obj.GetComponent<BoxCollider>();
			if(BCs == null){
				Obj.AddComponent<BoxCollider>();
				Obj.GetComponent<BoxCollider>().size = new Vector3(PanelSpr.width, PanelSpr.height, 0f);
			}

			// Status 1 means cleared but not yet shown. The panel is queued for the clear effect,
			// counted as done, and made untappable.
			if(dataContainer.MissionGroupContainer[mission_list_index].mission_list[i].status == 1){
				// Both branches apply on sheet 1 always and on sheet 2 only once group 0 is
				// complete.
				if((firstMisssionIsComplete() && seat_number == 2) || seat_number == 1){
					ToClearPanels.Add(Obj);
					AllDoneCount++;

					Obj.GetComponent<BoxCollider>().enabled = false;
				}
			}else if(dataContainer.MissionGroupContainer[mission_list_index].mission_list[i].status == 2){
				if((firstMisssionIsComplete() && seat_number == 2) || seat_number == 1){
					GameObject Clear_Panel = Instantiate(BlockBox);
					Clear_Panel.transform.parent = Fade_items.transform;
					Clear_Panel.transform.localPosition = new Vector3(panelX, panelY, 0);
					Clear_Panel.transform.localScale = new Vector3(1, 1, 1);
					Clear_Panel.SetActive(true);
					UISprite PCP_spr = Clear_Panel.GetComponent<UISprite>();
					PCP_spr.atlas = Atlas_obj;
					PCP_spr.spriteName = "tx_pm_clear_shadow";
					PCP_spr.MakePixelPerfect();
					PCP_spr.depth = 3;

					GameObject ClearStr = Instantiate(BlockBox);
					ClearStr.transform.parent = Fade_items.transform;
					// Same offset as changeCleadPanel: the text goes 17 right and 33 below the
					// panel's position.
					float clearPanelX = panelX + 17f;
					float clearPanelY = panelY - 33f;
					ClearStr.transform.localPosition = new Vector3(clearPanelX, clearPanelY, 0);
					ClearStr.transform.localScale = new Vector3(1, 1, 1);
					ClearStr.SetActive(true);
					UISprite CS_spr = ClearStr.GetComponent<UISprite>();
					CS_spr.atlas = Atlas_obj;
					CS_spr.spriteName = "tx_pm_clear";
					CS_spr.MakePixelPerfect();
					CS_spr.depth = 4;

					CleardPanels.Add(Clear_Panel);
					CleardPanels.Add(ClearStr);
					AllDoneCount++;

					// Finished panels stop accepting taps, so their jump targets cannot be opened.
					Obj.GetComponent<BoxCollider>().enabled = false;
				}
			}

			// On a locked sheet 2, panel 1 shows the original BlockBox and BlockChain. Panels 2
			// onward get a cloned shadow named shadow_{idx}. Every panel's collider is disabled.
			if(!firstMisssionIsComplete() && seat_number == 2){
				if(idx > 1){
					GameObject Shadow = Instantiate(BlockBox);
					Shadow.transform.parent = Fade_items.transform;
					Shadow.transform.localPosition = new Vector3(panelX, panelY, 0);
					Shadow.transform.localScale = new Vector3(1, 1, 1);
					Shadow.name = "shadow_" + idx;
					is_shadow_box = true;
				}else{
					BlockBox.SetActive(true);
					BlockChain.SetActive(true);
				}
				Obj.GetComponent<BoxCollider>().enabled = false;
			}else{
				// After unlocking, the shadows are found by name and destroyed and the originals
				// hidden. is_shadow_box stays set, so later rebuilds repeat the cleanup
				// harmlessly.
				if(is_shadow_box){
					if(idx > 1){
						GameObject Shadow = GameObject.Find("shadow_" + idx);
						if(Shadow != null){
							Destroy(Shadow);
						}
					}else{
						BlockBox.SetActive(false);
						BlockChain.SetActive(false);
					}
				}
			}
		}
	}

	/**
	 * 1シートがすべて終わっているかどうかを取得する
	 */
	private bool firstMisssionIsComplete() {
		// Group 0's is_complete is nonzero once sheet 1 is finished; WaitCompleteAnimCoroutine
		// sets it to 1 locally.
		if (dataContainer.MissionGroupContainer[0].is_complete == 0) {
			return false;
		}else{
			return true;
		}
	}

	/// <summary>
	/// 終了.
	/// </summary>
	public override void Terminate()
	{
	}
	
	/// <summary>
	/// 終了.
	/// </summary>
	public override void End()
	{
		// Destroys loaded instances and panel effects, then drops the now-destroyed entries.
		for(int i=0; i<ClearAnims.Count; i++){
			Destroy(ClearAnims[i]);
		}
		ClearAnims.RemoveAll(x => x == null);

		// touched_block was moved under UICamera_70 in Begin, so destroying this object would not
		// remove it; it is destroyed separately.
		Destroy(this.gameObject);
		Destroy(bg);
		Destroy(RewardBox);
		Destroy(touched_block);
		Debug.Log("hit end");
	}

	private void OnDestroy(){
		// Removes any pm_missionclear copy still under UICamera_70 when this object goes away.
		// Destroy is deferred to the end of the frame, so indexing the children while destroying
		// them is fine.
		GameObject UICamera_70 = GameObject.Find("UICamera_70");
		if(UICamera_70 != null){
			for(int i=0; i<UICamera_70.transform.childCount; i++){
				GameObject childObj = UICamera_70.transform.GetChild(i).gameObject;
				if(childObj.name == "pm_missionclear(Clone)" && childObj != null){
					Destroy(childObj);
				}
			}
		}
	}

    /// <summary>
    /// 入力判定.
    /// </summary>
    public override bool Prev()
    {
		// An open help web view takes the back input first and is closed; otherwise the return
		// action runs. Both paths report the input as handled.
		if( MyWebViewObject != null )
		{
			CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
			MyWebViewObject.GetComponent< WebViewPopup >().Close();
			return true;
		}
		CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
		this.m_ReturnAction();
		return true;
    }
	
	/// <summary>
	/// Starts true; WaitPMCAnimCoroutine sets it true and the OK button sets it false.
	/// </summary>
	public bool is_running_clear_anim = true;
	
	private void Update () {
	}

	/// <summary>
	/// WebView.
	/// </summary>
	GameObject MyWebViewObject = null;
	/// <summary>
	/// Screens with a dedicated help page use HelpPagePopup, with the key built from the current
	/// screen code plus page, e.g. code + "0". Other screens open a web view.
	/// </summary>
	private void OpenHelpWindow( string base_url, string page, string title )
	{
		if( HelpPagePopup.isHelpPage( MyPageTransControl.Instance.GetNowCode ) ){
			HelpPagePopup popup = HelpPagePopup.Instance.GetComponent< HelpPagePopup >();
			// The help file is looked up from the current screen code.
			popup.Open( HelpPagePopup.GetHelpPageFile( MyPageTransControl.Instance.GetNowCode ), string.Format( "{0}{1}", MyPageTransControl.Instance.GetNowCode, page) );
		}else{
			// The web view loads InfoURL + base_url with "&page={page}" appended. MyWebViewObject
			// marks it open for Prev.
			MyWebViewObject = Global.CreateWebViewObject( );
			MyWebViewObject.GetComponent< WebViewPopup >().Opening(
			new WebViewPopup.InitialState()
				.Set( title, dataContainer.InfoURL + base_url, () =>
				{
					// The close callback clears the reference, so Prev stops routing back input to
					// a closed view.
					MyWebViewObject = null;
				})
				.SetURLParameter( string.Format( "&page={0}", page ) )
				.SetReceiver( (link) => 
	            {
					CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
					// Links tapped inside the page go to MainMenu.ChangeMenu; the view closes only
					// when that call returns true.
					if( MainMenu.GetInstance().ChangeMenu( link, Manager ) )
	                {
						MyWebViewObject.GetComponent<WebViewPopup >().Close();
					}
				})
				.SetFullMode(
					new WebViewPopup.InitialState.CloseButtonInfo( (int)( Screen.width * 0.9f ), 60, 0 )
				)
				.SetFullModeAction(
					new WebViewPopup.InitialState.FullModeAction
					(
						()=>{ Global.SetActiveCompletion( MainMenu.GetInstance().hasRoot, false ); },
						()=>{ Global.SetActiveCompletion( MainMenu.GetInstance().hasRoot, true ); }
					)
				)
			);
		}
	}
	
	/// <summary>
	/// アセットバンドルアトラス取得
	/// </summary>
	/// <param name="path">文字データパス</param>
	private void AssetbundleLoadStart( string path )
	{
		// Loads an atlas bundle into m_Atlas with the wait icon shown. The completion callback
		// casts the asset to GameObject and reads its UIAtlas.
		AssetBundleLoadAuto ABLObject = Instantiate(Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto"));
		System.Action<Object> complete_action = (asset) =>
		{
			GameObject obj = (GameObject)asset;
			UIAtlas comobj = obj.GetComponent<UIAtlas>();
			m_Atlas = comobj;
			m_AtlasAssetBundle = null;
		};
		// On failure only the wait icon and handle are reset, and m_Atlas stays null.
		System.Action error_action = () =>
		{
			WaitIcon.Stop();
			m_AtlasAssetBundle = null;
		};

		WaitIcon.Go( 0.8f );
		// m_Atlas is null while the load runs, so it can be read as a not-ready flag until the
		// completion callback assigns it.
		m_Atlas = null;
		// The returned handle is kept until either callback clears it.
		m_AtlasAssetBundle = ABLObject.LoadStart(path, complete_action, error_action, false);
	}
}
