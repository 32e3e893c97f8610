/*
 * Fills one trophy list row from a UserTrophyContainer: title, reward text, current and target
 * numbers, and a frame sprite chosen by record type. Set then picks one of two layouts:
 * monthly-reward rows (monthly_id >= 0) show a purchase or remaining-days state, and other rows
 * show a progress gauge and a completion mark. Only bought or completed rows get objName and
 * receiver wired into MyOnEventSendMessage; the rest have button scaling turned off. A separate
 * band shows the limited period when both dates are non-negative.
 */
using UnityEngine;

using CalreTo.LordeNo;
using LitJson.CalreTo;
using System;

/// <summary>
/// TrophyNode.
/// </summary>
public class TrophyNode : MonoBehaviour
{
    [SerializeField]
    UILabel MyTitleLabel;

    [SerializeField]
    UILabel MyInfoLabel;

    [SerializeField]
    UISprite MyFrameSprite;

    [SerializeField]
    OnEventSendMessage MyOnEventSendMessage;

    // アイテム画像
    [SerializeField]
    PresentItemFrameBase_v2 MyPresentItem;

    // ノーマルレコードデータ
    [SerializeField]
    GameObject MyTotalObject;
    [SerializeField]
    AtlasNumber MyNowAtlasNumber;
    [SerializeField]
    AtlasNumber MyMaxAtlasNumber;   
    [SerializeField]
    UISlider MyGaugeSlider;   
    [SerializeField]
    UISprite MyCompleteSprite;
    [SerializeField]
    GameObject MyVelueObject;

    // 期間限定月額報酬
    [SerializeField]
    GameObject MyMonthlyObject;
    [SerializeField]
    UILabel MyMonthlyLimitLabel;
    [SerializeField]
    UILabel MyMonthlyInfoLabel;
    [SerializeField]
    GameObject MyMonthlyBuyObject;
    [SerializeField]
    GameObject MyMonthlyBuyedObject;

    // 期間限定レコードのデータ
    [SerializeField]
    GameObject MyLimitObject;
    [SerializeField]
    UILabel MyLimitLimitLabel;

    // 表示中のトロフィー
    UserTrophyContainer MyUserTrophyContainer;
    
    /// <summary>
    /// ボタン
    /// </summary>
    /// <param name="code"></param>
    public void PressCall_Click(string code)
    {
        // Only "MonthlyBuyButton" is handled; any other code does nothing.
        switch (code)
        {
            case "MonthlyBuyButton":
                // SE再生
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                // Moves to the "ShopMenu" page with no extra argument.
                MyPageTransControl.Instance.Trans("ShopMenu", null);
                break;

        }
    }




