/*
 * Shows gacha results as a scrolling list that recycles a small pool of row nodes, then chains
 * follow-up popups. Initialize sorts the shared result array and picks the retry or normal layout.
 * Begin rebuilds the node pool, sizes the scroll widget, sets the retry button sprite and starts
 * either the scratch animation or the popup chain. Every frame, Update releases nodes whose result
 * row has scrolled out of the visible window and assigns free nodes to rows that came into view.
 * m_UseIndex runs parallel to m_Nodes and holds the result index each node shows, or -1 when the
 * node is free.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson.CalreTo;

/// <summary>
/// ガチャ結果一覧表示
/// </summary>
public class LotoMenuResultList : MenuBaseSingleton<LotoMenuResultList>
{
    //  結果ノードの高さ
    private const int NodeHeight = 146;
    //  登録するノード数
    private const int NodeNum = 10;
    //  表示するノード数
    private const int ViewNum = 5;
    //  結果一覧の表示形態
    public enum ResultType
    {
        Other = -1, //  その他
        Rare,       //  レア確定演出以外の結果
        Event,      //  ステップアップ演出以外の結果
        Killer,     //  プリンセス演出以外の結果
        Noraml,     //  イベント演出以外の結果
        Chance,     //  チャンス倍増演出以外の結果
        Tutorial,   //  チュートリアル
        Limit,      //  お月見ガチャ等の演出以外の結果
        Medal,      //  100連ガチャ結果
        ScratchBeforeAnim,  //  コイン演出前
        ScratchAfterAnim,   // コイン演出後
        Army,           // 陣営演出以外の結果
        StepUp,         // ステップアップ演出以外の結果
        Element,        // 属性召喚演出以外の結果
        BeginnerSU,     // 新人さんステップアップガチャ演出以外の結果
        Fortune,        // 吉凶演出以外の結果
        Select,         // 選択演出以外の結果
    }

    /// <summary>
    /// Must be set before Initialize, which reads it to choose the layout and the scratch flow.
    /// Begin also reads it for the status bar and the button sprite, and changes ScratchBeforeAnim
    /// to ScratchAfterAnim.
    /// </summary>
    public ResultType ListType { get; set; }

    //  通常時のゲームオブジェクト
    [SerializeField]
    private GameObject MyNormalParent = null;
    //  通常時に使用するパネル
    [SerializeField]
    private UIPanel m_NormalPanel = null;
    //  通常時に使用するウィジェット
    [SerializeField]
    private UIWidget m_NormalWidget = null;
    //  通常時に使用するスクロールビュー
    [SerializeField]
    private UIScrollView m_NormalScrollView = null;
    //  リトライ時のゲームオブジェクト
    [SerializeField]
    private GameObject MyRetryParent = null;
    //  リトライ時に使用するパネル
    [SerializeField]
    private UIPanel m_RetryPanel = null;
    //  リトライ時に使用するウィジェット
    [SerializeField]
    private UIWidget m_RetryWidget = null;
    //  リトライ時に使用するスクロールビュー
    [SerializeField]
    private UIScrollView m_RetryScrollView = null;
    //  リトライボタンに割り当てるスクリプト
    [SerializeField]
    private OnClickCallAction m_RetryButton = null;
    //  リトライボタンの画像
    [SerializeField]
    UISprite m_RetryButtonSprite;

    //  使用するパネル
    private UIPanel m_Panel = null;
    //  使用するウィジェット
    private UIWidget m_Widget = null;
    //  使用するスクロールビュー
    private UIScrollView m_ScrollView = null;
    //  ノードリスト
    private List<LotoResultNode> m_Nodes = new List<LotoResultNode>();
    //  ノードの使用状況
    private List<int> m_UseIndex = new List<int>();

    //  スクラッチ演出
    private PlayScratch m_ScratchAnim = null;
    //  スクロールビューを先頭に戻すか
    private bool m_IsResetPosition = true;

    //  戻るボタンアクション
    private System.Action m_ReturnAction = null;
    //  リトライボタンアクション
    private System.Action m_Retry = null;

    public static LotoMenuResultList GetInstance()
    {
        // Passes the prefab resource path for this menu to the base class's GetInstance.
        return MenuBaseSingleton<LotoMenuResultList>.GetInstance("Prefabs/MyPage/Loto/ResultListMenu");
    }

    /// <summary>
    /// 閉じるボタンの割り込みメソッドの指定
    /// </summary>
    public System.Action ReturnAction
    {
        set
        {
            // Begin hands this action to the status bar, and Prev calls it. When it is null, Prev
            // falls back to MyPageTransControl.Back.
            m_ReturnAction = value;
        }
        get
        {
            return m_ReturnAction;
        }
    }

    /// <summary>
    /// リトライ処理の割り込みメソッドの指定
    /// </summary>
    public System.Action Retry
    {
        set
        {
            // The retry button's lambda reads this property only when tapped, so the action can be
            // assigned after Initialize.
            m_Retry = value;
        }
        get
        {
            return m_Retry;
        }
    }

    /// <summary>
    /// スクロールビューを先頭に戻すリクエスト
    /// </summary>
    public void ResetListPosition()
    {
        // Only sets the flag. The next Begin resets the scroll view and then clears the flag, so
        // each request takes effect once.
        m_IsResetPosition = true;
    }

    /// <summary>
    /// チュートリアルで用いるスクロール領域
    /// </summary>
    /// <returns>チュートリアルで用いるスクロール領域</returns>
    public UIScrollView GetResultScrollView_UseTutorial()
    {
        // Returns the scroll view Initialize chose for the current layout, and null before
        // Initialize has run.
        return m_ScrollView;
    }

    /// <summary>
    /// リトライ処理を使用しているか?
    /// </summary>
    /// <returns>リトライ処理を使用しているならtrue</returns>
    private bool IsRetryButton()
    {
        // These eight types use the retry layout. Begin's sprite dictionary lists the same eight
        // types, so the retry button sprite is shown only in this layout.
        switch (ListType)
        {
            case ResultType.Rare:
            case ResultType.Event:
            case ResultType.Killer:
            case ResultType.Noraml:
            case ResultType.Chance:
            case ResultType.Army:
            case ResultType.Element:
            case ResultType.Select:
                return true;
        }
        
        return false;
    }
    //  Card_idでソートするためのメソッド
    private int CardIDSort(UserDetailCardContainer l,UserDetailCardContainer r)
    {
        // Sorts by ascending card_id and breaks ties by state, then by awake count. For example,
        // card_id 5 against 3 returns 2, so 3 sorts first.
        if(r.card_id == l.card_id)
        {
            return StateSort(l, r);
        }
        else
        {
            return l.card_id - r.card_id;
        }
    }
    //  State順でソート
    private int StateSort(UserDetailCardContainer l, UserDetailCardContainer r)
    {
        if (r.g_state == l.g_state)
        {
            return AwakeSort(l, r);
        }
        else
        { 
            // Sorts by ascending g_state, and equal states fall through to AwakeSort.
            return l.g_state - r.g_state;
        }
    }
    //  覚醒数順でソート
    private int AwakeSort(UserDetailCardContainer l, UserDetailCardContainer r)
    {
        // Equal awake counts return 0. Array.Sort is not stable, so the order of fully equal
        // entries is not fixed.
        return  l.awake - r.awake;
    }
    //  レア度順でソート
    private int RareSort(UserDetailCardContainer l,UserDetailCardContainer r)
    {
        if(r.rarity == l.rarity)
        {
            return CardIDSort(l, r);
        }
        else
        {
            // r minus l puts higher rarity first. For l rarity 3 and r rarity 5 the result is 2,
            // so the rarity 5 card sorts before the rarity 3 card.
            return r.rarity - l.rarity;
        }
    }

    /// <summary>
    /// アクティベートする
    /// </summary>
    private void Activate()
    {
        // With no results there is nothing to place, and this check also keeps SetNode from
        // indexing an empty array.
        if ((null == dataContainer.GachaResultList) || (0 == dataContainer.GachaResultList.Length))
        {
            return;
        }

        // Covers ViewNum rows starting at the top visible row. SetNode ignores indices past the
        // end, so near the bottom fewer than five nodes get used.
        int index = GetViewTopNodeIndex();
        for (int i = 0; i < ViewNum; i++)
        {
            int viewIndex = index + i;
            SetNode(viewIndex);
        }
    }

    /// <summary>
    /// 非アクティベートする
    /// </summary>
    private void Inactive()
    {
        if ((null == dataContainer.GachaResultList) || (0 == dataContainer.GachaResultList.Length))
        {
            return;
        }

        int top = GetViewTopNodeIndex();
        int bottom = (top + ViewNum) - 1;
        // Clamps the window to the last result. For example, with top 8 and 10 results, bottom
        // becomes 12 and is clamped to 9.
        bottom = Math.Min(bottom, (dataContainer.GachaResultList.Length - 1));
        for (int i = 0; i < m_UseIndex.Count; i++)
        {
            // Only nodes whose row lies in [top, bottom] stay active. Free nodes hold -1, which is
            // below top, so they are set to -1 again and hidden.
            if ( (m_UseIndex[i] >= top) && (m_UseIndex[i] <= bottom) )
            {
                continue;
            }

            m_UseIndex[i] = -1;
            m_Nodes[i].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// ノード領域を終了する
    /// </summary>
    private void TermNode()
    {
        if (null == m_Nodes)
        {
            return;
        }

        foreach (LotoResultNode node in m_Nodes)
        {
            // Destroys every pooled node and empties both parallel lists. The two lists must stay
            // the same length because a position in one matches the same position in the other.
            UnityEngine.Object.Destroy(node.gameObject);
        }
        m_Nodes.Clear();
        m_UseIndex.Clear();
    }

    /// <summary>
    /// 結果要素の設定
    /// </summary>
    /// <param name="index">設定するindex</param>
    private void SetNode(int index)
    {
        if ( (index < 0) || (index >= dataContainer.GachaResultList.Length) )
        {
            //  範囲外
            return;
        }
        // Places rows downward from the widget's top. For example, index 3 gives y = -438.
        float p = (index * NodeHeight);
        p = -p;

        // Activate runs every frame, so a row that already has a node is only repositioned and Set
        // is not called again.
        int useIndex = m_UseIndex.FindIndex(x => x == index);
        //  すでに割り当てられている
        if (useIndex != -1)
        {
            //  座標のみ更新する
            m_Nodes[useIndex].transform.localPosition = new Vector3(0, p, 0);
            return;
        }

        int freeIndex = FreeIndex();
        // If every pooled node is in use, the row stays unshown until a later frame frees a node.
        if(freeIndex == -1)
        {
            //  使用可能なノードが無い
            return;
        }

        m_UseIndex[freeIndex] = index;

        // The card id is copied into a local variable so the tap action refers to this row's card
        // and not to index or the array.
        long card_id = dataContainer.GachaResultList[index].user_card_id;

        Action selectNode = () =>
        {
            // Opens the unit status screen in LOTO gallery mode for this card, with a callback
            // that navigates back.
            MyPageTransControl.Instance.Trans("LotoUnitStatusParam", new MyPageTransControl.UNIT_STATUS_INFO(MyPageTransControl.UNIT_STATUS_INFO.GalleryType.LOTO, card_id, () => { MyPageTransControl.Instance.Back(); }));
        };
        m_Nodes[freeIndex].Set(dataContainer.GachaResultList[index], selectNode);
        m_Nodes[freeIndex].transform.localPosition = new Vector3(0, p, 0);
        m_Nodes[freeIndex].gameObject.SetActive(true);
    }
    /// <summary>
    /// 無効インデックスを取得する
    /// </summary>
    /// <returns>使用可能ノード</returns>
    private int FreeIndex()
    {
        // Returns the first pool slot holding -1, or -1 when all slots are in use.
        return m_UseIndex.FindIndex(x => x == -1);
    }
    /// <summary>
    /// 表示領域最上部のインデックスを取得する
    /// </summary>
    /// <returns>最上部のインデックス</returns>
    private int GetViewTopNodeIndex()
    {
        // Converts the panel's scroll offset into a row index: it subtracts 292, clamps the result
        // at zero and uses integer division by NodeHeight. For example, y 600 gives 308, and 308 /
        // 146 = 2.
        int o = ((int)m_Panel.transform.localPosition.y - 292);
        o = Math.Max(o, 0);
        int index = (o / NodeHeight);
        return index;
    }

    /// <summary>
    /// 通知
    /// </summary>
    private void NotifyPopup(Action complete)
    {
        // Copies the array references so that RemoveAll leaves the result array alone. Only
        // Forced-state entries that carry a non-empty message remain.
        List<UserDetailCardContainer> m_payout_list = new List<UserDetailCardContainer>(dataContainer.GachaResultList);
        m_payout_list.RemoveAll(x => (x.g_state != (int)UserDetailCardContainer.LotoState.Forced) || string.IsNullOrEmpty(x.g_message));
        if (m_payout_list.Count <= 0)
        {
            if (null != complete)
            {
                complete();
            }
            return;
        }

        System.Action notify_popup = null;
        // The delegate is declared as null first so the lambda can call itself. Each OK closes the
        // current popup and opens the next one, and after the last popup complete runs.
        notify_popup = () =>
        {
            if (m_payout_list.Count > 0)
            {
                string text = m_payout_list[0].g_message;
                // Clearing the message on the shared result entry means a later call skips this
                // entry, so each message is shown only once.
                m_payout_list[0].g_message = string.Empty;
                m_payout_list.Remove(m_payout_list[0]);

                new PopupMessage.Builder().setTitle("確認")
                    .setText(text).setSortOrder(20).addButton(PopupButton.typeOk, (x) =>   
                    {
                        x.close();
                        notify_popup();  
                    }).open();  
            }
            else if (null != complete)
            {
                    complete();
            }
        };
        notify_popup();
    }
    /// <summary>
    /// おまけアイテム用PopUp
    /// </summary>
    private void BonusItemPopUp(Action complete)
    {
        // When the bonus list is null the chain continues at once. A non-empty array is copied,
        // and an empty array reaches complete through the empty copy.
        if (dataContainer.GachaBonusItem == null)
        {
            if (null != complete)
            {
                complete();
            }
            return;
        }

        List<PresentContainer> bonus_item = new List<PresentContainer>(dataContainer.GachaBonusItem);
        // Cleared before any popup opens, so the bonus items are announced only once even if Begin
        // runs again.
        dataContainer.GachaBonusItem = null;

        System.Action bonus_item_popup = null;
        bonus_item_popup = () =>
        {
            if (bonus_item.Count > 0)
            {
                var item = bonus_item[0];
                bonus_item.Remove(bonus_item[0]);

                // Uses NGUI color tags: black text, with the item name, amount and unit shown in
                // red, for example "Potion x3 pcs".
                string msg = string.Format("[000000]おまけとして[-]\n[FF0000]{0}x{1}{2}[-]\n[000000]がプレゼントボックスに贈られました。[-]", item.name, item.amount, item.unit_name);

                new PopupMessage.Builder().setTitle("確認")
                    .setText(msg).setSortOrder(20).addButton(PopupButton.typeOk, (x) =>
                    {
                        x.close();
                        bonus_item_popup();
                    }).open();
            }
            else if (null != complete)
            {
                complete();
            }
        };
        bonus_item_popup();
    }

    /// <summary>
    /// しずくの広場解放PopUp
    /// </summary>
    /// <param name="complete"></param>
    private void ShizukuGetPopUp(Action complete)
    {
        List<UserDetailCardContainer> m_shizuku_list = new List<UserDetailCardContainer>(dataContainer.GachaResultList);
        // Keeps only results whose is_get_ability_item equals 1.
        m_shizuku_list.RemoveAll(x => (x.is_get_ability_item != 1));
        if (m_shizuku_list.Count <= 0)
        {
            if (null != complete)
                complete();
            return;
        }

        // The flag is cleared on every result after the copy was filtered, so the names are still
        // queued while later calls find nothing to show.
        for (int i = 0; i < dataContainer.GachaResultList.Length; ++i)
        {
            dataContainer.GachaResultList[i].is_get_ability_item = 0;
        }
        
        System.Action shizuku_popup = null;
        shizuku_popup = () =>
        {
            if (m_shizuku_list.Count > 0)
            {
                string name = m_shizuku_list[0].card_name;
                m_shizuku_list.Remove(m_shizuku_list[0]);

                // Opens one popup per flagged card, and OK advances to the next card.
                new PopupShizukuGet.Builder().setUnitName(name)
                    .setOnOk((x) => 
                    {
                        x.close();
                        shizuku_popup();
                    }).open();
            }
            else if (null != complete)
            {
                complete();
            }
        };
        shizuku_popup();
    }

    public override void Initialize()
    {
        // Sorts the shared array in place: rarity descending, then card_id, g_state and awake
        // ascending. Row indices used by SetNode refer to this sorted order.
        Array.Sort(dataContainer.GachaResultList,RareSort);
        if (IsRetryButton())
        {
            m_Panel = m_RetryPanel;
            m_Widget = m_RetryWidget;
            m_ScrollView  = m_RetryScrollView;
            m_RetryButton.m_Action = () =>
            {
                if (null != Retry)
                {
                    Retry();
                }
            };
            Global.SetActiveCompletion(MyNormalParent, false);
            Global.SetActiveCompletion(MyRetryParent, true);
        }
        else
        {
            m_Panel = m_NormalPanel;
            m_Widget = m_NormalWidget;
            m_ScrollView = m_NormalScrollView;
            Global.SetActiveCompletion(MyNormalParent, true);
            Global.SetActiveCompletion(MyRetryParent, false);
        }

        // In the scratch case, the callback passed to Initiliaze runs the shizuku, forced-message
        // and point popups, without the bonus item popup that Begin uses.
        if (( ResultType.ScratchBeforeAnim == ListType ) )
        {
            m_ScratchAnim = UnityEngine.Object.Instantiate(Resources.Load<PlayScratch>("Prefabs/MyPage/Loto/PlayScratch"));
            m_ScratchAnim.transform.SetParent(this.transform, false);
            m_ScratchAnim.transform.localScale = Vector3.one;
            m_ScratchAnim.transform.localPosition = new Vector3(18000f, 0f, 0f);

            m_ScratchAnim.Initiliaze(() => {
                ShizukuGetPopUp(()=>
                {
                    NotifyPopup(() =>
                    {
                        GetPointTradePopup.Open();
                    });
                }); 
            });
        }
    }

    public override bool IsInitializeEnd()
    {
        if (ResultType.ScratchBeforeAnim == ListType)
        {
            // Waits for the scratch animation to finish initializing, then reports ready once a
            // result array exists.
            if ((null != m_ScratchAnim) && (false == m_ScratchAnim.IsInitiliaze()))
            {
                return false;
            }
        }

        return (null != dataContainer.GachaResultList);
    }

    public override void Begin()
    {
        gameObject.SetActive(true);

        if (ResultType.ScratchBeforeAnim == ListType)
        {
            m_ScratchAnim.Open();
            // Switching the type makes a later Begin take the popup branch and stops
            // IsInitializeEnd from waiting on the animation.
            ListType = ResultType.ScratchAfterAnim;
        }
        else
        {
            // Popup order is bonus items, then shizuku unlocks, then forced-result messages, then
            // summon points.
            BonusItemPopUp(() =>
            {
                ShizukuGetPopUp(() =>
                {
                    NotifyPopup(() =>
                    {
                        GetPointTradePopup.Open();
                    });
                });
            });
        }

        LotoMenu.GetInstance().GetTopParts().gameObject.SetActive(false);
        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.LotoResult);

        // In the tutorial the status bar gets no return action.
        if (ListType == ResultType.Tutorial)
        {
            MenuStatusBar.GetInstance().SetPointBar();
        }
        else
        {
            MenuStatusBar.GetInstance().SetPointBarReturn(m_ReturnAction);
        }

        // Maps each retry-layout type to its button sprite. Types missing from the dictionary hide
        // the sprite.
        Dictionary<ResultType, string> dic = new Dictionary<LotoMenuResultList.ResultType, string>();
        dic.Add(ResultType.Rare, "tx_g_gacya_btn_rare03");
        dic.Add(ResultType.Event, "tx_g_gacya_btn_event05");
        dic.Add(ResultType.Killer, "tx_g_gacya_btn_event05");
        dic.Add(ResultType.Noraml, "tx_g_gacya_btn_03");
        dic.Add(ResultType.Chance, "tx_g_gacya_btn_04");
        dic.Add(ResultType.Army, "tx_g_gacya_btn_class03");
        dic.Add(ResultType.Element, "tx_g_gacya_btn_elem03");
        dic.Add(ResultType.Select, "tx_g_gacya_btn_event05");

        string resultbuttonname;
        if(dic.TryGetValue(ListType, out resultbuttonname))
        {
            //着せ替えアトラスに置き換えると他ガチャと見た目が変わるので表記を変えない
            switch (ListType)
            {
                case LotoMenuResultList.ResultType.Element:
                    // Uses the element menu's atlas when it has one, and otherwise falls back to
                    // the common loto atlas.
                    m_RetryButtonSprite.atlas = LotoMenuElement.GetInstance().hasAtlas;
                    if(m_RetryButtonSprite.atlas == null)
                    {
                        m_RetryButtonSprite.atlas = LotoMenu.GetInstance().GetLotoAtlas("Loto_Bundle_Common");          
                    }
                    break;
                default:
                    m_RetryButtonSprite.atlas =LotoMenu.GetInstance().GetLotoAtlas("Loto_Bundle_Common");
                    break;
            }

            m_RetryButtonSprite.spriteName = resultbuttonname;
            m_RetryButtonSprite.MakePixelPerfect();
            m_RetryButtonSprite.gameObject.SetActive(true);
        }
        else
        {
            m_RetryButtonSprite.gameObject.SetActive(false);
        }
        
        TermNode();
        // TermNode has just emptied the pool, so num equals NodeNum, and ten nodes are recreated
        // under the panel chosen in Initialize.
        int num = (NodeNum - m_Nodes.Count);
        LotoResultNode node = Resources.Load<LotoResultNode>("Prefabs/MyPage/Loto/LotoResultNode");
        for (int i = 0; i < num; i++)
        {
            LotoResultNode inst = UnityEngine.Object.Instantiate(node, Vector3.zero, Quaternion.identity);
            inst.transform.SetParent(m_Panel.transform, false);
            m_Nodes.Add(inst);
            m_UseIndex.Add(-1);
        }

        uint node_num = (uint)m_Nodes.Count;
        for (int i = 0; i < node_num; ++i)
        {
            m_Nodes[i].gameObject.SetActive(false);
            m_UseIndex[i] = -1;
        }

        // Sizes the widget to hold all rows. For example, 12 results give height 1752 and position
        // y = -876 + 73 + 8 = -795, after which the height becomes 1760.
        m_Widget.height = NodeHeight * dataContainer.GachaResultList.Length;
        //最初の一段を補正する
        m_Widget.transform.localPosition = new Vector3(0f, -m_Widget.height / 2 + NodeHeight / 2 + 8f, 0f);
        m_Widget.height += 8;

        //一度画面を開き直したら先頭に戻す
        if (m_IsResetPosition)
        {
            // The flag is cleared here, so only the first Begin after a request resets the scroll
            // position.
            m_IsResetPosition = false;
            m_ScrollView.ResetPosition();
        }

        BackGroundManager.SetBG(BackGroundManager.BgLabelType.MyRoom);
        FadeManager.Instance.Set(FadeManager.FadeColor.BLACK);
        FadeManager.Instance.Wait(false);
        // Fills the visible rows right away instead of waiting for the first Update.
        Activate();
    }

    public override void End()
    {
        // Destroys the pooled nodes, and the next Begin rebuilds them.
        TermNode();
        gameObject.SetActive(false);
    }

    public override bool Prev()
    {
        //サーバにアクセスが失敗したことを知らせるウィンドウが表示中だったら手動でのページ遷移はしない
        if (LotoMenu.GetInstance().IsOpenAlretMessageWindow())
        {
            // Returns false without playing a sound or navigating.
            return false;
        }

        // While a scratch animation object exists, Prev returns false and does nothing else.
        if (m_ScratchAnim != null)
            return false;

        CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
        if (null != m_ReturnAction)
        {
            // A set return action replaces the default back navigation.
            m_ReturnAction();
        }
        else
        {
            MyPageTransControl.Instance.Back();
        }
        return true;
    }
    //  インスタンスが生成された直後
    protected override void Awake()
    {
        base.Awake();
        // The menu stays hidden until Begin, and the first Begin resets the scroll position.
        m_IsResetPosition = true;
        gameObject.SetActive(false);
    }

    //  フレーム更新
    void Update()
    {
        //  非アクティベートし、アクティベートする
        Inactive();
        // Inactive runs first so that nodes freed this frame can be reused by Activate in the same
        // frame.
        Activate();
    }
}

/// <summary>
/// Reports summon points earned by the gacha and offers a button that opens the point trade menu.
/// </summary>
public class GetPointTradePopup
{
    public static void Open()
    {
        // A zero or negative point count shows nothing.
        if (0 >= dataContainer.GetSummonPoint)
            return;

        int point = dataContainer.GetSummonPoint;
        // Both popup chains end in Open, and zeroing the stored count first means the points are
        // announced only once.
        dataContainer.GetSummonPoint = 0;

        Action showPopup = null;
        showPopup = () =>
        {
            // The close button has no handler. The trade button plays a tap sound, opens
            // PointTradeMenu with Back as its return action, then closes the popup.
            new PopupMessage.Builder().setText(" [000000]召喚ポイントを[ff0000]" + point + "[000000]pt獲得しました。").addButton(PopupButton.typeClose, null).addButton(PopupButton.typeSummonPointTrade, (x) =>
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                MyPageTransControl.Instance.Trans("PointTradeMenu", new MyPageTransControl.RETURN_INFO(MyPageTransControl.Instance.Back));
                x.close();
            }).setErrorPop(true).open();
        };
        showPopup();
    }
}
