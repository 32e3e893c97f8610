/*
 * Lists users waiting for a guild's scout, filtered by plan, and sends scout invitations to them.
 * Initialize fetches with the current plan, and IsInitializeEnd waits for that fetch. Begin then
 * builds rows from dataContainer.ClanScoutUserList. Changing the plan or sending a successful
 * invitation refetches the list and rebuilds the rows through the act callback of GetScoutUser.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CalreTo.LordeNo;
using LitJson.CalreTo;

/// <summary>
/// スカウト希望者一覧。スカウト待ち登録(AddScoutUser)したユーザーを方針ごとに GetScoutUserList で並べ、
/// 選んだユーザーを自分のギルドへ勧誘する(PopupGuildSolicitation → DoScoutUser)。
/// </summary>
public class GuildMenuClanScoutToUser : MenuBaseSingleton<GuildMenuClanScoutToUser>
{
	/// <summary>
	/// 方針の指定なし
	/// </summary>
	private const int PLAN_ALL = -1;

	[SerializeField]
	private UIGrid m_Grid;
	[SerializeField]
	private UIScrollView m_ScrollView;
	[SerializeField]
	private GameObject m_NodePrefab;			// ユーザー1人分の行(Name, RankValue, LastLoginValue, ScoutButton)
	[SerializeField]
	private GameObject m_NoUserObject;			// 希望者がいない時の表示
	[SerializeField]
	private OnClickCallAction m_AllPlanButton;
	[SerializeField]
	private List<OnClickCallAction> m_PlanButtons = new List<OnClickCallAction>();	// まったり・こつこつ・がっつり
	[SerializeField]
	private List<ButtonCollider> m_PlanColliders = new List<ButtonCollider>();

	private List<GameObject> m_Nodes = new List<GameObject>();
	/// <summary>
	/// Either PLAN_ALL or the index of a plan button, sent unchanged to GetScoutUserList.
	/// </summary>
	private int m_Plan = PLAN_ALL;
	private bool m_IsGetScoutUser = false;

	public static GuildMenuClanScoutToUser GetInstance()
	{
		return MenuBaseSingleton<GuildMenuClanScoutToUser>.GetInstance("Prefabs/MyPage/Guild/GuildScoutToUserMenu");
	}

	protected override void Awake()
	{
		base.Awake();
		m_AllPlanButton.m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			ChangePlan(PLAN_ALL);
		};
		for (int i = 0; i < m_PlanButtons.Count; i++) {
			// Copying i gives each closure its own index. The loop variable itself is shared, so
			// capturing it would hand every button m_PlanButtons.Count.
			int plan = i;
			m_PlanButtons[i].m_Action = () => {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				ChangePlan(plan);
			};
		}
		gameObject.SetActive(false);
	}

	/// <summary>
	/// スカウト希望者リスト取得
	/// </summary>
	private void GetScoutUser(Action act = null)
	{
		m_IsGetScoutUser = false;
		Action get_scout_user = null;
		get_scout_user = () => {
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetScoutUserList(m_Plan, (GetScoutUserListResponse res) => {
				Debug.Log("GetScoutUserList Complete.\n");
				dataContainer.Cm.finish();
				WaitIcon.Stop();
				// A null list becomes an empty array, which ResetNodes reads as the no-user case.
				dataContainer.ClanScoutUserList = (res.UserList != null) ? res.UserList.ToArray() : new ClanScoutUserListContainer[0];
				m_IsGetScoutUser = true;
				// act runs only after the list is stored. Initialize passes none because Begin
				// builds the rows itself.
				if (act != null) act();
			}, PopupError.GetHandler(get_scout_user), () => {}, WaitIcon.Progress));
		};
		get_scout_user();
	}

	private void ChangePlan(int plan)
	{
		m_Plan = plan;
		SetPlanButton();
		GetScoutUser(ResetNodes);
	}

	private void SetPlanButton()
	{
		for (int i = 0; i < m_PlanColliders.Count; i++) {
			// Every plan button is lit for PLAN_ALL; otherwise only the chosen one is, so plan 1
			// lights only the second of three.
			m_PlanColliders[i].Set(m_Plan == PLAN_ALL || m_Plan == i);
		}
	}

	public override void Initialize()
	{
		GetScoutUser();
	}

	public override bool IsInitializeEnd()
	{
		if (!m_IsGetScoutUser) return false;
		return base.IsInitializeEnd();
	}

	public override void Begin()
	{
		gameObject.SetActive(true);
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.WaitScoutList);
		BackGroundManager.SetBG(1);
		MenuStatusBar.GetInstance().SetReturnBar(() => {
			MyPageTransControl.Instance.Back();
		});
		SetPlanButton();
		ResetNodes();
	}

	/// <summary>
	/// 一覧を作り直す
	/// </summary>
	private void ResetNodes()
	{
		// Rows are destroyed and rebuilt instead of reused, since the list length changes with
		// each fetch.
		foreach (GameObject node in m_Nodes) {
			Destroy(node);
		}
		m_Nodes.Clear();

		m_NoUserObject.SetActive(dataContainer.ClanScoutUserList.Length == 0);
		foreach (ClanScoutUserListContainer user in dataContainer.ClanScoutUserList) {
			m_Nodes.Add(CreateNode(user));
		}
		m_Grid.Reposition();
		m_ScrollView.ResetPosition();
	}

	private GameObject CreateNode(ClanScoutUserListContainer user)
	{
		GameObject node = Instantiate(m_NodePrefab);
		node.transform.SetParent(m_Grid.transform, false);
		node.SetActive(true);

		var labels = MyPageUtility.ListupComponent<UILabel>(node, false);
		var clicks = MyPageUtility.ListupComponent<OnClickCallAction>(node, false);
		MyPageUtility.SetDictionaryLabel(labels, "Name", user.name);
		MyPageUtility.SetDictionaryLabel(labels, "RankValue", user.rank.ToString());
		MyPageUtility.SetDictionaryLabel(labels, "LastLoginValue", SummonUtil.GetLastTime(user.time_ago));

		FaceIcon face = FaceIcon.GetInstance(node.transform);
		face.Set(user.leader_card_id, user.elementType, user.army_type, user.upgrade_level);
		// user is the method parameter, so each row's face opens that row's own user profile.
		face.Click = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("OtherProfileMenuID", user.user_id);
		};

		MyPageUtility.SetDictionaryClick(clicks, "ScoutButton", () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// Only a successful invitation triggers a refetch with the current plan, followed by a
			// rebuild.
			new PopupGuildSolicitation.Builder()
				.setUserId(user.user_id)
				.setName(dataContainer.UserBase.clan_name)
				.setSuccess(() => GetScoutUser(ResetNodes))
				.open();
		});
		return node;
	}

	public override void End()
	{
		base.End();
		// Rows are destroyed on exit as well, so the next entry starts empty until Begin rebuilds
		// them.
		foreach (GameObject node in m_Nodes) {
			Destroy(node);
		}
		m_Nodes.Clear();
		gameObject.SetActive(false);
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
