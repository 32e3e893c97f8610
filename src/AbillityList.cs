/*
 * Shows the user's abilities from dataContainer.UserAbilityList as a scrolling list built from a
 * fixed pool of reused AbillityNode objects. Reset lays out the panel for one Mode, builds an
 * index array that maps list positions to entries of UserAbilityList, sorts it by the sort type
 * and direction stored in MyPageData, and sizes the drag collider to the full list height. Each
 * Update hides pooled nodes that are out of range of the scroll position, then binds free nodes to
 * the positions near the view. The sort window opened by AbillitySortAction calls
 * AbillityListReload, which saves the new setting, re-sorts the index array and unbinds every node
 * so the next Update redraws them in the new order.
 */
using UnityEngine;
using LitJson.CalreTo;
using System.Collections.Generic;

public class AbillityList : MonoBehaviour
{
	public enum Mode
	{
		Summay,
		PowerUp,
		Eject,
		AbillitySelect,
	}

	private Mode m_Mode;
	
	[SerializeField]
	private UIPanel m_AbillityListPanel;
	
	[SerializeField]
	private GameObject m_TotalPanel;
	
	[SerializeField]
	private UIScrollView m_AbillityListScrollView;
	
	[SerializeField]
	private UIWidget m_AbillityListCollider;

	[SerializeField]
	private UISlider m_Slider;
	
	[SerializeField]
	private OnClickCallAction m_SortButton;

	[SerializeField]
	private UISprite m_SortBar;

	[SerializeField]
	private UILabel m_InfoValue;

	[SerializeField]
	private UILabel m_TotalLabel;
	
	/// <summary>
	/// Pool of row objects; slot i here pairs with slot i of m_AbillityNodeIndexList, and the pool
	/// only grows in Reset, up to ViewNodeCount.
	/// </summary>
	private List<AbillityNode> m_AbillityNodeList = new List<AbillityNode>();
	
	private const int ViewNodeCount = 20;

	private const int NodeHeight = 146;
	
	/// <summary>
	/// List position shown by each pooled node, or -1 when the node is free;
	/// ActiveUpdateAbillityNode hides any node whose slot holds -1.
	/// </summary>
	private List<int> m_AbillityNodeIndexList = new List<int>();

	/// <summary>
	/// Permutation of UserAbilityList indices: entry p is the data index drawn at list position p,
	/// so sorting reorders this array and leaves the data untouched.
	/// </summary>
	private int[] m_LocalUserAbillityListIndex;

	private System.Action<long> m_AbillityNodeFrameClick;

	private int m_TotalPrise = 0;

	public static AbillityList GetInstance(Transform parent = null)
	{
		var pf = Resources.Load<AbillityList>("Prefabs/MyPage/Other/AbillityList");
		var node = Instantiate(pf, Vector3.zero, Quaternion.identity);
		if(parent != null){
			// worldPositionStays is false, so the prefab keeps its local position and scale under
			// the new parent.
			node.transform.SetParent(parent, false);
		}
		return node;
	}

	public void ResetPanelPosition() {
		m_AbillityListScrollView.ResetPosition();
	}
	
	public void RpcoderErrorHandler( string errorType,string message,string targetScene )
	{
		Debug.Log("GetUserCardList Error.\n");
		dataContainer.Cm.finish();
		WaitIcon.Stop();
	}

