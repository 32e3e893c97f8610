using System;
using UnityEngine;
using CalreTo.LordeNo;

/// <summary>
/// フレンド申請の承認.
/// The friend requests sent to the player are shown in the shared user list of MainMenu, where
/// each row accepts or refuses one.
/// </summary>
public class OtherMenuFriendConsent : MenuBaseSingleton<OtherMenuFriendConsent>
{
	[SerializeField]
	private OnClickCallAction m_SortButton = null;

	/// <summary>
	/// Run by the return bar and the back key.
	/// </summary>
	public Action m_ReturnAct = null;

	private bool m_IsRespons = false;

	public static OtherMenuFriendConsent GetInstance()
	{
		return GetInstance("Prefabs/MyPage/Other/FriendConsentMenu");
	}

	protected override void Awake()
	{
		base.Awake();

		// Stays hidden until Begin activates it.
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// The list is fetched before Begin; IsInitializeEnd holds the menu until the reply arrives.
	/// </summary>
	public override void Initialize()
	{
		m_IsRespons = false;

		Action get_friend_request = null;
		get_friend_request = () => {
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetFriendRequest(
				(GetFriendRequestResponse res) => {
					Debug.Log("GetFriendRequest Complete.\n");
					dataContainer.UserList = res.UserList.ToArray();
					dataContainer.FriendListCapacity = ServerConst.FRIEND_REQUEST_MAX;
					dataContainer.Cm.finish();
					WaitIcon.Stop();
					m_IsRespons = true;
				},
				PopupError.GetHandler(get_friend_request),
				() => {},
				WaitIcon.Progress
			));
		};
		get_friend_request();
	}

	public override bool IsInitializeEnd()
	{
		return m_IsRespons;
	}

	public override void Begin()
	{
		this.gameObject.SetActive(true);

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Approval);
		MenuStatusBar.GetInstance().SetReturnBar(() => {
			if (m_ReturnAct != null) {
				m_ReturnAct();
			}
		});

		UserList user_list = MainMenu.GetInstance().hasUserList;
		user_list.Initilaize(UserList.Mode.Consent);
		m_SortButton.m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			user_list.SortAction();
		};
	}

	public override void End()
	{
		MainMenu.GetInstance().hasUserList.Term();
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// The back key leaves the menu only when no popup is open.
	/// </summary>
	public override bool Prev()
	{
		if (PopupBase.PopupBaseTotal() > 0) {
			return false;
		}
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		if (m_ReturnAct != null) {
			m_ReturnAct();
		}
		return true;
	}
}
