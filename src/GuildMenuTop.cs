/*
 * Drives the guild top screen, from the first server request to the finished layout. Initialize
 * calls InitLoad, which sends GetClan, stores the reply in dataContainer and starts the tournament
 * and round button bundle loads. It then fetches a layout XML for the how-to-play URL, and its
 * callback starts the background and banner loads. IsInitializeEnd polls m_LoadState and, during
 * tournament states, waits until m_ViewLoadCnt reaches m_LoadCntMax. Begin fills labels, picks a
 * layout from GvgInfo.is_event and a voice into m_VoiceID, then starts the navi character
 * coroutine, which IsBeginEnd waits on before it plays that voice. End undoes the background
 * panels and voice that Begin set up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml;
using MyPage;
using LitJson.CalreTo;
using BaseMonoBehaviour = UnityEngine.MonoBehaviour;

/// <summary>
/// A single menu instance per scene, reached through GetInstance. Awake wires the buttons whose
/// actions need no server data; Begin rewires the data-driven ones on every visit.
/// </summary>
public class GuildMenuTop : MenuBaseSingleton<GuildMenuTop> {
  /* ===== Singleton ===== */
  public static GuildMenuTop GetInstance() {
    // Hands the menu's prefab path to the base singleton accessor, so any change to the prefab
    // location must be made here.
    return MenuBaseSingleton<GuildMenuTop>.GetInstance( "Prefabs/MyPage/Guild/GuildTopMenu" );
  }

  /* ===== Status ===== */
  private enum LoadState {
    NON,
    REQUEST,
    LOAD_ASSETBUNDLE,
    FINISH
  }
  private LoadState m_LoadState;

  // Voice
  private int m_CheckID = -1;
  /// <summary>
  /// Voice chosen in Begin or CreateGVGResultPopup. GUILD_TOP_1 is the starting value and is
  /// treated as "nothing to play" by IsBeginEnd. In NaviVoiceLoad it also means "no extra voice to
  /// load" when the navi has not changed.
  /// </summary>
  private CommonAudio.VOICE m_VoiceID = CommonAudio.VOICE.GUILD_TOP_1;

  /// <summary>
  /// Filled in Awake by ListupComponent and read with fixed keys such as "HowToPlay" or
  /// "BattleButton". A key missing from the prefab makes the Dictionary indexer throw
  /// KeyNotFoundException.
  /// </summary>
  private Dictionary<string, OnClickCallAction> m_Clicks;
  private Dictionary<string, UILabel> m_Labels;

  [SerializeField] private ButtonCollider m_GuildBattleButton;
	[SerializeField] private UISprite m_GuildBattleButtonImage;
  [SerializeField] private UISprite m_GuildRankImage;
  [SerializeField] private UISprite m_GuildSerif;

  [SerializeField] private UILabel m_nextItemPt;
  [SerializeField] private UILabel m_nextItemName;
  [SerializeField] private UILabel m_fieldInfoLabel;
  [SerializeField] private UILabel m_fieldInfoLabel2;
  [SerializeField] private GameObject m_nextBg;
  [SerializeField] private ButtonCollider m_DailyRankingButton;
  /// <summary>
  /// Shows the current event points in the area event layout; Begin positions kokenPt just to the
  /// right of the digits it renders.
  /// </summary>
  [SerializeField] private AtlasNumber_v2 kokenNumber;
  [SerializeField] private GameObject kokenPt;

  [SerializeField] private GameObject GvgEveAria;
  [SerializeField] private AssetBundleLoadStoryChr MyStoryChrLoader;
  [SerializeField] private ButtonCollider m_ScheduleButton;
  [SerializeField] private Transform m_WebviewPivot;
  [SerializeField] private AssetBundleLoadObject MyMedalGetLoader;
  [SerializeField] private AssetBundleLoadAtlas MyEveLoader;
  [SerializeField] private PresentItemFrameBase_v2 MyContentItem;

  // 0422
  [SerializeField] private GameObject m_GvgTournament;
  /// <summary>
  /// Index 0 is the entry button and index 1 the no-entry button; SetEntryButton greys out one and
  /// disables the other's collider.
  /// </summary>
  [SerializeField] private UISprite[] m_GvgEntryButton;
  [SerializeField] private AssetBundleLoadAtlas MyTournamentLoader;

    //0512
  [SerializeField] private GameObject m_TournamentRanking;
  /// <summary>
  /// Indices 0 to 4 hold the rank digits, ones digit first; index 5 is the logo and index 6 the
  /// ranking effect banner. All are set in Begin's tournament branches.
  /// </summary>
  [SerializeField] private UISprite[] m_TournamentSprite;
    // 0420
    [SerializeField] private GameObject[] m_TournamentViewButton;
    [SerializeField] private GameObject m_LotteryObject;

    AssetBundleObjects m_NaviVoiceObject;
  /// <summary>
  /// Touch voices for the "ChrVoice" press. PressCall_Down never picks the same index twice in a
  /// row.
  /// </summary>
  CommonAudio.VOICE[] voice_table = new CommonAudio.VOICE[3] { 
                                                CommonAudio.VOICE.LOADING_TOUCH_1,          //通常
                                                CommonAudio.VOICE.LOADING_TOUCH_2,          //なでる
                                                CommonAudio.VOICE.LOADING_TOUCH_4,          //風
                                              };
  int m_AssetBundleID;
  /// <summary>
  /// Set once the navi character is ready, or set directly by event layouts that show no character.
  /// IsBeginEnd waits on it and clears it, so each Begin must set it again.
  /// </summary>
  bool m_isNaviChr = false;
  /// <summary>
  /// Navi whose voices were last loaded. NaviVoiceLoad compares it with MyPageData.m_Navi to decide
  /// whether to reload voices, and End stops voices through it.
  /// </summary>
  int m_NaviID = 0;
  /// <summary>
  /// Set by the innermost LoadVoice callback so the waiting coroutine can continue. Reset right
  /// after the wait.
  /// </summary>
  bool m_isVoice = false;
  /// <summary>
  /// Index into voice_table of the last touch voice played. It starts at 0, so the first touch
  /// picks index 1 or 2.
  /// </summary>
  int m_TableID = 0;

  GameObject m_WebViewButtonObj = null;
  /// <summary>
  /// False while a banner or webview button bundle is loading. IsInitializeEnd requires it to be
  /// true before it leaves LOAD_ASSETBUNDLE.
  /// </summary>
  bool m_IsReadyButtonBandle = false;

  FaceIcon m_FaceIcon;
  GameObject m_AwardObj;
  GameObject MyWebViewObject;
  /// <summary>
  /// Number of unseen guild emblems reported by GetClan; a value above 0 makes Begin add the new
  /// icon to the emblem.
  /// </summary>
  int m_EmblemNum = 0;

  GvgEventInfoContainer m_gvgEveInfo;
  /// <summary>
  /// One-shot callback that Begin runs near its end and then clears.
  /// </summary>
  public Action m_ReturnAct;

  /// <summary>
  /// Named values for the is_event numbers that Begin, LoadTournamentBundl and IsInitializeEnd
  /// compare as literals.
  /// </summary>
  public const int EVENT_STATE_NON = 0;
  public const int EVENT_STATE_GVGEVT = 1;
  public const int EVENT_STATE_TOURNAMENT_JOIN = 2;
  public const int EVENT_STATE_TOURNAMENT_PRE = 3;
  public const int EVENT_STATE_TOURNAMENT_FINAL = 4;
  public const int EVENT_STATE_TOURNAMENT_INTERVAL = 5;

  /// <summary>
  /// Named values for gvg_tournament_info.eff_state. That value also picks the numbered
  /// "Guild/g_tournament_anime" bundle and the banner sprite in Begin.
  /// </summary>
  public const int TOURNAMENT_EFF_STATE_NON = 0;
  public const int TOURNAMENT_EFF_STATE_BEST32 = 1;
  public const int TOURNAMENT_EFF_STATE_BEST16 = 2;
  public const int TOURNAMENT_EFF_STATE_BEST8 = 3;
  public const int TOURNAMENT_EFF_STATE_BEST4 = 4;

  /// <summary>
  /// Each LoadWebViewButton, ProductLaod or LaodBundle call raises m_LoadCntMax by one, and each
  /// successful instantiation raises m_ViewLoadCnt by one. IsInitializeEnd waits for the two to
  /// match during tournament states. GetClan success resets the maximum and Begin resets the count.
  /// </summary>
  int m_ViewLoadCnt;
  int m_LoadCntMax;
  /// <summary>
  /// Stored by ProductLaod when its _end argument is true. Begin runs it to destroy the animation
  /// once it has played. InitLoad clears it so a stale animation never replays.
  /// </summary>
  Action m_TornamemAnimAction;

  [SerializeField] private GameObject[] m_RoundButtons;
  [SerializeField] private GameObject m_RoundGvgEventFrame;
  /// <summary>
  /// Chooses which formation menu the round deck button opens.
  /// </summary>
  bool IsRoundDeck;

  /// <summary>
  /// True once the area event atlas has loaded; _Loading polls it each frame.
  /// </summary>
  public bool isLoaded {
    get {
      return MyEveLoader.isLoadDone;
    }
  }

  /// <summary>
  /// Only the "ChrVoice" code does anything. A new touch voice starts only when none is playing.
  /// Navi 0 uses CommonAudio; any other navi uses NaviChrAudio with that navi's id.
  /// </summary>
  public void PressCall_Down (string code) {
    switch (code) {
      case "ChrVoice":
        if (MyPageData.m_Navi == 0) {
          // A press while a voice is still playing is ignored, so taps cannot stack voices.
          if(m_CheckID == -1 || !CommonAudio.isPlayVOICE(m_CheckID)) {
            List<int> tmp = new List<int>();
            // Builds the candidate list from every voice_table index except the last one played.
            for(int i=0;i<voice_table.Length; i++) {
              if(m_TableID == i) {
                continue;
              }

              tmp.Add(i);
            }
            // Random.Range with int arguments excludes the upper bound. With m_TableID 2, tmp is
            // {0,1}, so Range(0,2) returns 0 or 1, and the new m_TableID is 0 or 1.
            m_TableID = tmp[UnityEngine.Random.Range(0, tmp.Count)];
            m_CheckID = CommonAudio.PlayVOICE(voice_table[m_TableID]);
          }
        } else {
          if(m_CheckID == -1 || !NaviChrAudio.isPlayVOICE(MyPageData.m_Navi, m_CheckID)) {
            List<int> tmp = new List<int>();
            for(int i=0;i<voice_table.Length; i++) {
              if(m_TableID == i) {
                continue;
              }

              tmp.Add(i);
            }
            m_TableID = tmp[UnityEngine.Random.Range(0, tmp.Count)];
            m_CheckID = NaviChrAudio.PlayVOICE(MyPageData.m_Navi, voice_table[m_TableID]);
          }
        }
        break;
      default: break;
    }
  }

  #region エリアイベント
  /// <summary>
  /// Area event loading started by Begin when is_event is 1. It starts the atlas load with the
  /// retry window as the error handler and yields one frame at a time until the load is done. It
  /// then shows the area panel, except in round-type battles (gvg_type 1), where Begin uses the
  /// navi character instead.
  /// </summary>
  private IEnumerator _Loading() {
    MyEveLoader.Load(CreateErrorAssetBundleWindow);
    while(isLoaded == false) {
      Debug.Log("now loading...");
      yield return null;
    }

    if (dataContainer.GvgStateInfo == null || dataContainer.GvgStateInfo.gvg_type != 1) GvgEveAria.SetActive(true);
  }

  //ギルドバトルトーナメントトーナメント開催中演出アセットバンドル
  private IEnumerator _LoadingTournament() {
    MyTournamentLoader.Load(CreateErrorAssetBundleWindow);
    while(MyTournamentLoader.isDone == false) {
      Debug.Log("now loading...");
      yield return null;
    }
  }

  #endregion

  #region ナビキャラ3Dモデル ロード
  /// <summary>
  /// Loads the navi character for m_Navi 0, 1 or 2; any other value starts no load. For a non-zero
  /// navi it may also load voices before placing the character. It then sets the speech text and
  /// face, waits for the loader again, and sets m_isNaviChr so IsBeginEnd can finish.
  /// </summary>
  private IEnumerator NaviVoiceLoad() {
    WaitIcon.Go(0.8f);
    if(MyPageData.m_Navi == 0) {
      MyStoryChrLoader.Load("Story/Chr/chr001");
    } else if(MyPageData.m_Navi == 1) {
      MyStoryChrLoader.Load("Story/Chr/chr006");
    } else if(MyPageData.m_Navi == 2) {
      MyStoryChrLoader.Load("Story/Chr/chr040");
    }
    while(!MyStoryChrLoader.isDone) {
      yield return null;
    }


    // Voices are reloaded only when a voice other than the default was chosen or the navi changed
    // since the last load. Navi 0 plays through CommonAudio, so it needs no loading.
    if(m_VoiceID != CommonAudio.VOICE.GUILD_TOP_1 || MyPageData.m_Navi != m_NaviID) {
      if(MyPageData.m_Navi != 0) {

        // voice load...
        Debug.Log("voice id :" + m_VoiceID);
        // The loads are nested so each starts only after the previous one completes. Only the last
        // callback sets m_isVoice, so the wait below covers all four loads.
        NaviChrAudio.LoadVoice((int)m_VoiceID, MyPageData.m_Navi, m_VoiceID, () => {
          NaviChrAudio.LoadVoice(7, MyPageData.m_Navi, CommonAudio.VOICE.LOADING_TOUCH_1, () => {
            NaviChrAudio.LoadVoice(8, MyPageData.m_Navi, CommonAudio.VOICE.LOADING_TOUCH_2, () => {            
              NaviChrAudio.LoadVoice(10, MyPageData.m_Navi, CommonAudio.VOICE.LOADING_TOUCH_4, () => {            
                m_isVoice = true;
              });
            });
          });
        });
        while(m_isVoice == false) {
          yield return null;
        }
        // Cleared so the next call waits for its own load chain.
        m_isVoice = false;
      }
    }
    // Recorded so the next Begin skips voice loading when the navi is the same and the voice is
    // the default.
    m_NaviID = MyPageData.m_Navi;


    GvgEveAria.SetActive(false);

    // Removes the banner button that LoadSetWebView placed during initialization, if there is one.
    if(m_WebViewButtonObj != null) {
      Destroy(m_WebViewButtonObj);
      m_WebViewButtonObj = null;
    }

    // Normal and area layouts show the greeting bubble with the character at x -347. A round-type
    // battle during an area event flips the character horizontally with a negative x scale and
    // moves it to x -176.
    if(dataContainer.GvgStateInfo == null || dataContainer.GvgStateInfo.gvg_type != 1) {
      /* 挨拶吹き出し表示 */
      Global.SetActiveCompletion(m_GuildSerif.gameObject, true);
      MyStoryChrLoader.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
      MyStoryChrLoader.transform.localPosition = new Vector3(-347.0f, -220.0f, 0.0f);
    } else {
      if (dataContainer.GvgInfo.is_event == 1)
      {
          MyStoryChrLoader.transform.localScale = new Vector3(-0.8f, 0.8f, 1.0f);
          MyStoryChrLoader.transform.localPosition = new Vector3(-176.0f, -220.0f, 0.0f);
      }
      else
      {
          MyStoryChrLoader.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
          MyStoryChrLoader.transform.localPosition = new Vector3(-347.0f, -220.0f, 0.0f);
      }
    }

    Global.SetActiveCompletion( MyStoryChrLoader.gameObject, true );

    // With no clan message the bubble is blanked, so text from a previous guild does not remain.
    if ( dataContainer.ClanTopLayout.clan_message == null )
    {
        m_Labels[ "SerifValue" ].text = string.Empty;
    }
    else
    {
        m_Labels[ "SerifValue" ].text = dataContainer.ClanTopLayout.clan_message.message;
    }

    if ( dataContainer.ClanTopLayout.clan_message == null )
    {
        // Default face per navi, indexed by m_Navi: navi 0 gets face 0, navi 1 face 3 and navi 2
        // face 1. A navi value outside 0 to 2 throws IndexOutOfRangeException.
        int[] tbl = new int[] { 0 , 3 , 1 };
        MyStoryChrLoader.hasFaceNo = tbl[ MyPageData.m_Navi ];
    }
    else
    {
        MyStoryChrLoader.hasFaceNo = dataContainer.ClanTopLayout.clan_message.image_id;
    }

    while (!MyStoryChrLoader.isDone) yield return null;


    // Matches the WaitIcon.Go at the start of the coroutine.
    WaitIcon.Stop();
    m_isNaviChr = true;
  }
  #endregion ナビキャラ3Dモデル ロード

  #region 背景のT4Tロード
  /// <summary>
  /// Called from the layout XML callback just before LoadSetWebView. Without a background URL the
  /// state becomes FINISH. LoadSetWebView can still move it back to LOAD_ASSETBUNDLE when it has a
  /// banner to load.
  /// </summary>
  private void LoadBGAssetBundle() {
    if ( string.IsNullOrEmpty( dataContainer.ClanTopLayout.bg_bundle_url ) == false )
    {
        WaitIcon.Go( 0.8f );

        BackGroundManager.LoadSetBGAssetBundle( dataContainer.ClanTopLayout.bg_bundle_url );

        m_LoadState = LoadState.LOAD_ASSETBUNDLE;
    }
    else
    {
        m_LoadState = LoadState.FINISH;
    }
  }
  #endregion 背景のT4Tロード

  #region アセットバンドルロード, 再ロードウィンドウ
  /// <summary>
  /// Shared error handler for the area and tournament atlas loaders. It queues the failed loader on
  /// the manager's retry list and opens the retry window with HOME as its scene target and an empty
  /// completion callback.
  /// </summary>
  void CreateErrorAssetBundleWindow(AssetBundleLoadBase assetBundleLoad) {
    Global.assetBundleManager.AddRetryList(assetBundleLoad);

    Global.assetBundleManager.RetryWindow(assetBundleLoad, AssetBundleManager.GOTO_SCENE.HOME, () => {
    });
  }
  #endregion アセットバンドルロード, 再ロードウィンドウ

  #region 遊び方ボタン,画像セット
  /// <summary>
  /// 遊び方ボタン,画像セット
  /// </summary>
  private string m_HowToPlayUrl;
  /// <summary>
  /// Hides the how-to-play button when no URL came from the layout XML; Initialize clears the URL
  /// on every visit. Otherwise the medal marker loads while the campaign reward status is 0 and is
  /// hidden once it is not. The button opens a help page for the current page code if one exists,
  /// or else a full-screen webview.
  /// </summary>
  void SetHowToPlayBUtton () {
    if ( string.IsNullOrEmpty( m_HowToPlayUrl ) )
    {
        m_Clicks[ "HowToPlay" ].gameObject.SetActive( false );
    }
    else
    {
        if ( dataContainer.GvgInfo.get_campaign_reward_status == 0 ) {
          MyMedalGetLoader.Load();
        } else if ( MyMedalGetLoader.hasObject != null ) {
          MyMedalGetLoader.hasObject.SetActive(false);
        }

        m_Clicks[ "HowToPlay" ].gameObject.SetActive( true );
        m_Clicks[ "HowToPlay" ].m_Action = () =>
        {
            CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );

            if ( HelpPagePopup.isHelpPage( MyPageTransControl.Instance.GetNowCode ) )
            {
                HelpPagePopup popup = HelpPagePopup.Instance.GetComponent< HelpPagePopup >();
                // The "0" suffix picks this button's help entry; the banner uses "1" and the
                // tournament webview buttons use "2".
                popup.Open( HelpPagePopup.GetHelpPageFile( MyPageTransControl.Instance.GetNowCode ) , string.Format( "{0}0" , MyPageTransControl.Instance.GetNowCode ) );
            }
            else
            {
                /* ウェブビューを開くのが連続しないように、開いた後、襖を閉じるまでメニューを閉じない */
                MyWebViewObject = Global.CreateWebViewObject();
                // The close callback clears MyWebViewObject, and Prev relies on that to choose
                // between closing the webview and navigating back.
                MyWebViewObject.GetComponent< WebViewPopup >().Opening( new WebViewPopup.InitialState()
                  .Set(
                    "ギルドバトルの遊び方"
                  , dataContainer.InfoURL + m_HowToPlayUrl
                  , () => { MyWebViewObject = null; }
                  )
                  .SetURLParameter( "&page=2" )
                  .SetReceiver(
                    ( link ) => {
                        CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );

                        // A link inside the page can switch menus; the popup closes only when
                        // ChangeMenu reports that it switched.
                        if ( MainMenu.GetInstance().ChangeMenu( link , Manager ) ) {
                          MyWebViewObject.GetComponent<WebViewPopup>().Close();
                        }
                      }
                  )
                  .SetFullMode( new WebViewPopup.InitialState.CloseButtonInfo( (int)( Screen.width * 0.90f ) , 60) )
                  .SetFullModeAction(
                    new WebViewPopup.InitialState.FullModeAction(
                        () => { 
                          // The main menu root is hidden while the webview is full screen and
                          // shown again when full mode ends.
                          Global.SetActiveCompletion( MainMenu.GetInstance().hasRoot , false );
                        }
                      , () => {
                          Global.SetActiveCompletion( MainMenu.GetInstance().hasRoot , true );
                        }
                      )
                    )
                );
            }
        };
    }
  }
  #endregion 遊び方ボタン,画像セット

  #region 初期ロード
  /// <summary>
  /// Starts the guild data request. If the connection manager reports it is not ready, the state
  /// stays NON, and IsInitializeEnd calls this method again on its next poll.
  /// </summary>
  private void InitLoad() {
    m_TornamemAnimAction = null;

    /* トップ画に必要な情報をロード */
    m_LoadState = LoadState.NON;
    if( dataContainer.Cm.isConnectComplete() == false ) return;

    m_LoadState = LoadState.REQUEST;

    Debug.Log( "Initload" );
    // Declared before it is assigned so the lambda can pass itself to PopupError.GetHandler, which
    // makes a retry resend the same request.
    Action get_clan = null;
    get_clan = () =>
    {
      WaitIcon.Go( 0.8f );
      dataContainer.Cm.setTask( dataContainer.Con.GetClan( ( getClanRes ) => {
          Debug.Log( "GetClan Complete.\n" );

          WaitIcon.Stop();

          // On success, element 0 of each returned list is stored into dataContainer. An empty
          // list there throws rather than loading partial data.
          if ( getClanRes.Rescode == ResponseCode.SUCCESS )
          {
              dataContainer.ClanTop              = getClanRes.Clan[ 0 ];           //ギルド自体の情報
              dataContainer.ClanEquipList        = getClanRes.EquipList.ToArray(); //設備の情報
              dataContainer.UserBase.clan_id     = dataContainer.ClanTop.clan_id;  //データコンテナにギルドに所属しているかを入れる
              dataContainer.UserBase.clan_name   = dataContainer.ClanTop.name;     //名前
              dataContainer.UserBase.orb         = getClanRes.GjAmount;            //オーブ
              dataContainer.SetClanMemberList( getClanRes.MemberList.ToArray() );  //メンバーのリストを一時データコンテナに保存
              dataContainer.SetGvgInfo( getClanRes.GvgInfo[ 0 ] );                 //ギルドバトルの情報を一時データコンテナに保存
              dataContainer.GvgResult            = getClanRes.GvgResult[ 0 ];      //一つ前のギルドバトルの結果
              dataContainer.ClanTopLayout        = getClanRes.LayoutClan[ 0 ];
              dataContainer.GvgInfo.gvg_tournament_info = getClanRes.GvgTournamentInfo[0];

              // GvgStateInfo is replaced only when the response has it, so otherwise the value
              // from an earlier request stays in dataContainer.
              if ( getClanRes.GvgStateInfo != null ) dataContainer.GvgStateInfo = getClanRes.GvgStateInfo[ 0 ]; //総力戦情報

              m_EmblemNum = getClanRes.NumNewClanEmblem; // エンブレム未確認数
              m_gvgEveInfo = getClanRes.GvgEventInfo[0]; // EventID

              // Reset before the two load calls below, since every bundle load they start adds to
              // this maximum.
              m_LoadCntMax = 0;
              LoadTournamentBundl();
              LoadRoundGvgData();

              // Ends the GetClan task before RequestXml queues the layout XML request.
              dataContainer.Cm.finish();
              // m_LoadState stays REQUEST until this callback runs, so IsInitializeEnd holds until
              // the background and banner loads have at least started.
              RequestXml( () => { // callback
                  /* トップ画像取得 */
                  LoadBGAssetBundle();

                  /* バナーセット */
                  LoadSetWebView();

              } );
          }
          else if ( getClanRes.Rescode == ResponseCode.RESOURCE_UPDATE )
          {
              // A resource update sends the player back to the MyPage scene and a server update to
              // Title. In both cases m_LoadState stays REQUEST, so initialization never completes
              // here.
              string str = "新しい配信データがあります。\nロードするためにホームに戻ります。";
              new PopupMessage.Builder().setText( str ).addButton( PopupButton.typeOk , ( PopupMessage x ) => { x.close(); MainMenu.GetInstance().ChangeSceneFade( "MyPage" ); } ).setErrorPop( true ).open();
          }
          else if ( getClanRes.Rescode == ResponseCode.SERVER_UPDATE )
          {
              string str = "新しい配信データがあります。\nロードするためにタイトルに戻ります。";
              new PopupMessage.Builder().setText( str ).addButton( PopupButton.typeOk , ( PopupMessage x ) => { x.close(); MainMenu.GetInstance().ChangeSceneFade( "Title" ); } ).setErrorPop( true ).open();
          }
          else
          {
              PopupError.Open();
          }
          // Runs after every response code, success or not.
          TopNews.close();
      }, PopupError.GetHandler( get_clan ), () => {} , WaitIcon.Progress ) );
    };

    get_clan();
  }

  /// <summary>
  /// バナーセット
  /// </summary>
  void LoadSetWebView() {
    // The banner needs both a bundle URL and a page URL; with either missing it is skipped and
    // marked ready. Each attempt creates its own AssetBundleLoadAuto from the prefab. The error
    // path offers a retry that runs the same load again.
    if ( string.IsNullOrEmpty( dataContainer.ClanTopLayout.gvg_btn_bundle_url ) == false && string.IsNullOrEmpty( dataContainer.ClanTopLayout.gvg_webview_url ) == false )
    {
        m_LoadState = LoadState.LOAD_ASSETBUNDLE;

        // Self-referencing so the error popup's retry can call load with the same URL.
        Action<string> load = null;
        load = ( url ) => {
          WaitIcon.Go( 0.8f );
          AssetBundleObjects assetBundleObjects = null;
          AssetBundleLoadAuto loader = Instantiate(Resources.Load<AssetBundleLoadAuto>( "Prefabs/System/AssetBundleLoadAuto" ));
          Action<UnityEngine.Object> load_end = ( asset ) => {
            // The load may finish after this menu was destroyed. Unity's overloaded equality makes
            // a destroyed object compare equal to null, so this check stops work on a dead menu.
            if( this != null && ( (BaseMonoBehaviour)this ).gameObject != null ) 
            { 
                GameObject webViewButton = ( GameObject ) Instantiate(asset);

                // Marked ready before the null check, so a failed instantiate still lets
                // IsInitializeEnd finish.
                m_IsReadyButtonBandle = true;

                if(webViewButton != null) {
                  // Any earlier banner is destroyed before the new one is kept, so a retried or
                  // repeated load does not leave two banners.
                  if(m_WebViewButtonObj != null) {
                    Destroy(m_WebViewButtonObj);
                    m_WebViewButtonObj = null;
                  }

                  m_WebViewButtonObj = webViewButton;
                  m_WebViewButtonObj.SetActive(true);

                  /* ボタン押下 */
                  OnClickCallAction ButtonInfo =  m_WebViewButtonObj.SafeGetComponent<OnClickCallAction>();
                  ButtonInfo.m_Action = () => {
                        CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );

                        if ( HelpPagePopup.isHelpPage( MyPageTransControl.Instance.GetNowCode ) )
                        {
                            HelpPagePopup popup = HelpPagePopup.Instance.GetComponent< HelpPagePopup >();
                            // The "1" suffix picks the banner's help entry.
                            popup.Open( HelpPagePopup.GetHelpPageFile( MyPageTransControl.Instance.GetNowCode ) , string.Format( "{0}1" , MyPageTransControl.Instance.GetNowCode ) );
                        }
                        else
                        {
                            /* ウェブビューを開くのが連続しないように、開いた後、襖を閉じるまでメニューを閉じない */
                            MyWebViewObject = Global.CreateWebViewObject();
                            MyWebViewObject.GetComponent< WebViewPopup >().Opening( new WebViewPopup.InitialState()
                              .Set(
                                "報酬リスト"
                              , dataContainer.InfoURL + dataContainer.ClanTopLayout.gvg_webview_url
                              , () => { MyWebViewObject = null; }
                              )
                              .SetURLParameter( "&page=2" )
                              .SetReceiver(
                                ( link ) => {
                                    CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );

                                    if ( MainMenu.GetInstance().ChangeMenu( link , Manager ) ) {
                                      MyWebViewObject.GetComponent<WebViewPopup>().Close();
                                    }
                                  }
                              )
                              .SetFullMode( new WebViewPopup.InitialState.CloseButtonInfo( (int)( Screen.width * 0.90f ) , 60) )
                              .SetFullModeAction(
                                new WebViewPopup.InitialState.FullModeAction(
                                    () => { 
                                      Global.SetActiveCompletion( MainMenu.GetInstance().hasRoot , false );
                                    }
                                  , () => {
                                      Global.SetActiveCompletion( MainMenu.GetInstance().hasRoot , true );
                                    }
                                  )
                                )
                            );
                        }
                  };

                  /* 親と縮尺・座標をセット */
                  m_WebViewButtonObj.transform.parent = m_WebviewPivot;
                  m_WebViewButtonObj.transform.localScale = Vector3.one;
                  // Fixed offset of the banner inside m_WebviewPivot, applied after parenting so
                  // it is local to the pivot.
                  m_WebViewButtonObj.transform.localPosition = new Vector3(-7.0f, 112.0f, 0.0f);
                  m_WebViewButtonObj.SetActive(true);
                }

                // Drops the handle the error lambda captured once loading has succeeded.
                assetBundleObjects = null;
            }
          };
    
          Action load_error = () => {
                if( (BaseMonoBehaviour)this != null && ( (BaseMonoBehaviour)this ).gameObject != null ) 
                { 
                    WaitIcon.Stop();
                    // Passes the loader's objects to the error popup; its retry restarts the load
                    // with the same URL.
                    PopupError.Open( obj: assetBundleObjects, retry: () => {load(url);});

                    assetBundleObjects = null;
                }
          };
        
          // Cleared before LoadStart so IsInitializeEnd waits for this load's callback.
          m_IsReadyButtonBandle = false;
          assetBundleObjects = loader.LoadStart(url, load_end, load_error);
        } ;

        load( dataContainer.ClanTopLayout.gvg_btn_bundle_url );
    }
    else
    {
        m_IsReadyButtonBandle = true;
    }
  }
  // Webview用の演出無しボタン
  void LoadWebViewButton(Transform _parent, string _title, string _bundle, string _url) {
    m_LoadCntMax++;
    Action<string> load = null;
    load = (url) => {
      WaitIcon.Go(0.8f);
      AssetBundleObjects assetBundleObjects = null;
      AssetBundleLoadAuto loader = Instantiate(Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto"));
      Action<UnityEngine.Object> load_end = (asset) => {
        if(this != null && this.gameObject != null) {
          GameObject webViewButton = (GameObject)Instantiate(asset);

          m_IsReadyButtonBandle = true;

          if(webViewButton != null) {
            // Removes the button a previous visit left under this pivot, so repeated
            // initializations replace it instead of stacking copies.
            if(_parent.childCount > 0 && _parent.GetChild(0) != null) {
              Destroy(_parent.GetChild(0).gameObject);
            }

            webViewButton.SetActive(true);

            /* ボタン押下 */
            OnClickCallAction ButtonInfo = webViewButton.SafeGetComponent<OnClickCallAction>();
            ButtonInfo.m_Action = () => {
              CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

              if(HelpPagePopup.isHelpPage(MyPageTransControl.Instance.GetNowCode)) {
                HelpPagePopup popup = HelpPagePopup.Instance.GetComponent<HelpPagePopup>();
                // The "2" suffix picks the help entry for these webview buttons.
                popup.Open(HelpPagePopup.GetHelpPageFile(MyPageTransControl.Instance.GetNowCode), string.Format("{0}2", MyPageTransControl.Instance.GetNowCode));
              } else {
                /* ウェブビューを開くのが連続しないように、開いた後、襖を閉じるまでメニューを閉じない */
                MyWebViewObject = Global.CreateWebViewObject();
                MyWebViewObject.GetComponent<WebViewPopup>().Opening(new WebViewPopup.InitialState()
                  .Set(
                    _title
                    ,dataContainer.InfoURL + _url
                    , () => { MyWebViewObject = null; }
                    )
                  .SetReceiver(
                    (link) => {
                      CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

                      if(MainMenu.GetInstance().ChangeMenu(link, Manager)) {
                        MyWebViewObject.GetComponent<WebViewPopup>().Close();
                      }
                    }
                  )
                  .SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.90f), 60))
                  .SetFullModeAction(
                    new WebViewPopup.InitialState.FullModeAction(
                        () => {
                          Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false);
                        }
                      , () => {
                        Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true);
                      }
                      )
                    )
                );
              }
            };

            /* 親と縮尺・座標をセット */
            webViewButton.transform.parent = _parent;
            webViewButton.transform.localScale = Vector3.one;
            webViewButton.transform.localPosition = Vector3.zero;
            webViewButton.SetActive(true);
            // Counted only on a successful instantiation, which IsInitializeEnd compares against
            // m_LoadCntMax.
            m_ViewLoadCnt++;
          }

          assetBundleObjects = null;
        }
      };

      Action load_error = () => {
        if((BaseMonoBehaviour)this != null && ((BaseMonoBehaviour)this).gameObject != null) {
          WaitIcon.Stop();
          PopupError.Open(assetBundleObjects, () => { load(url); });

          assetBundleObjects = null;
        }
      };

      m_IsReadyButtonBandle = false;
      assetBundleObjects = loader.LoadStart(url, load_end, load_error);
    };

    load(_bundle);
  }
  /// <summary>
  /// Loads an animated or clickable bundle under _parent and counts it like LoadWebViewButton. Its
  /// AudioSources, including inactive ones, are set to the sound effect volume. With _end true it
  /// stores an action that Begin runs to destroy the object after its animation. Otherwise it
  /// clears that action, so whichever load finishes last decides m_TornamemAnimAction. A non-null
  /// _act becomes the object's click action.
  /// </summary>
  void ProductLaod(Transform _parent, string _bundle, bool _end = true, Action _act = null) {
    m_LoadCntMax++;
    Action<string> load = null;
    load = (url) => {
      WaitIcon.Go(0.8f);
      AssetBundleObjects assetBundleObjects = null;
      AssetBundleLoadAuto loader = Instantiate(Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto"));
      Action<UnityEngine.Object> load_end = (asset) => {
        if(this != null && this.gameObject != null) {
          GameObject webViewButton = (GameObject)Instantiate(asset);
          if(webViewButton != null) {
            if(_parent.childCount > 0 && _parent.GetChild(0) != null) {
              Destroy(_parent.GetChild(0).gameObject);
            }

            /* 親と縮尺・座標をセット */
            webViewButton.transform.parent = _parent;
            webViewButton.transform.localScale = Vector3.one;
            webViewButton.transform.localPosition = Vector3.zero;
            webViewButton.SetActive(true);
            m_ViewLoadCnt++;

            // GetComponentsInChildren with true also finds inactive children, so sounds in parts
            // enabled later by the animation get the same volume.
            AudioSource[] audios = webViewButton.GetComponentsInChildren<AudioSource>(true);
            foreach(AudioSource audio in audios) {
              audio.volume = CommonAudio.GetSeVolume();
            }

            if(_end) {
              // Deferred to Begin so the animation starts when the menu is shown, not while it is
              // still initializing.
              m_TornamemAnimAction = () => {
                Action destroy = () => {
                  Destroy(webViewButton);
                };
                StartCoroutine(CheckAnimEnd(webViewButton, destroy));
              };
            } else {
              m_TornamemAnimAction = null;
            }

            if(_act != null) {
              OnClickCallAction call_action = webViewButton.GetComponent<OnClickCallAction>();
              call_action.m_Action = _act;
            }
          }

          assetBundleObjects = null;
        }
      };

      Action load_error = () => {
        if((BaseMonoBehaviour)this != null && ((BaseMonoBehaviour)this).gameObject != null) {
          WaitIcon.Stop();
          PopupError.Open(assetBundleObjects, () => { load(url); });

          assetBundleObjects = null;
        }
      };

      assetBundleObjects = loader.LoadStart(url, load_end, load_error);
    };

    load(_bundle);
  }

  // ギルドバトルトーナメントトーナメント開催中演出アセットバンドル
  void LaodBundle(Transform _parent, string _bundle) {
    m_LoadCntMax++;
    Action<string> load = null;
    load = (url) => {
      WaitIcon.Go(0.8f);
      AssetBundleObjects assetBundleObjects = null;
      AssetBundleLoadAuto loader = Instantiate(Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto"));
      Action<UnityEngine.Object> load_end = (asset) => {
        if(this != null && this.gameObject != null) {
          GameObject webViewButton = (GameObject)Instantiate(asset);
          if(webViewButton != null) {
            if(_parent.childCount > 0 && _parent.GetChild(0) != null) {
              Destroy(_parent.GetChild(0).gameObject);
            }
            webViewButton.transform.parent = _parent;
            webViewButton.transform.localScale = Vector3.one;
            webViewButton.transform.localPosition = Vector3.zero;
            webViewButton.SetActive(true);
            m_ViewLoadCnt++;

            AudioSource[] audios = webViewButton.GetComponentsInChildren<AudioSource>(true);
            foreach(AudioSource audio in audios) {
              audio.volume = CommonAudio.GetSeVolume();
            }
          }

          assetBundleObjects = null;
        }
      };

      Action load_error = () => {
        if((BaseMonoBehaviour)this != null && ((BaseMonoBehaviour)this).gameObject != null) {
          WaitIcon.Stop();
          PopupError.Open(assetBundleObjects, () => { load(url); });

          assetBundleObjects = null;
        }
      };

      assetBundleObjects = loader.LoadStart(url, load_end, load_error);
    };

    load(_bundle);
  }

  /// <summary>
  /// Polls layer 0 of the first Animator under obj every frame. Once normalizedTime reaches 1,
  /// meaning the first full play has ended, it runs act and deactivates obj. A looping state also
  /// passes 1, so it ends too. Destroy is deferred to the end of the frame, so the SetActive call
  /// after act is still valid.
  /// </summary>
  private IEnumerator CheckAnimEnd(GameObject obj, Action act) {
    Animator anim = obj.GetComponentInChildren<Animator>();
    while(true) {
      AnimatorStateInfo animInfo = anim.GetCurrentAnimatorStateInfo(0);
      if(animInfo.normalizedTime >= 1f) {
        act();
        obj.SetActive(false);
        break;
      }
      yield return null;
    }
  }

  #endregion 初期ロード

  #region 戦い終わり？
  /// <summary>
  /// True while any popup is open; Prev then refuses to navigate back.
  /// </summary>
  private bool PopupCheck() {
    if(PopupBase.PopupBaseTotal() > 0)return true ;
    return false ;
  }

  /// <summary>
  /// Builds the result popup for the last battle using NGUI color tags. The title is the round
  /// number: prev_position 0 gives "1回戦". Normal battles show bases won, and points only on a tie;
  /// round-type battles show total win points. The popup and a ranking voice appear only on the
  /// first entry to this screen.
  /// </summary>
  private void CreateGVGResultPopup() {
    GvgResultContainer result = dataContainer.GvgResult;

    // This color tag opens the whole body, and the "[-]" appended at the end closes it. Own values
    // come first and the enemy's second, each in its own color.
    string body = "[200703]";
    string title = "";
    int prev_position = result.prev_position + 1;
    title += prev_position.ToString() + "回戦";
    if (dataContainer.GvgStateInfo == null || dataContainer.GvgStateInfo.gvg_type != 1)
    {
        body += "獲得拠点\n";
        body += "[00A4FF]" + result.get_element_num.ToString() + "[-] - [FF0000]" + result.enemy_element_num.ToString() + "[-]\n";
        if (result.get_element_num == result.enemy_element_num)
        {
            body += "獲得ポイント\n";
            body += "[00A4FF]" + result.get_gvg_point.ToString() + "pt[-] - [FF0000]" + result.enemy_gvg_point.ToString() + "pt[-]\n";
        }
    }
    else
    {
        body += "獲得ポイント\n";
        body += "[00A4FF]" + result.get_total_win_point.ToString() + "pt[-] - [FF0000]" + result.enemy_total_win_point.ToString() + "pt[-]\n";
    }
    body += "\n";
    body += result.enemy_clan_name + "に";
    // Any status other than win or lose is reported as a draw.
    if ( result.status == GvgConst.GVG_RESULT_WIN )
    {
        body += "見事勝利しました。\n" ;
    }
    else if ( result.status == GvgConst.GVG_RESULT_LOSE )
    {
        body += "敗北しました。\n" ;
    }
    else
    {
        body += "引き分けました。\n";
    }
    body += "次のバトルに備えましょう。";
    body += "[-]";

    /* ここでボイス準備 */
    if(dataContainer.m_VoiceScene != GameConst.GUILD_TOP) {
      dataContainer.m_VoiceScene = GameConst.GUILD_TOP;

      int prev_ranking = 0;
      if(dataContainer.GvgInfo.gvg_ranking_list != null) {
        // Finds this guild's rank in the ranking list; if the guild is missing, prev_ranking stays
        // 0.
        for(int i=0; i < dataContainer.GvgInfo.gvg_ranking_list.Length; i++) {
          if(dataContainer.ClanTop.clan_id == dataContainer.GvgInfo.gvg_ranking_list[i].clan_id) {
            prev_ranking = dataContainer.GvgInfo.gvg_ranking_list[i].rank;

            break;
          }
        }
        // For example, prev_position 1 (round 2) with rank 1 gives GUILD_BATTLE_WIN_1 or WIN_3
        // through GetRankingVoice.
        m_VoiceID = GetRankingVoice(prev_position, prev_ranking);

        new PopupMessage.Builder()
        .setTitle(title)
        .setText(body)
        .addButton( PopupButton.typeOk , ( PopupMessage x ) => { x.close(); } )
        .open() ;
      } else {
      	// Without a ranking list no popup opens, even though the body text was built.
      	m_VoiceID = CommonAudio.VOICE.GUILD_REST;
      }
    } else {
      m_VoiceID = CommonAudio.VOICE.TITLE_CALL;
    }
  }
  #endregion 戦い終わり？

  #region xml
  /// <summary>
  /// Fetches the "GuildTop.xml" layout. complete runs after success or after a non-success response
  /// code. Transport errors go through PopupError.GetHandler, which can resend the same request.
  /// </summary>
  private void RequestXml( Action complete ) {
    Action get_xml = null;
    get_xml = () =>
    {
      WaitIcon.Go( 0.8f );
      dataContainer.Cm.setTask( dataContainer.Con.GetLayoutXml( "GuildTop.xml" , ( GetLayoutXmlRes ) => {
          dataContainer.Cm.finish();

          if ( GetLayoutXmlRes.Rescode == ResponseCode.SUCCESS )
          {
              DecompressSwitching( GetLayoutXmlRes.XmlData );

              if ( complete != null ) complete();
          }
          else if ( complete != null ) complete();

      } , PopupError.GetHandler( get_xml ) , () => {} , WaitIcon.Progress ) );
    } ;

    get_xml();
  }

  /// <summary>
  /// Only version "0.1" is parsed; any other version leaves m_HowToPlayUrl empty, which hides the
  /// how-to-play button. A document with no Version element makes the indexer return null, and
  /// reading InnerText then throws NullReferenceException.
  /// </summary>
  private void DecompressSwitching( string xml_text )
  {
      XmlDocument xmldoc = new XmlDocument();
      xmldoc.LoadXml( xml_text );
      XmlElement elem = xmldoc.DocumentElement;
      string Version = elem[ "Version" ].InnerText;

      switch ( Version )
      {
      case "0.1": DecompressXmlVer_0_1( xml_text ); break;
      }
  }

  /// <summary>
  /// Parses the text again and takes HowToPlayURL only when that child exists.
  /// </summary>
  private void DecompressXmlVer_0_1( string xml_text )
  {
      XmlDocument xmldoc = new XmlDocument();
      xmldoc.LoadXml( xml_text );
      XmlElement elem = xmldoc.DocumentElement;

      XmlNode HowToPlayURL = elem.SelectSingleNode("HowToPlayURL" );
      if ( HowToPlayURL != null ) {
          m_HowToPlayUrl = HowToPlayURL.InnerText;
      }
  }
  #endregion xml

  #region IMenu interface ==========================================
  /// <summary>
  /// Hides the event panels and clears the per-visit values before InitLoad, so data from a
  /// previous visit is not shown while the new request runs.
  /// </summary>
  public override void Initialize() {
    WaitIcon.Go(0.8f);
    GvgEveAria.SetActive(false);
    m_GvgTournament.SetActive(false);
    m_EmblemNum = 0;

    m_HowToPlayUrl = string.Empty;

    InitLoad();
  }

  /// <summary>
  /// Polled by the menu framework until it returns true. For example, with is_event 2 and no
  /// pending bundles, two LoadWebViewButton calls set m_LoadCntMax to 2. This returns false until
  /// both buttons are instantiated, even after m_LoadState is FINISH.
  /// </summary>
  public override bool IsInitializeEnd()
  {
      if ( m_LoadState == LoadState.NON )
      {
          // Retries the request that the busy connection manager blocked earlier.
          InitLoad();
          return false;
      }
      if ( m_LoadState == LoadState.REQUEST )
      {
          return false;
      }
      else if ( m_LoadState == LoadState.LOAD_ASSETBUNDLE )
      {
          // Both the background bundle and the banner must be ready before the state moves to
          // FINISH.
          if ( BackGroundManager.IsLoadSetBGAssetBundle() == true && m_IsReadyButtonBandle == true )
          {
              m_LoadState = LoadState.FINISH;
          }
          else
          {
              return false;
          }
      }

      // Event values 2 to 5 are the tournament states that load counted bundles.
      if ( dataContainer.GvgInfo.is_event >= 2 ) { // トーナメント
        if (m_ViewLoadCnt < m_LoadCntMax) return false;
      }


      return true;
  }

  /// <summary>
  /// Shows the menu and fills it from the data InitLoad stored. It lays out one of the is_event
  /// variants: 0 normal, 1 area event, 2 entry, 3 main stage, 4 and 5 results. It chooses m_VoiceID
  /// and starts any character loading that IsBeginEnd waits for. It then rewires the data-dependent
  /// buttons, the face icon and the emblem.
  /// </summary>
  public override void Begin() {
    gameObject.SetActive(true);
    MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.GuildTop);  
    
    // Starts the tournament animation loaded during initialization; the stored action destroys it
    // after one play.
    if (m_TornamemAnimAction != null) m_TornamemAnimAction();

    // Default position; the main-stage and round-type branches below move it.
    m_DailyRankingButton.transform.localPosition = new Vector3( -60.0f , -46.0f , 0.0f );

    // Background children whose names contain "CharaPanel" or "Effect" are reactivated here
    // because End deactivates them.
    if ( string.IsNullOrEmpty( dataContainer.ClanTopLayout.bg_bundle_url ) == false )
    {
        BackGroundManager.EnableBGAssetBundle();

        for ( int i = 0 ; i < BackGroundManager.GetGBObject().transform.childCount ; ++i )
        {
            string childObjName = BackGroundManager.GetGBObject().transform.GetChild( i ).name;

            if ( childObjName.IndexOf( "CharaPanel" ) != -1
              || childObjName.IndexOf( "Effect" ) != -1
               )
            {
                BackGroundManager.GetGBObject().transform.GetChild( i ).gameObject.SetActive( true );
            }
        }
    }
    else
    {
        BackGroundManager.SetBG( 1 ); //とりあえず1で、
    }

    /* ギルド所属 */
    if(dataContainer.ClanTop.clan_id == -1) {
      return;
    }

    /* 情報セット */
    string leader = dataContainer.ClanTop.leader_user_name;

    m_Labels["GuildName"].text = dataContainer.ClanTop.name;
    m_Labels["MasterValue"].text = leader;
    m_Labels["MemberValue"].text = dataContainer.ClanTop.member_count.ToString() + "／20";
    int ClanRank = dataContainer.ClanTop.clan_area_id;
    // clan_area_id 0 to 4 maps to ranks D, C, B, A and S; any other value throws
    // IndexOutOfRangeException.
    string[] SpriteTbl = new string[]{ "tx_c_g_rank_d" , "tx_c_g_rank_c" , "tx_c_g_rank_b" , "tx_c_g_rank_a" , "tx_c_g_rank_s" } ;
    m_GuildRankImage.spriteName = SpriteTbl[ ClanRank ];
    m_Labels["GuildRateValue"].text = dataContainer.ClanTop.clan_rate.ToString();
    // The label names tie equipment indices to stats: 0 player HP, 1 SP bonus, 2 unit HP, 3
    // attack, 4 defense. ClanEquipList needs at least five entries.
    m_Labels["UnitHPLevelValue"].text = "Lv" + dataContainer.ClanEquipList[ 2 ].lv.ToString();
    m_Labels["PlayerHPValue"].text    ="Lv" + dataContainer.ClanEquipList[ 0 ].lv.ToString();
    m_Labels["AtkLvValue"].text       ="Lv" + dataContainer.ClanEquipList[ 3 ].lv.ToString();
    m_Labels["SPBonusValue"].text     ="Lv" + dataContainer.ClanEquipList[ 1 ].lv.ToString();
    m_Labels["DefLevelValue"].text    ="Lv" + dataContainer.ClanEquipList[ 4 ].lv.ToString();
    m_Labels["WinLoseValue"].text = (dataContainer.ClanTop.win + "勝" + dataContainer.ClanTop.lose + "敗");

    /* GVG終了画面 */
    long map_id = MyPageData.GetGVGID(0);
    if (dataContainer.GvgResult != null && dataContainer.GvgResult.map_id != map_id && dataContainer.GvgResult.map_id != -1) {
      MyPageData.SetGVGID(0, dataContainer.GvgResult.map_id);
      CreateGVGResultPopup();
    } else {
      DateTime now_time = XUIUtil.getServerTime();

      // Both times are built on the server's current date. The window includes 05:00 and excludes
      // 13:00.
      DateTime reward_time = new DateTime(now_time.Year, now_time.Month, now_time.Day, 13, 0, 0);
      DateTime start_time = new DateTime(now_time.Year, now_time.Month, now_time.Day, 5, 0, 0);

      Debug.Log("now hour :" + now_time.Hour + "\nminute" + now_time.Minute );
      if (dataContainer.m_VoiceScene != GameConst.GUILD_TOP){
        dataContainer.m_VoiceScene = GameConst.GUILD_TOP;

        // For example, a server time of 09:30 falls in the window and picks a preparation voice,
        // while 13:00 falls through to the ranking voice.
        if(now_time.Ticks >= start_time.Ticks && now_time.Ticks < reward_time.Ticks) {
          //セリフを準備に。
          m_VoiceID = (CommonAudio.VOICE)UnityEngine.Random.Range(17, 19);
          Debug.Log("gvg ready");
        } else if(dataContainer.GvgInfo.gvg_ranking_list != null){
          // prev_position is zero-based while GetRankingVoice expects the round number, hence the
          // +1.
          int prev_position = dataContainer.GvgResult.prev_position + 1;
          int prev_ranking = 0;
          for(int i=0; i < dataContainer.GvgInfo.gvg_ranking_list.Length; i++) {
            if(dataContainer.ClanTop.clan_id == dataContainer.GvgInfo.gvg_ranking_list[i].clan_id) {
              prev_ranking = dataContainer.GvgInfo.gvg_ranking_list[i].rank;
              break;
            }
          }
          m_VoiceID = GetRankingVoice(prev_position, prev_ranking);
        } else {
          m_VoiceID = CommonAudio.VOICE.GUILD_REST;
        }
      } else {
        m_VoiceID = CommonAudio.VOICE.TITLE_CALL;
      }
    }

    //  viewのロード数リセット
    m_ViewLoadCnt = 0;

    /* ナビキャラセット */
    if (dataContainer.GvgInfo.is_event == 0) // 通常
    {
      // The normal layout shows the navi character, which also completes Begin through
      // m_isNaviChr.
      StartCoroutine( NaviVoiceLoad() );
    }
    else if ( dataContainer.GvgInfo.is_event == 1 ) // エリアイベント
    {
      Debug.Log( "begin" );
      // The area event layout replaces the character and bubble with the event panel that _Loading
      // shows.
      StartCoroutine( _Loading() );

      Global.SetActiveCompletion( m_GuildSerif.gameObject , false );
      Global.SetActiveCompletion( MyStoryChrLoader.gameObject , false );


      string clan_message = dataContainer.ClanTopLayout.clan_message == null ? string.Empty : dataContainer.ClanTopLayout.clan_message.message;
      if ( m_gvgEveInfo.day_param.up_element != -1 )
      {
          m_fieldInfoLabel.text = clan_message;
          m_fieldInfoLabel2.text = clan_message;
      }
      else
      {
          m_fieldInfoLabel.text = clan_message;
          m_fieldInfoLabel2.text = clan_message;
      }

      // A contents_type of -1 means there is no next reward, so the reward widgets are hidden.
      if ( m_gvgEveInfo.next_reward != null && m_gvgEveInfo.next_reward.contents_type != -1 )
      {
          Global.SetActiveCompletion( MyContentItem.gameObject , true );
          Global.SetActiveCompletion( m_nextItemPt.gameObject , true );
          Global.SetActiveCompletion( m_nextItemName.gameObject , true );
          Global.SetActiveCompletion( m_nextBg.gameObject , true );
          m_nextItemPt.text = "あと" + m_gvgEveInfo.next_point.ToString() + "ptでゲット！";

          m_nextItemName.text = "[ffff00]" ;
          m_nextItemName.text += m_gvgEveInfo.next_reward.name;
          m_nextItemName.text += "x" + m_gvgEveInfo.next_reward.amount.ToString();
          m_nextItemName.text += "[-]" ;

          kokenNumber.hasValue = string.Format( "{0}" , m_gvgEveInfo.current_point ) ;

          Vector3 k_v = kokenPt.transform.localPosition;
          float width = (kokenPt.GetComponent<UIWidget>().width * kokenPt.transform.localScale.x);
          // Puts the "pt" widget just after the digits. With digits at x 100 and width 60, and a
          // 40-wide widget at scale 1, x becomes 100 + 60 + 20 + 4 = 184. The widget's center is
          // 20 from its edge, so it starts 4 units after the number.
          kokenPt.transform.localPosition = new Vector3(kokenNumber.transform.localPosition.x + kokenNumber.hasWidth + width / 2 + 4, k_v.y, k_v.z);

          MyContentItem.Set( m_gvgEveInfo.next_reward );
      }
      else
      {
          Global.SetActiveCompletion( MyContentItem.gameObject , false );
          Global.SetActiveCompletion( m_nextItemPt.gameObject , false );
          Global.SetActiveCompletion( m_nextItemName.gameObject , false );
          Global.SetActiveCompletion( m_nextBg.gameObject , false );

          kokenNumber.hasValue = string.Format( "{0}" , m_gvgEveInfo.current_point ) ;

          Vector3 k_v = kokenPt.transform.localPosition;
          float width = (kokenPt.GetComponent<UIWidget>().width * kokenPt.transform.localScale.x);
          kokenPt.transform.localPosition = new Vector3(kokenNumber.transform.localPosition.x + kokenNumber.hasWidth + width / 2 + 4, k_v.y, k_v.z);
      }

      // No character loads in this layout, so the flag is set directly or IsBeginEnd would never
      // return true.
      m_isNaviChr = true; // すごく変な仕組みの処理
    }
    else if (dataContainer.GvgInfo.is_event == 2) // ギルドトーナメント開催中
    {
      // Entry period: child 0 of the tournament object shows the entry UI, and the tournament view
      // button stays hidden.
      m_GvgTournament.SetActive(true);
      m_GvgTournament.transform.GetChild(0).gameObject.SetActive(true);
      m_GvgTournament.transform.GetChild(1).gameObject.SetActive(false);

      m_DailyRankingButton.transform.localPosition = new Vector3(-60.0f, -46.0f, 0.0f);
      m_TournamentViewButton[0].transform.localPosition = new Vector3(-428f, -52.0f, 0.0f);
      m_TournamentViewButton[1].SetActive(false);
      SetEntryButton();

      StartCoroutine( NaviVoiceLoad() );

        // 演出ランキング消す
      m_TournamentRanking.SetActive(false);

        // 大会名
      m_Labels["TournamentLabel"].text = dataContainer.GvgInfo.gvg_tournament_info.date_info;
    }
    else if (dataContainer.GvgInfo.is_event == 3) // ギルドトーナメント本選開催中
    {
      // Main stage: child 1 shows the ranking display, and the navi character and area panel are
      // hidden.
      m_GvgTournament.SetActive(true);
      m_GvgTournament.transform.GetChild(0).gameObject.SetActive(false);
      m_GvgTournament.transform.GetChild(1).gameObject.SetActive(true);

        // 2ボタンに
      m_DailyRankingButton.transform.localPosition = new Vector3(-60.0f, 23.0f, 0.0f);
      m_TournamentViewButton[0].transform.localPosition = new Vector3(-428f, 14.0f, 0.0f);
      m_TournamentViewButton[1].SetActive(false);

      m_isNaviChr = true; // すごく変な仕組みの処理
      StartCoroutine( _LoadingTournament() );


      Global.SetActiveCompletion( m_GuildSerif.gameObject , false );
      Global.SetActiveCompletion( MyStoryChrLoader.gameObject , false );
      GvgEveAria.SetActive(false);

      // 期間の名前とランクの構築、ランク変更
        // 演出ランキング表示
      m_TournamentRanking.SetActive(true);

        // 自分のランクセット
      int rank = dataContainer.GvgInfo.gvg_tournament_info.rank;
      // Writes the rank ones digit first and hides the upper digit sprites once the rank runs out.
      // Rank 123 sets sprites 0 to 2 to "3", "2" and "1" and hides sprites 3 and 4. Rank 0, or a
      // negative rank clamped to 0, shows a single "0".
      if (rank < 0) rank = 0;

      for(int i=0; i< 5; i++) {
        if(rank <= 0 && i > 0) {
          m_TournamentSprite[i].gameObject.SetActive(false);
        } else {
          m_TournamentSprite[i].spriteName = "tx_g_eve2_rank_suji_"+(rank%10);
          rank /= 10;
        }
      }

        // ロゴ変更
      m_TournamentSprite[5].spriteName = "tx_g_eve2_logo1";
      m_TournamentSprite[6].gameObject.SetActive(false);

      // 大会名
      m_Labels["TournamentTarmLabel"].text = dataContainer.GvgInfo.gvg_tournament_info.date_info;
    }
    else if (dataContainer.GvgInfo.is_event == 4 || dataContainer.GvgInfo.is_event == 5) // ギルドトーナメント結果ver
    {
      // Results and lottery periods show both webview buttons, stacked vertically.
      m_GvgTournament.SetActive(true);
      m_GvgTournament.transform.GetChild(0).gameObject.SetActive(false);
      m_GvgTournament.transform.GetChild(1).gameObject.SetActive(true);

      m_DailyRankingButton.transform.localPosition = new Vector3(-60.0f, -46.0f, 0.0f);
      m_TournamentViewButton[0].transform.localPosition = new Vector3(-428f, -52.0f, 0.0f);
      m_TournamentViewButton[1].transform.localPosition = new Vector3(-428f, 46.0f, 0.0f);
      m_TournamentViewButton[1].SetActive(true);

      m_isNaviChr = true; // すごく変な仕組みの処理
      StartCoroutine( _LoadingTournament() );


      Global.SetActiveCompletion( m_GuildSerif.gameObject , false );
      Global.SetActiveCompletion( MyStoryChrLoader.gameObject , false );
      GvgEveAria.SetActive(false);


      // 期間の名前とランクの構築、ランク変更
      // 演出ランキング非表示
      m_TournamentRanking.SetActive(false);

      // ロゴ変更
      m_TournamentSprite[5].spriteName = "tx_g_eve2_logo2";
      m_TournamentSprite[6].gameObject.SetActive(true);
      string effRankingName = string.Empty;
      // eff_state 2 to 4 selects the best-16, best-8 or best-4 banner. A value of 1 or any other
      // value hides the banner and leaves its sprite name empty.
      switch(dataContainer.GvgInfo.gvg_tournament_info.eff_state) {
        case 1: // 挑戦継続中
          m_TournamentSprite[6].gameObject.SetActive(false);
          break;
        case 2: // 全国突入
          effRankingName = "tx_g_eve2_best16";
          break;
        case 3: // ベスト8突入
          effRankingName = "tx_g_eve2_best8";
          break;
        case 4: // ベスト4
          effRankingName = "tx_g_eve2_best4";
          break;
        default:
          m_TournamentSprite[6].gameObject.SetActive(false);
          break;
      }

      m_TournamentSprite[6].spriteName = effRankingName;

      // Resizes the banner to the selected sprite's native size, because the three sprites differ
      // in size.
      m_TournamentSprite[6].MakePixelPerfect();

      // 大会名
      m_Labels["TournamentTarmLabel"].text = dataContainer.GvgInfo.gvg_tournament_info.date_info;
    }

    // DailyRanking
    m_Clicks["DailyRanking"].m_Action = () => {GVGDailyRankingWindow.Open(dataContainer.GvgInfo.gvg_ranking_list);};
    // Enables the daily ranking button on every visit; its action opens the ranking list stored in
    // GvgInfo.
    m_DailyRankingButton.Set(true);

    /* ギルドバトルへ */
    bool is_gvg_matching = false;
    if(dataContainer.GvgInfo != null && dataContainer.GvgInfo.gvg_join_flag != null) {
      // Any join flag equal to 1 counts as a battle in progress; for example, flags {0,1,0} give
      // true.
      is_gvg_matching = Array.Exists<int>(dataContainer.GvgInfo.gvg_join_flag,  x => x == 1);
    }

    // Normal art for the normal and entry-period layouts, and event art for all the others.
    if(dataContainer.GvgInfo.is_event == 0 || dataContainer.GvgInfo.is_event == 2) {
      m_GuildBattleButtonImage.spriteName = "tx_g_top1_btn_normal";
    } else {
      m_GuildBattleButtonImage.spriteName = "tx_g_top1_btn_eve";
    }

    m_GuildBattleButton.Set(is_gvg_matching);
    // When no battle is running, the tap plays the rest voice and opens a notice. For a non-zero
    // navi the voice is loaded first, and both the voice and the notice run in the load callback.
    m_Clicks["BattleButton"].m_Action = () => {
      CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
      if(is_gvg_matching) {
        Debug.Log( "guild battle yes" );
        MyPageTransControl.Instance.Trans("GuildBattleMenu");
      } else {
        if(MyPageData.m_Navi != 0) {
          NaviChrAudio.LoadVoice(29, MyPageData.m_Navi, CommonAudio.VOICE.GUILD_REST, () => {
            if(m_CheckID == -1 || !NaviChrAudio.isPlayVOICE(MyPageData.m_Navi, m_CheckID)) {
              m_CheckID = NaviChrAudio.PlayVOICE(MyPageData.m_Navi, CommonAudio.VOICE.GUILD_REST);
            }
            m_VoiceID = CommonAudio.VOICE.GUILD_REST;

            Debug.Log( "guild battle none" );

            new PopupMessage.Builder()
              .setText( "ギルドバトルが開催されていません。" )
              .addButton( PopupButton.typeOk , null )
              .open() ;
          } );
        } else {
          if(m_CheckID == -1 || !CommonAudio.isPlayVOICE(m_CheckID)) {
            m_CheckID = CommonAudio.PlayVOICE(CommonAudio.VOICE.GUILD_REST);
          }
          m_VoiceID = CommonAudio.VOICE.GUILD_REST;

          Debug.Log( "guild battle none" );

          new PopupMessage.Builder()
            .setText( "ギルドバトルが開催されていません。" )
            .addButton( PopupButton.typeOk , null )
            .open() ;
        }
      }
    };

    /* スケジュール */
    m_Clicks["ScheduleButton"].m_Action = () => {
      // Only join flag 0 opens the schedule; otherwise the tap gives the cancel sound. The
      // button's enabled state below uses the same test.
      if(dataContainer.GvgInfo.gvg_join_flag != null && dataContainer.GvgInfo.gvg_join_flag[0] == 1) {
      	CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
      	MyPageTransControl.Instance.Trans("GuildScheduleMenu", 0);
      } else {
      	CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
      }
    };
    m_ScheduleButton.Set(dataContainer.GvgInfo.gvg_join_flag != null && dataContainer.GvgInfo.gvg_join_flag[0] == 1);

    // Runs the caller's one-shot callback once per Begin, then clears it so a later visit does not
    // repeat it.
    if ( m_ReturnAct != null ) m_ReturnAct();
    m_ReturnAct = null;

    /* プロフィールアイコン */
    if(m_FaceIcon == null) {
      m_FaceIcon = FaceIcon.GetInstance(transform);
      m_FaceIcon.transform.localScale = Vector3.one * 0.5f;
      m_FaceIcon.transform.localPosition = new Vector3(427.0f - 6.0f, 232.0f - 36.0f, 0.0f);
      m_FaceIcon.m_Depth = 10;
    }
    m_FaceIcon.Set(dataContainer.ClanTop.master_card_id, dataContainer.ClanTop.master_card_element, dataContainer.ClanTop.master_card_army, dataContainer.ClanTop.upgrade_level, -1, false, 0);

    /* エンブレム */
    if(m_AwardObj != null) {
      Destroy(m_AwardObj);
    }
    // The clan id is checked when tapped, so leaving the guild later disables navigation to the
    // emblem menu.
    Action buttonAction = () => {
      if(dataContainer.UserBase.clan_id != -1) {

        CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
        MyPageTransControl.Instance.Trans("GuildEmblemMenuID", dataContainer.UserBase.clan_id);
      } else {

        CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
      }
    };
    m_AwardObj = GuildAward.Load(dataContainer.ClanTop.clan_emblem_id, transform, 10, false, buttonAction);
    m_AwardObj.name = "GuildAward";
    m_AwardObj.transform.localPosition = new Vector3(27.0f, 217.0f + 12.0f, 0.0f);

    /* 新着有り */
    if(m_EmblemNum > 0) {
      AwardBase award = m_AwardObj.GetComponent<AwardBase>();
      if(award != null) {
        award.SetNewIcon(/* b_enable */ true, m_AwardObj.transform, new Vector2(-25.0f, 41.0f), 11);
      }
    }

    // Round-type battles use the round button layout. During an area event they also start
    // NaviVoiceLoad, which hides the area panel again and shows the character in its flipped pose.
    // The deck button is hidden and the ranking button is moved and scaled down. Other battle
    // types hide the round group and restore the ranking button's scale.
    if ( dataContainer.GvgStateInfo != null && 
          dataContainer.GvgStateInfo.gvg_type == 1 )
    {
        if ( dataContainer.GvgInfo.is_event == 1 )
        {
            GvgEveAria.SetActive( false );

            StartCoroutine( NaviVoiceLoad() ); // すごく変な仕組みの処理

            m_RoundGvgEventFrame.SetActive( true );
        }
        else
        {
            m_RoundGvgEventFrame.SetActive( false );
        }

        m_RoundButtons[0].transform.parent.gameObject.SetActive( true );
        m_DailyRankingButton.transform.localPosition = new Vector3( -410.0f , 34.0f , 0.0f );
        m_DailyRankingButton.transform.localScale = new Vector3( 0.9f , 0.9f , 1.0f );
        m_RoundButtons[0].transform.localPosition = new Vector3( -412.0f , -61.0f , 0.0f );
        m_RoundButtons[1].transform.localPosition = new Vector3(  -63.0f , -61.0f , 0.0f );
        m_DailyRankingButton.gameObject.SetActive( true );
        m_RoundButtons[1].SetActive( false );
    }
    else
    {
        m_RoundButtons[0].transform.parent.gameObject.SetActive( false );
        m_DailyRankingButton.transform.localScale = Vector3.one;
    }

    // Done last because the medal and button state depend on m_HowToPlayUrl, which the layout XML
    // set during initialization.
    SetHowToPlayBUtton();

    // Refreshes the orb and AP bar, since GetClan updated the orb amount in UserBase.
    MenuStatusBar.GetInstance().SetOrbApBar();
  }

  /// <summary>
  /// Returns false until m_isNaviChr is set. Then, for the normal and entry-period layouts, it
  /// plays m_VoiceID once, unless that is the default GUILD_TOP_1 or a voice is still playing. It
  /// clears the flag so the next Begin waits again.
  /// </summary>
  public override bool IsBeginEnd() {
    	if(m_isNaviChr) {
        if(dataContainer.GvgInfo.is_event == 0 || dataContainer.GvgInfo.is_event == 2) {
          if(MyPageData.m_Navi == 0) {
            if(m_VoiceID != CommonAudio.VOICE.GUILD_TOP_1) {
              if(m_CheckID == -1 || (!CommonAudio.isPlayVOICE(m_CheckID) && m_VoiceID != CommonAudio.VOICE.GUILD_TOP_1)) {
                m_CheckID = CommonAudio.PlayVOICE(m_VoiceID);
              }
            }
          } else {
            if(m_VoiceID != CommonAudio.VOICE.GUILD_TOP_1) {
              if(m_CheckID == -1 || (!NaviChrAudio.isPlayVOICE(MyPageData.m_Navi, m_CheckID))) {
                m_CheckID = NaviChrAudio.PlayVOICE(MyPageData.m_Navi, m_VoiceID);
              }
            }
          }
        }

  	  	// Other layouts finish without a voice.
  	  	m_isNaviChr = false;
        return true;
    	} else {
    		return false;
    	}
  }
  
  /// <summary>
  /// Deactivates the background children that Begin activated, so they do not show on other menus
  /// sharing the background. It stops any voice playing in the two layouts that play one, then
  /// hides the menu.
  /// </summary>
  public override void End() {
    base.End();
    
        if ( string.IsNullOrEmpty( dataContainer.ClanTopLayout.bg_bundle_url ) == false )
        {
            for ( int i = 0 ; i < BackGroundManager.GetGBObject().transform.childCount ; ++i )
            {
                string childObjName = BackGroundManager.GetGBObject().transform.GetChild( i ).name;

                if ( childObjName.IndexOf( "CharaPanel" ) != -1
                  || childObjName.IndexOf( "Effect" ) != -1
                   )
                {
                    BackGroundManager.GetGBObject().transform.GetChild( i ).gameObject.SetActive( false );
                }
            }
        }

    if(dataContainer.GvgInfo.is_event == 0 || dataContainer.GvgInfo.is_event == 2) {
      if(MyPageData.m_Navi == 0) {
        if(m_CheckID != -1 && CommonAudio.isPlayVOICE(m_CheckID)){
          CommonAudio.StopVOICE(m_CheckID);
          m_CheckID = -1;
        }
      }else{
        if(m_CheckID != -1 && NaviChrAudio.isPlayVOICE(m_NaviID, m_CheckID)) {
          // Uses m_NaviID, the navi whose voices were loaded, rather than the navi currently
          // selected.
          NaviChrAudio.StopVOICE(m_NaviID);
          m_CheckID = -1;
        }
      }
    }

    gameObject.SetActive(false);
  }

  /// <summary>
  /// Picks a voice from the round number and the guild's rank. For rounds 1 and 2, rank 0 draws
  /// from three wins, rank 1 from two wins and rank 2 or above from a win and two losses. For round
  /// 3 onwards, rank 0 and 1 and rank 3 have their own pools. Any other combination, such as round
  /// 4 at rank 2 or a negative rank, returns TITLE_CALL.
  /// </summary>
  CommonAudio.VOICE GetRankingVoice(int round, int ranking) {
    if(round < 3) {
      if(ranking == 0) {
        CommonAudio.VOICE[] playVoice = new CommonAudio.VOICE[]{CommonAudio.VOICE.GUILD_BATTLE_WIN_1, CommonAudio.VOICE.GUILD_BATTLE_WIN_2, CommonAudio.VOICE.GUILD_BATTLE_WIN_3};
        return playVoice[UnityEngine.Random.Range(0, playVoice.Length)];
      } else if(ranking == 1) {
        CommonAudio.VOICE[] playVoice = new CommonAudio.VOICE[]{CommonAudio.VOICE.GUILD_BATTLE_WIN_1, CommonAudio.VOICE.GUILD_BATTLE_WIN_3};
        return playVoice[UnityEngine.Random.Range(0, playVoice.Length)];
      } else if(ranking > 1) {
        CommonAudio.VOICE[] playVoice = new CommonAudio.VOICE[]{CommonAudio.VOICE.GUILD_BATTLE_WIN_1, CommonAudio.VOICE.GUILD_BATTLE_LOSE_1, CommonAudio.VOICE.GUILD_BATTLE_LOSE_2};
        return playVoice[UnityEngine.Random.Range(0, playVoice.Length)];
      }
    } else {
      if(ranking == 0) {
        CommonAudio.VOICE[] playVoice = new CommonAudio.VOICE[]{CommonAudio.VOICE.GUILD_BATTLE_EVE_WIN_1, CommonAudio.VOICE.GUILD_BATTLE_EVE_WIN_2};
        return playVoice[UnityEngine.Random.Range(0, playVoice.Length)];
      } else if(ranking > 0 && ranking < 2) {
        CommonAudio.VOICE[] playVoice = new CommonAudio.VOICE[]{CommonAudio.VOICE.GUILD_BATTLE_EVE_WIN_1, CommonAudio.VOICE.GUILD_BATTLE_EVE_LOSE_1, CommonAudio.VOICE.GUILD_BATTLE_EVE_LOSE_2};
        return playVoice[UnityEngine.Random.Range(0, playVoice.Length)];
      } else if(ranking == 3) {
        CommonAudio.VOICE[] playVoice = new CommonAudio.VOICE[]{CommonAudio.VOICE.GUILD_BATTLE_EVE_WIN_1, CommonAudio.VOICE.GUILD_BATTLE_EVE_LOSE_3};
        return playVoice[UnityEngine.Random.Range(0, playVoice.Length)];
      }
    }

    return CommonAudio.VOICE.TITLE_CALL;
  }

  /// <summary>
  /// During tournament states it loads the two webview buttons. It then compares the locally saved
  /// stage with eff_state. A higher eff_state saves it and plays that stage's animation on the
  /// popup root. A lower one only saves it, so the next rise plays again. For example, a saved 1
  /// with state 3 saves 3 and loads "Guild/g_tournament_anime3"; a later visit at state 3 loads
  /// nothing.
  /// </summary>
  void LoadTournamentBundl() {
    if(dataContainer.GvgInfo.is_event >= 2) {
      LoadWebViewButton(m_TournamentViewButton[0].transform, "イベント詳細", "Guild/g_btn_eve", dataContainer.GvgInfo.gvg_tournament_info.url_info);
      LoadWebViewButton(m_TournamentViewButton[1].transform, "トーナメント確認", "Guild/g_btn_eve2", dataContainer.GvgInfo.gvg_tournament_info.url_tournamen);
    }

    if(MyPageData.m_GvGEventProduct < dataContainer.GvgInfo.gvg_tournament_info.eff_state) {
      //受付期間〜1回戦
      MyPageData.m_GvGEventProduct = dataContainer.GvgInfo.gvg_tournament_info.eff_state;
      dataContainer.save();
      ProductLaod(FrontmostCamera.instance.popupRoot, "Guild/g_tournament_anime" + MyPageData.m_GvGEventProduct);
    } else if(MyPageData.m_GvGEventProduct > dataContainer.GvgInfo.gvg_tournament_info.eff_state) {
      //結果突破→受付期間
      MyPageData.m_GvGEventProduct = dataContainer.GvgInfo.gvg_tournament_info.eff_state;
      dataContainer.save();
    }

    // A value of 5 adds the lottery animation. It counts toward m_LoadCntMax like the other
    // tournament bundles.
    if(dataContainer.GvgInfo.is_event == 5) { // 抽選会開催中
      m_LotteryObject.SetActive(true);
      LaodBundle(m_LotteryObject.transform, "Guild/g_tournament_lottery_ani");
    }
    else {
      m_LotteryObject.SetActive(false);
    }
  }

  /// <summary>
  /// Wires the entry and no-entry buttons once, only while their actions are null, and recolors
  /// them on every call. The option already chosen is white with a disabled collider; the other is
  /// grey and can be tapped. Only a user whose is_clan_master is 2 can change the setting; others
  /// get a notice.
  /// </summary>
  void SetEntryButton() {
    bool regist = dataContainer.GvgInfo.gvg_tournament_info.is_join == 0 ? false : true;

    Action clan_menber_act = () => {
      new PopupMessage.Builder()
        .setTitle("確認")
        .setText("[000000]トーナメントイベントの参加設定は[-]\n[FF0000]ギルドマスターのみ[-][000000]変更可能となっています。[-]")
        .addButton(PopupButton.typeClose, (x) => { x.close(); })
        .open();
    };

    Action send_flag_act = null;
    send_flag_act = () => {
      WaitIcon.Go(0.8f);
      // Reads is_join at tap time instead of using the regist captured when the buttons were
      // wired, so a second toggle sends the right value.
      bool isRegist = dataContainer.GvgInfo.gvg_tournament_info.is_join == 0 ? false : true;
      dataContainer.Cm.setTask(dataContainer.Con.SetGvgTournamentJoin(isRegist ? 0 : 1, (Res) => {
        WaitIcon.Stop();
        if(Res.Rescode == ResponseCode.SUCCESS) {
          // Flips the stored flag locally to match what was sent. For example, 1 sends 0 and
          // becomes (1 + 1) % 2 = 0. The call back into this method then recolors the buttons.
          dataContainer.GvgInfo.gvg_tournament_info.is_join = (dataContainer.GvgInfo.gvg_tournament_info.is_join + 1) % 2;
          SetEntryButton();
        } else {
          // Error popup whose retry resends the same toggle.
          PopupError.Open(null, send_flag_act);
        }
      }
        , PopupError.GetHandler(send_flag_act), () => {}
        , WaitIcon.Progress));
    };

    // エントリーボタン
    if(m_Clicks["EntryButton"].m_Action == null) {
      // The action does not capture regist, so keeping the first assignment stays correct after
      // later toggles.
      m_Clicks["EntryButton"].m_Action = () => {
        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

        if(dataContainer.UserBase.is_clan_master != 2) {
          clan_menber_act();
        } else {
          send_flag_act();
        }
      };
    }
    
    // 不参加ボタン
    if(m_Clicks["NoEntryButton"].m_Action == null) {
      m_Clicks["NoEntryButton"].m_Action = () => {
        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

        if(dataContainer.UserBase.is_clan_master != 2) {
          clan_menber_act();
        } else {
          // Opting out asks for confirmation first; opting in is sent at once.
          Action act = () => {
            new PopupMessage.Builder()
              .setTitle("確認")
              .setText( "[FF0000]ギルドバトルイベントに参加できなくなります。\n" + "よろしいでしょうか？[-]" )
              .addButton( PopupButton.typeNo , ( PopupMessage x ) => { x.close(); } )
              .addButton( PopupButton.typeYes , ( PopupMessage x ) => { send_flag_act(); x.close(); } )
              .open() ;
          };
          act();
        }
      };
    }

    // エントリーしているか
    m_GvgEntryButton[0].color = regist ? Color.white : Color.gray;
    // Disables the collider on the option already chosen, so it cannot be sent twice.
    m_GvgEntryButton[0].transform.parent.GetComponent<Collider>().enabled = !regist;

    m_GvgEntryButton[1].color = !regist ? Color.white : Color.gray;
    m_GvgEntryButton[1].transform.parent.GetComponent<Collider>().enabled = regist;
  }

  /// <summary>
  /// Only round-type battles (gvg_type 1) load the round buttons. These are the event details
  /// button and the deck button, which ProductLaod loads with no end-of-animation handling. Both
  /// loads count toward m_LoadCntMax.
  /// </summary>
  void LoadRoundGvgData () {
    if ( dataContainer.GvgStateInfo == null ) return;
    if ( dataContainer.GvgStateInfo.gvg_type != 1 ) return;

    LoadWebViewButton(m_RoundButtons[0].transform, "イベント詳細", "Guild/g_btn_eve", dataContainer.GvgStateInfo.url_info);

    Action act = () => {
      CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );

      if ( IsRoundDeck )
      {
          // Passes this value as given to the round formation menu.
          int winCnt = 200;
          MyPageTransControl.Instance.Trans("RoundGvgFormationMenu" , winCnt );
      }
      else
      {
          MyPageTransControl.Instance.Trans("PartyFormationMenu");
      }
    };

    ProductLaod( m_RoundButtons[1].transform , "Guild/g_btn_deck" , false , act );

    m_Labels[ "RoundTarmLabel" ].text = dataContainer.GvgStateInfo.date_info;
  }

  /// <summary>
  /// Back handling: an open webview is closed first; otherwise the screen navigates back only when
  /// no popup is open. Returning false leaves the back press to the open popup.
  /// </summary>
  public override bool Prev()
  {
      if ( MyWebViewObject != null )
      {
          CommonAudio.PlaySE( CommonAudio.SE.CANCEL );

          MyWebViewObject.GetComponent< WebViewPopup >().Close();

          return true;
      }

      if ( PopupCheck() == false ) {
          CommonAudio.PlaySE( CommonAudio.SE.CANCEL );

          MyPageTransControl.Instance.Back();
          
          return true ;
      }

      return false ;
  }

  #endregion

  #region MonoBehaviour main func ==========================================
  /// <summary>
  /// Collects the prefab's click and label components into the dictionaries that every other method
  /// reads. It hides the menu until Begin, then wires the navigation buttons that need no server
  /// data.
  /// </summary>
  protected override void Awake() {
    base.Awake();

    m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(base.gameObject);
    m_Labels = MyPageUtility.ListupComponent<UILabel>(base.gameObject);

    gameObject.SetActive(false);

    /* ギルドメンバーリストへ */
    m_Clicks["MemberButton"].m_Action = () => {
      CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
      MyPageTransControl.Instance.Trans("GuildMemberMenu");
    };

    /* ギルドマスターのプロフィール */
    m_Clicks["LeaderIcon"].m_Action = () => {
      CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
      /* 自分の場合 */
      if ( dataContainer.ClanTop.master_user_id == dataContainer.UserBase.user_id ) {
        MyPageTransControl.Instance.Trans("MyProfileMenu");
      } else {
        MyPageTransControl.Instance.Trans("OtherProfileMenuID", dataContainer.ClanTop.master_user_id);
      }
    };

    /* 建物メニューへ */
    m_Clicks["FacilityButton"].m_Action = () => {
      CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
      MyPageTransControl.Instance.Trans("GuildFacilityMenu");
    };

    /* ギルドメニューへ */
    m_Clicks["SettingButton"].m_Action = () => {
      CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
      MyPageTransControl.Instance.Trans("GuildSettingMenu");
    };

    /* 加入希望ユーザーへ */
    m_Clicks["JoinButton"].m_Action = () => {
      CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
      MyPageTransControl.Instance.Trans("GuildRecruitUserMenu");
    };

    /* ギルド招待へ */
    m_Clicks["InvitationButton"].m_Action = () => {
      CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
      MyPageTransControl.Instance.Trans("GuildScoutToUserMenu");
    };
  }

  #endregion
}
