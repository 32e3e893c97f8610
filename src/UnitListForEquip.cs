/*
 * Shows the player's units as a scrolling, virtualised list for choosing where an artifact or
 * ability goes, built on NGUI widgets. Reset filters the global card list by the army and element
 * flags in MyPageData and, for abilities, by the selected ability, then sorts the surviving
 * indices and sizes the scroll collider to fit them. A fixed pool of row nodes is reused: each
 * frame Update first frees the slots whose rows have left the visible window, then binds free
 * slots to the rows now in view. The sort window writes new settings back to MyPageData and calls
 * Reset again with the stored callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;

public class UnitListForEquip : MonoBehaviour
{
	public enum Mode
	{
		User,
		UserEject,
		UserSelect,
	}

	public enum Equip
	{
		Artifact,
		Abillity,
	}

	/// <summary>
	/// Size of the reusable row-node pool; only this many rows can be bound at once, however many
	/// units pass the filter.
	/// </summary>
	private const int ViewNodeCount = 20;
	/// <summary>
	/// Vertical pitch of one row; row positions, the collider height and the first visible index
	/// are all derived from it.
	/// </summary>
	private const int NodeHeight = 146;

	private Mode m_Mode;
	private Equip m_Equip;

	[SerializeField]
	private UILabel m_Num;
	[SerializeField]
	private UIPanel m_UserListPanel;
	[SerializeField]
	private UIScrollView m_UserListScrollView;
	[SerializeField]
	private BoxCollider m_UserListScrollCollider;
	[SerializeField]
	private UIWidget m_UserListCollider;
	[SerializeField]
	private UISlider m_Slider;
	[SerializeField]
	private OnClickCallAction m_SortButton;
	[SerializeField]
	private UILabel m_InfoValue;

	private List<BadgeUserNode> m_UserBadgeNodeList = new List<BadgeUserNode>();
	private List<AbillityUserNode> m_UserAbillityNodeList = new List<AbillityUserNode>();

	/// <summary>
	/// One entry per pooled slot, shared by both node lists: the row position in
	/// m_LocalUserCardListIndex that the slot shows, or -1 when the slot is free.
	/// </summary>
	private List<int> m_UserNodeIndexList = new List<int>();

	/// <summary>
	/// Indices into dataContainer.UserCardList that passed the filter, in display order; row n on
	/// screen shows UserCardList[m_LocalUserCardListIndex[n]].
	/// </summary>
	private int[] m_LocalUserCardListIndex;

	private System.Action<long> m_UserNodeFrameClick;
	private System.Action<long> m_UserNodeFaceClick;
	private System.Action<long> m_UserNodeFacebackClick;

	/// <summary>
	/// Sprites under this object keyed by name, filled in Awake; the layout and sort-bar code look
	/// up "TotalNum", "SortTypeImage" and "IsFiltering" here.
	/// </summary>
	private Dictionary<string, UISprite> m_Sprites;

	/// <summary>
	/// Loads the prefab from Resources and clones it; passing false to SetParent keeps the prefab's
	/// local position and scale under the new parent.
	/// </summary>
	public static UnitListForEquip GetInstance(Transform parent = null)
	{
		UnitListForEquip prefab = Resources.Load<UnitListForEquip>("Prefabs/MyPage/Other/UnitListForEquip");
		UnitListForEquip instance = Instantiate(prefab, Vector3.zero, Quaternion.identity);
		if (parent != null)
		{
			instance.transform.SetParent(parent, false);
		}
		return instance;
	}

	/// <summary>
	/// Must be called before the list shows anything, since Awake hides the object. It sets the
	/// layout for the mode, rebuilds the filtered and sorted index array, tops up the pool to
	/// ViewNodeCount, frees every slot and then binds the visible rows.
	/// </summary>
	public void Reset(Mode mode, Equip equip, System.Action<long> frame_click = null, System.Action<long> face_click = null, System.Action<long> faceback_click = null, System.Action sort = null)
	{
		gameObject.SetActive(true);

		m_Mode = mode;
		m_Equip = equip;

		switch (m_Mode)
		{
		case Mode.User:
			ObjectLeft();
			m_InfoValue.text = "ユニットの装備一覧です。ユニットの装備スロットを選択して下さい。";
			break;
		case Mode.UserEject:
			ObjectLeft();
			m_InfoValue.text = "取り外すアーティファクトを選択して下さい。";
			break;
		case Mode.UserSelect:
			ObjectCenter();
			m_InfoValue.text = "ユニットの装備スロットを選択して下さい。";
			break;
		}

		m_SortButton.m_Action = sort;

		m_UserListPanel.gameObject.SetActive(true);
		m_UserListScrollCollider.gameObject.SetActive(true);

		List<int> temp = new List<int>();
		for (int i = 0; i < dataContainer.UserCardList.Length; i++)
		{
			temp.Add(i);
		}
		// A card is dropped when its army bit or element bit is not set in the current filter; for
		// example army_type 2 gives flag 4, so the card stays only if bit 4 is set in
		// m_UserCardListArmyFilter.
		temp.RemoveAll(x =>
			{
				// カードの属性でフィルタリング
				MyPageData.FilterArmy frag_army = (MyPageData.FilterArmy)(1 << dataContainer.UserCardList[x].army_type);
				if ((MyPageData.m_UserCardListArmyFilter & frag_army) == 0)
				{
					return true;
				}
				// カードの表示属性でフィルタリング
				MyPageData.FilterElement frag_element = (MyPageData.FilterElement)(1 << dataContainer.UserCardList[x].elementType);
				if ((MyPageData.m_UserCardListElementFilter & frag_element) == 0)
				{
					return true;
				}
				// バッジで装備可能なユニットのみ表示する
				if (m_Equip == Equip.Abillity)
				{
					// For abilities whose ability_type is 1, only units sharing the ability's
					// root_id stay in the list; other ability types apply no extra filter.
					LitJson.CalreTo.AbilityContainer selected_ability_data = dataContainer.GetUserAbility(MyPageData.m_SelectAbillityId);
					if (selected_ability_data.ability_type == 1)
					{
						if (selected_ability_data.root_id != dataContainer.UserCardList[x].root_id)
						{
							return true;
						}
					}
				}

				return false;
			});

		m_LocalUserCardListIndex = temp.ToArray();

		// ソート設定
		MyPageData.m_UserCardListSortType = CheckSortSetting(MyPageData.m_UserCardListSortType);
		CardListSort();
		CardListSetSortBarTitle();

		if (m_Equip == Equip.Artifact)
		{
			// The pool only grows, up to ViewNodeCount; each new node also adds a -1 slot so the
			// two lists stay index-aligned.
			for (int i = m_UserBadgeNodeList.Count; i < ViewNodeCount; i++)
			{
				BadgeUserNode instance = BadgeUserNode.GetInstance(m_UserListPanel.transform);
				m_UserBadgeNodeList.Add(instance);
				m_UserNodeIndexList.Add(-1);
			}
			m_UserBadgeNodeList.ForEach(x =>
				{
					if (x != null)
					{
						x.gameObject.SetActive(false);
					}
				});
			// All slots are marked free after hiding the nodes, so the bind pass below starts from
			// an empty pool.
			for (int i = 0; i < m_UserNodeIndexList.Count; i++)
			{
				m_UserNodeIndexList[i] = -1;
			}
		}
		else if (m_Equip == Equip.Abillity)
		{
			for (int i = m_UserAbillityNodeList.Count; i < ViewNodeCount; i++)
			{
				AbillityUserNode instance = AbillityUserNode.GetInstance(m_UserListPanel.transform);
				m_UserAbillityNodeList.Add(instance);
				m_UserNodeIndexList.Add(-1);
			}
			m_UserAbillityNodeList.ForEach(x =>
				{
					if (x != null)
					{
						x.gameObject.SetActive(false);
					}
				});
			for (int i = 0; i < m_UserNodeIndexList.Count; i++)
			{
				m_UserNodeIndexList[i] = -1;
			}
		}

		m_UserNodeFrameClick = frame_click;
		m_UserNodeFaceClick = face_click;
		m_UserNodeFacebackClick = faceback_click;

		int total_item = m_LocalUserCardListIndex.Length;
		// The collider spans every filtered row so the scroll view can reach the last one; with 10
		// units the height is 1460 and the y position is -730 + 73 = -657.
		m_UserListCollider.height = NodeHeight * total_item;
		float in_height = -m_UserListCollider.height / 2 + 73;
		m_UserListCollider.transform.localPosition = new Vector3(0, in_height, 0);

		m_Num.text = string.Format("{0}/{1}", total_item, dataContainer.UnitMax);

		// Refreshes the slider so it matches the new content size before the rows are bound.
		m_Slider.ForceUpdate();

		// Freeing comes before binding, the same order Update uses, so the bind pass can reuse
		// freed slots.
		ActiveUpdateUserNode();
		ViewUpdateUserNode();
	}

	/// <summary>
	/// Binds up to 7 rows starting at the first visible index. With the panel at y = 876, (876 -
	/// 438) / 146 gives 3, so rows 3 to 9 are bound; SetUserNode skips rows that are already bound
	/// or out of range.
	/// </summary>
	private void ViewUpdateUserNode()
	{
		int first_index = (int)(m_UserListPanel.transform.localPosition.y - 438) / NodeHeight;
		first_index = Math.Max(first_index, 0);
		first_index = Math.Min(first_index, dataContainer.UserCardList.Length - 1);

		for (int i = 0; i < 7; i++)
		{
			int index = first_index + i;
			if (index < m_LocalUserCardListIndex.Length)
			{
				SetUserNode(index, m_UserNodeFrameClick, m_UserNodeFaceClick);
			}
		}
	}

	/// <summary>
	/// Frees slots whose row lies more than 7 rows from the first visible index, or that were
	/// already free, and hides their nodes; slots inside that band keep their binding, so rows near
	/// the view are not rebuilt every frame.
	/// </summary>
	private void ActiveUpdateUserNode()
	{
		if (dataContainer.UserCardList == null)
		{
			return;
		}
		// The cast applies before the division, so small negative offsets truncate to 0 and
		// Math.Max catches the rest.
		int first_index = (int)(m_UserListPanel.transform.localPosition.y - 438) / NodeHeight;
		first_index = Math.Max(first_index, 0);
		first_index = Math.Min(first_index, dataContainer.UserCardList.Length - 1);

		for (int i = 0; i < m_UserNodeIndexList.Count; i++)
		{
			if (m_UserNodeIndexList[i] >= dataContainer.UserCardList.Length ||
			    m_UserNodeIndexList[i] > first_index + 7 || m_UserNodeIndexList[i] < first_index - 7 ||
			    m_UserNodeIndexList[i] == -1
			   )
			{
				// 画面外に出すNodeを切る
				m_UserNodeIndexList[i] = -1;
				if (m_Equip == Equip.Artifact)
				{
					m_UserBadgeNodeList[i].gameObject.SetActive(false);
				}
				else
				{
					m_UserAbillityNodeList[i].gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Returns the first free slot that has a node in the list for the current equip kind, or -1
	/// when every slot is busy.
	/// </summary>
	private int GetUnusedUserNodeIndex()
	{
		for (int i = 0; i < m_UserNodeIndexList.Count; i++)
		{
			if (m_UserNodeIndexList[i] != -1)
			{
				continue;
			}
			if (m_Equip == Equip.Artifact)
			{
				if (i < m_UserBadgeNodeList.Count)
				{
					return i;
				}
			}
			else if (m_Equip == Equip.Abillity)
			{
				if (i < m_UserAbillityNodeList.Count)
				{
					return i;
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// Binds list row index to a free pooled node and places it at y = -146 * index, so row 5 sits
	/// at -730. It returns without effect when the row is out of range, is already shown by another
	/// slot, or no slot is free.
	/// </summary>
	private void SetUserNode(int index, System.Action<long> frame_click = null, System.Action<long> face_click = null, System.Action<long> faceback_click = null)
	{
		if (dataContainer.UserCardList == null)
		{
			return;
		}
		if (index < 0 || index >= m_LocalUserCardListIndex.Length)
		{
			return;
		}
		if (m_UserNodeIndexList.Exists(x => x == index))
		{
			return;
		}
		int set_index = GetUnusedUserNodeIndex();
		if (set_index == -1)
		{
			return;
		}
		// Same pitch as NodeHeight with the sign flipped, because rows run downward from the top
		// of the panel.
		const int height = -146;
		LitJson.CalreTo.UserDetailCardContainer user_card_data = dataContainer.UserCardList[m_LocalUserCardListIndex[index]];
		// The slot is claimed before the node is set up, so a later call for the same row in this
		// pass sees it as already bound.
		m_UserNodeIndexList[set_index] = index;
		if (m_Equip == Equip.Artifact)
		{
			var node = m_UserBadgeNodeList[set_index];
			node.gameObject.SetActive(true);
			node.transform.localPosition = new Vector3(0, height * index, 0);
			// node.Set receives the face callback before the frame callback.
			node.Set(user_card_data, face_click, frame_click);
		}
		else if (m_Equip == Equip.Abillity)
		{
			var node = m_UserAbillityNodeList[set_index];
			node.gameObject.SetActive(true);
			node.transform.localPosition = new Vector3(0, height * index, 0);
			node.Set(user_card_data, face_click, frame_click);
		}
	}

	/// <summary>
	/// Collects the named sprites before hiding the object, so the dictionary is ready when Reset
	/// runs the layout code.
	/// </summary>
	private void Awake()
	{
		m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject, false);
		
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Runs while the object is active; the three modes share the same free-then-bind pass, which
	/// keeps the pooled rows following the scroll position.
	/// </summary>
	private void Update()
	{
		switch (m_Mode)
		{
		case Mode.User:
		case Mode.UserEject:
		case Mode.UserSelect:
			// ノード破棄
			ActiveUpdateUserNode();
			// ノード生成/設定
			ViewUpdateUserNode();
			break;
		}
	}

	/// <summary>
	/// Used for UserSelect. It moves the counter, slider and list panel sideways and recentres the
	/// info label, changing only x so the scroll offset in y is kept.
	/// </summary>
	private void ObjectCenter()
	{
		Vector3 num_pos = m_Sprites["TotalNum"].transform.localPosition;
		num_pos.x = -299;
		m_Sprites["TotalNum"].transform.localPosition = num_pos;
		Vector3 slider_pos = m_Slider.transform.localPosition;
		slider_pos.x = 403;
		m_Slider.transform.localPosition = slider_pos;
		Vector3 scrollview_pos = m_UserListPanel.transform.localPosition;
		scrollview_pos.x = 1;
		m_UserListPanel.transform.localPosition = scrollview_pos;
		m_InfoValue.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Left-hand layout for User and UserEject; the same widgets as ObjectCenter are shifted, each
	/// by 82 to 84 units to the left.
	/// </summary>
	private void ObjectLeft()
	{
		Vector3 num_pos = m_Sprites["TotalNum"].transform.localPosition;
		num_pos.x = -383;
		m_Sprites["TotalNum"].transform.localPosition = num_pos;
		Vector3 slider_pos = m_Slider.transform.localPosition;
		slider_pos.x = 321;
		m_Slider.transform.localPosition = slider_pos;
		Vector3 scrollview_pos = m_UserListPanel.transform.localPosition;
		scrollview_pos.x = -81;
		m_UserListPanel.transform.localPosition = scrollview_pos;
		m_InfoValue.transform.localPosition = new Vector3(-67, -1, 0);
	}

	/// <summary>
	/// Opens the grouping window with the current filter and sort settings. On confirm it stores
	/// the result in MyPageData, saves, rebuilds the list through Reset with the stored callbacks
	/// and sort action, refreshes the sort bar and closes the window.
	/// </summary>
	public void CardListSortAction()
	{
		var param = new UnitGroupingWindow.SortParam();
		param.m_Army = MyPageData.m_UserCardListArmyFilter;
		param.m_Element = MyPageData.m_UserCardListElementFilter;
		param.m_Type = MyPageData.m_UserCardListSortType;
		param.m_Mode = MyPageData.m_UserCardListSortDir;
		Action<UnitGroupingWindow.SortParam> _sort = (x) =>
		{
			MyPageData.m_UserCardListArmyFilter = x.m_Army;
			MyPageData.m_UserCardListElementFilter = x.m_Element;
			MyPageData.m_UserCardListSortType = x.m_Type;
			MyPageData.m_UserCardListSortDir = x.m_Mode;
			dataContainer.save();
			Reset(m_Mode, m_Equip, m_UserNodeFrameClick, m_UserNodeFaceClick, m_UserNodeFacebackClick, m_SortButton.m_Action);
			CardListSetSortBarTitle();
			UnitGroupingWindow.Close();
		};
		UnitGroupingWindow.Open(param, _sort);
	}

	/// <summary>
	/// Picks the sort-name sprite from the sort type and direction, then shows the filtering icon
	/// unless both filters are All. It returns early when the "SortTypeImage" sprite is missing,
	/// and then the filter icon is not updated either.
	/// </summary>
	private void CardListSetSortBarTitle()
	{
		UISprite sort_image;
		if (!m_Sprites.TryGetValue("SortTypeImage", out sort_image))
		{
			return;
		}
		
		// ソートの名称のスプライト設定
		switch (MyPageData.m_UserCardListSortType)
		{
		case 0:
			if (MyPageData.m_UserCardListSortDir == 0)
			{
				sort_image.spriteName = "tx_c_search_rale2";
			}
			else
			{
				sort_image.spriteName = "tx_c_search_rale1";
			}
			break;
		case 1:
			if (MyPageData.m_UserCardListSortDir == 0)
			{
				sort_image.spriteName = "tx_c_search_lv2";
			}
			else
			{
				sort_image.spriteName = "tx_c_search_lv1";
			}
			break;
		case 4:
			if (MyPageData.m_UserCardListSortDir == 0)
			{
				sort_image.spriteName = "tx_c_search_hp2";
			}
			else
			{
				sort_image.spriteName = "tx_c_search_hp1";
			}
			break;
		case 5:
			if (MyPageData.m_UserCardListSortDir == 0)
			{
				sort_image.spriteName = "tx_c_search_atk2";
			}
			else
			{
				sort_image.spriteName = "tx_c_search_atk1";
			}
			break;
		case 6:
			if (MyPageData.m_UserCardListSortDir == 0)
			{
				sort_image.spriteName = "tx_c_search_def2";
			}
			else
			{
				sort_image.spriteName = "tx_c_search_def1";
			}
			break;
		case 7:
			if (MyPageData.m_UserCardListSortDir == 0)
			{
				sort_image.spriteName = "tx_c_search_cri2";
			}
			else
			{
				sort_image.spriteName = "tx_c_search_cri1";
			}
			break;
		// For type 9 the suffixes are the other way round from the other cases: direction 0
		// selects the "1" sprite.
		case 9:
			if (MyPageData.m_UserCardListSortDir == 0)
			{
				sort_image.spriteName = "tx_c_search_sokudo1";
			}
			else
			{
				sort_image.spriteName = "tx_c_search_sokudo2";
			}
			break;
		case 10:
			if (MyPageData.m_UserCardListSortDir == 0)
			{
				sort_image.spriteName = "tx_c_search_kakuseisuu2";
			}
			else
			{
				sort_image.spriteName = "tx_c_search_kakuseisuu1";
			}
			break;
		case 11:
			if (MyPageData.m_UserCardListSortDir == 0)
			{
				sort_image.spriteName = "tx_c_search_sp2";
			}
			else
			{
				sort_image.spriteName = "tx_c_search_sp1";
			}
			break;
		case 24:
			if (MyPageData.m_UserCardListSortDir == 0)
			{
				sort_image.spriteName = "tx_c_search_get2";
			}
			else
			{
				sort_image.spriteName = "tx_c_search_get1";
			}
			break;
		}
		// Resizes the sprite to its source pixel size, because the name images differ in width.
		sort_image.MakePixelPerfect();

		// フィルタ中アイコン表示
		if (MyPageData.m_UserCardListArmyFilter == MyPageData.FilterArmy.All &&
		    MyPageData.m_UserCardListElementFilter == MyPageData.FilterElement.All)
		{
			// 全表示
			m_Sprites["IsFiltering"].gameObject.SetActive(false);
		}
		else
		{
			m_Sprites["IsFiltering"].gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// 整合性のないソート値ならデフォルト値を返す
	/// </summary>
	private int CheckSortSetting(int sort_type)
	{
		switch (sort_type)
		{
		case 0:
		case 1:
		case 4:
		case 5:
		case 6:
		case 7:
		case 9:
		case 10:
		case 11:
		case 24:
			break;
		default:
			sort_type = 24;
			break;
		}
		return sort_type;
	}

	/// <summary>
	/// カードリストのソート実行
	/// </summary>
	private void CardListSort()
	{
		switch (MyPageData.m_UserCardListSortType)
		{
		case 17:
			System.Array.Sort(m_LocalUserCardListIndex, CardIdSort);
			break;
		case 0:
			System.Array.Sort(m_LocalUserCardListIndex, RareSort);
			break;
		case 1:
			System.Array.Sort(m_LocalUserCardListIndex, LevelSort);
			break;
		case 4:
			System.Array.Sort(m_LocalUserCardListIndex, HPSort);
			break;
		case 5:
			System.Array.Sort(m_LocalUserCardListIndex, AtkSort);
			break;
		case 6:
			System.Array.Sort(m_LocalUserCardListIndex, DefSort);
			break;
		case 7:
			System.Array.Sort(m_LocalUserCardListIndex, CriSort);
			break;
		case 10:
			System.Array.Sort(m_LocalUserCardListIndex, EvoSort);
			break;
		case 11:
			System.Array.Sort(m_LocalUserCardListIndex, SpSort);
			break;
		case 9:
			System.Array.Sort(m_LocalUserCardListIndex, AttackSpeedSort);
			break;
		case 24:
			System.Array.Sort(m_LocalUserCardListIndex, GetDateSort);
			break;
		}
	}

	/// <summary>
	/// カードIDでソート
	/// </summary>
	private int CardIdSort(int l, int r)
	{
		int l_val = dataContainer.UserCardList[l].cardno;
		int r_val = dataContainer.UserCardList[r].cardno;
		if (MyPageData.m_UserCardListSortDir == 0)
		{
			return l_val - r_val;
		}
		else
		{
			return r_val - l_val;
		}
	}

	/// <summary>
	/// レアリティでソート
	/// </summary>
	private int RareSort(int l, int r)
	{
		int l_val = dataContainer.UserCardList[l].rarity;
		int r_val = dataContainer.UserCardList[r].rarity;
		if (l_val == r_val)
		{
			// 値が同じなら別ソート
			return CardIdSort(l, r);
		}
		if (MyPageData.m_UserCardListSortDir == 0)
		{
			return l_val - r_val;
		}
		else
		{
			return r_val - l_val;
		}
	}

	/// <summary>
	/// レベルでソート
	/// </summary>
	private int LevelSort(int l, int r)
	{
		int l_val = dataContainer.UserCardList[l].level;
		int r_val = dataContainer.UserCardList[r].level;
		if (l_val == r_val)
		{
			// 値が同じなら別ソート
			return CardIdSort(l, r);
		}
		if (MyPageData.m_UserCardListSortDir == 0)
		{
			return l_val - r_val;
		}
		else
		{
			return r_val - l_val;
		}
	}

	/// <summary>
	/// HPでソート
	/// </summary>
	private int HPSort(int l, int r)
	{
		int l_val = dataContainer.UserCardList[l].last_hp;
		int r_val = dataContainer.UserCardList[r].last_hp;
		if (l_val == r_val)
		{
			// 値が同じなら別ソート
			return CardIdSort(l, r);
		}
		if (MyPageData.m_UserCardListSortDir == 0)
		{
			return l_val - r_val;
		}
		else
		{
			return r_val - l_val;
		}
	}

	/// <summary>
	/// 攻撃でソート
	/// </summary>
	private int AtkSort(int l, int r)
	{
		int l_val = dataContainer.UserCardList[l].last_atk;
		int r_val = dataContainer.UserCardList[r].last_atk;
		if (l_val == r_val)
		{
			// 値が同じなら別ソート
			return CardIdSort(l, r);
		}
		if (MyPageData.m_UserCardListSortDir == 0)
		{
			return l_val - r_val;
		}
		else
		{
			return r_val - l_val;
		}
	}
	
	/// <summary>
	/// 防御でソート
	/// </summary>
	private int DefSort(int l, int r)
	{
		int l_val = dataContainer.UserCardList[l].last_def;
		int r_val = dataContainer.UserCardList[r].last_def;
		if (l_val == r_val)
		{
			// 値が同じなら別ソート
			return CardIdSort(l, r);
		}
		if (MyPageData.m_UserCardListSortDir == 0)
		{
			return l_val - r_val;
		}
		else
		{
			return r_val - l_val;
		}
	}
	
	/// <summary>
	/// クリティカル率でソート
	/// </summary>
	private int CriSort(int l, int r)
	{
		int l_val = dataContainer.UserCardList[l].critical;
		int r_val = dataContainer.UserCardList[r].critical;
		if (l_val == r_val)
		{
			// 値が同じなら別ソート
			return CardIdSort(l, r);
		}
		if (MyPageData.m_UserCardListSortDir == 0)
		{
			return l_val - r_val;
		}
		else
		{
			return r_val - l_val;
		}
	}
	
	/// <summary>
	/// 融合回数でソート
	/// </summary>
	private int EvoSort(int l, int r)
	{
		int l_val = dataContainer.UserCardList[l].awake;
		int r_val = dataContainer.UserCardList[r].awake;
		if (l_val == r_val)
		{
			// 値が同じなら別ソート
			return CardIdSort(l, r);
		}
		if (MyPageData.m_UserCardListSortDir == 0)
		{
			return l_val - r_val;
		}
		else
		{
			return r_val - l_val;
		}
	}

	/// <summary>
	/// スキルパワーでソート
	/// </summary>
	private int SpSort(int l, int r)
	{
		int l_val = dataContainer.UserCardList[l].sp;
		int r_val = dataContainer.UserCardList[r].sp;
		if (l_val == r_val)
		{
			// 値が同じなら別ソート
			return CardIdSort(l, r);
		}
		if (MyPageData.m_UserCardListSortDir == 0)
		{
			return l_val - r_val;
		}
		else
		{
			return r_val - l_val;
		}
	}

	/// <summary>
	/// 攻撃速度でソート
	/// </summary>
	private int AttackSpeedSort(int l, int r)
	{
		// Speeds are scaled by 1000 and truncated before comparing, so 1.2345 and 1.2341 both
		// become 1234 and the tie goes to CardIdSort.
		int l_val = (int)(dataContainer.UserCardList[l].attackSpeed * 1000);
		int r_val = (int)(dataContainer.UserCardList[r].attackSpeed * 1000);
		if (l_val == r_val)
		{
			// 値が同じなら別ソート
			return CardIdSort(l, r);
		}
		if (MyPageData.m_UserCardListSortDir == 0)
		{
			return l_val - r_val;
		}
		else
		{
			return r_val - l_val;
		}
	}

	/// <summary>
	/// 獲得日でソート
	/// </summary>
	private int GetDateSort(int l, int r)
	{
		long l_val = dataContainer.UserCardList[l].get_date;
		long r_val = dataContainer.UserCardList[r].get_date;
		if (l_val == r_val)
		{
			// 値が同じならIDでのソート結果に従う
			return CardIdSort(l, r);
		}
		if (MyPageData.m_UserCardListSortDir == 0)
		{
			return (l_val > r_val) ? 1 : -1;
		}
		else
		{
			return (r_val > l_val) ? 1 : -1;
		}
	}
}
