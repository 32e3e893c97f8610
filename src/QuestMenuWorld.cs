/*
 * Drives the quest selection screen: it builds the event-quest, hero-quest and world-switch
 * buttons, then uses m_MenuState to track which layer the player is in. Initialize creates the
 * button instances, and IsInitializeEnd waits on the shared world map. Begin wires the click
 * actions, starts loading the entry voice and applies the starting mode chosen earlier by
 * DefaultStarting, EventQuestStarting or HeroQuestStarting. IsBeginEnd waits for that voice load.
 * Button taps and Prev move between the world, event and hero layers through MyPageTransControl,
 * but not while the world map is mid world change. End stops the voice and hides the screen.
 */
using UnityEngine;

//クエスト選択画面
public class QuestMenuWorld : MenuBaseSingleton<QuestMenuWorld>
{
	//State
	private enum MenuState
	{
		Non = 0,		//初期値(何もせず)
		SelectWorld,	//ワールド選択中
		SelectEvent,	//イベント選択中
		SelectHero,     //ヒーロークエスト選択中
		SelectRaid,     //合同クエスト選択中
		AppReview       //レビューダイアログ表示
	}
	//Starting
	private enum StartingMode
	{
		WorldSelect = 0,//ワールド選択中
		EventQuest,     //イベントクエのボタンを表示する
		HeroQuest,      //ヒーロークエスト
	}
	//World
	private enum WorldMap
	{
		First = 0,
		Second
	}
	//ボタン
	[SerializeField]
	private Transform m_EventButtonPivot;       //イベントクエストボタンの位置
	[SerializeField] 
	private Animator m_EventButtonAnimPrefab;   //イベントクエストボタン
	private Animator m_EventButtonAnim;         //イベントクエストボタン(インスタンス)
	private BoxCollider m_EventButtonCollider;  //ボタンのBoxCollider
	private OnClickCallAction m_EventButton;    //ボタン
	//1人用ボタン
	[SerializeField]
	private Transform m_HeroButtonPivot;       //ヒーロークエストボタンの位置
	[SerializeField] 
	private Animator m_HeroButtonAnimPrefab;   //ヒーロークエストボタン
	private Animator m_HeroButtonAnim;         //ヒーロークエストボタン(インスタンス)
	private BoxCollider m_HeroButtonCollider;  //ボタンのBoxCollider
	private OnClickCallAction m_HeroButton;    //ボタン
	//ワールド選択ボタン
	private OnClickCallAction[] m_WorldButton = new OnClickCallAction[2];
	[SerializeField]
	private Transform m_WorldButtonPivot;       //ワールド選択ボタン
	[SerializeField]
	private GameObject m_PrevWorldButtonPrefab; //ワールド選択ボタン
	[SerializeField]
	private GameObject m_NextWorldButtonPrefab;	//ワールド選択ボタン
	/// <summary>
	/// Index 0 holds the Next prefab instance and index 1 the Prev one. It is created once, and
	/// only when two worlds are unlocked, so it stays null otherwise; Begin checks it for null in
	/// the hero and world starting branches.
	/// </summary>
	private GameObject[] m_WorldButtonObj;      //ワールド選択ボタン(インスタンス)
	/// <summary>
	/// -1 means no voice is being tracked; otherwise it is the ID returned by PlayVOICE, polled in
	/// IsBeginEnd and used by End to stop playback.
	/// </summary>
	private int m_CheckID = -1;
    /// <summary>
    /// Set by Begin, possibly from an asynchronous voice-load callback, and consumed by IsBeginEnd,
    /// which reports Begin as finished only once this is true and then clears it.
    /// </summary>
    private bool m_isNaviLoad = false;
    private CommonAudio.VOICE m_VoiceID;
	private MenuState m_MenuState;
	private StartingMode m_StartingMode;
	private WorldMap m_World;
    /// <summary>
    /// Guards the raid status-bar callback so repeated taps start only one transition to
    /// RaidMainMenu; it is reset on each Begin.
    /// </summary>
    private bool MyRaidMoveFlg = false;
    //フィールド表示
    public bool FastView
    {
        // Reads and writes straight through to the world map on MainMenu, so this menu keeps no
        // copy of the flag.
        get { return MainMenu.GetInstance().hasQuestWorldMap.FastView; }
        set { MainMenu.GetInstance().hasQuestWorldMap.FastView = value; }
    }

