/*
 * Shows a scrolling list of users (friends, favourites, blocked users, or incoming or outgoing
 * friend requests) from dataContainer.UserList, using a pool of at most six recycled row nodes.
 * m_UserListIndex maps each sorted position to an index in dataContainer.UserList, and
 * m_UseNodeIndex maps each pool node to the sorted position it shows, with -1 meaning free. Each
 * frame, Update frees nodes that have scrolled out of the visible window and binds free nodes to
 * visible positions. Sorting only reorders m_UserListIndex, using the persisted MyPageData type
 * and direction. The scroll bar value is remembered for each mode. Awake must run before
 * Initilaize, and Term destroys the pool.
 */
using System;
using CalreTo.LordeNo;
using UnityEngine;

public class UserList : MonoBehaviour
{
	public enum Mode
	{
		Friend,
		Favorite,
		Block,
		Consent,
		Request
	}

	/// <summary>
	/// Largest number of rows bound at one time, which is also the pool size that Reset fills to.
	/// </summary>
	private const int ViewNodeNum = 6;

	/// <summary>
	/// Row pitch in local units. A row at sorted position i sits at y = -146 * i.
	/// </summary>
	private const float NodeHeight = 146f;

	[SerializeField]
	private UserListNode m_Prefab;

	private UIScrollView m_ScrollView;

	[SerializeField]
	private UILabel m_UserCount;

	[SerializeField]
	private UISprite m_SortBar;

	[SerializeField]
	private UIPanel m_Panel;

	[SerializeField]
	private UIWidget m_Plane;

	[SerializeField]
	private UISprite m_ListCountFrame;

	[SerializeField]
	private OnClickCallAction m_LimitOpenButton;

	/// <summary>
	/// Pool slot to sorted position, with -1 when free. Its length equals m_Nodes.Count.
	/// </summary>
	private int[] m_UseNodeIndex;

	/// <summary>
	/// Sorted position to index in dataContainer.UserList. It starts as the identity and is
	/// permuted by ListSort.
	/// </summary>
	private int[] m_UserListIndex;

	private UserList.Mode m_Mode;

	/// <summary>
	/// Scroll bar value for each Mode name. Awake seeds every mode with 0 so that lookups by mode
	/// name find a key.
	/// </summary>
	private System.Collections.Generic.Dictionary<string, float> m_SliderValue;

	/// <summary>
	/// One-shot request: the next Initilaize scrolls to the top and then clears this flag.
	/// </summary>
	public bool ResetListPosition;

	private System.Collections.Generic.List<UserListNode> m_Nodes = new System.Collections.Generic.List<UserListNode>();

	private CardSortWindow popup_sort;

	/// <summary>
	/// Shows the list for a mode, rebuilding its state through Reset. It also hides the limit-open
	/// button that LimitOpenClick may have shown.
	/// </summary>
	public void Initilaize(UserList.Mode mode)
	{
		base.gameObject.SetActive(true);
		this.m_LimitOpenButton.gameObject.SetActive(false);
		this.Reset(mode);
		if (this.ResetListPosition)
		{
			this.ResetListPosition = false;
			this.m_ScrollView.ResetPosition();
		}
	}

	private int GetFreeNodeIndex()
	{
		for (int i = 0; i < this.m_UseNodeIndex.Length; i++)
		{
			if (this.m_UseNodeIndex[i] == -1)
			{
				return i;
			}
		}
		return -1;
	}

	private int GetViewTopNodeIndex()
	{
		if (dataContainer.UserList == null || dataContainer.UserList.Length == 0)
		{
			return -1;
		}
		// Works out the first visible row from the panel's scroll offset, one row above it. For
		// example, y = 500 gives (500 - 146) / 146 = 2.42, which becomes 2. The result is then
		// clamped to 0 through Length - 1.
		int num = (int)((this.m_Panel.transform.localPosition.y - NodeHeight) / NodeHeight);
		if (num < 0)
		{
			num = 0;
		}
		else if (num >= dataContainer.UserList.Length)
		{
			num = dataContainer.UserList.Length - 1;
		}
		return num;
	}

