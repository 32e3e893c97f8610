/*
 * Shows a long ranking with a fixed pool of nine GvGRankNode rows. SetListInit creates the pool
 * once, frees every node and sizes the scroll content at 57 per entry. Each Update derives the
 * first visible entry from the panel's y position, frees nodes whose entry left the nine-row
 * window and gives free nodes to entries not yet shown. m_RankNodesToLocalDataIndex maps each node
 * slot to an entry index, with -1 meaning free, and RankingWindow must be set before any row is
 * tapped because the click handlers close it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 総合戦闘力・デュエルランキングの一覧（CombatRankingWindow の中に置く）
/// CombatRankingWindow fills m_ViewList from the server and calls SetListInit; rows are pooled
/// GvGRankNode nodes filled as the list scrolls, like GVGMenuMonthRanking.
/// </summary>
public class OtherMenuProfileCombatRanking : MonoBehaviour
{
    /// <summary>
    /// Pool size and window length are equal, so a visible entry always finds a free node.
    /// </summary>
    const int ViewNodeNum = 9;
    const int RankNodeHeight = 57;
    const int RankPointTypeNone = 2;    // 数値のみ表示

    List<GvGRankNode> m_RankNodes = new List<GvGRankNode>();
    /// <summary>
    /// Parallel to m_RankNodes: slot i holds the m_ViewList index that node i shows, or -1.
    /// </summary>
    int[] m_RankNodesToLocalDataIndex = new int[0];
    [SerializeField] UIPanel m_RankPanel;
    [SerializeField] UIScrollView m_RankPanelScroll;
    [SerializeField] UIWidget m_TotalHeight;
    [SerializeField] UISlider m_RankSliderBar;
    [SerializeField] UIWidget m_SliderBack;
    [SerializeField] UIWidget m_SliderFore;
    public GuildRankingContainer[] m_ViewList = new GuildRankingContainer[0];

    CombatRankingWindow m_RankingWindow = null;

    //-------------------------------------------
    public CombatRankingWindow RankingWindow
    {
        set { m_RankingWindow = value; }
    }

    //-------------------------------------------
    public static OtherMenuProfileCombatRanking GetInstance(Transform parent = null)
    {
        string resource_path = "Prefabs/MyPage/Other/CombatRankingMenu";
        var prefab = Resources.Load<OtherMenuProfileCombatRanking>(resource_path);
        var instance = Instantiate<OtherMenuProfileCombatRanking>(prefab);
        if (parent != null)
        {
            instance.transform.parent = parent;
        }
        instance.transform.localPosition = Vector3.zero;
        instance.transform.localScale = Vector3.one;

        return instance;
    }

    //-------------------------------------------
    void Update()
    {
        UpdateNode();
    }

    //-------------------------------------------
    // 一覧の作り直し（m_ViewList を設定した後に呼ぶ）
    public void SetListInit()
    {
        // Creates only the missing nodes, so later calls reuse the pool of nine.
        for (int i = m_RankNodes.Count; i < ViewNodeNum; ++i)
        {
            GvGRankNode node = GvGRankNode.GetInstance(m_RankPanel.transform);
            node.SetScrollView(m_RankPanelScroll);
            m_RankNodes.Add(node);
        }

        m_RankNodesToLocalDataIndex = new int[m_RankNodes.Count];
        for (int i = 0; i < m_RankNodes.Count; ++i)
        {
            m_RankNodes[i].gameObject.SetActive(false);
            m_RankNodesToLocalDataIndex[i] = -1;
        }

        // With 10 entries the height is 570, and the widget moves to y = -(285 - 28) = -257.
        m_TotalHeight.height = m_ViewList.Length * RankNodeHeight;
        float pos = m_TotalHeight.height / 2 - 28;
        m_TotalHeight.transform.localPosition = new Vector3(0, -pos, 0);

        // Resets the scroll position to match the resized content.
        m_RankPanelScroll.ResetPosition();
    }

    //-------------------------------------------
    // 表示範囲を外れたノードを空ける
    void NodeActiveManager(int top_data_index)
    {
        for (int i = 0; i < m_RankNodesToLocalDataIndex.Length; ++i)
        {
            int index = m_RankNodesToLocalDataIndex[i];
            // Free slots and slots whose entry lies in [top, top + 9) stay; for example, top 5
            // keeps entries 5 to 13.
            if (index == -1 || (top_data_index <= index && index < top_data_index + ViewNodeNum))
            {
                continue;
            }
            m_RankNodesToLocalDataIndex[i] = -1;
            m_RankNodes[i].gameObject.SetActive(false);
        }
    }

    //-------------------------------------------
    void UpdateNode()
    {
        int top_data_index = GetTopDataIndex();
        // An empty or null list leaves all nodes as they are.
        if (top_data_index == -1)
        {
            return;
        }
        NodeActiveManager(top_data_index);

        // 表示範囲のまだ出していないデータを空いたノードに割り当てる
        for (int data_index = top_data_index; data_index < top_data_index + ViewNodeNum && data_index < m_ViewList.Length; ++data_index)
        {
            // An entry already on a node is skipped, so each entry gets at most one node.
            if (Array.Exists(m_RankNodesToLocalDataIndex, x => x == data_index))
            {
                continue;
            }
            int node_index = Array.IndexOf(m_RankNodesToLocalDataIndex, -1);
            if (node_index == -1)
            {
                // No free slot is left; the remaining entries wait for a later frame.
                return;
            }
            m_RankNodesToLocalDataIndex[node_index] = data_index;
            SetNode(node_index);
        }
    }

    //-------------------------------------------
    void SetNode(int node_index)
    {
        var node = m_RankNodes[node_index];
        var rank_data = m_ViewList[m_RankNodesToLocalDataIndex[node_index]];
        if (rank_data == null)
        {
            // A null entry keeps its slot reserved, but its node stays hidden and is not retried
            // until that slot is freed.
            return;
        }

        // Marks the row as the current user's own.
        bool rank_hit = (rank_data.user_id == dataContainer.UserBase.user_id);

        // 顔：プロフィールへ
        Action<long> face_click = (long user_id) =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            if (user_id == dataContainer.UserBase.user_id)
            {
                MyPageTransControl.Instance.Trans("MyProfileMenu", null);
            }
            else
            {
                MyPageTransControl.Instance.Trans("OtherProfileMenuID", user_id);
            }
            // The ranking window closes after every face tap, whether the row is your own or
            // another user's.
            m_RankingWindow.close();
        };

        // ギルド：ギルド情報を取得して詳細を出す
        Action guild_btn = null;
        // Assigned after declaration so it can pass itself to RankingError.
        guild_btn = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

            WaitIcon.Go(0.8f);
            dataContainer.Cm.setTask(dataContainer.Con.GetClanInfo(rank_data.clan_id,
                (CalreTo.LordeNo.GetClanInfoResponse ClanRes) =>
                {
                    dataContainer.Cm.finish();
                    WaitIcon.Stop();

                    // An empty ClanInfo list gives an informational popup and no detail window.
                    if (ClanRes.ClanInfo.Count == 0)
                    {
                        new PopupMessage.Builder().
                            setTitle("確認").
                            setText("ギルドが解散されている為\n" +
                                    "表示することができません。").
                            addButton(PopupButton.typeClose, null).
                            open();
                        return;
                    }
                    LitJson.CalreTo.ClanListContainer clan_data = ClanRes.ClanInfo[0];

                    // The member list, leader face and emblem actions each close the ranking
                    // window after moving on; the leader action reuses face_click.
                    GuildDetailInfoWindow.Open(clan_data,
                        () => {
                            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                            MyPageTransControl.Instance.Trans("OtherGuildMemberMenuID", clan_data.clan_id);
                            m_RankingWindow.close();
                        },
                        () => { face_click(clan_data.leader_user_id); },
                        () => {
                            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                            MyPageTransControl.Instance.Trans("GuildEmblemMenuID", clan_data.clan_id);
                            m_RankingWindow.close();
                        });
                }, m_RankingWindow.RankingError(guild_btn), delegate(){}, WaitIcon.Progress));
        };

        // Rows sit 57 apart by entry index; for example, entry 4 is at y = -228.
        float y = m_RankNodesToLocalDataIndex[node_index] * RankNodeHeight;
        node.transform.localPosition = new Vector3(0, -y, 0);
        node.gameObject.SetActive(true);
        node.Initialize(rank_data, rank_hit, false, RankPointTypeNone, () => { face_click(rank_data.user_id); }, guild_btn);
    }

    //-------------------------------------------
    int GetTopDataIndex()
    {
        if (m_ViewList == null || m_ViewList.Length == 0)
        {
            return -1;
        }

        // Integer division after the offset: y = 285 gives (285 - 114) / 57 = 3, and the result is
        // then clamped to 0..Length - 1, so y = 100 gives 0.
        int top_data_index = ((int)(m_RankPanel.transform.localPosition.y - 114) / RankNodeHeight);
        top_data_index = Math.Max(0, Math.Min(top_data_index, m_ViewList.Length - 1));
        return top_data_index;
    }

    //-------------------------------------------
    // 一覧の表示範囲とスクロールバーの大きさ（自分の順位の表示有無で変わる）
    public void SetSize(float range_size, int back_size, int fore_size)
    {
        // Only the clip height changes; the clip's position and width are kept.
        Vector4 clip = m_RankPanel.baseClipRegion;
        clip.w = range_size;
        m_RankPanel.baseClipRegion = clip;
        m_SliderBack.height = back_size;
        m_SliderFore.height = fore_size;
    }

    public float GetSliderValue()               { return m_RankSliderBar.value; }
    public void  SetSliderValue( float  value ) { m_RankSliderBar.value = value; }
}
