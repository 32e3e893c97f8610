/*
 * Shows the friend top page. Awake wires the four buttons to their menu transitions once and hides
 * the object. Begin activates it, sets the title and a back bar, then refills the labels from
 * dataContainer, so the counts are current on every visit.
 */
using UnityEngine;

/// <summary>
/// フレンドメニュー.
/// The friend top: the player's own ID and friend count, and the buttons to the friend list, the
/// requests received and sent, and the ID search.
/// </summary>
public class OtherMenuFriend : MenuBaseSingleton<OtherMenuFriend>
{
	[SerializeField] private UILabel			m_MyIdLabel = null;			// 自分のID.
	[SerializeField] private UILabel			m_FriendCountLabel = null;	// フレンド数.
	[SerializeField] private UILabel			m_ConsentCountLabel = null;	// 承認待ちの数.
	[SerializeField] private OnClickCallAction	m_FriendListButton = null;
	[SerializeField] private OnClickCallAction	m_ConsentButton = null;
	[SerializeField] private OnClickCallAction	m_RequestButton = null;
	[SerializeField] private OnClickCallAction	m_IDSearchButton = null;

	public static OtherMenuFriend GetInstance()
	{
		return GetInstance("Prefabs/MyPage/Other/FriendMenu");
	}

	protected override void Awake()
	{
		base.Awake();

		m_FriendListButton.m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("FriendListMenu");
		};
		m_ConsentButton.m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("FriendConsentMenu");
		};
		m_RequestButton.m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("FriendRequestMenu");
		};
		m_IDSearchButton.m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyPageTransControl.Instance.Trans("FriendIDSearchMenu");
		};

		// Stays hidden until Begin activates it.
		this.gameObject.SetActive(false);
	}

	public override void Begin()
	{
		this.gameObject.SetActive(true);

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Friend);
		// The back bar and Prev both lead to MyPageTransControl.Back.
		MenuStatusBar.GetInstance().SetReturnBar(() => { MyPageTransControl.Instance.Back(); });

		m_MyIdLabel.text = dataContainer.UserBase.disp_id.ToString();
		// Shown as count over maximum; for example, 12 friends of 50 gives 12/50.
		m_FriendCountLabel.text = dataContainer.UserBase.friend_count + "/" + dataContainer.UserBase.friend_count_max;
		// Read from dataContainer.NumFriendRequest, a count held apart from UserBase.
		m_ConsentCountLabel.text = dataContainer.NumFriendRequest.ToString();
	}

	public override void End()
	{
		this.gameObject.SetActive(false);
	}

	public override bool Prev()
	{
		// Always handles the back press, even with a popup open, and returns to the previous page.
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		MyPageTransControl.Instance.Back();
		return true;
	}
}