    /// <summary>
    /// トロフィーの初期設定
    /// </summary>
    /// <param name="trophy"></param>
    public void Set(UserTrophyContainer trophy, GameObject receiver, string objName)
    {
        // Later steps read fields through this stored reference, which is the same object as
        // trophy.
        MyUserTrophyContainer = trophy;
        MyTitleLabel.text = trophy.name;
        MyNowAtlasNumber.m_Value = trophy.value;
        MyMaxAtlasNumber.m_Value = trophy.norm;

        // アイテム画像
        MyPresentItem.Set(trophy);
        
        // Example: reward_name "Coin" and amount 5 give "報酬：Coinx5".
        MyInfoLabel.text = "報酬：" + trophy.reward_name + "x" + trophy.amount;


        // 進捗解析
        int viewValue = trophy.value;
        // Clamps shown progress to the target, e.g. value 12 and norm 10 give 10, so the gauge
        // stays at or below 1 and the completion check still holds.
        if (viewValue > trophy.norm)
        {
            viewValue = trophy.norm;
        }
        // Types 0 to 3 map to frames 1 to 4; any other value leaves the sprite as it was.
        switch (MyUserTrophyContainer.record_type)
        {
            case 0:
                MyFrameSprite.spriteName = "tx_c_m_sendframe1";
                break;
            case 1:
                MyFrameSprite.spriteName = "tx_c_m_sendframe2";
                break;
            case 2:
                MyFrameSprite.spriteName = "tx_c_m_sendframe3";
                break;
            case 3:
                MyFrameSprite.spriteName = "tx_c_m_sendframe4";
                break;
        }

        // 月額報酬
        if (MyUserTrophyContainer.monthly_id >= 0)
        {
            // オブジェクトの調整
            MyTotalObject.SetActive(false);
            // Monthly rows hide MyTotalObject, so the gauge and completion sprite are not updated
            // in this branch.
            MyMonthlyObject.SetActive(true);


            // すでに購入済みの場合
            if (MyUserTrophyContainer.monthly_limit_date >= 0)
            {
                // 月額報酬オブジェクトの調整
                MyMonthlyBuyObject.SetActive(false);
                // A non-negative monthly_limit_date marks a bought plan, e.g. 7 shows "有効期間：残り7日".
                MyMonthlyBuyedObject.SetActive(true);

                MyMonthlyLimitLabel.text = string.Format("有効期間：残り{0}日", MyUserTrophyContainer.monthly_limit_date);
                // Renames the sender object to objName and points it at receiver so the row's
                // click reaches the caller.
                MyOnEventSendMessage.gameObject.name = objName;
                MyOnEventSendMessage.hasReceiver = receiver;


            }
            else //購入可の場合
            {
                // 月額報酬オブジェクトの調整
                MyMonthlyBuyObject.SetActive(true);
                MyMonthlyInfoLabel.text = MyUserTrophyContainer.description;
                MyMonthlyBuyedObject.SetActive(false);

                // An unbought plan is not wired to the receiver and its press scaling is turned
                // off; this needs a UIButtonScale on the object.
                MyOnEventSendMessage.gameObject.GetComponent<UIButtonScale>().enabled = false;
            }
        }
        else
        {
            // オブジェクトの調整
            MyMonthlyObject.SetActive(false);

            // 進捗バーの調整
            if (viewValue == 0)
            {
                // 0の時は非表示。
                MyGaugeSlider.gameObject.SetActive(false);
            }
            else
            {
                // そうでないなら表示
                MyGaugeSlider.gameObject.SetActive(true);
                // The float cast avoids integer division, e.g. 3 of 10 gives 0.3; a zero norm
                // never gets here with a non-negative value, since clamping makes viewValue 0.
                float val = viewValue / (float)trophy.norm;
                MyGaugeSlider.value = val;
            }



            // 完了しているかどうかをチェックして、完了している場合はボタンを
            // 有効化して、報酬受け取りへ
            if (trophy.is_get_reward == 1 || viewValue >= trophy.norm)
            {
                // A row counts as complete once the reward was taken or progress reached the
                // target.
                MyVelueObject.SetActive(false);
                MyCompleteSprite.gameObject.SetActive(true);

                MyOnEventSendMessage.gameObject.name = objName;
                MyOnEventSendMessage.hasReceiver = receiver;
            }
            else
            {
                MyVelueObject.SetActive(true);
                MyCompleteSprite.gameObject.SetActive(false);

                // In-progress rows stay unwired, so clicking them sends nothing.
                MyOnEventSendMessage.gameObject.GetComponent<UIButtonScale>().enabled = false;
            }
        }

        // 限定レコードの場合
        if (MyUserTrophyContainer.start_date >= 0 && MyUserTrophyContainer.end_date >= 0)
        {
            // Both dates non-negative mark a limited-time record; a negative date means no period.
            MyLimitObject.SetActive(true);

            // Both server times are converted to DateTime before being formatted.
            DateTime st = Global.STime2CTime(MyUserTrophyContainer.start_date);
            DateTime et = Global.STime2CTime(MyUserTrophyContainer.end_date);

            // Example: a start on 3/1 and an end on 3/31 at 23:05 give "3/1(曜)～3/31(曜)23:05まで",
            // with hour and minute padded to two digits.
            MyLimitLimitLabel.text = string.Format("{0}/{1}({2})～{3}/{4}({5}){6:00}:{7:00}まで"
                                , st.Month, st.Day, Global.GetDayOfWeekJP(st)
                                , et.Month, et.Day, Global.GetDayOfWeekJP(et), et.Hour, et.Minute);
        }
        else
        {
            // Hidden when either date is negative.
            MyLimitObject.SetActive(false);
        }

    }
}
