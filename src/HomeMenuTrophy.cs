/*
 * Drives the trophy page of the my-page menu. Initialize sets the state to INIT and starts
 * _Initialize. That coroutine requests the trophy list and waits for the reply. It then splits the
 * list into daily, weekly, limited and total tabs by record_type, sets the badge counts, builds
 * the node list for the selected tab and switches to WAIT. Only in WAIT do clicks act and Update
 * tick the daily and weekly countdowns. An expired countdown, or a finished reward claim, sets
 * RELOAD, and the next Update runs the whole loading sequence again while keeping the selected
 * tab.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using CalreTo;
using CalreTo.LordeNo;
using LitJson.CalreTo;

/////////////////////////////////////////////////////////////////
/**
 * @title   HomeMenuTrophy
 * @brief   マイページ_トロフィーページ
 * @note    UIメインメニューシーン内の一シーン
 */
/////////////////////////////////////////////////////////////////
public class HomeMenuTrophy : MenuBaseSingleton<HomeMenuTrophy>
{
  #region FIELD

  #pragma warning disable
  // データ参照用
  [SerializeField] private NodeListBase MyNodeList;
  /// <summary>
  /// Inspector references, grouped per tab: the button sprite, the badge object and number, and,
  /// for daily and weekly, the countdown object and label.
  /// </summary>
  [SerializeField] private UISprite MyDailyButtonSprite;
  [SerializeField] private GameObject MyDailyBadgeObject;
  [SerializeField] private AtlasNumber MyDailyBadgeNumber;
  [SerializeField] private GameObject MyDailyTimeObject;
  [SerializeField] private UILabel MyDailyTimeLabel;
  [SerializeField] private UISprite MyDailyReceiveSprite;
  [SerializeField] private OnEventSendMessage MyDailyReceiveOnEvent;
  [SerializeField] private UISprite MyWeeklyButtonSprite;
  [SerializeField] private GameObject MyWeeklyBadgeObject;
  [SerializeField] private AtlasNumber MyWeeklyBadgeNumber;
  [SerializeField] private GameObject MyWeeklyTimeObject;
  [SerializeField] private UILabel MyWeeklyTimeLabel;
  [SerializeField] private Transform MyLimitedButtonTransform;
  [SerializeField] private UISprite MyLimitedButtonSprite;
  [SerializeField] private GameObject MyLimitedBadgeObject;
  [SerializeField] private AtlasNumber MyLimitedBadgeNumber;
  [SerializeField] private Transform MyTotalButtonTransform;
  [SerializeField] private UISprite MyTotalButtonSprite;
  [SerializeField] private GameObject MyTotalBadgeObject;
  [SerializeField] private AtlasNumber MyTotalBadgeNumber;
  #pragma warning restore

  //----------------------------------------
  // ボタン列挙
  private enum BUTTON
  {
    /// <summary>
    /// Tab ids. MyButton keeps the current tab across reloads.
    /// </summary>
    DAILY = 0,
    WEEKLY,
    LIMITED,
    TOTAL,
  };

  //----------------------------------------
  // リスト格納用
  private Dictionary<string, UserTrophyContainer> MyNodeCodeDictionary = new Dictionary<string, UserTrophyContainer>();

  //----------------------------------------
  // リミテッド表示用
  private Vector3 MyLimitesButtonPosition;
  /// <summary>
  /// Together with MyLimitesButtonPosition, holds the layout positions that Awake reads from the
  /// editor. _LimitedSwitch uses them to put the total button in the limited button's slot when
  /// that tab is hidden.
  /// </summary>
  private Vector3 MyTotalButtonPosition;

  //----------------------------------------
  // 状態
  private enum STATE
  {
    /// <summary>
    /// INIT while loading, WAIT when input and countdowns are live, and RELOAD to make the next
    /// Update restart loading.
    /// </summary>
    INIT = 0,
    WAIT,
    RELOAD,
  }

  //----------------------------------------
  // 格納用
  private List<UserTrophyContainer> MyTrophyContainerList;
  /// <summary>
  /// Per-tab subsets filtered from MyTrophyContainerList in _Initialize. MyTrophyContainerList
  /// stays null until the list reply arrives, and _Initialize polls for that.
  /// </summary>
  private List<UserTrophyContainer> MyDailyTrophyContainerList;
  private List<UserTrophyContainer> MyWeeklyTrophyContainerList;
  private List<UserTrophyContainer> MyLimitTrophyContainerList;
  private List<UserTrophyContainer> MyTotalTrophyContainerList;