	/// <summary>
	/// Must run before the list is shown, since Awake hides the object; it resets mode, sort order,
	/// node bindings and the collider size.
	/// </summary>
	public void Reset(Mode mode, System.Action<long> frame_click = null, System.Action<long> face_click = null, System.Action<long> faceback_click = null, System.Action sort = null)
	{
		gameObject.SetActive(true);
		m_SortButton.m_Action = sort;
		m_Mode = mode;

		m_TotalLabel.text = dataContainer.UserAbilityList.Length.ToString();

		switch (m_Mode) {
			case Mode.Summay:
				ObjectLeft();
				m_InfoValue.text = dataContainer.MyHelpMessageContainer.AbilitylList;
				break;
			case Mode.PowerUp:
				ObjectLeft();
				m_InfoValue.text = dataContainer.MyHelpMessageContainer.AbilityPowerUpList;
				break;
			case Mode.Eject:
				ObjectLeft();
				m_InfoValue.text = dataContainer.MyHelpMessageContainer.AbilityTakeOffList;
				break;
			case Mode.AbillitySelect:
				ObjectCenter();
				m_InfoValue.text = dataContainer.MyHelpMessageContainer.AbilityEquitList;
				break;
		}

		// Marks every pooled node free without hiding it; the ActiveUpdateAbillityNode call below
		// hides them.
		for (int i = 0; i < m_AbillityNodeIndexList.Count; i++ )
		{
			m_AbillityNodeIndexList[i] = -1;
		}

		// Starts as the identity order, so a sort type not handled by AbillityListSort leaves the
		// data order as is.
		m_LocalUserAbillityListIndex = new int[dataContainer.UserAbilityList.Length];
		for (int i = 0; i < m_LocalUserAbillityListIndex.Length; i++) {
			m_LocalUserAbillityListIndex[i] = i;
		}
		m_TotalPrise = 0;

		AbillityListSort ();

		AbillitySetSortBarTitle ();

		// Tops the pool up to ViewNodeCount, so later Resets reuse the existing nodes and create
		// none.
		for (int i = m_AbillityNodeList.Count; i < ViewNodeCount; i++) {
			AbillityNode node = AbillityNode.GetInstance(m_AbillityListPanel.transform);
			
			UIDragScrollView dsv = GameObjectExtensions.SafeGetComponent<UIDragScrollView>(node.gameObject);
			
			dsv.scrollView = m_AbillityListPanel.GetComponent<UIScrollView>();
			
			node.gameObject.SetActive(false);
			
			m_AbillityNodeList.Add(node);
			m_AbillityNodeIndexList.Add(-1);
		}

		m_AbillityNodeFrameClick = frame_click;

		int total = dataContainer.UserAbilityList.Length;
		// The collider spans every row so the scroll view can drag over the whole list; for 10
		// abilities height is 1460 and col_y is -730 + 73 = -657.
		m_AbillityListCollider.height = NodeHeight*total;
		float col_y = -m_AbillityListCollider.height/2 + 73;
		m_AbillityListCollider.transform.localPosition = new Vector3(0, col_y, 0);

		m_Slider.ForceUpdate();
		
		ActiveUpdateAbillityNode();
		ViewUpdateAbillityNode();
	}
	
	void ViewUpdateAbillityNode()
	{
		// Turns the panel's scroll offset into the first row near the view; with y = 730, (730 -
		// 438) / 146 = 2, and integer division truncates toward zero, so the Max clamp only
		// matters when y is 292 or more below 438.
		int index = (int)(m_AbillityListPanel.transform.localPosition.y - 438) / NodeHeight;
		index = System.Math.Max(index, 0);
		// With an empty list this clamps to -1; the loop then only reaches SetAbillityNode with
		// -1, where the range check returns.
		index = System.Math.Min(index, dataContainer.UserAbilityList.Length -1);
		// Binds up to seven rows from the first visible one; rows already bound are skipped inside
		// SetAbillityNode.
		for(int i = 0; i < 7; i++){
			int _index = index + i;
			if( _index < dataContainer.UserAbilityList.Length ) {
				SetAbillityNode(_index, m_AbillityNodeFrameClick);
			}
		}
	}
	
