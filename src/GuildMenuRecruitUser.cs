/*
 * Lists users who asked to join the guild and answers each request. Initialize fetches the list
 * into dataContainer.ClanRecruitUserList, IsInitializeEnd waits for it, and Begin builds one row
 * per user. Each row's OK or NO button leads through a confirmation popup to AnswerRecruit. Once
 * the result popup is closed, the list is fetched again and rebuilt.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CalreTo.LordeNo;
using LitJson.CalreTo;

/// <summary>
/// 加入希望ユーザー一覧。ギルドに加入申請(AddRecruitUser)したユーザーを GetRecruitUserList で並べ、
/// AnswerRecruit で承認(1)・拒否(0)する。
/// </summary>
public class GuildMenuRecruitUser : MenuBaseSingleton<GuildMenuRecruitUser>
{
	[SerializeField]
	private UIGrid m_Grid;
	[SerializeField]
	private UIScrollView m_ScrollView;
	[SerializeField]
	private GameObject m_NodePrefab;			// ユーザー1人分の行(Name, RankValue, LastLoginValue, OKButton, NOButton)
	[SerializeField]
	private GameObject m_NoUserObject;			// 希望者がいない時の表示

	private List<GameObject> m_Nodes = new List<GameObject>();
	private bool m_IsGetRecruitUser = false;

	public static GuildMenuRecruitUser GetInstance()
	{
		return MenuBaseSingleton<GuildMenuRecruitUser>.GetInstance("Prefabs/MyPage/Guild/GuildRecruitUserMenu");
	}

	protected override void Awake()
	{
		base.Awake();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// 加入希望者リスト取得
	/// </summary>
	private void GetRecruitUser(Action act = null)
	{
		m_IsGetRecruitUser = false;
		Action get_recruit_user = null;
		get_recruit_user = () => {
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetRecruitUserList((GetRecruitUserListResponse res) => {
				Debug.Log("GetRecruitUserList Complete.\n");
				dataContainer.Cm.finish();
				WaitIcon.Stop();
				// A null list becomes an empty array, which is shown as the no-user case.
				dataContainer.ClanRecruitUserList = (res.UserList != null) ? res.UserList.ToArray() : new ClanRecruitUserListContainer[0];
				m_IsGetRecruitUser = true;
				// act runs after the list is stored, which lets Answer chain ResetNodes onto the
				// refetch.
				if (act != null) act();
			}, PopupError.GetHandler(get_recruit_user), () => {}, WaitIcon.Progress));
		};
		get_recruit_user();
	}

	public override void Initialize()
	{
		GetRecruitUser();
	}

	public override bool IsInitializeEnd()
	{
		if (!m_IsGetRecruitUser) return false;
		return base.IsInitializeEnd();
	}

	public override void Begin()
	{
		gameObject.SetActive(true);
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Recruit);
		BackGroundManager.SetBG(1);
		MenuStatusBar.GetInstance().SetReturnBar(() => {
			MyPageTransControl.Instance.Back();
		});
		ResetNodes();
	}

	/// <summary>
	/// 一覧を作り直す
	/// </summary>
	private void ResetNodes()
	{
		// Rows are destroyed and rebuilt from the fetched list each time.
		foreach (GameObject node in m_Nodes) {
			Destroy(node);
		}
		m_Nodes.Clear();

		m_NoUserObject.SetActive(dataContainer.ClanRecruitUserList.Length == 0);
		foreach (ClanRecruitUserListContainer user in dataContainer.ClanRecruitUserList) {
			m_Nodes.Add(CreateNode(user));
		}
		m_Grid.Reposition();
		m_ScrollView.ResetPosition();
	}

	private GameObject CreateNode(ClanRecruitUserListContainer user)
	{
		GameObject node = Instantiate(m_NodePrefab);
		node.transform.SetParent(m_Grid.transform, false);
		node.SetActive(true);

		var labels = MyPageUtility.ListupComponent<UILabel>(node, false);
		var clicks = MyPageUtility.ListupComponent<OnClickCallAction>(node, false);
		MyPageUtility.SetDictionaryLabel(labels, "Name", user.name);
		MyPageUtility.SetDictionaryLabel(labels, "RankValue", user.rank.ToString());
		MyPageUtility.SetDictionaryLabel(labels, "LastLoginValue", SummonUtil.GetLastTime(user.time_ago));

		// user is the method parameter, so each row's icon opens that row's own user profile.
		FaceIcon face = FaceIcon.GetInstance(node.transform);
		face.Set(user.leader_card_id, user.elementType, user.army_type, user.upgrade_level);
		face.Click = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("OtherProfileMenuID", user.user_id);
		};

		// OK sends 1 and NO sends 0 as the answer value.
		MyPageUtility.SetDictionaryClick(clicks, "OKButton", () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			Answer(user, 1);
		});
		MyPageUtility.SetDictionaryClick(clicks, "NOButton", () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			Answer(user, 0);
		});
		return node;
	}

	/// <summary>
	/// 承認(1)・拒否(0)
	/// </summary>
	private void Answer(ClanRecruitUserListContainer user, int answer)
	{
		// The verb phrase is built once and reused in the confirmation and in every result text.
		string action = (answer == 1) ? "加入を承認" : "加入を拒否";
		new PopupMessage.Builder()
			.setText(string.Format("[ff0000]{0}[000000]さんの\n{1}しますか？", user.name, action))
			.addButton(PopupButton.typeNo, null)
			.addButton(PopupButton.typeYes, (PopupMessage x) => {
				x.delayClose();
				Action func = null;
				// Declared first so the error handler can resend the same user and answer.
				func = () => {
					WaitIcon.Go(0.8f);
					// The user id is sent as a string.
					dataContainer.Cm.setTask(dataContainer.Con.AnswerRecruit(user.user_id.ToString(), answer, (AnswerRecruitResponse res) => {
						WaitIcon.Stop();
						dataContainer.Cm.finish();
						Debug.Log("AnswerRecruit Complete. Rescode : " + res.Rescode);

						var builder = new PopupMessage.Builder();
						// 0 is success, RES_CLAN_MEMBER_MAX gets its own message, and every other
						// code gets the generic failure. For example, approving while the guild is
						// full shows the member-limit message.
						switch (res.Rescode) {
						case 0:
							builder.setTitle("完了").setText(string.Format("[ff0000]{0}[000000]さんの\n{1}しました。", user.name, action));
							break;
						case ServerConst.RES_CLAN_MEMBER_MAX:
							builder.setText("メンバー数が上限に達しているため、\n承認できません。");
							break;
						default:
							builder.setText(string.Format("[ff0000]{0}[000000]さんの\n{1}できませんでした。", user.name, action));
							break;
						}
						// どの結果でも一覧を取り直す
						builder.addButton(PopupButton.typeClose, (PopupMessage x2) => {
							// The refetch starts only when the result popup is closed; ResetNodes
							// then redraws the rows.
							x2.close();
							GetRecruitUser(ResetNodes);
						}).open();
					}, PopupError.GetHandler(func), () => {}, WaitIcon.Progress));
				};
				func();
			})
			.open();
	}

	public override void End()
	{
		base.End();
		// Rows are destroyed on exit, so the next entry starts empty until Begin rebuilds them.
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
