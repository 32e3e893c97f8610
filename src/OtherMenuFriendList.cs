/*
 * Shows the player's friends and sells extra friend slots. Initialize sends GetFriendList through
 * the shared task queue; its reply stores the users in dataContainer.UserList and sets
 * m_IsRespons, which IsInitializeEnd reports, so Begin runs on fetched data. Begin puts the shared
 * user list into Friend mode and wires its limit button to FriendUpperLimitOpen. That method
 * checks the cap and the jewels before BuyFriendMax sends the purchase and stores the returned
 * user base.
 */
using System;
using UnityEngine;
using CalreTo.LordeNo;

/// <summary>
/// フレンド一覧.
/// The friends are shown in the shared user list of MainMenu; the list's limit button buys more
/// friend slots with jewels.
/// </summary>
public class OtherMenuFriendList : MenuBaseSingleton<OtherMenuFriendList>
{
	[SerializeField]
	private OnClickCallAction m_SortButton = null;

	/// <summary>
	/// Jewels one purchase of friend slots costs, and the slots it adds.
	/// </summary>
	private const int JewelCost = 1;
	private const int AddFriendNum = 5;

	private bool m_IsRespons = false;

	public static OtherMenuFriendList GetInstance()
	{
		return GetInstance("Prefabs/MyPage/Other/FriendListMenu");
	}

	protected override void Awake()
	{
		base.Awake();

		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// The list is fetched before Begin; IsInitializeEnd holds the menu until the reply arrives.
	/// </summary>
	public override void Initialize()
	{
		// Cleared first so IsInitializeEnd reports false until this fetch's reply arrives, even
		// after an earlier visit.
		m_IsRespons = false;

		// Declared before it is assigned so the lambda can hand itself to PopupError.GetHandler,
		// which lets an error popup run the same request again.
		Action get_friend_list = null;
		get_friend_list = () => {
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetFriendList(
				(GetFriendListResponse res) => {
					Debug.Log("GetFriendList Complete.\n");
					dataContainer.UserList = res.UserList.ToArray();
					dataContainer.Cm.finish();
					WaitIcon.Stop();
					m_IsRespons = true;
				},
				PopupError.GetHandler(get_friend_list),
				() => {},
				WaitIcon.Progress
			));
		};
		get_friend_list();
	}

	public override bool IsInitializeEnd()
	{
		return m_IsRespons;
	}

	public override void Begin()
	{
		this.gameObject.SetActive(true);

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.FriendList);
		MenuStatusBar.GetInstance().SetReturnBar(() => { MyPageTransControl.Instance.Back(); });

		UserList user_list = MainMenu.GetInstance().hasUserList;
		user_list.Initilaize(UserList.Mode.Friend);
		user_list.LimitOpenClick(() => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			FriendUpperLimitOpen();
		});
		m_SortButton.m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			user_list.SortAction();
		};
	}

	public override void End()
	{
		// The user list is shared through MainMenu, so it is released here before another menu
		// sets it up in its own mode.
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

	// フレンド上限解放
	private void FriendUpperLimitOpen()
	{
		// At or above the server cap no purchase is offered; the popup only closes.
		if (dataContainer.UserBase.friend_count_max >= ServerConst.BUY_FRIEND_NUM_MAX) {
			new PopupMessage.Builder()
				.setTitle("確認")
				.setText("フレンド上限数をこれ以上購入して\n増加することはできません。")
				.addButton(PopupButton.typeClose, null)
				.open();
			return;
		}

		// The shortage text is the default and is replaced when the jewels cover the cost; with 3
		// jewels and a cost of 1 it reads 3→2.
		string text = "[000000]ジュエルが不足しています\n購入しますか？" +
					  "\n\n[ff0000]現在の所持ジュエル：" + dataContainer.UserBase.juel + "個";
		if (dataContainer.UserBase.juel >= JewelCost) {
			text = "現在のジュエル数" + dataContainer.UserBase.juel + "→消費後のジュエル数" + (dataContainer.UserBase.juel - JewelCost);
		}

		new PopupMessage.Builder()
			.setTitle("確認")
			.setText("フレンド上限数(" + AddFriendNum + "人)を増やしますか？" + "\n" + JewelCost + "ジュエル消費" + "\n\n" + text)
			.addButton(PopupButton.typeNo, null)
			.addButton(PopupButton.typeYes, x => {
				x.close();
				// Without enough jewels the Yes button goes to the shop instead.
				if (dataContainer.UserBase.juel >= JewelCost) {
					BuyFriendMax();
				}
				else {
					MyPageTransControl.Instance.Trans("ShopMenu");
				}
			})
			.open();
	}

	//上限拡張購入
	private void BuyFriendMax()
	{
		Action buy_friend_max = null;
		buy_friend_max = () => {
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.BuyFriendMax(
				(BuyFriendMaxResponse res) => {
					Debug.Log("BuyFriendMax Complete.\n");
					dataContainer.Cm.finish();
					WaitIcon.Stop();

					if (res.Rescode == 0) {
						// Only on Rescode 0 is the returned user base stored, so the raised
						// friend_count_max and the lowered jewels reach later checks in
						// FriendUpperLimitOpen; UpdateUserCount then refreshes the count the list
						// shows.
						dataContainer.SetUserBase(res.UserBase[0]);
						MainMenu.GetInstance().hasUserList.UpdateUserCount();
						new PopupMessage.Builder()
							.setTitle("完了")
							.setText("フレンド上限数(" + AddFriendNum + "人)を増やしました。")
							.addButton(PopupButton.typeClose, null)
							.open();
					}
					else {
						new PopupMessage.Builder()
							.setTitle("確認")
							.setText("フレンド上限数を増やせませんでした。")
							.addButton(PopupButton.typeClose, null)
							.open();
					}
				},
				PopupError.GetHandler(buy_friend_max),
				() => {},
				WaitIcon.Progress
			));
		};
		buy_friend_max();
	}
}
