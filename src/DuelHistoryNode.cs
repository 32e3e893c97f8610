/*
 * Fills one row of a duel history list from either a normal or an event history entry, and handles
 * the row's button presses. Each Set overload fills only its own container field, and
 * PressCall_Click later reads the normal container, the stored atlas and the action, so Set must
 * run before any click. Event rows always hide the rank change and disable the collider on the
 * face icon's parent.
 */
using LitJson.CalreTo;
using System;
using UnityEngine;

public class DuelHistoryNode : MonoBehaviour
{
  [SerializeField]
  private UISprite MyFrame;
  [SerializeField]
  private UISprite MyResult;
  [SerializeField]
  private UILabel MyRankChangeLabel;
  [SerializeField]
  private Transform MyArrowAnimParent;
  [SerializeField]
  private FaceIconBase_v2 MyFaceIcon;
  [SerializeField]
  private UILabel MyNameLabel;
  [SerializeField]
  private UILabel MyPowerLabel;
  [SerializeField]
  private UILabel MyTimeLabel;
  [SerializeField]
  private UISprite MyStatus;
  /// <summary>
  /// Only the container that matches the Set overload last called is assigned; the other keeps its
  /// earlier value.
  /// </summary>
  private DuelHistoryContainer MyDuelHistoryContainer;
  private EventDuelHistoryContainer MyEventDuelHistoryContainer;
  private UIAtlas MyAtlas;
  /// <summary>
  /// Callback from Set. The deck button calls it instead of opening the status window while an
  /// event is active.
  /// </summary>
  private Action MyAction;

  /// <summary>
  /// Dispatches on the button code string; any other code does nothing.
  /// </summary>
  public void PressCall_Click(string code)
  {
    switch (code)
    {
      case "EnemyProfile":
                CommonAudio.PlaySE(CommonAudio.SE.MAIN_MENU_TAP);
        MyPageTransControl.Instance.Trans("OtherProfileMenuID", MyDuelHistoryContainer.enemy_user.user_id);
        break;
      case "DeckConfirmationButton":
                CommonAudio.PlaySE(CommonAudio.SE.MAIN_MENU_TAP);
        // While an event is active, the deck button only runs the stored action, skipping it if
        // null.
        if (dataContainer.DuelEvent.is_event)
        {
          MyAction?.Invoke();
          break;
        }
        // Otherwise the window shows the normal entry's enemy, with the atlas given to Set and the
        // defence flag.
        DuelEventStatusInfoWindow.Open(new BaseOpponentStatusWindow.BaseEnemyStatus(MyDuelHistoryContainer.enemy_user), MyAtlas, MyDuelHistoryContainer.is_defence);
        break;
    }
  }

  public void Set(DuelHistoryContainer container, UIAtlas atlas, Action action = null)
  {
    MyDuelHistoryContainer = container;
    MyAtlas = atlas;
    // is_defence 0 selects the attack frame and icon; any other value selects defence.
    if (MyDuelHistoryContainer.is_defence == 0)
    {
      MyFrame.spriteName = "tx_d_history_frm_attack";
      MyStatus.spriteName = "tx_d_icon_attack";
    }
    else
    {
      MyFrame.spriteName = "tx_d_history_frm_defense";
      MyStatus.spriteName = "tx_d_icon_defense";
    }
    // Any is_win of 1 or more counts as a win.
    if (MyDuelHistoryContainer.is_win >= 1)
      MyResult.spriteName = "tx_d_icon_win";
    else
      MyResult.spriteName = "tx_d_icon_lose";
    // A rank_up of 0 hides both the label and the arrow. Otherwise the sign follows the result:
    // rank_up 3 reads +3位 on a win and -3位 on a loss.
    if (MyDuelHistoryContainer.rank_up == 0)
    {
      MyRankChangeLabel.gameObject.SetActive(false);
      MyArrowAnimParent.gameObject.SetActive(false);
    }
    else
    {
      MyRankChangeLabel.gameObject.SetActive(true);
      MyArrowAnimParent.gameObject.SetActive(true);
      if (MyDuelHistoryContainer.is_win >= 1)
      {
        MyRankChangeLabel.text = string.Format("+{0}位", MyDuelHistoryContainer.rank_up);
        // The arrow effect is loaded from Resources and placed at the origin of MyArrowAnimParent.
        GameObject local = UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>("OnRom/Effect/Guild/GvG_battle/Guild_StatesUp_icon"));
        local.transform.parent = MyArrowAnimParent;
        local.transform.localPosition = Vector3.zero;
      }
      else
      {
        MyRankChangeLabel.text = string.Format("-{0}位", MyDuelHistoryContainer.rank_up);
        GameObject local = UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>("OnRom/Effect/Guild/GvG_battle/Guild_StatesDown_icon"));
        local.transform.parent = MyArrowAnimParent;
        local.transform.localPosition = Vector3.zero;
      }
    }
    MyFaceIcon.Set(MyDuelHistoryContainer.enemy_user);
    MyNameLabel.text = MyDuelHistoryContainer.enemy_user.name;
    MyPowerLabel.text = string.Format("{0}", MyDuelHistoryContainer.enemy_user.deck_total_status);
    // dueled_time is parsed as a whole number and multiplied by 1000 before formatting, so "120"
    // becomes 120000. Text that is not a number makes long.Parse throw.
    MyTimeLabel.text = SummonUtil.GetLastTime(long.Parse(MyDuelHistoryContainer.dueled_time) * 1000L);
    MyAction = action;
  }

  public void Set(EventDuelHistoryContainer container, UIAtlas atlas, Action action = null)
  {
    MyEventDuelHistoryContainer = container;
    MyAtlas = atlas;
    // The win icon depends on the side. As attacker, is_win 1 or more shows a win. As defender,
    // only is_win 0 shows a win, so is_win 1 on defence shows a loss.
    if (MyEventDuelHistoryContainer.is_defence == 0)
    {
      MyFrame.spriteName = "tx_d_history_frm_attack";
      MyStatus.spriteName = "tx_d_icon_attack";
      MyResult.spriteName = MyEventDuelHistoryContainer.is_win >= 1 ? "tx_d_icon_win" : "tx_d_icon_lose";
    }
    else
    {
      MyFrame.spriteName = "tx_d_history_frm_defense";
      MyStatus.spriteName = "tx_d_icon_defense";
      MyResult.spriteName = MyEventDuelHistoryContainer.is_win == 0 ? "tx_d_icon_win" : "tx_d_icon_lose";
    }
    MyRankChangeLabel.gameObject.SetActive(false);
    MyArrowAnimParent.gameObject.SetActive(false);
    MyFaceIcon.Set(MyEventDuelHistoryContainer.enemy_user);
    MyNameLabel.text = MyEventDuelHistoryContainer.enemy_user.name;
    // Shows target_user_bp, not the enemy's deck_total_status as normal rows do.
    MyPowerLabel.text = string.Format("{0}", MyEventDuelHistoryContainer.target_user_bp);
    MyTimeLabel.text = SummonUtil.GetLastTime(long.Parse(MyEventDuelHistoryContainer.dueled_time) * 1000L);
    // Throws if the face icon's parent has no BoxCollider.
    MyFaceIcon.transform.parent.GetComponent<BoxCollider>().enabled = false;
    MyAction = action;
  }
}
