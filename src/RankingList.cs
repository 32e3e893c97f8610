/*
 * Shows a ranking list that scrolls over 100 entries using a pool of at most 20 RankNode rows.
 * Reset arranges the layout for the chosen mode, fills the pool, and sizes the drag collider to
 * the full list. Each frame, Update first frees rows that have left the visible window and then
 * fills the rows in view. m_RankNodeIndexList[i] stores the entry index that pool row i is
 * showing, or -1 when that row is free.
 */
using UnityEngine;
using LitJson.CalreTo;
using System;
using System.Collections.Generic;//--------------------

/// <summary>
/// ランキング一覧表示.
/// </summary>
public class RankingList : MonoBehaviour {

	/// <summary>
	/// モード.
	/// </summary>
	public enum Mode {
		TestA,    
		TestB,    
		TestC,    
		TestD,    
		TestE,    
		TestF,    
		TestG,    

	}
	private Mode m_Mode = Mode.TestA;
	public class rank_data {
		public int rank_id;
		public int user_id;
		public int clan_id;
		public rank_data(){
			rank_id = -1;
			user_id = -1;
			clan_id = -1;
		}
	}
	/// <summary>
	/// プレハブ取得.
	/// </summary>
	/// <returns>The instance.</returns>
	/// <param name="parent">Parent.</param>
	public static RankingList GetInstance(Transform parent = null){
		//プレハブをインスタンス生成
		RankingList prefab = Resources.Load<RankingList>("Prefabs/MyPage/Guild/RankingList");
		RankingList node = GameObject.Instantiate(prefab,Vector3.zero,Quaternion.identity);
		if(parent != null) {
			node.transform.SetParent(parent,false);
		}
		return node;

	}	

	/// <summary>
	/// パネルの座標
	/// </summary>
	public void ResetPanelPosition()
	{
		//ランキング一覧更新
		m_RankingListScrollView.ResetPosition();
	}



	public void RpcoderErrorHandler(string errorType, string message, string targetScene)
	{
		Debug.Log("GetUserCardList Error.\n");
		dataContainer.Cm.finish();
		//WaitIconを停止.
		WaitIcon.Stop();
	}

	#region 本体

	/// <summary>
	/// The pool size. Rows that are not in use stay inactive.
	/// </summary>
	private const int ViewNodeCount = 20;
	/// <summary>
	/// The height of one row in list units. A row's y position and the collider height are both
	/// multiples of it.
	/// </summary>
	private const int NodeHeight = 146;
	[SerializeField]
	private UIPanel m_RankingListPanel = null;
	[SerializeField]
	private UIScrollView m_RankingListScrollView = null;
	[SerializeField] 
	private UIWidget m_RankingListCollider = null;
	[SerializeField]
	private UISlider m_Slider = null;

	//スプライト
	private Dictionary<string, UISprite> m_Sprites;

	//ランキングデータ配列
	private rank_data[] m_rank_data = new rank_data[100];

	//ログインユーザーのランキングリストIndex配列
	private int[] m_LocalUserRankingListIndex = null;

	//ランキングIndex配列
	private List<RankNode> m_RankNodeList = new List<RankNode>();
	private List<int> m_RankNodeIndexList = new List<int>();


	//ノードのフレームボタン押した際のイベント.
	private Action<long> m_RankNodeFrameClick = null;


