/*
 * Lists another guild's members read-only through the menu lifecycle: Initialize starts
 * GetOtherClanMember for GuildID, IsInitializeEnd holds until the member array arrives, Begin
 * builds one GuildMemberNode per member in a column, and End destroys them. The view mode and
 * m_ReturnAct survive between visits; when m_ReturnAct is set, it replaces the default back
 * transition on the status bar and in Prev.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CalreTo.LordeNo;
using LitJson.CalreTo;

/// <summary>
/// 他ギルドのメンバー一覧(閲覧のみ)。GuildID のギルドのメンバーを GetOtherClanMember で取得し、
/// GuildMemberNode に操作なしで並べる。
/// </summary>
public class OtherGuildMemberMenu : MenuBaseSingleton<OtherGuildMemberMenu>
{
	/// <summary>
	/// Vertical step between nodes; for example, the third member (i = 2) sits at y = -360.
	/// </summary>
	private const float NodeHeight = 180;

	[SerializeField]
	private Transform m_Pivot;
	[SerializeField]
	private UIScrollView m_ScrollView;
	[SerializeField]
	private OnClickCallAction m_ChangeView;

	private List<GuildMemberNode> m_Nodes = new List<GuildMemberNode>();
	private ClanMemberContainer[] m_MemberList;
	/// <summary>
	/// Toggled between 0 and 1 and never reset in End, so the next Begin builds nodes in the last
	/// chosen view.
	/// </summary>
	private int NodeViewMode = 0;

	/// <summary>
	/// 表示するギルドのID
	/// </summary>
	public long GuildID;

	public Action m_ReturnAct;

	public static OtherGuildMemberMenu GetInstance()
	{
		return MenuBaseSingleton<OtherGuildMemberMenu>.GetInstance("Prefabs/MyPage/Guild/OtherGuildMemberMenu");
	}

	protected override void Awake()
	{
		base.Awake();
		m_ChangeView.m_Action = delegate() {
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			NodeViewMode = (NodeViewMode == 0) ? 1 : 0;
			m_Nodes.ForEach(x => x.ChangeView(NodeViewMode));
		};
		gameObject.SetActive(false);
	}

	/**
	 * 他ギルドのメンバーリスト取り出し
	 */
	private void GetOtherClanMember()
	{
		// Cleared first so IsInitializeEnd waits for this request even when the instance is
		// reused.
		m_MemberList = null;
		Action get_other_clan_member = null;
		get_other_clan_member = () => {
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetOtherClanMember(GuildID, (GetOtherClanMemberResponse res) => {
				Debug.Log("GetOtherClanMember Complete.\n");
				dataContainer.Cm.finish();
				WaitIcon.Stop();
				// A null list becomes an empty array, so initialization still ends and Begin draws
				// nothing.
				m_MemberList = (res.MemberList != null) ? res.MemberList.ToArray() : new ClanMemberContainer[0];
			}, PopupError.GetHandler(get_other_clan_member), () => {}, WaitIcon.Progress));
		};
		get_other_clan_member();
	}

	public override void Initialize()
	{
		GetOtherClanMember();
	}

	public override bool IsInitializeEnd()
	{
		if (m_MemberList == null) return false;
		return base.IsInitializeEnd();
	}

	public override void Begin()
	{
		gameObject.SetActive(true);
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Member);
		BackGroundManager.SetBG(1);
		if (m_ReturnAct == null) {
			MenuStatusBar.GetInstance().SetReturnBar(() => {
				MyPageTransControl.Instance.Back();
			});
		} else {
			MenuStatusBar.GetInstance().SetReturnBar(m_ReturnAct);
		}

		GuildMemberNode prefab = Resources.Load<GuildMemberNode>(GuildMemberNode.PrefabPath);
		for (int i = 0; i < m_MemberList.Length; i++) {
			ClanMemberContainer member = m_MemberList[i];
			// Copied to a local so each node's click closure keeps its own member's id.
			long user_id = member.user_id;
			GuildMemberNode node = Instantiate(prefab, Vector3.zero, Quaternion.identity);
			node.transform.SetParent(m_Pivot, false);
			// 職位0として渡すので、任命・除外などの操作は出ない
			node.Set(0, member,
				() => {
					CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
					// Tapping your own row opens your profile rather than the other-user view.
					if (user_id == dataContainer.UserBase.user_id) {
						MyPageTransControl.Instance.Trans("MyProfileMenu");
					} else {
						MyPageTransControl.Instance.Trans("OtherProfileMenuID", user_id);
					}
				},
				() => {},
				NodeViewMode);
			node.transform.localPosition = new Vector3(0, -NodeHeight * i, 0);
			m_Nodes.Add(node);
		}
		m_ScrollView.ResetPosition();
	}

	public override void End()
	{
		base.End();
		foreach (GuildMemberNode node in m_Nodes) {
			Destroy(node.gameObject);
		}
		m_Nodes.Clear();
		gameObject.SetActive(false);
	}

	public override bool Prev()
	{
		// While any popup is open, the back press is left unhandled.
		if (PopupBase.PopupBaseTotal() > 0) {
			return false;
		}
		CommonAudio.PlaySE( CommonAudio.SE.CANCEL );
		if (m_ReturnAct != null) {
			m_ReturnAct();
		} else {
			MyPageTransControl.Instance.Back();
		}
		return true;
	}
}
