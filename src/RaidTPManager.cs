/*
 * Unity component that shows raid TP as a row of sprites plus a countdown to the next point. Set
 * paints the sprites from the shared dataContainer TP values and marks the component ready. Only
 * after that does Update, each frame, measure time to the next recovery against server time, add a
 * point locally when one comes due, and repaint. A tap on the TP button can spend a jewel through
 * the static TPRecover, which asks for confirmation, calls RestTp, stores the returned TP and
 * jewel counts and refreshes any open raid screens.
 */
using LitJson.CalreTo;
using System;
using System.Linq;
using UnityEngine;

public class RaidTPManager : MonoBehaviour
{
    /// <summary>
    /// One sprite per TP slot, filled left to right by Set.
    /// </summary>
    [SerializeField]
    private UISprite[] MyTPSprite;
    /// <summary>
    /// Shown only while a recovery is pending and TP is under the cap of 8.
    /// </summary>
    [SerializeField]
    private GameObject MyTPTimerObject;
    [SerializeField]
    private UILabel MyTPTimerLabel;

    #region variable

    /// <summary>
    /// Update does nothing until Set has run once.
    /// </summary>
    private bool MyInited = false;
    /// <summary>
    /// Time left until the next single point, shown in the timer label.
    /// </summary>
    private TimeSpan MyRecoveryTime = new TimeSpan(0);
    /// <summary>
    /// How many points short of the cap of 8 the player is.
    /// </summary>
    private int MySurplus = 0;

    #endregion

    #region callback action

    /// <summary>
    /// Only the "TPButton" code is handled; any other code is ignored.
    /// </summary>
    public void PressCall_Click(string code)
    {
        switch (code)
        {
            case "TPButton":
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                // Recovery is offered only while jewel TP is under 10; otherwise the tap just
                // plays the sound.
                if (dataContainer.CommonRaidInfo.tp.juel_tp < 10)
                {
                    TPRecover("ジュエル1個を消費して\nTPを回復(10ポイント)しますか？\n(ジュエルで回復したポイントは1TPで3倍攻撃ができます)"
                        , () => { this.Set(); });
                }
                break;
        }
    }

    #endregion

    #region static method

    /// <summary>
    /// Static so other screens can trigger the same jewel recovery; success runs after the shared
    /// data is updated, so a callback like Set reads the new values.
    /// </summary>
    public static void TPRecover(string message, Action success = null)
    {
        // Checks for 1 jewel; if it returns false, no confirmation popup opens.
        bool flag = Global.JuelCheck(1, "回復に必要なジュエルが不足しています。\nジュエルを購入しますか？", () =>
        {
            MyPageTransControl.Instance.Back();
        });
        if (flag)
        {
            // Declared as null before assignment so the lambda can call itself from the error
            // handler.
            Action<PopupMessage> rest = null;
            rest = (x) =>
            {
                x.close();
                LoadingIcon.Instance.ON();
                // The RestTp request is registered with setTask, and finish is called first when
                // its response arrives.
                dataContainer.Cm.setTask(dataContainer.Con.RestTp((res) =>
                {
                    dataContainer.Cm.finish();

                    // ボス戦画面の特別状態を解除
                    if (RaidVersus.hasInstance)
                    {
                        RaidVersus.GetInstance().CancelGetRaidTop();
                    }

                    // TP情報更新
                    dataContainer.CommonRaidInfo = res.RaidInfo.First();

                    // ジュエル情報更新
                    dataContainer.UserBase.juel = res.Juel;

                    // 情報更新
                    if (RaidVersus.hasInstance)
                    {
                        RaidVersus.GetInstance().Renew();
                    }
                    if (QuestMenuConfirmation.hasInstance)
                    {
                        QuestMenuConfirmation.GetInstance().SetQuestButtonRaid();
                    }

                    if (success != null)
                    {
                        success();
                    }

                    LoadingIcon.Instance.OFF();

                }, PopupError.GetHandler(() =>
                {
                    // The error handler's callback reruns the whole request with the same popup,
                    // giving a retry.
                    rest(x);
                })));
            };
            string text = message;

            // Only Yes is wired to the request; No just closes.
            new PopupMessage.Builder().
                setTitle("確認").
                setText(text).
                addButton(PopupButton.typeNo).
                addButton(PopupButton.typeYes, rest).
                open();
        }
    }

    #endregion

    #region private method

    /// <summary>
    /// Sum of the floors of normal and jewel TP, with only the normal part clamped at 0: tp 3.7 and
    /// juel_tp 2.2 give 5, while tp -0.5 floors to -1 and counts as 0.
    /// </summary>
    private int hasTP()
    {
        if (dataContainer.CommonRaidInfo == null)
        {
            return 0;
        }

        var numTp = (int)Math.Floor(dataContainer.CommonRaidInfo.tp.tp);
        if (numTp < 0)
        {
            numTp = 0;
        }

        return numTp + (int)Math.Floor(dataContainer.CommonRaidInfo.tp.juel_tp);
    }

