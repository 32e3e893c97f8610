using System;
using System.Collections.Generic;
using UnityEngine;
using CalreTo.LordeNo;
using LitJson.CalreTo;

/// <summary>
/// アイテム一覧.
/// Lists the player's items (GetUserItemList); an item that can be used opens the selection of the
/// unit it is used on.
/// </summary>
public class OtherMenuItem : MenuBaseSingleton<OtherMenuItem>
{
	[SerializeField] private ItemListNode	m_NodePrefab = null;	// 一行のプレハブ.
	[SerializeField] private UIGrid			m_Grid = null;			// 行を並べるグリッド.
	[SerializeField] private UIScrollView	m_ScrollView = null;
	[SerializeField] private GameObject		m_NoItem = null;		// アイテムなし表示.

	/// <summary>
	/// Set by the menu code to open the list at its top.
	/// </summary>
	public bool IsListPositonReset = false;

	private List<ItemListNode> m_Nodes = new List<ItemListNode>();
	private bool m_IsRespons = false;

	public static OtherMenuItem GetInstance()
	{
		return GetInstance("Prefabs/MyPage/Other/ItemMenu");
	}

	protected override void Awake()
	{
		base.Awake();

		// The prefab only serves as the template of the rows.
		m_NodePrefab.gameObject.SetActive(false);

		// Stays hidden until Begin activates it.
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// The items are fetched before Begin; IsInitializeEnd holds the menu until the reply arrives.
	/// </summary>
	public override void Initialize()
	{
		m_IsRespons = false;

		Action get_user_item_list = null;
		get_user_item_list = () => {
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetUserItemList(
				(GetUserItemListResponse res) => {
					Debug.Log("GetUserItemList Complete.\n");
					dataContainer.UserItemList = res.UserItemList.ToArray();
					dataContainer.Cm.finish();
					WaitIcon.Stop();
					m_IsRespons = true;
				},
				PopupError.GetHandler(get_user_item_list),
				() => {},
				WaitIcon.Progress
			));
		};
		get_user_item_list();
	}

	public override bool IsInitializeEnd()
	{
		return m_IsRespons;
	}

	public override void Begin()
	{
		this.gameObject.SetActive(true);

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Item);
		MenuStatusBar.GetInstance().SetReturnBar(() => { MyPageTransControl.Instance.Back(); });

		// The rows are built again from the list just fetched.
		foreach (var node in m_Nodes) {
			Destroy(node.gameObject);
		}
		m_Nodes.Clear();
		foreach (UserItemContainer item in dataContainer.UserItemList) {
			int item_id = item.item_id;
			ItemListNode node = Instantiate(m_NodePrefab);
			node.transform.SetParent(m_Grid.transform, false);
			node.gameObject.SetActive(true);
			node.Set(item, () => {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyPageTransControl.Instance.Trans("SelectTargetCardMenu", item_id);
			});
			m_Nodes.Add(node);
		}
		m_Grid.Reposition();
		m_NoItem.SetActive(m_Nodes.Count == 0);

		if (IsListPositonReset) {
			IsListPositonReset = false;
			m_ScrollView.ResetPosition();
		}
	}

	public override void End()
	{
		this.gameObject.SetActive(false);
	}

	public override bool Prev()
	{
		if (PopupBase.PopupBaseTotal() > 0) {
			return false;
		}
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		MyPageTransControl.Instance.Back();
		return true;
	}
}