	/// <summary>
	/// Modes TestA to TestD use the left layout, TestE the centre layout, and the other modes leave
	/// the positions as they are. Only TestA also resets the scroll position.
	/// </summary>
	public void Reset(Mode mode,Action<long> frame_click=null,Action<long> face_click=null,Action<long> faceback_click=null)
	{
		this.gameObject.SetActive(true);
		m_Mode = mode;

		switch(m_Mode){
		case Mode.TestA:
			ObjectLeft();
			break;
		case Mode.TestB:
			ObjectLeft();
			break;
		case Mode.TestC:
			ObjectLeft();
			break;
		case Mode.TestD:
			ObjectLeft();
			break;
		case Mode.TestE:
			ObjectCenter();
			break;
		default:
			break;
		}


		for (int i = 0; i < m_RankNodeIndexList.Count; i++)
		{
			m_RankNodeIndexList[i] = -1;
		}

		//表示しているユーザーランキングのID配列を作成
		m_LocalUserRankingListIndex = new int[m_rank_data.Length];
		for (int i = 0; i < m_LocalUserRankingListIndex.Length; i++)
		{
			m_LocalUserRankingListIndex[i] = i;
		}

		//ノード
		for (int i = m_RankNodeList.Count; i < ViewNodeCount; i++)
		{
			var node = RankNode.GetInstance(m_RankingListPanel.transform);

			UIDragScrollView drag_scroll_view = node.gameObject.SafeGetComponent<UIDragScrollView>();
			drag_scroll_view.scrollView = m_RankingListPanel.GetComponent<UIScrollView>();
 

			node.gameObject.SetActive(false);
			m_RankNodeList.Add(node);
			m_RankNodeIndexList.Add(-1);
		}

		//クリックイベント
		m_RankNodeFrameClick = frame_click;

		//ユーザーランキング数を取得
		int total_num = m_rank_data.Length;


		//コライダー位置を調整
		m_RankingListCollider.height = NodeHeight * total_num;

		//コライダー位置を調整
		float collider_position_y = -m_RankingListCollider.height/2 + 73;
		m_RankingListCollider.transform.localPosition = new Vector3(0.0f,collider_position_y,0.0f);

		m_Slider.ForceUpdate();


		if (m_Mode == Mode.TestA)
		{
			//ランキング一覧更新
			m_RankingListScrollView.UpdatePosition();
			m_RankingListScrollView.ResetPosition();
		}


		//非表示を更新
		ActiveUpdateRankNode();
		//見えているところを更新
		ViewUpdateRankNode();

	}



	/// <summary>
	/// リストの可視範囲内を配置する.
	/// </summary>
	private void ViewUpdateRankNode()
	{
		// This gives the first visible row from the panel's y offset, minus 438. For example, y
		// 730 gives (730 - 438) / 146 = 2, so rows 2 to 8 are filled. A y of 0 gives -3, which is
		// clamped to 0.
		int index = (int)((m_RankingListPanel.transform.localPosition.y - (NodeHeight*2+146)) / NodeHeight);
		index = Math.Max(index, 0);
		index = Math.Min(index, m_rank_data.Length-1);

		for (int i = 0; i < 7; i++)
		{
			int set_index = index + i;
			if (set_index < m_rank_data.Length)
			{
				SetRankNode(set_index,m_RankNodeFrameClick);
			}

		}
	}
	/// <summary>
	/// 非表示ノードを隠す.
	/// </summary>
	private void ActiveUpdateRankNode()
	{
		// Rows whose entry is more than 7 from the first visible row, or that are already free,
		// are marked -1 and hidden.
		int index = (int)((m_RankingListPanel.transform.localPosition.y - (NodeHeight*2+146)) / NodeHeight);
		index = Math.Max(index, 0);
		index = Math.Min(index, m_rank_data.Length-1);

		for (int i = 0; i < m_RankNodeIndexList.Count; i++)
		{
			if (m_RankNodeIndexList[i] >= m_rank_data.Length ||
				 m_RankNodeIndexList[i] > index+7 ||
				 m_RankNodeIndexList[i] < index-7 ||
				 m_RankNodeIndexList[i] == -1)
			{
				m_RankNodeIndexList[i] = -1;
				m_RankNodeList[i].gameObject.SetActive(false);
				
			}
		}
	}
	/// <summary>
	/// 未使用のインデックス番号を取得する.
	/// </summary>
	private int GetUnusedRankNodeIndex()
	{
		// This returns the first free pool row, or -1 when all 20 are in use. SetRankNode then
		// skips that entry until a row is freed.
		for (int i = 0; i < m_RankNodeIndexList.Count; i++)
		{
			//未使用ノード発見
			if (m_RankNodeIndexList[i] == -1)
			{
				if (i < m_RankNodeList.Count)
				{
					return i;
				}
			}
		}

		return -1;
	}