    #endregion

    #region system method

    private void Update()
    {
        if (MyInited == false)
        {
            return;
        }

        if (dataContainer.CommonRaidInfo == null)
        {
            return;
        }

        // A zero recovery_time_ut means nothing is scheduled, so the timer is hidden.
        if (dataContainer.CommonRaidInfo.tp.recovery_time_ut != 0)
        {
            MySurplus = 8 - hasTP();
            if (MySurplus > 0)
            {
                // 現在時刻との差分を取る
                TimeSpan span = Global.STime2CTime(dataContainer.CommonRaidInfo.tp.recovery_time_ut).Subtract(Global.ServerTime());

                if (span.Ticks > 0)
                {
                    // 1TP回復に必要な時間
                    long oneRecoverTime = dataContainer.CommonRaidInfo.tp.recovery_time_one * 10000000L;

                    // 次のTP回復までの時間
                    MyRecoveryTime = new TimeSpan(span.Ticks % oneRecoverTime);

                    // 何ポイント回復するか
                    int numPoint = (int)(span.Ticks / oneRecoverTime);

                    // If fewer points remain to recover than the gap to the cap, one has come due:
                    // gap 4 and numPoint 2 adds a point, after which the gap is 3 and the test
                    // fails.
                    if (numPoint + 1 < MySurplus)
                    {
                        MySurplus = numPoint;
                        dataContainer.CommonRaidInfo.tp.tp = dataContainer.CommonRaidInfo.tp.tp + 1;
                        this.Set();
                    }
                }
                else
                {
                    MySurplus = 0;
                    // Once the recovery time has passed, normal TP is set so the total reaches 8;
                    // juel_tp 3 gives tp 5.
                    dataContainer.CommonRaidInfo.tp.tp = 8 - ((dataContainer.CommonRaidInfo.tp.juel_tp > 8) ? 8 : dataContainer.CommonRaidInfo.tp.juel_tp);
                    this.Set();
                }
            }
            else
            {
                MyRecoveryTime = new TimeSpan(0);
            }

            if (MyRecoveryTime.Ticks > 0 && this.hasTP() < 8)
            {
                Global.SetActiveCompletion(MyTPTimerObject, true);

                // Under a minute, only seconds are shown; otherwise seconds are padded, so 1 min 5
                // s reads 1分05秒.
                if (MyRecoveryTime.Minutes == 0)
                {
                    MyTPTimerLabel.text = String.Format("あと{0}秒でTP1個回復", MyRecoveryTime.Seconds);
                    MyTPTimerLabel.SetDirty();
                }
                else
                {
                    MyTPTimerLabel.text = String.Format("あと{0}分{1:00}秒でTP1個回復", MyRecoveryTime.Minutes, MyRecoveryTime.Seconds);
                    MyTPTimerLabel.SetDirty();
                }
            }
            else
            {
                Global.SetActiveCompletion(MyTPTimerObject, false);
                MyTPTimerLabel.text = string.Empty;
                MyTPTimerLabel.SetDirty();
            }
        }
        else
        {
            Global.SetActiveCompletion(MyTPTimerObject, false);
            MyTPTimerLabel.text = string.Empty;
            MyTPTimerLabel.SetDirty();
        }
    }

    #endregion

    #region public method

    /// <summary>
    /// Jewel points are painted first with the rainbow sprite, then normal points, then empty
    /// slots: 2 jewel and 3 normal across 8 sprites give 2 rainbow, 3 on and 3 off. Points beyond
    /// the sprite count are not shown.
    /// </summary>
    public void Set()
    {
        int numJuel = (int)Math.Floor(dataContainer.CommonRaidInfo.tp.juel_tp);
        int numTp = (int)Math.Floor(dataContainer.CommonRaidInfo.tp.tp);

        foreach (var tpSprite in MyTPSprite)
        {
            Global.SetActiveCompletion(tpSprite.gameObject, true);

            if (numJuel > 0)
            {
                tpSprite.spriteName = "tx_e_tp_on_rainbow";
                --numJuel;
            }
            else if (numTp > 0)
            {
                tpSprite.spriteName = "tx_e_tp_on";
                --numTp;
            }
            else
            {
                tpSprite.spriteName = "tx_e_tp_off";
            }
        }

        // Hides the timer; Update shows it again on a later frame if a recovery is pending.
        Global.SetActiveCompletion(MyTPTimerObject, false);
        MyTPTimerLabel.text = string.Empty;

        MyInited = true;
    }

    #endregion
}
