/*
 * Searches for a player by display ID and sends a friend request. The search button trims the
 * input and calls Search, which stores the ID in dataContainer.SearchID for the next Begin and
 * calls FriendSearch. On a hit it opens FriendRequestWindow, whose yes action calls
 * SendFriendRequest. Both requests report their outcome in a PopupMessage.
 */
using System;
using System.Collections;
using UnityEngine;
using CalreTo.LordeNo;

/// <summary>
/// IDサーチ.
/// Finds a player by the ID shown on their profile and offers to send them a friend request.
/// </summary>
public class OtherMenuFriendIDSearch : MenuBaseSingleton<OtherMenuFriendIDSearch>
{
	[SerializeField] private UIInput			m_Input = null;			// ID入力.
	[SerializeField] private OnClickCallAction	m_SearchButton = null;	// 検索ボタン.

	public static OtherMenuFriendIDSearch GetInstance()
	{
		return GetInstance("Prefabs/MyPage/Other/FriendIDSearchMenu");
	}

	protected override void Awake()
	{
		base.Awake();

		m_SearchButton.m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			Search(m_Input.value.Trim());
		};

		// Stays hidden until Begin activates it.
		this.gameObject.SetActive(false);
	}

	public override void Begin()
	{
		this.gameObject.SetActive(true);

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.IDSearch);
		MenuStatusBar.GetInstance().SetReturnBar(() => { MyPageTransControl.Instance.Back(); });

		// The field shows the last ID searched, or the input prompt the first time.
		m_Input.value = dataContainer.SearchID;
	}

	public override void End()
	{
		this.gameObject.SetActive(false);
	}

	public override bool Prev()
	{
		// The back press is ignored while any popup is open.
		if (PopupBase.PopupBaseTotal() > 0) {
			return false;
		}
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		MyPageTransControl.Instance.Back();
		return true;
	}

	/// <summary>
	/// A found player is shown in the friend request window.
	/// </summary>
	private void Search(string disp_id)
	{
		dataContainer.SearchID = disp_id;

		Action friend_search = null;
		// Declared before assignment so the lambda can hand itself to PopupError.GetHandler.
		friend_search = () => {
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.FriendSearch(
				disp_id,
				(FriendSearchResponse res) => {
					Debug.Log("FriendSearch Complete.\n");
					dataContainer.Cm.finish();
					WaitIcon.Stop();

					// A nonzero Rescode, a null profile list or an empty one all give the same
					// popup, with only a close button.
					if (res.Rescode != 0 || res.Profile == null || res.Profile.Count == 0) {
						new PopupMessage.Builder()
							.setText("[000000]該当するユーザーが見つかりませんでした。")
							.addButton(PopupButton.typeClose, null)
							.open();
						return;
					}
					// Only the first profile is offered, even if more came back.
					var profile = res.Profile[0];
					Hashtable hash = new Hashtable();
					hash["user_info"] = profile;
					// The yes action captures this profile's user_id and name.
					hash["yes_btn_act"] = (Action)(() => { SendFriendRequest(profile.user_id, profile.name); });
					hash["no_btn_act"] = null;
					FriendRequestWindow.Open(hash);
				},
				PopupError.GetHandler(friend_search),
				() => {},
				WaitIcon.Progress
			));
		};
		friend_search();
	}

	// フレンド申請
	private void SendFriendRequest(long user_id, string name)
	{
		Action friend_request = null;
		friend_request = () => {
			WaitIcon.Go(0.8f);
			// The single user_id is sent as a string inside a one-element array.
			dataContainer.Cm.setTask(dataContainer.Con.FriendRequest(
				new string[] { user_id.ToString() },
				(FriendRequestResponse res) => {
					Debug.Log("FriendRequest Complete.\n");
					dataContainer.Cm.finish();
					WaitIcon.Stop();

					var b = new PopupMessage.Builder();
					// The name is wrapped in NGUI color tags, red for the name and black for the
					// rest.
					if (res.Rescode == 0) {
						b.setTitle("完了");
						b.setText("[ff0000]" + name + "[000000]さん\nへフレンド申請を送りました。");
					} else {
						b.setTitle("確認");
						b.setText("[000000]フレンド申請に失敗しました。");
					}
					b.addButton(PopupButton.typeClose, null);
					b.open();
				},
				PopupError.GetHandler(friend_request),
				() => {},
				WaitIcon.Progress
			));
		};
		friend_request();
	}
}