  //----------------------------------------
  // ユーザーのボタンを制御
  private BUTTON MyButton;
  /// <summary>
  /// Stays INIT from Initialize until _Initialize ends. Click handling and Update both branch on
  /// it.
  /// </summary>
  private STATE MyState;

  //----------------------------------------
  // 資料受け取りステートとトロフィー制限時間
  private DateTime MyDailyLimitTime;
  private DateTime MyWeeklyLimitTime;
  /// <summary>
  /// Copied from the list reply's FlgGetAll. It decides whether the daily bulk-receive button looks
  /// active and accepts clicks.
  /// </summary>
  private bool MyDailyReceiveFlg;

  /// <summary>
  /// Claiming a trophy with this record_id fetches stamp info before reloading, instead of
  /// reloading right away.
  /// </summary>
  private readonly int RECORD_ID_TROPHY_DAILY11 = 6010;


  #endregion

  #region USER_FUNCTION

  //------------------------------------------------------------
  /** @brief  GetInstance()
   * @param  なしです。
   * @note ゲッター
  */
  //------------------------------------------------------------
  public static HomeMenuTrophy GetInstance()
  {
    // Passes the trophy menu prefab's resource path to the base singleton getter.
    return GetInstance("Prefabs/MyPage/Home/TrophyMenu");
  }


  //------------------------------------------------------------
  /** @brief  PressCall_Click()
   * @note ボタンクリック処理
  */
  //------------------------------------------------------------
  public void PressCall_Click(string code)
  {
    // 待機状態じゃないとお断り
    if (MyState != STATE.WAIT)
      return;

    // 案内用の処理
    if(MyNodeCodeDictionary.ContainsKey(code))
    {
      // A code found here belongs to a trophy node built by _TrophyList, so the click claims that
      // trophy's reward by its record_id. Node codes have the form "Recode_…" and fall through to
      // default in the switch below.
      CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
      _GetUserTrophyReward(MyNodeCodeDictionary[code].record_id);
    }

    switch (code)
    {
      case "DailyButton":
        CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
        // _ButtonSwitch reads the MyButton field to choose the highlight, so the field is set
        // before the list is rebuilt and the tabs are recoloured.
        MyButton = BUTTON.DAILY;
        _TrophyList(MyButton);
        _ButtonSwitch(MyButton);
        break;

      case "WeeklyButton":
        CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
        MyButton = BUTTON.WEEKLY;
        _TrophyList(MyButton);
        _ButtonSwitch(MyButton);
        break;

      case "LimitedButton":
        CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
        MyButton = BUTTON.LIMITED;
        _TrophyList(MyButton);
        _ButtonSwitch(MyButton);
        break;

      case "TotalButton":
        CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
        MyButton = BUTTON.TOTAL;
        _TrophyList(MyButton);
        _ButtonSwitch(MyButton);
        break;

      case "DailyReceiveButton":
        CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
        // Claims every available reward at once. The button's click event is switched on or off in
        // _Initialize from MyDailyReceiveFlg.
        GetUserTrophyRewardAll();
        break;

      default:
        break;
    }
  }


  //------------------------------------------------------------
  /** @brief  GetUserTrophyList()
   * @note トロフィーリスト要求パケット
  */
  //------------------------------------------------------------
  void GetUserTrophyList()
  {
    // Clearing the list makes _Initialize wait for this new reply rather than move on with the
    // previous one.
    MyTrophyContainerList = null;
    // トロフィーリストの通信要求
		dataContainer.Cm.setTask(dataContainer.Con.GetUserTrophyList(res =>
    {
      dataContainer.Cm.finish();

      MyTrophyContainerList = res.TrophyList;
      // A response callback fills these. Setting MyTrophyContainerList is what releases the wait
      // loop in _Initialize.
      MyDailyReceiveFlg = res.FlgGetAll;
      // UTCをLocalTimeに戻してる
      MyDailyLimitTime = Global.STime2CTime(res.LimitDailyTime);
      MyWeeklyLimitTime = Global.STime2CTime(res.LimitWeeklyTime);

    }, PopupError.GetHandler(GetUserTrophyList)));
  }


