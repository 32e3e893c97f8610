/*
 * Drives a header bar that shows the player's summon points and when they expire. Awake wires the
 * trade button to open the point trade menu. SetViewType, SetReturn, SetShop and SetPointOnly
 * choose the layout and which side button shows. Each frame, Update reads the points and expiry
 * time and, through ChangeLimitFrame, picks one of three expiry displays: none once expired, an
 * end date when 14 or more days remain, or a countdown otherwise. SetEnableUpdate can freeze that
 * refresh.
 */
using System;
using UnityEngine;

public class PointTradeBar : MonoBehaviour
{
    /// <summary>
    /// One row per view type, holding x and y for limitObject; SetViewType uses the row count to
    /// reject types.
    /// </summary>
    private readonly float[,] limitObjectPosition = new float[,] { { 197f, 267f }, { 210f, 267f } };
    /// <summary>
    /// The same layout for pointLabel: x and y per view type.
    /// </summary>
    private readonly float[,] pointLabelPosition = new float[,] { { -17.8f, 0f }, { 0f, 0f } };
    [SerializeField]
    private OnClickCallAction tradeButton;
    [SerializeField]
    private GameObject limitObject;
    [SerializeField]
    private GameObject pointLabel;
    [SerializeField]
    private OnClickCallAction returnButton;
    [SerializeField]
    private OnClickCallAction shopButton;
    [SerializeField]
    private UISprite pointFrameSprite;
    [SerializeField]
    private GameObject saleIconParent;
    [SerializeField]
    private UILabel summonPoint;
    [SerializeField]
    private UILabel timeLimit;
    [SerializeField]
    private GameObject timeLimitFrame;
    [SerializeField]
    private GameObject timeLimitFrame14;
    /// <summary>
    /// Last type passed to ChangeLimitFrame; -1 before any has been chosen.
    /// </summary>
    private int frameType = -1;
    private bool enableUpdate = true;
    /// <summary>
    /// When false, ChangeLimitFrame type 1 hides the end date and its frame.
    /// </summary>
    private bool isPointTrade;

    private void Awake()
    {
        this.tradeButton.gameObject.SetActive(true);
        // The transition hands MyPageTransControl.Instance.Back to the trade menu's return info.
        System.Action action = delegate {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            MyPageTransControl.Instance.Trans("PointTradeMenu", new MyPageTransControl.RETURN_INFO(new System.Action(MyPageTransControl.Instance.Back)));
        };
        this.tradeButton.m_Action = action;
    }

    /// <summary>
    /// Type 0 hides the label and both frames. Type 1 shows the label with the normal frame only
    /// for point trade. Type 2 shows the label with the 14-day frame. Any other value changes
    /// nothing on screen but is still stored.
    /// </summary>
    private void ChangeLimitFrame(int type)
    {
        switch (type)
        {
            case 0:
                this.timeLimit.gameObject.SetActive(false);
                this.timeLimitFrame.SetActive(false);
                this.timeLimitFrame14.SetActive(false);
                break;

            case 1:
                if (this.isPointTrade)
                {
                    this.timeLimit.gameObject.SetActive(true);
                    this.timeLimitFrame.SetActive(true);
                }
                else
                {
                    this.timeLimit.gameObject.SetActive(false);
                    this.timeLimitFrame.SetActive(false);
                }
                this.timeLimitFrame14.SetActive(false);
                break;

            case 2:
                this.timeLimit.gameObject.SetActive(true);
                this.timeLimitFrame.SetActive(false);
                this.timeLimitFrame14.SetActive(true);
                break;
        }
        this.frameType = type;
    }

    public Transform GetShopButtonTransform()
    {
        return this.saleIconParent.transform;
    }

    public void SetEnableUpdate(bool enable)
    {
        this.enableUpdate = enable;
    }

    public void SetIsPointTrade(bool enable)
    {
        this.isPointTrade = enable;
        this.frameType = 0;
    }