	public static QuestMenuWorld GetInstance()
	{
		return MenuBaseSingleton<QuestMenuWorld>.
			GetInstance("Prefabs/MyPage/Quest/SelectWorldMenu");
	}
	//呼び出されたら、ワールド選択
	public void DefaultStarting()
	{
		// The starting mode only takes effect in the next Begin. Awake and Terminate both reset it
		// to world select, so EventQuestStarting or HeroQuestStarting must be called before each
		// Begin that should open another layer.
		m_StartingMode = StartingMode.WorldSelect;
	}
	//呼び出されたら、イベント選択の段階から始める
	public void EventQuestStarting()
	{
		m_StartingMode = StartingMode.EventQuest;
	}
	//呼び出されたら、ヒーロークエストの段階から始める
	public void HeroQuestStarting()
	{
		m_StartingMode = StartingMode.HeroQuest;
	}

	//イベントクエストメニューに変更
	//button	引数	ボタンから呼ばれたか(true = ボタンから呼ばれた, false = 戻るから呼ばれた)
	private void SetEventQuest(bool button)
	{
		if(MainMenu.GetInstance().hasQuestWorldMap.IsWorldChange == true)
		{ // ワールドの切換アニメーション実行中は何もしない
			return;
		}

		// Toggles: from any other state it enters the event layer, and from the event layer it
		// returns to world select.
		if(m_MenuState != MenuState.SelectEvent)
		{//イベントクエスト選択へ
			m_MenuState = MenuState.SelectEvent;
			MyPageTransControl.Instance.Trans("EventQuestMenu", true);
			m_EventButtonAnim.Play("q_btn_event1");
			m_HeroButtonAnim.Play("q_btn_heroVanish_D");
			if(m_WorldButtonPivot.gameObject != null ){ m_WorldButtonPivot.gameObject.SetActive(false); }
			QuestMenuEvent.GetInstance().FadeIn();//新階層に入る
		}
		else
		{ //ワールド選択へ
			m_MenuState = MenuState.SelectWorld;
			m_EventButtonAnim.Play("q_btn_world1");
			m_HeroButtonAnim.Play("q_btn_heroAppear");
			if(m_WorldButtonPivot.gameObject != null ){ m_WorldButtonPivot.gameObject.SetActive(true); }
			QuestMenuEvent.GetInstance().FadeOut();//新階層から出る
			
			// A tap returns by popping history when the previous transition code is
			// QuestWorldMenu, and otherwise pushes a new QuestWorldMenu transition; a back press
			// always pops.
			if(button == true)
			{
				if(MyPageTransControl.Instance.GetPreviousCode == "QuestWorldMenu")
				{
					MyPageTransControl.Instance.Back();
				}
				else
				{
					MyPageTransControl.Instance.Trans("QuestWorldMenu", null);
				}
			}
			else
			{
				MyPageTransControl.Instance.Back();
			}
		}
	}

	//ヒーロークエストメニューに変更
	//button	引数	ボタンから呼ばれたか(true = ボタンから呼ばれた, false = 戻るから呼ばれた)
	private void SetHeroQuest(bool button)
	{
		if(MainMenu.GetInstance().hasQuestWorldMap.IsWorldChange == true)
		{ // ワールドの切換アニメーション実行中は何もしない
			return;
		}
		// Mirrors SetEventQuest for the hero layer with its own clips; here the event button
		// vanishes instead of the hero button.
		if(m_MenuState != MenuState.SelectHero)
		{//ヒーロー選択へ
			m_MenuState = MenuState.SelectHero;
			MyPageTransControl.Instance.Trans("HeroQuestMenu", true);
			m_EventButtonAnim.Play("q_btn_eventVanish_D");
			m_HeroButtonAnim.Play("q_btn_hero1");
			if(m_WorldButtonPivot.gameObject != null ){ m_WorldButtonPivot.gameObject.SetActive(false); }
			QuestMenuSelectHero.GetInstance().FadeIn();//新階層に入る
		}
		else
		{ //ワールド選択へ
			m_MenuState = MenuState.SelectWorld;
			m_EventButtonAnim.Play("q_btn_eventAppear");
			m_HeroButtonAnim.Play("q_btn_hworld1");
			if(m_WorldButtonPivot.gameObject != null ){ m_WorldButtonPivot.gameObject.SetActive(true); }
			QuestMenuSelectHero.GetInstance().FadeOut();//新階層から出る
			
			if(button == true)
			{
				if(MyPageTransControl.Instance.GetPreviousCode == "QuestWorldMenu")
				{
					MyPageTransControl.Instance.Back();
				}
				else
				{
					MyPageTransControl.Instance.Trans("QuestWorldMenu", null);
				}
			}
			else
			{
				MyPageTransControl.Instance.Back();
			}
		}
	}

