/*
 * Drives the raid event page. It fetches the page data from the server and a JSON config, loads
 * three asset bundles named by that config, and then fills panels for the player's own boss, other
 * players' bosses, TP, rankings, kill count and next reward. Initialize starts the server request
 * and the config request, and IsInitializeEnd waits for both to answer. Begin then runs _Loading,
 * which waits for the bundles, calls Renew, handles the result of a raid quest just returned from,
 * and starts a ten-second refresh loop. Update counts down every timer label that Renew
 * registered, and End cancels the pending request and destroys the page.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using LitJson.CalreTo;
using CalreTo.LordeNo;
using Ionic.Zip;
using System.Xml.Serialization;

/// <summary>
/// Its state lives in instance fields that GetRaidTop overwrites on each successful response and
/// that Renew reads to redraw the page.
/// </summary>
public class RaidVersus : MenuBaseSingleton<RaidVersus>
{
    /// <summary>
    /// INIT keeps Update idle until _Loading has drawn the page once; WAIT turns on the per-frame
    /// countdown of timer labels.
    /// </summary>
    private enum STATE
    {
        INIT = 0,
        WAIT,
    }

    private const float NODE_HEIGHT = 96;

    /// <summary>
    /// When false, Initialize disables the black backing sprite.
    /// </summary>
    public bool MyBlack = true;

    public MenuFrame.TitlePlateType m_PrevTitle;

    /// <summary>
    /// Called when ReturnButton is tapped, so it must be set before the page can take that tap.
    /// </summary>
    public Action m_ReturnThis;

    [SerializeField]
    private UISprite MyBlackSprite;

    [SerializeField]
    private GameObject MyInArea;

    [SerializeField]
    private AssetBundleLoadAtlas MyAtlasLoad;

    [SerializeField]
    private AssetBundleLoadObject MyBGLoad;

    [SerializeField]
    private AssetBundleLoadObject MyGachaButtonLoad;

    [SerializeField]
    private GameObject MyParentObject;

    [SerializeField]
    private GameObject MyOtherBossNode;
    
    [SerializeField]
    private GameObject MyRaidBossObject;

    [SerializeField]
    private GameObject MyRaidBossAliveObject;

    [SerializeField]
    private AtlasNumber_v2 MyRaidBossLevelNumber;

    [SerializeField]
    private UILabel MyRaidBossTimeLabel;

    [SerializeField]
    private UILabel MyRaidBossNameLabel;

    [SerializeField]
    private UILabel MyRaidBossHPLabel;

    [SerializeField]
    private UISlider MyRaidBossHPSlider;

    [SerializeField]
    private GameObject MyRaidBossSearchObject;

    [SerializeField]
    private GameObject MyRaidBossBreakObject;

    [SerializeField]
    private GameObject MyRaidBossDeadObject;

    [SerializeField]
    private UILabel MyRaidBossDeadNameLabel;

    [SerializeField]
    private GameObject MyRaidTPObject;

    [SerializeField]
    private RaidTPManager MyRaidTPManager;

    [SerializeField]
    private AtlasNumber_v2 MyToralRankingNumber;

    [SerializeField]
    private GameObject MyToralRankingUnitObject;

    [SerializeField]
    private AtlasNumber_v2 MyDailyRankingNumber;

    [SerializeField]
    private GameObject MyDailyRankingUnitObject;

    [SerializeField]
    private GameObject MyGuildRankingObject;

    [SerializeField]
    private GameObject MyNoGuildObject;

    [SerializeField]
    private AtlasNumber_v2 MyGuildRankingNumber;

    [SerializeField]
    private GameObject MyGuildRankingUnitObject;

    [SerializeField]
    private UILabel MyTotalValueLabel;

    [SerializeField]
    private GameObject MyTotalValueUnitObject;

    [SerializeField]
    private PresentItemFrameBase_v2 MyContentItem;

    [SerializeField]
    private UILabel MyContentMessage;

    [SerializeField]
    private NodeListBase MyNodeList;

    [SerializeField]
    private GameObject MyNoneHelpCallObject;

    /// <summary>
    /// Kill count from the last successful GetRaidTop; Renew shows it, and it is passed to the
    /// result popup.
    /// </summary>
    private int MyKillCount;

    /// <summary>
    /// Every boss from the last GetRaidTop response; Renew splits it into the player's own boss and
    /// the others.
    /// </summary>
    private List<RaidBossContainer> MyRaidBossContainerList;

    /// <summary>
    /// Maps each other-boss node's GameObject name to its boss, so a tap whose code matches that
    /// name in PressCall_Click opens that boss. Renew rebuilds it on every call.
    /// </summary>
    private Dictionary<string, RaidBossContainer> MyOtherRaidNodeDictionary = new Dictionary<string, RaidBossContainer>();

    private PresentContainer MyGetPresentContainer;

    /// <summary>
    /// Next reward from GetRaidTop; Renew shows it only when its message_text is non-empty.
    /// </summary>
    private PresentContainer MyNextPresentContainer;

    private int MyQuestTime;

    private int MyQuestTimeSp;

    /// <summary>
    /// EnableHelp flag from GetRaidTop; _Loading uses it being 1 as the starting value of the heavy
    /// flag for the failed-quest popup.
    /// </summary>
    private int MyEnableHelp;

    /// <summary>
    /// Personal total rank; together with the daily best rank and guild rank below, it is written
    /// by GetRaidTop and drawn by Renew.
    /// </summary>
    private int MyTotalRank;

    private int MyMaxRank;

    private int MyClanRank;

    /// <summary>
    /// Labels to count down each frame in Update, each paired with the boss whose end_time it
    /// shows. Renew clears and refills it, so it holds only the labels of the bosses drawn last.
    /// </summary>
    private Dictionary<UILabel, RaidBossContainer> MyTimerDictionary = new Dictionary<UILabel, RaidBossContainer>();

    /// <summary>
    /// The player's own boss (owner_user_id equal to the user's id), or null when the list has
    /// none.
    /// </summary>
    private RaidBossContainer MyRaidBossContainer;

    private STATE MyState = STATE.INIT;

    /// <summary>
    /// Task handle of the GetRaidTop request in flight, or null. The response callback returns
    /// early when this is null, which is how CancelGetRaidTop makes a late response do nothing.
    /// </summary>
    private IEnumerator MyRaidGetTop;

    /// <summary>
    /// Asset paths read from Raid/RaidBossConfig.txt; GetRaidBossConfig sets it for both success
    /// and failure codes before MyConfigLoaded turns true.
    /// </summary>
    private RaidBossConfigContainer MyRaidBossConfigContainer;

    /// <summary>
    /// MyServerLoaded and MyConfigLoaded are the two flags IsInitializeEnd waits for; Initialize
    /// resets both.
    /// </summary>
    private bool MyServerLoaded = false;

    private bool MyConfigLoaded = false;

    /// <summary>
    /// Set at the end of _Loading and returned by IsBeginEnd.
    /// </summary>
    private bool MyBeginEnd = false;

    /// <summary>
    /// The open web view popup, or null; while it is set, Prev closes it instead of going back.
    /// </summary>
    private GameObject MyWebViewObject;

    public static RaidVersus GetInstance()
    {
        return MenuBaseSingleton<RaidVersus>.GetInstance("Prefabs/MyPage/Raid/RaidVersus");
    }

    /// <summary>
    /// True once all three asset bundle loaders report done; _Loading polls it each frame.
    /// </summary>
    public bool isLoaded { get { return MyAtlasLoad.isLoadDone && MyBGLoad.isLoadDone && MyGachaButtonLoad.isLoadDone; } }

    //control
    public void PressCall_Click(string code)
    {
        // The code is the name of the tapped button, or, for other players' boss nodes, the
        // OtherRaidBoss name that Renew built.
        switch(code){
            case "RaidBossButton":
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                RaidBossNodeClickAction(MyRaidBossContainer);
                break;
            case "KillerGachaButton":
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                // The pending top request is cancelled before leaving, so its answer can't redraw
                // this page after the transition.
                CancelGetRaidTop();
                MyPageTransControl.Instance.Trans("KillerLotoMenu");
                break;
            case "RankingButton":
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                WebView(4, "イベント/ランキング");
                break;
            case "RewardButton":
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                WebView(5, "報酬リスト");
                break;
            case "ListDeleteButton":
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                // Cancels any pending request first, then asks again with reload 2 and redraws the
                // page on success.
                CancelGetRaidTop();
                GetRaidTop(2, () =>
                {
                    Renew();
                });
                break;
            case "ReturnButton":
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    m_ReturnThis();
                }
                break;
            default:
                {
                    // Any other code is looked up among the other-boss nodes; unknown codes do
                    // nothing and play no sound.
                    if( MyOtherRaidNodeDictionary.ContainsKey(code) == true )
                    {
                        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                        RaidBossNodeClickAction(MyOtherRaidNodeDictionary[code]);
                    }
                }
                break;
        }
    }

    public void CancelGetRaidTop()
    {
        // Removes the pending task from the task manager and clears the handle, so a callback that
        // still runs sees null and returns without touching the page.
        if (MyRaidGetTop != null)
        {
            dataContainer.Cm.delTask(MyRaidGetTop);
            MyRaidGetTop = null;
        }
    }

    /**
     * 更新.
     *
     * @param
     * @return void
     */
    public void Renew()
    {
        
        //キラー凶敵選出
        MyTimerDictionary.Clear();
        // Redraws the whole page from the fields GetRaidTop filled. The three own-boss panels are
        // hidden first so that exactly one of them ends up visible, and the timer set is cleared
        // so only the labels registered below count down.
        Global.SetActiveCompletion(MyRaidBossObject, false);
        Global.SetActiveCompletion(MyRaidBossSearchObject, false);
        Global.SetActiveCompletion(MyRaidBossBreakObject, false);
        MyRaidBossContainer = null;
        if (MyRaidBossContainerList != null && MyRaidBossContainerList.Count > 0)
        {
            // Picks the first boss owned by the current user; Find returns null when none matches.
            MyRaidBossContainer = MyRaidBossContainerList.Find(x => x.owner_user_id == dataContainer.UserBase.user_id);
        }

        // With no own boss, the guild-battle notice is shown during a guild battle and the search
        // panel otherwise.
        if (MyRaidBossContainer == null)
        {
            if (Global.isGuildBattle())
            {
                Global.SetActiveCompletion(MyRaidBossBreakObject, true);
            }
            else
            {
                Global.SetActiveCompletion(MyRaidBossSearchObject, true);
            }
        }
        else
        {
            Global.SetActiveCompletion(MyRaidBossObject, true);
            Global.SetActiveCompletion(MyRaidBossAliveObject, false);
            Global.SetActiveCompletion(MyRaidBossDeadObject, false);
            MyRaidBossLevelNumber.hasValue = MyRaidBossContainer.level.ToString();
            // Status 1 shows the defeated panel; every other status, including 2 and 3, shows the
            // live panel with its timer, name and HP.
            switch (MyRaidBossContainer.status)
            {
                case 2:
                case 3:
                default:
                    Global.SetActiveCompletion(MyRaidBossAliveObject, true);
                    //終了時間
                    MyTimerDictionary.Add(MyRaidBossTimeLabel, MyRaidBossContainer);
                    //名前
                    MyRaidBossNameLabel.text = MyRaidBossContainer.name;
                    MyRaidBossNameLabel.SetDirty();
                    //HP
                    MyRaidBossHPLabel.text = string.Format("{0}/{1}", MyRaidBossContainer.hp, MyRaidBossContainer.max_hp);
                    MyRaidBossHPLabel.SetDirty();
                    //HPゲージ
                    MyRaidBossHPSlider.value = MyRaidBossContainer.hp / (float)MyRaidBossContainer.max_hp;
                    break;
                case 1:
                    Global.SetActiveCompletion(MyRaidBossDeadObject, true);
                    //名前
                    MyRaidBossDeadNameLabel.text = MyRaidBossContainer.name;
                    MyRaidBossDeadNameLabel.SetDirty();
                    break;
            }
        }

        //他ユーザーのキラー凶敵出力
        MyNodeList.Reset();
        // The node list and the name map are rebuilt from scratch on every call; the template node
        // stays hidden and only its copies are shown.
        MyOtherRaidNodeDictionary.Clear();
        Global.SetActiveCompletion(MyOtherBossNode, false);
        // Every boss not owned by the user gets a node, in list order.
        var otherPartyBossContainerList = MyRaidBossContainerList.FindAll(x => x.owner_user_id != dataContainer.UserBase.user_id);
        // noneOther becomes true as soon as one other boss is listed, and the help-call notice is
        // then hidden; it stays false, and the notice is shown, when the list is empty.
        bool noneOther = false;
        foreach (RaidBossContainer container in otherPartyBossContainerList)
        {
            noneOther = true;
            GameObject obj = MonoBehaviour.Instantiate(MyOtherBossNode);
            MyNodeList.Add(obj);
            obj.SetActive(true);
            // The name joins owner id and boss sequence id, so owner 57 with seq 3 gives
            // OtherRaidBoss57_3; taps report this name back as the code.
            string mapCode = string.Format("OtherRaidBoss{0}_{1}", container.owner_user_id, container.boss_seq_id);
            obj.name = string.Format(mapCode);
            obj.GetComponent<RaidVersusNode>().Set(container, MyAtlasLoad.hasAtlas);
            // A boss already in the map is not added a second time.
            if (!MyOtherRaidNodeDictionary.ContainsValue(container))
            {
                MyOtherRaidNodeDictionary.Add(mapCode, container);
            }
            // Each node's timer label joins the countdown set along with its boss.
            MyTimerDictionary.Add(obj.GetComponent<RaidVersusNode>().hasTimerLabel, container);
        }
        MyNodeList.Renew();

        if (noneOther == true)
        {
            Global.SetActiveCompletion(MyNoneHelpCallObject, false);
        }
        else
        {
            Global.SetActiveCompletion(MyNoneHelpCallObject, true);
        }


        //TP
        if (dataContainer.CommonRaidInfo.cost_type == 0)
        {
            Global.SetActiveCompletion(MyRaidTPObject, false);
        }
        else
        {
            Global.SetActiveCompletion(MyRaidTPObject, true);
            MyRaidTPManager.Set();
            if (dataContainer.RaidTPObject == null)
            {
                dataContainer.RaidTPObject = MonoBehaviour.Instantiate(MyRaidTPManager.gameObject);
                dataContainer.RaidTPObject.transform.parent = null;
                dataContainer.RaidTPObject.SetActive(false);
            }
            dataContainer.RaidTPObject.GetComponent<RaidTPManager>().Set();
        }

        //個人ランキング
        MyToralRankingNumber.hasValue = string.Format("{0}", MyTotalRank);
        // Places the unit sprite to the right of the number: number x, plus drawn number width,
        // plus half the unit's scaled width, plus 4. A number at x 100 with width 60 and a unit 40
        // wide at scale 1 puts the unit at x 184.
        Vector3 totalRankingPos = MyToralRankingUnitObject.transform.localPosition;
        float totalRankUnitWidth = MyToralRankingUnitObject.GetComponent<UIWidget>().width * MyToralRankingUnitObject.transform.localScale.x;
        MyToralRankingUnitObject.transform.localPosition = new Vector3(MyToralRankingNumber.transform.localPosition.x + MyToralRankingNumber.hasWidth + totalRankUnitWidth / 2 + 4, totalRankingPos.y, totalRankingPos.z);

        //日間最高ランキング
        MyDailyRankingNumber.hasValue = string.Format("{0}", MyMaxRank);
        // The daily best rank's unit uses the same placement rule as the total rank.
        Vector3 maxRankingPos = MyDailyRankingUnitObject.transform.localPosition;
        float maxRankUnitWidth = MyDailyRankingUnitObject.GetComponent<UIWidget>().width * MyDailyRankingUnitObject.transform.localScale.x;
        MyDailyRankingUnitObject.transform.localPosition = new Vector3(MyDailyRankingNumber.transform.localPosition.x + MyDailyRankingNumber.hasWidth + maxRankUnitWidth / 2 + 4, maxRankingPos.y, maxRankingPos.z);

        //ギルドランキング
        Global.SetActiveCompletion(MyGuildRankingObject, false);
        Global.SetActiveCompletion(MyNoGuildObject, false);
        Global.SetActiveCompletion(MyGuildRankingNumber.gameObject, false);
        Global.SetActiveCompletion(MyGuildRankingUnitObject.gameObject, false);
        if (Global.isGuild())
        {
            Global.SetActiveCompletion(MyGuildRankingObject, true);
            Global.SetActiveCompletion(MyGuildRankingNumber.gameObject, true);
            MyGuildRankingNumber.hasValue = string.Format("{0}", MyClanRank);
            Global.SetActiveCompletion(MyGuildRankingUnitObject.gameObject, true);
            Vector3 guildRankingPos = MyGuildRankingUnitObject.transform.localPosition;
            float guildRankingUnitWidth = MyGuildRankingUnitObject.GetComponent<UIWidget>().width * MyGuildRankingUnitObject.transform.localScale.x;
            MyGuildRankingUnitObject.transform.localPosition = new Vector3(MyGuildRankingNumber.transform.localPosition.x + MyGuildRankingNumber.hasWidth + guildRankingUnitWidth / 2 + 4, guildRankingPos.y, guildRankingPos.z);
        }
        else
        {
            Global.SetActiveCompletion(MyNoGuildObject, true);
        }

        //討伐数
        MyTotalValueLabel.text = string.Format("{0}", MyKillCount);
        MyTotalValueLabel.SetDirty();
        // The kill count's unit uses its own rule: label x, plus half the label's width, plus the
        // unit's full scaled width, with no 4-unit gap.
        Vector3 valueUnitPos = MyTotalValueUnitObject.transform.localPosition;
        float totalValueUnitWidth = MyTotalValueUnitObject.GetComponent<UIWidget>().width * MyTotalValueUnitObject.transform.localScale.x;
        MyTotalValueUnitObject.transform.localPosition = new Vector3(MyTotalValueLabel.transform.localPosition.x+ MyTotalValueLabel.GetComponent<UIWidget>().width / 2 + totalValueUnitWidth, valueUnitPos.y, valueUnitPos.z);

        //次回Top10報酬
        if (MyNextPresentContainer != null)
        {
            if (!string.IsNullOrEmpty(MyNextPresentContainer.message_text))
            {
                Global.SetActiveCompletion(MyContentItem.gameObject, true);
                Global.SetActiveCompletion(MyContentMessage.gameObject, true);
                if (string.Compare(MyContentMessage.text, MyNextPresentContainer.message_text) != 0)
                {
                    MyContentItem.Set(MyNextPresentContainer);
                    MyContentMessage.text = string.Format("{0}", MyNextPresentContainer.message_text);
                    MyContentMessage.SetDirty();
                }
            }
            else
            {
                Global.SetActiveCompletion(MyContentItem.gameObject, false);
                Global.SetActiveCompletion(MyContentMessage.gameObject, false);
            }
        }
        else
        {
            Global.SetActiveCompletion(MyContentItem.gameObject, false);
            Global.SetActiveCompletion(MyContentMessage.gameObject, false);
        }
        
    }

    /// <summary>
    /// True once server time has reached the boss's end_time; a difference of exactly zero counts
    /// as time up.
    /// </summary>
    private bool isTimeUp(RaidBossContainer container)
    {
        TimeSpan diff = Global.STime2CTime(container.end_time).Subtract(Global.ServerTime());
        if (diff.Ticks > 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Usable TP is the floor of tp clamped at 0, plus the floor of juel_tp. For example, tp 4.7
    /// and juel_tp 10.2 give 4 + 10 = 14, and tp -1.5 adds 0. With no raid info the result is 0.
    /// </summary>
    private int hasTP()
    {
        if (dataContainer.CommonRaidInfo == null)
        {
            return 0;
        }
        int tp = (int)Math.Floor(dataContainer.CommonRaidInfo.tp.tp);
        tp = tp < 0 ? 0 : tp;
        return (int)Math.Floor(dataContainer.CommonRaidInfo.tp.juel_tp) + tp;
    }

    /// <summary>
    /// Requests the page data and stores the response in fields and in dataContainer. The handle
    /// comes from setTask's return value, and the callback checks it, so a cancelled request leaves
    /// every value untouched. complete runs only on success and only after every field is stored.
    /// </summary>
    private void GetRaidTop(int reload, Action complete)
    {
        MyRaidGetTop = dataContainer.Cm.setTask(dataContainer.Con.GetRaidTop(reload, (GetRaidTopResponse res) =>
        {
            // finish is called before the cancel check, so the task manager learns the task is
            // over even when the response is dropped.
            dataContainer.Cm.finish();
            if (MyRaidGetTop == null)
            {
                return;
            }
            if (res.Rescode == 0)
            {
                MyKillCount = res.KillCount;
                MyRaidBossContainerList = res.BossList;

                dataContainer.SetUserBase(res.UserBase.First());

                MyGetPresentContainer = res.GetReward.First();
                MyNextPresentContainer = res.NextReward.First();
                
                dataContainer.QuestCost = res.QuestCost;
                dataContainer.QuestCostSp = res.QuestCostSp;
                MyQuestTime = res.QuestTime;
                MyQuestTimeSp = res.QuestTimeSp;
                MyEnableHelp = res.EnableHelp;

                dataContainer.CommonRaidInfo = res.RaidInfo.First();

                MyTotalRank = res.TotalRank;
                MyMaxRank = res.MaxRank;
                MyClanRank = res.ClanRank;

                if (complete != null)
                {
                    complete();
                }
            }
            else
            {
                // A nonzero Rescode shows the error popup, whose retry sends the request again with
                // the same reload value and completion.
                PopupError.GetHandler(() =>
                {
                    GetRaidTop(reload, complete);
                })(string.Empty, string.Empty, string.Empty, null);
            }
            // Cleared after both success and error so that the refresh loop can start its next
            // request.
            MyRaidGetTop = null;
        }, PopupError.GetHandler(() =>
        {
            // The second handler passed to GetRaidTop covers failed requests; its retry repeats
            // the call with the same reload value and completion.
            GetRaidTop(reload, complete);
        })));
    }

    /// <summary>
    /// Fetches Raid/RaidBossConfig.txt as JSON and keeps the first entry. Any nonzero Rescode falls
    /// back to an empty config, so _Loading then uses its default asset paths; a request failure
    /// retries this method through the error popup.
    /// </summary>
    private void GetRaidBossConfig()
    {
        dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml("Raid/RaidBossConfig.txt", (GetLayoutXmlResponse res) =>
        {
            switch (res.Rescode)
            {
                case 0:
                    MyRaidBossConfigContainer = LitJson.JsonMapper.ToObject<List<RaidBossConfigContainer>>(res.XmlData).First();
                    break;
                default:
                    MyRaidBossConfigContainer = new RaidBossConfigContainer();
                    break;
            }
            MyConfigLoaded = true;
        }, PopupError.GetHandler(GetRaidBossConfig)));
    }

    /// <summary>
    /// Runs from Begin once IsInitializeEnd has seen both answers, so the config and CommonRaidInfo
    /// are already set when it reads them.
    /// </summary>
    private IEnumerator _Loading()
    {
        // Each empty path in the config is replaced with a default before its loader starts, and
        // the config keeps that default afterwards.
        if (string.IsNullOrEmpty(MyRaidBossConfigContainer.AssetPathAtlas))
        {
            MyRaidBossConfigContainer.AssetPathAtlas = "Event/Raid/Raid_UI1";
        }
        MyAtlasLoad.Load(MyRaidBossConfigContainer.AssetPathAtlas);

        if (string.IsNullOrEmpty(MyRaidBossConfigContainer.AssetPathBG))
        {
            MyRaidBossConfigContainer.AssetPathBG = "Event/Raid/Raid_RaidBG";
        }
        MyBGLoad.Load(MyRaidBossConfigContainer.AssetPathBG);

        if (string.IsNullOrEmpty(MyRaidBossConfigContainer.AssetPathGachaButton))
        {
            MyRaidBossConfigContainer.AssetPathGachaButton = "Event/Raid/Raid_btn_gacya";
        }
        MyGachaButtonLoad.Load(MyRaidBossConfigContainer.AssetPathGachaButton);
        // The gacha button's parent goes to y 70 when cost_type is 0, the case in which Renew
        // hides the TP panel, and to y 128 otherwise.
        if (dataContainer.CommonRaidInfo.cost_type == 0)
        {
            MyGachaButtonLoad.hasParent.transform.parent.localPosition = new Vector3(-426, 70, 0);
        }
        else
        {
            MyGachaButtonLoad.hasParent.transform.parent.localPosition = new Vector3(-426, 128, 0);
        }

        // Yields at least once, then once per frame until all three bundles are done.
        do
        {
            yield return null;
        } while (!isLoaded);

        // Hands the loaded atlas to the level number before Renew writes the level into it.
        MyRaidBossLevelNumber.hasAtlas = MyAtlasLoad.hasAtlas;

        Renew();
        MyInArea.SetActive(true);

        // An IsEncountRaid value of 1 is consumed here and nothing else follows. Otherwise the
        // boss last played is looked up in the fresh list by raid id, owner and sequence id.
        if (dataContainer.IsEncountRaid == 1) {
            dataContainer.IsEncountRaid = 0;
        } else if (dataContainer.CurrentRaidBoss != null) {
            var raidboss = MyRaidBossContainerList.Find(x => 
                x.raid_id == dataContainer.CurrentRaidBoss.raid_id &&
                x.owner_user_id == dataContainer.CurrentRaidBoss.owner_user_id &&
                x.boss_seq_id == dataContainer.CurrentRaidBoss.boss_seq_id);
            if (raidboss != null) {
                // Only a boss found in the list leads to a follow-up, and RaidRescode is then
                // reset to RAID_RES_NON so the same result is handled only once.
                switch(dataContainer.RaidRescode) {
                    case ServerConst.RAID_RES_FAILED:
                        var raidFailed = RaidQuestFailed.Instance;
                        // heavy starts as EnableHelp being 1 and is cleared when the boss's time
                        // is up or the boss belongs to another user.
                        bool heavy = MyEnableHelp == 1;
                        if (dataContainer.RaidRescode == ServerConst.RAID_RES_NON) {
                            heavy = false;
                        } else if (dataContainer.RaidRescode == ServerConst.RAID_RES_TIMEUP ||
                            isTimeUp(raidboss)) {
                            heavy = false;
                        } else if (raidboss.owner_user_id != dataContainer.UserBase.user_id) {
                            heavy = false;
                        }
                        raidFailed.GetComponent<RaidQuestFailed>().Set(raidboss, heavy, MyAtlasLoad.hasAtlas);
                        break;
                    case ServerConst.RAID_RES_CLOSE:
                    case ServerConst.RAID_RES_KILLED:
                    case ServerConst.RAID_RES_TIMEUP:
                        // Closed, killed or timed-out bosses go through the same handling as a tap
                        // on that boss.
                        RaidBossNodeClickAction(raidboss);
                        break;
                    case ServerConst.RAID_RES_NON:
                    case ServerConst.RAID_RES_NO_TP:
                    case ServerConst.RAID_RES_TP_MAX:
                    default:
                        break;
                }
                dataContainer.RaidRescode = ServerConst.RAID_RES_NON;
            }
        }
        // The refresh loop and the WAIT state start only after the first draw, so Update counts
        // down labels that Renew has already filled.
        StartCoroutine(_RenewGetRaidTop());
        MyBeginEnd = true;

        MyState = STATE.WAIT;
    }

    /// <summary>
    /// Every ten seconds, unless a request is already pending, asks with reload 1 and redraws on
    /// success. It then waits frame by frame until that request finishes or is cancelled, so two
    /// refreshes never overlap.
    /// </summary>
    private IEnumerator _RenewGetRaidTop()
    {
        while(true) {
            yield return new WaitForSeconds(10);
            if (MyRaidGetTop == null)
            {
                GetRaidTop(1, () =>
                {
                    Renew();
                });
            }
            do
            {
                yield return null;
            } while (MyRaidGetTop != null);
        }
    }

    /// <summary>
    /// Handles a tap on the own boss panel, where container is null when there is no own boss, or
    /// on another player's node.
    /// </summary>
    private void RaidBossNodeClickAction(RaidBossContainer container)
    {
        // During a guild battle a popup says no new boss appears; otherwise the page cancels its
        // request and goes to the quest world menu.
        if (container == null)
        {
            if (Global.isGuildBattle())
            {
                new PopupMessage.Builder()
                    .setTitle("確認")
                    .setText("[FF0000]ただいまギルドバトル期間中のため、\n凶敵は出現しません。[-]\n\n[200703]※すでに出現中の凶敵は引き続き討伐可能です。[-]")
                    .addButton(PopupButton.typeOk, null)
                    .open();
            }
            else
            {
                CancelGetRaidTop();
                MyPageTransControl.Instance.Trans("QuestWorldMenu");
            }
        }
        else
        {
            // A boss past its end_time is marked status 2 in place, so it takes the result path
            // below, and Update shows its timer as 00:00:00.
            TimeSpan diff = Global.STime2CTime(container.end_time).Subtract(Global.ServerTime());
            if( diff.Ticks <=0 )
            {
                container.status = 2;
            }

            // Statuses 1 to 3 open the result popup; any other status tries to start the quest.
            switch (container.status)
            {
                default:
                    // Another user's boss with new_flag 1 enters the quest with no cost check.
                    // Otherwise, with cost_type 0, QuestCost is checked against the user's hp and
                    // the rest window opens if it is short; other cost types check it against
                    // hasTP and offer TP recovery if short.
                    if (container.owner_user_id != dataContainer.UserBase.user_id && container.new_flag == 1)
                    {
                        this.TransRaidBossQuest(container);
                    } else if (dataContainer.CommonRaidInfo.cost_type == 0) {
                        if (dataContainer.QuestCost > dataContainer.UserBase.hp)
                        {
                            RestWindow window = new RestWindow();
                            window.Open(() => {
                                MyPageTransControl.Instance.Trans("RaidMainMenu",false);
                            });
                        }
                        else
                        {
                            this.TransRaidBossQuest(container);
                        }
                    } else if (dataContainer.QuestCost > hasTP()) {
                        RaidTPManager.TPRecover("ジュエル1個を消費して\nTPを回復(10ポイント)しますか？\n(ジュエルで回復したポイントは1TPで3倍攻撃ができます)", null);
                    } else {
                        TransRaidBossQuest(container);
                    }
                    break;
                case 1:
                case 2:
                case 3:
                    Action okAct = null;
                    // The popup gets the kill count and the boss; its callback reports the result
                    // to the server and then refreshes the page.
                    GameObject obj = RaidQuestSuccess.Instance;
                    RaidQuestSuccess ui = obj.GetComponent<RaidQuestSuccess>();
                    int killCount = MyKillCount;
                    RaidBossContainer boss = container;
                    // okAct and success are the same delegate. okAct is also the error popup's
                    // retry, so a failed report is sent again through this same closure.
                    Action success = okAct = () =>
                    {
                        LoadingIcon.Instance.ON();

                        dataContainer.Cm.setTask(dataContainer.Con.UpdateRaidResult(container.raid_id, container.owner_user_id, container.boss_seq_id, (UpdateRaidResultResponse res) =>
                        {
                            dataContainer.Cm.finish();

                            LoadingIcon.Instance.OFF();
                            // Any pending top request is cancelled so that the fresh one, started
                            // after the report, holds the handle.
                            CancelGetRaidTop();
                            GetRaidTop(1, () =>
                            {
                                Renew();
                            });
                        }, PopupError.GetHandler(okAct)));
                    };

                    ui.Set(killCount, boss, success);
                    break;
            }
        }
    }

    private void TransRaidBossQuest(RaidBossContainer container)
    {
        // The chosen boss and the raid quest type are set in dataContainer before the move to
        // QuestFriendMenu.
        dataContainer.CurrentRaidBoss = container;
        dataContainer.QuestTypeID = dataContainer.QuestType.RaidMain;
        MyPageTransControl.Instance.Trans("QuestFriendMenu");
    }

    /// <summary>
    /// When the current menu has a help page, the help popup opens with a key made of the menu code
    /// followed by the page number. Otherwise a full-screen web view of the raid reward page opens
    /// with the given title and &amp;page=N added to its URL.
    /// </summary>
    private void WebView(int page, string title)
    {
        if (HelpPagePopup.isHelpPage(MyPageTransControl.Instance.GetNowCode))
        {

            HelpPagePopup popup = HelpPagePopup.Instance.GetComponent<HelpPagePopup>();
            popup.Open(
                HelpPagePopup.GetHelpPageFile(MyPageTransControl.Instance.GetNowCode),
                string.Format("{0}{1}",
                              MyPageTransControl.Instance.GetNowCode,
                              page));
        }
        else
        {
            MyWebViewObject = Global.CreateWebViewObject();

            MyWebViewObject.GetComponent<WebViewPopup>().Opening(

                new WebViewPopup.InitialState().Set(title, string.Format("{0}{1}", dataContainer.InfoURL, "webview_html/event/raid_reward.php"), () =>
                {
                    // The close callback clears the handle, so Prev goes back to page navigation
                    // again.
                    MyWebViewObject = null;
                })
                .SetURLParameter(string.Format("&page={0}", page))
                .SetReceiver((link) =>
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    // A link tapped in the page is passed to ChangeMenu; the web view closes only
                    // when that returns true.
                    if (MainMenu.GetInstance().ChangeMenu(link, Manager))
                    {
                        MyWebViewObject.GetComponent<WebViewPopup>().Close();
                    }
                })
                .SetFullMode(
                      new WebViewPopup.InitialState.CloseButtonInfo(
                        (int)(Screen.width * 0.9f),
                          60,
                          0
                  ))
                .SetFullModeAction(
                  new WebViewPopup.InitialState.FullModeAction(
                    () =>
                    {
                        // The main menu root is hidden while the web view is in full mode, and
                        // shown again when it leaves full mode.
                        Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false);
                    },
                        () =>
                        {
                            Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true);
                        }
                  ))

            );
        }
    }

    /// <summary>
    /// Resets the readiness flags, shows this object with its content area and parent hidden, and
    /// starts the top request with reload 0 and the config request side by side. MyServerLoaded is
    /// set only when the top request succeeds.
    /// </summary>
    public override void Initialize()
    {
        MyServerLoaded = false;
        MyConfigLoaded = false;
        MyBeginEnd = false;

        gameObject.SetActive(true);
        MyInArea.SetActive(false);
        MyParentObject.SetActive(false);

        GetRaidTop(0, () =>
        {
            MyServerLoaded = true;
        });

        GetRaidBossConfig();

        MyBlackSprite.enabled = MyBlack;

        MyState = STATE.INIT;
    }

    public override bool IsInitializeEnd()
    {
        // Not finished while cancelled, nor until both the server answer and the config answer
        // have arrived; after that, the base class decides.
        if (IsInitializeCancel())
        {
            return false;
        }

        if (!MyServerLoaded || !MyConfigLoaded)
        {
            return false;
        }
        return base.IsInitializeEnd();
    }

    public override void Begin()
    {
        // Sets the event title plate and starts _Loading, whose last steps set the flag that
        // IsBeginEnd returns.
        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.EventQuest);
        StartCoroutine(_Loading());
    }

    public override bool IsBeginEnd()
    {
        return MyBeginEnd;
    }

    public override void End()
    {
        base.End();
        // Cancelling first keeps a late response from writing into this page's fields.
        CancelGetRaidTop();
        // Its coroutines end here, not at the end of the frame with the object: the ten-second
        // refresh could otherwise start a GetRaidTop in this frame whose answer comes to a
        // destroyed page.
        StopAllCoroutines();
        Destroy(gameObject);
    }

    public override bool Prev()
    {
        // Back handling is refused, returning false, while any popup is open. Otherwise it plays
        // the cancel sound and closes the web view if one is open, or else goes back one page.
        if (PopupBase.PopupBaseTotal() > 0)
        {
            return false;
        }
        CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
        if (MyWebViewObject == null)
        {
            MyPageTransControl.Instance.Back();
        }
        else
        {
            MyWebViewObject.GetComponent<WebViewPopup>().Close();
        }
        return true;
    }

    void Update()
    {
        // In WAIT, every registered timer label is rewritten each frame; in INIT nothing runs.
        switch (MyState)
        {
            case STATE.INIT:
                break;
            case STATE.WAIT:
                foreach (KeyValuePair<UILabel, RaidBossContainer> value in MyTimerDictionary)
                {
                    switch (value.Value.status)
                    {
                        default:
                            TimeSpan diff = Global.STime2CTime(value.Value.end_time).Subtract(Global.ServerTime());
                            if (diff.Ticks > 0)
                            {
                                // The remaining time is shown as hours, minutes and seconds, so 1
                                // h 5 min 9 s left shows 01:05:09.
                                value.Key.text = string.Format("{0:00}:{1:00}:{2:00}", diff.Hours, diff.Minutes,diff.Seconds);
                                value.Key.SetDirty();
                            }
                            else
                            {
                                // An expired live boss shows 00:00:00 until a refresh or a tap
                                // changes its status.
                                value.Key.text = string.Format("{0:00}:{1:00}:{2:00}", 0, 0, 0);
                                value.Key.SetDirty();
                            }
                            break;
                        case 1:
                        case 2:
                        case 3:
                            // Bosses with status 1 to 3 always show 00:00:00, whatever their
                            // end_time.
                            value.Key.text = string.Format("{0:00}:{1:00}:{2:00}", 0,0,0);
                            value.Key.SetDirty();
                            break;
                    }
                }
                break;
        }
    }
}