  //------------------------------------------------------------
  /** @brief  _Initialize()
   * @note 初期化処理
  */
  //------------------------------------------------------------
  IEnumerator _Initialize()
  {
    // The countdowns stay hidden until the limit times from the new reply are set; they are shown
    // again near the end.
    MyDailyTimeObject.SetActive(false);
    MyWeeklyTimeObject.SetActive(false);

    // The loop below yields one frame at a time until the callback assigns the list. While no
    // reply comes, the state stays INIT.
    GetUserTrophyList();    // リストゲット

    // 通知が無ければ待機
    do
      yield return null;
    while(MyTrophyContainerList == null);


    // デーリーの達成数チェック
    MyDailyTrophyContainerList = MyTrophyContainerList.FindAll(x => x.record_type == 1);
    // Example: of 3 daily trophies, one has is_get_reward 1 and one has value ≥ norm, so the badge
    // shows 2. At 0 the badge is hidden.
    MyDailyBadgeNumber.m_Value = _GetCompleteValue(MyDailyTrophyContainerList);
    if(MyDailyBadgeNumber.m_Value > 0)
      MyDailyBadgeObject.SetActive(true);
    else
      MyDailyBadgeObject.SetActive(false);

    // ウィークリーの達成数チェック
    MyWeeklyTrophyContainerList = MyTrophyContainerList.FindAll(x => x.record_type == 2);
    MyWeeklyBadgeNumber.m_Value = _GetCompleteValue(MyWeeklyTrophyContainerList);
    if(MyWeeklyBadgeNumber.m_Value > 0)
      MyWeeklyBadgeObject.SetActive(true);
    else
      MyWeeklyBadgeObject.SetActive(false);

    // リミテッドの達成数チェック
    MyLimitTrophyContainerList = MyTrophyContainerList.FindAll(x => x.record_type == 3);
    // The limited tab exists only while type-3 trophies are present. If it was selected when it
    // disappears, the selection falls back to daily so no hidden tab stays current.
    if(MyLimitTrophyContainerList.Count > 0)
      _LimitedSwitch(true);
    else
    {
      _LimitedSwitch(false);

      if(MyButton == BUTTON.LIMITED)
        MyButton = BUTTON.DAILY;
    }
    MyLimitedBadgeNumber.m_Value = _GetCompleteValue(MyLimitTrophyContainerList);
    if(MyLimitedBadgeNumber.m_Value > 0)
      MyLimitedBadgeObject.SetActive(true);
    else
      MyLimitedBadgeObject.SetActive(false);

    // トータルの達成数チェック
    MyTotalTrophyContainerList = MyTrophyContainerList.FindAll(x => x.record_type == 0);
    MyTotalBadgeNumber.m_Value = _GetCompleteValue(MyTotalTrophyContainerList);
    if(MyTotalBadgeNumber.m_Value > 0)
      MyTotalBadgeObject.SetActive(true);
    else
      MyTotalBadgeObject.SetActive(false);

    // Builds nodes for the current tab. The bar is reset to 1 now and to 0 after one frame, for
    // the reason given below.
    _TrophyList(MyButton);
    MyNodeList.ResetBarPosition(1f);

    // NodeSelectがNodeListのstart記述後に走るためコルーチンで時間差起動
    yield return null;

    MyNodeList.ResetBarPosition(0f);

    // Recolours the tabs after the list exists, again from MyButton.
    _ButtonSwitch(MyButton);

    // デーリー受け取りボタンの見た目とClickイベントのON、OFF
    if (MyDailyReceiveFlg)
    {
      // Looks active and is clickable only when the server reported that a bulk claim is possible.
      MyDailyReceiveSprite.spriteName = "tx_c_g_btn_s2_bl";
      MyDailyReceiveOnEvent.hasActive = true;
    }
    else
    {
      MyDailyReceiveSprite.spriteName = "tx_c_g_btn_s2_br";
      MyDailyReceiveOnEvent.hasActive = false;
    }

    MyDailyTimeObject.SetActive(true);
    MyWeeklyTimeObject.SetActive(true);

    // Set last, so clicks and the Update countdown start only once the lists, limit times and UI
    // are all ready.
    MyState = STATE.WAIT;
  }


