/*
 * Shows the day's guild battle schedule: each entry's opponent and time, and a map of bases and
 * roads with points, round scores and a result icon. Initialize requests the schedule, LoadXml
 * then fetches a layout XML that gives each entry a background asset-bundle path and node
 * positions, and LoadMapBG instantiates those backgrounds one after another. IsInitializeEnd
 * reports ready only when the schedule is in and every entry has a background. Begin wires the
 * buttons and calls ChangeMap, which redraws everything for m_CurrentMap and m_CurrentRound. All
 * steps share m_MapDatas and the component dictionaries filled in Awake.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;
using CalreTo.LordeNo;
using Ionic.Zip;
using LitJson.CalreTo;

public class GuildMenuSchedule : MenuBaseSingleton<GuildMenuSchedule>
{
    /// <summary>
    /// One entry per schedule item. Its fields are filled in stages: m_GvgSchedule from the server
    /// response in Initialize, m_MapBGPath and m_Poss by DecompressXmlVer_0_1, and m_MapBG by
    /// LoadMapBG.
    /// </summary>
    class MapData
    {
        public GvgTodayScheduleListContainer m_GvgSchedule;
        public Vector3[] m_Poss;
        public string m_MapBGPath;
        public GameObject m_MapBG;
    }

    /// <summary>
    /// Null until the first non-empty successful schedule response, then replaced as a whole on
    /// each response. Begin and LoadMapBG read indexes 0 to 2 directly as rounds 1 to 3, so at
    /// least three entries must exist there.
    /// </summary>
    private MapData[] m_MapDatas;

    [SerializeField]
    private UnityEngine.GameObject m_InfoPivot;

    [SerializeField]
    private UnityEngine.GameObject m_BattlePivot;

    [SerializeField]
    private Transform m_BasePivot;

    [SerializeField]
    private Transform m_BGPivot;

    [SerializeField]
    private UnityEngine.GameObject[] m_RoundGvgObject;

    [SerializeField]
    private UISprite m_RoundNum;


    private const float GaugeWidth = 196f;

    /// <summary>
    /// SpriteName
    /// </summary>                             
    private const string AllyTent = "tx_c_g_mapcastle_tent_bl";
    private const string EnemyTent = "tx_c_g_mapcastle_tent_rd";
    private const string AllyShelter = "tx_c_g_mapcastle_tent_bl_s";
    private const string EnemyShelter = "tx_c_g_mapcastle_tent_rd_s";
    private const string NeutralForest = "tx_c_g_mapcastle_forest";

    private const string GaugeColorBlue = "tx_g_top31_gage_lbl";
    private const string GaugeColorRed = "tx_g_top31_gage_lrd";

    private const string VSIconRed = "tx_g_top31_vsicon_rd";
    private const string VSIconBlue = "tx_g_top31_vsicon_bl";

    private const string AttackButton = "tx_g_top3_btn_pressure";
    private const string DeffenceButton = "tx_g_top3_btn_defense1";

    private const string AllyNumberFont = "tx_g_top31_font_bl";
    private const string EnemyNumberFont = "tx_g_top31_font_re";

    private const string AllyPTFont = "tx_g_top31_font_blpt";
    private const string EnemyPTFont = "tx_g_top31_font_rept";

    private const string ResultWin = "tx_g_schedule_icon_win";
    private const string ResultLose = "tx_g_schedule_icon_lose";
    private const string ResultDraw = "tx_g_schedule_icon_draw";

    private const string TopBaseIconAlly = "tx_g_top31_castlebase2_bl";
    private const string TopBaseIconEnemy = "tx_g_top31_castlebase2_rd";
    private const string TopBaseIconNeutral = "tx_g_top31_castlebase2_ye";

    private const string RoundNumName = "tx_g_top31_round_";



    /// <summary>
    /// Empty means the schedule request succeeded. Any other text makes IsInitializeCancel true and
    /// is shown by InitializeCancel.
    /// </summary>
    private string m_ErrMsg = string.Empty;

    /// <summary>
    /// Filled once in Awake and looked up by string keys such as "Round1Name". Indexing a key that
    /// is missing throws KeyNotFoundException; only DrawIssue uses TryGetValue, for "Result".
    /// </summary>
    private Dictionary<string, UISprite> m_Sprites;
    private Dictionary<string, UILabel> m_Labels;
    private Dictionary<string, OnClickCallAction> m_Clicks;
    private Dictionary<string, AtlasNumber> m_Numbers;

    /// <summary>
    /// Set only after a successful, non-empty schedule response; it is one of IsInitializeEnd's
    /// three conditions.
    /// </summary>
    private bool m_IsGetSchedule;

    //画面遷移キャンセル
    private bool m_ChangeMenuCancel = false;

    /// <summary>
    /// Index into m_MapDatas for the entry on screen. The curtain buttons change it, and Initialize
    /// does not reset it, so a new visit reopens the last map shown.
    /// </summary>
    private int m_CurrentMap
        ;  //現在表示してるマップ

    public int CurrentMap
    {
        get { return m_CurrentMap; }
        set { m_CurrentMap = value; }
    }

    /// <summary>
    /// Round 0 to 2, mapped to gvg_map, gvg_map_r2 or gvg_map_r3 by GetRoundMapData. It only moves
    /// off 0 through the event-mode change buttons and goes back to 0 whenever the map changes.
    /// </summary>
    private int m_CurrentRound; //現在表示してるラウンド

    /// <summary>
    /// Recomputed at each Begin from dataContainer.GvgStateInfo; ChangeMap and DrawIssue branch on
    /// it.
    /// </summary>
    bool IsEvent = false;


    /// <summary>
    /// Pools of node and road objects under m_BasePivot. EnableBaseIcon grows them to the largest
    /// count needed so far and never shrinks them; surplus objects are hidden instead.
    /// </summary>
    private List<GuildBattleNode> m_Nodes = new List<GuildBattleNode>();
    private List<GuildBattleRoadNode> m_RoadNodes = new List<GuildBattleRoadNode>();


    //! 初期化
    public static GuildMenuSchedule GetInstance()
    {
        return MenuBaseSingleton<GuildMenuSchedule>.GetInstance("Prefabs/MyPage/Guild/ScheduleMenu");
    }

    /// <summary>
    ///  メニュー画面各部を初期化する
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // The dictionaries must exist before Begin, ChangeMap and DrawIssue index them, so they
        // are built once here before the object is hidden.
        m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject);
        m_Labels = MyPageUtility.ListupComponent<UILabel>(gameObject);
        m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject);
        m_Numbers = MyPageUtility.ListupComponent<AtlasNumber>(gameObject);
     
        // Stays hidden until Begin turns it on.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Initialize()
    {
        // Clears the flags so a repeated Initialize does not report a stale result from the last
        // visit.
        m_IsGetSchedule = false;
		m_ChangeMenuCancel = false;

        // Declared as null first so the lambda can refer to itself; PopupError.GetHandler receives
        // it as the retry action.
        Action get_schedule = null;
        get_schedule = () =>
        {
            WaitIcon.Go();
            dataContainer.Cm.setTask(
                    dataContainer.Con.GetGvgTodaySchedule(
                        (res) =>
                        {
                            Debug.Log("GetGvgTodaySchedule Complete.\n");
                            m_ErrMsg = string.Empty;

                            if (res.Rescode == 0)
                            {
                                // A success code with an empty list is still treated as a common
                                // error, because later code needs entries to index.
                                if (res.Schedule.Count <= 0)
                                {
                                    m_ErrMsg = MsgConst.MSG_COMMON_ERROR;
                                }
                                else
                                {
                                    // Old backgrounds are destroyed before the array is replaced;
                                    // otherwise the objects instantiated on the last visit would
                                    // stay under m_BGPivot with nothing referring to them.
                                    if (m_MapDatas != null)
                                    {
                                        for (int i = 0; i < m_MapDatas.Length; i++)
                                        {
                                            if (m_MapDatas[i].m_MapBG != null)
                                            {
                                                Destroy(m_MapDatas[i].m_MapBG);
                                            }
                                        }
                                    }

                                    // Only the schedule is known at this point. Path, positions
                                    // and background are filled later by the XML parse and
                                    // LoadMapBG.
                                    m_MapDatas = new MapData[res.Schedule.Count];
                                    for (int i = 0; i < m_MapDatas.Length; i++)
                                    {
                                        m_MapDatas[i] = new MapData();
                                        m_MapDatas[i].m_GvgSchedule = res.Schedule[i];
                                    }
                                    m_IsGetSchedule = true;
                                }
                            }
                            else if (res.Rescode == ServerConst.RES_CLAN_IN_GVG_MATCHING)
                            {
                                m_ErrMsg = MsgConst.MSG_GVG_SCHEDULE_MATCHING;
                            }
                            else if (res.Rescode == ServerConst.RES_CLAN_IN_GVG_NOT_JOINED)
                            {
                                m_ErrMsg = MsgConst.MSG_GVG_SCHEDULE_NOT_JOINED;
                            }
                            else
                            {
                                m_ErrMsg = MsgConst.MSG_COMMON_ERROR;
                            }

                            // On error, only the cancel flag is set. On success, LoadXml starts
                            // another request and chains LoadMapBG after it, while the cancel flag
                            // is cleared at once without waiting.
                            if (m_ErrMsg.Length > 0)
                            {
                                m_ChangeMenuCancel = true;
                            }
                            else
                            {
                                LoadXml(LoadMapBG);
                                m_ChangeMenuCancel = false;
                            }

                            // Runs on every branch, so the task and wait icon end whatever the
                            // response code was.
                            dataContainer.Cm.finish();
                            WaitIcon.Stop();
                        },
                        PopupError.GetHandler(get_schedule),
                        () =>
                        {}, WaitIcon.Progress));
        };

        get_schedule();
    }

    /// <summary>
    /// Loads the backgrounds in order, one at a time. Each success removes the head of the queue
    /// and calls the loader again; a failure opens an error popup whose retry loads the same head,
    /// because it was never removed.
    /// </summary>
    void LoadMapBG()
    {
        if (m_MapDatas == null)
        {
            return;
        }

        // The queue is built from indexes 0, 1 and 2 only.
        List<MapData> map_datas = new List<MapData>();
        map_datas.Add(m_MapDatas[0]);
        map_datas.Add(m_MapDatas[1]);
        map_datas.Add(m_MapDatas[2]);

        Action load_map_bg = null;

        load_map_bg = () =>
        {
            // An empty queue ends the chain of calls.
            if (map_datas.Count == 0)
            {
                return;
            }
            // The head is read but not removed here, so a retry after a failure still finds it
            // first.
            MapData map_data = map_datas[0];
            //引数なしで初期化
            AssetBundleObjects loading_asset_bundle = null;
            AssetBundleLoadAuto abLoadAuto = AssetBundleLoadAuto.GetInstance();

            #region 画像のダウンロードを開始
            WaitIcon.Go();
            loading_asset_bundle = abLoadAuto.LoadStart(
                map_data.m_MapBGPath,
                (asset) =>
                {
                    // Unity's overloaded == makes a destroyed component compare equal to null. A
                    // load that finishes after the menu is destroyed therefore does nothing and
                    // stops the chain.
                    if (this != null && gameObject != null)
                    {
                        map_data.m_MapBG
                            = Instantiate(asset) as GameObject;
                        if (map_data != null)
                        {
                            // Parenting under m_BGPivot and resetting local position and scale
                            // places each background at the pivot origin at its own size.
                            map_data.m_MapBG.transform.parent = m_BGPivot;
                            map_data.m_MapBG.transform.localPosition = Vector3.zero;
                            map_data.m_MapBG.transform.localScale = Vector3.one;
                        }

                        loading_asset_bundle = null;

                        // Removing the head before calling the loader again moves on to the next
                        // entry. After the third success the count is 0 and the chain stops.
                        map_datas.RemoveAt(0);
                        load_map_bg();
                    }
                },
                () =>
                {
                    if (this != null && gameObject != null)
                    {
                        // The wait icon stops before the error popup opens; retrying through
                        // load_map_bg starts it again with WaitIcon.Go.
                        WaitIcon.Stop();

                        //エラーポップアップをかぶせる
                        PopupError.Open(
                            loading_asset_bundle,
                            () => { load_map_bg(); });
                    }
                }
            );
            #endregion
        };

        load_map_bg();
    }

    /// <summary>
    /// 初期化終了判定
    /// </summary>
    public override bool IsInitializeEnd()
    {
        // Three checks in order: schedule received, every entry has an instantiated background,
        // and the success flag. For example, just after the schedule arrives m_MapDatas is set but
        // m_MapBG is still null, so the result is false.
        if (m_MapDatas == null)
        {
            return false;
        }

        if (Array.Exists(m_MapDatas, (x)=>x.m_MapBG == null))
        {
            return false;
        }

        return m_IsGetSchedule;
    }

    /// <summary>
    /// 初期化失敗
    /// </summary>
    public override void InitializeCancel()
	{
		// Shows the message that the schedule callback left in m_ErrMsg, with a single OK button.
		new PopupMessage.Builder()
			.setTitle("確認")
			.setText(m_ErrMsg)
			.addButton(PopupButton.typeOk, null)
			.open();
    }

	/// <summary>
    /// 初期化失敗判定
    /// </summary>
    public override bool IsInitializeCancel()
    {
        // True only after the schedule callback stored an error message.
        return m_ChangeMenuCancel;
    }

    //! メニュー開始
    public override void Begin()
    {
        gameObject.SetActive(true);
        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Schedule);
        BackGroundManager.SetBG(BackGroundManager.BG.MYPAGE_COMMON);
        //常時マイページ画面 なので ローディングアイコンを非表示にする
        WaitIcon.Stop();

        IsEvent = false;
        if(dataContainer.GvgStateInfo != null)
        {
            // gvg_type 1 selects event mode with three switchable rounds; a null GvgStateInfo
            // leaves normal mode.
            IsEvent = (dataContainer.GvgStateInfo.gvg_type == 1);
        }

        MenuStatusBar.GetInstance().SetOrbApBar_Return(
            () =>
            {
                MyPageTransControl.Instance.Back();
            }
        );

        // Local copy of the first three entries' schedules; the button lambdas below close over
        // this array.
        GvgTodayScheduleListContainer[] schedule = new GvgTodayScheduleListContainer[3];
        schedule[0] = m_MapDatas[0].m_GvgSchedule; schedule[1] = m_MapDatas[1].m_GvgSchedule; schedule[2] = m_MapDatas[2].m_GvgSchedule;

        m_Labels["Round1Name"].text = schedule[0].clan_name;
        // Shows each entry's time as start and end joined by a wave dash.
        m_Labels["Round1Time"].text = schedule[0].start_date + "～" + schedule[0].end_date;
        m_Labels["Round2Name"].text = schedule[1].clan_name;
        m_Labels["Round2Time"].text = schedule[1].start_date + "～" + schedule[1].end_date;
        m_Labels["Round3Name"].text = schedule[2].clan_name;
        m_Labels["Round3Time"].text = schedule[2].start_date + "～" + schedule[2].end_date;

        // The user's own clan id opens the own guild member menu; any other id opens the
        // other-guild menu with that id.
        Action<long> member_act = (long guild_id) =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

            if (guild_id == dataContainer.UserBase.clan_id)
            {
                MyPageTransControl.Instance.Trans("GuildMemberMenu");
            }
            else
            {
                MyPageTransControl.Instance.Trans("OtherGuildMemberMenuID", guild_id);
            }
        };

        // Same split for profiles: the leader's id is compared with the current user's id.
        Action<long> face_click = (long leader_user_id) =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

            if (leader_user_id == dataContainer.UserBase.user_id)
            {
                MyPageTransControl.Instance.Trans("MyProfileMenu");
            }
            else
            {
                MyPageTransControl.Instance.Trans("OtherProfileMenuID", leader_user_id);
            }
        };

        // An id of -1 only plays the tap sound and opens no menu.
        Action<long> emblem_click = (long guild_id) =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            
            if (guild_id != -1)
            {
                MyPageTransControl.Instance.Trans("GuildEmblemMenuID", guild_id);
            }
        };

        // schedule always has three elements here, so the null check on schedule_data decides the
        // branch. The detail window's three callbacks reuse the handlers above with the enemy
        // clan's ids.
        Action<GvgTodayScheduleListContainer> open_detail_window = (GvgTodayScheduleListContainer schedule_data) =>
        {
            if ((schedule.Length > 0) && (schedule_data != null))
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                GuildDetailInfoWindow.Open(schedule_data.enemy_clan, 
                    () => 
                    {
                        member_act(schedule_data.enemy_clan.clan_id);
                    }, 
                    () => 
                    {
                        face_click(schedule_data.enemy_clan.leader_user_id);
                    }, 
                    () =>
                    {
                        emblem_click(schedule_data.enemy_clan.clan_id);
                    });
            }
            else
            {
                CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            }
        };

        if (!IsEvent)
        {
            // Normal mode hides the event-only round objects and uses the plain round buttons.
            for (int i = 0; i < m_RoundGvgObject.Length; i++)
            {
                m_RoundGvgObject[i].SetActive(false);
            }
            for (int i = 0; i < 3; i++)
            {
                m_Clicks["Round" + (i + 1) + "Button"].gameObject.SetActive(true);

                // Each closure needs its own copy of the loop variable. If they captured i
                // directly, all three would see its final value 3 and index past the end of
                // schedule.
                int index = i;
                m_Clicks["Round" + (i + 1) + "Button"].m_Action = () =>
                {
                    open_detail_window(schedule[index]);
                };
            }

            // Normal-mode frame sprites and point layout. Event mode sets its frames in ChangeMap,
            // because they depend on which side the ally is on.
            m_Sprites["LPointFrame"].spriteName = "tx_g_top31_gvgtitleframe1";
            m_Sprites["RPointFrame"].spriteName = "tx_g_top31_gvgtitleframe2";
            m_Sprites["LPointFrame"].MakePixelPerfect();
            m_Sprites["RPointFrame"].MakePixelPerfect();
            m_Numbers["RPoint"].transform.localScale = new Vector3(1f, 1f, 1f);
            m_Numbers["LPoint"].transform.localScale = new Vector3(1f, 1f, 1f);
            m_Numbers["RPoint"].transform.localPosition = new Vector3(279f, -8f, 1f);
            m_Numbers["LPoint"].transform.localPosition = new Vector3(-279f, -8f, 1f);
        }
        else
        {
            // Event mode shows the round objects and wires the per-round detail and change
            // buttons, while the plain round buttons are hidden.
            for (int i = 0; i < m_RoundGvgObject.Length; i++)
            {
                m_RoundGvgObject[i].SetActive(true);
            }

            
            for(int i=0;i<3;i++)
            {
                int index = i;
                m_Clicks["GvgRound" + (i + 1) + "Button"].m_Action = () =>
                {
                    open_detail_window(schedule[index]);
                };

                // Moves to the next round and redraws the same map. Example: from round 2, the
                // increment gives 3, which is above 2, so it goes back to 0.
                m_Clicks["GvgRound" + (i + 1) + "ChangeButton"].m_Action = () =>
                {
                    m_CurrentRound++;
                    if(m_CurrentRound > 2)
                    {
                        m_CurrentRound = 0;
                    }
                    ChangeMap(m_CurrentMap);
                };
            }

            for (int i = 0; i < 3; i++)
            {
                m_Clicks["Round" + (i + 1) + "Button"].gameObject.SetActive(false);
            }

            // In event mode the point numbers are smaller and sit lower than in normal mode (y -15
            // instead of -8).
            m_Numbers["RPoint"].transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            m_Numbers["LPoint"].transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            m_Numbers["RPoint"].transform.localPosition = new Vector3(279f, -15f, 1f);
            m_Numbers["LPoint"].transform.localPosition = new Vector3(-279f, -15f, 1f);
        }

        m_Clicks["BattleButton"].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            MyPageTransControl.Instance.Trans("GuildBattleMenu");
        };

        // Curtains select a map. Tapping the map already shown only plays the sound; switching
        // always starts again from round 0.
        m_Clicks["Round1Curtain"].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            if (m_CurrentMap != 0)
            {
                m_CurrentMap = 0;
                m_CurrentRound = 0;
                ChangeMap(m_CurrentMap);
            }
        };
        m_Clicks["Round2Curtain"].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            if (m_CurrentMap != 1)
            {
                m_CurrentMap = 1;
                m_CurrentRound = 0;
                ChangeMap(m_CurrentMap);
            }
        };
        m_Clicks["Round3Curtain"].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            if (m_CurrentMap != 2)
            {
                m_CurrentMap = 2;
                m_CurrentRound = 0;
                ChangeMap(m_CurrentMap);
            }
        };

        // First draw of the map kept in m_CurrentMap, which is 0 on a first visit.
        ChangeMap(m_CurrentMap);
    }


    /// <summary>
    /// 左側の陣営に所属しているかどうか
    /// </summary>

    private bool IsAllyLeft(int map_index)
    {
        // True when the first element of the current round's map belongs to the user's clan
        // (ClanTop). That decides whether the ally's values go on the left or the right side of
        // the screen.
        if(m_MapDatas[0] == null)
        {
            return false;
        }
        else if (m_MapDatas[map_index].m_GvgSchedule == null)
        {
            return false;
        }
        else
            if (GetRoundMapData(map_index, m_CurrentRound) == null)
        {
            return false;
        }
        else if (GetRoundMapData(map_index, m_CurrentRound).element_list[0].clan_id == dataContainer.ClanTop.clan_id)
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    /// <summary>
    /// ノードの非表示化
    /// </summary>
    private void DisableBaseIcon()
    {
        // Used while a battle is in progress: hides every pooled node and road, and both
        // round-point numbers.
        m_Nodes.ForEach((x) => { x.gameObject.SetActive(false); });
        m_RoadNodes.ForEach((x) => { x.gameObject.SetActive(false); });

        m_Numbers["LRoundPointValue"].gameObject.SetActive(false);
        m_Numbers["RRoundPointValue"].gameObject.SetActive(false);
    }

    /// <summary>
    /// ノードの表示化
    /// </summary>
    private void EnableBaseIcon(int map_index)
    {
        // Indexes at or past the end of m_MapDatas draw nothing.
        if (map_index >= m_MapDatas.Length)
        {
            return;
        }

        var map_data = GetRoundMapData(map_index, m_CurrentRound);

        // Grows the node pool to the element count of the current round's map.
        for (int i = m_Nodes.Count; i < map_data.element_list.Length; i++)
        {
            GuildBattleNode node = GuildBattleNode.GetInstance(m_BasePivot);
            m_Nodes.Add(node);
        }

        // The road pool is sized from half the sum of all connect lengths, which matches a link
        // listed in both elements' connect arrays. For example, A lists B and B lists A: the sum
        // is 2, giving 1 road.
        int road_count = 0;
        Array.ForEach(map_data.element_list, (x) =>
        {
            road_count += x.connect.Length;
        } );
        road_count /= 2;
        for (int i = m_RoadNodes.Count; i < road_count; i++)
        {
            GuildBattleRoadNode node = GuildBattleRoadNode.GetInstance(m_BasePivot);
            m_RoadNodes.Add(node);
        }

        // Tells each node which side is the ally's, so it can style itself.
        var ally_hand_side = GuildBattleNode.AllyHandSide.Right;
        if (IsAllyLeft(map_index))
        {
            ally_hand_side = GuildBattleNode.AllyHandSide.Left;
        }
        // Shown nodes take their position from m_Poss at the same index, so m_Poss needs at least
        // as many points as there are elements; pooled nodes past the count are hidden.
        for (int i = 0; i < m_Nodes.Count; ++i)
        {
            if(i < map_data.element_list.Length)
            {
                m_Nodes[i].transform.localPosition = m_MapDatas[map_index].m_Poss[i];
                m_Nodes[i].gameObject.SetActive(true);
                m_Nodes[i].Set(
                    GuildBattleNode.ViewMode.Schedule, 
                    ally_hand_side, 
                    map_data.element_list[i], 
                    null, 
                    false, 
                    0,
                    false,
                    false);
            }
            else
            {
                m_Nodes[i].gameObject.SetActive(false);
            }
        }

        // Every road is hidden first, and only the links found below are switched on again.
        m_RoadNodes.ForEach((x) => { x.gameObject.SetActive(false); });

        int road_node_index = 0;
        // Holds element_ids already processed. A link to one of them was already drawn from that
        // element's side, so it is skipped and each pair is drawn once.
        List<long> registered_road = new List<long>();
        for (int element_index = 0; element_index < map_data.element_list.Length; ++element_index)
        {
            var element = map_data.element_list[element_index];
            for (int i = 0; i < element.connect.Length; ++i)
            {
                var connect_element_id = element.connect[i];
                //登録済みだったら読み飛ばす
                if (registered_road.Exists((x) => { return x == connect_element_id; }))
                {
                    continue;
                }

                var road_node_type = GuildBattleRoadNode.Type.Non;
                // connect holds 1-based element ids; subtracting 1 gives the array index, which
                // assumes element_id equals index + 1. Example: id 3 gives index 2.
                var connect_element_index = ((int)connect_element_id) - 1;

                long element_clan_id = element.clan_id;
                long connect_element_clan_id = map_data.element_list[connect_element_index].clan_id;

                // A road is coloured only when both ends have the same owner: Ally for the user's
                // clan, Non for -1, Enemy otherwise. Ends with different owners keep Non.
                if (element_clan_id == connect_element_clan_id)
                {
                    if(element_clan_id == dataContainer.ClanTop.clan_id)
                    {
                        road_node_type = GuildBattleRoadNode.Type.Ally;
                    }
                    else if(element_clan_id == -1)
                    {
                        road_node_type = GuildBattleRoadNode.Type.Non;
                    }
                    else
                    {
                        road_node_type = GuildBattleRoadNode.Type.Enemy;
                    }
                }

                m_RoadNodes[road_node_index].gameObject.SetActive(true);
                // Vector3 is a struct, so the offsets below change only these copies and leave the
                // node positions as they are.
                var begin_pos = m_Nodes[element_index].transform.localPosition;
                var end_pos = m_Nodes[connect_element_index].transform.localPosition;

                begin_pos.y -= 48;
                end_pos.y -= 48;

                m_RoadNodes[road_node_index].Set(road_node_type, begin_pos, end_pos);
                road_node_index ++;
            }
            // The element is marked after all its links are handled, so later elements skip their
            // link back to it.
            registered_road.Add(element.element_id);
        }
    }

    /// <summary>
    /// マップの切り替え
    /// </summary>
    private void ChangeMap(int map_index)
    {
        // Negative indexes are ignored; there is no check against the upper bound.
        if(map_index < 0)
        {
            return;
        }

        var schedule = m_MapDatas[map_index].m_GvgSchedule;

        for(int i = 0; i < m_MapDatas.Length; i++)
        {
            // Only the selected background stays active; m_MapBG must already exist for every
            // entry.
            m_MapDatas[i].m_MapBG.gameObject.SetActive(i == map_index);
        }

        //ラウンド表示
        if (IsEvent)
        {
            // The sprite name suffix is the round plus 1, so round 0 uses RoundNumName + "1".
            m_RoundNum.spriteName = RoundNumName + (m_CurrentRound + 1);

            //どっち陣営なのか
            if(IsAllyLeft(map_index))
            {
                m_Sprites["LPointFrame"].spriteName = "tx_g_top31_gvgtitleframe3";
                m_Sprites["RPointFrame"].spriteName = "tx_g_top31_gvgtitleframe4";
            }
            else
            {
                m_Sprites["LPointFrame"].spriteName = "tx_g_top31_gvgtitleframe6";
                m_Sprites["RPointFrame"].spriteName = "tx_g_top31_gvgtitleframe5";
            }

            m_Sprites["LPointFrame"].MakePixelPerfect();
            m_Sprites["RPointFrame"].MakePixelPerfect();
        }

        // While a battle is in progress, the info text replaces the battle panel and the map nodes
        // are hidden; points, names and the result icon are not refreshed.
        if (schedule.gvg_status == GvgConst.GVG_STATE_IN_BATTLE)
        {
            m_InfoPivot.gameObject.SetActive(true);
            m_BattlePivot.gameObject.SetActive(false);
            m_Labels["Info"].text = "現在ギルドバトル開催中です。";

            //ギルドバトルの表示
            if (IsEvent)
            {
                m_RoundGvgObject[3].SetActive(false);
            }
            DisableBaseIcon();
        }
        else
        {
            m_InfoPivot.gameObject.SetActive(false);
            m_BattlePivot.gameObject.SetActive(true);


            // Overall totals are the default. In event mode they are replaced by the selected
            // round's values, and the variables named _r1 then hold whichever round is selected.
            int get_gvg_point = schedule.get_gvg_point;
            int enemy_gvg_point = schedule.enemy_gvg_point;
            int get_gvg_win_point_r1 = schedule.get_gvg_win_point_r1;
            int enemy_gvg_win_point_r1 = schedule.enemy_gvg_win_point_r1;

            m_Numbers["LRoundPointValue"].gameObject.SetActive(IsEvent);
            m_Numbers["RRoundPointValue"].gameObject.SetActive(IsEvent);

            //ラウンドによって、ポイントが変わる
            if (IsEvent)
            {
                switch (m_CurrentRound)
                {
                    case 0:
                        get_gvg_point = schedule.get_gvg_point_r1;
                        enemy_gvg_point = schedule.enemy_gvg_point_r1;

                        get_gvg_win_point_r1 = schedule.get_gvg_win_point_r1;
                        enemy_gvg_win_point_r1 = schedule.enemy_gvg_win_point_r1;
                        break;
                    case 1:
                        get_gvg_point = schedule.get_gvg_point_r2;
                        enemy_gvg_point = schedule.enemy_gvg_point_r2;

                        get_gvg_win_point_r1 = schedule.get_gvg_win_point_r2;
                        enemy_gvg_win_point_r1 = schedule.enemy_gvg_win_point_r2;
                        break;
                    case 2:
                        get_gvg_point = schedule.get_gvg_point_r3;
                        enemy_gvg_point = schedule.enemy_gvg_point_r3;

                        get_gvg_win_point_r1 = schedule.get_gvg_win_point_r3;
                        enemy_gvg_win_point_r1 = schedule.enemy_gvg_win_point_r3;
                        break;
                }

                // Uses NGUI colour markup, with [-] closing each colour. The ally's count (7AB8FB)
                // goes on the ally's side. Example: ally on the left with 2 round wins against 1
                // gives "[7AB8FB]2[-]‐[FE8A8A]1[-]".
                m_Labels["RoundScore"].text =
                    (IsAllyLeft(map_index) ? "[7AB8FB]" + get_gvg_win_point_r1 : "[FE8A8A]" + enemy_gvg_win_point_r1)
                    + "[-]‐"
                    + (IsAllyLeft(map_index) ? "[FE8A8A]" + enemy_gvg_win_point_r1 : "[7AB8FB]" + get_gvg_win_point_r1)
                    + "[-]";

                // Sums over all three rounds, whichever round is selected. left_round_num is the
                // ally's total and goes to the ally's side.
                int left_round_num = schedule.get_gvg_win_point_r1 + schedule.get_gvg_win_point_r2 + schedule.get_gvg_win_point_r3;
                int right_round_num = schedule.enemy_gvg_win_point_r1 + schedule.enemy_gvg_win_point_r2 + schedule.enemy_gvg_win_point_r3;

                if(IsAllyLeft(map_index))
                {
                    m_Numbers["LRoundPointValue"].m_Value = left_round_num;
                    m_Numbers["RRoundPointValue"].m_Value = right_round_num;
                }
                else
                {
                    m_Numbers["LRoundPointValue"].m_Value = right_round_num;
                    m_Numbers["RRoundPointValue"].m_Value = left_round_num;
                }
            }

            //勝敗
            DrawIssue(map_index);

            // The ally side decides where points, font, name and flag go. The ally name comes from
            // UserBase and the opponent name from the schedule entry.
            if (IsAllyLeft(map_index))
            {
                m_Numbers["LPoint"].m_Value = get_gvg_point;
                m_Numbers["LPoint"].m_SpriteName = AllyNumberFont;

                m_Numbers["RPoint"].m_Value = enemy_gvg_point;
                m_Numbers["RPoint"].m_SpriteName = EnemyNumberFont;

                m_Labels["LeftGuildName"].text = dataContainer.UserBase.clan_name;
                m_Labels["RightGuildName"].text = schedule.clan_name;

                m_Sprites["LFlag"].spriteName = VSIconBlue;
                m_Sprites["RFlag"].spriteName = VSIconRed;
            }
            else
            {
                m_Numbers["LPoint"].m_Value = enemy_gvg_point;
                m_Numbers["LPoint"].m_SpriteName = EnemyNumberFont;

                m_Numbers["RPoint"].m_Value = get_gvg_point;
                m_Numbers["RPoint"].m_SpriteName = AllyNumberFont;

                m_Labels["LeftGuildName"].text = schedule.clan_name;
                m_Labels["RightGuildName"].text = dataContainer.UserBase.clan_name;

                m_Sprites["LFlag"].spriteName = VSIconRed;
                m_Sprites["RFlag"].spriteName = VSIconBlue;
            }

            // Runs only outside a battle in progress, after the points are drawn.
            EnableBaseIcon(map_index);
        }
        
        // A curtain covers every round panel except the selected one.
        UISprite[] curtain_sprites = { m_Sprites["Round1Curtain"], m_Sprites["Round2Curtain"], m_Sprites["Round3Curtain"] };
        for (int i = 0; i < curtain_sprites.Length; i++)
        {
            curtain_sprites[i].gameObject.SetActive(i != map_index);
        }

        //自陣、他陣の表示
        string[] base_index = { "A", "B", "C", "D", "E", "F", "G", "H", "I"};
        var offset_index = 1;
        for (int i = 0; i < base_index.Length; i++)
        {
            var node = GetRoundMapData(map_index, m_CurrentRound).element_list[i + offset_index];
            var base_mark = m_Sprites["BaseMark" + base_index[i]];
            // Owner -1 is neutral, the user's clan is ally, and any other clan is enemy.
            if(node.clan_id == -1)
            {
                base_mark.spriteName = TopBaseIconNeutral;
            }
            else if(node.clan_id == dataContainer.ClanTop.clan_id)
            {
                base_mark.spriteName = TopBaseIconAlly;

            }
            else
            {
                base_mark.spriteName = TopBaseIconEnemy;
            }
        }
    }

    /// <summary>
    /// 勝敗アイコンの表示
    /// </summary>
    /// <param name="map_index">リストから取ってきたデータのインデックス</param>
    void DrawIssue(int map_index)
    {
        // The "Result" sprite is optional here; without it the method returns without touching
        // round object 3.
        UISprite result;
        if (m_Sprites.TryGetValue("Result", out result) == false)
        {
            return;
        }

        GvgTodayScheduleListContainer schedule = m_MapDatas[map_index].m_GvgSchedule;
        // A positive gvg_time_end for this index hides the result icon and round object 3.
        // Otherwise the icon is taken from schedule.status, and any status other than win or lose
        // shows as draw.
        if (dataContainer.GvgInfo.gvg_time_end[map_index] > 0)
        {
            result.gameObject.SetActive(false);
            m_RoundGvgObject[3].SetActive(false);
        }
        else
        {
            result.gameObject.SetActive(true);
            //表示名・spriteを設定
            if (schedule.status == GvgConst.GVG_RESULT_WIN)
            {
                result.spriteName = ResultWin;
            }
            else if (schedule.status == GvgConst.GVG_RESULT_LOSE)
            {
                result.spriteName = ResultLose;
            }
            else
            {
                result.spriteName = ResultDraw;
            }
            if (IsEvent)
            {
                m_RoundGvgObject[3].SetActive(true);
            }
        }
    }

    /// <summary>
    /// メニュー終了
    /// </summary>
    public override void End()
    {
        // Only hides the menu; m_MapDatas and the instantiated backgrounds stay until the next
        // schedule response destroys them.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// ポップアップが開いているかどうか
    /// </summary>
    bool PopupCheck()
    {
        // True while any popup counted by PopupBase is open.
        if (PopupBase.PopupBaseTotal() > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 戻る処理
    /// </summary>
    public override bool Prev()
    {
        // Going back is allowed only with no popup open. Returning false tells the caller that
        // nothing happened.
        if (PopupCheck() == false)
        {
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            MyPageTransControl.Instance.Back();

            return true;
        }

        return false;
    }

    /// <summary>
    /// Requests GVGMapData.xml. complete runs even when Rescode is not 0, so LoadMapBG still
    /// starts, with whatever paths were parsed. Communication errors retry through get_xml.
    /// </summary>
    private void LoadXml(Action complete = null)
    {
        Action get_xml = null;
        get_xml = () =>
        {
            WaitIcon.Go();
            dataContainer.Cm.setTask(
                    dataContainer.Con.GetLayoutXml(
                        "GVGMapData.xml",
                        (res) =>
                        {
                            // The task is finished before parsing, so a parse exception does not
                            // leave it open.
                            dataContainer.Cm.finish();
                            if (res.Rescode == 0)
                            {
                                DecompressSwitching(res.XmlData);
                            }
                            if (complete != null)
                            {
                                complete();
                            }
                        },
                        PopupError.GetHandler(get_xml),
                        () =>
                        {}, WaitIcon.Progress));
        };

        get_xml();
    }

    /// <summary>
    /// Reads the text of the root's Version child; only "0.1" is parsed. Any other version leaves
    /// paths and positions unset.
    /// </summary>
    private void DecompressSwitching(string xml_text)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml_text);
        XmlElement element = doc.DocumentElement;

        string version = element["Version"].InnerText;
        switch (version)
        {
            case "0.1":
                DecompressXmlVer_0_1(xml_text);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Two passes over the document: GVGMapBG elements give background paths, and GVGMapLayout
    /// elements give node positions, with id -1 as the default layout.
    /// </summary>
    private void DecompressXmlVer_0_1(string xml_text)
    {
        //xmlファイルの読み込み
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml_text);
        XmlElement element = doc.DocumentElement;

        //属性値を取得する関数
        Func<XmlNode, string, string> Attribute = (_node, _key) =>
        {
            // A missing attribute gives an empty string, which fails the TryParse calls below, so
            // that node is skipped.
            return (_node.Attributes[_key] != null ? _node.Attributes[_key].Value : string.Empty);
        };

        // A GVGMapBG's id is matched against each entry's round-1 gvg_map.map_bg_id, so several
        // entries can share one path.
        XmlNodeList map_bg = element.GetElementsByTagName("GVGMapBG");
        foreach (XmlNode node in map_bg)
        {
            if (!node.HasChildNodes)
            {
                continue;
            }
            int map_bg_id;
            if (!int.TryParse(Attribute(node, "id"), out map_bg_id))
            {
                continue;
            }
            //IDが一致するものを探す
            MapData[] map_data = Array.FindAll(m_MapDatas, (x) => { return x.m_GvgSchedule.gvg_map.map_bg_id == map_bg_id; });
            if (map_data == null)
            {
                continue;
            }

            foreach (MapData data in map_data)
            {
                //mapIDを見つけたら、AssetBundleのパスを取得しにいく
                XmlNode map_bg_node = node.SelectSingleNode("AssetBundle");
                if (map_bg_node == null)
                {
                    continue;
                }

                string pass = Attribute(map_bg_node, "path");
                if (string.IsNullOrEmpty(pass))
                {
                    continue;
                }

                data.m_MapBGPath = pass;
            }

            //nullが０であれば終了
            if (Array.TrueForAll(m_MapDatas, (x) => { return string.IsNullOrEmpty(x.m_MapBGPath) == false; }))
            {
                // Scanning stops once every entry has a non-empty path.
                break;
            }
        }

        //レイアウト
        XmlNodeList map_layout = element.GetElementsByTagName("GVGMapLayout");
        // Taken from the first GVGMapLayout with id -1 that has at least one valid Base; later
        // defaults are ignored.
        Vector3[] default_pos = null;
        Debug.Log("layout1");
        foreach (XmlNode node in map_layout)
        {
            if (!node.HasChildNodes)
            {
                continue;
            }
            int map_id;
            if (!int.TryParse(Attribute(node, "id"), out map_id))
            {
                continue;
            }

            if (map_id == -1)
            {
                //デフォルト座標
                if (default_pos != null)
                {
                    continue;
                }
                //デフォルトの座標を設定
                XmlNodeList world_base = node.SelectNodes("Base");
                List<Vector3> vec = new List<Vector3>();

                foreach (XmlNode base_node in world_base)
                {
                    float x;
                    // A Base with an unparsable x or y is dropped, which moves the later points
                    // down one index. Example: (1,2), a bad one, (5,6) gives [(1,2),(5,6)], so
                    // node 1 gets (5,6).
                    if (!float.TryParse(Attribute(base_node, "x"), out x))
                    {
                        continue;
                    }

                    float y;
                    if (!float.TryParse(Attribute(base_node, "y"), out y))
                    {
                        continue;
                    }

                    vec.Add(new Vector3(x, y, 0f));
                }

                if (vec.Count == 0)
                {
                    continue;
                }

                default_pos = vec.ToArray();
                continue;
            }

            //IDが一致するものを探す
            MapData[] map_data = Array.FindAll(m_MapDatas, (x) => { return x.m_GvgSchedule.gvg_map.map_bg_id == map_id; });
            if (map_data.Length == 0)
            {
                continue;
            }

            foreach (MapData data in map_data)
            {
                if (map_id != data.m_GvgSchedule.gvg_map.map_bg_id)
                {
                    continue;
                }
                XmlNodeList list = node.SelectNodes("Base");
                List<Vector3> vec = new List<Vector3>();

                foreach (XmlNode base_node in list)
                {
                    float x;
                    if (!float.TryParse(Attribute(base_node, "x"), out x))
                    {
                        continue;
                    }

                    float y;
                    if (!float.TryParse(Attribute(base_node, "y"), out y))
                    {
                        continue;
                    }

                    vec.Add(new Vector3(x, y, 0f));
                }

                if (vec.Count == 0)
                {
                    continue;
                }

                Debug.Log("layout3");
                // A later GVGMapLayout with the same id overwrites these positions, unless the
                // loop has already stopped.
                data.m_Poss = vec.ToArray();
            }

            //nullが０であれば終了
            if (Array.TrueForAll(m_MapDatas, (x) => { return x.m_Poss != null; }))
            {
                // Stops once every entry has positions.
                break;
            }
        }

        //設定しなかった座標はデフォルト座標を使う
        foreach (MapData data in m_MapDatas)
        {
            // Entries without a layout of their own get the default; if there was no default,
            // m_Poss stays null.
            if (data.m_Poss == null)
            {
                data.m_Poss = default_pos;
            }
        }
    }

    /// <summary>
    /// Rounds 0, 1 and 2 map to gvg_map, gvg_map_r2 and gvg_map_r3; any other value falls back to
    /// gvg_map.
    /// </summary>
    LitJson.CalreTo.GvgMapContainer GetRoundMapData(int _map, int _round)
    {
        switch (_round)
        {
            case 0:
                return m_MapDatas[_map].m_GvgSchedule.gvg_map;
            case 1:
                return m_MapDatas[_map].m_GvgSchedule.gvg_map_r2;
            case 2:
                return m_MapDatas[_map].m_GvgSchedule.gvg_map_r3;
        }
        return m_MapDatas[_map].m_GvgSchedule.gvg_map;
    }
}