	//ワールド切り替え
	private void SetWorldChange()
	{
		// Only two worlds exist, so switching just flips between First and Second.
		if(m_World == WorldMap.First)
		{
			m_World = WorldMap.Second;
		}
		else
		{
			m_World = WorldMap.First;
		}
		//新しいワールドデータを取得する
		dataContainer.LastPlayMap = -1;
		// The map index is reset to -1, and the new world index is stored as both the last played
		// and the selected world, then persisted to PlayerPrefs. For example, switching from First
		// stores 1 under last_play_world and -1 under last_play_map.
		WorldMap old_world = m_World;
		dataContainer.LastPlayWorld = (int)old_world;
		dataContainer.QuestWorldSelectId = (int)old_world;
		PlayerPrefs.SetInt("last_play_world", dataContainer.LastPlayWorld);
		PlayerPrefs.SetInt("last_play_map", dataContainer.LastPlayMap);
		PlayerPrefs.Save();
	}

	//初期化
	public override void Initialize()
	{
		// Non keeps Update idle until Begin sets SelectWorld.
		m_MenuState = MenuState.Non;
		MainMenu.GetInstance().hasQuestWorldMap.Initialize();
        // The completion callback marks the quest tutorial as done, so it is registered only while
        // that flag is still false.
        if (!MyPageTutorialData.Get(MyPageTutorialData.TutorialType.Quest))
		{
			MyPageTutorialManager.Set(MyPageTutorialManager.Type.Quest, () =>
			{
				MyPageTutorialData.Set (MyPageTutorialData.TutorialType.Quest, true);
			});
		}

		// The screen stays hidden until Begin reactivates it.
		gameObject.SetActive(false);
		//イベントクエストボタンのインスタンス取得
		if(m_EventButtonAnim != null)
		{
			// Any instance from an earlier Initialize is destroyed first, so repeated
			// initialization does not stack duplicate buttons.
			Destroy(m_EventButtonAnim.gameObject);
		}
		m_EventButtonAnim = Instantiate(m_EventButtonAnimPrefab,
		                                          transform.position, Quaternion.identity);
		m_EventButtonAnim.transform.parent = m_EventButtonPivot;
		// The prefab's own position is reused as the local offset under the pivot, and the button
		// is drawn 10 percent larger.
		m_EventButtonAnim.transform.localPosition = m_EventButtonAnimPrefab.transform.position;
		m_EventButtonAnim.transform.localScale = Vector3.one * 1.1f;
		//ヒーロークエストボタンのインスタンス取得
		if(m_HeroButtonAnim != null)
		{
			Destroy(m_HeroButtonAnim.gameObject);
		}
		m_HeroButtonAnim = Instantiate(m_HeroButtonAnimPrefab,
		                                          transform.position, Quaternion.identity);
		m_HeroButtonAnim.transform.parent = m_HeroButtonPivot;
		m_HeroButtonAnim.transform.localPosition = m_HeroButtonAnimPrefab.transform.position;
		m_HeroButtonAnim.transform.localScale = Vector3.one * 1.1f;
		//ワールド選択ボタン
		if(dataContainer.WorldMapData.Length >= 2 
		   && dataContainer.QuestList.Length >= 2 
		   && dataContainer.QuestList[(dataContainer.QuestList.Length - 1)] != null)
		{//2ワールド解放されている
			// Reached only when there are at least two world map entries and two quest lists and
			// the last quest list entry is non-null. The saved world index is cast straight to
			// WorldMap.
			m_World = (WorldMap)dataContainer.LastPlayWorld;
			if(m_WorldButtonObj == null)
			{
				m_WorldButtonObj = new GameObject[2];
				// This order fixes the indices used by ChangeWorldButton: 0 is Next and 1 is Prev.
				GameObject[] prefab = {m_NextWorldButtonPrefab, m_PrevWorldButtonPrefab};
				for(int i=0; i<2; i++)
				{
					m_WorldButtonObj[i] = Instantiate(prefab[i],
			                  transform.position, Quaternion.identity);
					m_WorldButtonObj[i].transform.parent = m_WorldButtonPivot;
					m_WorldButtonObj[i].transform.localPosition = prefab[i].transform.position;
					m_WorldButtonObj[i].transform.localScale = Vector3.one;
				}
			}
			//ワールド選択ボタンの切り替え
			ChangeWorldButton();
		}
	}