  //------------------------------------------------------------
  /** @brief  _LimitedSwitch()
   * @note リミテッドボタンの表示の有無
   * @param flg 表示フラグ
  */
  //------------------------------------------------------------
  void _LimitedSwitch(bool flg)
  {
    // Shown: both buttons go back to their editor positions. Hidden: the total button takes the
    // limited button's slot so no gap is left.
    if(flg)
    {
      MyLimitedButtonTransform.gameObject.SetActive(true);
      MyLimitedButtonTransform.localPosition = MyLimitesButtonPosition;
      MyTotalButtonTransform.localPosition = MyTotalButtonPosition;
    }
    else
    {
      MyLimitedButtonTransform.gameObject.SetActive(false);
      MyTotalButtonTransform.localPosition = MyLimitesButtonPosition;
    }
  }


  //------------------------------------------------------------
  /** @brief  _ButtonSwitch()
   * @note ボタン押下時のスイッチ
   * @param button 押されたボタン
  */
  //------------------------------------------------------------
  void _ButtonSwitch(BUTTON button)
  {
    // 一度全部の色を初期化
    MyDailyButtonSprite.spriteName = "tx_t_btn_trophy1_off";
    // Sets every tab to its off sprite first, so only one tab is lit afterwards. The limited tab
    // uses a separate sprite pair.
    MyWeeklyButtonSprite.spriteName = "tx_t_btn_trophy1_off";
    MyLimitedButtonSprite.spriteName = "tx_t_btn_trophy2_off";
    MyTotalButtonSprite.spriteName = "tx_t_btn_trophy1_off";

    // ボタンの種類でリストを切り替え
    switch (MyButton)
    {
      case BUTTON.DAILY:
        MyDailyButtonSprite.spriteName = "tx_t_btn_trophy1_on";
        // The bulk-receive button is visible only on the daily tab.
        MyDailyReceiveOnEvent.gameObject.SetActive(true);
        break;

      case BUTTON.WEEKLY:
        MyWeeklyButtonSprite.spriteName = "tx_t_btn_trophy1_on";
        MyDailyReceiveOnEvent.gameObject.SetActive(false);
        break;

      case BUTTON.LIMITED:
        MyLimitedButtonSprite.spriteName = "tx_t_btn_trophy2_on";
        MyDailyReceiveOnEvent.gameObject.SetActive(false);
        break;

      case BUTTON.TOTAL:
        MyTotalButtonSprite.spriteName = "tx_t_btn_trophy1_on";
        MyDailyReceiveOnEvent.gameObject.SetActive(false);
        break;

      default:
        break;
    }
  }


  //------------------------------------------------------------
  /** @brief  _TrophyList()
   * @note ボタンを押した時にノードの再生成制御
   * @param button 表示するボタンのタイプ
  */
  //------------------------------------------------------------
  void _TrophyList(BUTTON button)
  {
    // Clears the old nodes and the code map before rebuilding, so each code in the map refers to a
    // node now on screen.
    MyNodeList.ResetBarPosition(0f);
    MyNodeList.Reset();
    MyNodeCodeDictionary.Clear();

    TrophyNode trophyNode = Resources.Load<TrophyNode>("Prefabs/MyPage/Home/TrophyNode");

    switch(button)
    {
      case BUTTON.DAILY:
        // Each case does the same work on a different tab list.
        for(int i = 0; i < MyDailyTrophyContainerList.Count; ++i)
        {
          TrophyNode node = Instantiate(trophyNode);
          // Example: record_id 15, level 2 gives "Recode_15_2". The node gets this code and this
          // gameObject, and the map turns a click back into the container. The pair of record_id
          // and record_level must be unique within a tab, because Dictionary.Add throws on a
          // repeated key.
          string code = string.Format("Recode_{0}_{1}", MyDailyTrophyContainerList[i].record_id, MyDailyTrophyContainerList[i].record_level);
          node.Set(MyDailyTrophyContainerList[i], gameObject, code);
          MyNodeList.Add(node.gameObject);
          MyNodeCodeDictionary.Add(code, MyDailyTrophyContainerList[i]);
        }
        break;

      case BUTTON.WEEKLY:
        for(int i = 0; i < MyWeeklyTrophyContainerList.Count; ++i)
        {
          TrophyNode node = Instantiate(trophyNode);
          string code = string.Format("Recode_{0}_{1}", MyWeeklyTrophyContainerList[i].record_id, MyWeeklyTrophyContainerList[i].record_level);
          node.Set(MyWeeklyTrophyContainerList[i], gameObject, code);
          MyNodeList.Add(node.gameObject);
          MyNodeCodeDictionary.Add(code, MyWeeklyTrophyContainerList[i]);
        }
        break;

      case BUTTON.LIMITED:
        for(int i = 0; i < MyLimitTrophyContainerList.Count; ++i)
        {
          TrophyNode node = Instantiate(trophyNode);
          string code = string.Format("Recode_{0}_{1}", MyLimitTrophyContainerList[i].record_id, MyLimitTrophyContainerList[i].record_level);
          node.Set(MyLimitTrophyContainerList[i], gameObject, code);
          MyNodeList.Add(node.gameObject);
          MyNodeCodeDictionary.Add(code, MyLimitTrophyContainerList[i]);
        }
        break;

      case BUTTON.TOTAL:
        for(int i = 0; i < MyTotalTrophyContainerList.Count; ++i)
        {
          TrophyNode node = Instantiate(trophyNode);
          string code = string.Format("Recode_{0}_{1}", MyTotalTrophyContainerList[i].record_id, MyTotalTrophyContainerList[i].record_level);
          node.Set(MyTotalTrophyContainerList[i], gameObject, code);
          MyNodeList.Add(node.gameObject);
          MyNodeCodeDictionary.Add(code, MyTotalTrophyContainerList[i]);
        }
        break;


      default:
        break;
    }

    // Runs once, after every node of the tab has been added.
    MyNodeList.Renew();
  }


