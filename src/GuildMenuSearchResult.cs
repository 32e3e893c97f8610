/*
 * Shows the clan recruit search result as a scrolling list in which at most eight pooled GuildNode
 * rows are moved each frame to cover the visible part of the fetched list. Initialize fetches the
 * list from the server, unless m_NotResetList says to keep the previous one, and IsInitializeEnd
 * reports when it has arrived. Begin then fills the node pool, resets the slot map and shows an
 * empty-state sprite when nothing was found. Update calls UpdateNodeActive every frame, which
 * frees slots outside the visible range and fills free slots through SetNode. m_UseNodeIndex is
 * allocated in Begin, so Update depends on Begin having run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using CalreTo.LordeNo;

public class GuildMenuSearchResult : MenuBaseSingleton<GuildMenuSearchResult>
{
	/// <summary>
	/// Size of the node pool and the largest number of rows placed at once.
	/// </summary>
	private const int ViewNodeNumMax = 8;
	/// <summary>
	/// Row height in pixels; row n sits at y = -n * 150.
	/// </summary>
	private const int NodeHeight = 150;

	public enum Mode
	{
		Conditions,	// 条件で検索
		AtRandom,	// ランダム検索
	}


	[SerializeField] UIScrollView	m_Pivot;				// スクロール基点
	[SerializeField] UIPanel		m_Panel;				// スクロール基点
	[SerializeField] UIWidget		m_Widget;				// スクロール基点
	[SerializeField] GameObject		objectOFF;
	[SerializeField] GameObject		m_CrateButton;
	
	List<GuildNode>			m_Nodes = new List<GuildNode>();

	//----

	public GuildMenuSearchResult.Mode	SearchMode;
	public	string		SearchWord;
	public	int			Plan;
	public	int			AddLimit;
	//----

	public System.Action	m_ReturnAction;			// 戻るボタン使用可能時に実行するアクション
	/// <summary>
	/// When true, Initialize skips the request and keeps the current list; the fetch callback sets
	/// it after loading.
	/// </summary>
	public	bool		m_NotResetList;
	//----

	private bool	m_IsGetRecruitClan = false;

	private List<LitJson.CalreTo.ClanListContainer>	m_LocalClanRecruitList = new List<LitJson.CalreTo.ClanListContainer>();

	/// <summary>
	/// For each node slot, the list index it shows, or -1 when the slot is free; its length equals
	/// m_Nodes.Count.
	/// </summary>
	private int[]				m_UseNodeIndex;

	//----

	public static GuildMenuSearchResult GetInstance()
	{
		return MenuBaseSingleton<GuildMenuSearchResult>.GetInstance( "Prefabs/MyPage/Guild/GuildSearchResultMenu" );
	}

	//---

	//----
	//----//----//----//----//----//----//----//----//----//----
	// 関数:データ更新
	private void TotalSizeAdjust()
	{
		// Content height grows with the list, e.g. 10 clans give 1500.
		m_Widget.height = NodeHeight * m_LocalClanRecruitList.Count;

		// Example: height 1500 gives 675, so the widget is placed at y -675.
		float	total_height	= m_Widget.height / 2 - 75;

		m_Widget.transform.localPosition	= new Vector3( 0, -total_height, 0 );
	}
	//----//----//----//----//----//----//----//----//----//----
	// 関数:空いているインデックスを検索
	private int GetFreeNodeIndex()
	{
		// Returns the first free slot, or -1 when every slot is in use.
		for( int i = 0; i < m_UseNodeIndex.Length; ++i )
		{
			if( m_UseNodeIndex[ i ] == -1 )
			{
				return i;
			}
		}

		return -1;
	}
	//----//----//----//----//----//----//----//----//----//----
	// 関数:表示中先頭リスト番号取得
	private int GetViewTopNodeIndex()
	{
		if( m_LocalClanRecruitList.Count == 0 )
		{
			return -1;
		}

		// Converts the scroll offset into the first row to show, e.g. y 900 gives 600 / 150 = row
		// 4; any offset under 300 clamps to row 0.
		int	scroll_top	= (int)m_Panel.transform.localPosition.y - 300;

		if( scroll_top < 0 )
		{
			scroll_top = 0;
		}

		int	idx_top	= scroll_top / NodeHeight;

		return idx_top;
	}

	//----//----//----//----//----//----//----//----//----//----
	// 関数:指定インデックスが表示中か
	private bool IsViewDataIndex( int data_index )
	{
		for( int i = 0; i < m_UseNodeIndex.Length; ++i )
		{
			if( m_UseNodeIndex[ i ] == data_index )
			{
				return true;
			}
		}

		return false;
	}

	//----//----//----//----//----//----//----//----//----//----
	// 関数:表示中リスト更新
	private void UpdateNodeActive()
	{
		int	idx_view_start	= GetViewTopNodeIndex();

		if( idx_view_start == -1 )
		{	// 表示対象がなし
			return;
		}

		int	idx_view_end_max	= m_LocalClanRecruitList.Count;

		// Window length is min(8, Count), e.g. 3 clans give 3.
		int	idx_view_num_max	= (ViewNodeNumMax < idx_view_end_max) ? ViewNodeNumMax : idx_view_end_max;


		// 表示対象から外れたノードを非表示
		for( int i = 0; i < m_UseNodeIndex.Length; ++i )
		{
			// Free slots hold -1, which is always below the start, so they are deactivated again
			// each frame along with rows that have scrolled out.
			if( m_UseNodeIndex[ i ] < idx_view_start || m_UseNodeIndex[ i ] > idx_view_start + idx_view_num_max - 1 )
			{
				m_UseNodeIndex[ i ] = -1;

				m_Nodes[ i ].gameObject.SetActive( false );
			}
		}


		// 表示ノード設定
		for( int i = 0; i < m_UseNodeIndex.Length; ++i )
		{
			// Tries eight indices from the top row; SetNode ignores those past the end of the list
			// or already shown.
			int	view_index	= idx_view_start + i;

			SetNode( view_index );
		}
	}
	//----//----//----//----//----//----//----//----//----//----
	// 関数:ノード設定
	private void SetNode( int data_index )
	{
		// Indices past the end of the list get no node.
		if( data_index >= m_LocalClanRecruitList.Count )
		{
			return;
		}


		// A row that is already visible keeps its node, so it is built once while it stays on
		// screen.
		var		is_view	= IsViewDataIndex( data_index );

		if( is_view )
		{
			return;
		}

		int		idx_node	= GetFreeNodeIndex();

		// With all slots taken, the row waits for a later frame.
		if( idx_node == -1 )
		{
			return;
		}


		var		clan_data	= m_LocalClanRecruitList[ data_index ];
		System.Action		Act_Entry	=
		delegate
		{
			// An add_limit of 0 means a direct join: on success the clan is reloaded through
			// GetClan and the guild top menu opens. Any other value sends an application instead.
			if( clan_data.add_limit == 0 )
			{
				new PopupGuildJoin.Builder()
					.setIsApplication( false )
					.setName( clan_data.name )
					.setClanId( clan_data.clan_id )
					.setSuccess(
						delegate{
							MyPageConnectAPI.GetClan.Request(
								delegate( GetClanResponse x ){
									MyPageTransControl.Instance.Trans( "GuildTopMenu" );
								} );
						} )
					.open();
			}
			else
			{
				new PopupGuildJoin.Builder()
					.setIsApplication( true )
					.setName( clan_data.name )
					.setClanId( clan_data.clan_id )
					.setSuccess( delegate
							{
								// The clan is dropped locally and every slot is freed, so on the
								// next frame Update rebuilds the rows and those after the removed
								// clan move up one row.
								m_LocalClanRecruitList.Remove( clan_data );

								for( int i = 0; i < m_UseNodeIndex.Length; ++i )
								{
									m_Nodes[ i ].gameObject.SetActive( false );
									m_UseNodeIndex[ i ] = -1;
								}

								// Shrinks the content height to the new count.
								TotalSizeAdjust();
							} )
					.open();
			}
		};

		var		leader_user_id	= m_LocalClanRecruitList[ data_index ].leader_user_id;
		System.Action		Act_Profile	= 
		delegate
		{
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );

			MyPageTransControl.Instance.Trans( "OtherProfileMenuID", leader_user_id );
		};

		// The slot is claimed before Set, so IsViewDataIndex sees this row as shown from now on.
		m_UseNodeIndex[ idx_node ]		= data_index;

		m_Nodes[ idx_node ].gameObject.SetActive( true );

		// The last callback builds three actions and opens the detail window with them.
		m_Nodes[ idx_node ].Set( clan_data, Act_Entry, Act_Profile, false,
				delegate
				{
					System.Action		Act_Detail	=
					delegate
					{
						CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );

						// The player's own clan opens the member menu; other clans open by id.
						if( clan_data.clan_id == dataContainer.UserBase.clan_id )
						{
							MyPageTransControl.Instance.Trans( "GuildMemberMenu" );
						}
						else
						{
							MyPageTransControl.Instance.Trans( "OtherGuildMemberMenuID", clan_data.clan_id );
						}
					};

					System.Action		Act_OtherProfile	=
					delegate
					{
						CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );

						// 自分のプロフィールは対象外
						if( clan_data.leader_user_id == dataContainer.UserBase.user_id )
						{
							MyPageTransControl.Instance.Trans( "MyProfileMenu" );
						}
						else
						{
							MyPageTransControl.Instance.Trans( "OtherProfileMenuID", clan_data.leader_user_id );
						}
					};

					System.Action		Act_OtherEmblem	=
					delegate
					{
						CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );

						// The emblem menu opens only when clan_id is not -1.
						if( clan_data.clan_id != -1 )
						{
							MyPageTransControl.Instance.Trans( "GuildEmblemMenuID", clan_data.clan_id );
						}
					};


					CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );

					GuildDetailInfoWindow.Open( clan_data,
							Act_Detail,
							Act_OtherProfile,
							Act_OtherEmblem );
				} );


		// Example: data_index 3 is placed at y -450.
		float	pos_y	= data_index * NodeHeight;

		pos_y = -pos_y;

		m_Nodes[ idx_node ].transform.localPosition = new Vector3( 0, pos_y , 0 );
	}
	//----//----//----//----//----//----//----//----//----//----
	//ポップアップチェック
	private bool PopupCheck()
	{
		// ポップアップ表示中
		if( PopupBase.PopupBaseTotal() > 0 )
			return true;

		return false;
	}
	//----//----//----//----//----//----//----//----//----//----
	//----//----//----//----//----//----//----//----//----//----
	public override void Initialize()
	{
		// Reuse marks initialization as done at once, without clearing the list or fetching.
		if( m_NotResetList )
		{
			m_IsGetRecruitClan	= true;
			return;
		}

		m_LocalClanRecruitList.Clear();
		m_IsGetRecruitClan	= false;

		// Conditions sends mode 0 and AtRandom sends mode 1.
		int	get_recruit_mode	= 0;
		if(SearchMode == Mode.Conditions )
		{
			get_recruit_mode = 0;
		}
		else
		{
			get_recruit_mode = 1;
		}

		// Declared first so the delegate can pass itself to PopupError.GetHandler and retry the
		// same request on failure.
		System.Action	Act_GetClan = null;

		Act_GetClan =
		delegate
		{
			WaitIcon.Go();

			dataContainer.Cm.setTask(
					dataContainer.Con.GetRecruitClanList( SearchWord,
							Plan,
							AddLimit,
							get_recruit_mode,
				delegate( GetRecruitClanListResponse getRecruitClanListRes ) {
					dataContainer.Cm.finish();

					WaitIcon.Stop();

					if( getRecruitClanListRes.ClanList != null )
					{
						// A null ClanList leaves the earlier dataContainer.ClanRecruitList
						// untouched, and Begin tests the local list instead.
						dataContainer.ClanRecruitList = getRecruitClanListRes.ClanList.ToArray();
						m_LocalClanRecruitList.AddRange( dataContainer.ClanRecruitList );
					}

					m_IsGetRecruitClan	= true;
					// Later openings reuse this list and keep the scroll position until
					// m_NotResetList is cleared.
					m_NotResetList		= true;
				},PopupError.GetHandler( Act_GetClan ),null,null));
		};

		Act_GetClan();
	}

	//----

	public override bool IsInitializeEnd()
	{
		return m_IsGetRecruitClan;
	}
	//----//----//----//----//----//----//----//----//----//----
	//----//----//----//----//----//----//----//----//----//----
	//変化開始
	public override void Begin()
	{		
		this.gameObject.SetActive( true );
		
		MenuFrame.SetTitlePlate( MenuFrame.TitlePlateType.SearchGuildResult );
		
		//ステータスバーを初期化
		MenuStatusBar.GetInstance().SetReturnBar(	m_ReturnAction );
		
		// Adds nodes only up to eight; the pool stays across openings.
		for( int i = m_Nodes.Count; i < ViewNodeNumMax; ++i )
		{
			var		node	= GuildNode.GetInstance( m_Panel.transform );
			m_Nodes.Add( node );
		}


		var	node_length		= this.m_Nodes.Count;
		// A new slot map with all nodes hidden forces Update to place every row again.
		this.m_UseNodeIndex	= new int[ node_length ];

		for( int i = 0; i < m_UseNodeIndex.Length; ++i )
		{
			this.m_Nodes[ i ].gameObject.SetActive( false );
			this.m_UseNodeIndex[ i ] = -1;
		}

		this.TotalSizeAdjust();

		// リスト更新してない場合
		if( !m_NotResetList )
		{
			// スクロールを初回位置に戻す
			m_Pivot.ResetPosition();
		}

		m_CrateButton.SetActive( false );

		objectOFF.GetComponent<UISprite>().spriteName	= string.Empty;
		// An empty result shows objectOFF; only the random search also offers the create button.
		if( 0 < m_LocalClanRecruitList.Count )
		{
			objectOFF.SetActive( false );
		}
		else
		{
			objectOFF.SetActive( true );

			if( SearchMode == Mode.Conditions )
			{
				objectOFF.GetComponent<UISprite>().spriteName		= "tx_g_spacetime_guild6";
				objectOFF.GetComponent<UISprite>().MakePixelPerfect();
			}
			else if( SearchMode == Mode.AtRandom )
			{
				m_CrateButton.SetActive( true );
				objectOFF.GetComponent<UISprite>().spriteName		= "tx_g_spacetime_guild5";
				objectOFF.GetComponent<UISprite>().MakePixelPerfect();
			}
		}
	}
	
	//終了
	public override void End()
	{
		this.gameObject.SetActive( false );
	}

	//----//----//----//----//----//----//----//----//----//----
	//戻るボタン
	public override bool Prev()
	{
		// ポップアップ表示中
		if( PopupCheck() )
		{
			// While a popup is open, back does nothing and reports that it was not handled.
			return false;
		}

		CommonAudio.PlaySE( CommonAudio.SE.CANCEL );

		// A caller-supplied return action replaces the default back navigation.
		if( m_ReturnAction != null )
		{
			m_ReturnAction();
		}
		else
		{
			MyPageTransControl.Instance.Back();
		}


		return true;
	}
	//----//----//----//----//----//----//----//----//----//----
	// コールバック
	public void PressCall_Click( string code )
	{
		switch(code)
		{
			case "CreateButton":
				CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );

				MyPageTransControl.Instance.Trans( "GuildMakeMenu" );
				break;
		}
	}
	//----//----//----//----//----//----//----//----//----//----
	//----//----//----//----//----//----//----//----//----//----
	// 処理負荷軽減のためにawakeでけすとかしている
	protected override void Awake()
	{
		base.Awake();

		// Unity only calls Update on active objects, so the per-frame row refresh starts once
		// Begin activates the menu.
		this.gameObject.SetActive( false );
	}
	//----//----//----//----//----//----//----//----//----//----

	void Update()
	{
		UpdateNodeActive();
	}
}
