using System;
using UnityEngine;
using CalreTo.LordeNo;

/// <summary>
/// フレンド申請中.
/// The friend requests the player has sent are shown in the shared user list of MainMenu, where
/// each row withdraws one.
/// </summary>
public class OtherMenuFriendRequest : MenuBaseSingleton<OtherMenuFriendRequest>
{
	[SerializeField]
	private OnClickCallAction m_SortButton = null;

	/// <summary>
	/// Set by the menu code to open the list at its top; handed to the user list on Begin.
	/// </summary>
	public bool ResetListPosition = false;

	private bool m_IsRespons = false;

	public static OtherMenuFriendRequest GetInstance()
	{
		return GetInstance("Prefabs/MyPage/Other/FriendRequestMenu");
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

		Action get_friend_target_request = null;
		get_friend_target_request = () => {
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetFriendTargetRequest(
				(GetFriendTargetRequestResponse res) => {
					Debug.Log("GetFriendTargetRequest Complete.\n");
					dataContainer.UserList = res.UserList.ToArray();
					dataContainer.FriendListCapacity = ServerConst.FRIEND_REQUEST_MAX;
					dataContainer.Cm.finish();
					WaitIcon.Stop();
					m_IsRespons = true;
				},
				PopupError.GetHandler(get_friend_target_request),
				() => {},
				WaitIcon.Progress
			));
		};
		get_friend_target_request();
	}

	public override bool IsInitializeEnd()
	{
		return m_IsRespons;
	}

	public override void Begin()
	{
		this.gameObject.SetActive(true);

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Pending);
		MenuStatusBar.GetInstance().SetReturnBar(() => { MyPageTransControl.Instance.Back(); });

		UserList user_list = MainMenu.GetInstance().hasUserList;
		user_list.ResetListPosition = ResetListPosition;
		ResetListPosition = false;
		user_list.Initilaize(UserList.Mode.Request);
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
		MyPageTransControl.Instance.Back();
		return true;
	}
}