  //------------------------------------------------------------
  /** @brief  _GetCompleteValue()
   * @note バッジ人数チェック
   * @param リスト
  */
  //------------------------------------------------------------
  int _GetCompleteValue(List<UserTrophyContainer> trophyList)
  {
    // 報酬受け取りフラグが1か、達成済みのトロフィーを数える
    return trophyList.FindAll(x => x.is_get_reward == 1 || x.value >= x.norm).Count;
  }


  //------------------------------------------------------------
  /** @brief  _GetUserTrophyReward()
   * @note 受け取ったトロフィーの報酬情報
   * @param id 報酬情報を渡すトロフィーID
  */
  //------------------------------------------------------------
  void _GetUserTrophyReward(int id)
  {
    // Declared before assignment so the lambda can pass itself to PopupError.GetHandler for the
    // error path.
    System.Action act = null;
    act = () =>
    {
      // The callback stops the wait icon first, whatever the result.
      WaitIcon.Go(0.8f);

      dataContainer.Cm.setTask(dataContainer.Con.GetUserTrophyReward(
      id,
      res =>
      {
        dataContainer.Cm.finish();

        WaitIcon.Stop();

        // 0: success, so HP is updated and a popup shows the reward. 3: the server's message is
        // shown and the state stays WAIT without a reload. Any other code opens the generic error
        // popup.
        if (0 == res.Rescode)
        {
          // Hpメーター更新
          var userBaseContainer =  dataContainer.UserBase;
          // Takes the cached user data, changes hp to the value after the grant and stores it back
          // through SetUserBase.
          userBaseContainer.hp =  res.AfterHp;
          dataContainer.SetUserBase(userBaseContainer);

          new PopupMessage.Builder ()
            .setText ( string.Format("{0}を受け取りました。\n{1}", res.RewardName, res.RewardMassage) )
            .addButton ( PopupButton.typeOk, (x) =>
            {
              x.close();
              // Closing the popup for most trophies reloads the page at once. For the special
              // record, GetStampRes runs first and sets RELOAD itself.
              if(id != RECORD_ID_TROPHY_DAILY11)
              {
                MyState = STATE.RELOAD;
              }
              else
              {
                GetStampRes();
              }

            })
            .open ();
        }
        else if(3 == res.Rescode)
        {
          new PopupMessage.Builder()
            .setText(res.ErrorMassage)
            .addButton(PopupButton.typeOk, null)
            .open();
        }
        else
        {
          PopupError.Open();
        }
      },
      PopupError.GetHandler(act), null, null
      ));
    };
    act();
  }