	/// <summary>
	/// ノード設定.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="click">Click.</param>
	private void SetRankNode(int index, Action<long> click = null)
	{
		if (m_rank_data == null)	return;
		if (index < 0 || index >= m_rank_data.Length) return;

		//すでに同じインデックスが登録されていたら処理をぬける
		if (m_RankNodeIndexList.Exists(x=> x == index)) return;

		//未使用のノードインデックスを取得
		int node_index = GetUnusedRankNodeIndex();

		if (node_index == -1)
		{
			return;
		}

		float position_y = -NodeHeight;
		//ランキングデータ
		rank_data rank_data = m_rank_data[m_LocalUserRankingListIndex[index]];
		// An entry that is null gets no row.
		if (rank_data == null) return;

		//ランクノード
		RankNode rank_node = m_RankNodeList[node_index];

		//今使われているインデックスを登録
		m_RankNodeIndexList[node_index] = index;
		//ノードを表示する!
		rank_node.gameObject.SetActive(true);
		//位置調整
		rank_node.transform.localPosition = new Vector3(0.0f,position_y * index,0.0f);

		// Only the three ids are copied. Name and point stay empty and the card id stays -1, so
		// the row's face icon is hidden.
		RankNode.Param param = new RankNode.Param();

		param.m_RankId = rank_data.rank_id;
		param.m_UserId = rank_data.user_id;
		param.m_ClanId = rank_data.clan_id;

		//ノードに必要な情報を与える
		rank_node.Set(param,click);
		
	}


	#endregion

	void Awake()
	{
		//各コンポーネント取得
		m_Sprites = MyPageUtility.ListupComponent<UISprite>(this.gameObject,false);

		// The list stays hidden until Reset shows it.
		this.gameObject.SetActive(false);
	}



	// Update is called once per frame
	void Update () {

		//非表示を更新
		ActiveUpdateRankNode();
		//見えているところを更新
		ViewUpdateRankNode();
	}


	private void ObjectCenter(){

		//位置調整.
		Vector3 totalNum  = m_Sprites["TotalNum"].transform.localPosition;
		totalNum.x = -302.0f;
		m_Sprites["TotalNum"].transform.localPosition = totalNum;

		//スライダー位置調整.
		Vector3 accordion  = m_Slider.transform.localPosition;
		accordion.x = 403.0f;
		m_Slider.transform.localPosition = accordion;

		//リストの位置調整.
		Vector3 listPanel  = m_RankingListPanel.transform.localPosition;
		listPanel.x = 0.0f;
		m_RankingListPanel.transform.localPosition = listPanel;
	}

	private void ObjectLeft(){
		
		//位置調整.
		Vector3 totalNum  = m_Sprites["TotalNum"].transform.localPosition;
		totalNum.x = -383.0f;
		m_Sprites["TotalNum"].transform.localPosition = totalNum;
		
		//スライダー位置調整.
		Vector3 accordion  = m_Slider.transform.localPosition;
		accordion.x = 322.0f;
		m_Slider.transform.localPosition = accordion;
		
		//リストの位置調整.
		Vector3 listPanel  = m_RankingListPanel.transform.localPosition;
		listPanel.x = -81.0f;
		m_RankingListPanel.transform.localPosition = listPanel;
	}

	/// <summary>
	/// ランキング一覧更新
	/// </summary>
	/// <param name="reload">Reload.</param>
	private void RankingListReload(Action reload = null)
	{
		//リスト情報保存
		dataContainer.save();
		
		//SEを鳴らす
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		
		// Every pool row is freed. The next Update hides them, through the -1 check, and fills the
		// view again.
		for (int i = 0; i < m_RankNodeIndexList.Count; i++)
		{
			m_RankNodeIndexList[i] = -1;
		}
		
		
		if (reload!=null) reload();
	}

}
