/*
 * Shows the clan member list as a scrolling view that reuses six node objects instead of one per
 * member. Initialize requests the list from the server, and IsInitializeEnd stays false until the
 * response arrives. Begin then creates the nodes, and ResetNodes rebuilds a sorted index array and
 * sizes the scroll content. After that, Update works out every frame which rows are on screen from
 * the panel position. It frees nodes that scrolled out and gives free nodes to the rows that came
 * in. The sort choice is kept in MyPageData and saved, and the bulk message button is blocked
 * until the wait time sent with the member list has passed.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using CalreTo;
using CalreTo.LordeNo;
using LitJson.CalreTo;

public class GuildMenuMember : MenuBaseSingleton<GuildMenuMember>
{
	/// <summary>
	/// The number of node objects created, so at most this many rows are drawn at once; DisableNode
	/// also uses it as the height of the visible window of rows.
	/// </summary>
	private const int ViewNodeNum = 6;
	/// <summary>
	/// The row pitch in local units, used for the content height, each node's Y position and the
	/// top-row calculation.
	/// </summary>
	private const float NodeHeight = 180;

	/// <summary>
	/// Sort type codes stored in MyPageData.m_GuildMemberSortType; ListSort, SetSortBarTitle and
	/// SortAction must all use the same values.
	/// </summary>
	private const int GUILD_MEMBER_SORT_RANK = 15;
	private const int GUILD_MEMBER_SORT_LOGIN_DATE = 16;
	private const int GUILD_MEMBER_SORT_UNIT_STRENGTH = 18;
	private const int GUILD_MEMBER_SORT_CONTRIBUTION = 19;
	private const int GUILD_MEMBER_SORT_JOB = 20;
	private const int GUILD_MEMBER_SORT_TOTAL_CONTRIBUTION = 21;
	private const int GUILD_MEMBER_SORT_DONATION = 22;
	private const int GUILD_MEMBER_SORT_GUILD_WORKING_DAYS = 23;

	[SerializeField]
	private Transform m_Pivot;
	[SerializeField]
	private UIWidget m_Widget;
	private UIScrollView	m_ScrollView;
	private UIPanel	m_Panel;
	[SerializeField]
	private UISprite m_SortStringImage;
	[SerializeField]
	private OnClickCallAction m_SortButton;
	[SerializeField]
	private OnClickCallAction m_ChangeView;
	[SerializeField]
	private OnClickCallAction m_SendMsg;

	private List<GuildMemberNode> m_Nodes;

	/// <summary>
	/// m_IndexList[row] is the ClanMemberList index shown at that sorted row; sorting reorders this
	/// array and leaves the member array as it is.
	/// </summary>
	private int[] m_IndexList;
	/// <summary>
	/// Runs parallel to m_Nodes: entry i is the sorted row that node i is showing, or -1 when node
	/// i is free.
	/// </summary>
	private List<int> m_UseDateIndex;
	/// <summary>
	/// The job id of the current user, or 0 when they are not in the list; every node receives it.
	/// </summary>
	private int m_MyJob;

	private bool m_IsGuildMenuMember;

	/// <summary>
	/// LockTime from the server, shown in the wait message as the full interval.
	/// </summary>
	private long m_SendMsgIntervalMax;
	/// <summary>
	/// UnlockTime from the server, treated by the send button as the seconds still to wait, counted
	/// from m_DateGetTime.
	/// </summary>
	private long m_SendMsgInterval;
	/// <summary>
	/// The realtimeSinceStartup value taken when the two times above were received.
	/// </summary>
	private float m_DateGetTime;

	/// <summary>
	/// Toggles between 0 and 1 in ChangeViewMode and is passed to every node.
	/// </summary>
	private int NodeViewMode	= 0;

	/// <summary>
	/// When set, the return bar and Prev call this instead of MyPageTransControl.Back.
	/// </summary>
	public Action m_ReturnAct;

	public static GuildMenuMember GetInstance(){
		return MenuBaseSingleton<GuildMenuMember>.GetInstance("Prefabs/MyPage/Guild/GuildMemberMenu");
	}

	protected override void Awake(){
		base.Awake ();
		m_Nodes			= new List<GuildMemberNode>();
		m_UseDateIndex	= new List<int> ();

		m_ScrollView 	= m_Pivot.GetComponent<UIScrollView>();
		m_Panel 		= m_Pivot.GetComponent<UIPanel>();
		m_SortButton.m_Action = delegate() {
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			SortAction();
		};
		m_ChangeView.m_Action = delegate() {
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			ChangeViewMode();
		};

		UISlider obj = Resources.Load<UISlider>("Prefabs/MyPage/Common/MyPageSlider");
		if(obj != null){
			// Instantiate sets this as a world position while the slider has no parent; SetParent
			// with false keeps those values, so they become its local offset under the menu.
			UISlider slider = Instantiate(obj, new Vector3(452,26,0), Quaternion.identity);
			if(slider != null){
				slider.transform.SetParent(gameObject.transform,false);
				m_ScrollView.verticalScrollBar = slider;
				slider.value = 0.0f;
			}
		}

		// The menu stays hidden until Begin activates it.
		gameObject.SetActive (false);
	}

	/**
	 * ノードの実体を生成
	 */
	private void InitNodes(){
		// Without a member list no nodes are made, and m_UseDateIndex stays empty, so Update has
		// nothing to assign.
		if(dataContainer.ClanMemberList == null){
			return;
		}

		GuildMemberNode	prefab = Resources.Load<GuildMemberNode>("Prefabs/MyPage/Guild/GuildMemberNode");
		// Starts from the current count, so it only creates the nodes that are missing; after
		// Terminate clears the list, all six are made again.
		for(int i = m_Nodes.Count ; i < ViewNodeNum ; ++i){
			GuildMemberNode node = Instantiate(prefab, Vector3.zero, Quaternion.identity);
			node.transform.SetParent(m_Pivot,false);
			m_Nodes.Add(node);
		}
		ResetNodes();
		SetSortBarTitle(MyPageData.m_GuildMemberSortType, MyPageData.m_GuildMemberSortDir);
	}

	/**
	 * ノードをリセット
	 */
	private void ResetNodes(){
		// Hides every node and marks it free, so the next Update assigns all visible rows again;
		// this is needed after a re-sort, when every row shows a different member.
		for(int i = 0 ; i < m_Nodes.Count ; ++i){
			//ノードをリセット
			m_Nodes[i].gameObject.SetActive(false);
		}
		m_UseDateIndex.Clear();
		for(int i = 0 ; i < m_Nodes.Count ; ++i){
			m_UseDateIndex.Add(-1);
		}
		//ソートはここでやる

		m_IndexList = new int[dataContainer.ClanMemberList.Length];
		for(int i = 0 ; i < m_IndexList.Length ; ++i){
			m_IndexList[i] = i;
		}
		ListSort();

		//自分の情報を探す
		ClanMemberContainer member = Array.Find(dataContainer.ClanMemberList, x => x.user_id == dataContainer.UserID);
		if(member != null){
			m_MyJob = member.job_id;
		}else{
			m_MyJob = 0;
		}

		//スクロールサイズの設定
		m_Widget.height = (int)NodeHeight * dataContainer.ClanMemberList.Length;
		float height = m_Widget.height/2f - NodeHeight/2;
		m_Widget.transform.localPosition = new Vector3(0,-height,0);
		m_ScrollView.RestrictWithinBounds(true);
		m_ScrollView.UpdatePosition();
		// With three or fewer rows the scroll view is snapped back to its start position.
		if(dataContainer.ClanMemberList.Length <= 3){
			m_ScrollView.ResetPosition();
		}

	}

	/**
	 * クランメンバーリスト取り出し
	 */
	void GetClanMember(Action act = null){
		// Declared as null first so the lambda can refer to itself and hand itself to
		// PopupError.GetHandler.
		Action get_clan_member = null;
		get_clan_member = () => {
			WaitIcon.Go();

			dataContainer.Cm.setTask(dataContainer.Con.GetClanMember(
				getClanMemberRes => {
					Debug.Log("GetClanMember Complete.\n");
					// A response with no member list keeps the list stored before, but the send
					// times below are still replaced.
					if(getClanMemberRes.MemberList != null){
						dataContainer.SetClanMemberList(getClanMemberRes.MemberList.ToArray());
					}
					m_SendMsgIntervalMax = getClanMemberRes.LockTime;
					m_SendMsgInterval = getClanMemberRes.UnlockTime;
					// Marks when UnlockTime was received; the send button measures elapsed time
					// from here.
					m_DateGetTime = Time.realtimeSinceStartup;
					dataContainer.Cm.finish();
                    WaitIcon.Stop();
					// Runs only on success; Initialize uses it to let IsInitializeEnd return true.
					if(act != null){
						act();
					}
				},
				PopupError.GetHandler( get_clan_member ),
				() => {},
				WaitIcon.Progress
			));
		};

		get_clan_member ();
	}

	/**
	 * ノードの更新
	 */
	private void UpdateNode(){
		// Frees off-screen nodes before filling, so the nodes leaving the window can serve the
		// rows entering it in the same frame.
		int top_index = GetTopViewNodeIndex();
		DisableNode(top_index);
		EnableNode(top_index);
	}

	/**
	 * 表示データの更新
	 */
	private void EnableNode(int top_index){
		// Tries rows top_index through top_index + count - 1; rows already shown by a node are
		// skipped, and each other row takes the first free node.
		for(int i = 0 ; i < m_UseDateIndex.Count ; ++i){
			//スクロールビューの上から何番目のデータなのか
			int view_index = top_index + i;

			// Stops at the end of the list; for example, with 4 members and top_index 0, only rows
			// 0 to 3 are filled.
			if(view_index >= m_IndexList.Length){
				return;			//スクロールビューの範囲を超えたので更新しない
			}
			
			if(m_UseDateIndex.Exists(x => x == view_index)){
				continue;		//既に利用中なので次のノードを見に行く
			}

			//使っていないノードを探す
			int node_index = m_UseDateIndex.FindIndex(x => x == -1);
			if(node_index == -1){
				return;			//余っているノードが無かったので更新しない
			}

			//使ってないノードをスクロールビューの上から何番目のところを表示するのか、を決める
			m_UseDateIndex[node_index] = view_index;

			//表示更新
			GuildMemberNode node = m_Nodes[node_index];
			SetNode(node, m_UseDateIndex[node_index]);
		}
	}

	private void SetNode(GuildMemberNode view_node, int view_data_index){
		// Maps the sorted row to the member array through m_IndexList.
		int index = m_IndexList[view_data_index];

		ClanMemberContainer data = dataContainer.ClanMemberList[index];
		long user_id = data.user_id;
		view_node.gameObject.SetActive(true);
		view_node.Set(m_MyJob, data,
			() => {
				CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
				if (user_id == dataContainer.UserBase.user_id) {
					MyPageTransControl.Instance.Trans("MyProfileMenu" );
				}else{
					MyPageTransControl.Instance.Trans("OtherProfileMenuID", user_id );
				}
			},
			() => {
				ResetNodes();
			},
			NodeViewMode
		);
		// Places each row by its sorted position, for example row 3 at y = -540, so the row under
		// a node follows the data and not the node.
		view_node.transform.localPosition = new Vector3(0, -NodeHeight * view_data_index,0);
	}

	/**
	 * スクロールバーの表示状態を見て、今表示されてないノードを探して消す
	 */
	private void DisableNode(int top_index){
		for(int i = 0 ; i < m_Nodes.Count ; ++i){
			// The window is top_index to top_index + 5; free entries hold -1, which is always
			// below the window, so they are hidden again, which has no effect.
			if(m_UseDateIndex[i] < top_index || m_UseDateIndex[i] > top_index + ViewNodeNum - 1){
				m_UseDateIndex[i] = -1;
				m_Nodes[i].gameObject.SetActive(false);
			}
		}
	}

	/**
	 * スクロールビューで最上部に表示されるノードの添え字を返す
	 */
	private int GetTopViewNodeIndex(){
		//(パネルの座標 - Widgetすぐ上 - 1つ目のノードの下端)が、添え字が+1されている値
		int result = (int)((m_Panel.transform.localPosition.y - NodeHeight - NodeHeight) / NodeHeight);
		result = Math.Max(result, 0);
		return result;
	}

	//ビューの表示モードの切替
	private void ChangeViewMode(){
		// Only nodes in use are switched now; free nodes pick up the mode through SetNode when
		// they are next assigned.
		NodeViewMode	= (NodeViewMode==0) ? 1 : 0;
		for(int i = 0 ; i < m_UseDateIndex.Count ; i++){
			if(m_UseDateIndex[i] == -1){
				continue;
			}
			m_Nodes[i].ChangeView(NodeViewMode);
		}
	}

    void Update(){
        // Runs every frame while the menu is active, so the rows follow scrolling continuously.
        UpdateNode();
    }

    #region common Menu Func
    public override void Initialize()
    {
        // Cleared before the request, so the menu system waits until the success callback sets it.
        m_IsGuildMenuMember = false;

        GetClanMember(() => { m_IsGuildMenuMember = true; });
    }

    public override bool IsInitializeEnd()
    {
        if (!m_IsGuildMenuMember) {
            return false;
        }

        return base.IsInitializeEnd();
    }

    public override void Begin()
    {
        // The object must be active before InitNodes creates and positions the nodes under it.
        gameObject.SetActive(true);

        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Member);
        BackGroundManager.SetBG(1);
        InitNodes();
        if(m_ReturnAct == null){
			MenuStatusBar.GetInstance().SetReturnBar(() => {
				MyPageTransControl.Instance.Back();
			});
		}else{
			MenuStatusBar.GetInstance().SetReturnBar( m_ReturnAct );
		}


		//一括メール送信ボタンのセット 一括メール送信制限もここでかける
		SetSendButton();
    }

	//一括送信ボタンのセット
	private void SetSendButton(){
		// Example: UnlockTime 300 and 120 seconds since the fetch give time = 120, which is not
		// above 300, so the wait message shows 180 seconds as "3分".
		m_SendMsg.m_Action = delegate() {
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			float now = Time.realtimeSinceStartup;
			long time = Mathf.RoundToInt(now - m_DateGetTime);
			if(time > m_SendMsgInterval){
				new PopupSendMessageToGuild.Builder()
				.setSuccess((SendMessageToGuildMemberResponse x) => {
					//再取得
					m_SendMsgIntervalMax = x.LockTime;
					m_SendMsgInterval = x.UnlockTime;
					m_DateGetTime = Time.realtimeSinceStartup;
					SetSendButton();
				})
				.open();
			}else{
				string max_time_msg = GetTimeStr((int)m_SendMsgIntervalMax);
				string interval_time_msg = GetTimeStr((int)(m_SendMsgInterval - time));
				string msg = string .Format("[000000]一括送信は{0}に1回しかできません。[-]\n[000000]次回送信可能まで残り[-][FF0000]{1}[-][000000]です。[-]", max_time_msg, interval_time_msg);
				new PopupMessage.Builder()
				.setText(msg)
				.addButton (PopupButton.typeOk)
				.open ();
			}
		};
	}

	//時間を「何時間何分何秒」みたいな文字列にして返す 何時間もクランメールを使えないシチュエーションってあるだろうか。
	private string GetTimeStr(int second){
		// Example: 3725 becomes "1時間2分5秒"; 3600 gives just "1時間", because zero parts are left out;
		// zero or negative input gives "0秒".
		TimeSpan timespan = new TimeSpan (0, 0, second);
		string ret = string.Empty;

		if(timespan.Hours > 0){
			ret += timespan.Hours.ToString() + "時間";
		}
		
		if(timespan.Minutes > 0){
			ret += timespan.Minutes.ToString() + "分";
		}

		if (timespan.Seconds > 0) {
			ret += timespan.Seconds.ToString () + "秒";
		}

		//時間が0秒の時は上の処理で何も付かないので「0秒」を付ける
		if (timespan.TotalSeconds <= 0) {
			ret += "0秒";
		}
		return ret;
	}

    public override void Terminate()
    {
        // Destroys the nodes and empties the list, so the next InitNodes creates a fresh set.
        for(int i = 0 ; i < m_Nodes.Count ; ++i){
        	//ノードをリセット
            Destroy(m_Nodes[i].gameObject);
        }
		m_Nodes.Clear();
    }

    public override void End()
    {
        base.End();
        gameObject.SetActive(false);
    }

    #endregion

    #region sort

	//ここにソートのアクションを書く
	public void SortAction(){
		// act_list and name_list pair up by position: name k labels action k. GuildWorkingDaysSort
		// and JobSort ignore the direction passed here.
		Action[] act_list = new Action[]{
			() => ListReload(GUILD_MEMBER_SORT_CONTRIBUTION, 1),		//貢献度順
			() => ListReload(GUILD_MEMBER_SORT_TOTAL_CONTRIBUTION, 1),		//累計貢献度順
			() => ListReload(GUILD_MEMBER_SORT_DONATION, 1),		//魔力供給順
			() => ListReload(GUILD_MEMBER_SORT_UNIT_STRENGTH, 1),	//ユニット強さ
			() => ListReload(GUILD_MEMBER_SORT_LOGIN_DATE, 1),		//ログイン順
			() => ListReload(GUILD_MEMBER_SORT_RANK, 1),			//ランク高い順
			() => ListReload(GUILD_MEMBER_SORT_RANK, 0),			//ランク低い順
			() => ListReload(GUILD_MEMBER_SORT_GUILD_WORKING_DAYS, 0),		//所属日数
			() => ListReload(GUILD_MEMBER_SORT_JOB, 1)				//職位
		};

		string[] name_list = new string[]{
			"貢献度順",
			"累計貢献度順",
			"魔力供給値順",
			"総合戦闘力順",
			"最終ログイン順",
			"ランクの高い順",
			"ランクの低い順",
			"所属日数順",
			"職位順"
		};

		CardSortWindow.Open(MyPageData.m_GuildMemberSortType, MyPageData.m_GuildMemberSortDir, act_list, name_list);
	}

	//ソートして、リストのノードを初期化
	private void ListReload(int sort_type, int sort_mode){
		// Saves the choice, then ResetNodes re-sorts and frees all nodes, so the next Update draws
		// the new order.
		MyPageData.m_GuildMemberSortType = sort_type;
		MyPageData.m_GuildMemberSortDir = sort_mode;
		dataContainer.save();

		CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
		ResetNodes();
		SetSortBarTitle(MyPageData.m_GuildMemberSortType, MyPageData.m_GuildMemberSortDir);
		CardSortWindow.Close();
	}

	private void SetSortBarTitle(int sort_type, int sort_mode){
		// Only the rank type looks at sort_mode; an unknown type keeps the current sprite.
		switch(sort_type){
			case GUILD_MEMBER_SORT_CONTRIBUTION:
				m_SortStringImage.spriteName = "tx_c_search_contribution";
				break;
			case GUILD_MEMBER_SORT_TOTAL_CONTRIBUTION:
				m_SortStringImage.spriteName = "tx_c_search_contributionall";
				break;
			case GUILD_MEMBER_SORT_DONATION:
				m_SortStringImage.spriteName = "tx_c_search_magicall";
				break;
			case GUILD_MEMBER_SORT_UNIT_STRENGTH:
				m_SortStringImage.spriteName = "tx_c_search_combatall";
				break;
			case GUILD_MEMBER_SORT_LOGIN_DATE:
				m_SortStringImage.spriteName = "tx_c_search3_login";
				break;
			case GUILD_MEMBER_SORT_RANK:
				if(sort_mode == 0){
					m_SortStringImage.spriteName = "tx_c_search_rank2";
				}else{
					m_SortStringImage.spriteName = "tx_c_search_rank1";
				}
				break;
			case GUILD_MEMBER_SORT_GUILD_WORKING_DAYS:
				m_SortStringImage.spriteName = "tx_c_search_affiliation";
				break;
			case GUILD_MEMBER_SORT_JOB:
				m_SortStringImage.spriteName = "tx_c_search3_job";
				break;
			default:
				break;
		}
		// Resizes the sprite to match the image just assigned.
		m_SortStringImage.MakePixelPerfect();
	}

	//ギルドメンバーのソート
	private void ListSort(){
		// An unknown sort type leaves m_IndexList in member array order.
		switch(MyPageData.m_GuildMemberSortType){
			case GUILD_MEMBER_SORT_CONTRIBUTION:
				Array.Sort(m_IndexList, ContributionSort);
				break;
			case GUILD_MEMBER_SORT_TOTAL_CONTRIBUTION:
				Array.Sort(m_IndexList, TotalContributionSort);
				break;
			case GUILD_MEMBER_SORT_DONATION:
				Array.Sort(m_IndexList, DonationSort);
				break;
			case GUILD_MEMBER_SORT_UNIT_STRENGTH:
				Array.Sort(m_IndexList, UnitStrengthSort);
				break;
			case GUILD_MEMBER_SORT_LOGIN_DATE:
				Array.Sort(m_IndexList, LoginDateSort);
				break;
			case GUILD_MEMBER_SORT_RANK:
				Array.Sort(m_IndexList, RankSort);
				break;
			case GUILD_MEMBER_SORT_GUILD_WORKING_DAYS:
				Array.Sort(m_IndexList, GuildWorkingDaysSort);
				break;
			case GUILD_MEMBER_SORT_JOB:
				Array.Sort(m_IndexList, JobSort);
				break;
		}
	}
		
	//ユーザIDソート
	private int UserIDSort(int l, int r){
		if(l >= dataContainer.ClanMemberList.Length){
			return -1;
		}

		if(r >= dataContainer.ClanMemberList.Length){
			return 1;
		}

		return (int)(dataContainer.ClanMemberList[l].user_id - dataContainer.ClanMemberList[r].user_id);
	}

	//ログイン順ソート
	private int LoginDateSort(int l, int r){
		if(l >= dataContainer.ClanMemberList.Length){
			return -1;
		}

		if(r >= dataContainer.ClanMemberList.Length){
			return 1;
		}

		ClanMemberContainer lm = dataContainer.ClanMemberList[l];
		ClanMemberContainer rm = dataContainer.ClanMemberList[r];
		// Equal values fall through to contribution and then user id, so two different members
		// never compare as equal; the other comparers chain the same way.
		if(lm.time_ago == rm.time_ago){
			return ContributionSort(l, r);
		}
		// Direction 0 puts smaller values first and direction 1 larger values first; Math.Sign
		// turns the long difference into -1, 0 or 1.
		if(MyPageData.m_GuildMemberSortDir == 0){
			return Math.Sign(lm.time_ago - rm.time_ago);
		}
		return Math.Sign(rm.time_ago - lm.time_ago);
	}

	//総合戦闘力ソート
	private int UnitStrengthSort(int l, int r){
		if(l >= dataContainer.ClanMemberList.Length){
			return -1;
		}

		if(r >= dataContainer.ClanMemberList.Length){
			return 1;
		}

		ClanMemberContainer lm = dataContainer.ClanMemberList[l];
		ClanMemberContainer rm = dataContainer.ClanMemberList[r];
		long lsum = lm.total_battle_param;
		long rsum = rm.total_battle_param;
		if(lsum == rsum){
			return ContributionSort(l, r);
		}
		if(MyPageData.m_GuildMemberSortDir == 0){
			return Math.Sign(lsum - rsum);
		}
		return Math.Sign(rsum - lsum);
	}

	//貢献度ソート
	private int ContributionSort(int l, int r){
		if(l >= dataContainer.ClanMemberList.Length){
			return -1;
		}

		if(r >= dataContainer.ClanMemberList.Length){
			return 1;
		}

		ClanMemberContainer lm = dataContainer.ClanMemberList[l];
		ClanMemberContainer rm = dataContainer.ClanMemberList[r];
		if(lm.cont_point == rm.cont_point){
			return UserIDSort(l, r);
		}
		if(MyPageData.m_GuildMemberSortDir == 0){
			return lm.cont_point - rm.cont_point;
		}
		return rm.cont_point - lm.cont_point;
	}

	//累計貢献度ソート
	private int TotalContributionSort(int l, int r){
		if(l >= dataContainer.ClanMemberList.Length){
			return -1;
		}

		if(r >= dataContainer.ClanMemberList.Length){
			return 1;
		}

		ClanMemberContainer lm = dataContainer.ClanMemberList[l];
		ClanMemberContainer rm = dataContainer.ClanMemberList[r];
		if(lm.total_clan_point == rm.total_clan_point){
			return UserIDSort(l, r);
		}
		if(MyPageData.m_GuildMemberSortDir == 0){
			return Math.Sign(lm.total_clan_point - rm.total_clan_point);
		}
		return Math.Sign(rm.total_clan_point - lm.total_clan_point);
	}


	//魔力供給順ソート
	private int DonationSort(int l, int r){
		if(l >= dataContainer.ClanMemberList.Length){
			return -1;
		}

		if(r >= dataContainer.ClanMemberList.Length){
			return 1;
		}

		ClanMemberContainer lm = dataContainer.ClanMemberList[l];
		ClanMemberContainer rm = dataContainer.ClanMemberList[r];
		if(lm.total_equip_point == rm.total_equip_point){
			return UserIDSort(l, r);
		}
		if(MyPageData.m_GuildMemberSortDir == 0){
			return Math.Sign(lm.total_equip_point - rm.total_equip_point);
		}
		return Math.Sign(rm.total_equip_point - lm.total_equip_point);
	}

	//ランクソート
	private int RankSort(int l, int r){
		if(l >= dataContainer.ClanMemberList.Length){
			return -1;
		}

		if(r >= dataContainer.ClanMemberList.Length){
			return 1;
		}

		ClanMemberContainer lm = dataContainer.ClanMemberList[l];
		ClanMemberContainer rm = dataContainer.ClanMemberList[r];
		if(lm.rank == rm.rank){
			return ContributionSort(l, r);
		}
		if(MyPageData.m_GuildMemberSortDir == 0){
			return lm.rank - rm.rank;
		}
		return rm.rank - lm.rank;
	}

	//所属日数順ソート
	private int GuildWorkingDaysSort(int l, int r){
		if(l >= dataContainer.ClanMemberList.Length){
			return -1;
		}

		if(r >= dataContainer.ClanMemberList.Length){
			return 1;
		}

		ClanMemberContainer lm = dataContainer.ClanMemberList[l];
		ClanMemberContainer rm = dataContainer.ClanMemberList[r];
		if(lm.joined_date == rm.joined_date){
			return ContributionSort(l, r);
		}
		// Always puts the larger joined_date first, whatever the direction.
		return rm.joined_date - lm.joined_date;
	}

	//職位順ソート
	private int JobSort(int l, int r){
		if(l >= dataContainer.ClanMemberList.Length){
			return -1;
		}

		if(r >= dataContainer.ClanMemberList.Length){
			return 1;
		}

		ClanMemberContainer lm = dataContainer.ClanMemberList[l];
		ClanMemberContainer rm = dataContainer.ClanMemberList[r];
		if(lm.job_id == rm.job_id){
			return ContributionSort(l, r);
		}
		// Always puts the higher job_id first.
		return rm.job_id - lm.job_id;
	}

	#endregion

	/*
	 * ポップアップウィンドが出ていないか検索する
	 */
	private bool PopupCheck(){
		// True while any popup is open.
		if(PopupBase.PopupBaseTotal() > 0){
			return true;
		}
		return false;
	}
	/*
	 * オーヴァーライド
	 */
	public override bool Prev(){
		// Back only works when no popup is open; the return value tells the caller whether it was
		// handled.
		if(!PopupCheck()){
			CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
			if( m_ReturnAct != null ){
				m_ReturnAct();
			}else{
				MyPageTransControl.Instance.Back();
			}
			return true;
		}
		return false;
	}
}
