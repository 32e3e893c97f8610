/*
 * Drives the confirmation screen shown before a Round1 event quest. It loads the event atlas and
 * party view, checks that a companion Android package is installed and that the user is
 * registered, runs a two-stage check and start exchange, and then requests the quest start from
 * the server. Initialize starts the asynchronous atlas load, IsInitializeEnd blocks until that
 * load calls back, and Begin wires the buttons afterwards. On a successful start the shared
 * dataContainer is filled from the response, and the scene changes to either the story or the
 * battle loader.
 */
using CalreTo.LordeNo;
using LitJson.CalreTo;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A singleton menu page that is instantiated from a prefab path and driven by the base class's
/// Initialize, Begin, End and Prev calls.
/// </summary>
public class QuestStartRound1 : MenuBaseSingleton<QuestStartRound1>
{
  private const string StoryAtlasDir = "Event/Round1/";
  private const string AtlasFile = "Round1Atlas";
  [SerializeField]
  private Transform m_Pivot;
  /// <summary>
  /// The party view is created once and then reused across Initialize calls.
  /// </summary>
  private QuestPartyManager m_Party;
  /// <summary>
  /// The click handlers and sprites are keyed by child object name and looked up by literal strings
  /// in Begin.
  /// </summary>
  private Dictionary<string, OnClickCallAction> m_Clicks;
  private Dictionary<string, UISprite> m_Sprites;
  private UIAtlas m_Atlas;
  /// <summary>
  /// Set to true only from the atlas load callback; IsInitializeEnd checks it.
  /// </summary>
  private bool m_IsInitilizeEnd;

  public static QuestStartRound1 GetInstance()
  {
    return MenuBaseSingleton<QuestStartRound1>.GetInstance("Prefabs/MyPage/Quest/QuestStartRound1");
  }

  /// <summary>
  /// The component lookups are built here so that Begin can index them by name.
  /// </summary>
  protected override void Awake()
  {
    base.Awake();
    this.m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(this.gameObject, false);
    this.m_Sprites = MyPageUtility.ListupComponent<UISprite>(this.gameObject, false);
    // The page stays hidden until Begin activates it.
    this.gameObject.SetActive(false);
  }

  public override void Initialize()
  {
    // The null check keeps repeated initialisation from creating a second party view.
    if (this.m_Party == null)
    {
      this.m_Party = QuestPartyManager.GetInstance(this.m_Pivot);
      this.m_Party.transform.localPosition = new Vector3(0.0f, 66f, 0.0f);
      this.m_Party.name = "PartyNode";
    }
    // The flag is reset before each load so that a re-initialisation waits again.
    this.m_IsInitilizeEnd = false;
    this.AtlasLoad(() => this.m_IsInitilizeEnd = true);
  }

  /// <summary>
  /// Readiness requires both the atlas callback and the base class's own readiness.
  /// </summary>
  public override bool IsInitializeEnd()
  {
    if (!this.m_IsInitilizeEnd)
      return false;
    return base.IsInitializeEnd();
  }

  private void AtlasLoad(Action next_)
  {
    AssetBundleLoadAuto.GetInstance(null).LoadStartDefaultRetry("Event/Round1/Round1Atlas", asset =>
    {
      // Unity's overloaded equality treats a destroyed object as null, so a late callback after
      // End does nothing. In that case next_ is never called either.
      if (!(this != null) || !(this.gameObject != null))
        return;
      GameObject gameObject = asset as GameObject;
      if (gameObject != null)
      {
        this.m_Atlas = gameObject.GetComponent<UIAtlas>();
        // The atlas may sit on the root or on a child of the loaded asset; if neither has one,
        // m_Atlas stays null.
        if (this.m_Atlas == null)
          this.m_Atlas = gameObject.GetComponentInChildren<UIAtlas>();
      }
      if (next_ == null)
        return;
      next_();
    }, false, true);
  }

