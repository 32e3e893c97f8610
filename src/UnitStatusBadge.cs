/*
 * Artifact slot screen for one unit. Initialize makes the slot and list views once, then requests
 * the badge and card lists, stores them in dataContainer and refreshes m_CardData from them. Begin
 * shows the slots; a tapped slot opens the list, and the artifact picked there is equipped with a
 * request for that slot, after which the slots are redrawn on success.
 */
using System;
using UnityEngine;
using CalreTo.LordeNo;
using LitJson.CalreTo;

/// <summary>
/// Artifact slots of one unit, opened from its status screen: tapping a slot lists the artifacts,
/// and the one chosen is equipped in that slot (EquipBadge). m_CardData must be set before
/// Initialize.
/// </summary>
public class UnitStatusBadge : MenuBaseSingleton<UnitStatusBadge>
{
	[SerializeField] private Transform m_Pivot = null;		// スロットと一覧の親.

	[NonSerialized] public UserDetailCardContainer m_CardData;

	private BadgeUserNode	m_UserNode = null;
	private ArtifactList	m_ArtifactList = null;
	private bool			m_IsRespons = false;

	public static UnitStatusBadge GetInstance()
	{
		return GetInstance("Prefabs/MyPage/Other/UnitStatusBadge");
	}

	protected override void Awake()
	{
		base.Awake();

		// Stays hidden until Begin activates it.
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// The artifact list is fetched before Begin; IsInitializeEnd holds the menu until it arrives.
	/// </summary>
	public override void Initialize()
	{
		if (m_UserNode == null) {
			m_UserNode = BadgeUserNode.GetInstance(m_Pivot);
		}
		if (m_ArtifactList == null) {
			m_ArtifactList = ArtifactList.GetInstance(m_Pivot);
		}

		// Reset on every Initialize, so a repeated open waits for a fresh reply.
		m_IsRespons = false;
		// Declared first and assigned after, so the lambda can pass itself to
		// PopupError.GetHandler as the request to run again.
		Action get_user_badge_list = null;
		get_user_badge_list = () => {
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetUserBadgeList(
				(GetUserBadgeListResponse res) => {
					Debug.Log("GetUserBadgeList Complete.\n");
					dataContainer.UserBadgeList = res.UserBadgeList.ToArray();
					dataContainer.UserCardList = res.UserCardList.ToArray();
					// Replaced by the matching entry of the new list, which needs m_CardData
					// already set for its user_card_id.
					m_CardData = dataContainer.getUserCardContainer(m_CardData.user_card_id);
					dataContainer.Cm.finish();
					WaitIcon.Stop();
					m_IsRespons = true;
				},
				PopupError.GetHandler(get_user_badge_list),
				() => {},
				WaitIcon.Progress
			));
		};
		get_user_badge_list();
	}

	public override bool IsInitializeEnd()
	{
		return m_IsRespons;
	}

	public override void Begin()
	{
		this.gameObject.SetActive(true);
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Artifact);
		m_ArtifactList.InitTab(null);
		ShowSlots();
	}

	public override void End()
	{
		this.gameObject.SetActive(false);
	}

	public override bool Prev()
	{
		// While any popup is open, back does nothing here.
		if (PopupBase.PopupBaseTotal() > 0) {
			return false;
		}
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		// From the list, back returns to the slots; from the slots, it leaves the screen.
		if (m_ArtifactList.gameObject.activeSelf) {
			ShowSlots();
		}
		else {
			MyPageTransControl.Instance.Back();
		}
		return true;
	}

	// スロット表示
	private void ShowSlots()
	{
		m_ArtifactList.gameObject.SetActive(false);
		m_UserNode.gameObject.SetActive(true);
		// The tapped slot is kept in MyPageData.m_SelectBadgeIndex by the node.
		m_UserNode.Set(m_CardData, null, (user_card_id) => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			ShowBadges();
		});
		MenuStatusBar.GetInstance().SetReturnBar(() => { MyPageTransControl.Instance.Back(); });
	}

	// アーティファクト選択
	private void ShowBadges()
	{
		m_UserNode.gameObject.SetActive(false);
		// One handler serves all three selection callbacks of the list.
		m_ArtifactList.Reset(ArtifactList.Mode.BadgeSelect, EquipBadge, EquipBadge, EquipBadge, () => {
			m_ArtifactList.BadgeSortAction(null);
		});
		MenuStatusBar.GetInstance().SetReturnBar(() => { ShowSlots(); });
	}

	private void EquipBadge(long user_badge_id)
	{
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		// The slot is read when the artifact is picked, not when the reply arrives or the request
		// is sent again.
		int position = MyPageData.m_SelectBadgeIndex;
		Action equip_badge = null;
		equip_badge = () => {
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.EquipBadge(
				true,
				position,
				user_badge_id,
				m_CardData.user_card_id,
				(EquipBadgeResponse res) => {
					Debug.Log("EquipBadge Complete.\n");
					dataContainer.Cm.finish();
					WaitIcon.Stop();
					// Only code 0 refreshes the data and returns to the slots. Code 2 (one
					// artifact per kind) keeps the list open, and any other code shows a generic
					// error.
					if (res.Rescode == 0) {
						dataContainer.UserBadgeList = res.UserBadgeList.ToArray();
						dataContainer.UserCardList = res.UserCardList.ToArray();
						m_CardData = dataContainer.getUserCardContainer(m_CardData.user_card_id);
						ShowSlots();
					}
					else if (res.Rescode == 2) {
						new PopupMessage.Builder()
							.setText("装備できるアーティファクトは" + "\n" + "1種類に付き1つまでです。")
							.addButton(PopupButton.typeOk, null)
							.open();
					}
					else {
						PopupError.Open(null, null);
					}
				},
				PopupError.GetHandler(equip_badge),
				() => {},
				WaitIcon.Progress
			));
		};
		equip_badge();
	}
}
