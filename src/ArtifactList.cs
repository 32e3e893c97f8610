/*
 * Shows the user's artifacts (badges) as a scrolling list split into five tabs by badge_id % 5,
 * with modes for summary, power-up, removal, sale and badge selection. Reset copies the current
 * tab's badges from the global list, builds an index permutation sorted by the saved sort type,
 * and creates one sale flag per entry. A pool of 20 nodes is then rebound in Update to the rows
 * near the scroll position. Sale reservations toggle those flags and a running price total, and
 * SaleConfine sends the reserved ids to the server and rebuilds the list from the reply. Awake
 * hides the object until Reset shows it, so Update's per-frame binding starts after Reset has
 * built the arrays it reads.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using LitJson.CalreTo;
using CalreTo.LordeNo;

public class ArtifactList : MonoBehaviour
{
	public enum Mode
	{
		Summay,
		PowerUp,
		Eject,
		Sale,
		BadgeSelect,
	}

	/// <summary>
	/// Size of the node pool: only this many rows exist as objects at once, however many badges the
	/// tab holds.
	/// </summary>
	private const int ViewNodeCount = 20;
	/// <summary>
	/// Row height in pixels: row n sits at y = -146*n, and the list collider is 146 tall per badge.
	/// </summary>
	private const int NodeHeight = 146;
	
	private Mode m_Mode;
	[SerializeField] private UILabel m_Num;
	[SerializeField] private UIPanel m_BadgeListPanel;
	[SerializeField] private UIScrollView m_BadgeListScrollView;
	[SerializeField] private UIWidget m_BadgeListCollider;
	[SerializeField] private UISlider m_Slider;
	[SerializeField] private OnClickCallAction m_SortButton;
	[SerializeField] private UILabel m_InfoValue;
	[SerializeField] private OnClickCallAction[] m_TabButton;
	/// <summary>
	/// This list and m_BadgeNodeIndexList are parallel: slot i holds a pooled node and the view row
	/// it shows, or -1 when the slot is free.
	/// </summary>
	private List<BadgeNode> m_BadgeNodeList = new List<BadgeNode>();
	private List<int> m_BadgeNodeIndexList = new List<int>();
	/// <summary>
	/// Badges of the current tab only; m_LocalUserBadgeListIndex and m_IsSale are indexed by
	/// positions in this list.
	/// </summary>
	public List<UserBadgeContainer> m_SortBadgeList = new List<UserBadgeContainer>();
	/// <summary>
	/// Display order: entry k is the m_SortBadgeList index shown in row k. Sorting permutes this
	/// array, not the list.
	/// </summary>
	private int[] m_LocalUserBadgeListIndex;
	/// <summary>
	/// Reservation flag per m_SortBadgeList position, not per row.
	/// </summary>
	private bool[] m_IsSale;
	private System.Action<long> m_BadgeNodeFrameClick;
	/// <summary>
	/// Sum of cost over reserved badges, kept in step with m_IsSale by SetSaleReserve and zeroed
	/// wherever the flags are cleared.
	/// </summary>
	private int m_TotalPrise;
	private int m_Tab;

	private Dictionary<string, UISprite> m_Sprites;

	private System.Action m_UpdateSaleLabel;

    /// <summary>
    /// Passing false to SetParent keeps the prefab's local transform under the new parent instead
    /// of preserving its world position.
    /// </summary>
    public static ArtifactList GetInstance(Transform parent = null)
	{
		ArtifactList prefab = Resources.Load<ArtifactList>("Prefabs/MyPage/Other/ArtifactList");
		ArtifactList instance = Instantiate(prefab, Vector3.zero, Quaternion.identity);

		if(parent != null)
		{
			instance.transform.SetParent(parent, false);
		}

		return instance;
	}

	public void SaleConfine(System.Action list_reload)
	{
		var user_badge_ids = new List<string>();
		// Walking the permutation visits every m_SortBadgeList index once, so the ids are
		// collected in display order.
		for(var i = 0; i < m_IsSale.Length; ++i)
		{
			var viewIndex = m_LocalUserBadgeListIndex[i];
			if(false == m_IsSale[viewIndex])
			{
				continue;
			}

			var userArtifact = m_SortBadgeList[viewIndex];
			user_badge_ids.Add(userArtifact.user_badge_id.ToString());
		}

		// The price is read before the request, so the completion message shows the total the user
		// confirmed.
		int price = GetSaleReserveTotalPrise();

		new PopupMessage.Builder()
		.setText ("[000000]合計[ff0000]" + user_badge_ids.Count + "[000000]個のアーティファクトを売却して\n[ff0000]" + price + "[000000]ユニと交換しますか？")
		.addButton(PopupButton.typeNo, null)
		.addButton(PopupButton.typeYes, (PopupMessage x) => 
		           {
			System.Action func = null;
			// func refers to itself so that the handler from PopupError.GetHandler can rerun the
			// same request.
			func = () => 
			{
				WaitIcon.Go(0.8f);
				dataContainer.Cm.setTask(
					dataContainer.Con.PayoutBadge(user_badge_ids, 
					                              (res) => 
					                              {
					WaitIcon.Stop();

					dataContainer.Cm.finish();

					Debug.Log("PayoutBadge Complete.\n");

					// The server's badge list and money replace the global values, and the sold
					// badges are absent from the new list.
					dataContainer.UserBadgeList = res.UserBadgeList.ToArray();
					dataContainer.UserBase.money = res.Money;

					// The slider value is saved and restored around the rebuild and list_reload,
					// so the list keeps its scroll position after selling.
					var slider_value = m_Slider.value;

					SetArtifactTabList();

					list_reload();

					m_Slider.value = slider_value;

					x.close();

					new PopupMessage.Builder()
					.setTitle ("完了")
					.setText ("[ff0000]" + price + "[000000]ユニと交換しました。")
					.addButton(PopupButton.typeClose, null)
					.open();
				}, PopupError.GetHandler(func), () => {}, WaitIcon.Progress));
			}; func();
		})
		.open();
	}

	/// <summary>
	/// Toggles the reservation of the badge with this user_badge_id, searching only rows currently
	/// bound to pooled nodes; if none matches, nothing changes. Toggling on a badge of cost 300
	/// raises the total by 300, and toggling it again takes the 300 back.
	/// </summary>
	public void SetSaleReserve(long id)
	{
		for(var i = 0; i < m_BadgeNodeList.Count; ++i)
		{
			if(-1 == m_BadgeNodeIndexList[i]) continue;

			var badgeNode = m_BadgeNodeList[i];
			if(badgeNode == null) continue;
			
			var viewIndex = m_BadgeNodeIndexList[i];
			// The node's row is mapped through the permutation to the m_SortBadgeList index that
			// m_IsSale uses.
			var userBadgeIndex = m_LocalUserBadgeListIndex[viewIndex];

			var userArtifact = m_SortBadgeList[userBadgeIndex];
			if(userArtifact.user_badge_id != id) continue;

			m_IsSale[userBadgeIndex] = !m_IsSale[userBadgeIndex];

			if(m_IsSale[userBadgeIndex])
			{
				m_TotalPrise += userArtifact.cost;
			}else{
				m_TotalPrise -= userArtifact.cost;
			}

			m_BadgeNodeList[i].SetSaleReserve(m_IsSale[userBadgeIndex]);

			break;
		}
	}

	public int GetSaleReserveNum()
	{
		// Counts reservations across the whole tab, not only the visible rows.
		return System.Array.FindAll(m_IsSale, (x) => x).Length;
	}

	public int GetSaleReserveTotalPrise()
	{
		return m_TotalPrise;
	}

	/// <summary>
	/// Both the pooled nodes and the flags are cleared, because nodes that are rebound later read
	/// their mark from m_IsSale.
	/// </summary>
	public void ReserveClear()
	{
		m_TotalPrise = 0;

		for(var i = 0; i < m_BadgeNodeList.Count; ++i)
		{
			m_BadgeNodeList[i].SetSaleReserve(false);
		}

		for(var i = 0; i < m_IsSale.Length; ++i)
		{
			m_IsSale[i] = false;
		}
	}

	public void ResetPanelPosition()
	{
		m_BadgeListScrollView.ResetPosition();
	}

	/// <summary>
	/// Ends the pending task and hides the wait icon.
	/// </summary>
	public void RpcoderErrorHandler(string errorType, string message, string targetScene)
	{
		Debug.Log("GetUserCardList Error.\n");

		dataContainer.Cm.finish();

		WaitIcon.Stop();
	}

	public void InitTab (System.Action _act)
	{
		// -1 differs from every real tab, so this always runs the full refresh and lands on tab 0.
		ChangeTab (-1);
		for (int i = 0; i < m_TabButton.Length; i++) {
			// A copy per iteration, so each button's closure captures its own tab number instead
			// of the shared loop variable.
			int id = i;
			m_TabButton[i].m_Action = () => 
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				ChangeTab(id);
			};
		}

		// Stored after the first ChangeTab, so that initial refresh does not call the label update
		// unless one was set earlier.
		m_UpdateSaleLabel = _act;
	}
	/// <summary>
	/// Swaps "on"/"off" in the sprite names of the old and new tab buttons, rebuilds the list for
	/// the new tab, scrolls to the top and lets the caller refresh its sale label.
	/// </summary>
	private void ChangeTab(int _id)
	{
		if (m_Tab == _id)
		{
			return;
		}

		if (_id == -1)
		{
			_id = 0;
		}

		{
			string buf = m_TabButton[m_Tab].GetComponent<UISprite>().spriteName;
			m_TabButton[m_Tab].GetComponent<UISprite>().spriteName = buf.Replace ("on", "off");
			Vector3 buf2 = m_TabButton[m_Tab].transform.localPosition;
		}
		{
			string buf = m_TabButton[_id].GetComponent<UISprite>().spriteName;
			m_TabButton[_id].GetComponent<UISprite>().spriteName = buf.Replace ("off", "on");
			Vector3 buf2 = m_TabButton[_id].transform.localPosition;
		}

		m_Tab = _id;
		// The stored click handler and the sort button's own action are passed back in, so the
		// rebuild keeps them.
		Reset (m_Mode, m_BadgeNodeFrameClick, m_BadgeNodeFrameClick, m_BadgeNodeFrameClick,m_SortButton.m_Action);

		BadgeListSort ();
		m_Slider.value = 0.0f;

        if (m_UpdateSaleLabel != null) {
			m_UpdateSaleLabel();
		}
	}

	/// <summary>
	/// Keeps badges whose badge_id % 5 equals the current tab; for example, badge_id 12 gives 2 and
	/// appears on tab 2.
	/// </summary>
	private void SetArtifactTabList ()
	{
		m_SortBadgeList.Clear ();
		m_SortBadgeList.AddRange (dataContainer.UserBadgeList);
		m_SortBadgeList.RemoveAll ((x) => 
		{
			if (x.badge_id % 5 != m_Tab)
			{
				return true;
			}
			return false;
		});
	}

	/// <summary>
	/// Rebuilds all list state for the given mode. Only frame_click is stored, and it becomes the
	/// click handler of every bound node.
	/// </summary>
	public void Reset(Mode mode, System.Action<long> frame_click = null, System.Action<long> face_click = null, System.Action<long> faceback_click = null, System.Action sort = null)
	{
		SetArtifactTabList ();
		gameObject.SetActive(true);
		m_SortButton.m_Action = sort;

		m_Mode = mode;
		
		switch(m_Mode)
		{
		case Mode.Summay: 
			ObjectLeft();
			m_InfoValue.text = dataContainer.MyHelpMessageContainer.ArtifactList;
			break;
		case Mode.PowerUp: 
			ObjectLeft(); 
			m_InfoValue.text = dataContainer.MyHelpMessageContainer.ArtifactPowerUpList; 
			break;
		case Mode.Eject: 
			ObjectLeft(); 
			m_InfoValue.text = dataContainer.MyHelpMessageContainer.ArtifactTakeOffList; 
			break;
		case Mode.Sale: 
			ObjectLeft(); 
			m_InfoValue.text = dataContainer.MyHelpMessageContainer.ArtifactSellList; 
			break;
		case Mode.BadgeSelect: 
			ObjectCenter(); 
			m_InfoValue.text = dataContainer.MyHelpMessageContainer.UnitEquitList; 
			break;
		}

		// Every slot is freed so the visible rows are rebound with the new data.
		for(var i = 0; i < m_BadgeNodeIndexList.Count; ++i)
		{
			m_BadgeNodeIndexList[i] = -1;
		}

		// Starts as the identity order, which BadgeListSort then permutes.
		m_LocalUserBadgeListIndex = new int[m_SortBadgeList.Count];
		for(var i = 0; i < m_LocalUserBadgeListIndex.Length; ++i)
		{
			m_LocalUserBadgeListIndex[i] = i;
		}
		
		m_IsSale = new bool[m_SortBadgeList.Count];
		for(var i = 0; i < m_IsSale.Length; ++i)
		{
			m_IsSale[i] = false;
		}
		
		m_TotalPrise = 0;
		
		BadgeListSort();
		BadgeSetSortBarTitle();
		
		// Creates only the missing nodes, so repeated calls leave the pool at 20.
		for(int i = m_BadgeNodeList.Count; i < ViewNodeCount; ++i)
		{
			var badgeNode = BadgeNode.GetInstance(m_BadgeListPanel.transform);
			
			// Lets a drag that starts on a node scroll the list panel.
			var dragScrollView = badgeNode.gameObject.SafeGetComponent<UIDragScrollView>();
			dragScrollView.scrollView = m_BadgeListPanel.GetComponent<UIScrollView>();

			badgeNode.gameObject.SetActive(false);

			m_BadgeNodeList.Add(badgeNode);
			m_BadgeNodeIndexList.Add(-1);
		}
		
		m_BadgeNodeFrameClick = frame_click;
		
		var badgeSum = m_SortBadgeList.Count;
		// With 10 badges the height is 1460 and the centre sits at -730+73 = -657, which spans
		// from row 0's top edge (73) to row 9's bottom edge (-1387).
		m_BadgeListCollider.height = NodeHeight*badgeSum;
		var panelPosY = (-m_BadgeListCollider.height/2)+(NodeHeight/2);
		m_BadgeListCollider.transform.localPosition = new Vector3(0, panelPosY, 0);

		SetBadgeNum();

		m_Slider.ForceUpdate();
		
		// Stale slots are freed first so that the rows bound next have free nodes.
		ActiveUpdateBadgeNode();
		ViewUpdateBadgeNode();
	}

	/// <summary>
	/// Converts the panel offset into the first visible row, clamped to 0..count-1, and binds up to
	/// 7 rows from there. At y = 730 this gives (730-438)/146 = 2, so rows 2–8 are bound.
	/// </summary>
	private void ViewUpdateBadgeNode()
	{
		var startIndex = (int)((m_BadgeListPanel.transform.localPosition.y-438)/NodeHeight);

		startIndex = Mathf.Max(startIndex, 0);
		startIndex = Mathf.Min(startIndex, m_SortBadgeList.Count-1);

		for(int i = 0; i < 7; ++i)
		{
			var index = startIndex + i;			
			if(index >= m_SortBadgeList.Count) break;
			
			SetBadgeNode(index, m_BadgeNodeFrameClick);
		}
	}

	/// <summary>
	/// Frees and hides the node of any slot whose row is past the list's end or more than 7 rows
	/// from the current start. Rows within that margin stay bound.
	/// </summary>
	private void ActiveUpdateBadgeNode ()
	{
		var startIndex = (int)((m_BadgeListPanel.transform.localPosition.y-438)/NodeHeight);

		startIndex = Mathf.Max(startIndex, 0);
		startIndex = Mathf.Min(startIndex, m_SortBadgeList.Count-1);

		
		for(var i = 0; i < m_BadgeNodeIndexList.Count; ++i)
		{
			if(m_BadgeNodeIndexList [i] >= m_SortBadgeList.Count || m_BadgeNodeIndexList [i] > startIndex + 7 || m_BadgeNodeIndexList [i] < startIndex - 7 || m_BadgeNodeIndexList [i] == -1) {
				m_BadgeNodeIndexList[i] = -1;
				m_BadgeNodeList[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Returns the first free slot, or -1 when all are in use; in that case SetBadgeNode skips the
	/// row.
	/// </summary>
	private int GetUnusedBadgeNodeIndex()
	{
		for(var i = 0; i < m_BadgeNodeIndexList.Count; ++i)
		{
			if(-1 != m_BadgeNodeIndexList[i]) continue;

			if(i >= m_BadgeNodeList.Count) continue;

			return i;
		}
        
		
		return -1;
	}

	/// <summary>
	/// Binds a view row to a free node unless the row is out of range or already shown, placing the
	/// node at y = -146*index with the mode flags, the badge id and its sale flag.
	/// </summary>
	private void SetBadgeNode(int index, System.Action<long> click = null)
	{
		if(m_SortBadgeList == null) return;
		if(index < 0 || index >= m_SortBadgeList.Count) return;
		
		if(m_BadgeNodeIndexList.Exists(x => x == index)) return;

		var nodePos = -NodeHeight;
		
		int nodeIndex = GetUnusedBadgeNodeIndex();
		if(nodeIndex == -1) return;
		
		var userBadge = m_SortBadgeList[m_LocalUserBadgeListIndex[index]];
		var badgeNode = m_BadgeNodeList[nodeIndex];
		
		m_BadgeNodeIndexList[nodeIndex] = index;
		
		badgeNode.gameObject.SetActive(true);
		badgeNode.transform.localPosition = new Vector3(0, nodePos*index, 0);

		var param = new BadgeNode.Param();
		param.m_PowerUpMode = (m_Mode == Mode.PowerUp);
		param.m_SaleMode = (m_Mode == Mode.Sale);
		param.m_RemoveMode = (m_Mode == Mode.Eject);
		param.m_UserBadgeId = userBadge.user_badge_id;
		param.m_IsSaleReserve = m_IsSale[m_LocalUserBadgeListIndex[index]];

		badgeNode.Set(userBadge, param, click);


	}
	
	/// <summary>
	/// m_Sprites is the lookup that BadgeSetSortBarTitle uses to find its title sprite.
	/// </summary>
	private void Awake()
	{
		m_Sprites = MyPageUtility.ListupComponent<UISprite> (gameObject, false);
		
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Frees and then binds every frame, in the same order as Reset.
	/// </summary>
	private void Update()
	{
		ActiveUpdateBadgeNode();
		ViewUpdateBadgeNode();
	}
	
	/// <summary>
	/// BadgeSelect layout: slider at x 403, panel at x 1, help text at the origin.
	/// </summary>
	private void ObjectCenter()
	{
		Vector3 temp;
		temp = m_Slider.transform.localPosition;
		temp.x = 403;
		m_Slider.transform.localPosition = temp;

		temp = m_BadgeListPanel.transform.localPosition;
		temp.x = 1;
		m_BadgeListPanel.transform.localPosition = temp;

		temp = m_InfoValue.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Layout for the other modes: slider at x 304, panel at x -81, help text at (-67, -1).
	/// </summary>
	private void ObjectLeft()
	{
		Vector3 temp;
		temp = m_Slider.transform.localPosition;
		temp.x = 304;
		m_Slider.transform.localPosition = temp;

		temp = m_BadgeListPanel.transform.localPosition;
		temp.x = -81;
		m_BadgeListPanel.transform.localPosition = temp;

		temp = m_InfoValue.transform.localPosition = new Vector3 (-138 +71,-1,0);
	}

	/// <summary>
	/// Offers three choices: type 12 with direction 1 (power descending), type 12 with direction 0
	/// (power ascending) and type 14 (protection).
	/// </summary>
	public void BadgeSortAction(System.Action reload = null)
	{
		var actions = new System.Action[]
		{
			() => BadgeListReload(12, 1, reload),
			() => BadgeListReload(12, 0, reload),
			() => BadgeListReload(14, 1, reload)
		};
		var labels = new string[] { "魔力値の高い順", "魔力値の低い順", "保護順" };
		CardSortWindow.Open(MyPageData.m_UserBadgeListSortType, MyPageData.m_UserBadgeListSortDir, actions, labels);
	}
	
	/// <summary>
	/// Saves the chosen order, re-sorts, and clears every slot and reservation, because rows now
	/// show different badges. Nodes are rebound with cleared flags on the next Update.
	/// </summary>
	private void BadgeListReload(int sort_type, int sort_mode, System.Action reload = null)
	{
		MyPageData.m_UserBadgeListSortType = sort_type;
		MyPageData.m_UserBadgeListSortDir = sort_mode;
		
		dataContainer.save();
		
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		
		BadgeListSort();
		
		for(var i = 0; i < m_BadgeNodeIndexList.Count; ++i)
		{
			m_BadgeNodeIndexList[i] = -1;
		}
		for(int i=0; i<m_IsSale.Length; i++){
			m_IsSale[i]=false;
		}
		m_TotalPrise = 0;
		
		if(reload != null) reload();
		
		BadgeSetSortBarTitle();
		CardSortWindow.Close();
	}

	/// <summary>
	/// Does nothing if the prefab has no "SortTypeImage" sprite; other sort types keep the current
	/// sprite name.
	/// </summary>
	private void BadgeSetSortBarTitle()
	{
		UISprite temp;
		if(!m_Sprites.TryGetValue("SortTypeImage",out temp)) return;

		switch(MyPageData.m_UserBadgeListSortType)
		{
		case 12:
			if(MyPageData.m_UserBadgeListSortDir == 0)
			{
				temp.spriteName = "tx_c_search3_mp2";
			}else{
				temp.spriteName = "tx_c_search3_mp1";
			}
			break;
			
		case 13:
			if(MyPageData.m_UserBadgeListSortDir == 0)
			{
				temp.spriteName = "tx_c_search3_quality2";
			}else{
				temp.spriteName = "tx_c_search3_quality1";
			}
			break;
			
		case 14:
			temp.spriteName = "tx_c_search3_protection";
			break;
		case 2:
			temp.spriteName = "tx_c_search_zokusei";
			break;
		}
		
		temp.MakePixelPerfect();
	}
	
	/// <summary>
	/// Sorts the permutation in place; any other type keeps the current order.
	/// </summary>
	private void BadgeListSort()
	{
		switch(MyPageData.m_UserBadgeListSortType)
		{
		case 12:
			System.Array.Sort<int>(m_LocalUserBadgeListIndex, BadgeMagicPowerSort);
			break;
			
		case 13:
			System.Array.Sort<int>(m_LocalUserBadgeListIndex, BadgeQualitySort);
			break;
			
		case 14:
			System.Array.Sort<int>(m_LocalUserBadgeListIndex, BadgeProtectSort);
			break;
			
		case 2:
			System.Array.Sort<int>(m_LocalUserBadgeListIndex, BadgeElementSort);
			break;
		}
	}
	
	/// <summary>
	/// Ascending user_badge_id, used as the final tie-break.
	/// </summary>
	private int BadgeUniqueIdSort(int l, int r)
	{
		if(m_SortBadgeList[l].user_badge_id < m_SortBadgeList[r].user_badge_id) return -1;
		return 1;
	}
	
	/// <summary>
	/// Badges with badge_id / 5 == 1 (ids 5–9) come before all others, so id 7 precedes id 12
	/// whatever their power. Within a group, power is ascending for direction 0 and descending
	/// otherwise.
	/// </summary>
	private int BadgeMagicPowerSort(int l, int r)
	{
		if(m_SortBadgeList[r].badge_id / 5 == 1 && m_SortBadgeList[l].badge_id / 5 != 1 ) return 1;
		if(m_SortBadgeList[r].badge_id / 5 != 1 && m_SortBadgeList[l].badge_id / 5 == 1 ) return -1;

		if(m_SortBadgeList[l].power == m_SortBadgeList[r].power) return BadgeUniqueIdSort(l, r);//バッジIDの昇順で並んでいるので魔力値が同じだったらuniqueIdで
		
		if(MyPageData.m_UserBadgeListSortDir == 0)
		{
			if(m_SortBadgeList[l].power < m_SortBadgeList[r].power) return -1;
		}else{
			if(m_SortBadgeList[r].power < m_SortBadgeList[l].power) return -1;
		}
		
		return 1;
	}
	
	/// <summary>
	/// Same grouping; rarity is ascending for direction 0 and descending otherwise, and ties fall
	/// back to power order.
	/// </summary>
	private int BadgeQualitySort(int l, int r)
	{
		if(m_SortBadgeList[r].badge_id / 5 == 1 && m_SortBadgeList[l].badge_id / 5 != 1 ) return 1;
		if(m_SortBadgeList[r].badge_id / 5 != 1 && m_SortBadgeList[l].badge_id / 5 == 1 ) return -1;

		if(m_SortBadgeList[l].rarity == m_SortBadgeList[r].rarity) return BadgeMagicPowerSort(l, r);
		
		if(MyPageData.m_UserBadgeListSortDir == 0)
		{
			return m_SortBadgeList[l].rarity - m_SortBadgeList[r].rarity;
		}
		
		return m_SortBadgeList[r].rarity -m_SortBadgeList[l].rarity;
	}
	
	/// <summary>
	/// Same grouping; protect is descending in either direction, and ties fall back to power order.
	/// </summary>
	private int BadgeProtectSort(int l, int r)
	{
		if(m_SortBadgeList[r].badge_id / 5 == 1 && m_SortBadgeList[l].badge_id / 5 != 1 ) return 1;
		if(m_SortBadgeList[r].badge_id / 5 != 1 && m_SortBadgeList[l].badge_id / 5 == 1 ) return -1;

		if(m_SortBadgeList[l].protect == m_SortBadgeList[r].protect) return BadgeMagicPowerSort(l, r);
		
		return m_SortBadgeList[r].protect - m_SortBadgeList[l].protect;
	}
	
	/// <summary>
	/// Same grouping; badge_id follows the direction, and equal ids fall back to power order.
	/// </summary>
	private int BadgeElementSort(int l, int r)
	{
		if(m_SortBadgeList[r].badge_id / 5 == 1 && m_SortBadgeList[l].badge_id / 5 != 1 ) return 1;
		if(m_SortBadgeList[r].badge_id / 5 != 1 && m_SortBadgeList[l].badge_id / 5 == 1 ) return -1;

		if(m_SortBadgeList[l].badge_id == m_SortBadgeList[r].badge_id) return BadgeMagicPowerSort(l, r);
		
		if(MyPageData.m_UserBadgeListSortDir == 0)
		{
			if(m_SortBadgeList[l].badge_id < m_SortBadgeList[r].badge_id) return -1;
		}else{
			if(m_SortBadgeList[r].badge_id < m_SortBadgeList[l].badge_id) return -1;
		}
		
		return 1;
	}
	
	/// <summary>
	/// Counts badges across all tabs. With 105 badges and a cap of 100 it shows
	/// "[FF0000]105[-]/100", with the count in red.
	/// </summary>
	public void SetBadgeNum()
	{
		var num = dataContainer.UserBadgeList.Length;
		if(num > dataContainer.UserBase.badge_count_max)
		{
			m_Num.text = "[FF0000]"+num+"[-]";
		}else{
			m_Num.text = num.ToString();
		}
		
		m_Num.text = m_Num.text + "/"+dataContainer.UserBase.badge_count_max.ToString();
	}
}