  public override void Begin()
  {
    // Any wait indicator left running by the loading step is stopped when the page appears.
    WaitIcon.Stop();
    this.gameObject.SetActive(true);
    MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Confirmation);
    MenuStatusBar.GetInstance().SetHpExpBar_Return(() => MyPageTransControl.Instance.Back());
    // A tap on a party slot opens that card's status screen; an empty slot passes 0 where an
    // occupied one passes 3.
    Action<long> action = card_pos =>
    {
      UserDetailCardContainer userDeckCard = dataContainer.GetUserDeckCard(-1, (int) card_pos);
      int num = 3;
      if (userDeckCard == null)
        num = 0;
      MyPageTransControl.Instance.Trans("UnitStatusParam", new MyPageTransControl.UNIT_STATUS_INFO(num, card_pos, () => MyPageTransControl.Instance.Back(), userDeckCard, 0));
    };
    QuestPartyManager mParty = this.m_Party;
    // Deck index -1 matches the GetUserDeckCard(-1, ...) lookups and the QuestActiveDeckID used at
    // quest start.
    mParty.m_DeckIndex = -1;
    mParty.ViewAction = action;
    mParty.Initialize(QuestPartyManager.Mode.Round1);
    // Slot 0 supplies the leader skill. The support user's skill replaces the default notice text
    // only when is_friend equals 1.
    this.m_Clicks["SkillViewButton"].m_Action = () =>
    {
      CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
      UserDetailCardContainer userDeckCard = dataContainer.GetUserDeckCard(-1, 0);
      SupportUserListContainer supportUser = dataContainer.SupportUser;
      string title = string.Empty;
      string summary = "フレンド以外はパートナースキルが有効になりません。";
      if (supportUser.is_friend == 1)
      {
        title = supportUser.leader_skill_name;
        summary = supportUser.leader_skill_summary;
      }
      SkillInfoWindow.Open(userDeckCard.leader_skill_name, userDeckCard.leader_skill_summary, title, summary, true);
    };
    // The button image uses the event atlas, which Initialize must have loaded before Begin runs.
    this.m_Sprites["StartButtonImage"].atlas = this.m_Atlas;
    this.m_Clicks["StartButton"].m_Action = new Action(this.ClickQuestStart);
  }

  public override void End()
  {
    this.m_Atlas = null;
    this.gameObject.SetActive(false);
    // Once destroyed, the page must be instantiated again from its prefab before it can be shown.
    UnityEngine.Object.Destroy(this.gameObject);
  }

  public override bool Prev()
  {
    // A back press is refused while an alert or any popup is open, and returning false signals
    // that refusal.
    if (QuestMenu.GetInstance().IsOpenAlretMessageWindow() || PopupBase.PopupBaseTotal() > 0)
      return false;
    CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
    MyPageTransControl.Instance.Back();
    return true;
  }

  private void ClickQuestStart()
  {
    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
    // The handler is subscribed before the check is started, so the asynchronous result has a
    // listener.
    AndroidNativeUtility.OnPackageCheckResult += new Action<AN_PackageCheckResult>(this.OnPackageCheckResult);
    SA.Common.Pattern.Singleton<AndroidNativeUtility>.Instance.CheckIsPackageInstalled("com.Round1");
  }

  private void OnPackageCheckResult(AN_PackageCheckResult result)
  {
    // The handler unsubscribes first, so each subscription handles exactly one result.
    AndroidNativeUtility.OnPackageCheckResult -= new Action<AN_PackageCheckResult>(this.OnPackageCheckResult);
    if (result.IsSucceeded)
    {
      // When the package is found, the stored RegistUser preference decides whether to ask for
      // registration or to proceed; a missing key counts as 0.
      if (PlayerPrefs.GetInt("RegistUser", 0) == 0)
        new PopupMessage.Builder().setText("Round1アプリ内にて参加登録を行って下さい。").addButton(PopupButton.typeOk, x => x.close()).open();
      else
        this.Round1Check();
    }
    else
      new PopupMessage.Builder().setText("※Round1アプリがインストールされていません※\n\nRound1アプリのインストールと、\nRound1アプリ内にて参加登録を行って下さい。").addButton(PopupButton.typeOk, x =>
      {
        x.close();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.Round1");
      }).open();
  }

  /// <summary>
  /// This is the first stage of the check. Code 10 asks for confirmation, and choosing Yes moves on
  /// to Round1Start.
  /// </summary>
  private void Round1Check()
  {
    WaitIcon.Go(0.8f);
    int result = 0;
    string message = string.Empty;
    WaitIcon.Stop();
    switch (result)
    {
      case 0:
        break;
      case 10:
        new PopupMessage.Builder().setText(message).addButton(PopupButton.typeNo, null).addButton(PopupButton.typeYes, x =>
        {
          x.close();
          this.Round1Start();
        }).open();
        break;
      // Codes 11 and 90 offer a retry button, which runs this check again from the start.
      case 11:
      case 90:
        new PopupMessage.Builder().setText(message).addButton(PopupButton.typeCancel, null).addButton(PopupButton.typeRetry, x =>
        {
          x.close();
          this.Round1Check();
        }).open();
        break;
      // Code 99 shows a fixed error text, while other nonzero codes show the message string.
      case 99:
        new PopupMessage.Builder().setText("チェックエラーが発生しました。").addButton(PopupButton.typeClose, null).open();
        break;
      default:
        new PopupMessage.Builder().setText(message).addButton(PopupButton.typeClose, null).open();
        break;
    }
  }

  /// <summary>
  /// This is the second stage. Code 10 goes straight to QuestStart with no further prompt.
  /// </summary>
  private void Round1Start()
  {
    WaitIcon.Go(0.8f);
    int result = 0;
    string message = string.Empty;
    WaitIcon.Stop();
    switch (result)
    {
      case 0:
        break;
      case 10:
        this.QuestStart();
        break;
      case 11:
      case 90:
        new PopupMessage.Builder().setText(message).addButton(PopupButton.typeCancel, null).addButton(PopupButton.typeRetry, x =>
        {
          x.close();
          this.Round1Start();
        }).open();
        break;
      case 99:
        new PopupMessage.Builder().setText("チェックエラーが発生しました。").addButton(PopupButton.typeClose, null).open();
        break;
      default:
        new PopupMessage.Builder().setText(message).addButton(PopupButton.typeClose, null).open();
        break;
    }
  }

  /// <summary>
  /// The quest id, support user id and deck index are captured before the request, and the lambda
  /// closes over them.
  /// </summary>
  private void QuestStart()
  {
    int id = dataContainer.getCurrentEventQuestRank().id;
    dataContainer.QuestActiveDeckID = -1;
    long user_id = dataContainer.SupportUser.user_id;
    Action startQuest = null;
    startQuest = () =>
    {
      Debug.Log(string.Format("Start StoryQuest: quest_id ={0} deck_index ={1}", id, dataContainer.QuestActiveDeckID));
      WaitIcon.Go(0.8f);
      // The request is queued on the connection task manager, and the callback runs when the
      // server responds.
      dataContainer.Cm.setTask(dataContainer.Con.StartQuest(id, 0, user_id.ToString(), 0, getStartQuestResponse =>
      {
        WaitIcon.Stop();
        if (getStartQuestResponse.Rescode == 0)
        {
          // The first quest, clan equip and user base entries are taken as the active ones.
          dataContainer.QuestInfo = getStartQuestResponse.Quest[0];
          dataContainer.MapXml = getStartQuestResponse.MapXml;
          dataContainer.FormationXml = getStartQuestResponse.FormationXml;
          dataContainer.QuestCardList = getStartQuestResponse.QuestCardList.ToArray();
          dataContainer.QuestDeckList = getStartQuestResponse.QuestDeckList.ToArray();
          dataContainer.ClanEquipBattle = getStartQuestResponse.ClanEquipList[0];
          dataContainer.QuestEnemyList = getStartQuestResponse.QuestEnemyList.ToArray();
          dataContainer.QuestBossList = getStartQuestResponse.QuestBossList.ToArray();
          dataContainer.GetExp = getStartQuestResponse.GetExp;
          dataContainer.GetMoney = getStartQuestResponse.GetMoney;
          dataContainer.GetAp = getStartQuestResponse.GetAp;
          dataContainer.GetJuel = getStartQuestResponse.GetJuel;
          dataContainer.GetOrb = getStartQuestResponse.GetOrb;
          dataContainer.GetTicket = getStartQuestResponse.GetTicket;
          dataContainer.QuestItemList = getStartQuestResponse.QuestItemList.ToArray();
          dataContainer.QuestBadgeList = getStartQuestResponse.QuestBadgeList.ToArray();
          dataContainer.QuestGetCardList = getStartQuestResponse.QuestGetCardList.ToArray();
          dataContainer.CollaborationType = getStartQuestResponse.CollaborationType;
          dataContainer.NewStoryQuestDrop = null;
          Debug.Log("Recv Deck ID = " + dataContainer.QuestActiveDeckID);
          dataContainer.SetUserBase(getStartQuestResponse.UserBase[0]);
          dataContainer.SupportUserList = null;
          QuestDataContainer questDataContainer = dataContainer.getCurrentEventQuestData();
          MyPageData.m_LastPage = MyPageData.LastPage.Round1Quest;
          // The flag decides between the story scene and the battle loader. It starts true and
          // stays true when no quest data exists or no disp_clear entry is set.
          bool flag = true;
          if (questDataContainer != null)
            flag = Array.TrueForAll<bool>(questDataContainer.disp_clear, x => !x);
          if (flag)
          {
            string novelPrev = dataContainer.QuestInfo.novel_prev;
            // With novel_prev equal to "0.0" there is no opening story, so the battle loads
            // directly. For example, with novel_prev "0.0" and novel_after "1.0", StoryEndFlag is
            // set and the BattleLoad scene is chosen.
            if (novelPrev.CompareTo("0.0") == 0)
            {
              if (dataContainer.QuestInfo.novel_after.CompareTo("0.0") != 0)
                BattleData.StoryEndFlag = true;
              flag = false;
            }
          }
          // StorySkip is -1 for the battle path and 0 when the story scene plays.
          dataContainer.StorySkip = -1;
          if (flag)
          {
            dataContainer.StorySkip = 0;
            MainMenu.GetInstance().ChangeSceneFade("Story");
          }
          else
            MainMenu.GetInstance().ChangeSceneFade("BattleLoad");
        }
        else
        {
          string text = "エラーが発生しました。";
          Action<PopupMessage> action1 = null;
          // Codes 6, 8 and 9 only change the message. Codes 11 and 12 also attach an OK action
          // that opens the matching menu.
          if (getStartQuestResponse.Rescode == 6)
            text = "クエストの期限が切れています。";
          else if (getStartQuestResponse.Rescode == 8)
            text = "敵のデータの取得に失敗しました。";
          else if (getStartQuestResponse.Rescode == 9)
            text = "ボスのデータの取得に失敗しました。";
          else if (getStartQuestResponse.Rescode == 11)
          {
            // The limit in the message comes from the user's badge_count_max.
            text = "アーティファクトの所持数が、\n上限を超えているため、\n売却して" + dataContainer.UserBase.badge_count_max.ToString() + "個以下にして下さい。";
            action1 = x =>
            {
              MyPageTransControl.Instance.Trans("ArtifactMenu");
              x.close();
            };
          }
          else if (getStartQuestResponse.Rescode == 12)
          {
            text = "プレゼントボックスが" + 200.ToString() + "件を超えています。\nプレゼントを受け取ってください。";
            action1 = x =>
            {
              MyPageTransControl.Instance.Trans("PresentMenu");
              x.close();
            };
          }
          new PopupMessage.Builder().setText(text).addButton(PopupButton.typeOk, action1).open();
        }
        // finish runs after both the success branch and the error branch, so the task manager is
        // released either way.
        dataContainer.Cm.finish();
      }, PopupError.GetHandler(), () => {}, new Action<float>(WaitIcon.Progress)));
    };
    // The lambda is declared first and then invoked once, right away.
    startQuest();
  }
}
