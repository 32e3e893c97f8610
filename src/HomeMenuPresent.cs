/*
 * Shows a scrolling list of received presents using a fixed pool of six reusable nodes. Initialize
 * fetches the list from the server, and IsInitializeEnd holds the menu until it arrives. Begin
 * wires the bulk-receive and filter buttons, and Update moves the pooled nodes every frame to
 * follow the scroll offset. Receiving one or many presents replaces the shared present array with
 * the server's remaining list and sorts gained cards and abilities into lists. It then plays the
 * card effect when needed and shows message popups, and ResetList rebuilds the view and clears
 * those lists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using CalreTo.LordeNo;
using LitJson.CalreTo;

public class HomeMenuPresent : MenuBaseSingleton<HomeMenuPresent>
{
    [SerializeField]
    private Transform        m_Pivot;
    /// <summary>
    /// Pool of at most ViewNodeNumMax reusable nodes; slot i is paired with m_UseIndex[i].
    /// </summary>
    private List<PresentNode> m_Nodes = new List<PresentNode>();
    [SerializeField]
    private OnClickCallAction m_GetBunchButton;
    [SerializeField]
    private OnClickCallAction m_UnitFilterButton;
    [SerializeField]
    private UISprite          m_UnitFilterCheck;
    [SerializeField]
    private UIPanel          m_Panel;
    [SerializeField]
    private UIScrollView      m_ScrollView;
    [SerializeField]
    private UILabel          m_Count;
    [SerializeField]
    private UIWidget         m_TotalSize;
    [SerializeField]
    private GameObject       objectON;
    [SerializeField]
    private GameObject       objectOFF;
    [SerializeField]
    private UILabel          MyHelpMessage;
    /// <summary>
    /// Present list in display order, which is server order reversed. It is null while a fetch is
    /// pending, and IsInitializeEnd reads that as not ready.
    /// </summary>
    private PresentContainer[] MyPresentContainers;
    /// <summary>
    /// Per-present results of the latest receive, read by GetNewCardList and GetNewAbility.
    /// </summary>
    private ReceiveContentsResultContainer[] MyReceiveContentsResultContainers;
    /// <summary>
    /// Size of the node pool, which is also the number of rows treated as visible at once.
    /// </summary>
    private const  int ViewNodeNumMax = 6;
    private const  int NodeHeight = 146+0;
    /// <summary>
    /// Count sent with the bulk receive request.
    /// </summary>
    private const  int GetBunchNum = 30;
    /// <summary>
    /// Used only as the denominator in the count label.
    /// </summary>
    private const  int PresentMax = 200;
    public System.Action m_Return;
    private int OverFlg;
    /// <summary>
    /// Runs parallel to m_Nodes: it holds the present index each node shows, or -1 when the node is
    /// free. Both lists must grow and clear together.
    /// </summary>
    private List<int> m_UseIndex = new List<int>();
    /// <summary>
    /// Cards from receive results, sorted by g_state in GetNewCardList. They accumulate until
    /// ResetGetUnitList or Terminate clears them.
    /// </summary>
    private List<MasterCardContainer> m_NewCardList = new List<MasterCardContainer>();
    private List<MasterCardContainer> m_AwakeCardList = new List<MasterCardContainer>();
    private List<MasterCardContainer> m_PayoutCardList = new List<MasterCardContainer>();
	private List<AbilityContainer> m_NewAbilityList = new List<AbilityContainer>();
    /// <summary>
    /// Popup texts queued during a receive: server error texts for LP or item overflow, plus
    /// ability and count messages in the bulk path.
    /// </summary>
    private List<string> m_MassageList = new List<string>();

    /// <summary>
    /// Server list saved before the tutorial entry is appended, so TutorialGetPresent can restore
    /// it without another request.
    /// </summary>
    private List<PresentContainer> TutorialTemp;

    public static HomeMenuPresent GetInstance()
    {
        return MenuBaseSingleton<HomeMenuPresent>.GetInstance( "Prefabs/MyPage/Home/PresentMenu" );
    }
    public new MenuManagerBase Manager
    {
        get { return HomeMenuManager.GetInstance(); }
    }

    private void GetPresentList()
    {
        // Cleared first so that IsInitializeEnd reports not ready until the response callback
        // assigns a new array.
        MyPresentContainers = null;
        System.Action get_present_list = null;
        // Declared before it is assigned so that the error handler can retry by calling this same
        // closure.
        get_present_list = () => {
            WaitIcon.Go(0.8f);
            dataContainer.Cm.setTask(
                dataContainer.Con.GetPresentList(
                    (GetPresentListResponse res) => {
                        dataContainer.Cm.finish();
                        WaitIcon.Stop();

                        Debug.Log("GetPresentList Complete.\n");

                        // チュートリアルプレゼントチェック
                        if (Global.Get_PanelMissionTutorialIsFirst() == true)
                        {
                            // The copy is taken before the local tutorial present is added, so
                            // TutorialTemp does not contain it.
                            TutorialTemp = new List<PresentContainer>(res.PresentList);
                            PresentContainer setmember = new PresentContainer();
                            setmember.amount = 2;
                            setmember.army_type = 0;
                            setmember.badge_id = -1;
                            setmember.badge_rarity = -1;
                            setmember.card_id = 19;
                            setmember.contents_id = -1;
                            setmember.contents_type = 4;
                            setmember.element_type = 4;
                            setmember.from_user_id = -1;
                            setmember.from_user_name = "";
                            setmember.item_id = 19;
                            setmember.limit_time = 7775906;
                            setmember.message_text = "チュートリアルのプレゼント";
                            setmember.name = "覚醒のカケラ(★5)";
                            setmember.present_id = -1;
                            setmember.present_send_type = 0;
                            setmember.present_type = 0;
                            setmember.send_date = "";
                            setmember.sub_param = 0;
                            setmember.time_ago = 94;
                            setmember.unique_rate = 2;
                            setmember.unit_name = "個";
                            // Appended last, so after the reverse below it becomes index 0, the
                            // top row.
                            res.PresentList.Add(setmember);
                        }

                        // メンバー確定
                        MyPresentContainers = res.PresentList.ToArray();
                        // Reversing puts the server's last entry first; for example, [A,B,C] is
                        // shown as C, B, A.
                        Array.Reverse( MyPresentContainers );
                        // Only sizes and hides the nodes; visible nodes are filled later by
                        // UpdateNodeActive from Update.
                        InitNode();
                    },
                    PopupError.GetHandler(get_present_list)
                )
            );
            
        };
        get_present_list();
    }

    private void UpdatePresentCount( int count )
    {
        // The count is right-aligned and the maximum left-aligned, three characters each, so a
        // count of 5 gives "  5/200".
        m_Count.text = string.Format("{0, 3}/{1, -3}", count, PresentMax );
    }

    private void InitNode()
    {
        // Creates pool nodes only on the first call or after Terminate has emptied the pool, and
        // keeps m_UseIndex the same length.
        for( int i = m_Nodes.Count ; i < ViewNodeNumMax ; ++i )
        {
            PresentNode node = PresentNode.GetInstance(m_Pivot);
            m_Nodes.Add( node );
            m_UseIndex.Add( -1 );
        }

        // Frees and hides every node so that the next UpdateNodeActive rebinds them to the current
        // array. SetNode rebinds data only into a free slot, so without this a node holding the
        // same index would keep showing an old present.
        for( int i = 0 ; i < m_Nodes.Count ; ++i )
        {
            m_UseIndex[i] = -1;
            m_Nodes[i].gameObject.SetActive( false );
        }
        int count = 0;
        if( MyPresentContainers != null )
        {
            count = MyPresentContainers.Length;
        }
        // The scroll content is sized for the full list, although only six nodes exist.
        m_TotalSize.height = NodeHeight * count;
        // Centres the widget on the node column. With 4 presents the height is 584 and size_half
        // is 219, so the centre sits at -219, midway between node positions 0 and -438.
        float size_half = m_TotalSize.height/2-73;
        m_TotalSize.transform.localPosition = new Vector3( 0, -size_half, 0 );
    }

    /// <summary>
    /// Works out the first visible row and frees nodes outside the window of ViewNodeNumMax rows
    /// that starts there. It then places each row of that window in a node.
    /// </summary>
    private void UpdateNodeActive()
    {
        if( MyPresentContainers == null || MyPresentContainers.Length == 0 )
        {
            return;
        }
        int view_top_index = GetViewTopNodeIndex();
        if( view_top_index == -1 )
        {
            return;
        }
        int max = MyPresentContainers.Length;
        // The window length is capped by the list size, so 3 presents give 3.
        int end = ViewNodeNumMax < max ? ViewNodeNumMax : max;

        for( int i = 0 ; i < m_UseIndex.Count ; ++i )
        {
            // For example, a top index of 2 with 10 presents keeps the nodes showing rows 2 to 7
            // and frees the rest.
            if( m_UseIndex[i] < view_top_index || m_UseIndex[i] > view_top_index+end-1 )
            {
                m_UseIndex[i] = -1;
                m_Nodes[i].gameObject.SetActive( false );
            }
        }
        
        // Loops over the pool size, so it requests up to six rows; SetNode ignores indexes past
        // the end of the list.
        for( int i = 0 ; i < m_UseIndex.Count ; ++i )
        {
            int index = view_top_index+i;
            SetNode( index );
        }
    }

    /// <summary>
    /// Places a present index in a node. A node that already shows it is only moved; otherwise a
    /// free node is claimed and given the data and a click handler. If no node is free, the row is
    /// skipped.
    /// </summary>
    private void SetNode( int index )
    {
        if( MyPresentContainers == null || index < 0 || index >= MyPresentContainers.Length )
        {
            return;
        }
        // Rows stack downward from 0, so index 3 sits at y = -438.
        float y = index * NodeHeight;
        y = -y;

        int ind = m_UseIndex.FindIndex( (int x) => x == index );
        if( ind != -1 )
        {
            m_Nodes[ind].transform.localPosition = new Vector3( 0, y, 0 );
            return;
        }
        int free_index = FreeIndex();
        if( free_index == -1 )
        {
            return;
        }
        m_UseIndex[free_index] = index;

        // A one-element array, because the receive request takes a list of ids.
        string[] target_id = new string[1];
        target_id[0] = MyPresentContainers[index].present_id.ToString();
        OverFlg = 0;
        // For a single receive, new cards play the card effect before the message popup, and
        // otherwise the popup is shown alone. Both routes end in ResetList.
        System.Action click = () => {
            ConfirmPresentReceive( target_id,() => {
                string mes = "プレゼントを受け取りました。";
                GetNewCardList();
                GetNewAbility(); // 特技開放対応　追加
                // 新規カードがなかったら
                if( m_NewCardList.Count < 1 )
                {
                    // A queued overflow error text takes priority over the ability message and the
                    // default text.
                    if (m_MassageList.Count > 0)
                    {
                        mes = m_MassageList[0];
                    }
                    else if ( m_NewAbilityList.Count > 0 )
                    {
                        mes = "" + m_NewAbilityList[0].name + "を受け取りました。";
                    }
                    // メッセージウインドウ
                    FirstWindow(mes, () => {
                        m_MassageList.Clear();
                        ResetList();
                    });
                    return;
                }
                // The message popup waits until the card effect completes.
                GachaEffectWindow.OnComplete = () => {
                    GachaEffectWindow.Close();
                    // メッセージウインドウ
                    FirstWindow(mes, () => {
                        m_MassageList.Clear();
                        ResetList();
                    });
                };
                GachaEffectWindow.Open( m_NewCardList.ToArray() ,-1);
            });
        };
        m_Nodes[free_index].gameObject.SetActive( true );
        m_Nodes[free_index].Set( MyPresentContainers[index], click );
        m_Nodes[free_index].transform.localPosition = new Vector3( 0, y, 0 );
    }

    
    private int FreeIndex()
    {
        return m_UseIndex.FindIndex( (int x) => x == -1 );
    }
    
    private int GetViewTopNodeIndex()
    {
        // Converts the panel's scroll offset into a row index. A y of 600 gives top 308 and row 2
        // (308 / 146), and offsets at or below 292 give row 0.
        int top = (int)(m_Panel.transform.localPosition.y-292);
        top = System.Math.Max( top , 0 );
        int index = top / NodeHeight;
        return index;
    }
    
    /// <summary>
    /// Bulk receive behind a yes/no confirmation; it sends GetBunchNum and the current unit filter.
    /// </summary>
    private void GetBunch()
    {
        new PopupMessage.Builder().
            setText("[000000]プレゼントを受け取りますか？").
                addButton(PopupButton.typeNo, null).
                    addButton(PopupButton.typeYes, (x) => {
                x.close();
                // 通信一括プレゼントを受け取る
                ReceivePresentMulti(() => {

                    // The count is the number of receive results returned.
                    string mes = MyReceiveContentsResultContainers.Length.ToString() + "件受け取りました。";

                    GetNewCardList();
                    GetNewAbility(); // 特技開放対応　追加
                    // 新規カードがあったら
                    if( m_NewCardList.Count >= 1 )
                    {
                        GachaEffectWindow.OnComplete = () => {
                            // Messages are queued as any overflow error text, then the abilities,
                            // then the count text last. NextWindow walks backwards, so the count
                            // text shows first and the error text last.
                            for (int i = 0; i < m_NewAbilityList.Count; i++)
                            {
                                m_MassageList.Add("" + m_NewAbilityList[i].name + "を受け取りました。");
                            }
                            m_MassageList.Add(mes);

                            GachaEffectWindow.Close();
                            // メッセージウインドウ
                            NextWindow(m_MassageList.Count - 1, m_MassageList.ToArray(), () => {
                                m_MassageList.Clear();
                                ResetList();
                            });

                        };
                        GachaEffectWindow.Open( m_NewCardList.ToArray() ,-1);
                    }
                    else
                    {
                        for (int i = 0; i < m_NewAbilityList.Count; i++)
                        {
                            m_MassageList.Add("" + m_NewAbilityList[i].name + "を受け取りました。");
                        }
                        m_MassageList.Add(mes);
                        // メッセージウインドウ
                        NextWindow(m_MassageList.Count - 1, m_MassageList.ToArray(), () => {
                            m_MassageList.Clear();
                            ResetList();
                        });
                    }
                });
            }).open();
    }

    //複数メッセージウィンドウ
    private void NextWindow(int loop ,string[] MassageList ,System.Action End) {
        // Shows MassageList[loop] and, when OK is pressed, calls itself with loop - 1. Entries
        // therefore appear from the given index down to 0 before End runs; loop 2 shows items 2,
        // 1, 0.
        new PopupMessage.Builder().
            setText(MassageList[loop]).
            addButton(PopupButton.typeOk, (x) =>
            {
                x.close();
                if( loop!=0 )
                {
                    NextWindow(loop-1, MassageList,End);
                }
                else
                {
                    End();// 通知の実行
                }
            }).open();
    }

    /// <summary>
    /// Sorts received cards by g_state: 0 and 3 go to the new list shown in the card effect, 1 to
    /// the awakening list and 2 to the payout list. Other values are dropped, and results without
    /// cards are skipped.
    /// </summary>
    private void GetNewCardList()
	{
		//特技開放対応　追加
		if( MyReceiveContentsResultContainers == null ){return;}
		foreach( ReceiveContentsResultContainer results in MyReceiveContentsResultContainers )
		{
            if (results.get_cards == null)
            {
                continue;
            }
			foreach(MasterCardContainer card in results.get_cards){
				switch( card.g_state ){
				case 0 :
					m_NewCardList.Add( card );
					break;
				case 1 :
					m_AwakeCardList.Add( card );
					break;
				case 2 :
					m_PayoutCardList.Add( card );
					break;
				case 3 :
					m_NewCardList.Add( card );
					break;
				}
			}
		}
	}
	// 特技開放対応　追加
	private void GetNewAbility(){
		// Only the first ability of each result is checked, and only entries with state 0 are kept
		// as newly gained.
		if( MyReceiveContentsResultContainers == null ){return;}
		foreach( ReceiveContentsResultContainer results in MyReceiveContentsResultContainers ){
            if ( results.get_ability == null)
            {
                continue;
            }
			AbilityContainer ability = results.get_ability[0];
			if( ability.state == 0 ){
				m_NewAbilityList.Add( ability );
			}
		}
	}
    
    /// <summary>
    /// Asks for confirmation, then sends the receive request and retries on failure. The present
    /// list, receive results and user data are replaced before the result code is checked.
    /// </summary>
    private void ConfirmPresentReceive( string[]presentIds,System.Action success )
    {
        new PopupMessage.Builder().
            setText("[000000]プレゼントを受け取りますか？").
                addButton(PopupButton.typeNo, null).
                    addButton(PopupButton.typeYes, (x) => {
                x.close();
                System.Action func = null;
                func = () => {
                    WaitIcon.Go(0.8f);
                    dataContainer.Cm.setTask(
                        dataContainer.Con.ReceivePresent(
                            presentIds,
                            ( ReceivePresentResponse res) => {
                                WaitIcon.Stop();
                                dataContainer.Cm.finish();
                                Debug.Log("receivePresentRes.Rescode : " + res.Rescode);
                                // The reply carries the remaining present list, which replaces the
                                // one on screen.
                                MyPresentContainers = res.PresentList.ToArray();
                                Array.Reverse( MyPresentContainers );
                                MyReceiveContentsResultContainers = res.RecvList.ToArray();

                                Debug.Log("LP :" + dataContainer.UserBase.hp);
                                dataContainer.SetUserBase( res.UserBase[0] );
                                Debug.Log("LP :" + dataContainer.UserBase.hp);

                                // Code 0 and the LP or item overflow codes both run success, and
                                // for overflow the server's error text is queued first so the
                                // caller can show it. Any other code opens the error popup without
                                // calling success.
                                if(res.Rescode==0)
                                {
                                    if( success != null )
                                    {
                                        success();
                                    };
                                }
                                else if( res.Rescode == ServerConst.LP_OVER || res.Rescode == ServerConst.ITEM_OVER)
                                {
                                    m_MassageList.Add(res.ErrorMsg);

                                    if( success != null )
                                    {
                                        success();
                                    };
                                }
                                else
                                {
                                    PopupError.Open();
                                }
                            },
                            PopupError.GetHandler(func)
                        )
                    );
                };
                func();
            }).open();
    }
    
    private void ReceivePresentMulti( System.Action complete )
    {
        WaitIcon.Go(0.8f);
        dataContainer.Cm.setTask(
            dataContainer.Con.ReceivePresentMulti(
                GetBunchNum,
                MyPageData.m_PresentUnitFilter,
                ( ReceivePresentMultiResponse res) => {
                    dataContainer.Cm.finish();
                    WaitIcon.Stop();

                    Debug.Log("receivePresentRes.Rescode : " + res.Rescode);
                    MyPresentContainers = res.PresentList.ToArray();
                    Array.Reverse( MyPresentContainers );
                    MyReceiveContentsResultContainers = res.RecvList.ToArray();
                    dataContainer.SetUserBase( res.UserBase[0] );
                    if(res.Rescode==0)
                    {
                        if( complete != null )
                        {
                            complete();
                        };
                    }
                    else if(res.Rescode == ServerConst.ITEM_OVER || res.Rescode==ServerConst.LP_OVER)
                    {
                        m_MassageList.Add(res.ErrorMsg);

                        if( complete != null )
                        {
                            complete();
                        };
                    }
                    else
                    {
                        PopupError.Open();
                    }
                },
                PopupError.GetHandler(() =>
                    {
                        ReceivePresentMulti(complete);
                    }
                )
            )
        );
    }

    /// <summary>
    /// Single OK popup; action runs after it closes.
    /// </summary>
    private void FirstWindow(string mes, System.Action action = null) {
        new PopupMessage.Builder().
            setText(mes).
                addButton(PopupButton.typeOk, (x) =>
            {
                x.close();
                if (action != null)
                {
                    action();
                }
            }).open();
    }

    /// <summary>
    /// Rebuilds the view after a receive: count label, node reset and placement, empty-list images,
    /// then the awakening and sale popups, which also clear the card lists.
    /// </summary>
    private void ResetList()//リスト整理
    {
        UpdatePresentCount(MyPresentContainers.Length);
        InitNode();
        UpdateNodeActive();
        SetZeroListObject();
        SecondWindow();
        // Keeps the scroll position inside the content, which may now be shorter.
        m_ScrollView.RestrictWithinBounds(true);
        m_ScrollView.UpdatePosition();

        // With three or fewer presents the list is scrolled back to the top.
        if ( MyPresentContainers.Length <= 3 )
        {
            m_ScrollView.ResetPosition();
        }

		// The ability list is cleared here because ResetGetUnitList clears only the card lists.
		m_NewAbilityList.Clear();
    }

    private void SecondWindow()
    {
        // With no awakening cards it goes straight to ThirdWindow; otherwise it shows the count
        // and continues after OK.
        if (m_AwakeCardList.Count < 1)
        {
            ThirdWindow();
            return;
        }

        new PopupMessage.Builder().
            setText("" + m_AwakeCardList.Count + "体のユニットが覚醒に使われました。").
            addButton(PopupButton.typeOk, (x) =>
            {
                x.close();
                ThirdWindow();
            }).open();
    }

    private void ThirdWindow()
    {
        if (m_PayoutCardList.Count >= 1)
        {
            // メッセージウインドウ
            new PopupMessage.Builder().
                setText("" + m_PayoutCardList.Count + "体のユニットが売却されました。").open();
        }

        // Runs right after the sale popup opens, without waiting for it to close.
        ResetGetUnitList();
    }

    private void SetZeroListObject()
    {
        if (MyPresentContainers != null && MyPresentContainers.Length != 0)
        {
            objectON.SetActive( true );
            objectOFF.SetActive( false );
        }
        else
        {
            objectON.SetActive( false );
            objectOFF.SetActive( true );
        }
    }

    private void ResetGetUnitList()
    {
        // Flags the user's card list for reload when any card was gained, used or sold, then
        // empties all three lists.
        if (m_NewCardList.Count >= 1 || m_AwakeCardList.Count >= 1 || m_PayoutCardList.Count >= 1)
        {
            dataContainer.IsReloadUserCardList = true;
        }
        m_NewCardList.Clear();
        m_AwakeCardList.Clear();
        m_PayoutCardList.Clear();
    }
    
    public override void Initialize()
    {
        GetPresentList();
    }
    public override bool IsInitializeEnd()
    {
        // Holds the menu until GetPresentList has stored an array.
        if( MyPresentContainers == null )
        {
            return false;
        }
        return base.IsInitializeEnd();
    }
    
    public override void Begin()
    {
        gameObject.SetActive( true );

        m_GetBunchButton.m_Action = () => {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            GetBunch();
        };

        // The filter is 0 or 1, and the check mark shows for any non-zero value. The toggle flips
        // it, which changes the next bulk receive request.
        m_UnitFilterCheck.gameObject.SetActive( MyPageData.m_PresentUnitFilter != 0 ? true : false );
        m_UnitFilterButton.m_Action = () => {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            MyPageData.m_PresentUnitFilter = MyPageData.m_PresentUnitFilter == 0 ? 1 : 0;
            m_UnitFilterCheck.gameObject.SetActive( MyPageData.m_PresentUnitFilter != 0 ? true : false );
        };

        MenuStatusBar.GetInstance().SetMoneyJuelLP_Return(m_Return);// 所持金宝石LP表示
        // Relies on IsInitializeEnd having passed, so the array is already set here.
        UpdatePresentCount( MyPresentContainers.Length );
        MenuFrame.SetTitlePlate( MenuFrame.TitlePlateType.Present );
        BackGroundManager.SetBG( 0 );
        // リストがからっぽだったら登録ユニットなしの画像を表示
        if (MyPresentContainers != null && MyPresentContainers.Length != 0)
        {
            objectON.SetActive( true );
            objectOFF.SetActive( false );
        }
        else
        {
            objectON.SetActive( false );
            objectOFF.SetActive( true );
        }
        m_ScrollView.ResetPosition();

        MyHelpMessage.text = dataContainer.MyHelpMessageContainer.Present;
    }
    public override void Terminate()
    {
        dataContainer.save();
        // ノードを削除
        for( int i = 0 ; i < m_Nodes.Count ; ++i )
        {
            // Destroying the nodes and clearing m_UseIndex together lets the next InitNode rebuild
            // a matching pool.
            Destroy( m_Nodes[i].gameObject );
        }
        m_Nodes.Clear();
        m_UseIndex.Clear();
    
        m_NewCardList.Clear();
        m_AwakeCardList.Clear();
        m_PayoutCardList.Clear();
    }
    public override void End()
    {
        gameObject.SetActive( false );
    }

    // 戻る
    public override bool Prev()
    {
        // Returns false, ignoring back, while an alert or the card effect is open.
        if (HomeMenuManager.GetInstance().IsOpenAlretMessageWindow())
        {
            return false;
        }

        if ( GachaEffectWindow.IsOpen() )
        {
            return false;
        }
        CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
        // 戻るボタンコールバック
        if (m_Return != null)
        {
            m_Return();
        }
        else
        {
            MyPageTransControl.Instance.Back();
        }
        return true;
    }

    public void TutorialGetPresent()
    {
        // Called from the tutorial flow. After the popup it advances the tutorial, restores the
        // list saved before the tutorial present was added, and rebuilds the view.
        string mes;
        mes = "プレゼントを受け取りました。";

        FirstWindow(mes, () => {
            MyPageTutorialManager.Forward(MyPageTutorialManager.Type.Mission);
            m_MassageList.Clear();
            MyPresentContainers = TutorialTemp.ToArray();
            ResetList();
        });
    }

    protected override void Awake()
    {
        // The default back action is set here; Prev calls m_Return whenever it is set.
        base.Awake();
        //戻るボタンコールバック
        this.m_Return = () =>
        {
            MyPageTransControl.Instance.Back();
        };
        // Starts hidden until Begin activates it.
        gameObject.SetActive( false );
    }

    private void Update()
    {
        // Runs every frame so that the nodes follow scrolling.
        UpdateNodeActive();
    }
}
