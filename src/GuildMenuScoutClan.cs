/*
 * Menu that lists the clans that sent the player a scout offer, drawn with a pool of up to eight
 * GuildNode rows that are reused as the list scrolls. Initialize fetches the list from the server
 * into m_LocalClanList and sets m_IsGetScoutClan, which IsInitializeEnd waits on. Begin creates
 * the rows and sizes the scroll widget, and every Update maps the visible list indices onto free
 * rows. Accepting an offer sends the answer; on success it moves to the guild top menu, and on
 * failure it fetches the list again.
 */
using UnityEngine;
using System.Collections.Generic;
using CalreTo;
using CalreTo.LordeNo;
using LitJson;
using LitJson.CalreTo;
using System;

public class GuildMenuScoutClan : MenuBaseSingleton<GuildMenuScoutClan>
{
	[SerializeField]
	private UIPanel m_Panel;						// スクロールパネル
	[SerializeField]
	private UIWidget m_Widget;					// スクロールビュー
	[SerializeField]
	private UIScrollView m_ScrollView;
	/// <summary>
	/// Row pool. It persists across Begin calls until End destroys the rows.
	/// </summary>
	private List<GuildNode> m_Nodes = new List<GuildNode>();	// クランノードリスト
	/// <summary>
	/// Local copy of the fetched list. It is cleared at the start of each fetch and in End.
	/// </summary>
	private List<ClanListContainer> m_LocalClanList = new List<ClanListContainer>();
	private const int ViewNodeNumMax = 8;									// 表示可能なノード数最大値
	/// <summary>
	/// Slot i holds the data index shown by m_Nodes[i], or -1 when that row is free. It is
	/// allocated in Begin, so the methods that walk it need Begin to have run first.
	/// </summary>
	private int[] m_UseNodeIndex;													// 使用シーンノードのデータリストのインデックス値
	/// <summary>
	/// One value sets the row spacing, the widget height and the scroll-to-index conversion.
	/// </summary>
	private const float NodeHeight = 150;									// ノード一つの高さ
	[SerializeField]
	GameObject objectOFF; // 断った時に得られたフラグで判断するGO
	private bool m_IsGetScoutClan = false; // スカウトクランデータ取得が完了したらTRUE

	public static GuildMenuScoutClan GetInstance()
	{
		return MenuBaseSingleton<GuildMenuScoutClan>.GetInstance("Prefabs/MyPage/Guild/GuildScoutClanMenu");
	}

	protected override void Awake()
	{
		base.Awake();
		// Stays hidden until Begin activates it.
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// クランスカウト打診リスト取得
	/// </summary>
	private void GetScoutClanHope()
	{
		m_LocalClanList.Clear();
		// IsInitializeEnd keeps reporting false until the request callback sets this flag.
		m_IsGetScoutClan = false; // サーバーのデータ取得が終わるまで false

		// Declared as null first so the lambda can pass a reference to itself to
		// PopupError.GetHandler.
		Action scout_clan = null;
		
		scout_clan = () => {

			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetScoutClanList((GetScoutClanListResponse getScoutClanListRes) =>
			                                                            {
				Debug.Log("GetScoutClanList Complete.\n");
				
				if (getScoutClanListRes.ClanList != null)
				{	// 可変性の高いリストの方が良さそうなので、リストに格納する
					// The array goes into the shared dataContainer.ClanScoutList, which Update
					// reads to toggle objectOFF; the entries are also appended to the local list
					// the rows draw from.
					dataContainer.ClanScoutList = getScoutClanListRes.ClanList.ToArray();
					m_LocalClanList.AddRange(dataContainer.ClanScoutList);
				}
				
				dataContainer.Cm.finish();
				
				WaitIcon.Stop();

				// Set even when ClanList is null, so initialization completes with an empty list.
				// If the menu is already showing, NodeReset resizes the widget to the new count.
				m_IsGetScoutClan = true;

				// 表示中なら取得したリストに合わせて縦サイズを更新
				if (gameObject.activeSelf)
					NodeReset();
			},
			                                                            PopupError.GetHandler(scout_clan),
			                                                            () => {},
			                                                            WaitIcon.Progress));
				
		};
		
		scout_clan();
	}

