/*
 * Shows one of two virtually scrolled lists, the player's badges or the player's cards, and
 * handles badge sale reservations and the sort and filter windows for both. Reset picks the list
 * from the Mode and builds an index array that maps each display row to a position in
 * dataContainer.UserBadgeList or UserCardList. It sorts that array with comparators that read
 * MyPageData settings, and it sizes a collider so the scroll view has one 146-unit row per entry.
 * Each frame Update frees pooled nodes whose rows have left a window around the scroll top, then
 * binds free nodes to the seven rows starting there, so each list has at most twenty node objects
 * however long it is. Reset must run before the sale and update members, because the index and
 * flag arrays are created there.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BadgeList : MonoBehaviour {
    /// <summary>
    /// Summay, PowerUp, Eject and Sale show the badge list, and User and UserEject show the card
    /// list; PowerUp, Sale and Eject also turn on the matching flag in each badge node's Param.
    /// </summary>
    public enum Mode
    {
        Summay,         // 一覧（詳細画面に遷移
        PowerUp,        // パワーアップ用の素材選択
        Eject,          // バッヂから除去用の素材選択
        Sale,           // 売却
        User,           // 一覧（詳細画面に遷移)
        UserEject,       // ユーザーリストからバッヂ除去用の素材選択
    }
    /// <summary>
    /// ActiveUpdate* keeps nodes only for rows within seven of the scroll top, which is at most 15
    /// rows, so this pool always has a free node for the seven rows that ViewUpdate* binds.
    /// </summary>
    private   const int             ViewNodeCount   = 20;           // 同時にリストに表示するノードの数
    /// <summary>
    /// Row r of either list is placed at local y = -146 * r, and each collider is 146 units tall
    /// per entry.
    /// </summary>
    private   const int             NodeHeight      = 146;          // ノードの高さ
    /// <summary>
    /// Chooses which list Update refreshes and which flags SetBadgeNode passes to nodes; only Reset
    /// sets it.
    /// </summary>
    private   Mode                  m_Mode;

    /// <summary>
    /// SetBadgeNum writes the badge count against the server maximum here, and the card branch of
    /// Reset writes the filtered card count over 250.
    /// </summary>
    [SerializeField]   private   UILabel         m_Num           = null;

    // バッヂリスト用のリソース
    [SerializeField]   private   UIPanel         m_BadgeListPanel            = null;
    [SerializeField]   private   UIScrollView    m_BadgeListScrollView       = null;
    /// <summary>
    /// Turned on together with m_BadgeListPanel and turned off while the card list is shown.
    /// </summary>
    [SerializeField]   private   BoxCollider     m_BadgeListScrollCollider   = null;
    /// <summary>
    /// Reset sizes it to 146 per badge so the scroll view's content spans the whole list, even
    /// though only pooled nodes exist.
    /// </summary>
    [SerializeField]   private   UIWidget        m_BadgeListCollider         = null;
    /// <summary>
    /// Pooled badge nodes, created in Reset up to ViewNodeCount and reused on later resets.
    /// </summary>
    private List<BadgeNode>                      m_BadgeNodeList             = new List<BadgeNode>();                                   // リストのノードオブジェクト
    /// <summary>
    /// Runs parallel to m_BadgeNodeList and holds the display row each node shows (not its
    /// UserBadgeList position), or -1 when the node is free.
    /// </summary>
    private List<int>                            m_BadgeNodeIndexList        = new List<int>();                                         // 各ノードが表示しているデータのインデックス格納用リスト
    /// <summary>
    /// Maps rows to data: row r shows dataContainer.UserBadgeList[m_LocalUserBadgeListIndex[r]].
    /// Reset rebuilds it as 0..n-1 and BadgeListSort reorders it in place.
    /// </summary>
    private int[]                                m_LocalUserBadgeListIndex;                                                             // 通信で取得したユーザのバッヂリストの並び順ローカル管理用変数

    // バッヂの売却用
    private bool[]                               m_IsSale;                                                           // 売却予定ならtrue
    /// <summary>
    /// Click callback given to Reset and passed to every badge node that SetBadgeNode binds.
    /// </summary>
    private System.Action<long>                  m_BadgeNodeFrameClick    = null;

    // ユーザーリスト用のリソース
    [SerializeField]   private   UIPanel         m_UserListPanel             = null;
    [SerializeField]   private   UIScrollView    m_UserListScrollView        = null;
    [SerializeField]   private   BoxCollider     m_UserListScrollCollider    = null;           
    /// <summary>
    /// Sized from the filtered card count, not from all cards.
    /// </summary>
    [SerializeField]   private   UIWidget        m_UserListCollider          = null;

    private List<BadgeUserNode>                  m_UserNodeList              = new List<BadgeUserNode>();                        // リストのノードオブジェクト
    /// <summary>
    /// Same layout as m_BadgeNodeIndexList: a display row per card node, or -1 when free.
    /// </summary>
    private List<int>                            m_UserNodeIndexList         = new List<int>();                                  // 各ノードが表示しているデータのインデックス格納用リスト
    /// <summary>
    /// Filtered and sorted subset of UserCardList positions; its length, not UserCardList.Length,
    /// is the number of card rows.
    /// </summary>
    private int[]                                m_LocalUserCardListIndex;                                                       // 通信で取得したユーザのカードリストの並び順ローカル管理用変数

    // カードリスト用のリソース
    private System.Action<long>                  m_UserNodeFrameClick        = null;
    /// <summary>
    /// Stored from Reset so that CardListSortAction can call Reset again with the same callbacks.
    /// </summary>
    private System.Action<long>                  m_UserNodeFaceClick         = null;
    private System.Action<long>                  m_UserNodeFacebackClick     = null;

    // ソートバー用
    [SerializeField]   private   UISprite        m_SortBar       = null;
    [SerializeField]   private   UISlider        m_Slider        = null;
    /// <summary>
    /// Frame shown only when the card list has an army or element filter; the badge list always
    /// hides it.
    /// </summary>
    [SerializeField]   private   UISprite        m_IsFiltering;

    // 売却予定の合計金額
    private int m_TotalPrise = 0;
    // 売却シーケンス
    public void SaleConfine(System.Action list_reload)
    {
        // 選択されたターゲットを抽出
        List<string> user_badge_ids = new List<string>();
        // Collects the user_badge_id strings of every flagged badge, walking rows in display
        // order. m_IsSale is indexed by UserBadgeList position, so each row is first mapped
        // through m_LocalUserBadgeListIndex; both arrays come from the same Reset, so their
        // lengths match.
        for (int i = 0; i < m_IsSale.Length; ++i)
        {
            int l_index = m_LocalUserBadgeListIndex[i];
            if ( m_IsSale[l_index] )
            {
                user_badge_ids.Add(dataContainer.UserBadgeList[l_index].user_badge_id.ToString());
            }
        }

        // The running total from SetSaleReserve is read once here, and the completion popup shows
        // this captured value rather than anything from the server response.
        int price = GetSaleReserveTotalPrise();
        // 売却シーケンスへ
        new PopupMessage.Builder()
            .setText("[000000]合計[ff0000]" + user_badge_ids.Count.ToString() + "[000000]個のアーティファクトを売却して\n[ff0000]" + price + "[000000]ユニと交換しますか？")
            .addButton(PopupButton.typeNo, null)
            .addButton(PopupButton.typeYes, (x) => {
                x.delayClose();

                // func is declared before it is assigned so the lambda can pass itself to
                // PopupError.GetHandler as the action tied to an error for this same request and
                // id list.
                System.Action func = null;
                func = () =>
                {
                    // 売却シーケンスに移る
                    WaitIcon.Go(0.8f);
                    dataContainer.Cm.setTask(dataContainer.Con.PayoutBadge(
                                                user_badge_ids, 
                                                (res) =>
							                    {
								                    // On success it stops the wait icon and finishes the
								                    // task, then replaces the local badge list and money
								                    // with the server's values.
								                    WaitIcon.Stop();
								                    dataContainer.Cm.finish();
								                    Debug.Log("PayoutBadge Complete.\n");
								                    dataContainer.UserBadgeList = res.UserBadgeList.ToArray();
								                    dataContainer.UserBase.money = res.Money;
                                                    // list_reload runs only after the new UserBadgeList
                                                    // and money are stored, so whatever it rebuilds sees
                                                    // the post-sale data.
                                                    list_reload();
                                                    new PopupMessage.Builder()
											            .setTitle("完了")
											            .setText("[ff0000]"+price+"[000000]ユニと交換しました。")
											            .addButton(PopupButton.typeClose, null)
											            .open();
							                    },
							                    PopupError.GetHandler(func),
							                    () => { },
							                    WaitIcon.Progress
							                    )
                                            );
                };
                func();
            })
            .open();
    }

    // 選択されたバッヂからで売却予約する
    public void SetSaleReserve(long id)
    {
        // Only a badge bound to a pooled node can be toggled, because the id is searched among the
        // nodes and not in UserBadgeList; if no bound node shows it, nothing changes.
        for ( int i = 0; i < m_BadgeNodeList.Count; i++ )
        {
            if ( m_BadgeNodeIndexList[i] == -1 ) 
            {
                continue;
            }

            BadgeNode l_node = m_BadgeNodeList[i];
            if ( l_node == null )
            {
                continue;
            }

            int l_index = m_BadgeNodeIndexList[i];
            // Converts the node's display row to a UserBadgeList position; the flag and the cost
            // are both looked up by that position.
            int l_local_index = m_LocalUserBadgeListIndex[l_index];
            LitJson.CalreTo.UserBadgeContainer l_target = dataContainer.UserBadgeList[l_local_index];

            if ( l_target.user_badge_id != id )
            {
                continue;
            }

            // 売却予定を切り替え
            m_IsSale[l_local_index] = !m_IsSale[l_local_index];
            // Toggling keeps m_TotalPrise equal to the summed cost of the flagged badges:
            // reserving costs 300 and 500 gives 800, and unreserving the 300 one leaves 500.
            if ( m_IsSale[l_local_index] )
            {
                m_TotalPrise += l_target.cost;
            }
            else
            {
                m_TotalPrise -= l_target.cost;
            }

            // Updates the node's own display so it matches the flag at once, without waiting for a
            // rebind.
            m_BadgeNodeList[i].SetSaleReserve(m_IsSale[l_local_index]);
            // Stops at the first match; SetBadgeNode binds each row to at most one node, so a
            // badge appears on one node only.
            break;
        }
    }

    // 売却予定のアーティファクトの個数を返す
    public int GetSaleReserveNum()
    {
        // Counts flagged entries across the whole array, so badges whose rows are off screen are
        // included.
        return Array.FindAll(m_IsSale, (x) => { return x; }).Length;
    }

    // 売却予定のアーティファクトの合計金額を返す
    public int GetSaleReserveTotalPrise()
    {
        // Returns the total that SetSaleReserve maintains instead of summing costs again.
        return m_TotalPrise;
    }

    // 売却予定をクリアする
    public void ReserveClear()
    {
        // Clears the display of every pooled node, bound or not, and every flag, so both the count
        // and the total return to zero.
        m_TotalPrise = 0;
        for (int i = 0; i < m_BadgeNodeList.Count; ++i)
        {
            m_BadgeNodeList[i].SetSaleReserve(false);
        }
        for ( int i = 0; i < m_IsSale.Length; ++i )
        {
            m_IsSale[i] = false;
        }
    }

    /// <summary>
    /// Moves the badge scroll view back to its start; Reset handles this for the card list itself.
    /// </summary>
    public void ResetPanelPosition()
    {
        m_BadgeListScrollView.ResetPosition();
    }

    // エラー処理
    public void RpcoderErrorHandler(string errorType, string message, string targetScene)
    {
        // Error callback for a request: it logs, then finishes the task and stops the wait icon,
        // the same cleanup the success path in SaleConfine does.
        Debug.Log("GetUserCardList Error.\n");
        dataContainer.Cm.finish();
        WaitIcon.Stop();
    }

    // 一覧を表示し直す
    public void Reset(Mode mode, System.Action<long> frame_click = null, System.Action<long> face_click = null, System.Action<long> faceback_click = null)
    {
        // Both branches hide the other list, clear node bindings, build a fresh index array, sort
        // it, create any missing pooled nodes and resize the collider; the click callbacks are
        // stored so Update can hand them to nodes.
        m_Mode = mode;
        
        // バッヂ一覧表示
        if ( mode == Mode.Summay || mode == Mode.PowerUp || mode == Mode.Eject || mode == Mode.Sale)
        {
            m_BadgeListPanel.gameObject.SetActive(true);
            m_BadgeListScrollCollider.gameObject.SetActive(true);
            m_UserListPanel.gameObject.SetActive(false);
            m_UserListScrollCollider.gameObject.SetActive(false);
            
            // 一旦全ノードインデックスをリセット
            for ( int i = 0; i < m_BadgeNodeIndexList.Count; i++ )
            {
                // Nodes are only unbound here, not hidden; the next Update's ActiveUpdateBadgeNode
                // hides every node at -1, and ViewUpdateBadgeNode rebinds the visible rows in the
                // new order.
                m_BadgeNodeIndexList[i] = -1;
            }
            
            // ソートと上昇順と降順の参照配列作成
            m_LocalUserBadgeListIndex = new int[dataContainer.UserBadgeList.Length];
            // Starts as the identity order, so when the stored sort type has no comparator the
            // rows show UserBadgeList in the order it was received.
            for ( int i = 0; i < m_LocalUserBadgeListIndex.Length; i++ )
            {
                m_LocalUserBadgeListIndex[i] = i;
            }
            
            // 売却用のフラグ配列作成
            m_IsSale = new bool[dataContainer.UserBadgeList.Length];
            // Reservations are dropped on every Reset; the flags and the total start again from
            // zero.
            for (int i = 0; i < m_IsSale.Length; ++i )
            {
                m_IsSale[i] = false;
            }
            m_TotalPrise = 0;
            
            // 取得した順に並び変える
            BadgeListSort();
            BadgeSetSortBarTitle();
            
            // 必要なノード数分オブジェクト生成
            for ( var i = m_BadgeNodeList.Count; i < ViewNodeCount; i++ )
            {
                BadgeNode l_node = BadgeNode.GetInstance(m_BadgeListPanel.transform);
                
                // Each node forwards its drags to the badge scroll view, so dragging on a node
                // scrolls the list.
                UIDragScrollView l_scroll = l_node.gameObject.SafeGetComponent<UIDragScrollView>();
                l_scroll.scrollView = m_BadgeListPanel.GetComponent<UIScrollView>();
                
                // Stays hidden until SetBadgeNode binds it.
                l_node.gameObject.SetActive(false);
                
                m_BadgeNodeList.Add(l_node);
                // Keeps m_BadgeNodeIndexList the same length as m_BadgeNodeList.
                m_BadgeNodeIndexList.Add(-1);
            }
            
            m_BadgeNodeFrameClick = frame_click;
            
            // ScrollViewに対応した領域を作る
            int l_node_num = dataContainer.UserBadgeList.Length;
            // Example: 10 badges give a 1460-unit collider. Its centre at -1460/2 + 73 = -657 puts
            // its top edge at +73, half a row above row 0 at y = 0, and its bottom at -1387, half
            // a row below row 9 at -1314.
            m_BadgeListCollider.height = NodeHeight * l_node_num;
            float l_pos_y = -m_BadgeListCollider.height / 2 + 73;  // NodeHeightの半分
            m_BadgeListCollider.transform.localPosition = new Vector3(0, l_pos_y, 0);
            // Writes the count label; the card branch writes its own text instead.
            SetBadgeNum();
        }
        // ユーザーカード一覧表示
        else
        {
            m_BadgeListPanel.gameObject.SetActive(false);
            m_BadgeListScrollCollider.gameObject.SetActive(false);
            m_UserListPanel.gameObject.SetActive(true);
            m_UserListScrollCollider.gameObject.SetActive(true);
            
            // ノードインデックスクリア
            for (int i = 0; i < m_UserNodeIndexList.Count; ++i)
            {
                // Unlike the badge branch, this branch hides the nodes at once as well as
                // unbinding them.
                m_UserNodeIndexList[i] = -1;
            }
            m_UserNodeList.ForEach((x) => 
            {
                if (x != null)
                {
                    x.gameObject.SetActive(false);
                }
            });

            // フィルター適用配列作成
            var index_array = new List<int>();
            for (int i = 0; i < dataContainer.UserCardList.Length; ++i)
            {
                index_array.Add(i);
            }
            index_array.RemoveAll((x) => {
                // Each filter is a bit set: a card with army_type 2 tests bit 1 << 2 = 4 and is
                // dropped if that bit is clear in the army filter; the element filter is tested
                // the same way.
                var army = (MyPageData.FilterArmy)(1 << dataContainer.UserCardList[x].army_type);
                if ((MyPageData.m_UserCardListArmyFilter & army) == 0)
                {
                    return true;
                }
                var elem = (MyPageData.FilterElement)(1 << dataContainer.UserCardList[x].elementType);
                if ((MyPageData.m_UserCardListElementFilter & elem) == 0)
                {
                    return true;
                }
                return false;
            });
            m_LocalUserCardListIndex = index_array.ToArray();

            // ソートの条件をもとに戻す
            MyPageData.m_UserCardListSortType = CheckSortSetting(MyPageData.m_UserCardListSortType);
            // 取得した順に並び変える
            CardListSort();
            CardListSetSortBarTitle();
            
            // 必要なノード数分オブジェクト生成
            for (int i = m_UserNodeList.Count; i < ViewNodeCount; ++i)
            {
                // Stays hidden until SetUserNode binds it; like badge nodes, these are pooled
                // across resets.
                BadgeUserNode node = BadgeUserNode.GetInstance(m_UserListPanel.transform);
                node.gameObject.SetActive(false);
                m_UserNodeList.Add(node);
                m_UserNodeIndexList.Add(-1);
            }
            
            // ドラッグフレームのクリックイベント
            m_UserNodeFrameClick = frame_click;
            m_UserNodeFaceClick = face_click;
            m_UserNodeFacebackClick = faceback_click;
            
            // ScrollViewに対応した領域を作る
            int l_node_num = m_LocalUserCardListIndex.Length;
            // Uses the filtered count, so filtered-out cards take no scroll space.
            m_UserListCollider.height = NodeHeight * l_node_num;
            float l_pos_y = -m_UserListCollider.height / 2 + 73;  // NodeHeightの半分
            m_UserListCollider.transform.localPosition = new Vector3(0, l_pos_y, 0);

            // Shows the filtered count over a fixed 250; for example, 37 cards left after
            // filtering give "37/250".
            m_Num.text = l_node_num.ToString() + "/" + 250.ToString();

            // Refreshes the slider and scroll view bounds for the new collider size, then returns
            // the view to its start.
            m_Slider.ForceUpdate();
            m_UserListScrollView.UpdatePosition();
            m_UserListScrollView.ResetPosition();
        }
    }

    // バッヂノードの更新
    // 表示範囲にあるノードが保有するデータが更新されている場合、ノードの保有データを更新する
    private void ViewUpdateBadgeNode()
    {
        // 一番上にある行の左データからのオフセット
        int l_scroll_top = (int)(m_BadgeListPanel.transform.localPosition.y - 438) / NodeHeight;
        // The cast applies before the division: (int)(y - 438) is divided by 146 with integer
        // truncation, so a panel y of 730 gives 292 / 146 = 2 and binding starts at row 2. The
        // result is clamped to 0..Length-1; an empty list gives -1, and the loop below then binds
        // nothing.
        l_scroll_top = Math.Max(l_scroll_top, 0);
        l_scroll_top = Math.Min(l_scroll_top, dataContainer.UserBadgeList.Length - 1);
        
        // ノードが保持しているデータに更新がないか確認
        for (int i = 0; i < 7; i++)
        {
            // Binds the seven rows from the top; SetBadgeNode skips rows that are already bound,
            // so little work is done while nothing scrolls.
            int l_node = l_scroll_top + i;
            if (l_node < dataContainer.UserBadgeList.Length)
            {
                SetBadgeNode(l_node, m_BadgeNodeFrameClick);
            }
        }
    }
    
    // インデックスを更新する
    private void ActiveUpdateBadgeNode()
    {
        // Same scroll-top computation as ViewUpdateBadgeNode.
        int l_scroll_top = (int)(m_BadgeListPanel.transform.localPosition.y - 438) / NodeHeight;
        l_scroll_top = Math.Max(l_scroll_top, 0);
        l_scroll_top = Math.Min(l_scroll_top, dataContainer.UserBadgeList.Length - 1);
        
        // インデックスが有効範囲外ならノードを非表示
        for (int i = 0; i < m_BadgeNodeIndexList.Count; i++)
        {
            // Keeps rows within seven of the scroll top: at top 10, rows 3..17 stay bound, and
            // anything else, including rows past the end of a shorter list, is freed and hidden.
            if (m_BadgeNodeIndexList[i] >= dataContainer.UserBadgeList.Length ||
                m_BadgeNodeIndexList[i] > (l_scroll_top + 7) ||
                m_BadgeNodeIndexList[i] < (l_scroll_top - 7) ||
                m_BadgeNodeIndexList[i] == -1)
            {
                m_BadgeNodeIndexList[i] = -1;
                m_BadgeNodeList[i].gameObject.SetActive(false);
            }
        }
    }
    
    // 空きノードを返す。無い場合は-1
    private int GetUnusedBadgeNodeIndex()
    {
        // Returns the first slot marked -1, so freed nodes are reused lowest slot first.
        for (int i = 0; i < m_BadgeNodeIndexList.Count; i++)
        {
            if (m_BadgeNodeIndexList[i] != -1) 
            {
                continue;
            }
            else if (i < m_BadgeNodeList.Count)
            {
                return i;
            }
        }
        return -1;
    }
    
    // ノード生成
    private void SetBadgeNode(int index, System.Action<long> click = null)
    {
        // Returns without binding when the list is missing, the row is out of range, the row is
        // already bound to a node, or all pooled nodes are in use.
        if (dataContainer.UserBadgeList == null) return;
        if (index < 0 || index >= dataContainer.UserBadgeList.Length) return;
        if (m_BadgeNodeIndexList.Exists(x => x == index)) return;
        
        int l_node_index = GetUnusedBadgeNodeIndex();
        if (l_node_index == -1) return;

        // ノードオブジェクト生成と割り当て
        float l_pos_y = -NodeHeight;
        // index is a display row, so the container is looked up through the permutation.
        LitJson.CalreTo.UserBadgeContainer l_container = dataContainer.UserBadgeList[m_LocalUserBadgeListIndex[index]];

        BadgeNode l_node = m_BadgeNodeList[l_node_index];
        m_BadgeNodeIndexList[l_node_index] = index;
        l_node.gameObject.SetActive(true);
        // For example, row 3 sits at y = -438.
        l_node.transform.localPosition = new Vector3(0, l_pos_y * index, 0);
        
        BadgeNode.Param l_param = new BadgeNode.Param();
        l_param.m_PowerUpMode   = m_Mode == Mode.PowerUp;
        l_param.m_SaleMode      = (m_Mode == Mode.Sale);
        l_param.m_RemoveMode    = (m_Mode == Mode.Eject);
        l_param.m_UserBadgeId   = l_container.user_badge_id;
        // The flag is read by UserBadgeList position, so a reservation stays with the badge when
        // its row scrolls out and back in.
        l_param.m_IsSaleReserve = m_IsSale[m_LocalUserBadgeListIndex[index]];
        l_node.Set(l_container, l_param, click);
	}
    // ユーザーカードノードの更新
    // 表示範囲にあるノードが保有するデータが更新されている場合、ノードの保有データを更新する
    private void ViewUpdateUserNode()
    {
        // 一番上にある行の左データからのオフセット
        int l_scroll_top = (int)(m_UserListPanel.transform.localPosition.y - 438) / NodeHeight;
        // Same scroll-top computation as the badge list. The upper clamp uses UserCardList.Length,
        // and the check below limits binding to the filtered row count.
        l_scroll_top = Math.Max(l_scroll_top, 0);
        l_scroll_top = Math.Min(l_scroll_top, dataContainer.UserCardList.Length - 1);
        
        // ノードが保持しているデータに更新がないか確認
        for (int i = 0; i < 7; i++)
        {
            int l_node = l_scroll_top + i;
            if (l_node < m_LocalUserCardListIndex.Length)
            {
                // Only the frame and face callbacks are passed; the faceback slot gets null.
                SetUserNode(l_node, m_UserNodeFrameClick, m_UserNodeFaceClick , null);
            }
        }
    }
    
    // インデックスを更新する
    private void ActiveUpdateUserNode()
    {
        // Frees rows that reach UserCardList.Length or fall more than seven rows from the scroll
        // top, and hides their nodes.
        if (dataContainer.UserCardList == null) return;
        int l_scroll_top = (int)(m_UserListPanel.transform.localPosition.y - 438) / NodeHeight;
        l_scroll_top = Math.Max(l_scroll_top, 0);
        l_scroll_top = Math.Min(l_scroll_top, dataContainer.UserCardList.Length - 1);
        
        // インデックスが有効範囲外ならノードを非表示
        for (int i = 0; i < m_UserNodeIndexList.Count; ++i)
        {
            if (m_UserNodeIndexList[i] >= dataContainer.UserCardList.Length ||
                m_UserNodeIndexList[i] > (l_scroll_top + 7) ||
                m_UserNodeIndexList[i] < (l_scroll_top - 7) ||
                m_UserNodeIndexList[i] == -1)
            {
                m_UserNodeIndexList[i] = -1;
                m_UserNodeList[i].gameObject.SetActive(false);
            }
        }
    }
    
    // 空きノードを返す。無い場合は-1
    private int GetUnusedUserNodeIndex()
    {
        for (var i = 0; i < m_UserNodeIndexList.Count; i++)
        {
            if (m_UserNodeIndexList[i] != -1) 
            {
                continue;
            }
            else if (i < m_UserNodeList.Count)
            {
                return i;
            }
        }
        return -1;
    }
    
    // ユーザーカードノード生成
    private void SetUserNode(int index, System.Action<long> frame_click = null, System.Action<long> face_click = null, System.Action<long> faceback_click = null)
    {

        // Same guards as SetBadgeNode, but the range check uses the filtered index array.
        if (dataContainer.UserCardList == null) return;
        if (index < 0 || index >= m_LocalUserCardListIndex.Length) return;
        if (m_UserNodeIndexList.Exists(x => x == index)) return;
        
        int l_node_index = GetUnusedUserNodeIndex();
        if (l_node_index == -1) return;
        
        // ノードオブジェクト生成と割り当て
        float l_pos_y = -NodeHeight;
        // The display row is mapped through the filtered, sorted array to a UserCardList position.
        LitJson.CalreTo.UserDetailCardContainer l_container = dataContainer.UserCardList[m_LocalUserCardListIndex[index]];
        
        m_UserNodeIndexList[l_node_index] = index;
        BadgeUserNode l_node = m_UserNodeList[l_node_index];
        l_node.gameObject.SetActive(true);
        l_node.transform.localPosition = new Vector3(0, l_pos_y * index, 0);
        // BadgeUserNode.Set takes the face callback before the frame callback.
        l_node.Set(l_container, face_click, frame_click);
    }
    
    // Unityイベント
	void Update () 
    {
        // Frees nodes first and binds second, so nodes released for rows that scrolled away can be
        // reused for newly visible rows in the same frame.
        if (m_Mode == Mode.Summay || m_Mode == Mode.PowerUp || m_Mode == Mode.Eject || m_Mode == Mode.Sale)
        {
            ActiveUpdateBadgeNode();
            ViewUpdateBadgeNode();

        }else if (m_Mode == Mode.User || m_Mode == Mode.UserEject)
        {
            ActiveUpdateUserNode();
            ViewUpdateUserNode();
        }
	}

    /// <summary>
    /// Offers three orders to CardSortWindow, and each closure reloads with a sort type and a
    /// direction: 12 with direction 1, 12 with direction 0, and 14 with direction 1. The window
    /// also receives the current stored type and direction.
    /// </summary>
    public void BadgeSortAction(System.Action reload = null)
    {
        System.Action[] l_action = new System.Action[]
        {
            () => {BadgeListReload(12, 1, reload); },   // 魔力値の高い順
            () => {BadgeListReload(12, 0, reload); },   // 魔力値の低い順
            () => {BadgeListReload(14, 1, reload); },   // 保護順
        };
        
        string[] l_text = new string[]
        {
            "魔力値の高い順",
            "魔力値の低い順",
            "保護順",
        };

        CardSortWindow.Open(MyPageData.m_UserBadgeListSortType, MyPageData.m_UserBadgeListSortDir, l_action, l_text);
    }

    /// <summary>
    /// Stores and saves the choice, resorts the existing permutation in place, then unbinds all
    /// nodes so Update rebinds rows in the new order. Sale reservations are dropped on every
    /// resort.
    /// </summary>
    private void BadgeListReload(int sort_type, int sort_mode, System.Action reload = null)
    {
        MyPageData.m_UserBadgeListSortType = sort_type;
        MyPageData.m_UserBadgeListSortDir = sort_mode;

        dataContainer.save();

        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
        BadgeListSort();
        
        for ( int i = 0; i < m_BadgeNodeIndexList.Count; i++ )
        {
            m_BadgeNodeIndexList[i] = -1;
        }
        for ( int i = 0; i < m_IsSale.Length; ++i )
        {
            m_IsSale[i] = false;
        }
        m_TotalPrise = 0;

        // reload is optional; callers may pass null.
        if (reload != null)
        {
            reload();
        }

        BadgeSetSortBarTitle();
        
        CardSortWindow.Close();
    }
    
    /// <summary>
    /// Picks the sort bar sprite: types 12 and 13 depend on direction, 14 and 2 do not, and any
    /// other type leaves the current sprite in place.
    /// </summary>
    private void BadgeSetSortBarTitle()
    {
        switch ( MyPageData.m_UserBadgeListSortType )
        {
            case 12:
            if (MyPageData.m_UserBadgeListSortDir == 0)
            {
                m_SortBar.spriteName = "tx_c_search3_mp2";
            }
            else
            {
                m_SortBar.spriteName = "tx_c_search3_mp1";
            }
            break;
            case 13:
            if (MyPageData.m_UserBadgeListSortDir == 0)
            {
                m_SortBar.spriteName = "tx_c_search3_quality2";
            }
            else
            {
                m_SortBar.spriteName = "tx_c_search3_quality1";
            }
            break;
            case 14:
            m_SortBar.spriteName = "tx_c_search3_protection";
            break;
            case 2:
            m_SortBar.spriteName = "tx_c_search_zokusei";
            break;
        }

        m_SortBar.MakePixelPerfect();

        // The badge list has no filter, so the filter frame is always hidden here.
        m_IsFiltering.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Any type other than 12, 13, 14 or 2 leaves the permutation unchanged, which right after
    /// Reset is the received order.
    /// </summary>
    private void BadgeListSort()
    {
        switch ( MyPageData.m_UserBadgeListSortType )
        {
            case 12:
            System.Array.Sort(m_LocalUserBadgeListIndex, BadgeMagicPowerSort);
            break;
            case 13:
            System.Array.Sort(m_LocalUserBadgeListIndex, BadgeQualitySort);
            break;
            case 14:
            System.Array.Sort(m_LocalUserBadgeListIndex, BadgeProtectSort);
            break;
            case 2:
            System.Array.Sort(m_LocalUserBadgeListIndex, BadgeElementSort);
            break;
        }
    }
    
    /// <summary>
    /// Final tie-break: ascending user_badge_id in either direction.
    /// </summary>
    private int BadgeUniqueIdSort(int l, int r)
    {
        if ( dataContainer.UserBadgeList[l].user_badge_id < dataContainer.UserBadgeList[r].user_badge_id ) return -1;
        return 1;
    }
    
    /// <summary>
    /// Direction 0 puts lower power first and any other direction puts higher power first; equal
    /// power falls back to user_badge_id. For example, under direction 1 the pair (80, 50) gives
    /// -1, so 80 comes first.
    /// </summary>
    private int BadgeMagicPowerSort(int l, int r)
    {
        if ( dataContainer.UserBadgeList[l].power == dataContainer.UserBadgeList[r].power )
        {
            return BadgeUniqueIdSort(l, r);
        }
        if ( MyPageData.m_UserBadgeListSortDir == 0 )
        {
            if ( dataContainer.UserBadgeList[l].power < dataContainer.UserBadgeList[r].power ) return -1;
            return 1;
        }
        if ( dataContainer.UserBadgeList[r].power < dataContainer.UserBadgeList[l].power ) return -1;
        return 1;
    }
    
    /// <summary>
    /// Compares rarity by subtraction, ascending under direction 0; equal rarity falls back to the
    /// power order in the same direction.
    /// </summary>
    private int BadgeQualitySort(int l, int r)
    {
        if ( dataContainer.UserBadgeList[l].rarity == dataContainer.UserBadgeList[r].rarity )
        {
            return BadgeMagicPowerSort(l, r);
        }
        if ( MyPageData.m_UserBadgeListSortDir == 0 )
        {
            return dataContainer.UserBadgeList[l].rarity - dataContainer.UserBadgeList[r].rarity;
        }
        return dataContainer.UserBadgeList[r].rarity - dataContainer.UserBadgeList[l].rarity;
    }
    /// <summary>
    /// Higher protect comes first in either direction (r - l); equal protect falls back to the
    /// power order, which still follows the stored direction.
    /// </summary>
    private int BadgeProtectSort(int l, int r)
    {
        if ( dataContainer.UserBadgeList[l].protect == dataContainer.UserBadgeList[r].protect )
        {
            return BadgeMagicPowerSort(l, r);
        }
        return dataContainer.UserBadgeList[r].protect - dataContainer.UserBadgeList[l].protect;
    }
    /// <summary>
    /// Orders by badge_id in the stored direction, then by power.
    /// </summary>
    private int BadgeElementSort(int l, int r)
    {
        if ( dataContainer.UserBadgeList[l].badge_id == dataContainer.UserBadgeList[r].badge_id )
        {
            return BadgeMagicPowerSort(l, r);
        }
        if ( MyPageData.m_UserBadgeListSortDir == 0 )
        {
            if ( dataContainer.UserBadgeList[l].badge_id < dataContainer.UserBadgeList[r].badge_id ) return -1;
            return 1;
        }
        if ( dataContainer.UserBadgeList[r].badge_id < dataContainer.UserBadgeList[l].badge_id ) return -1;
        return 1;
    }
    
    
    // ユーザーカード用ソート処理
    public void CardListSortAction()
    {
        // Seeds UnitGroupingWindow with the stored filters and sort. On decide, the choice is
        // stored and saved, Reset rebuilds the filtered and sorted list with the click callbacks
        // kept from the last Reset, and the window closes.
        var sort_param = new UnitGroupingWindow.SortParam();
        sort_param.m_Army    = MyPageData.m_UserCardListArmyFilter;
        sort_param.m_Element = MyPageData.m_UserCardListElementFilter;
        sort_param.m_Type    = MyPageData.m_UserCardListSortType;
        sort_param.m_Mode    = MyPageData.m_UserCardListSortDir;

        System.Action<UnitGroupingWindow.SortParam> on_decide = (x) =>
        {
            MyPageData.m_UserCardListArmyFilter    = x.m_Army;
            MyPageData.m_UserCardListElementFilter = x.m_Element;
            MyPageData.m_UserCardListSortType      = x.m_Type;
            MyPageData.m_UserCardListSortDir       = x.m_Mode;

            dataContainer.save();

            Reset(m_Mode, m_UserNodeFrameClick, m_UserNodeFaceClick, m_UserNodeFacebackClick);
            CardListSetSortBarTitle();

            UnitGroupingWindow.Close();
        };

        UnitGroupingWindow.Open(sort_param, on_decide);
    }
    
    // ユーザーカードソートのタイトル画像を変更
    private void CardListSetSortBarTitle()
    {
        // Sets the sort bar sprite from the stored type and direction; NUMBER and any unknown type
        // have no case and keep the current sprite.
        switch ( MyPageData.m_UserCardListSortType )
        {
            case (int)MyPageData.SortType.RARE:
                if ( MyPageData.m_UserCardListSortDir == 0 )
                {
                    m_SortBar.spriteName = "tx_c_search_rale2";
                }
                else
                {
                    m_SortBar.spriteName = "tx_c_search_rale1";
                }
                break;
            case (int)MyPageData.SortType.LEVEL:
                if ( MyPageData.m_UserCardListSortDir == 0 )
                {
                    m_SortBar.spriteName = "tx_c_search_lv2";
                }
                else
                {
                    m_SortBar.spriteName = "tx_c_search_lv1";
                }
                break;
            case (int)MyPageData.SortType.HP:
                if ( MyPageData.m_UserCardListSortDir == 0 )
                {
                    m_SortBar.spriteName = "tx_c_search_hp2";
                }
                else
                {
                    m_SortBar.spriteName = "tx_c_search_hp1";
                }
                break;
            case (int)MyPageData.SortType.ATK:
                if ( MyPageData.m_UserCardListSortDir == 0 )
                {
                    m_SortBar.spriteName = "tx_c_search_atk2";
                }
                else
                {
                    m_SortBar.spriteName = "tx_c_search_atk1";
                }
                break;
            case (int)MyPageData.SortType.DEF:
                if ( MyPageData.m_UserCardListSortDir == 0 )
                {
                    m_SortBar.spriteName = "tx_c_search_def2";
                }
                else
                {
                    m_SortBar.spriteName = "tx_c_search_def1";
                }
                break;
            case (int)MyPageData.SortType.CTFC:
                if ( MyPageData.m_UserCardListSortDir == 0 )
                {
                    m_SortBar.spriteName = "tx_c_search_cri2";
                }
                else
                {
                    m_SortBar.spriteName = "tx_c_search_cri1";
                }
                break;
            // For SHOT_TIMING, direction 0 maps to the sprite ending in 1, the reverse of the
            // other types.
            case (int)MyPageData.SortType.SHOT_TIMING:
                if ( MyPageData.m_UserCardListSortDir == 0 )
                {
                    m_SortBar.spriteName = "tx_c_search_sokudo1";
                }
                else
                {
                    m_SortBar.spriteName = "tx_c_search_sokudo2";
                }
                break;
            case (int)MyPageData.SortType.EVOLVE:
                if ( MyPageData.m_UserCardListSortDir == 0 )
                {
                    m_SortBar.spriteName = "tx_c_search_kakuseisuu2";
                }
                else
                {
                    m_SortBar.spriteName = "tx_c_search_kakuseisuu1";
                }
                break;
            case (int)MyPageData.SortType.SP:
                if ( MyPageData.m_UserCardListSortDir == 0 )
                {
                    m_SortBar.spriteName = "tx_c_search_sp2";
                }
                else
                {
                    m_SortBar.spriteName = "tx_c_search_sp1";
                }
                break;
            case (int)MyPageData.SortType.GET_DATE:
                if ( MyPageData.m_UserCardListSortDir == 0 )
                {
                    m_SortBar.spriteName = "tx_c_search_get2";
                }
                else
                {
                    m_SortBar.spriteName = "tx_c_search_get1";
                }
                break;
        }
        // Applies the sprite's native size whichever case ran.
        m_SortBar.MakePixelPerfect();

        // 全て表示の時はバーのオレンジ枠消す
        if (MyPageData.m_UserCardListArmyFilter == MyPageData.FilterArmy.All
            && MyPageData.m_UserCardListElementFilter == MyPageData.FilterElement.All)
        {
            m_IsFiltering.gameObject.SetActive(false);
        }
        else
        {
            m_IsFiltering.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Passes through the ten types that have a sort bar sprite and turns any other value, NUMBER
    /// included, into GET_DATE. Reset applies it before sorting, so a stored NUMBER type becomes
    /// GET_DATE.
    /// </summary>
    private int CheckSortSetting(int sort_type)
    {
        switch ( sort_type )
        {
            case (int)MyPageData.SortType.RARE:         return (int)MyPageData.SortType.RARE;
            case (int)MyPageData.SortType.LEVEL:        return (int)MyPageData.SortType.LEVEL;
            case (int)MyPageData.SortType.HP:           return (int)MyPageData.SortType.HP;
            case (int)MyPageData.SortType.ATK:          return (int)MyPageData.SortType.ATK;
            case (int)MyPageData.SortType.DEF:          return (int)MyPageData.SortType.DEF;
            case (int)MyPageData.SortType.CTFC:         return (int)MyPageData.SortType.CTFC;
            case (int)MyPageData.SortType.SHOT_TIMING:  return (int)MyPageData.SortType.SHOT_TIMING;
            case (int)MyPageData.SortType.EVOLVE:       return (int)MyPageData.SortType.EVOLVE;
            case (int)MyPageData.SortType.SP:           return (int)MyPageData.SortType.SP;
            case (int)MyPageData.SortType.GET_DATE:     return (int)MyPageData.SortType.GET_DATE;
        }
        return (int)MyPageData.SortType.GET_DATE;
    }
    
    // ユーザーカード用ソート
    private void CardListSort()
    {
        // Reorders m_LocalUserCardListIndex in place; every comparator except CardIdSort breaks
        // ties by cardno.
        switch ( MyPageData.m_UserCardListSortType )
        {
            case (int)MyPageData.SortType.NUMBER:
            Array.Sort(m_LocalUserCardListIndex, CardIdSort);
            break;
            case (int)MyPageData.SortType.RARE:
            Array.Sort(m_LocalUserCardListIndex, RareSort);
            break;
            case (int)MyPageData.SortType.LEVEL:
            Array.Sort(m_LocalUserCardListIndex, LevelSort);
            break;
            case (int)MyPageData.SortType.HP:
            Array.Sort(m_LocalUserCardListIndex, HPSort);
            break;
            case (int)MyPageData.SortType.ATK:
            Array.Sort(m_LocalUserCardListIndex, AtkSort);
            break;
            case (int)MyPageData.SortType.DEF:
            Array.Sort(m_LocalUserCardListIndex, DefSort);
            break;
            case (int)MyPageData.SortType.CTFC:
            Array.Sort(m_LocalUserCardListIndex, CriSort);
            break;
            case (int)MyPageData.SortType.EVOLVE:
            Array.Sort(m_LocalUserCardListIndex, EvoSort);
            break;
            case (int)MyPageData.SortType.SP:
            Array.Sort(m_LocalUserCardListIndex, SpSort);
            break;
            case (int)MyPageData.SortType.SHOT_TIMING:
            Array.Sort(m_LocalUserCardListIndex, AttackSpeedSort);
            break;
            case (int)MyPageData.SortType.GET_DATE:
            Array.Sort(m_LocalUserCardListIndex, GetDateSort);
            break;
        }
        
    }
    
    /// <summary>
    /// Compares card numbers, ascending under direction 0. Equal numbers compare as 0, and because
    /// Array.Sort is not stable, their relative order is not fixed.
    /// </summary>
    private int CardIdSort(int l, int r)
    {
        int lValue = dataContainer.UserCardList[l].cardno;
        int rValue = dataContainer.UserCardList[r].cardno;
        if ( MyPageData.m_UserCardListSortDir == 0 ) return lValue - rValue;
        return rValue - lValue;
    }
    
    /// <summary>
    /// The stat comparators from here on share one pattern: equal values fall back to CardIdSort,
    /// direction 0 returns l - r for ascending order, and any other direction returns r - l. For
    /// example, rarities 3 and 5 under direction 0 give -2, so 3 comes first.
    /// </summary>
    private int RareSort(int l, int r)
    {
        int lValue = dataContainer.UserCardList[l].rarity;
        int rValue = dataContainer.UserCardList[r].rarity;
        if ( lValue == rValue ) return CardIdSort(l, r);
        if ( MyPageData.m_UserCardListSortDir == 0 ) return lValue - rValue;
        return rValue - lValue;
    }
    
    private int LevelSort(int l, int r)
    {
        int lValue = dataContainer.UserCardList[l].level;
        int rValue = dataContainer.UserCardList[r].level;
        if ( lValue == rValue ) return CardIdSort(l, r);
        if ( MyPageData.m_UserCardListSortDir == 0 ) return lValue - rValue;
        return rValue - lValue;
    }
    
    private int HPSort(int l, int r)
    {
        int lValue = dataContainer.UserCardList[l].last_hp;
        int rValue = dataContainer.UserCardList[r].last_hp;
        if ( lValue == rValue ) return CardIdSort(l, r);
        if ( MyPageData.m_UserCardListSortDir == 0 ) return lValue - rValue;
        return rValue - lValue;
    }
    
    private int AtkSort(int l, int r)
    {
        int lValue = dataContainer.UserCardList[l].last_atk;
        int rValue = dataContainer.UserCardList[r].last_atk;
        if ( lValue == rValue ) return CardIdSort(l, r);
        if ( MyPageData.m_UserCardListSortDir == 0 ) return lValue - rValue;
        return rValue - lValue;
    }
    
    private int DefSort(int l, int r)
    {
        int lValue = dataContainer.UserCardList[l].last_def;
        int rValue = dataContainer.UserCardList[r].last_def;
        if ( lValue == rValue ) return CardIdSort(l, r);
        if ( MyPageData.m_UserCardListSortDir == 0 ) return lValue - rValue;
        return rValue - lValue;
    }
    
    private int CriSort(int l, int r)
    {
        int lValue = dataContainer.UserCardList[l].critical;
        int rValue = dataContainer.UserCardList[r].critical;
        if ( lValue == rValue ) return CardIdSort(l, r);
        if ( MyPageData.m_UserCardListSortDir == 0 ) return lValue - rValue;
        return rValue - lValue;
    }
    
    private int EvoSort(int l, int r)
    {
        int lValue = dataContainer.UserCardList[l].awake;
        int rValue = dataContainer.UserCardList[r].awake;
        if ( lValue == rValue ) return CardIdSort(l, r);
        if ( MyPageData.m_UserCardListSortDir == 0 ) return lValue - rValue;
        return rValue - lValue;
    }
    private int SpSort(int l, int r)
    {
        int lValue = dataContainer.UserCardList[l].sp;
        int rValue = dataContainer.UserCardList[r].sp;
        if ( lValue == rValue ) return CardIdSort(l, r);
        if ( MyPageData.m_UserCardListSortDir == 0 ) return lValue - rValue;
        return rValue - lValue;
    }
    
    /// <summary>
    /// attackSpeed is scaled by 1000 and truncated, so speeds within the same thousandth compare
    /// equal and fall back to cardno: 0.8125 and 0.8129 both become 812.
    /// </summary>
    private int AttackSpeedSort(int l , int r)
    {
        int lValue = (int)(dataContainer.UserCardList[l].attackSpeed * 1000);
        int rValue = (int)(dataContainer.UserCardList[r].attackSpeed * 1000);

        if (lValue == rValue) return CardIdSort(l, r);
        if (MyPageData.m_UserCardListSortDir == 0) return lValue - rValue;
        return rValue - lValue;
    }
    
    /// <summary>
    /// get_date is a long, so the values are compared rather than subtracted, because their
    /// difference may not fit in the int result.
    /// </summary>
    private int GetDateSort(int l, int r)
    {
        long lValue = dataContainer.UserCardList[l].get_date;
        long rValue = dataContainer.UserCardList[r].get_date;
        if ( lValue == rValue ) return CardIdSort(l, r);
        if ( MyPageData.m_UserCardListSortDir == 0 ) return (lValue > rValue ? 1 : -1);
        return (rValue > lValue ? 1 : -1);
    }


    
    // バッヂ獲得数を表示内容を書き換える
    public void SetBadgeNum()
    {
        // Shows the count over badge_count_max and wraps the count in a red colour tag when it
        // exceeds the limit: 12 badges with a maximum of 10 give "[FF0000]12[-] / 10", while a
        // count equal to the maximum stays uncoloured.
        int num = dataContainer.UserBadgeList.Length;
        if (num > dataContainer.UserBase.badge_count_max)
        {
            m_Num.text = "[FF0000]" + num.ToString() + "[-]";
        }
        else
        {
            m_Num.text = num.ToString();
        }
        m_Num.text += " / " + dataContainer.UserBase.badge_count_max.ToString();
    }


}    // BadgeList