    /// <summary>
    /// Shows the return button and hides the shop button. The wrapped action plays the cancel sound
    /// first, so with a null act the button only plays the sound.
    /// </summary>
    public void SetReturn(System.Action act)
    {
        this.returnButton.gameObject.SetActive(true);
        this.shopButton.gameObject.SetActive(false);
        System.Action action = delegate {
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            if (act != null)
            {
                act();
            }
        };
        this.returnButton.m_Action = action;
    }

    /// <summary>
    /// Mirrors SetReturn for the shop button, using the tap sound.
    /// </summary>
    public void SetShop(System.Action act)
    {
        this.returnButton.gameObject.SetActive(false);
        this.shopButton.gameObject.SetActive(true);
        System.Action action = delegate {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            if (act != null)
            {
                act();
            }
        };
        this.shopButton.m_Action = action;
    }

    /// <summary>
    /// Hides both side buttons, leaving only the point display.
    /// </summary>
    public void SetPointOnly()
    {
        this.returnButton.gameObject.SetActive(false);
        this.shopButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only view types 0 and 1 have rows, so 2 or more is ignored. Type 0 shows the trade button
    /// with header3, and type 1 hides it and uses header2.
    /// </summary>
    public void SetViewType(int type)
    {
        if (type < this.limitObjectPosition.GetLength(0))
        {
            if (type == 0)
            {
                this.tradeButton.gameObject.SetActive(true);
                this.pointFrameSprite.spriteName = "tx_c_header3";
            }
            else
            {
                this.tradeButton.gameObject.SetActive(false);
                this.pointFrameSprite.spriteName = "tx_c_header2";
            }
            this.limitObject.transform.localPosition = new Vector3(this.limitObjectPosition[type, 0], this.limitObjectPosition[type, 1], 0f);
            this.pointLabel.transform.localPosition = new Vector3(this.pointLabelPosition[type, 0], this.pointLabelPosition[type, 1], 0f);
        }
    }

    /// <summary>
    /// Skipped while UserBase is null or refresh is disabled, leaving the labels as they were.
    /// </summary>
    private void Update()
    {
        if (dataContainer.UserBase != null && this.enableUpdate)
        {
            DateTime time = Global.STime2CTime(dataContainer.SummonPointTimeLimit);
            // Once server time passes the converted limit, the points read 0 whatever gacha_point
            // holds, and the expiry label is blanked.
            if (Global.ServerTime().CompareTo(time) > 0)
            {
                this.ChangeLimitFrame(0);
                this.timeLimit.text = string.Empty;
                this.summonPoint.text = "0";
            }
            else
            {
                this.summonPoint.text = dataContainer.UserBase.gacha_point.ToString();
                TimeSpan span = time - Global.ServerTime();
                // Example: 20 days left shows the end date in frame 1, while 13 days 23 hours
                // shows a countdown in frame 2.
                if (span.Days >= 14)
                {
                    this.ChangeLimitFrame(1);
                    this.timeLimit.text = string.Format("{0}/{1}/{2} {3}:{4}まで有効", new object[] { time.Year, time.Month, time.Day, time.Hour, time.Minute });
                }
                else
                {
                    this.ChangeLimitFrame(2);
                    // Only the largest nonzero unit is shown: 3 days 5 hours reads as 3 days, and
                    // 0 days 5 hours as 5 hours. Under an hour it shows minutes, which reads 0 in
                    // the last minute.
                    if (span.Days > 0)
                    {
                        this.timeLimit.text = $"あと{span.Days}日でポイント失効";
                    }
                    else if (span.Hours > 0)
                    {
                        this.timeLimit.text = $"あと{span.Hours}時間でポイント失効";
                    }
                    else
                    {
                        this.timeLimit.text = $"あと{span.Minutes}分でポイント失効";
                    }
                }
            }
        }
    }
}