	public override void Initialize()
	{
		GetScoutClanHope();
	}

	public override bool IsInitializeEnd()
	{
		if (!m_IsGetScoutClan) // スカウトクランのデータ取得が完了するまでfalse
			return false;

		return base.IsInitializeEnd();
	}
	
	/// <summary>
	/// MENUSTATE_BEGIN 時に Manager から呼ばれる
	/// </summary>
	public override void Begin()
	{
		gameObject.SetActive(true);

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.ScoutGuildHope);

		MenuStatusBar.GetInstance().SetReturnBar(()=> {
			MyPageTransControl.Instance.Back();
		});

		// ノード設定
		for (int i = m_Nodes.Count; i < ViewNodeNumMax; ++i)
		{	// リストに不足分用意
			var node = GuildNode.GetInstance(m_Panel.transform);
			m_Nodes.Add(node);
		}

		int nodeCount = m_Nodes.Count;
		// A new array holds zeros, which would read as data index 0 in every slot, so NodeReset
		// must follow to mark every slot -1.
		m_UseNodeIndex = new int[nodeCount];
		
		NodeReset();
		m_ScrollView.ResetPosition();
	}

	/// <summary>
	/// ノード状態を初期化
	/// </summary>
	private void NodeReset()
	{
		// Frees every slot and hides its row, so the next Update assigns all the rows again.
		for (int i = 0; i < m_UseNodeIndex.Length; ++i)
		{
			m_Nodes[i].gameObject.SetActive(false);
			m_UseNodeIndex[i] = -1;
		}
		
		// 縦サイズ変更
		m_Widget.height = (int)(NodeHeight) * m_LocalClanList.Count;

		// 中心スタートになるように開始位置を変えます
		var mod = m_Widget.height / 2.0f;
		// Example with 3 clans: the height is 450, mod is 225 and the widget sits at y = -150, the
		// middle of the rows SetNode places at 0, -150 and -300.
		m_Widget.transform.localPosition = new Vector3(0, -(mod - (NodeHeight / 2.0f)), 0);
	}
	
	/// <summary>
	/// MENUSTATE_TERMINATE 時に Manager から呼ばれる
	/// </summary>
	public override void Terminate()
	{
		NodeReset();
	}

	/// <summary>
	/// MENUSTATE_END 時に Manager から呼ばれる
	/// </summary>
	public override void End()
	{
		// Destroys the rows, so the next Begin instantiates a new set.
		for(int i = 0; i < m_Nodes.Count; i++)
			Destroy(m_Nodes[i].gameObject);
		
		m_Nodes.Clear();

		m_LocalClanList.Clear(); // リストの初期化

		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// ノードを使用して空いているインデックスを取得します。
	/// </summary>
	/// <returns>空きインデックス。見つからなかった場合は-1。</returns>
	private int GetFreeNodeIndex()
	{
		for (int i = 0; i < m_UseNodeIndex.Length; ++i)
		{
			if (m_UseNodeIndex[i] == -1)
			{
				return i;
			}
		}
		
		return -1;
	}
	
	/// <summary>
	/// 画面に表示されている最上位のノードデータインデックスを取得する。
	/// </summary>
	private int GetViewTopNodeIndex()
	{
		if (m_LocalClanList.Count == 0)
		{
			return -1;
		}
		
		// Converts the panel's local y into a row index, with the cast truncating toward zero. For
		// example, y = 450 gives (450-150)/150 = 2, and y = 200 gives 0.
		int index = (int)((m_Panel.transform.localPosition.y - NodeHeight) / NodeHeight);
		
		if (index < 0)
		{
			index = 0;
		}
		else if (index >= m_LocalClanList.Count)
		{	// リストより大きい時は最後の要素。
			index = (m_LocalClanList.Count - 1);
		}
		
		return index;
	}
	
	/// <summary>
	/// 使用するノードにデータが設定されているかどうかを調べる。
	/// </summary>
	/// <returns>true:表示済み false:未表示
	/// </returns>
	private bool IsViewDataIndex(int data_index)
	{
		for (int i = 0; i < m_UseNodeIndex.Length; ++i)
		{
			if (m_UseNodeIndex[i] == data_index)
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// ノードのアクティブ状態を更新する。
	/// </summary>
	private void UpdateNodeActive()
	{
		int top_index = GetViewTopNodeIndex();
		if (top_index == -1)
		{
			return;
		}
		
		int max = m_LocalClanList.Count;
		// Number of rows to fill: 3 clans give 3, and 20 clans are capped at 8.
		int min = ViewNodeNumMax < max ? ViewNodeNumMax : max;
		
		// 画面外に出たノードを非アクティブにする
		for (int i = 0; i < m_UseNodeIndex.Length; ++i)
		{
			if (m_UseNodeIndex[i] == -1)
			{	// 未使用ノードはチェック対象外
				continue;
			}
			
			// Frees rows whose data index has left the window. With top_index 2 and min 8, indices
			// 2 to 9 are kept.
			if (m_UseNodeIndex[i] < top_index ||
			    m_UseNodeIndex[i] >= top_index + min)
			{	// ノードを使用可能状態にしてオブジェクトを非アクティブにする
				m_UseNodeIndex[i] = -1;
                m_Nodes[i].gameObject.SetActive(false);
				continue;
			}
		}
		
		// ノードに値を設定する。
		// 必要数分ノードを用意する。
		for (int i = 0; i < min; ++i)
		{	// 表示可能なリストインデックス
			int data_index = top_index + i;
			
			SetNode(data_index);
		}
	}
	
	/// <summary>
	/// ノードに値を設定します
	/// </summary>
	/// <param name="data_index">データインデックス。</param>
	private void SetNode(int data_index)
	{
		// This case is reached when top_index is near the end of the list and top_index + i runs
		// past it.
		if (data_index >= m_LocalClanList.Count)
		{
			return;
		}
		
		// 既に表示されている場合は設定しない
		var is_view = IsViewDataIndex(data_index);
		if (is_view)
		{
			return;
		}
		
		// 空きノードのインデックスを取得。
		var new_node_index = GetFreeNodeIndex();
		if (new_node_index == -1)
		{	// なし
			return;
		}
		
		// Builds the join-confirmation popup. The index comes from the data index captured when
		// the row was set.
		Action<int> answer_scout = (index) => {
			var clan_data = m_LocalClanList [index];

			new PopupMessage.Builder()
				.setText("[ff0000]" + clan_data.name + "\n[000000]に加入しますか？")
					.addButton(PopupButton.typeNo, null)
					.addButton(PopupButton.typeYes, (x) => {
					x.delayClose();

					// Declared as null first so the request can pass a reference to its own retry
					// action to the error handler.
					Action func = null;

					func = () => {
						
						WaitIcon.Go(0.8f);
					dataContainer.Cm.setTask(dataContainer.Con.AnswerScout(clan_data.clan_id.ToString(),1,(AnswerScoutResponse res) => {
						
						WaitIcon.Stop();
						dataContainer.Cm.finish();
						
						Debug.Log("AnswerScoutRes Complete.\n");
						
						Debug.Log("Rescode. " + res.Rescode);
						
						var builder = new PopupMessage.Builder ();

						// Rescode 0 is the success path: after Close, it requests the clan data
						// and then moves to GuildTopMenu.
						if (res.Rescode == 0)
						{	// リザルトデータ
							builder
								.setTitle("完了")
									.setText("[ff0000]" + clan_data.name + "\n[000000]に加入しました。")
									.addButton(PopupButton.typeClose, (x2) => {
								x2.close();					
								MyPageConnectAPI.GetClan.Request(y => MyPageTransControl.Instance.Trans("GuildTopMenu"));
							});
						}
						else
						{

							// Two known codes get specific messages, and any other code gets the
							// generic failure text.
							switch (res.Rescode) {
							case ServerConst.ERROR_BLOCKED_USER:
								builder.setText("[ff0000]" + clan_data.name + "\n[000000]のギルドマスターにブロックされているため、\n加入できません。");
								break;
							case ServerConst.RES_CLAN_IN_GVG_TOURNAMENT:
								builder.setText("[ff0000]" + clan_data.name + "\n[000000]はトーナメント参加中のため、\n加入できません。");
								break;
							default:
								builder.setText("[ff0000]" + clan_data.name + "\n[000000]の加入に失敗しました。");
								break;
							}

							builder.addButton(PopupButton.typeClose, (x2) => {
								x2.close();
								// リストを再描画
								GetScoutClanHope();
								NodeReset();
							});
						}

						builder.open();
						},
						                                                            PopupError.GetHandler(func),
						                                                            () => {},
						                                                            WaitIcon.Progress));
							
					};
						
						func();
				})
				.open();
			
		};
		
		var c = m_LocalClanList[data_index];
		var user_id = c.leader_user_id;

		Action profile = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			MyPageTransControl.Instance.Trans("OtherProfileMenuID", user_id); };
		
		// ノードにデータを設定する。
		m_UseNodeIndex[new_node_index] = data_index;
		
		m_Nodes[new_node_index].gameObject.SetActive(true);
		// Row y comes from the data index, so data index 3 sits at -450 however the row pool is
		// ordered.
		m_Nodes[new_node_index].transform.localPosition = new Vector3(0, -(NodeHeight * data_index), 0);

		// The main button opens the join confirmation, the face icon opens the leader's profile,
		// is_scout fixes the button sprite, and info opens the detail window.
		m_Nodes[new_node_index].Set(c
		                            , () => { CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP); answer_scout(data_index); }
		, profile
		, true
		, () => {
						CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
						GuildDetailInfoWindow.Open(c,
						                           // MyPage
						                           () => { 
							CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP); 
							// Your own clan opens the member menu; any other clan opens the
							// other-guild view with its id.
							if (c.clan_id == dataContainer.UserBase.clan_id)
								MyPageTransControl.Instance.Trans("GuildMemberMenu");
							else
								MyPageTransControl.Instance.Trans("OtherGuildMemberMenuID", c.clan_id);
						},
						// Leader
						() => { 
							CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP); 
							if (c.leader_user_id == dataContainer.UserBase.user_id)
								MyPageTransControl.Instance.Trans("MyProfileMenu");
							else
								MyPageTransControl.Instance.Trans("OtherProfileMenuID", c.leader_user_id);
						},
						// Emblem
						() => { 
							CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
							// An emblem tap does nothing when clan_id is -1.
							if (c.clan_id != -1)
								MyPageTransControl.Instance.Trans("GuildEmblemMenuID", c.clan_id);
						}); });


	}

	//----------------------------------------------------------------------
	/// <summary>
	///  ポップアップ有無チェック
	/// </summary>
	//----------------------------------------------------------------------
	private bool PopupCheck()
	{	
		// Returns true while any popup is open.
		if (PopupBase.PopupBaseTotal() > 0)
			return true;
		
		return false;
	}

	public override bool Prev()
	{
		// Goes back and returns true only when no popup is open; otherwise it returns false and
		// leaves the back input to the popup.
		if (!PopupCheck())
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			MyPageTransControl.Instance.Back();
			return true;
		}
		return false;
	}

	void Update()
	{
		// リスト更新
		UpdateNodeActive();

		// Uses the shared array rather than the local list, so objectOFF shows when the last fetch
		// returned nothing.
		if (dataContainer.ClanScoutList != null && dataContainer.ClanScoutList.Length > 0)
			objectOFF.SetActive(false);
		else
			objectOFF.SetActive(true);



	}
}