	//初期化完了待ち
	public override bool IsInitializeEnd()
	{
		return MainMenu.GetInstance().hasQuestWorldMap.IsInitializeEnd();
	}

	//開始
	public override void Begin()
	{
		gameObject.SetActive(true);
        MyRaidMoveFlg = false;
		//タイトル表示
			MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.World);
		//背景
			BackGroundManager.SetBG(0);
		//選択状態
		m_MenuState = MenuState.SelectWorld;
        // On the first visit it forwards the quest tutorial and loads no entry voice; otherwise a
        // new entry voice is chosen only when the voice scene changes to the quest map.
        if (!MyPageTutorialData.Get(MyPageTutorialData.TutorialType.Quest))
		{
			MyPageTutorialManager.Forward(MyPageTutorialManager.Type.Quest);
            m_isNaviLoad = true;
		}
        else
        {
            if (dataContainer.m_VoiceScene != GameConst.QUEST_MAP)
            {
                dataContainer.m_VoiceScene = GameConst.QUEST_MAP;
                // Random.Range with int arguments excludes its maximum, hence the +1, so any value
                // from QUEST_ENTRY1 through QUEST_ENTRY2 can be picked.
                m_VoiceID = (CommonAudio.VOICE)Random.Range((int)CommonAudio.VOICE.QUEST_ENTRY1, (int)CommonAudio.VOICE.QUEST_ENTRY2 + 1);

                if (MyPageData.m_Navi != NaviChrAudio.NavigatorCharacters.None)
                {
                    // With a navigator selected, m_isNaviLoad becomes true only after the voice
                    // finishes loading, which keeps IsBeginEnd returning false until then.
                    NaviChrAudio.LoadVoice((int)m_VoiceID, MyPageData.m_Navi, m_VoiceID, () =>
                    {
                        m_isNaviLoad = true;
                    });
                }
                else
                {
                    m_isNaviLoad = true;
                }
            }
            else
            {
                // Re-entering while the voice scene is already the quest map uses TITLE_CALL
                // instead of a new random entry voice.
                m_isNaviLoad = true;
                m_VoiceID = CommonAudio.VOICE.TITLE_CALL;
            }
        }

        //ロード中アイコン停止
        if (QuestMenu.GetInstance().isInited == true)
        {
            WaitIcon.Stop();
        }

        //共同クエストの表示
        if (dataContainer.CommonRaidInfo != null && dataContainer.CommonRaidInfo.appeared_boss > 0)
        {
            // The raid bar is shown only when a common raid reports appeared_boss above zero, and
            // its tap callback opens RaidMainMenu once.
            System.Action mystatusCallBack = () =>
            {
                if (MyRaidMoveFlg == false)
                {
                    MyRaidMoveFlg = true;
                    MyPageTransControl.Instance.Trans("RaidMainMenu", false);
                }
            };
            MenuStatusBar.GetInstance().SetHpExpRaidBar(mystatusCallBack);
        }
        else
        {
            MenuStatusBar.GetInstance().SetHpExpBar();
        }

