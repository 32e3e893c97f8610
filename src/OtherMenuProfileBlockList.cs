using System;
using UnityEngine;
using CalreTo.LordeNo;

/// <summary>
/// ブロック一覧.
/// The blocked players are shown in the shared user list of MainMenu, where each row can release
/// them.
/// </summary>
public class OtherMenuProfileBlockList : MenuBaseSingleton<OtherMenuProfileBlockList>
{
	[SerializeField]
	private OnClickCallAction m_SortButton = null;

	/// <summary>
	/// Run by the return bar and the back key.
	/// </summary>
	public Action ReturnAction = null;

	/// <summary>
	/// Set by the menu code to open the list at its top; handed to the user list on Begin.
	/// </summary>
	public bool ResetListPosition = false;

	private bool m_IsRespons = false;

	public static OtherMenuProfileBlockList GetInstance()
	{
		return GetInstance("Prefabs/MyPage/Other/BlockListMenu");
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

		Action get_blacklist_user_list = null;
		get_blacklist_user_list = () => {
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetBlacklistUserList(
				(GetBlacklistUserListResponse res) => {
					Debug.Log("GetBlacklistUserList Complete.\n");
					dataContainer.UserList = res.UserList.ToArray();
					dataContainer.FriendListCapacity = 100;
					dataContainer.Cm.finish();
					WaitIcon.Stop();
					m_IsRespons = true;
				},
				PopupError.GetHandler(get_blacklist_user_list),
				() => {},
				WaitIcon.Progress
			));
		};
		get_blacklist_user_list();
	}

	public override bool IsInitializeEnd()
	{
		return m_IsRespons;
	}

	public override void Begin()
	{
		this.gameObject.SetActive(true);

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.BlockUser);
		MenuStatusBar.GetInstance().SetReturnBar(() => {
			if (ReturnAction != null) {
				ReturnAction();
			}
		});

		UserList user_list = MainMenu.GetInstance().hasUserList;
		user_list.ResetListPosition = ResetListPosition;
		ResetListPosition = false;
		user_list.Initilaize(UserList.Mode.Block);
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
		if (ReturnAction != null) {
			ReturnAction();
		}
		return true;
	}
}