  //------------------------------------------------------------
  /** @brief  GetStampRes()
   * @note スタンプ取得
  */
  //------------------------------------------------------------
  void GetStampRes()
  {
    // Declared before assignment for the same self-reference as in _GetUserTrophyReward.
    System.Action stampact = null;
    stampact = () =>
    {
      WaitIcon.Go(0.8f);

      dataContainer.Cm.setTask(dataContainer.Con.GetTrophyStamp(
      stampres =>
      {
        dataContainer.Cm.finish();

        WaitIcon.Stop();

        if (0 == stampres.Rescode)
        {
          // On success, only the first stamp entry is shown.
          PopupTrophyStamp.Open(stampres.TrophyStampInfo[0]);
        }

        // Reloads whatever the result code, so the page is rebuilt after every claim that reaches
        // here.
        MyState = STATE.RELOAD;
      },
      PopupError.GetHandler(stampact), null, null
      ));
    };
    stampact();
  }


  //------------------------------------------------------------
  /** @brief  GetUserTrophyRewardAll()
   * @note トロフィーの報酬を一括受領
  */
  //------------------------------------------------------------
  void GetUserTrophyRewardAll()
  {
    // Uses the loading icon under this object. It is turned off first in the callback.
    LoadingIcon.Instance.ON( new LoadingIcon.ONState ().SetParent ( gameObject ));

    dataContainer.Cm.setTask(dataContainer.Con.GetUserTrophyRewardAll(
      res =>
      {
        LoadingIcon.Instance.OFF( new LoadingIcon.OFFState ().SetParent ( gameObject ));
        dataContainer.Cm.finish();

        // On success, HP is updated. With a reward name, the OK button leads to an optional server
        // message and then GetStampRes, which reloads. Without one, only the optional message
        // appears and no reload follows.
        if (0 == res.Rescode)
        {
          // Hpメーター更新
          var userBaseContainer = dataContainer.UserBase;
          userBaseContainer.hp = res.AfterHp;
          dataContainer.SetUserBase(userBaseContainer);

          if (!string.IsNullOrEmpty(res.RewardName))
          {
            new PopupMessage.Builder ()
              .setText ( string.Format("{0}を受け取りました。", res.RewardName) )
              .addButton ( PopupButton.typeOk, (x) =>
            {
              x.close();

              if (!string.IsNullOrEmpty(res.ErrorMassage))
              {
                new PopupMessage.Builder ()
                .setText(res.ErrorMassage)
                .addButton(PopupButton.typeOk, null)
                .setErrorPop(true)
                .open();
              }

              // Runs even when the extra message popup was just opened.
              GetStampRes();
            })
            .open ();
          }
          else
          {
            // トロフィー報酬なかった時用
            if (!string.IsNullOrEmpty(res.ErrorMassage))
            {
              new PopupMessage.Builder()
              .setText(res.ErrorMassage)
              .addButton(PopupButton.typeOk, null)
              .setErrorPop(true)
              .open();
            }
          }
        }
        else if (!string.IsNullOrEmpty(res.ErrorMassage))
        {
          new PopupMessage.Builder()
          .setText(res.ErrorMassage)
          .addButton(PopupButton.typeOk, null)
          .setErrorPop(true)
          .open();
        }
        else
        {
          PopupError.Open();
        }
      },
      PopupError.GetHandler(GetUserTrophyRewardAll), null, null
      ));
  }

  //------------------------------------------------------
  // 初期化処理
  //
  public override void Initialize()
    {
    base.Initialize();
    // Each opening starts on the daily tab in INIT, so clicks are ignored until loading ends.
    MyButton = BUTTON.DAILY;
    MyState = STATE.INIT;
    // The coroutine runs on MainMenu's behaviour, not this one, so its lifetime does not depend on
    // this object's active state.
    MainMenu.GetInstance().StartCoroutine(_Initialize());
  }


  //------------------------------------------------------
  // 初期化チェック
  //
  public override bool IsInitializeEnd()
  {
    // True once _Initialize has switched the state away from INIT.
    return (!MyState.Equals(STATE.INIT));
  }


