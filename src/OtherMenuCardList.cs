/*
 * Shows the card book as horizontally paged sheets. Initialize fetches the card list and the card
 * quest list from the server. Begin wires the back, sort and search buttons and then calls
 * InitZukan, which filters the fetched cards into dataContainer.ZukanCardList, sorts the index
 * array dataContainer.CardParamIndexList, and creates one spacer widget per page plus a pool of
 * three page loaders. Every frame UpdateNodeActive reads the centred page from the grid and moves
 * the loaders onto that page and its two neighbours. Sort, filter and name-search choices live in
 * static MyPageData fields, and every change is rebuilt through ListReload and InitZukan.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson.CalreTo;

public class OtherMenuCardList : MenuBaseSingleton<OtherMenuCardList>
{

    /////////////////////////////////////////////////////////////
    #region コンポーネント宣言
    //////////////////////////////////////////

    private const int ViewNodeNumMax = 3;
    /// <summary>
    /// Parent of the spacer widgets, one per page, placed 1136 units apart; CardListCreate also
    /// recentres the UICenterOnChild found on this object.
    /// </summary>
    [SerializeField]
    private Transform m_CollPivot = null;
    /// <summary>
    /// Parent of the pooled loaders, which SetNode moves to the same x offset as the spacer of the
    /// page each one shows.
    /// </summary>
    [SerializeField]
    private Transform m_ViewPivot = null;
    [SerializeField]
    private CardListLoader m_Prefab = null;
    [SerializeField]
    private UIWidget m_StuffingPrefab = null;
    [SerializeField]
    private GridItemList m_GridItemList = null;

    [SerializeField]
    private UISprite m_SortImage = null;
    [SerializeField]
    private OnClickCallAction m_SortButton = null;
    [SerializeField]
    private UISprite m_FilterImage = null;
    [SerializeField]
    private OnClickCallAction m_UnitSearchButton = null;

    [SerializeField]
    private UILabel MyHelpMessage = null;

    /// <summary>
    /// Filtered cards with evo_lv 0 whose root_id equals their own card_id, rebuilt by SetCardList;
    /// the new-binder sorts rank these base cards and then group the other cards behind them by
    /// root_id.
    /// </summary>
    private List<ZukanDetailCardContainer> m_EvoNormalCardList = null;
    /// <summary>
    /// Permutation of positions in m_EvoNormalCardList; the new-binder comparators sort this array
    /// and leave the list itself in place.
    /// </summary>
    private int[] m_EvoNormalCardIndex = null;

    /// <summary>
    /// Unfiltered list as received from the server; SetCardList copies and filters it on every
    /// rebuild, so it must be filled before Begin runs.
    /// </summary>
    private List<ZukanDetailCardContainer> m_ZukanCardList = null;
    /// <summary>
    /// Set by the fetch callback and by the return callback of the unit detail screen, and cleared
    /// in End; while it is set, Initialize skips the card list request.
    /// </summary>
    private bool m_IsGetZukanCardList = false;
    private bool m_IsGetCardQuestList = false;

    // リスト用のAtlasNumber群
    private Dictionary<string, AtlasNumber> m_AtlasNumbers = null;
    #endregion
    #region シングルトン
    public static OtherMenuCardList GetInstance()
    {
        return MenuBaseSingleton<OtherMenuCardList>.GetInstance("Prefabs/MyPage/Other/CardBinderMenu");
    }
    protected override void Awake()
    {
        base.Awake();
        // InitZukan and UpdateNodeActive look up "HasNum", "TotalNum", "NowPage" and "TotalPage"
        // in this dictionary, so those keys must be present among the collected widgets.
        m_AtlasNumbers = MyPageUtility.ListupComponent<AtlasNumber>(gameObject, false);
        // The menu starts hidden; Begin shows it and End hides it again.
        gameObject.SetActive(false);
    }
    #endregion
    /// <summary>
    /// Last non-negative centred page index seen by UpdateNodeActive.
    /// </summary>
    private int m_PrevCenterIndex = -1;
    private List<CardListLoader> m_Nodes = new List<CardListLoader>();
    private List<UIWidget> m_Stuffings = new List<UIWidget>();
    /// <summary>
    /// Parallel to m_Nodes: entry i holds the page index that loader i currently shows, or -1 when
    /// that loader is free.
    /// </summary>
    private List<int> m_UseIndex = new List<int>();
    /////////////////////////////////////////////////////////////
    #region 初期化
    //////////////////////////////////////////
    public override void Initialize()
    {
        // 新バインダー用以外のソート方法はレアリティに戻す
        if (MyPageData.m_BinderSortType < (int)MyPageData.SortNewBinder.Sort_New_HP
            && MyPageData.m_BinderSortType != (int)MyPageData.SortType.Sort_Rarity)
        {
            // Sort types below Sort_New_HP, other than rarity, fall back to rarity, while
            // Sort_New_HP and every value above it are kept; a saved Sort_Level, for example,
            // becomes Sort_Rarity here.
            MyPageData.m_BinderSortType = (int)MyPageData.SortType.Sort_Rarity;
        }

        // 図鑑リストを取得
        if (!m_IsGetZukanCardList)
        {
            // The action refers to itself so that PopupError.GetHandler can run the same request
            // again as a retry.
            Action get_zukan_card = null;
            get_zukan_card = () =>
            {
                WaitIcon.Go(0.8f);
                dataContainer.Cm.setTask(dataContainer.Con.GetZukanCardList((CalreTo.LordeNo.GetZukanCardListResponse GetZukanCardListRes) =>
                {
                    Debug.Log("GetZukanCardList Complete.\n");
                    m_ZukanCardList = new List<ZukanDetailCardContainer>();
                    // Keeps its own copy of the received cards, so later filtering never shrinks
                    // the fetched list.
                    m_ZukanCardList.AddRange(GetZukanCardListRes.ZukanCardList.ToArray());
                    m_IsGetZukanCardList = true;
                }, PopupError.GetHandler(get_zukan_card), (() => { return; }), WaitIcon.Progress));
            };
            // The request only starts here; IsInitializeEnd reports completion once the callback
            // has set the flag.
            get_zukan_card();
        }

        // 図鑑クエストリストを取得
        if (!m_IsGetCardQuestList)
        {
            Action get_card_quest = null;
            // Same self-referencing retry pattern as the card list request.
            get_card_quest = () =>
            {
                WaitIcon.Go(0.8f);
                dataContainer.Cm.setTask(dataContainer.Con.GetCardQuestList((CalreTo.LordeNo.GetCardQuestListResponse Res) =>
                {
                    Debug.Log("GetZukanCardList Complete.\n");
                    // A non-zero result code leaves the flag unset and offers a retry of the
                    // request, or the title.
                    if (Res.Rescode == 0)
                    {
                        // Stored on the shared dataContainer rather than on this menu; the flag
                        // only records that this menu has fetched it.
                        dataContainer.ZukanCardQuestList = Res.QuestList.ToArray();
                        m_IsGetCardQuestList = true;
                    }
                    else
                    {
                        WaitIcon.Stop();
                        PopupError.Open(null, get_card_quest);
                        return;
                    }
                }, PopupError.GetHandler(get_card_quest), () => { return; }, WaitIcon.Progress));
            };
            get_card_quest();
        }
    }

    public override bool IsInitializeEnd()
    {
        // Begin must wait until both requests have stored their results; a failed request leaves
        // its flag false until a retry succeeds.
        return m_IsGetZukanCardList && m_IsGetCardQuestList;
    }
    #endregion
    /////////////////////////////////////////////////////////////
    #region 入場
    //////////////////////////////////////////
    public override void Begin()
    {
        gameObject.SetActive(true);
        // Hides the wait icon started by the fetch requests in Initialize.
        WaitIcon.Stop();

        // バックセット
        MenuStatusBar.GetInstance().SetReturnBar(() =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            MyPageTransControl.Instance.Trans("OtherTopMenu", null);
        });

        // ソートボタン
        m_SortButton.m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            SortAction();
        };

        // ユニットサーチボタン
        m_UnitSearchButton.m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            Action<string> action = x =>
            {
                // The text is stored first because SetCardList reads it during the reload.
                MyPageData.m_UserZukanCardListNameSearch = x;

                var work = new List<ZukanDetailCardContainer>();
                work.AddRange(m_ZukanCardList);
                // Removes every card whose name does not start with the search text, treating
                // hiragana and katakana as equal; an empty search keeps every card. Only the name
                // is tested here, so the army and element filters play no part in this check.
                work.RemoveAll(tmp => {
                    if (MyPageData.m_UserZukanCardListNameSearch != string.Empty)
                    {
                        var compare = System.Globalization.CultureInfo.CurrentCulture.CompareInfo;
                        if (compare.IndexOf(tmp.card_name, MyPageData.m_UserZukanCardListNameSearch, System.Globalization.CompareOptions.IgnoreKanaType) != 0)
                        {
                            return true;
                        }
                    }

                    return false;
                });

                // The filtered copy only decides between the reload and the popup; ListReload
                // rebuilds the shown list through SetCardList, which applies the name and both
                // filters.
                if (work.Count > 0)
                    ListReload(MyPageData.m_BinderSortType, MyPageData.m_BinderSortDir);
                else
                {
                    new PopupMessage.Builder()
                    .setTitle("確認")
                    .setText("[000000]条件に一致するユニットは存在しませんでした。")
                    .addButton(PopupButton.typeOk, x2 =>
                    {
                        // Clearing the text on OK keeps the next rebuild from being narrowed by a
                        // search that matched nothing.
                        MyPageData.m_UserZukanCardListNameSearch = string.Empty;
                        x2.close();
                    })
                    .open();
                }

            };
            UnitSearchWindow.Open(action);
        };

        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Library);

        // Rebuilds the pages with the filters, sort and search stored in MyPageData.
        InitZukan();

        MyHelpMessage.text = dataContainer.MyHelpMessageContainer.PictureBook; //ヘルプメッセージ
    }

    /// <summary>
    /// Rebuilds the whole binder in a fixed order. SetCardList must run before ListSort because it
    /// replaces ZukanCardList and resets CardParamIndexList to identity. CardListCreate needs the
    /// filtered length to count the pages, and the page labels at the end read the spacer count it
    /// produces.
    /// </summary>
    private void InitZukan()
    {
        // いろいろクリア
        for (int i = 0; i < m_Nodes.Count; i++)
        {
            // Children削除
            m_Nodes[i].Unload();
            // DestroyImmediate removes the old loaders at once, so they are gone from the
            // hierarchy before the grid is initialised again in this same frame; Destroy would
            // only take effect at the end of the frame.
            DestroyImmediate(m_Nodes[i].gameObject);
        }
        m_Nodes.Clear();

        // スタッフィング削除
        for (int i = 0; i < m_Stuffings.Count; i++)
        {
            DestroyImmediate(m_Stuffings[i].gameObject);
        }
        m_Stuffings.Clear();

        // 情報セットアップ
        SetCardList();

        // 情報ソート
        ListSort();

        // カード一覧セットアップ
        CardListCreate();

        // ソートバーのタイトルを出す
        SetSortBarTitle();

        // グリッドアイテムをセットアップ
        m_GridItemList.Init();

        // HasNum counts the entries of the filtered list whose card_id is not -1, and TotalNum is
        // the filtered list's full length.
        var list = Array.FindAll(dataContainer.ZukanCardList,
            x => { return x.card_id != -1; });
        int hasnum = list.Length;
        int totalnum = dataContainer.ZukanCardList.Length;
        m_AtlasNumbers["HasNum"].m_Value = hasnum;
        m_AtlasNumbers["TotalNum"].m_Value = totalnum;

        // ページ情報を調整
        m_AtlasNumbers["NowPage"].m_Value = 1;
        // There is one spacer per page, so the spacer count is the page count.
        m_AtlasNumbers["TotalPage"].m_Value = m_Stuffings.Count;
    }
    private void CardListCreate()
    {
        int capacity = m_Prefab.Capacity;
        int card_total = dataContainer.ZukanCardList.Length;
        // Rounds up: with a Capacity of 15, 40 cards give (40 + 14) / 15 = 3 pages, and 0 cards
        // give 0 pages.
        int page_total = (card_total + capacity - 1) / capacity;

        int make_stuffings = page_total - m_Stuffings.Count;
        // InitZukan has just cleared m_Stuffings, so this loop creates page_total spacers at x =
        // 0, 1136, 2272 and so on.
        for (int i = m_Stuffings.Count; i < make_stuffings; i++)
        {
            Vector3 pos = new Vector3(1136f * i, 0, 0);
            UIWidget stuff = Instantiate(m_StuffingPrefab, pos, Quaternion.identity);
            stuff.transform.SetParent(m_CollPivot.transform, false);
            m_Stuffings.Add(stuff);
        }

        // Loaders are created only up to the pool size, and each new loader gets its own entry in
        // m_UseIndex.
        for (int i = m_Nodes.Count; i < ViewNodeNumMax; i++)
        {
            CardListLoader node = Instantiate(m_Prefab, Vector3.zero, Quaternion.identity);
            node.transform.SetParent(m_ViewPivot.transform, false);
            m_Nodes.Add(node);
            m_UseIndex.Add(-1);
        }
        
        // Every loader starts free and hidden; UpdateNodeActive assigns them to pages on the next
        // frame.
        for (int i = 0; i < m_Nodes.Count; i++)
        {
            m_UseIndex[i] = -1;
            m_Nodes[i].gameObject.SetActive(false);
        }

        // UICenterOnChild::m_CenterObject をリセット
        UICenterOnChild coc = m_CollPivot.gameObject.SafeGetComponent<UICenterOnChild>();
        if (coc != null)
        {
            // Recentring makes the grid pick a centre among the new spacers, which gives
            // UpdateNodeActive a page index to work from.
            coc.Recenter();
        }
    }
    public override bool IsBeginEnd()
    {
        return true;
    }
    #endregion
    /////////////////////////////////////////////////////////////
    #region 終了
    //////////////////////////////////////////
    public override void Terminate()
    {
        for (int i = 0; i < m_Nodes.Count; i++)
        {
            m_Nodes[i].Unload();
            // Unlike InitZukan, this uses the deferred Destroy because nothing is rebuilt in the
            // same frame.
            Destroy(m_Nodes[i].gameObject);
        }
        m_Nodes.Clear();

        // スタッフィング削除
        for (int i = 0; i < m_Stuffings.Count; i++)
        {
            Destroy(m_Stuffings[i].gameObject);
        }
        m_Stuffings.Clear();
    }
    public override bool IsTerminateEnd()
    {
        return true;
    }
    public override void End()
    {
        // Only the card list flag is cleared. The quest list stays in dataContainer, and the next
        // Initialize does not fetch it again.
        m_IsGetZukanCardList = false;
        gameObject.SetActive(false);
    }
    #endregion
    /////////////////////////////////////////////////////////////
    #region 更新
    //////////////////////////////////////////
    private void Update()
    {
        // Runs every frame while the menu is active, so page loading follows the scroll as it
        // happens.
        UpdateNodeActive();
    }

    private void UpdateNodeActive()
    {
        // The centre index can be -1. Example with centre page 4: loaders on pages 3, 4 and 5 are
        // kept and one on page 6 is freed. Then pages 4, 5 and 3 are assigned in that order, so
        // the centred page claims a free loader first.
        int center_index = m_GridItemList.GetCenterObjectIndex();
        if (m_PrevCenterIndex != center_index && center_index >= 0)
        {
            m_PrevCenterIndex = center_index;
        }

        // 使われておらず接点が無いもの
        for (int i = 0; i < m_Nodes.Count; i++)
        {
            if (m_UseIndex[i] == -1)
            {
                continue;
            }
            // Frees any loader whose page lies more than one page from the centre, unloading it
            // before it can be reused.
            if (m_UseIndex[i] < center_index - 1 || center_index + 1 < m_UseIndex[i])
            {
                m_UseIndex[i] = -1;
                m_Nodes[i].Unload();
                m_Nodes[i].gameObject.SetActive(false);
            }
        }

        // 最低限必要なページを用意
        int[] table = { center_index, center_index + 1, center_index - 1 };
        foreach (int index in table)
        {
            if (index < 0)
            {
                continue;
            }
            // Neighbours past either end are skipped, so on page 0 only pages 0 and 1 get loaders.
            if (index >= m_Stuffings.Count)
            {
                continue;
            }
            SetNode(index);
        }

        // 使われているがロードの終わっていないものをロード、先頭のものは後にする
        for (int i = 0; i < m_Nodes.Count; i++)
        {
            if (m_UseIndex[i] == -1)
            {
                continue;
            }
            // A loader that has finished loading is left alone, so only unfinished pages receive
            // Load calls.
            if (m_Nodes[i].isLoadDone)
            {
                continue;
            }

            int load_count = 1;
            if (m_UseIndex[i] == center_index)
            {
                // The centred page is passed 3 while the neighbours are passed 1 on each frame.
                load_count = 3;
            }
            m_Nodes[i].Load(load_count);
        }

        // NowPage is 1-based: centre index 0 shows 1.
        m_AtlasNumbers["NowPage"].m_Value = center_index + 1;
    }
    /// <summary>
    /// Does nothing if a loader already shows the page or if no loader is free. Otherwise it claims
    /// the first free loader and moves it to the page's spacer position. Its first card is set to
    /// page × Capacity, so page 2 with a Capacity of 15 starts at position 30 of
    /// CardParamIndexList.
    /// </summary>
    private void SetNode(int index)
    {
        bool index_used = m_UseIndex.Exists(x => { return x == index; });
        if (index_used)
        {
            return;
        }

        int peke_index = m_UseIndex.FindIndex(x => { return x == -1; });
        if (peke_index == -1)
        {
            return;
        }
        m_UseIndex[peke_index] = index;

        var node = m_Nodes[peke_index];
        node.transform.localPosition = new Vector3(1136f * index, 0, 0);

        int capacity = m_Prefab.Capacity;
        node.m_TopIndex = index * capacity;
        node.m_FaceClick = (int param_index) =>
        {
            // クリック
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            // The detail screen receives the entry of CardParamIndexList at param_index, not
            // param_index itself.
            dataContainer.CardParamIndex = param_index;
            var info = new MyPageTransControl.UNIT_STATUS_INFO(
                2,
                dataContainer.CardParamIndexList[param_index],
                () =>
                {
                    // Setting the flag before going back keeps the next Initialize from fetching
                    // the card list again, even though End cleared the flag when this menu was
                    // left.
                    m_IsGetZukanCardList = true;
                    MyPageTransControl.Instance.Back();
                },
                null,
                0);
            MyPageTransControl.Instance.Trans("UnitStatusParam", info);
        };

        node.gameObject.SetActive(true);
        // Init runs after the loader is placed and activated, so it sees the new m_TopIndex and
        // click handler.
        node.Init();
    }

    /// <summary>
    /// Opens the grouping window filled with the stored filters, sort type and direction. On
    /// confirm it stores and saves the choices, clears any name search and rebuilds the list in the
    /// new order.
    /// </summary>
    public void SortAction()
    {
        var recv_param = new UnitGroupingWindow.SortParam();
        recv_param.m_Army = MyPageData.m_UserZukanCardListArmyFilter;
        recv_param.m_Element = MyPageData.m_UserZukanCardListElementFilter;
        recv_param.m_Type = MyPageData.m_BinderSortType;
        recv_param.m_Mode = MyPageData.m_BinderSortDir;

        Action<UnitGroupingWindow.SortParam> action = x => 
            {
                MyPageData.m_UserZukanCardListArmyFilter = x.m_Army;
                MyPageData.m_UserZukanCardListElementFilter = x.m_Element;
                MyPageData.m_BinderSortType = x.m_Type;
                MyPageData.m_BinderSortDir = x.m_Mode;
                dataContainer.save();
                MyPageData.m_UserZukanCardListNameSearch = string.Empty;
                ListReload(x.m_Type, x.m_Mode);
                UnitGroupingWindow.Close();
            };

        UnitGroupingWindow.OpenZukan(recv_param, action);
    }

    /// <summary>
    /// Both the sort window and the name search end here; settings are saved before InitZukan
    /// rebuilds the list from them.
    /// </summary>
    private void ListReload(int sort_type, int sort_mode)
    {
        MyPageData.m_BinderSortType = sort_type;
        MyPageData.m_BinderSortDir = sort_mode;
        dataContainer.save();

        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
        InitZukan();
        CardSortWindow.Close();
    }

    // メニューバーの画像を管理します
    private void SetSortBarTitle()
    {
        switch (MyPageData.m_BinderSortType)
        {
            case (int)MyPageData.SortType.Sort_Rarity:
                if (MyPageData.m_BinderSortDir == 0)
                {
                    m_SortImage.spriteName = "tx_c_search_rale2";
                }
                else
                {
                    m_SortImage.spriteName = "tx_c_search_rale1";
                }
                break;
            case (int)MyPageData.SortType.Sort_Level:
                if (MyPageData.m_BinderSortDir == 0)
                {
                    m_SortImage.spriteName = "tx_c_search_lv2";
                }
                else
                {
                    m_SortImage.spriteName = "tx_c_search_lv1";
                }
                break;
            case (int)MyPageData.SortType.Sort_Element:
                m_SortImage.spriteName = "tx_c_search_zokusei";
                break;
            case (int)MyPageData.SortType.Sort_Class:
                m_SortImage.spriteName = "tx_c_search_heisyu";
                break;
            case (int)MyPageData.SortType.Sort_HP:
            case (int)MyPageData.SortNewBinder.Sort_New_HP:
                if (MyPageData.m_BinderSortDir == 0)
                {
                    m_SortImage.spriteName = "tx_c_search_hp2";
                }
                else
                {
                    m_SortImage.spriteName = "tx_c_search_hp1";
                }
                break;
            case (int)MyPageData.SortType.Sort_Attack:
            case (int)MyPageData.SortNewBinder.Sort_New_Atk:
                if (MyPageData.m_BinderSortDir == 0)
                {
                    m_SortImage.spriteName = "tx_c_search_atk2";
                }
                else
                {
                    m_SortImage.spriteName = "tx_c_search_atk1";
                }
                break;
            case (int)MyPageData.SortType.Sort_Defense:
            case (int)MyPageData.SortNewBinder.Sort_New_Def:
                if (MyPageData.m_BinderSortDir == 0)
                {
                    m_SortImage.spriteName = "tx_c_search_def2";
                }
                else
                {
                    m_SortImage.spriteName = "tx_c_search_def1";
                }
                break;
            case (int)MyPageData.SortType.Sort_Critical:
            case (int)MyPageData.SortNewBinder.Sort_New_Cri:
                if (MyPageData.m_BinderSortDir == 0)
                {
                    m_SortImage.spriteName = "tx_c_search_cri2";
                }
                else
                {
                    m_SortImage.spriteName = "tx_c_search_cri1";
                }
                break;
            case (int)MyPageData.SortType.Sort_Criticalratio:
                if (MyPageData.m_BinderSortDir == 0)
                {
                    m_SortImage.spriteName = "tx_c_search_hani2";
                }
                else
                {
                    m_SortImage.spriteName = "tx_c_search_hani1";
                }
                break;
            case (int)MyPageData.SortType.Sort_Attackspeed:
            case (int)MyPageData.SortNewBinder.Sort_New_Speed:
                if (MyPageData.m_BinderSortDir == 0)
                {
                    m_SortImage.spriteName = "tx_c_search_sokudo2";
                }
                else
                {
                    m_SortImage.spriteName = "tx_c_search_sokudo1";
                }
                break;
            case (int)MyPageData.SortType.Sort_Evolution:
                m_SortImage.spriteName = "tx_c_search_kakuseisuu";
                break;
            case (int)MyPageData.SortType.Sort_SP:
                if (MyPageData.m_BinderSortDir == 0)
                {
                    m_SortImage.spriteName = "tx_c_search_sp2";
                }
                else
                {
                    m_SortImage.spriteName = "tx_c_search_sp1";
                }
                break;
        }

        // The filter icon is shown when either the army or the element filter is narrowed from
        // All.
        if (MyPageData.m_UserZukanCardListArmyFilter == MyPageData.FilterArmy.All &&
            MyPageData.m_UserZukanCardListElementFilter == MyPageData.FilterElement.All)
        {
            m_FilterImage.gameObject.SetActive(false);
        }
        else
        {
            m_FilterImage.gameObject.SetActive(true);
        }

        // The sprites differ in size, so the widget is resized to the new sprite.
        m_SortImage.MakePixelPerfect();
    }

    /// <summary>
    /// Plain sort types reorder CardParamIndexList directly with one comparator. The new-binder
    /// types sort the base-card permutation m_EvoNormalCardIndex instead, and SetEvoCardListData
    /// rebuilds CardParamIndexList from it. A type not listed keeps the identity order that
    /// SetCardList set.
    /// </summary>
    private void ListSort()
    {
        switch (MyPageData.m_BinderSortType)
        {
            case (int)MyPageData.SortType.Sort_Rarity:
                Array.Sort(dataContainer.CardParamIndexList, RareSort);
                break;
            case (int)MyPageData.SortType.Sort_Level:
                Array.Sort(dataContainer.CardParamIndexList, LevelSort);
                break;
            case (int)MyPageData.SortType.Sort_Element:
                Array.Sort(dataContainer.CardParamIndexList, ElementSort);
                break;
            case (int)MyPageData.SortType.Sort_Class:
                Array.Sort(dataContainer.CardParamIndexList, ArmySort);
                break;
            case (int)MyPageData.SortType.Sort_HP:
                Array.Sort(dataContainer.CardParamIndexList, HPSort);
                break;
            case (int)MyPageData.SortType.Sort_Attack:
                Array.Sort(dataContainer.CardParamIndexList, AtkSort);
                break;
            case (int)MyPageData.SortType.Sort_Defense:
                Array.Sort(dataContainer.CardParamIndexList, DefSort);
                break;
            case (int)MyPageData.SortType.Sort_Critical:
                Array.Sort(dataContainer.CardParamIndexList, CriSort);
                break;
            case (int)MyPageData.SortType.Sort_Evolution:
                Array.Sort(dataContainer.CardParamIndexList, EvoSort);
                break;
            case (int)MyPageData.SortType.Sort_SP:
                Array.Sort(dataContainer.CardParamIndexList, SpSort);
                break;
            case (int)MyPageData.SortNewBinder.Sort_New_HP:
                Array.Sort(m_EvoNormalCardIndex, NewHpSort);
                SetEvoCardListData();
                break;
            case (int)MyPageData.SortNewBinder.Sort_New_Atk:
                Array.Sort(m_EvoNormalCardIndex, NewAtkSort);
                SetEvoCardListData();
                break;
            case (int)MyPageData.SortNewBinder.Sort_New_Def:
                Array.Sort(m_EvoNormalCardIndex, NewDefSort);
                SetEvoCardListData();
                break;
            case (int)MyPageData.SortNewBinder.Sort_New_Cri:
                Array.Sort(m_EvoNormalCardIndex, NewCriSort);
                SetEvoCardListData();
                break;
            case (int)MyPageData.SortNewBinder.Sort_New_Speed:
                Array.Sort(m_EvoNormalCardIndex, NewSpeedSort);
                SetEvoCardListData();
                break;
        }
    }

    // 並び替え用
    private int CardIdSort(int l, int r)
    {
        if (MyPageData.m_BinderSortDir == 0)
        {
            return (dataContainer.ZukanCardList[l].cardno - dataContainer.ZukanCardList[r].cardno);
        }
        else
        {
            return (dataContainer.ZukanCardList[r].cardno - dataContainer.ZukanCardList[l].cardno);
        }
    }

    /// <summary>
    /// Comparators receive entries of CardParamIndexList, which are indices into ZukanCardList.
    /// Equal rarity falls back to cardno; otherwise direction 0 puts rarity 3 before rarity 5 (3 -
    /// 5 = -2), and any other direction reverses that.
    /// </summary>
    private int RareSort(int l, int r)
    {
        if (dataContainer.ZukanCardList[l].rarity == dataContainer.ZukanCardList[r].rarity)
        {
            return CardIdSort(l, r);
        }

        if (MyPageData.m_BinderSortDir == 0)
        {
            // レアリティ 低い順
            return (dataContainer.ZukanCardList[l].rarity - dataContainer.ZukanCardList[r].rarity);
        }
        else
        {
            // レアリティ 高い順
            return (dataContainer.ZukanCardList[r].rarity - dataContainer.ZukanCardList[l].rarity);
        }
    }

    /// <summary>
    /// The stat comparators from here down to SpSort share one pattern: compare a single field in
    /// the stored direction, and on a tie defer to RareSort and then to cardno.
    /// </summary>
    private int LevelSort(int l, int r)
    {
        if (dataContainer.ZukanCardList[l].max_level == dataContainer.ZukanCardList[r].max_level)
        {
            // レアリティ ソートに流れる
            return RareSort(l, r);
        }

        if (MyPageData.m_BinderSortDir == 0)
        {
            // レベル 低い順
            return (dataContainer.ZukanCardList[l].max_level - dataContainer.ZukanCardList[r].max_level);
        }
        else
        {
            // レベル 高い順
            return (dataContainer.ZukanCardList[r].max_level - dataContainer.ZukanCardList[l].max_level);
        }
    }

    private int ElementSort(int l, int r)
    {
        // elementType is compared by its numeric value, so the element order is the order of those
        // values.
        if (dataContainer.ZukanCardList[l].elementType == dataContainer.ZukanCardList[r].elementType)
        {
            return RareSort(l, r);
        }

        if (MyPageData.m_BinderSortDir == 0)
        {
            // 属性 低い順
            return (dataContainer.ZukanCardList[l].elementType - dataContainer.ZukanCardList[r].elementType);
        }
        else
        {
            // 属性 高い順
            return (dataContainer.ZukanCardList[r].elementType - dataContainer.ZukanCardList[l].elementType);
        }
    }

    private int ArmySort(int l, int r)
    {
        if (dataContainer.ZukanCardList[l].army_type == dataContainer.ZukanCardList[r].army_type)
        {
            return RareSort(l, r);
        }

        if (MyPageData.m_BinderSortDir == 0)
        {
            // 種族 低い順
            return (dataContainer.ZukanCardList[l].army_type - dataContainer.ZukanCardList[r].army_type);
        }
        else
        {
            // 種族 高い順
            return (dataContainer.ZukanCardList[r].army_type - dataContainer.ZukanCardList[l].army_type);
        }
    }

    private int HPSort(int l, int r)
    {
        if (dataContainer.ZukanCardList[l].base_hp == dataContainer.ZukanCardList[r].base_hp)
        {
            return RareSort(l, r);
        }

        if (MyPageData.m_BinderSortDir == 0)
        {
            // HP 低い順
            return (dataContainer.ZukanCardList[l].base_hp - dataContainer.ZukanCardList[r].base_hp);
        }
        else
        {
            // HP 高い順
            return (dataContainer.ZukanCardList[r].base_hp - dataContainer.ZukanCardList[l].base_hp);
        }
    }

    private int AtkSort(int l, int r)
    {
        if (dataContainer.ZukanCardList[l].base_attack == dataContainer.ZukanCardList[r].base_attack)
        {
            return RareSort(l, r);
        }

        if (MyPageData.m_BinderSortDir == 0)
        {
            // ATK 低い順
            return (dataContainer.ZukanCardList[l].base_attack - dataContainer.ZukanCardList[r].base_attack);
        }
        else
        {
            // ATK 高い順
            return (dataContainer.ZukanCardList[r].base_attack - dataContainer.ZukanCardList[l].base_attack);
        }
    }

    private int DefSort(int l, int r)
    {
        if (dataContainer.ZukanCardList[l].base_defense == dataContainer.ZukanCardList[r].base_defense)
        {
            return RareSort(l, r);
        }

        if (MyPageData.m_BinderSortDir == 0)
        {
            // DEF 低い順
            return (dataContainer.ZukanCardList[l].base_defense - dataContainer.ZukanCardList[r].base_defense);
        }
        else
        {
            // DEF 高い順
            return (dataContainer.ZukanCardList[r].base_defense - dataContainer.ZukanCardList[l].base_defense);
        }
    }

    private int CriSort(int l, int r)
    {
        if (dataContainer.ZukanCardList[l].critical == dataContainer.ZukanCardList[r].critical)
        {
            return RareSort(l, r);
        }

        if (MyPageData.m_BinderSortDir == 0)
        {
            // CRI 低い順
            return (dataContainer.ZukanCardList[l].critical - dataContainer.ZukanCardList[r].critical);
        }
        else
        {
            // CRI 高い順
            return (dataContainer.ZukanCardList[r].critical - dataContainer.ZukanCardList[l].critical);
        }
    }

    private int EvoSort(int l, int r)
    {
        // awake_max is the field compared here.
        if (dataContainer.ZukanCardList[l].awake_max == dataContainer.ZukanCardList[r].awake_max)
        {
            return RareSort(l, r);
        }

        if (MyPageData.m_BinderSortDir == 0)
        {
            // EVO 低い順
            return (dataContainer.ZukanCardList[l].awake_max - dataContainer.ZukanCardList[r].awake_max);
        }
        else
        {
            // EVO 高い順
            return (dataContainer.ZukanCardList[r].awake_max - dataContainer.ZukanCardList[l].awake_max);
        }
    }

    private int SpSort(int l, int r)
    {
        if (dataContainer.ZukanCardList[l].sp == dataContainer.ZukanCardList[r].sp)
        {
            return RareSort(l, r);
        }

        if (MyPageData.m_BinderSortDir == 0)
        {
            return (dataContainer.ZukanCardList[l].sp - dataContainer.ZukanCardList[r].sp);
        }
        else
        {
            return (dataContainer.ZukanCardList[r].sp - dataContainer.ZukanCardList[l].sp);
        }
    }

    /// <summary>
    /// l and r are positions in m_EvoNormalCardList, because the new-binder comparators sort
    /// m_EvoNormalCardIndex.
    /// </summary>
    private int NewCardIdSort(int l, int r)
    {
        if (MyPageData.m_BinderSortDir == 0)
        {
            return (m_EvoNormalCardList[l].cardno - m_EvoNormalCardList[r].cardno);
        }
        else
        {
            return (m_EvoNormalCardList[r].cardno - m_EvoNormalCardList[l].cardno);
        }
    }
    /// <summary>
    /// Always ascending by evo_lv, whatever the direction; ties go to RareSort, which does follow
    /// the stored direction. Only SetEvoCardListData uses it.
    /// </summary>
    private int EvoDownSort(int l, int r)
    {
        if (dataContainer.ZukanCardList[l].evo_lv == dataContainer.ZukanCardList[r].evo_lv)
        {
            return RareSort(l, r);
        }
        return dataContainer.ZukanCardList[l].evo_lv - dataContainer.ZukanCardList[r].evo_lv;
    }
    /// <summary>
    /// New-binder comparators break ties by cardno alone, with no rarity step.
    /// </summary>
    private int NewHpSort(int l, int r)
    {
        if (m_EvoNormalCardList[l].base_hp == m_EvoNormalCardList[r].base_hp)
        {
            return NewCardIdSort(l, r);
        }

        if (MyPageData.m_BinderSortDir == 0)
        {
            // HP 低い順
            return (m_EvoNormalCardList[l].base_hp - m_EvoNormalCardList[r].base_hp);
        }
        else
        {
            // HP 高い順
            return (m_EvoNormalCardList[r].base_hp - m_EvoNormalCardList[l].base_hp);
        }
    }

    private int NewAtkSort(int l, int r)
    {
        if (m_EvoNormalCardList[l].base_attack == m_EvoNormalCardList[r].base_attack)
        {
            return NewCardIdSort(l, r);
        }

        if (MyPageData.m_BinderSortDir == 0)
        {
            // ATK 低い順
            return (m_EvoNormalCardList[l].base_attack - m_EvoNormalCardList[r].base_attack);
        }
        else
        {
            // ATK 高い順
            return (m_EvoNormalCardList[r].base_attack - m_EvoNormalCardList[l].base_attack);
        }
    }

    private int NewDefSort(int l, int r)
    {
        if (m_EvoNormalCardList[l].base_defense == m_EvoNormalCardList[r].base_defense)
        {
            return NewCardIdSort(l, r);
        }

        if (MyPageData.m_BinderSortDir == 0)
        {
            // DEF 低い順
            return (m_EvoNormalCardList[l].base_defense - m_EvoNormalCardList[r].base_defense);
        }
        else
        {
            // DEF 高い順
            return (m_EvoNormalCardList[r].base_defense - m_EvoNormalCardList[l].base_defense);
        }
    }

    private int NewCriSort(int l, int r)
    {
        if (m_EvoNormalCardList[l].critical == m_EvoNormalCardList[r].critical)
        {
            return NewCardIdSort(l, r);
        }

        if (MyPageData.m_BinderSortDir == 0)
        {
            // CRI 低い順
            return (m_EvoNormalCardList[l].critical - m_EvoNormalCardList[r].critical);
        }
        else
        {
            // CRI 高い順
            return (m_EvoNormalCardList[r].critical - m_EvoNormalCardList[l].critical);
        }
    }


    private int NewSpeedSort(int l, int r)
    {
        if (m_EvoNormalCardList[l].attackSpeed == m_EvoNormalCardList[r].attackSpeed)
        {
            return NewCardIdSort(l, r);
        }

        // Unlike the other comparators, direction 0 here puts the higher value first. Speeds are
        // scaled by 100 and truncated to int, so 1.25 against 0.8 gives 125 - 80 = 45 with
        // direction 0, and 0.8 sorts after 1.25.
        if (MyPageData.m_BinderSortDir == 0)
        {
            // 速度 高い順
            return (int)(m_EvoNormalCardList[r].attackSpeed * 100) - (int)(m_EvoNormalCardList[l].attackSpeed * 100);
        }
        else
        {
            // 速度 低い順
            return (int)(m_EvoNormalCardList[l].attackSpeed * 100) - (int)(m_EvoNormalCardList[r].attackSpeed * 100);
        }
    }

    /// <summary>
    /// Orders the whole list by evolution level first. It then walks the base cards in their sorted
    /// order and swaps every entry sharing that base card's root_id into the next front slot.
    /// Example: with base cards B (root 20) then A (root 10), two root-20 cards take positions 0-1
    /// and three root-10 cards take 2-4; entries whose root matches no base card stay after all of
    /// them.
    /// </summary>
    private void SetEvoCardListData()
    {
        Array.Sort(dataContainer.CardParamIndexList, EvoDownSort);

        int index = 0;
        for (int i = 0; i < m_EvoNormalCardList.Count; i++)
        {
            for (int j = 0; j < dataContainer.ZukanCardList.Length; j++)
            {
                if (m_EvoNormalCardList[m_EvoNormalCardIndex[i]].root_id == dataContainer.ZukanCardList[dataContainer.CardParamIndexList[j]].root_id)
                {
                    int tempIndex = dataContainer.CardParamIndexList[index];

                    dataContainer.CardParamIndexList[index] = dataContainer.CardParamIndexList[j];
                    dataContainer.CardParamIndexList[j] = tempIndex;
                    index++;
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the shared lists from the fetched cards: it applies the name prefix, army and
    /// element filters, replaces ZukanCardList, and resets CardParamIndexList to identity. It also
    /// collects the base cards used by the new-binder sorts.
    /// </summary>
    private void SetCardList()
    {
        var work = new List<ZukanDetailCardContainer>();
        work.AddRange(m_ZukanCardList);
        work.RemoveAll(x => {
            if (MyPageData.m_UserZukanCardListNameSearch != string.Empty)
            {
                var compare = System.Globalization.CultureInfo.CurrentCulture.CompareInfo;
                if (compare.IndexOf(x.card_name, MyPageData.m_UserZukanCardListNameSearch, System.Globalization.CompareOptions.IgnoreKanaType) != 0)
                {
                    return true;
                }
            }

            // Each army type maps to one bit: army_type 2 gives 1 << 2 = 4, and the card is kept
            // only if that bit is set in the stored army filter. The element test below works the
            // same way.
            MyPageData.FilterArmy cmp_val_army = (MyPageData.FilterArmy)(1 << x.army_type);
            if ((MyPageData.m_UserZukanCardListArmyFilter & cmp_val_army) == 0)
            {
                return true;
            }

            MyPageData.FilterElement cmp_val_element = (MyPageData.FilterElement)(1 << x.elementType);
            if ((MyPageData.m_UserZukanCardListElementFilter & cmp_val_element) == 0)
            {
                return true;
            }

            return false;
        });
        dataContainer.ZukanCardList = new ZukanDetailCardContainer[work.Count];
        work.CopyTo(dataContainer.ZukanCardList);

        dataContainer.CardParamIndexList = new int[dataContainer.ZukanCardList.Length];

        if (m_EvoNormalCardList != null && m_EvoNormalCardList.Count > 0)
        {
            m_EvoNormalCardList.Clear();
        }
        m_EvoNormalCardList = new List<ZukanDetailCardContainer>();
        for (int i = 0; i < dataContainer.ZukanCardList.Length; i++)
        {
            dataContainer.CardParamIndexList[i] = i;
            // A base card is one with evo_lv 0 whose root_id is its own card_id.
            if (dataContainer.ZukanCardList[i].evo_lv == 0 && dataContainer.ZukanCardList[i].root_id == dataContainer.ZukanCardList[i].card_id)
            {
                m_EvoNormalCardList.Add(dataContainer.ZukanCardList[i]);
            }
        }

        // Starts as the identity order; ListSort then sorts it for the new-binder types.
        m_EvoNormalCardIndex = new int[m_EvoNormalCardList.Count];
        for (int i = 0; i < m_EvoNormalCardList.Count; i++)
        {
            m_EvoNormalCardIndex[i] = i;
        }
    }
    #endregion

    #region 戻る
    //////////////////////////////////////////
    private bool PopupCheck()
    {
        // Any open popup counts, whichever screen opened it.
        if (PopupBase.PopupBaseTotal() > 0)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Returns false and does nothing while a popup is open, so the back action waits until popups
    /// are closed.
    /// </summary>
    public override bool Prev()
    {
        if (!PopupCheck())
        {
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            MyPageTransControl.Instance.Back();
            return true;
        }
        return false;
    }
    #endregion

}