	/// <summary>
	/// Runs before ViewUpdateAbillityNode each frame so nodes freed here can be reused for the rows
	/// that need drawing.
	/// </summary>
	void ActiveUpdateAbillityNode()
	{
		int index = (int)(m_AbillityListPanel.transform.localPosition.y - 438) / NodeHeight;
		index = System.Math.Max(index, 0);
		index = System.Math.Min(index, dataContainer.UserAbilityList.Length -1);
		for (int i = 0; i < m_AbillityNodeIndexList.Count; ++i) 
		{
			// Keeps a node only while its row exists and lies within seven rows of the first
			// visible row; e.g. with index 10, rows 3 to 17 stay bound and others are hidden and
			// freed.
			if(m_AbillityNodeIndexList[i] >= dataContainer.UserAbilityList.Length || m_AbillityNodeIndexList[i] > index + 7 || m_AbillityNodeIndexList[i] < index - 7 || m_AbillityNodeIndexList[i] == -1) {
				m_AbillityNodeIndexList[i] = -1;
				m_AbillityNodeList[i].gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Returns the first free slot, or -1 when all ViewNodeCount nodes are in use, in which case
	/// the row is left undrawn this frame.
	/// </summary>
	int GetUnusedAbillityNodeIndex()
	{		
		for (int i = 0; i < m_AbillityNodeIndexList.Count; ++i)
		{
			if (m_AbillityNodeIndexList[i] == -1)
			{
				if( i < m_AbillityNodeList.Count ) {
					return i;
				}
			}
		}
		return -1;
	}
	
	void SetAbillityNode(int index, System.Action<long> click = null)
	{
		if (dataContainer.UserAbilityList == null)
		{
			return;
		}
		
		if (index < 0 || index >= dataContainer.UserAbilityList.Length)
		{
			return;
		}
		
		// A row already shown by some node is not bound twice, which lets ViewUpdateAbillityNode
		// call this every frame.
		if (m_AbillityNodeIndexList.Exists(x => x == index))
		{
			return;
		}
		
		int unusedIndex = GetUnusedAbillityNodeIndex();
		if (unusedIndex == -1)
		{
			return;
		}
	
		float height = -NodeHeight;

		// index is a list position; the sorted index array maps it to the ability shown there.
		AbilityContainer ability = dataContainer.UserAbilityList[m_LocalUserAbillityListIndex[index]];
		AbillityNode node = m_AbillityNodeList[unusedIndex];
		
		m_AbillityNodeIndexList[unusedIndex] = index;

		node.gameObject.SetActive(true);
		// Rows stack downward 146 units apart, so row 3 sits at y = -438.
		node.transform.localPosition = new Vector3(0, height * index, 0);

		AbillityNode.Param nodeParam = new AbillityNode.Param();

		nodeParam.m_PowerUpMode = ( m_Mode == Mode.PowerUp ? true : false );
		nodeParam.m_RemoveMode = ( m_Mode == Mode.Eject ? true : false );

		nodeParam.m_AbillityId = ability.card_ability_id;
		
		node.Set(ability, nodeParam, click);
	}

	void Awake()
	{
		// Keeps a fresh instance hidden until Reset activates it.
		gameObject.SetActive(false);
	}
	
	void Update()
	{
		ActiveUpdateAbillityNode();
		ViewUpdateAbillityNode();
	}

	private void ObjectCenter()
	{
		Vector3 localpos = m_Slider.transform.localPosition;
		localpos.x = 402;
		m_Slider.transform.localPosition = localpos;

		Vector3 panelpos = m_AbillityListPanel.transform.localPosition;
		panelpos.x = 1;
		m_AbillityListPanel.transform.localPosition = panelpos;

		Vector3 totalpos = m_TotalPanel.transform.localPosition;
		totalpos.x = -300;
		m_TotalPanel.transform.localPosition = totalpos;

		m_InfoValue.transform.localPosition = Vector3.zero;
	}

	private void ObjectLeft()
	{
		Vector3 localpos = m_Slider.transform.localPosition;
		localpos.x = 321;
		m_Slider.transform.localPosition = localpos;

		Vector3 panelpos = m_AbillityListPanel.transform.localPosition;
		panelpos.x = -81;
		m_AbillityListPanel.transform.localPosition = panelpos;

		Vector3 totalpos = m_TotalPanel.transform.localPosition;
		totalpos.x = -382;
		m_TotalPanel.transform.localPosition = totalpos;

		m_InfoValue.transform.localPosition = new Vector3(-21, -1, 0);
	}

	/// <summary>
	/// The five actions pair with the five titles by position; each calls AbillityListReload with a
	/// sort type (24, 1 or 25) and a direction.
	/// </summary>
	public void AbillitySortAction(System.Action reload = null)
	{
		System.Action[] funcs = new System.Action[5] {
			() => {AbillityListReload(24, 1);},
			() => {AbillityListReload(1, 1);},
			() => {AbillityListReload(24, 0);},
			() => {AbillityListReload(1, 0);},
			() => {AbillityListReload(25, 1);},
		};
		
		string[] titles = new string[5]
		{
			"最近入手した順", "アビリティレベル高い順", "入手古い順", "アビリティレベル低い順", "名前順",
		};
		CardSortWindow.Open(
			MyPageData.m_UserAbilityListSortType,
			MyPageData.m_UserAbilityListSortDir,
			funcs,
			titles
			);
	}

	/// <summary>
	/// Stores the chosen sort in MyPageData and saves it, so Reset and later screens use the same
	/// order.
	/// </summary>
	private void AbillityListReload(int sort_type, int sort_mode, System.Action reload = null)
	{
		MyPageData.m_UserAbilityListSortType = sort_type;
		MyPageData.m_UserAbilityListSortDir = sort_mode;
		dataContainer.save();
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

		AbillityListSort();

		// Unbinds every node because the row-to-ability mapping changed; the next Update hides and
		// rebinds them.
		for (int i = 0; i < m_AbillityNodeIndexList.Count; i++ )
		{
			m_AbillityNodeIndexList[i] = -1;
		}

		if (reload != null) 
		{
			reload();
		}

		AbillitySetSortBarTitle ();
		
		CardSortWindow.Close();
	}

	private void AbillitySetSortBarTitle()
	{
		// Type 24 and type 1 pick a sprite by direction; a type with no case leaves the sprite as
		// it was.
		switch (MyPageData.m_UserAbilityListSortType) {
			case 24:
				if (MyPageData.m_UserAbilityListSortDir == 0) {
					m_SortBar.spriteName = "tx_c_search_get2";
				} else {
					m_SortBar.spriteName = "tx_c_search_get1";
				}
				break;
			case 1:
				if (MyPageData.m_UserAbilityListSortDir == 0) {
					m_SortBar.spriteName = "tx_c_search_ability_low";
				} else {
					m_SortBar.spriteName = "tx_c_search_ability_high";
				}
				break;
			case 25:
				m_SortBar.spriteName = "tx_c_search_name";
				break;
		}
		
		m_SortBar.MakePixelPerfect();
	}

	private void AbillityListSort()
	{
		// The comparators all sort data indices and read MyPageData.m_UserAbilityListSortDir
		// themselves, so the direction must be set before this runs.
		switch (MyPageData.m_UserAbilityListSortType) {
			case 24:
				System.Array.Sort(m_LocalUserAbillityListIndex, AbillityGetTimeSort);
				break;
			case 1:
				System.Array.Sort(m_LocalUserAbillityListIndex, AbillityLevelSort);
				break;
			case 25:
				System.Array.Sort(m_LocalUserAbillityListIndex, AbillityNameSort);
				break;
		}
	}

	/// <summary>
	/// Tie-breaker that orders by card_ability_id ascending.
	/// </summary>
	private int AbillityIdSort( int l, int r )
	{
		if (dataContainer.UserAbilityList[l].card_ability_id < dataContainer.UserAbilityList[r].card_ability_id) {
			return -1;
		} else {
			return 1;
		}
	}

	private int AbillityLevelSort( int l, int r )
	{
		// Entries with ability_type 1 always come before type 0, whichever direction is chosen;
		// the same rule opens the other two comparators.
		if (dataContainer.UserAbilityList[l].ability_type == 1 && dataContainer.UserAbilityList[r].ability_type == 0) return -1;
		if (dataContainer.UserAbilityList[l].ability_type == 0 && dataContainer.UserAbilityList[r].ability_type == 1) return 1;
		if (dataContainer.UserAbilityList[l].ability_level == dataContainer.UserAbilityList[r].ability_level) {
			return AbillityIdSort(l, r);
		}
		// Direction 0 gives ascending level and any other value descending.
		if (MyPageData.m_UserAbilityListSortDir == 0) {
			if(dataContainer.UserAbilityList[l].ability_level < dataContainer.UserAbilityList[r].ability_level)
			{
				return -1;
			} else {
				return 1;
			}
		} else {
			if(dataContainer.UserAbilityList[l].ability_level < dataContainer.UserAbilityList[r].ability_level)
			{
				return 1;
			} else {
				return -1;
			}
		}
	}

	private int AbillityGetTimeSort( int l, int r )
	{
		if (dataContainer.UserAbilityList[l].ability_type == 1 && dataContainer.UserAbilityList[r].ability_type == 0) return -1;
		if (dataContainer.UserAbilityList[l].ability_type == 0 && dataContainer.UserAbilityList[r].ability_type == 1) return 1;
		if (dataContainer.UserAbilityList[l].get_date_ut == dataContainer.UserAbilityList[r].get_date_ut) {
			return AbillityIdSort(l, r);
		}
		// Unlike the level sort, direction 1 here puts the larger get_date_ut first and any other
		// value the smaller.
		if (MyPageData.m_UserAbilityListSortDir == 1) {
			if(dataContainer.UserAbilityList[l].get_date_ut < dataContainer.UserAbilityList[r].get_date_ut)
			{
				return 1;
			} else {
				return -1;
			}
		} else {
			if(dataContainer.UserAbilityList[l].get_date_ut < dataContainer.UserAbilityList[r].get_date_ut)
			{
				return -1;
			} else {
				return 1;
			}
		}
	}
	
	private int AbillityNameSort( int l, int r )
	{
		if (dataContainer.UserAbilityList[l].ability_type == 1 && dataContainer.UserAbilityList[r].ability_type == 0) return -1;
		if (dataContainer.UserAbilityList[l].ability_type == 0 && dataContainer.UserAbilityList[r].ability_type == 1) return 1;
		// Equality is tested on name, but ordering uses name_f through a ja-JP comparer built with
		// IgnoreKanaType; direction is not read here.
		if( dataContainer.UserAbilityList[l].name == dataContainer.UserAbilityList[r].name ) {
			return AbillityIdSort( l, r );
		}
		
		var sysCul = new System.Globalization.CultureInfo("ja-JP");
		var compare = new CultureInfoCompare(sysCul, System.Globalization.CompareOptions.IgnoreKanaType);
		
		return compare.Compare(dataContainer.UserAbilityList[l].name_f, dataContainer.UserAbilityList[r].name_f);
	}

}