        //ボタン
			//イベントクエストボタン
			UIWidget EventButtonWidget = m_EventButtonAnim.gameObject.SafeGetComponent<UIWidget>();
			// Both buttons are 120 by 120, with the hero button one depth above the event button.
			// Each box collider is resized to match its widget so taps land on the visible area.
			EventButtonWidget.width = 120;
			EventButtonWidget.height = 120;
			EventButtonWidget.depth = 6;
			EventButtonWidget.autoResizeBoxCollider = true;
			EventButtonWidget.ResizeCollider();
			m_EventButtonCollider = m_EventButtonAnim.gameObject.SafeGetComponent<BoxCollider>();
			//イベントクエストボタン
			m_EventButton = m_EventButtonAnim.gameObject.SafeGetComponent<OnClickCallAction>();
			m_EventButton.m_Action = () =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				SetEventQuest(true);
			};
			//ヒーロークエストボタン
			UIWidget HeroButtonWidget = m_HeroButtonAnim.gameObject.SafeGetComponent<UIWidget>();
			HeroButtonWidget.width = 120;
			HeroButtonWidget.height = 120;
			HeroButtonWidget.depth = 7;
			HeroButtonWidget.autoResizeBoxCollider = true;
			HeroButtonWidget.ResizeCollider();
			m_HeroButtonCollider = m_HeroButtonAnim.gameObject.SafeGetComponent<BoxCollider>();
			//ヒーロークエストボタン
			m_HeroButton = m_HeroButtonAnim.gameObject.SafeGetComponent<OnClickCallAction>();
			m_HeroButton.m_Action = () =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				SetHeroQuest(true);
			};
			//ワールド選択ボタン
			if(dataContainer.WorldMapData.Length >= 2 
			   && dataContainer.QuestList.Length >= 2 
			   && dataContainer.QuestList[(dataContainer.QuestList.Length - 1)] != null)
			{//2ワールド解放されている
				for(int i=0; i<2; i++)
				{
					// The closure does not use i, so both buttons run the same world toggle.
					m_WorldButton[i] = m_WorldButtonObj[i].gameObject.SafeGetComponent<OnClickCallAction>();
					m_WorldButton[i].m_Action = () =>
					{
						if(MainMenu.GetInstance().hasQuestWorldMap.IsWorldChange == true)
						{//切り替えアニメーション中は何もしない
							return;
						}
						
						CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
						SetWorldChange();
						// The world index is flipped and saved before the map reloads its data.
						MainMenu.GetInstance().hasQuestWorldMap.ChangeMapData();
					};
				}
			}
		
		//フィールドマップ
		MainMenu.GetInstance().hasQuestWorldMap.Begin();
		//ボタンの状態
		if(m_StartingMode == StartingMode.EventQuest)
		{ //イベントクエスト開始
			// Starting in a layer puts the buttons straight into their end poses with the default
			// clips instead of playing the transition animations.
			m_MenuState = MenuState.SelectEvent;
			m_EventButtonAnim.Play("q_btn_worlddefault");
			m_HeroButtonAnim.Play("q_btn_heroVanishdefault");
			if(m_WorldButtonPivot.gameObject != null ){ m_WorldButtonPivot.gameObject.SetActive(false); }
		}
		else if(m_StartingMode == StartingMode.HeroQuest)
		{ //ヒーロークエスト開始
			m_MenuState = MenuState.SelectHero;
			m_EventButtonAnim.Play("q_btn_eventVanishdefault");
			m_HeroButtonAnim.Play("q_btn_hworld2default");
			if(m_WorldButtonObj != null)
			{
				m_WorldButtonPivot.gameObject.SetActive(false);
			}
		}
		else
		{ //ワールド選択から開始
				m_EventButtonAnim.Play("q_btn_eventdefault");
				m_HeroButtonAnim.Play("q_btn_herodefault");
			if(m_WorldButtonObj != null)
			{
				m_WorldButtonPivot.gameObject.SetActive(true);
			}
		}

	}
	//開始完了待ち
	public override bool IsBeginEnd()
	{
        // Succeeds once per completed load: it starts the voice if none is playing for m_CheckID,
        // clears the flag and returns true; polling again afterwards returns false.
        if (m_isNaviLoad)
        {
            if (m_VoiceID != CommonAudio.VOICE.NONE)
            {
                if (MyPageData.m_Navi != NaviChrAudio.NavigatorCharacters.None)
                {
                    if (m_CheckID == -1 || NaviChrAudio.isPlayVOICE(MyPageData.m_Navi, m_CheckID) == false)
                    {
                        m_CheckID = NaviChrAudio.PlayVOICE(MyPageData.m_Navi, m_VoiceID);
                    }
                }
                else
                {
                    if (m_CheckID == -1 || CommonAudio.isPlayVOICE(m_CheckID) == false)
                    {
                        m_CheckID = CommonAudio.PlayVOICE(m_VoiceID);
                    }
                }
            }

            m_isNaviLoad = false;

            return true;
        }
        else
        {
            return false;
        }
	}
	//ワールド選択ボタンの切り替え
	public void ChangeWorldButton()
	{
		for(int i=0; i<2; i++)
		{
			// XOR shows exactly one button. In First, i=0 (Next) gives true^false = true and i=1
			// (Prev) gives true^true = false; in Second the result is reversed. Requires
			// m_WorldButtonObj, which Initialize creates only when two worlds are unlocked.
			m_WorldButtonObj[i].SetActive(((m_World == WorldMap.First) ^ (i == 1)));
		}
	}
	//終了に向けて
	public override void Terminate()
	{
		DefaultStarting();
	}
	//終了
	public override void End()
    {
        // The voice is stopped through the same audio system that started it, chosen by whether a
        // navigator is set, and only if it is still playing.
        if (MyPageData.m_Navi == NaviChrAudio.NavigatorCharacters.None)
        {
            if (m_CheckID != -1 && CommonAudio.isPlayVOICE(m_CheckID))
            {
                CommonAudio.StopVOICE(m_CheckID);
                m_CheckID = -1;
            }
        }
        else
        {
            if (m_CheckID != -1 && NaviChrAudio.isPlayVOICE(MyPageData.m_Navi, m_CheckID))
            {
                NaviChrAudio.StopVOICE(MyPageData.m_Navi);
                m_CheckID = -1;
            }
        }

		MainMenu.GetInstance().hasQuestWorldMap.End();
		gameObject.SetActive(false);
	}
	//後退
	public override bool Prev()
	{
		// Always returns true, so the back input counts as handled even when nothing changes.
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);//キャンセル音
		if(m_MenuState == MenuState.SelectEvent)
		{//一つ階層をあげる
			SetEventQuest(false);
		}
		else if(m_MenuState == MenuState.SelectHero)
		{//一つ階層をあげる
			// A back press first closes the hero screen's web view, and leaves the hero layer only
			// if no web view was hidden.
			if (QuestMenuSelectHero.GetInstance().HideWebView() == false)
            {
			  SetHeroQuest(false);
            }
		}
		else if(m_MenuState == MenuState.SelectWorld)
		{
			// World select backs out only when both button animators are in looping states, so a
			// press during a non-looping transition clip is ignored.
			if(m_EventButtonAnim.GetCurrentAnimatorStateInfo(0).loop == true
			   && m_HeroButtonAnim.GetCurrentAnimatorStateInfo(0).loop == true)
			{
				MyPageTransControl.Instance.Back();
			}
		}
		else
		{
		}
		return true;
	}

	protected override void Awake()
	{
		base.Awake();
		DefaultStarting();
		// Hidden at load until Initialize and Begin run.
		gameObject.SetActive(false);
	}

	// Update is called once per frame
	void Update () 
	{
		switch(m_MenuState)
		{
		case MenuState.Non:
			break;
		case MenuState.SelectWorld:
			//レビューダイアログ表示できないかチェック
			if( dataContainer.IsPopupReviewWindow )
			{
				// The flag is cleared before opening so the dialog opens only once. AppReview
				// stops this check until the dialog's destroy callback restores SelectWorld.
				dataContainer.IsPopupReviewWindow = false;
				m_MenuState = MenuState.AppReview;
				System.Action destroyAction = delegate()
				{
					m_MenuState = MenuState.SelectWorld;
				};

				OpenReviewWindow openreviewwindow = new OpenReviewWindow();
				openreviewwindow.Open(destroyAction);
			}
			break;
		case MenuState.SelectEvent:
			break;
		case MenuState.SelectHero:
			break;
		case MenuState.SelectRaid:
			break;
		}
	}
}