	private bool IsViewDataIndex(int data_index)
	{
		for (int i = 0; i < this.m_UseNodeIndex.Length; i++)
		{
			if (this.m_UseNodeIndex[i] == data_index)
			{
				return true;
			}
		}
		return false;
	}

	private void UpdateNodeActive()
	{
		int viewTopNodeIndex = this.GetViewTopNodeIndex();
		if (viewTopNodeIndex == -1)
		{
			return;
		}
		int num = dataContainer.UserList.Length;
		// The visible window covers sorted positions top through top + min(6, count) - 1. For
		// example, top 2 with 10 users gives positions 2 to 7.
		int i = (ViewNodeNum < num) ? ViewNodeNum : num;
		for (int j = 0; j < this.m_UseNodeIndex.Length; j++)
		{
			if (this.m_UseNodeIndex[j] != -1)
			{
				if (this.m_UseNodeIndex[j] < viewTopNodeIndex || this.m_UseNodeIndex[j] > viewTopNodeIndex + i - 1)
				{
					// Pool nodes outside the window are freed and hidden so SetNode can reuse
					// them.
					this.m_UseNodeIndex[j] = -1;
					this.m_Nodes[j].gameObject.SetActive(false);
				}
			}
		}
		// Always asks for six positions. SetNode skips any that are past the end, already shown,
		// or have no free node.
		for (int j = 0; j < ViewNodeNum; j++)
		{
			int index = viewTopNodeIndex + j;
			this.SetNode(index);
		}
	}

