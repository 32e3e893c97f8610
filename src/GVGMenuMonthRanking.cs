/*
 * Shows a monthly ranking as a recycled scroll list. A pool of nine row nodes sits over a content
 * widget sized to hold every entry of m_ViewList, and each frame rows that scroll out of the
 * visible range are freed and given to entries that have come into it. Awake builds the pool and
 * sets up the scroll view, SetListParam switches between user and guild lists and rebuilds it, and
 * Update keeps the rows filled. Each row gets a tap action that opens a profile, and a guild
 * action that fetches clan info from the server and opens a detail window. Both carry return
 * actions that reopen the ranking window from its getters.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;
using CalreTo;


public class GVGMenuMonthRanking : MonoBehaviour
{
    /// <summary>
    /// Size of the row pool: only this many nodes exist however long m_ViewList is, and
    /// NodeActiveManager keeps rows within a window this many entries tall.
    /// </summary>
    const int ViewNodeNum = 9;
    /// <summary>
    /// Vertical pitch of one row, shared by row placement, content height and the scroll-to-index
    /// conversion in GetTopDataIndex.
    /// </summary>
    const int RankNodeHeight = 57;

    /// <summary>
    /// Pooled rows; InitRankNode only tops this up to ViewNodeNum, so repeated calls reuse existing
    /// nodes.
    /// </summary>
    List<GvGRankNode> m_RankNodes = new List<GvGRankNode>();
    /// <summary>
    /// Parallel to m_RankNodes: slot i holds the m_ViewList index row i shows, or -1 when the row
    /// is free and hidden. UpdateNode only assigns indices that GetViewDataIndex reports as
    /// unshown, so no index fills two slots.
    /// </summary>
    int[] m_RankNodesToLocalDataIndex;
    [SerializeField] UIPanel m_RankPanel;
    [SerializeField] UIScrollView m_RankPanelScroll;
    [SerializeField] UIWidget m_TotalHeight;
    [SerializeField] UISlider m_RankSliderBar;
    /// <summary>
    /// InitRankNode reads this length for the content height, so assign the list before calling
    /// SetListParam.
    /// </summary>
    public GuildRankingContainer[] m_ViewList = new GuildRankingContainer[0];
    
    /// <summary>
    /// When false, the player's own row is found by user_id; when true, by clan_id.
    /// </summary>
    bool  m_ListGuldMode = false;
    int   m_ListPointType = 0;
    GVGMonthRankingWindow m_RankingWindow = null;

    //-------------------------------------------
    public GVGMonthRankingWindow RankingWindow
    {
        // Tap actions, return actions and SetMyRankingChange all dereference this window, so it
        // must be set before rows are used.
        set { m_RankingWindow = value; }
    }

    //-------------------------------------------
    public static GVGMenuMonthRanking GetInstance(Transform parent = null)
    {
        string resource_path = "Prefabs/MyPage/Guild/GVGRankingMenu";
        var prefab = Resources.Load<GVGMenuMonthRanking>(resource_path);
        var instance = Instantiate<GVGMenuMonthRanking>(prefab);
        if (parent != null)
        {
            instance.transform.parent = parent;
        }
        // Local position and scale are reset after reparenting so the menu sits at the parent's
        // origin at unit scale.
        instance.transform.localPosition = Vector3.zero;
        instance.transform.localScale = Vector3.one;

        return instance;
    }

    //-------------------------------------------
    void Awake()
    {
        m_ListGuldMode = false;
        m_ListPointType = 0;
        // Begin activates the object again within this same Awake call chain.
        gameObject.SetActive(false);
        GetUserRankList();
    }

    //-------------------------------------------
    void GetUserRankList()
    {
        Debug.Log("GetCardQuestList Start.\n");

        //----------------------------------------------
        // イベント通信省略
        Action good = null;
        good = () =>
        {
            return;
        };
        // The callback does nothing, so Begin runs at once inside Awake without waiting on any
        // request.
        good();

        //----------------------------------------------
        Begin();
    }

    //-------------------------------------------
    void Begin()
    {
        gameObject.SetActive(true);

        InitRankNode();

        // After InitRankNode resizes the content widget, the bounds are recalculated and the view
        // is clamped at once so it starts inside the new content area.
        m_RankPanelScroll.DisableSpring();
        m_RankPanelScroll.InvalidateBounds();
        m_RankPanelScroll.RestrictWithinBounds(true);
    }

    //-------------------------------------------
    public void Reset()
    {
        m_RankPanelScroll.ResetPosition();
    }

    //-------------------------------------------
    void Update()
    {

        UpdateNode();
    }

    //-------------------------------------------
    void InitRankNode()
    {
        // Starts from the current count, so only missing rows are created.
        for (int i = m_RankNodes.Count; i < ViewNodeNum; ++i)
        {
            GvGRankNode node = null;
            node = GvGRankNode.GetInstance(m_RankPanel.transform);

            node.MonhRanking = this;
            node.SetScrollView(m_RankPanel.GetComponent<UIScrollView>());
            m_RankNodes.Add(node);
        }

        // Each call clears every mapping and hides every row; the next Update refills them from
        // the current list and mode.
        m_RankNodesToLocalDataIndex = new int[m_RankNodes.Count];

        for (int i = 0; i < m_RankNodes.Count; ++i)
        {
            m_RankNodes[i].gameObject.SetActive(false);
            m_RankNodesToLocalDataIndex[i] = -1;
        }

        // Example: 20 entries give height 1140, so pos = 570 - 28 = 542 and the widget is placed
        // at y = -542, while row 0 sits at y = 0. height is an int, so an odd total is halved with
        // truncation.
        m_TotalHeight.height = m_ViewList.Length * RankNodeHeight;
        float pos = m_TotalHeight.height / 2 - 28;
        m_TotalHeight.transform.localPosition = new Vector3(0, -pos, 0);

        // 再度リセットする
        m_RankPanelScroll.ResetPosition();
    }

    //-------------------------------------------
    void NodeActiveManager()
    {
        // A -1 from GetTopDataIndex skips recycling and leaves every row as it is.
        int top_datiIndex = GetTopDataIndex();
        if (top_datiIndex == -1)
        {
            return;
        }

        for (int i = 0; i < m_RankNodesToLocalDataIndex.Length; ++i)
        {
            // 不動ノード除去
            if (m_RankNodesToLocalDataIndex[i] == -1)
            {
                continue;
            }

            // 表示中であれば除去しない
            if (top_datiIndex <= m_RankNodesToLocalDataIndex[i] &&
                m_RankNodesToLocalDataIndex[i] < top_datiIndex + ViewNodeNum)
            {
                continue;
            }

            // Example: with top index 3 the kept window is 3..11, so a row showing 1 is freed here
            // and its node hidden.
            m_RankNodesToLocalDataIndex[i] = -1;
            m_RankNodes[i].gameObject.SetActive(false);
        }
    }

    //-------------------------------------------
    bool IsViewDataIndex(int index)
    {
        return Array.Exists(m_RankNodesToLocalDataIndex, x => x == index);
    }

    //-------------------------------------------
    int GetViewDataIndex()
    {
        int top_datiIndex = GetTopDataIndex();
        if (top_datiIndex == -1)
        {
            return -1;
        }

        // The search covers as many indices as there are rows, starting at the top, and returns
        // the first one no row shows, so rows fill from the top down.
        for (int i = top_datiIndex; i < top_datiIndex + m_RankNodesToLocalDataIndex.Length; ++i)
        {
            if (IsViewDataIndex(i))
            {
                continue;
            }
            return i;
        }

        return -1;
    }

    //-------------------------------------------
    void UpdateNode()
    {
        NodeActiveManager();

        // At most eight rows are filled per frame, so after a jump that frees all nine, the last
        // one is filled on the next frame.
        for (int i = 0; i < ViewNodeNum - 1; ++i)
        {
            int data_index = GetViewDataIndex();
            if (data_index == -1)
            {
                return;
            }

            // Stopping at the list end keeps rows past the last entry hidden.
            if (data_index >= m_ViewList.Length)
            {
                return;
            }

            // view が進んだ分のデータを見る
            for (int j = 0; j < m_RankNodesToLocalDataIndex.Length; ++j)
            {
                // The index goes to the first free slot; if none is free, this pass assigns
                // nothing.
                if (m_RankNodesToLocalDataIndex[j] == -1)
                {
                    m_RankNodesToLocalDataIndex[j] = data_index;
                    SetNode(j);
                    break;
                }
            }
        }
    }


    //-------------------------------------------
    void SetNode(int node_index)
    {
        var node = m_RankNodes[node_index];
        int rank_arry_index = m_RankNodesToLocalDataIndex[node_index];

        if (m_ViewList.Length <= 0)
        {
            return;
        }

        if (rank_arry_index < 0)
        {
            return;
        }

        // ユーザのランクデータ作成
        var rank_data = m_ViewList[rank_arry_index];
        if (rank_data == null)
        {
            return;
        }

        // rank_hit marks the row for the node and picks between the own-profile and other-profile
        // screens.
        bool rank_hit = false;
        if(m_ListGuldMode == false)
        {
            if(rank_data.user_id == dataContainer.UserBase.user_id)
            {
                rank_hit = true;
            }
        }
        else
        {
            if(rank_data.clan_id == dataContainer.UserBase.clan_id)
            {
                rank_hit = true;
            }
        }

        Action node_btn = new Action( () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

            // The window getters are read when dest_act runs, not at the moment the row is tapped.
            Action dest_act = new Action(() =>
            {
                GVGMonthRankingWindow.ReOpen( m_RankingWindow.GetYear(),
                                              m_RankingWindow.GetMonh(),
                                              m_RankingWindow.IsUserTab(),
                                              m_RankingWindow.IsOldRank(),
                                              m_RankingWindow.GetUserTabID(),
                                              m_RankingWindow.GetGuildTabID(),
                                              m_RankingWindow.GetSliderValue() );
            });

            if ( rank_hit )
            {
                // Both branches pass rank_data.user_id, also in guild mode; only the screen name
                // differs.
                MyPageTransControl.Instance.Trans( "GvGRankingMyProfile", new MyPageTransControl.GVG_RANKING_INFO( rank_data.user_id, dest_act ) );
            }
            else
            {
                MyPageTransControl.Instance.Trans( "GvGRankingOtherProfile", new MyPageTransControl.GVG_RANKING_INFO( rank_data.user_id, dest_act ) );
            }

            m_RankingWindow.close();
        });

        // Declared before assignment so the lambda can pass itself to RankingError below; C# does
        // not let a lambda refer to the variable it initialises.
        Action guild_btn = null;
        guild_btn = () =>
        {
            CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );

            // A clan_id of -1 shows the same popup as an empty server reply, without sending a
            // request.
            if( rank_data.clan_id == -1 )
            {
                new PopupMessage.Builder().
                    setTitle("確認").
                    setText("ギルドが解散されている為\n" +
                            "表示することができません。").
                    addButton(PopupButton.typeClose, null).
                    open();
                return;
            }

            WaitIcon.Go(0.8f);
            dataContainer.Cm.setTask( dataContainer.Con.GetClanInfo( rank_data.clan_id,
                ( CalreTo.LordeNo.GetClanInfoResponse GvgClanRes ) =>
                {
                    // The task is finished and the wait icon stopped before any branch, including
                    // the empty-reply popup.
                    dataContainer.Cm.finish();
                    WaitIcon.Stop();

                    if(GvgClanRes.ClanInfo.Count == 0)
                    {
                        new PopupMessage.Builder().
                            setTitle("確認").
                            setText("ギルドが解散されている為\n" +
                                    "表示することができません。").
                            addButton(PopupButton.typeClose, null).
                            open();
                        return;
                    }
                    // Only the first returned clan is used.
                    LitJson.CalreTo.ClanListContainer clan_data = GvgClanRes.ClanInfo[0];

                    Action ret_act = new Action( () =>
                    {
                        GVGMonthRankingWindow.ReOpen( m_RankingWindow.GetYear(),
                                                      m_RankingWindow.GetMonh(),
                                                      m_RankingWindow.IsUserTab(),
                                                      m_RankingWindow.IsOldRank(),
                                                      m_RankingWindow.GetUserTabID(),
                                                      m_RankingWindow.GetGuildTabID(),
                                                      m_RankingWindow.GetSliderValue() );
                    });

                    // メンバークリック
                    Action<long> member_act = new Action<long>( ( guild_id ) =>
                    {
                        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

                        MyPageTransControl.Instance.Trans( "GvGRankingOtherMemberMenuID",
                                                           new MyPageTransControl.GVG_RANKING_INFO( guild_id, ret_act ) );
                        m_RankingWindow.close();
                    });

                    // 顔アイコンクリック
                    Action<long> face_click = new Action<long>( ( leader_user_id ) =>
                    {
                        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

                        if( leader_user_id == dataContainer.UserBase.user_id )
                        {
                            MyPageTransControl.Instance.Trans( "GvGRankingMyProfile",
                                                               new MyPageTransControl.GVG_RANKING_INFO( leader_user_id, ret_act ) );
                        }
                        else
                        {
                            MyPageTransControl.Instance.Trans( "GvGRankingOtherProfile",
                                                               new MyPageTransControl.GVG_RANKING_INFO( leader_user_id, ret_act ) );
                        }

                        m_RankingWindow.close();
                    });

                    // エンブレムクリック
                    Action<long> emblem_click = new Action<long>( ( guild_id ) =>
                    {
                        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

                        // An emblem tap on clan id -1 plays the sound but neither changes screen
                        // nor closes the window.
                        if( guild_id != -1 )
                        {
                            MyPageTransControl.Instance.Trans( "GvGRankingEmblemMenuID",
                                                               new MyPageTransControl.GVG_RANKING_INFO( guild_id, ret_act ) );
                            m_RankingWindow.close();
                       }
                    });

                    // Each callback binds ids from clan_data, so the detail window's buttons act
                    // on the fetched clan.
                    GuildDetailInfoWindow.Open( clan_data,
                                                ()=>{ member_act( clan_data.clan_id ); },
                                                ()=>{ face_click( clan_data.leader_user_id ); },
                                                ()=>{ emblem_click( clan_data.clan_id ); } );

                },m_RankingWindow.RankingError(guild_btn),delegate(){}, WaitIcon.Progress));


        };

        float x = 0;
        // Example: a row showing entry 4 is placed at y = -228.
        float y = m_RankNodesToLocalDataIndex[node_index] * RankNodeHeight;
        node.transform.localPosition = new Vector3(x, -y, 0);
        node.gameObject.SetActive(true);
        // Mode and point type are read when the row is assigned, so a row keeps them until it is
        // reassigned.
        bool guild_mode = m_ListGuldMode;
        int  point_type = m_ListPointType;
        node.Initialize( rank_data, rank_hit, guild_mode, point_type, node_btn, guild_btn );
    }

    //-------------------------------------------
    int GetTopDataIndex()
    {
        if (m_ViewList == null)
        {
            return -1;
        }

        // The float is cast to int before dividing. Example: panel y 285 gives 171 / 57 = 3. A
        // panel y of 57 gives -57 / 57 = -1, which callers treat as no data.
        int top_data_index = ((int)(m_RankPanel.transform.localPosition.y - 114) / RankNodeHeight);
        // データ数が表示テーブル数未満であってもViewIndexが 0 になるように
        top_data_index = Math.Min(top_data_index, m_ViewList.Length - 1);
        return top_data_index;
    }

    //-------------------------------------------
    public void SetListParam( bool  guild_list,
                              int   point_type )
    {
        // Rebuilding after the change makes every row redraw with the new mode and point type on
        // the next Update.
        m_ListGuldMode = guild_list;
        m_ListPointType = point_type;

        InitRankNode();
    }

    public float GetSliderValue()               { return m_RankSliderBar.value; }
    public void  SetSliderValue( float  value ) { m_RankSliderBar.value = value; }

    //---------------------------------------------
    // マイランキング操作によるランキング表示変更
    //---------------------------------------------
    public void SetMyRankingChange()
    {
        // Forwarded unchanged to the owning window.
        m_RankingWindow.SetMyRankingChange();
    }
}
