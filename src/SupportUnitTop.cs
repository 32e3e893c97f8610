/*
 * Drives the support-unit edit screen, where each member of the selected deck can be given support
 * cards. Set builds one SupportBaseUnitNode per deck member by cloning m_BaseCard, wires their
 * slot buttons and the centering callback, then fills the card list. Taps reach PressCall_Click,
 * which changes tabs, moves between members, clears slots or asks the server to fill them. Saves
 * go through UpdateSupportDeck and then SetDeckListChange, which rebuilds m_DeckList from
 * dataContainer and redraws every node. m_Index, m_SelectIdx and m_SetCard hold the current
 * member, slot and chosen card, and most actions reset the last two.
 */
using CalreTo.LordeNo;
using LitJson;
using LitJson.CalreTo;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SupportUnitTop : MenuBaseSingleton<SupportUnitTop>
{
	[SerializeField]
	private OnClickCallAction m_SortButton;

	[SerializeField]
	private ScrollButton m_Scroll;

	[SerializeField]
	private UICenterOnChild m_Center;

	[SerializeField]
	private SupportBaseUnitNode m_BaseCard;

	[SerializeField]
	private SupportUnitList m_SupportList;

	[SerializeField]
	private UIWrapContent m_Wrap;

	/// <summary>
	/// Highlight that is moved under whichever slot button is selected; Set moves it back under
	/// m_Parent before the cloned nodes are destroyed, so it is not destroyed along with them.
	/// </summary>
	[SerializeField]
	private Transform m_IconSelectFrame;

	/// <summary>
	/// Original parent of m_IconSelectFrame, captured once on the first Set.
	/// </summary>
	private Transform m_Parent;

	[SerializeField]
	private GameObject m_Tab;

	[SerializeField]
	private GameObject m_Filter;

	[SerializeField]
	private UISprite m_FilterSprite;

	[SerializeField]
	private OnEventSendMessage[] m_Event;

	private int m_SelectIdx;

	/// <summary>
	/// Runs when Prev is called; by default it steps back one page.
	/// </summary>
	private Action m_ReturnAct = delegate
	{
		MyPageTransControl.Instance.Back();
	};

	private List<GameObject> m_CopyObjectList = new List<GameObject>();

	/// <summary>
	/// Sort field passed to SupportUnitSortWindow; values 4 to 6 pick the hp, atk or def label
	/// sprite in the sort callback.
	/// </summary>
	private int m_SortType = 4;

	private int m_SortOption = 1;

	/// <summary>
	/// A value of -1 means no filter, and m_Filter is hidden in that case.
	/// </summary>
	private int m_FilterType = -1;

	private int m_DeckIdx;

	private List<SupportDeckContainer> m_DeckList = new List<SupportDeckContainer>();

	private List<SupportBaseUnitNode> m_UnitNodeList = new List<SupportBaseUnitNode>();

	/// <summary>
	/// Position of the current member in both m_DeckList and the node children under m_BaseCard's
	/// parent; the code relies on these two orders matching.
	/// </summary>
	private int m_Index;

	/// <summary>
	/// Member that Begin centers on, taken from m_Index at the end of Set's search for the
	/// requested deck position.
	/// </summary>
	private int m_StartIndex;

	/// <summary>
	/// Card list tab id last passed to m_SupportList.SetCardList, reused when the sort callback
	/// refreshes the list.
	/// </summary>
	private int m_ListIndex;

	/// <summary>
	/// Card picked from the list for the selected slot; null when nothing is picked.
	/// </summary>
	private UserDetailCardContainer m_SetCard;

	public int SortType
	{
		get
		{
			return m_SortType;
		}
	}

	public int SortOption
	{
		get
		{
			return m_SortOption;
		}
	}

	public int FilterType
	{
		get
		{
			return m_FilterType;
		}
	}

	public int DeckIdx
	{
		get
		{
			return m_DeckIdx;
		}
	}

	public static SupportUnitTop GetInstance()
	{
		return MenuBaseSingleton<SupportUnitTop>.GetInstance("Prefabs/MyPage/Party/SupportUnitTop");
	}

	protected override void Awake()
	{
		base.Awake();
		base.gameObject.SetActive(value: false);
	}

	/// <summary>
	/// The object stays inactive while Set rebuilds the nodes and the wrap is re-sorted, and is
	/// shown only afterwards, so CenterOn acts on the final layout.
	/// </summary>
	public override void Begin()
	{
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.SupportUnit);
		base.gameObject.SetActive(value: false);
		Set(dataContainer.QuestActiveDeckID, dataContainer.SupportEditIndex);
		m_Wrap.SortBasedOnScrollMovement();
		base.gameObject.SetActive(value: true);
		m_Center.CenterOn(m_BaseCard.transform.parent.GetChild(m_StartIndex));
		string key = "PartySummaryMenu";
		Action helpAct = delegate
		{
			HelpPagePopup instance = HelpPagePopup.Instance.GetComponent<HelpPagePopup>();
			instance.Open(HelpPagePopup.GetHelpPageFile(key), key);
		};
		MenuFrame.SetActiveHelpButton(true, helpAct);
		// The help page opens automatically only if it exists and the key is not in VisitedList.
		// The server is then told the page was seen, and VisitedList is replaced from the
		// response.
		if (HelpPagePopup.isHelpPage(key) && Array.IndexOf(dataContainer.VisitedList, key) == -1)
		{
			helpAct();
			// Declared null first so the delegate can pass itself to PopupError.GetHandler and be
			// run again when the request fails.
			Action set_visited = null;
			set_visited = delegate
			{
				dataContainer.Cm.setTask(dataContainer.Con.SetUserVisited(key, delegate(SetUserVisitedResponse res)
				{
					dataContainer.VisitedList = res.VisitedList.ToArray();
				}, PopupError.GetHandler(set_visited)));
			};
			set_visited();
		}
	}

	public override bool IsInitializeEnd()
	{
		return true;
	}

	public override bool IsBeginEnd()
	{
		return true;
	}

	public override void End()
	{
		base.gameObject.SetActive(value: false);
	}

	public override bool Prev()
	{
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		m_ReturnAct();
		return true;
	}

	/// <summary>
	/// Rebuilds the screen for deck _deck and tries to select the member whose deck_pos equals
	/// _index. If no member matches, m_Index keeps its earlier value.
	/// </summary>
	private void Set(int _deck = 0, int _index = 0)
	{
		m_DeckIdx = _deck;
		m_IconSelectFrame.gameObject.SetActive(value: false);
		if (m_Parent == null)
		{
			m_Parent = m_IconSelectFrame.parent;
		}
		m_IconSelectFrame.parent = m_Parent;
		// Clones from an earlier Set are removed first, so that only m_BaseCard and the clones
		// made below remain as children.
		for (int i = 0; i < m_CopyObjectList.Count; i++)
		{
			m_CopyObjectList[i].transform.parent = null;
			UnityEngine.Object.DestroyImmediate(m_CopyObjectList[i]);
		}
		m_CopyObjectList.Clear();
		m_UnitNodeList.Clear();
		m_SortButton.m_Action = delegate
		{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			Action<int, int, int> OnCallback = delegate(int _filter, int _target, int _sort)
			{
				m_FilterType = _filter;
				m_SortType = _target;
				m_SortOption = _sort;
				string[] array = new string[3]
				{
					"tx_c_search_hp",
					"tx_c_search_atk",
					"tx_c_search_def"
				};
				// Worked example: sort type 5 with option 1 gives "tx_c_search_atk" + 1, and
				// option 0 would give suffix 2.
				string spriteName = array[m_SortType - 4] + (2 - m_SortOption);
				m_FilterSprite.spriteName = spriteName;
				m_FilterSprite.MakePixelPerfect();
				m_Filter.SetActive(m_FilterType != -1);
				m_SupportList.SetCardList(m_ListIndex);
				m_SetCard = null;
				m_IconSelectFrame.gameObject.SetActive(value: false);
				// Only the current member's node is redrawn after sorting or filtering.
				SupportBaseUnitNode component3 = m_BaseCard.transform.parent.GetChild(m_Index).GetComponent<SupportBaseUnitNode>();
				component3.ViewUnit(m_DeckList[m_Index], m_Index);
			};
			SupportUnitSortWindow.Open(0, m_FilterType, m_SortType, m_SortOption, OnCallback);
		};
		m_DeckList.Clear();
		m_DeckList.AddRange(GetSupportDeck(_deck));
		// Empty slots and entries without a user card are dropped, so m_DeckList can hold fewer
		// than the four positions GetSupportDeck returns.
		m_DeckList.RemoveAll((SupportDeckContainer x) => x == null || x.card_param.user_card_id <= 0);
		for (int j = 0; j < m_DeckList.Count; j++)
		{
			if (_index == m_DeckList[j].card_param.deck_pos)
			{
				m_Index = j;
				break;
			}
		}
		m_StartIndex = m_Index;
		m_Scroll.Initialize(m_DeckList.Count);
		m_Scroll.Update(m_Index);
		// Fires when scrolling centers a node. It turns off the status of the member that was
		// current, switches m_Index to the new node's Id, and clears any slot or card selection.
		m_Center.onCenter = delegate(GameObject center_obj)
		{
			if (center_obj != null)
			{
				SupportBaseUnitNode component2 = center_obj.GetComponent<SupportBaseUnitNode>();
				SupportBaseUnitNode component3 = m_BaseCard.transform.parent.GetChild(m_Index).GetComponent<SupportBaseUnitNode>();
				component3.SetStatus(false);
				if (component2 != null)
				{
					m_SelectIdx = 0;
					m_Index = component2.Id;
					m_Scroll.Update(m_Index);
					m_IconSelectFrame.gameObject.SetActive(value: false);
					m_SupportList.ResetSelect();
					m_SetCard = null;
					SetButton();
					SetOkButton(_flag: false);
				}
			}
		};
		// m_BaseCard serves as the first node, and one clone is added for each further member. The
		// parent then has m_DeckList.Count children, which the ViewUnit loop below depends on.
		SetSupportUnit(m_BaseCard.gameObject);
		for (int i = 1; i < m_DeckList.Count; i++)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(m_BaseCard.gameObject);
			gameObject.transform.parent = m_BaseCard.transform.parent;
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localScale = Vector3.one;
			SetSupportUnit(gameObject);
			m_CopyObjectList.Add(gameObject);
		}
		Transform parent = m_BaseCard.transform.parent;
		for (int j = 0; j < parent.childCount; j++)
		{
			SupportBaseUnitNode component = parent.GetChild(j).GetComponent<SupportBaseUnitNode>();
			component.ViewUnit(m_DeckList[j], j);
		}
		// Each rebuild starts on tab 0 ("Fencer", image 1).
		m_ListIndex = 0;
		m_SupportList.SetCardList(0);
		SetTabButton("Fencer", 1);
	}

	/// <summary>
	/// Applies a card picked from the list to the current member, if that member has support slots.
	/// When no slot is highlighted yet, the frame goes onto the node's first slot button and slot 0
	/// is used.
	/// </summary>
	public void SetSupportCard(UserDetailCardContainer _card = null)
	{
		if (!(m_UnitNodeList[m_Index] == null) && m_DeckList[m_Index].card_param.support_num > 0)
		{
			if (!m_IconSelectFrame.gameObject.activeSelf)
			{
				OnClickCallAction[] componentsInChildren = m_BaseCard.transform.parent.GetChild(m_Index).GetComponentsInChildren<OnClickCallAction>(includeInactive: true);
				m_IconSelectFrame.gameObject.SetActive(value: true);
				m_IconSelectFrame.parent = componentsInChildren[0].transform;
				m_IconSelectFrame.localPosition = Vector3.zero;
				m_SelectIdx = 0;
			}
			m_SetCard = _card;
			m_UnitNodeList[m_Index].ChangeSupportStatus(_card, m_SelectIdx);
			SetOkButton(_flag: true);
		}
	}

	/// <summary>
	/// Every tab is reset to its "_off" sprite by child position, e.g. the third child gets
	/// "tx_support_tab_03_off". The child named code then gets the "_on" sprite for imageId.
	/// </summary>
	private void SetTabButton(string code, int imageId)
	{
		for (int i = 0; i < m_Tab.transform.childCount; i++)
		{
			m_Tab.transform.GetChild(i).GetChild(0).GetComponent<UISprite>()
				.spriteName = "tx_support_tab_" + (i + 1).ToString("00") + "_off";
		}
		Transform transform = m_Tab.transform.FindChild(code);
		transform.GetChild(0).GetComponent<UISprite>().spriteName = "tx_support_tab_" + imageId.ToString("00") + "_on";
	}

	/// <summary>
	/// Writes a server-built support list into the member's slot in whichever deck store the
	/// current mode uses, indexed by deck_pos, and updates that member's slot icons. Nothing
	/// happens if no branch applies.
	/// </summary>
	private void SetRelyDeck(List<long> _list)
	{
		if (dataContainer.SupportEditType == 0 || dataContainer.SupportEditType == 2)
		{
			dataContainer.SupportDeckList[m_DeckList[m_Index].card_param.deck_pos].support_card_list = new UserDetailCardContainer[_list.Count];
			for (int i = 0; i < _list.Count; i++)
			{
				UserDetailCardContainer userCardContainer = dataContainer.getUserCardContainer(_list[i]);
				dataContainer.SupportDeckList[m_DeckList[m_Index].card_param.deck_pos].support_card_list[i] = userCardContainer;
				m_UnitNodeList[m_Index].SetSupportIcon(userCardContainer, i);
			}
		}
		else if (dataContainer.IsSparring)
		{
			dataContainer.SparringDeck[m_DeckList[m_Index].card_param.deck_pos].support_card_list = new UserDetailCardContainer[_list.Count];
			for (int j = 0; j < _list.Count; j++)
			{
				UserDetailCardContainer userCardContainer2 = dataContainer.getUserCardContainer(_list[j]);
				dataContainer.SparringDeck[m_DeckList[m_Index].card_param.deck_pos].support_card_list[j] = userCardContainer2;
				m_UnitNodeList[m_Index].SetSupportIcon(userCardContainer2, j);
			}
		}
		else if (dataContainer.IsTower == 0)
		{
			dataContainer.DuelTopSelf.card_param[m_DeckList[m_Index].card_param.deck_pos].support_card_list = new UserDetailCardContainer[_list.Count];
			for (int k = 0; k < _list.Count; k++)
			{
				UserDetailCardContainer userCardContainer3 = dataContainer.getUserCardContainer(_list[k]);
				dataContainer.DuelTopSelf.card_param[m_DeckList[m_Index].card_param.deck_pos].support_card_list[k] = userCardContainer3;
				m_UnitNodeList[m_Index].SetSupportIcon(userCardContainer3, k);
			}
		}
	}

	public void PressCall_Click(string code)
	{
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		switch (code)
		{
		case "Rely":
			// Auto-fill opens only for members that have support slots. Edit type 0 asks the
			// server by deck index, and other types send the list of member ids.
			if (m_DeckList[m_Index].card_param.support_num > 0)
			{
				if (dataContainer.SupportEditType == 0)
				{
					SupportUnitSortWindow.Open(1, delegate(int _t, int _e)
					{
						AutoSupportDeck(_t, _e);
					});
				}
				else
				{
					SupportUnitSortWindow.Open(1, delegate(int _t, int _e)
					{
						AutoSupportDeckIds(_t, _e);
					});
				}
			}
			break;
		case "Release":
			if (m_DeckList[m_Index].card_param.support_num > 0)
			{
				// On Yes all five slot icons are cleared before UpdateSupportDeck saves.
				new PopupMessage.Builder().setText("[000000]サポートユニットを解除しますか？").addButton(PopupButton.typeNo, null).addButton(PopupButton.typeYes, delegate(PopupMessage x)
				{
					for (int i = 0; i < 5; i++)
					{
						m_UnitNodeList[m_Index].SetSupportIcon(null, i);
					}
					m_SupportList.ResetSelect();
					m_SetCard = null;
					m_IconSelectFrame.gameObject.SetActive(value: false);
					m_SelectIdx = 0;
					UpdateSupportDeck();
					x.close();
				}).open();
			}
			break;
		case "OK":
			// Saving needs both a highlighted slot on the node and a selected frame in the card
			// list.
			if (m_IconSelectFrame.gameObject.activeSelf && m_SupportList.GetIconFrame())
			{
				UpdateSupportDeck();
			}
			break;
		// Each class name maps to a card list id, which ChangeTab then maps to a tab image.
		case "Fencer":
			ChangeTab(0, code);
			break;
		case "Sorcerer":
			ChangeTab(4, code);
			break;
		case "Lancer":
			ChangeTab(1, code);
			break;
		case "Berserker":
			ChangeTab(5, code);
			break;
		case "Trooper":
			ChangeTab(3, code);
			break;
		case "Archer":
			ChangeTab(2, code);
			break;
		case "PrevUnit":
			// Wraps around: with four nodes, stepping back from 0 lands on 3, and NextUnit from 3
			// returns to 0.
			m_Index--;
			if (m_Index < 0)
			{
				m_Index = m_BaseCard.transform.parent.childCount - 1;
			}
			m_Center.CenterOn(m_BaseCard.transform.parent.GetChild(m_Index));
			m_Scroll.Update(m_Index);
			break;
		case "NextUnit":
			m_Index++;
			if (m_Index > m_BaseCard.transform.parent.childCount - 1)
			{
				m_Index = 0;
			}
			m_Center.CenterOn(m_BaseCard.transform.parent.GetChild(m_Index));
			m_Scroll.Update(m_Index);
			break;
		}
	}

	/// <summary>
	/// array maps card list id to tab image number, e.g. Sorcerer is id 4 and gets image 2.
	/// Switching tabs also drops the current slot and card selection and greys out OK.
	/// </summary>
	private void ChangeTab(int _id, string _code)
	{
		int[] array = new int[6]
		{
			1,
			3,
			6,
			5,
			2,
			4
		};
		m_SupportList.SetCardList(_id);
		m_ListIndex = _id;
		SetTabButton(_code, array[_id]);
		m_SupportList.ResetSelect();
		m_SetCard = null;
		m_IconSelectFrame.gameObject.SetActive(value: false);
		SetOkButton(_flag: false);
		Transform parent = m_BaseCard.transform.parent;
		SupportBaseUnitNode component = parent.GetChild(m_Index).GetComponent<SupportBaseUnitNode>();
		component.ViewUnit(m_DeckList[m_Index], m_Index);
	}

	/// <summary>
	/// Returns true when _card's card_id already sits in a slot of another member. In that case it
	/// opens a confirmation whose Yes swaps the two. The method returns before the user answers,
	/// and it returns false when no other member holds the card.
	/// </summary>
	public bool CheckSupport(UserDetailCardContainer _card, int _idx, Action _act = null)
	{
		for (int i = 0; i < m_UnitNodeList.Count; i++)
		{
			if (m_Index == i)
			{
				continue;
			}
			UserDetailCardContainer[] supportUnit = m_UnitNodeList[i].GetSupportUnit();
			for (int j = 0; j < supportUnit.Length; j++)
			{
				if (supportUnit[j] != null && supportUnit[j].card_id == _card.card_id)
				{
					new PopupMessage.Builder().setText("選択したユニットは他のユニットに設定中です。\n設定ユニットを入れ替えますか？").addButton(PopupButton.typeNo, null).addButton(PopupButton.typeYes, delegate(PopupMessage x)
					{
						// The other member receives whatever the current member had in slot _idx,
						// and the current member gets _card. i and j stay fixed for this closure
						// because the method returns right after opening the popup.
						m_UnitNodeList[i].SetSupportIcon(m_UnitNodeList[m_Index].GetSupportUnit()[_idx], j);
						m_UnitNodeList[m_Index].SetSupportIcon(_card, _idx, _act);
						x.close();
					})
						.open();
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// True if any deck member has this card_id.
	/// </summary>
	public bool CheckDeckCard(int _card_id)
	{
		for (int i = 0; i < m_DeckList.Count; i++)
		{
			if (_card_id == m_DeckList[i].card_param.card_id)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Asks the server to choose supports for the current member by deck index and position. On
	/// success the result is written with SetRelyDeck, its first slot becomes m_SetCard, and
	/// UpdateSupportDeck saves it.
	/// </summary>
	public void AutoSupportDeck(int _type, int _element)
	{
		Action act = null;
		act = delegate
		{
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetAutoSupportDeck(m_DeckIdx, m_DeckList[m_Index].card_param.deck_pos, m_DeckList[m_Index].card_param.user_card_id, _type, _element, delegate(GetAutoSupportDeckResponse Res)
			{
				WaitIcon.Stop();
				if (Res.Rescode == 0)
				{
					m_SupportList.ResetSelect();
					SetRelyDeck(Res.QuestDeckList);
					m_SetCard = m_UnitNodeList[m_Index].GetSupportUnit()[0];
					UpdateSupportDeck();
				}
				else
				{
					WaitIcon.Stop();
					new PopupMessage.Builder().setText("エラーが発生しました。").addButton(PopupButton.typeClose).open();
				}
			}, PopupError.GetHandler(), delegate
			{
			}, WaitIcon.Progress));
		};
		if (m_DeckList[m_Index].card_param.support_num > 0)
		{
			act();
		}
	}

	public void AutoSupportDeckIds(int _type, int _element)
	{
		Action act = null;
		// Collects the user_card_id of every deck member as strings for the request.
		List<string> deckList = new List<string>();
		for (int i = 0; i < m_DeckList.Count; i++)
		{
			if (m_DeckList[i] != null)
			{
				deckList.Add(m_DeckList[i].card_param.user_card_id.ToString());
			}
		}
		act = delegate
		{
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetAutoSupportDeckFromIds(m_DeckList[m_Index].card_param.user_card_id, _type, _element, deckList.ToArray(), delegate(GetAutoSupportDeckFromIdsResponse Res)
			{
				WaitIcon.Stop();
				if (Res.Rescode == 0)
				{
					m_SupportList.ResetSelect();
					SetRelyDeck(Res.QuestDeckList);
					m_SetCard = m_UnitNodeList[m_Index].GetSupportUnit()[0];
					UpdateSupportDeck();
				}
				else
				{
					WaitIcon.Stop();
					new PopupMessage.Builder().setText("エラーが発生しました。").addButton(PopupButton.typeClose).open();
				}
			}, PopupError.GetHandler(), delegate
			{
			}, WaitIcon.Progress));
		};
		if (m_DeckList[m_Index].card_param.support_num > 0)
		{
			act();
		}
	}

	/// <summary>
	/// Builds the save request for the current mode and passes it to the current node's
	/// SetSupportIcon as its third argument, together with m_SetCard and m_SelectIdx, rather than
	/// running it here.
	/// </summary>
	private void UpdateSupportDeck(Action _endAction = null)
	{
		Action act = null;
		Transform trans = m_BaseCard.transform.parent;
		act = delegate
		{
			WaitIcon.Go(0.8f);
			SupportBaseUnitNode component = trans.GetChild(m_Index).GetComponent<SupportBaseUnitNode>();
			// Edit type 0 uses the normal save and type 2 the Gvg save. Any other type uses the
			// duel save, but only when sparring or when IsTower is 0.
			if (dataContainer.SupportEditType == 0)
			{
				dataContainer.Cm.setTask(dataContainer.Con.UpdateSupportDeck(m_DeckIdx, m_DeckList[m_Index].card_param.deck_pos, component.GetSupportCardId(), delegate(UpdateSupportDeckResponse Res)
				{
					WaitIcon.Stop();
					if (Res.Rescode == 0)
					{
						dataContainer.SupportDeckList = Res.UserDeckList;
						SetDeckListChange();
						if (_endAction != null)
						{
							_endAction();
						}
					}
					else
					{
						SetErrorMessage(Res.Rescode);
					}
				}, PopupError.GetHandler(delegate
				{
					act();
				}), delegate
				{
				}, WaitIcon.Progress));
			}
			else if (dataContainer.SupportEditType == 2)
			{
				dataContainer.Cm.setTask(dataContainer.Con.GvgUpdateSupportDeck(m_DeckIdx, m_DeckList[m_Index].card_param.deck_pos, component.GetSupportCardId(), delegate(GvgUpdateSupportDeckResponse Res)
				{
					WaitIcon.Stop();
					if (Res.Rescode == 0)
					{
						dataContainer.SupportDeckList = Res.UserDeckList;
						SetDeckListChange();
						if (_endAction != null)
						{
							_endAction();
						}
					}
					else
					{
						SetErrorMessage(Res.Rescode);
					}
				}, PopupError.GetHandler(delegate
				{
					act();
				}), delegate
				{
				}, WaitIcon.Progress));
			}
			else if (dataContainer.IsSparring || dataContainer.IsTower == 0)
			{
				dataContainer.Cm.setTask(dataContainer.Con.DuelUpdateSupportDeck(m_DeckList[m_Index].card_param.deck_pos, component.GetSupportCardId(), delegate(DuelUpdateSupportDeckResponse Res)
				{
					WaitIcon.Stop();
					if (Res.Rescode == 0)
					{
						if (dataContainer.IsSparring)
						{
							// The response is rebuilt into four slots keyed by deck_pos; a Find
							// with no match leaves that slot null.
							dataContainer.SparringDeck = new SupportDeckContainer[4];
							for (int j = 0; j < 4; j++)
							{
								dataContainer.SparringDeck[j] = Res.UserDeckList.Find((SupportDeckContainer x) => x.card_param.deck_pos == j);
							}
						}
						else if (dataContainer.IsTower == 0)
						{
							dataContainer.DuelTopSelf.card_param = new SupportDeckContainer[4];
							for (int k = 0; k < 4; k++)
							{
								dataContainer.DuelTopSelf.card_param[k] = Res.UserDeckList.Find((SupportDeckContainer x) => x.card_param.deck_pos == k);
							}
						}
						SetDeckListChange();
						if (_endAction != null)
						{
							_endAction();
						}
					}
					else
					{
						SetErrorMessage(Res.Rescode);
					}
				}, PopupError.GetHandler(delegate
				{
					act();
				}), delegate
				{
				}, WaitIcon.Progress));
			}
		};
		m_UnitNodeList[m_Index].SetSupportIcon(m_SetCard, m_SelectIdx, act);
	}

	/// <summary>
	/// RES_CLAN_IN_BATTLE shows a notice that leaves the page when it is closed. Any other code
	/// shows a generic error.
	/// </summary>
	private void SetErrorMessage(int _res)
	{
		switch (_res)
		{
		default:
			WaitIcon.Stop();
			new PopupMessage.Builder().setText("エラーが発生しました。").addButton(PopupButton.typeOk).open();
			break;
		case ServerConst.RES_CLAN_IN_BATTLE:
			new PopupMessage.Builder().setText("ギルドバトル開催中はサポートの変更が出来ません。").addButton(PopupButton.typeOk, delegate(PopupMessage x)
			{
				MyPageTransControl.Instance.Back();
				x.close();
			})
				.open();
			break;
		}
	}

	/// <summary>
	/// Reloads m_DeckList from dataContainer after a save, using the same filter as Set, then
	/// clears selections and redraws every node. The loop indexes m_DeckList by child position, so
	/// the member count must stay the same as when the nodes were built.
	/// </summary>
	private void SetDeckListChange()
	{
		Transform parent = m_BaseCard.transform.parent;
		m_DeckList.Clear();
		m_DeckList.AddRange(GetSupportDeck(m_DeckIdx));
		m_DeckList.RemoveAll((SupportDeckContainer x) => x == null || x.card_param.user_card_id <= 0);
		m_SupportList.ResetSelect();
		m_SupportList.ChangeSetting();
		m_SetCard = null;
		m_IconSelectFrame.gameObject.SetActive(value: false);
		for (int i = 0; i < parent.childCount; i++)
		{
			SupportBaseUnitNode component = parent.GetChild(i).GetComponent<SupportBaseUnitNode>();
			component.ViewUnit(m_DeckList[i], i);
		}
		SetOkButton(_flag: false);
	}

	/// <summary>
	/// Wires each slot button in the node to select its slot, then registers the node, so
	/// m_UnitNodeList follows the order in which nodes are created.
	/// </summary>
	private void SetSupportUnit(GameObject _obj)
	{
		OnClickCallAction[] componentsInChildren = _obj.GetComponentsInChildren<OnClickCallAction>(includeInactive: true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			GameObject tmp = componentsInChildren[i].gameObject;
			// Copied per iteration so that each button's delegate keeps its own slot index instead
			// of sharing the loop variable.
			int idx = i;
			componentsInChildren[i].m_Action = delegate
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				m_IconSelectFrame.gameObject.SetActive(value: true);
				m_IconSelectFrame.parent = tmp.transform;
				m_IconSelectFrame.localPosition = Vector3.zero;
				m_SelectIdx = idx;
				// The node first shows the card already in that slot. If no list card is picked,
				// or the list has a frame selected, it then shows m_SetCard, which may be null.
				m_UnitNodeList[m_Index].ChangeSupportStatus(m_UnitNodeList[m_Index].GetSupportUnit()[m_SelectIdx], m_SelectIdx);
				SetOkButton(_flag: true);
				if (m_SetCard == null)
				{
					m_SupportList.ResetSelectToOffButton();
					m_UnitNodeList[m_Index].ChangeSupportStatus(m_SetCard, m_SelectIdx);
				}
				if (m_SupportList.GetIconFrame())
				{
					m_UnitNodeList[m_Index].ChangeSupportStatus(m_SetCard, m_SelectIdx);
				}
			};
		}
		m_UnitNodeList.Add(_obj.GetComponent<SupportBaseUnitNode>());
	}

	/// <summary>
	/// Enables or disables the third event sender, m_Event[2], and greys out its sprites when
	/// disabled.
	/// </summary>
	private void SetOkButton(bool _flag)
	{
		m_Event[2].hasActive = _flag;
		UISprite[] componentsInChildren = m_Event[2].GetComponentsInChildren<UISprite>(includeInactive: true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			componentsInChildren[i].color = ((!_flag) ? Color.gray : Color.white);
		}
	}

	/// <summary>
	/// All event senders are enabled only if the current member has at least one support slot.
	/// </summary>
	private void SetButton()
	{
		bool flag = m_DeckList[m_Index].card_param.support_num > 0;
		for (int i = 0; i < m_Event.Length; i++)
		{
			m_Event[i].hasActive = flag;
			UISprite[] componentsInChildren = m_Event[i].GetComponentsInChildren<UISprite>(includeInactive: true);
			for (int j = 0; j < componentsInChildren.Length; j++)
			{
				componentsInChildren[j].color = ((!flag) ? Color.gray : Color.white);
			}
		}
	}

	/// <summary>
	/// Returns the four deck positions 0 to 3 from dataContainer. Edit types 0 and 2 read deck
	/// _deck, sparring reads deck 102, and IsTower 0 reads deck 100. The result is null if none of
	/// these applies.
	/// </summary>
	public static SupportDeckContainer[] GetSupportDeck(int _deck = 0)
	{
		SupportDeckContainer[] result = null;
		if (dataContainer.SupportEditType == 0 || dataContainer.SupportEditType == 2)
		{
			result = new SupportDeckContainer[4]
			{
				dataContainer.GetUserSupportDeckCard(_deck, 0),
				dataContainer.GetUserSupportDeckCard(_deck, 1),
				dataContainer.GetUserSupportDeckCard(_deck, 2),
				dataContainer.GetUserSupportDeckCard(_deck, 3)
			};
		}
		else if (dataContainer.IsSparring)
		{
			result = new SupportDeckContainer[4]
			{
				dataContainer.GetUserSupportDeckCard(102, 0),
				dataContainer.GetUserSupportDeckCard(102, 1),
				dataContainer.GetUserSupportDeckCard(102, 2),
				dataContainer.GetUserSupportDeckCard(102, 3)
			};
		}
		else if (dataContainer.IsTower == 0)
		{
			result = new SupportDeckContainer[4]
			{
				dataContainer.GetUserSupportDeckCard(100, 0),
				dataContainer.GetUserSupportDeckCard(100, 1),
				dataContainer.GetUserSupportDeckCard(100, 2),
				dataContainer.GetUserSupportDeckCard(100, 3)
			};
		}
		return result;
	}
}