	private void SetNode(int index)
	{
		if (index >= this.m_UserListIndex.Length)
		{
			return;
		}
		bool flag = this.IsViewDataIndex(index);
		if (flag)
		{
			return;
		}
		int freeNodeIndex = this.GetFreeNodeIndex();
		if (freeNodeIndex == -1)
		{
			return;
		}
		// The node is placed by sorted position, not data index. For example, position 3 sits at y
		// = -438.
		this.m_UseNodeIndex[freeNodeIndex] = index;
		this.m_Nodes[freeNodeIndex].gameObject.SetActive(true);
		this.m_Nodes[freeNodeIndex].transform.localPosition = new Vector3(0f, -(NodeHeight * index), 0f);
		UserListNode.Mode mode_ = UserListNode.Mode.Friend;
		// Reads the user through the sort permutation, so row order follows the current sort.
		LitJson.CalreTo.UserListContainer user_data = dataContainer.UserList[this.m_UserListIndex[index]];
		System.Action reload_act = null;
		switch (this.m_Mode)
		{
		case UserList.Mode.Friend:
			mode_ = UserListNode.Mode.Friend;
			// Retry and refresh action: it fetches this mode's list again, replaces
			// dataContainer.UserList and calls Reset in the same mode.
			// PopupError.GetHandler(reload_act) is evaluated only when the action runs, and by
			// then reload_act holds this same action, so the error handler can retry it.
			reload_act = delegate
			{
				WaitIcon.Go(0.8f);
				dataContainer.Cm.setTask(dataContainer.Con.GetFriendList(delegate(GetFriendListResponse getFriendListRes)
				{
					Debug.Log("GetFriendList Complete.\n");
					dataContainer.UserList = getFriendListRes.UserList.ToArray();
					this.Reset(UserList.Mode.Friend);
					dataContainer.Cm.finish();
					WaitIcon.Stop();
				}, PopupError.GetHandler(reload_act), new System.Action(delegate()
				{
				}), new System.Action<float>(WaitIcon.Progress)));
			};
			break;
		case UserList.Mode.Favorite:
			mode_ = UserListNode.Mode.Favorite;
			reload_act = delegate
			{
				WaitIcon.Go(0.8f);
				dataContainer.Cm.setTask(dataContainer.Con.GetFavoriteUserList(delegate(GetFavoriteUserListResponse GetFavoriteUserListRes)
				{
					Debug.Log("GetFavoriteUserList Complete.\n");
					dataContainer.UserList = GetFavoriteUserListRes.UserList.ToArray();
					dataContainer.FriendListCapacity = 100;
					this.Reset(UserList.Mode.Favorite);
					dataContainer.Cm.finish();
					WaitIcon.Stop();
				}, PopupError.GetHandler(reload_act), new System.Action(delegate()
				{
				}), new System.Action<float>(WaitIcon.Progress)));
			};
			break;
		case UserList.Mode.Block:
			mode_ = UserListNode.Mode.Block;
			reload_act = delegate
			{
				WaitIcon.Go(0.8f);
				dataContainer.Cm.setTask(dataContainer.Con.GetBlacklistUserList(delegate(GetBlacklistUserListResponse GetBlacklistUserListRes)
				{
					Debug.Log("GetBlacklistUserList Complete.\n");
					dataContainer.UserList = GetBlacklistUserListRes.UserList.ToArray();
					dataContainer.FriendListCapacity = 100;
					this.Reset(UserList.Mode.Block);
					dataContainer.Cm.finish();
					WaitIcon.Stop();
				}, PopupError.GetHandler(reload_act), new System.Action(delegate()
				{
				}), new System.Action<float>(WaitIcon.Progress)));
			};
			break;
		case UserList.Mode.Consent:
			// Consent and Request map to the node modes FromRequest and ToRequest. The Favorite
			// and Block fetches set a capacity of 100, these two set 30, and the Friend fetch sets
			// none.
			mode_ = UserListNode.Mode.FromRequest;
			reload_act = delegate
			{
				WaitIcon.Go(0.8f);
				dataContainer.Cm.setTask(dataContainer.Con.GetFriendRequest(delegate(GetFriendRequestResponse getFriendRequestRes)
				{
					Debug.Log("GetFriendRequest Complete.\n");
					dataContainer.UserList = getFriendRequestRes.UserList.ToArray();
					dataContainer.FriendListCapacity = 30;
					this.Reset(UserList.Mode.Consent);
					dataContainer.Cm.finish();
					WaitIcon.Stop();
				}, PopupError.GetHandler(reload_act), new System.Action(delegate()
				{
				}), new System.Action<float>(WaitIcon.Progress)));
			};
			break;
		case UserList.Mode.Request:
			mode_ = UserListNode.Mode.ToRequest;
			reload_act = delegate
			{
				WaitIcon.Go(0.8f);
				dataContainer.Cm.setTask(dataContainer.Con.GetFriendTargetRequest(delegate(GetFriendTargetRequestResponse getFriendTargetRequestRes)
				{
					Debug.Log("GetFriendTargetRequest Complete.\n");
					dataContainer.UserList = getFriendTargetRequestRes.UserList.ToArray();
					dataContainer.FriendListCapacity = 30;
					this.Reset(UserList.Mode.Request);
					dataContainer.Cm.finish();
					WaitIcon.Stop();
				}, PopupError.GetHandler(reload_act), new System.Action(delegate()
				{
				}), new System.Action<float>(WaitIcon.Progress)));
			};
			break;
		}
		// user_id is copied into a local so that each tap closure keeps this row's id even after
		// the node is rebound.
		long user_id = user_data.user_id;
		System.Action td_act = delegate()
		{
		};
		// Tapping your own row opens your profile, and any other row opens that user's profile by
		// id.
		if (user_id == dataContainer.UserBase.user_id)
		{
			td_act = delegate()
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyPageTransControl.Instance.Trans("MyProfileMenu", null);
			};
		}
		else
		{
			td_act = delegate()
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyPageTransControl.Instance.Trans("OtherProfileMenuID", user_id);
			};
		}
		this.m_Nodes[freeNodeIndex].Set(user_data, mode_, reload_act, td_act);
	}

	/// <summary>
	/// Rebuilds the list for a mode: it sets the count label, tops the pool up to six nodes, frees
	/// every slot, resets and sorts the permutation, and sizes the scroll plane. It must run
	/// whenever dataContainer.UserList changes, because the index arrays are sized from it.
	/// </summary>
	private void Reset(UserList.Mode mode)
	{
		this.m_Mode = mode;
		switch (mode)
		{
		case UserList.Mode.Friend:
		{
			this.m_ListCountFrame.gameObject.SetActive(true);
			UILabel userCount = this.m_UserCount;
			string text = dataContainer.UserList.Length.ToString();
			// The label reads "count/max". Friend mode uses the user's friend limit, Favorite and
			// Block use 100, and Consent and Request use 30.
			userCount.text = text + "/" + dataContainer.UserBase.friend_count_max.ToString();
			break;
		}
		case UserList.Mode.Favorite:
		{
			this.m_ListCountFrame.gameObject.SetActive(true);
			UILabel userCount2 = this.m_UserCount;
			string text = dataContainer.UserList.Length.ToString();
			userCount2.text = text + "/" + 100.ToString();
			break;
		}
		case UserList.Mode.Block:
		{
			this.m_ListCountFrame.gameObject.SetActive(true);
			UILabel userCount3 = this.m_UserCount;
			string text = dataContainer.UserList.Length.ToString();
			userCount3.text = text + "/" + 100.ToString();
			break;
		}
		case UserList.Mode.Consent:
		{
			this.m_ListCountFrame.gameObject.SetActive(true);
			UILabel userCount4 = this.m_UserCount;
			string text = dataContainer.UserList.Length.ToString();
			userCount4.text = text + "/" + 30.ToString();
			break;
		}
		case UserList.Mode.Request:
		{
			this.m_ListCountFrame.gameObject.SetActive(true);
			UILabel userCount5 = this.m_UserCount;
			string text = dataContainer.UserList.Length.ToString();
			userCount5.text = text + "/" + 30.ToString();
			break;
		}
		default:
			this.m_ListCountFrame.gameObject.SetActive(false);
			break;
		}
		// Creates only the missing nodes, so repeated Resets keep the pool at six. After Term it
		// starts again from empty.
		for (int i = this.m_Nodes.Count; i < ViewNodeNum; i++)
		{
            UserListNode node = UnityEngine.Object.Instantiate<UserListNode>(this.m_Prefab);
			node.transform.parent = this.m_Panel.transform;
			node.transform.localScale = Vector3.one;
			this.m_Nodes.Add(node);
		}
		this.m_UseNodeIndex = new int[this.m_Nodes.Count];
		for (int i = 0; i < this.m_UseNodeIndex.Length; i++)
		{
			this.m_Nodes[i].gameObject.SetActive(false);
			this.m_UseNodeIndex[i] = -1;
		}
		this.m_UserListIndex = new int[dataContainer.UserList.Length];
		for (int i = 0; i < this.m_UserListIndex.Length; i++)
		{
			this.m_UserListIndex[i] = i;
		}
		this.ListSort();
		this.SetSortBarTitle();
		// The plane is one row high per user. Its centre is moved down so the top edge sits half a
		// row above the first row. For example, 4 users give a height of 584 and y = -292 + 73 =
		// -219, so the plane spans +73 to -511 around row centres 0 to -438.
		this.m_Plane.height = dataContainer.UserList.Length * 146;
        float y_position = -this.m_Plane.height / 2 + 73f;
		this.m_Plane.transform.localPosition = new Vector3(0f, y_position, 0f);
		string ky = mode.ToString();
		if (this.m_SliderValue.ContainsKey(ky))
		{
			// Restores where this mode was last scrolled to, as saved by SaveSliderValue.
			this.m_ScrollView.verticalScrollBar.value = this.m_SliderValue[ky];
		}
		this.m_ScrollView.RestrictWithinBounds(true);
		this.m_ScrollView.UpdatePosition();
		// With three users or fewer, the list is snapped back to its start.
		if (dataContainer.UserList.Length <= 3)
		{
			this.m_ScrollView.ResetPosition();
		}
	}

	/// <summary>
	/// Destroys every pooled node and drops the index arrays. A later Initilaize rebuilds them
	/// through Reset.
	/// </summary>
	public void Term()
	{
		for (int i = 0; i < this.m_Nodes.Count; i++)
		{
			UnityEngine.Object.Destroy(this.m_Nodes[i].gameObject);
		}
		this.m_Nodes.Clear();
		this.m_UseNodeIndex = null;
		this.m_UserListIndex = null;
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Attaches a scroll bar loaded from a prefab at a fixed local position, then hides the list
	/// until Initilaize shows it. Without the prefab, the scroll view keeps whatever scroll bar it
	/// already had.
	/// </summary>
	private void Awake()
	{
		this.m_ScrollView = base.GetComponentInChildren<UIScrollView>();
		UISlider uISlider = Resources.Load<UISlider>("Prefabs/MyPage/Common/MyPageSlider");
		if (uISlider != null)
		{
			UISlider uISlider2 = UnityEngine.Object.Instantiate<UISlider>(uISlider);
			if (uISlider2 != null)
			{
				uISlider2.transform.parent = base.gameObject.transform;
				uISlider2.transform.localScale = Vector3.one;
				uISlider2.transform.localPosition = new Vector3(452f, 26f, 0f);
				this.m_ScrollView.verticalScrollBar = uISlider2;
			}
		}
		this.m_SliderValue = new System.Collections.Generic.Dictionary<string, float>();
		string[] names = System.Enum.GetNames(typeof(UserList.Mode));
		for (int i = 0; i < names.Length; i++)
		{
			this.m_SliderValue.Add(names[i], 0f);
		}
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Rebinding rows comes before saving the scroll value. Because Update runs only while the list
	/// is active, it never sees the null arrays Term leaves.
	/// </summary>
	private void Update()
	{
		this.UpdateNodeActive();
		this.SaveSliderValue();
	}

	private void SaveSliderValue()
	{
		if (this.m_ScrollView == null)
		{
			return;
		}
		if (this.m_ScrollView.verticalScrollBar == null)
		{
			return;
		}
		string ky = this.m_Mode.ToString();
		if (!this.m_SliderValue.ContainsKey(ky))
		{
			return;
		}
		// The value is saved every frame for the current mode, so switching modes and back
		// restores the position.
		this.m_SliderValue[ky] = this.m_ScrollView.verticalScrollBar.value;
	}

	public void SortAction()
	{
		// The 11 actions line up by index with the 11 labels below. Each one stores a sort type
		// and a direction, 0 or 1, and re-sorts.
		System.Action[] selActions = new System.Action[]
		{
			delegate
			{
				this.ListReload(16, 1);
			},
			delegate
			{
				this.ListReload(3, 0);
			},
			delegate
			{
				this.ListReload(2, 0);
			},
			delegate
			{
				this.ListReload(15, 1);
			},
			delegate
			{
				this.ListReload(4, 1);
			},
			delegate
			{
				this.ListReload(5, 1);
			},
			delegate
			{
				this.ListReload(6, 1);
			},
			delegate
			{
				this.ListReload(15, 0);
			},
			delegate
			{
				this.ListReload(4, 0);
			},
			delegate
			{
				this.ListReload(5, 0);
			},
			delegate
			{
				this.ListReload(6, 0);
			}
		};
		string[] label = new string[]
		{
			"最終ログイン順",
			"クラス順",
			"属性順",
			"ランクの高い順",
			"HPの高い順",
			"ATKの高い順",
			"DEFの高い順",
			"ランクの低い順",
			"HPの低い順",
			"ATKの低い順",
			"DEFの低い順"
		};
		// The current type and direction are passed in, which lets the window mark the active
		// choice.
		this.popup_sort = CardSortWindow.Open(MyPageData.m_UserListSortType, MyPageData.m_UserListSortDir, selActions, label);
	}

	private void ListReload(int sort_type, int sort_mode)
	{
		MyPageData.m_UserListSortType = sort_type;
		MyPageData.m_UserListSortDir = sort_mode;
		// Saves the choice so it carries over to later sessions, then re-sorts in place.
		dataContainer.save();
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		this.ListSort();
		// Every slot is freed so that the next Update rebinds the visible rows in the new order.
		for (int i = 0; i < this.m_UseNodeIndex.Length; i++)
		{
			this.m_UseNodeIndex[i] = -1;
			this.m_Nodes[i].gameObject.SetActive(false);
		}
		this.SetSortBarTitle();
		CardSortWindow.Close();
	}

	private void SetSortBarTitle()
	{
		// Direction 0 picks the "2" sprite and direction 1 the "1" sprite for rank, HP, ATK and
		// DEF. Types 2, 3 and 16 ignore the direction. Any other type keeps the previous sprite,
		// which is then resized.
		switch (MyPageData.m_UserListSortType)
		{
		case 15:
			if (MyPageData.m_UserListSortDir == 0)
			{
				this.m_SortBar.spriteName = "tx_c_search_rank2";
			}
			else
			{
				this.m_SortBar.spriteName = "tx_c_search_rank1";
			}
			break;
		case 16:
			this.m_SortBar.spriteName = "tx_c_search3_login";
			break;
		default:
			if (MyPageData.m_UserListSortType != 5)
			{
				if (MyPageData.m_UserListSortType != 6)
				{
					switch (MyPageData.m_UserListSortType)
					{
					case 2:
						this.m_SortBar.spriteName = "tx_c_search_zokusei";
						break;
					case 3:
						this.m_SortBar.spriteName = "tx_c_search_heisyu";
						break;
					case 4:
						if (MyPageData.m_UserListSortDir == 0)
						{
							this.m_SortBar.spriteName = "tx_c_search_hp2";
						}
						else
						{
							this.m_SortBar.spriteName = "tx_c_search_hp1";
						}
						break;
					}
				}
				else if (MyPageData.m_UserListSortDir == 0)
				{
					this.m_SortBar.spriteName = "tx_c_search_def2";
				}
				else
				{
					this.m_SortBar.spriteName = "tx_c_search_def1";
				}
			}
			else if (MyPageData.m_UserListSortDir == 0)
			{
				this.m_SortBar.spriteName = "tx_c_search_atk2";
			}
			else
			{
				this.m_SortBar.spriteName = "tx_c_search_atk1";
			}
			break;
		}
		this.m_SortBar.MakePixelPerfect();
	}

	private void ListSort()
	{
		// Type 15 sorts by rank, 16 by login time, 2 by element, 3 by army, 4 by HP, 5 by ATK and
		// 6 by DEF. Any other value leaves the order unchanged.
		switch (MyPageData.m_UserListSortType)
		{
		case 15:
			System.Array.Sort<int>(this.m_UserListIndex, new System.Comparison<int>(this.RankSort));
			break;
		case 16:
			System.Array.Sort<int>(this.m_UserListIndex, new System.Comparison<int>(this.LoginDateSort));
			break;
		default:
			if (MyPageData.m_UserListSortType != 5)
			{
				if (MyPageData.m_UserListSortType != 6)
				{
					switch (MyPageData.m_UserListSortType)
					{
					case 2:
						System.Array.Sort<int>(this.m_UserListIndex, new System.Comparison<int>(this.ElementSort));
						break;
					case 3:
						System.Array.Sort<int>(this.m_UserListIndex, new System.Comparison<int>(this.ArmySort));
						break;
					case 4:
						System.Array.Sort<int>(this.m_UserListIndex, new System.Comparison<int>(this.HPSort));
						break;
					}
				}
				else
				{
					System.Array.Sort<int>(this.m_UserListIndex, new System.Comparison<int>(this.DefSort));
				}
			}
			else
			{
				System.Array.Sort<int>(this.m_UserListIndex, new System.Comparison<int>(this.AtkSort));
			}
			break;
		}
	}

	/// <summary>
	/// Last tie-breaker. Returns -1 when l's id comes first in the chosen direction (ascending for
	/// 0, descending otherwise), and 1 in every other case.
	/// </summary>
	private int UserIdSort(int l, int r)
	{
		if (MyPageData.m_UserListSortDir == 0)
		{
			if (dataContainer.UserList[l].user_id < dataContainer.UserList[r].user_id)
			{
				return -1;
			}
		}
		else if (dataContainer.UserList[r].user_id < dataContainer.UserList[l].user_id)
		{
			return -1;
		}
		return 1;
	}

	/// <summary>
	/// Direction 0 sorts ascending. For example, ranks 10 and 7 give 3, so r comes first. Equal
	/// ranks fall through to the user id.
	/// </summary>
	private int RankSort(int l, int r)
	{
		if (dataContainer.UserList[l].rank == dataContainer.UserList[r].rank)
		{
			return this.UserIdSort(l, r);
		}
		if (MyPageData.m_UserListSortDir == 0)
		{
			return dataContainer.UserList[l].rank - dataContainer.UserList[r].rank;
		}
		return dataContainer.UserList[r].rank - dataContainer.UserList[l].rank;
	}

	/// <summary>
	/// The comparers below all share one pattern: compare one field, use the sort direction as in
	/// RankSort, and break ties by rank, then by user id.
	/// </summary>
	private int ElementSort(int l, int r)
	{
		if (dataContainer.UserList[l].elementType == dataContainer.UserList[r].elementType)
		{
			return this.RankSort(l, r);
		}
		if (MyPageData.m_UserListSortDir == 0)
		{
			return dataContainer.UserList[l].elementType - dataContainer.UserList[r].elementType;
		}
		return dataContainer.UserList[r].elementType - dataContainer.UserList[l].elementType;
	}

	private int ArmySort(int l, int r)
	{
		if (dataContainer.UserList[l].army_type == dataContainer.UserList[r].army_type)
		{
			return this.RankSort(l, r);
		}
		if (MyPageData.m_UserListSortDir == 0)
		{
			return dataContainer.UserList[l].army_type - dataContainer.UserList[r].army_type;
		}
		return dataContainer.UserList[r].army_type - dataContainer.UserList[l].army_type;
	}

	private int HPSort(int l, int r)
	{
		if (dataContainer.UserList[l].card_hp == dataContainer.UserList[r].card_hp)
		{
			return this.RankSort(l, r);
		}
		if (MyPageData.m_UserListSortDir == 0)
		{
			return dataContainer.UserList[l].card_hp - dataContainer.UserList[r].card_hp;
		}
		return dataContainer.UserList[r].card_hp - dataContainer.UserList[l].card_hp;
	}

	private int AtkSort(int l, int r)
	{
		if (dataContainer.UserList[l].card_atk == dataContainer.UserList[r].card_atk)
		{
			return this.RankSort(l, r);
		}
		if (MyPageData.m_UserListSortDir == 0)
		{
			return dataContainer.UserList[l].card_atk - dataContainer.UserList[r].card_atk;
		}
		return dataContainer.UserList[r].card_atk - dataContainer.UserList[l].card_atk;
	}

	private int DefSort(int l, int r)
	{
		if (dataContainer.UserList[l].card_def == dataContainer.UserList[r].card_def)
		{
			return this.RankSort(l, r);
		}
		if (MyPageData.m_UserListSortDir == 0)
		{
			return dataContainer.UserList[l].card_def - dataContainer.UserList[r].card_def;
		}
		return dataContainer.UserList[r].card_def - dataContainer.UserList[l].card_def;
	}

	private int LoginDateSort(int l, int r)
	{
		if (dataContainer.UserList[l].time_ago == dataContainer.UserList[r].time_ago)
		{
			return this.RankSort(l, r);
		}
		if (MyPageData.m_UserListSortDir == 0)
		{
			// Math.Sign turns the difference into -1, 0 or 1 for the sort.
			return Math.Sign(dataContainer.UserList[l].time_ago - dataContainer.UserList[r].time_ago);
		}
		return Math.Sign(dataContainer.UserList[r].time_ago - dataContainer.UserList[l].time_ago);
	}

	/// <summary>
	/// True once SortAction has opened a sort window.
	/// </summary>
	public bool PopupCheck()
	{
		bool result = false;
		if (this.popup_sort != null)
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Shows the limit-open button with the given tap action. The next Initilaize hides it again.
	/// </summary>
	public void LimitOpenClick(System.Action act)
	{
		this.m_LimitOpenButton.gameObject.SetActive(true);
		this.m_LimitOpenButton.m_Action = act;
	}

	public void UpdateUserCount()
	{
		// Always uses the friend limit as the denominator, as Reset does for Friend mode.
		this.m_UserCount.text = dataContainer.UserList.Length.ToString() + "/" + dataContainer.UserBase.friend_count_max.ToString();
	}
}
