/*
 * Shows the supporters the player can bring into the selected quest, lets them sort the list and
 * switch between two node views, and routes a tapped supporter to a confirmation or start screen
 * that depends on the quest type. Initialize fills m_SupportUserList from the shared cache in
 * dataContainer or from a server request, and IsInitializeEnd stays false until that list exists.
 * Begin then sorts it in place, builds one QuestSupporterNode per entry, binds each node to the
 * entry at the same index and picks a normal or reduction-book layout. For Daily and HeroTrial
 * quests a skip button fetches skip item counts, checks the quest cost against user HP and opens a
 * popup that spends the items. End destroys the nodes so the next Begin rebuilds them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
/// <summary>
/// Initialize, IsInitializeEnd, Begin, End and Prev are the overridden menu hooks; Awake keeps the
/// object inactive until Begin turns it on.
/// </summary>
public class QuestMenuFriend : MenuBaseSingleton<QuestMenuFriend>
{
	[SerializeField] Transform m_AreaParts;
	[SerializeField] Transform m_Pivot;
    [SerializeField] UISprite m_SortBar;
	[SerializeField] OnClickCallAction m_SortButton;
    [SerializeField]
    UIScrollView m_ScrollView;
    /// <summary>
    /// One node per supporter, filled by NodeCreate and emptied by End; after each NodeDataLoad
    /// node i shows m_SupportUserList[i].
    /// </summary>
    List<QuestSupporterNode> m_Items;
	System.Action m_ReturnAction;
    /// <summary>
    /// 0 shows the parameter view and 1 the skill view; the change-view button flips it and passes
    /// it to SetMode.
    /// </summary>
    int m_ViewMode = 0;
	/// <summary>
	/// Null means no list yet. When taken from the cache or a response it is the same array object
	/// as dataContainer.SupportUserList, so Array.Sort in ListSort reorders the cached list too.
	/// </summary>
	LitJson.CalreTo.SupportUserListContainer[] m_SupportUserList;
    [SerializeField]
    OnClickCallAction m_ChangeView;
    [SerializeField]
    UILabel MyHelpMessage;
    [SerializeField]
    UIPanel m_Panel;
    [SerializeField]
    GameObject m_SliderTrans;
    [SerializeField]
    OnClickCallAction m_CallReduction;
    [SerializeField]
    GameObject m_SortPos;
    [SerializeField]
    GameObject m_changeviewPos;
    [SerializeField]
    GameObject m_InfoBar;
    /// <summary>
    /// Set whenever a new list is assigned; Begin resets the scroll view once and clears it, so
    /// re-entering with the same list keeps the scroll position.
    /// </summary>
    bool m_RePotision = false;
    bool m_ReductionBook = false;
    /// <summary>
    /// Shared y coordinate of the change-view and sort buttons in the reduction-book layout;
    /// NormalUI uses 292 instead.
    /// </summary>
    const float SORT_CHANGE_VIEW_POS_Y = 238f;
    /// <summary>
    /// Vertical spacing of nodes: node i sits at y = -i * 146, so the third node (i = 2) is placed
    /// at -292.
    /// </summary>
    const float NodeHeight = 146f;
    /// <summary>
    /// Quest type the cached list was fetched for; a mismatch with dataContainer.QuestTypeID
    /// discards the cache.
    /// </summary>
    dataContainer.QuestType questType;
    /// <summary>
    /// Skip item counts from the server; count stays -1 until a GetQuestSkipItem response arrives,
    /// and all three are passed to the reduction popup.
    /// </summary>
    int count = -1;
    int max_count;
    int need_count;
    /// <summary>
    /// These three are filled only from a successful UseQuestSkipItem response.
    /// </summary>
    LitJson.CalreTo.GetQuestSkipItemContainer[] m_ItemContainer;
    LitJson.CalreTo.SkipQuestContainer[] m_SkipQuestList;
    LitJson.CalreTo.UserBaseContainer[] m_UserBase;
    /// <summary>
    /// Together with gvg_type 1 this sends a GvG supporter tap to the round confirmation screen
    /// instead of the normal GvG one.
    /// </summary>
    public bool IsRoundDeck = false;

	public static QuestMenuFriend GetInstance()
	{
		// The base singleton is given the prefab path to load the menu from.
		return MenuBaseSingleton<QuestMenuFriend>.GetInstance( "Prefabs/MyPage/Quest/SelectFriendMenu" );
	}
	protected override void Awake()
	{
		base.Awake();
        // The list is created here, so NodeCreate, SetMode and End can use it without null checks.
        m_Items = new List<QuestSupporterNode>();
		gameObject.SetActive(false);
	}
    /// <summary>
    /// Runs three invalidation checks, then uses the local list, then the shared cache, and only
    /// when both are null sends a GvG or normal request. The request is asynchronous, so the list
    /// may still be null when this returns; IsInitializeEnd becomes true only when the response
    /// callback assigns it.
    /// </summary>
    private void GetQuestSupportList()
    {
        //違うクエストを見ていたら持ち直し
        if (questType != dataContainer.QuestTypeID)
        {
            // Clearing both copies is what forces the server request further down.
            m_SupportUserList = null;
            dataContainer.SupportUserList = null;
            questType = dataContainer.QuestTypeID;
        }

        //NPCを見ていたら持ち直し
        if ( ( dataContainer.SupportUserList != null) && (dataContainer.SupportUserList[0].is_npc != 0) )
        {
            // Only the first entry is examined; a negative tick difference means its
            // npc_limit_date is already before the current server time, so the NPC list is
            // dropped.
            if (Global.STime2CTime(dataContainer.SupportUserList[0].npc_limit_date).Subtract(Global.ServerTime()).Ticks < 0)
            {
                m_SupportUserList = null;
                dataContainer.SupportUserList = null;

            }
        }


        //GvGで、IsGvgFriendListだったら、あるいはそのときIsGvgFriendList==非GVGならデータを捨てて、直す.。
        if (dataContainer.IsGvgFriendList)
        {
            // IsGvgFriendList records which request produced the cache, so a GvG list is dropped
            // outside GvG and a normal list is dropped inside GvG.
            if (dataContainer.QuestTypeID != dataContainer.QuestType.GVG)
            {
                m_SupportUserList = null;
                dataContainer.SupportUserList = null;
            }
        }
        else
        {
            if (dataContainer.QuestTypeID == dataContainer.QuestType.GVG)
            {
                m_SupportUserList = null;
                dataContainer.SupportUserList = null;
            }
        }


		// A list given through SetParam counts as the local list, but the checks above can still
		// clear it first.
		if( m_SupportUserList != null ){ return ; }
        if( dataContainer.SupportUserList != null )
        {
            m_SupportUserList = dataContainer.SupportUserList;
            return ;
        }
        if (dataContainer.QuestTypeID == dataContainer.QuestType.GVG)
        {
            // Declared before it is assigned so the lambda can hand itself to
            // PopupError.GetHandler, which gives the error handler the same request to run again.
            System.Action get_quest_supporter = null;
            get_quest_supporter = delegate ()
            {
                WaitIcon.Go(0.8f);

                dataContainer.Cm.setTask(dataContainer.Con.GetGvgQuestSupporterList((CalreTo.LordeNo.GetGvgQuestSupporterListResponse getQuestSupporterListRes) =>
                {
                    // Every setTask is paired with finish in its response callback.
                    dataContainer.Cm.finish();

                    Debug.Log("GetGvgQuestSupporterList Complete.\n");
                    // Null entries are removed before the array is made, so the sort comparers and
                    // NodeDataLoad only see real entries.
                    getQuestSupporterListRes.SupportUserList.RemoveAll(x => x == null);
                    dataContainer.SupportUserList = getQuestSupporterListRes.SupportUserList.ToArray();
                    m_SupportUserList = dataContainer.SupportUserList;

                    // Records the server time of the GvG list fetch in the shared container.
                    dataContainer.GvgSupportListGetTime = Global.ServerTime() ;

                    //GVGで　GVGのデータを持っているとき
                    dataContainer.IsGvgFriendList = true;

                    // A fresh list should be shown from the top, so Begin will reset the scroll
                    // view.
                    m_RePotision = true;
                }, PopupError.GetHandler(get_quest_supporter), null, null));
            };
            get_quest_supporter.Invoke();
        }
        else
        {
		    // Same shape as the GvG branch, but calls GetQuestSupporterList and marks the cache as
		    // non-GvG.
		    System.Action get_quest_supporter = null ;
		    get_quest_supporter = delegate(){
			    WaitIcon.Go(0.8f);

			    dataContainer.Cm.setTask(dataContainer.Con.GetQuestSupporterList((CalreTo.LordeNo.GetQuestSupporterListResponse getQuestSupporterListRes) =>
			    {
                    dataContainer.Cm.finish();

				    Debug.Log("GetQuestSupporterList Complete.\n");
				    getQuestSupporterListRes.SupportUserList.RemoveAll(x => x == null);
				    dataContainer.SupportUserList = getQuestSupporterListRes.SupportUserList.ToArray();
				    m_SupportUserList = dataContainer.SupportUserList;

                    //GVGではないデータを持っている場合
                    dataContainer.IsGvgFriendList = false;

					m_RePotision = true;
			    }, PopupError.GetHandler(get_quest_supporter), null, null));
		    };
		    get_quest_supporter.Invoke();
        }
	}

    /// <summary>
    /// Only Daily and HeroTrial quests send a request; for any other type this does nothing. The
    /// response stores the three counts, and go_reduction_book then decides between the reduction
    /// popup and the rest window.
    /// </summary>
    void GetReductionBook()
    {
        System.Action get_reduction_book = null;
        System.Action go_reduction_book = null;
        go_reduction_book = delegate
        {
            // Cost of the quest at the selected difficulty; e.g. cost 10 with user HP 25 opens the
            // popup, while cost 30 with HP 25 opens the rest window, whose action moves to
            // ShopMenu.
            int hp =  dataContainer.CurrentEventQuest.quest[0].quest[dataContainer.DailySelectDifficulty].cost;
            if(hp <= (int)dataContainer.UserBase.hp)
                Reductoin(hp);
            else
            {
                new RestWindow().Open(new Action(() => {
                    MyPageTransControl.Instance.Trans("ShopMenu");
                }));
            }
            
        };
        if (dataContainer.QuestTypeID == dataContainer.QuestType.Daily || dataContainer.QuestTypeID == dataContainer.QuestType.HeroTrial)
        {
            get_reduction_book = delegate
            {
                WaitIcon.Go(0.8f);
                dataContainer.Cm.setTask(dataContainer.Con.GetQuestSkipItem(dataContainer.CurrentEventQuest.quest[0].quest[dataContainer.DailySelectDifficulty].id, (CalreTo.LordeNo.GetQuestSkipItemResponse getQuestSkipItemRes) =>
                {
                    Debug.Log("getquestskipitem complete");
                    WaitIcon.Stop();
                    dataContainer.Cm.finish();
                    // Result codes 0, 1 and 2 are all handled the same way: store the counts and
                    // continue. Any other code shows an error popup that can rerun
                    // get_reduction_book and stops here.
                    if (getQuestSkipItemRes.Rescode == 0)
                    {
                        count = getQuestSkipItemRes.Count;
                        max_count = getQuestSkipItemRes.MaxCount;
                        need_count = getQuestSkipItemRes.NeedCount;
                        go_reduction_book.Invoke();
                    }
                    else if (getQuestSkipItemRes.Rescode == 1)
                    {
                        //所持数オーバー
                        count = getQuestSkipItemRes.Count;
                        max_count = getQuestSkipItemRes.MaxCount;
                        need_count = getQuestSkipItemRes.NeedCount;
                        go_reduction_book.Invoke();
                    }
                    else if (getQuestSkipItemRes.Rescode == 2)
                    {
                        //0個
                        count = getQuestSkipItemRes.Count;
                        max_count = getQuestSkipItemRes.MaxCount;
                        need_count = getQuestSkipItemRes.NeedCount;
                        go_reduction_book.Invoke();
                    }
                    else
                    {
                        Debug.Log("getquestskipitem error :" + getQuestSkipItemRes.Rescode);
                        PopupError.Open(null, get_reduction_book);
                        return;
                    }
                },PopupError.GetHandler(get_reduction_book), null, null));
            };
            get_reduction_book.Invoke();
        }
    }
	public System.Action GetReturnAction(){ return m_ReturnAction; }
	/// <summary>
	/// Called before the menu opens; the optional list skips the server request unless
	/// GetQuestSupportList's checks discard it.
	/// </summary>
	public void SetParam( System.Action return_action, LitJson.CalreTo.SupportUserListContainer[] support_user_list = null )
	{
		m_ReturnAction = return_action;
		m_RePotision = true;
		m_SupportUserList = support_user_list;
	}

	public override void Initialize()
	{
		// Only starts loading; completion is reported through IsInitializeEnd.
		GetQuestSupportList();
	}
	public override bool IsInitializeEnd()
	{
		// True as soon as either the cache or a server response has given the menu a list.
		return (m_SupportUserList != null);
	}
	public override void Begin()
	{
		// The order below matters: sorting comes before NodeDataLoad so node i shows the sorted
		// entry i, and NodeCreate comes before NodeDataLoad and SetMode because both walk m_Items.
		gameObject.SetActive(true);
        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Support);
		WaitIcon.Stop();
        // The button actions are reassigned on every Begin, replacing whatever was bound before.
        m_SortButton.m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            SortAction();
        };
        m_ChangeView.m_Action = () =>//コスト順モードと、表示情報変更モードを、切替える
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            m_ViewMode = (m_ViewMode == 0) ? 1 : 0;
            SetMode(m_ViewMode);
        };
        ListSort();//リストの並び替え
        SetSortBarTitle();
        NodeCreate();//スクロールバー内のNodeの作成
        NodeDataLoad();//NodeにDataの割り当て
        SetMode(0);//表示モードの切替え
		// While the Quest tutorial is unfinished, the tutorial is advanced and the first supporter
		// in sorted order is preselected.
		bool is_tutorial = MyPageTutorialData.Get( MyPageTutorialData.TutorialType.Quest );
		if ( is_tutorial == false ) {
			MyPageTutorialManager.Forward( MyPageTutorialManager.Type.Quest );
			dataContainer.SupportUser = m_SupportUserList[0];
		}
		if( m_RePotision )
		{
			m_ScrollView.ResetPosition();
			m_RePotision = false;
		}
        MyHelpMessage.text = (dataContainer.MyHelpMessageContainer.Partner);
        // Both elements start hidden; ReductionBookUI shows the skip button only for an unearned
        // reward, and NormalUI shows the info bar.
        m_CallReduction.gameObject.SetActive(false);
        m_InfoBar.SetActive(false);
        //クエスト連携
        if (dataContainer.QuestTypeID == dataContainer.QuestType.Daily)
        {
            ReductionBookUI();
        }
        else if (dataContainer.QuestTypeID == dataContainer.QuestType.HeroTrial)
        {
            ReductionBookUI();
        }
        else
        {
            NormalUI();
        }
    }

	public override void End()
	{
        // Each node GameObject is destroyed and the list is cleared, so the next Begin builds a
        // fresh set sized to the list at that time; m_SupportUserList itself is kept.
        for (int Counter = 0;Counter < m_Items.Count;Counter ++) {
            GameObject.Destroy( m_Items[ Counter ].gameObject );
            m_Items[Counter] = null;
		}
		m_Items.Clear();
        gameObject.SetActive(false);
	}
	public override bool Prev()
	{
        // Returning false refuses the back action while the quest alert window or any popup is
        // open.
        if(QuestMenu.GetInstance().IsOpenAlretMessageWindow())
        {
            return false;
        }
        if(PopupBase.PopupBaseTotal() > 0)
        {
            return false;
        }
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		// Without a return action from SetParam, the transition control's Back is used.
		if( m_ReturnAction != null) { m_ReturnAction(); }
		else{ MyPageTransControl.Instance.Back(); }

		return true;
	}

	/// <summary>
	/// Binds node i to m_SupportUserList[i] and stops early when there are fewer entries than
	/// nodes. Because supporter is a new local in each pass, every click closure keeps its own
	/// entry.
	/// </summary>
	void NodeDataLoad()
	{
		for(int i = 0;i < m_Items.Count;i ++) 
		{
			if( i >= m_SupportUserList.Length ){ return; }
			int status = 0 ;
			
			// Passed to UNIT_STATUS_INFO so the status screen opened from the face is told the
			// supporter is viewed from GvG.
			if( dataContainer.QuestTypeID == dataContainer.QuestType.GVG ) status = 0x1;
			
			LitJson.CalreTo.SupportUserListContainer supporter = m_SupportUserList[ i ];
            System.Action node_click = () =>
            {
            	// The chosen supporter is stored in the shared container before the next screen
            	// opens.
            	dataContainer.SupportUser = supporter;

                if (dataContainer.QuestTypeID == dataContainer.QuestType.Story ||
                    dataContainer.QuestTypeID == dataContainer.QuestType.NewStory)
                {
                    //ストーリークエストならStoryへ
                    MyPageTransControl.Instance.Trans("StartStoryQuestMenu");
                }
                else if(dataContainer.QuestTypeID == dataContainer.QuestType.Round1)
                {
                    MyPageTransControl.Instance.Trans("StartRound1Menu");
                }
                else if (dataContainer.QuestTypeID == dataContainer.QuestType.MiniStory)
                {
                    //ミニストーリークエスト
                    MyPageTransControl.Instance.Trans("StartMiniStoryQuestMenu");
                }
                else if (dataContainer.QuestTypeID == dataContainer.QuestType.GVG)
                {
                    // Only with IsRoundDeck set and gvg_type 1 does a GvG quest go to the round
                    // confirmation screen.
                    if (IsRoundDeck && dataContainer.GvgStateInfo.gvg_type == 1)
                    {
                        MyPageTransControl.Instance.Trans("RoundGvGConfirmationMenu");
                    }
                    else
                    {
                        MyPageTransControl.Instance.Trans("QuestGvGConfirmationMenu");
                    }
                }
                else
                {
                    //それ以外のクエスト
                    MyPageTransControl.Instance.Trans("QuestConfirmationMenu");
                }
            };
            System.Action face_click = delegate()
			{
				// Opens the unit status screen for the supporter's user_id; its back callback
				// returns here through Back.
				MyPageTransControl.Instance.Trans("UnitStatusParam", new MyPageTransControl.UNIT_STATUS_INFO(0, supporter.user_id,
                    delegate () { MyPageTransControl.Instance.Back(); }, null, status));
			};
			QuestSupporterNode.Param param = new QuestSupporterNode.Param();
			// Element bonuses apply only to GvG quests whose target id is neither 1 nor 11. A
			// matching up element gives positive bonuses and a matching down element negative
			// ones; when both match, the down block runs second and overwrites. The product is
			// cast to int before negation, so 199.8 becomes 199 and a down product of 99.9 becomes
			// -99.
			if (( dataContainer.QuestTypeID == dataContainer.QuestType.GVG )&&( dataContainer.GvgQuestTargetId != 1 ) && (dataContainer.GvgQuestTargetId != 11) )
			{
				if (supporter.elementType == dataContainer.up_unit_element)
				{
					param.m_BonusHp = (int)(supporter.last_hp * dataContainer.up_unit_percent);
					param.m_BonusAtk = (int)(supporter.last_atk * dataContainer.up_unit_percent);
					param.m_BonusDef = (int)(supporter.last_def * dataContainer.up_unit_percent);
				}
				if (supporter.elementType == dataContainer.down_unit_element)
				{
					param.m_BonusHp = -(int)(supporter.last_hp * dataContainer.down_unit_percent);
					param.m_BonusAtk = -(int)(supporter.last_atk * dataContainer.down_unit_percent);
					param.m_BonusDef = -(int)(supporter.last_def * dataContainer.down_unit_percent);
				}
			}
            // Killer flags below depend on quest type: Raid and Musou both set m_IsRaidKiller,
            // Story and NewStory set m_IsStoryKiller.
            param.m_NodeClick = node_click;
            param.m_FaceClick = face_click;

            //レイドキラー専用機能
            if (dataContainer.QuestTypeID == dataContainer.QuestType.RaidMain)
            {
                //レイドマークを出す
                param.m_IsRaidKiller = IsRaidKillerIcon(supporter.leader_card_id);
            }
            //無双キラー専用機能
            if (dataContainer.QuestTypeID == dataContainer.QuestType.Musou)
            {
                //無双マークを出す
                param.m_IsRaidKiller = IsMusouKillerIcon(supporter.leader_card_id);
            }

            //ストーリーキラー専用機能
            if (dataContainer.QuestTypeID == dataContainer.QuestType.Story ||
                dataContainer.QuestTypeID == dataContainer.QuestType.NewStory)
            {
                //ストーリーマークを出す
                param.m_IsStoryKiller = IsStoryKillerIcon(supporter.leader_card_id);
            }

			// The NPC flag from the server decides the node type.
			param.m_Type = supporter.is_npc;
			QuestSupporterNode node = m_Items[ i ];
			node.gameObject.SetActive( true );							//	値が入ったのでActiveにする
			node.Set( supporter, param );
			// Nodes are placed by index, so a re-sort only changes their data, not their
			// positions.
			node.transform.localPosition = new Vector3( 0f, -i * NodeHeight, 0f );
		}
	}
	/// <summary>
	/// Creates one node under m_Pivot per supporter, or none when no list is loaded. m_Items should
	/// be empty here, as End leaves it.
	/// </summary>
	void NodeCreate()
	{
        if (m_SupportUserList == null)
        {
            return;
        }
        for (int i = 0; i < m_SupportUserList.Length; i++)
        {
			QuestSupporterNode obj = QuestSupporterNode.GetInstance( m_Pivot );
			m_Items.Add( obj );
		}
	}

    /// <summary>
    /// クエスト連携用の初期化
    /// </summary>
    void ReductionBookUI()
    {
        Debug.Log("quest menu friend completionquest");
        // A null reward array, or a non-empty reward at the selected difficulty, leaves the skip
        // button hidden as Begin set it; only an empty reward shows it.
        string reward = string.Empty;
        if (dataContainer.CurrentEventQuest.quest[0].reward != null)
        {
            reward = dataContainer.CurrentEventQuest.quest[0].reward[dataContainer.DailySelectDifficulty];

            //まだ報酬を獲得してなかったら
            if (string.IsNullOrEmpty(reward))
            {
                //ボタンを表示
                m_CallReduction.gameObject.SetActive(true);
            }
        }
        // This layout uses the HP/EXP version of the status bar with the same return action.
        MenuStatusBar.GetInstance().SetHpExpBar_Return(m_ReturnAction);
        // Compared with NormalUI, the slider sits lower and is scaled to 0.9 in y, the clip rect
        // is 418 tall instead of 430 and the panel moves from y 189 to 144.
        Vector3 hpslider = new Vector3(454f, 20f, 0f);
        m_SliderTrans.gameObject.transform.localPosition = hpslider;
        m_SliderTrans.gameObject.transform.localScale = new Vector3(1f, 0.9f, 1f);
        Vector3 trans = m_Panel.transform.localPosition;
        m_Panel.SetRect(0f, 0f, m_Panel.GetViewSize().x, 418);
        m_Panel.clipSoftness = new Vector2(0f, 8f);
        trans.y = 144f;
        m_Panel.transform.localPosition = trans;
        m_ChangeView.transform.localPosition = new Vector3(-114f,SORT_CHANGE_VIEW_POS_Y,0f);
        m_SortPos.transform.localPosition = new Vector3(83f, SORT_CHANGE_VIEW_POS_Y, 0f);
        // Tapping the skip button starts the count request in GetReductionBook.
        m_CallReduction.m_Action = delegate
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            GetReductionBook();
        };
    }

    /// <summary>
    /// Builds the popup from the stored counts, current HP and quest cost. OK sends
    /// UseQuestSkipItem with the count chosen in the popup, and x.close() runs straight after the
    /// request starts, without waiting for the response.
    /// </summary>
    void Reductoin(int cost)
    {
        new PopupReductionBook.Builder()
            .SetPoss(count)
            .SetHp((int)dataContainer.UserBase.hp)
            .SetUseHp(cost)
            .SetMax(max_count)
            .SetNeed(need_count)
            .setOnBack(x =>
            {
                CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
                x.close();

            })
            .setOnOk(x =>
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                string mes = string.Empty;
                System.Action ok_click = null;
                System.Action use_quest_skip_item_res = null;
                use_quest_skip_item_res = delegate
                {
                    bool is_limit = false;
                    Debug.Log("start usequestskipitem");
                    WaitIcon.Go(0.8f);
                    // The request uses the id of the quest at the selected difficulty and the
                    // count read from the popup.
                    dataContainer.Cm.setTask(dataContainer.Con.UseQuestSkipItem(dataContainer.CurrentEventQuest.quest[0].quest[dataContainer.DailySelectDifficulty].id, x.GetCount(), (CalreTo.LordeNo.UseQuestSkipItemResponse UseQuestSkipItemRes) =>
                    {

                        Debug.Log("usequestskipitem complete");
                        dataContainer.Cm.finish();
                        WaitIcon.Stop();

                        if (UseQuestSkipItemRes.Rescode == 0)
                        {
                            Debug.Log("count :" + UseQuestSkipItemRes.SkipItem[0].count + "\n" +
                            "max_count :" + UseQuestSkipItemRes.SkipItem[0].max_count + "\n" +
                            "need_count:" + UseQuestSkipItemRes.SkipItem[0].need_count);

                            // 書き換え
                            m_ItemContainer = UseQuestSkipItemRes.SkipItem.ToArray();
                            count = m_ItemContainer[0].count;
                            max_count = m_ItemContainer[0].max_count;
                            need_count = m_ItemContainer[0].need_count;

                            // The response's quest replaces the cached entry at the selected
                            // difficulty, so later reward and cost checks see server state.
                            dataContainer.CurrentEventQuest.quest[0].quest[dataContainer.DailySelectDifficulty] = UseQuestSkipItemRes.Quest[0];

                            m_SkipQuestList = UseQuestSkipItemRes.SkipQuestList.ToArray();
                            m_UserBase = UseQuestSkipItemRes.UserBase.ToArray();

                            //リザルト窓出現
                            new PopupReductionResult.Builder()
                                .SetSkipQuestList(m_SkipQuestList)
                                .SetBeforeUser(dataContainer.UserBase)
                                .SetAfterUser(m_UserBase)
                                .SetEnd(delegate { })
                                .Open();
                        }
                        else if (UseQuestSkipItemRes.Rescode == 11)
                        {
                            // Codes 11 and 12 only set a message and a target screen here; the
                            // shared popup below shows them and moves there on OK.
                            mes = "アーティファクトの所持数が、\n上限を超えているため、\n売却して" + dataContainer.UserBase.badge_count_max.ToString() + "個以下にして下さい。";
                            ok_click = delegate
                            {
                                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                                MyPageTransControl.Instance.Trans("ArtifactMenu");
                            };
                            is_limit = true;
                        }
                        else if (UseQuestSkipItemRes.Rescode == 12)
                        {
                            mes = "プレゼントボックスが" + 200.ToString() + "件を超えています。\nプレゼントを受け取ってください。";
                            ok_click = delegate
                            {
                                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                                MyPageTransControl.Instance.Trans("PresentMenu");
                            };
                            is_limit = true;
                        }
                        else
                        {
                            Debug.Log("use quest skip item error :" + UseQuestSkipItemRes.Rescode);
                            // Any other code shows an error popup that can rerun the same request,
                            // and the return skips the is_limit popup.
                            PopupError.Open(null, use_quest_skip_item_res);
                            return;
                        }
                        if (is_limit)
                        {
                            new PopupMessage.Builder()
                                .setText(mes)
                                .addButton(PopupButton.typeOk, (y) =>
                                {
                                    y.close();
                                    ok_click();
                                })
                                .open();
                        }

                    }, PopupError.GetHandler(use_quest_skip_item_res), null, null));
                };
                use_quest_skip_item_res.Invoke();
                x.close();
            })
            .open();
    }

    /// <summary>
    /// Normal layout: plain return bar, full-scale slider, a taller clip area and the info bar
    /// shown.
    /// </summary>
    void NormalUI()
    {
        Debug.Log("quest menu friend normal ui");
        MenuStatusBar.GetInstance().SetReturnBar(m_ReturnAction);
        Vector3 hpslider = new Vector3(464f, 46f, 0f);
        m_SliderTrans.gameObject.transform.localPosition = hpslider;
        m_SliderTrans.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        Vector3 trans = m_Panel.transform.localPosition;
        m_Panel.SetRect(0f, 0f, m_Panel.GetViewSize().x, 430);
        m_Panel.clipSoftness = new Vector2(0f, 4f);
        trans.y = 189f;
        m_Panel.transform.localPosition = trans;
        m_ChangeView.transform.localPosition = new Vector3(0f, 292f, 0f);
        m_SortPos.transform.localPosition = new Vector3(197f, 292f, 0f);
        m_InfoBar.SetActive(true);
    }

    bool IsRaidKillerIcon(int card_id)
    {

        // Without raid info no killer mark is shown.
        if (dataContainer.CommonRaidInfo == null)
        {
            return false;
        }


        return dataContainer.CommonRaidInfo.IsKillerUnit(card_id);
    }

    bool IsMusouKillerIcon(int card_id)
    {
        //通常だった場合は出さない
        if (dataContainer.MusouInfo == null || dataContainer.CurrentMusouType == 2 || dataContainer.QuestTypeID != dataContainer.QuestType.Musou)
        {
            return false;
        }
        

        return dataContainer.MusouInfo.IsKillerUnit(card_id);
    }

    bool IsStoryKillerIcon(int card_id)
    {
        // Without story info or its sp_card_ids array no mark is shown; otherwise the card must
        // appear in that array.
        if (dataContainer.CommonStoryInfo == null)
        {
            return false;
        }

        if (dataContainer.CommonStoryInfo.sp_card_ids == null)
        {
            return false;
        }

        return Array.Exists<int>(dataContainer.CommonStoryInfo.sp_card_ids, x => x == card_id);
    }


    void SetMode(int view_mode)
    {
        // Any value other than 0 selects the skill view.
        if (view_mode == 0)
            m_Items.ForEach(x => x.ActiveViewParam());
        else
            m_Items.ForEach(x => x.ActiveViewSkill());
    }

    /// <summary>
    /// funcList and funcName are parallel: entry k's action goes with label k. The first five sort
    /// descending (direction 1) by HP 4, ATK 5, DEF 6, rank 15 and rarity 0, and the last five use
    /// the same types ascending (direction 0). The window gets the current type and direction to
    /// mark the selection.
    /// </summary>
    public void SortAction()
    {
        System.Action[] funcList = new System.Action[] { 
            () => { ListReload(4, 1); },//HP降順
            () => { ListReload(5, 1); },//Atk降順
            () => { ListReload(6, 1); },//Def降順
			() => { ListReload(15, 1); },//Rank降順
            () => { ListReload(0, 1); },//Raele降順
            () => { ListReload(4, 0); },//HP昇順
            () => { ListReload(5, 0); },//Atk昇順
            () => { ListReload(6, 0); },//Def昇順
			() => { ListReload(15, 0); },//Rank昇順
            () => { ListReload(0, 0); },//Rale昇順
        };
        string[] funcName = new string[] {
            "HPの高い順",
            "ATKの高い順",
            "DEFの高い順",
            "ランクの高い順",
            "レアリティの高い順",
            "HPの低い順",
            "ATKの低い順",
            "DEFの低い順",
            "ランクの低い順",
            "レアリティの低い順",
        };

        CardSortWindow.Open(MyPageData.m_SupporterSortType, MyPageData.m_SupporterSortDir, funcList, funcName);
    }

    /// <summary>
    /// Stores the choice in MyPageData and saves it, so it survives reopening the menu; nodes are
    /// only rebound, not rebuilt, because the list length has not changed.
    /// </summary>
    void ListReload(int sort_type, int sort_mode)
    {
        MyPageData.m_SupporterSortType = sort_type;
        MyPageData.m_SupporterSortDir = sort_mode;
        dataContainer.save();
        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
        ListSort();
        SetSortBarTitle();
        NodeDataLoad();
        CardSortWindow.Close();
    }

    /// <summary>
    /// Direction 0 uses the sprite ending in 2 and any other direction the one ending in 1; types 1
    /// and 15 share the rank sprite. A type not listed leaves the sprite as it was, and
    /// MakePixelPerfect resizes the bar to the chosen sprite.
    /// </summary>
    void SetSortBarTitle()
    {
        switch (MyPageData.m_SupporterSortType)
        {
            case 0:
                if (MyPageData.m_SupporterSortDir == 0) m_SortBar.spriteName = "tx_c_search_rale2";
                else m_SortBar.spriteName = "tx_c_search_rale1";//レアリティ順
                break;
            case 1:
            case 15:
                if (MyPageData.m_SupporterSortDir == 0) m_SortBar.spriteName = "tx_c_search_rank2";
                else m_SortBar.spriteName = "tx_c_search_rank1";//ランク順
                break;
            case 2:
                m_SortBar.spriteName = "tx_c_search_zokusei";//属性順
                break;
            case 3:
                m_SortBar.spriteName = "tx_c_search_heisyu";//兵種順
                break;
            case 4:
                if (MyPageData.m_SupporterSortDir == 0) m_SortBar.spriteName = "tx_c_search_hp2";
                else m_SortBar.spriteName = "tx_c_search_hp1";//HP順
                break;
            case 5:
                if (MyPageData.m_SupporterSortDir == 0) m_SortBar.spriteName = "tx_c_search_atk2";
                else m_SortBar.spriteName = "tx_c_search_atk1";//ATK順
                break;
            case 6:
                if (MyPageData.m_SupporterSortDir == 0) m_SortBar.spriteName = "tx_c_search_def2";
                else m_SortBar.spriteName = "tx_c_search_def1";//DEF順
                break;
            case 7:
                //クリティカル
                if (MyPageData.m_SupporterSortDir == 0) m_SortBar.spriteName = "tx_c_search_cri2";
                else m_SortBar.spriteName = "tx_c_search_cri1";
                break;
            case 8:
                //範囲攻撃
                if (MyPageData.m_SupporterSortDir == 0) m_SortBar.spriteName = "tx_c_search_hani2";
                else m_SortBar.spriteName = "tx_c_search_hani1";
                break;
            case 9:
                //攻撃速度
                if (MyPageData.m_SupporterSortDir == 0) m_SortBar.spriteName = "tx_c_search_sokudo2";
                else m_SortBar.spriteName = "tx_c_search_sokudo1";
                break;
            case 10:
                //覚醒数
                m_SortBar.spriteName = "tx_c_search_kakuseisuu";
                break;
            case 11:
                //S必殺使用回数
                if (MyPageData.m_SupporterSortDir == 0) m_SortBar.spriteName = "tx_c_search_sp2";
                else m_SortBar.spriteName = "tx_c_search_sp1";
                break;
        }
        m_SortBar.MakePixelPerfect();
    }

	void ListSort()
	{
        // Sorts in place. Types that only have a title here (2, 3 and 7 to 11) leave the current
        // order unchanged.
        switch (MyPageData.m_SupporterSortType)
        {
            case 0://レアリティ順
				Array.Sort(m_SupportUserList, RaritySort);
                break;

            case 1://ランク順
            case 15:
                Array.Sort(m_SupportUserList, RankSort);
                break;

            case 4://HP順
                Array.Sort(m_SupportUserList, HPSort);
                break;

            case 5://ATK順
                Array.Sort(m_SupportUserList, AtkSort);
                break;

            case 6://DEF順
                Array.Sort(m_SupportUserList, DefSort);
                break;
        }
	}

	/// <summary>
	/// Final tie-breaker: direction 0 puts lower leader_card_id first, any other direction puts
	/// higher first.
	/// </summary>
	int CardIdSort(LitJson.CalreTo.SupportUserListContainer l, LitJson.CalreTo.SupportUserListContainer r) {
        if (MyPageData.m_SupporterSortDir == 0) return l.leader_card_id - r.leader_card_id;
		return r.leader_card_id - l.leader_card_id;
	}

	/// <summary>
	/// Equal rarity falls back to the card id order.
	/// </summary>
	int RaritySort( LitJson.CalreTo.SupportUserListContainer l, LitJson.CalreTo.SupportUserListContainer r ){
		if(l.rarity == r.rarity) return CardIdSort(l, r);
        if (MyPageData.m_SupporterSortDir == 0) return l.rarity - r.rarity;
		return r.rarity - l.rarity;
	}

    int RankSort(LitJson.CalreTo.SupportUserListContainer l, LitJson.CalreTo.SupportUserListContainer r)
    {
        // Equal rank falls back to the card id order.
        if (l.rank == r.rank) return CardIdSort(l, r);
        if (MyPageData.m_SupporterSortDir == 0) return l.rank - r.rank;
        return r.rank - l.rank;
	}

    int HPSort(LitJson.CalreTo.SupportUserListContainer l, LitJson.CalreTo.SupportUserListContainer r)
    {
        // Equal HP falls back to rank, then card id. With direction 1, two 500-HP supporters of
        // rank 30 and 40 give RankSort 40 - 30 = 10, so the rank-40 one comes first.
        if (l.card_hp == r.card_hp) return RankSort(l, r);
        if (MyPageData.m_SupporterSortDir == 0) return l.card_hp - r.card_hp;
        return r.card_hp - l.card_hp;
    }

    int AtkSort(LitJson.CalreTo.SupportUserListContainer l, LitJson.CalreTo.SupportUserListContainer r)
    {
        // Equal ATK falls back to rank, then card id, like HPSort.
        if (l.card_atk == r.card_atk) return RankSort(l, r);
        if (MyPageData.m_SupporterSortDir == 0) return l.card_atk - r.card_atk;
        return r.card_atk - l.card_atk;
    }

    int DefSort(LitJson.CalreTo.SupportUserListContainer l, LitJson.CalreTo.SupportUserListContainer r)
    {
        // Equal DEF falls back to rank, then card id, like HPSort.
        if (l.card_def == r.card_def) return RankSort(l, r);
        if (MyPageData.m_SupporterSortDir == 0) return l.card_def - r.card_def;
        return r.card_def - l.card_def;
    }
}