  //------------------------------------------------------
  // 開始処理
  //
  public override void Begin()
  {
    // Sets the trophy title plate and makes the status bar's return action go back through
    // MyPageTransControl.
    base.Begin();

    // タイトルプレートの変更
    MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Trophy);
    // ステータスバーH設定
    MenuStatusBar.GetInstance().SetMoneyJuelLP_Return(
      () => { MyPageTransControl.Instance.Back(); }
    );
  }


  //------------------------------------------------------
  // 終了処理
  //
  public override void End()
  {
    base.End();

    // Resets the scroll position and hides the page.
    MyNodeList.ResetBarPosition(0f);
    gameObject.SetActive( false );
  }


  //------------------------------------------------------
  // 戻るボタンが押された
  //
  public override bool Prev()
  {
    CommonAudio.PlaySE( CommonAudio.SE.CANCEL );

    // Goes back through the same path as the status bar's return action.
    MyPageTransControl.Instance.Back();

    return true;
  }


  //------------------------------------------------------
  // Awake       : 初期化
  //                                                + 重複不可能なのでMonoBehaviourSingletonならぬ、
  //                                                | Awakeによる重複制御で必要な情報をセットし初期化
  protected override void Awake()
  {
    base.Awake();
    // Starts hidden.
    gameObject.SetActive( false );

    // The editor positions are captured here, before any _LimitedSwitch call can move the buttons.
    MyLimitesButtonPosition = MyLimitedButtonTransform.localPosition;
    MyTotalButtonPosition = MyTotalButtonTransform.localPosition;
  }



  //------------------------------------------------------
  // Update      : 毎フレーム処理
  //
  void Update()
  {
    // INIT does nothing here, so a restarted load runs only once.
    switch (MyState)
    {
      case STATE.WAIT:
        // 時間制御
        TimeSpan dailyTime = MyDailyLimitTime - Global.ServerTime();
        TimeSpan weeklyTime = MyWeeklyLimitTime - Global.ServerTime();
        // 文字列制御
        if (dailyTime.Ticks < 0 || weeklyTime.Ticks < 0)
        {
          // Once either deadline passes, the page reloads to fetch new lists and limit times. The
          // labels are left as they are this frame.
          MyState = STATE.RELOAD;
          break;
        }

        // Hours is the 0–23 part of the span, not its total. Example: 2h 5m left shows "残り2時間5分";
        // 45s left shows "残り45秒".
        if(dailyTime.Hours > 0)
        {
          if(dailyTime.Minutes > 0)
            MyDailyTimeLabel.text = string.Format("残り{0}時間{1}分", dailyTime.Hours, dailyTime.Minutes);
          else
            MyDailyTimeLabel.text = string.Format("残り{0}時間", dailyTime.Hours);
        }
        else
        {
          if(dailyTime.Minutes > 0)
            MyDailyTimeLabel.text = string.Format("残り{0}分{1}秒", dailyTime.Minutes, dailyTime.Seconds);
          else
            MyDailyTimeLabel.text = string.Format("残り{0}秒", dailyTime.Seconds);
        }

        // The minutes argument is passed but not used by the format. Example: 3 days 4 h 10 min
        // shows "残り3日＋4時間".
        if(weeklyTime.Days > 0)
        {
          if(weeklyTime.Hours > 0)
            MyWeeklyTimeLabel.text = string.Format("残り{0}日＋{1}時間", weeklyTime.Days, weeklyTime.Hours, weeklyTime.Minutes);
          else
            MyWeeklyTimeLabel.text = string.Format("残り{0}日", weeklyTime.Days);
        }
        else
        {
          if(weeklyTime.Hours > 0)
          {
            if(weeklyTime.Minutes > 0)
              MyWeeklyTimeLabel.text = string.Format("残り{0}時間{1}分", weeklyTime.Hours, weeklyTime.Minutes);
            else
              MyWeeklyTimeLabel.text = string.Format("残り{0}時間", weeklyTime.Hours);
          }
          else
          {
            if(weeklyTime.Minutes > 0)
              MyWeeklyTimeLabel.text = string.Format("残り{0}分{1}秒", weeklyTime.Minutes, weeklyTime.Seconds);
            else
              MyWeeklyTimeLabel.text = string.Format("残り{0}秒", weeklyTime.Seconds);
          }
        }
        break;

      case STATE.RELOAD:
        // Restarts loading. The state drops to INIT so this runs once, and WAIT returns when
        // _Initialize ends.
        MainMenu.GetInstance().StartCoroutine(_Initialize());
        MyState = STATE.INIT;
        break;

      default:
        break;
    }
  }
  #endregion
}
