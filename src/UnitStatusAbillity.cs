using System;
using UnityEngine;
using CalreTo.LordeNo;
using LitJson.CalreTo;

/// <summary>
/// Ability of one unit, opened from its status screen: tapping the ability frame lists the
/// abilities; the one chosen is equipped on the unit, or taken off when it already is
/// (EquipAbility). m_CardData must be set before Initialize.
/// </summary>
public class UnitStatusAbillity : MenuBaseSingleton<UnitStatusAbillity>
{
	[SerializeField] private Transform m_Pivot = null;		// アビリティ枠と一覧の親.

	[NonSerialized] public UserDetailCardContainer m_CardData;

	private AbillityUserNode	m_UserNode = null;
	private AbillityList	m_AbillityList = null;
	private bool			m_IsRespons = false;

	public static UnitStatusAbillity GetInstance()
	{
		return GetInstance("Prefabs/MyPage/Other/UnitStatusAbillity");
	}

	protected override void Awake()
	{
		base.Awake();

		// Stays hidden until Begin activates it.
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// The ability list is fetched before Begin; IsInitializeEnd holds the menu until it arrives.
	/// </summary>
	public override void Initialize()
	{
		if (m_UserNode == null) {
			m_UserNode = AbillityUserNode.GetInstance(m_Pivot);
		}
		if (m_AbillityList == null) {
			m_AbillityList = AbillityList.GetInstance(m_Pivot);
		}

		m_IsRespons = false;
		Action get_user_ability_list = null;
		get_user_ability_list = () => {
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetAbilityList(
				(GetAbilityListResponse res) => {
					Debug.Log("GetAbilityList Complete.\n");
					dataContainer.UserAbilityList = res.AbilityList.ToArray();
					dataContainer.Cm.finish();
					WaitIcon.Stop();
					m_IsRespons = true;
				},
				PopupError.GetHandler(get_user_ability_list),
				() => {},
				WaitIcon.Progress
			));
		};
		get_user_ability_list();
	}

	public override bool IsInitializeEnd()
	{
		return m_IsRespons;
	}

	public override void Begin()
	{
		this.gameObject.SetActive(true);
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Ability);
		ShowFrame();
	}

	public override void End()
	{
		this.gameObject.SetActive(false);
	}

	public override bool Prev()
	{
		if (PopupBase.PopupBaseTotal() > 0) {
			return false;
		}
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		if (m_AbillityList.gameObject.activeSelf) {
			ShowFrame();
		}
		else {
			MyPageTransControl.Instance.Back();
		}
		return true;
	}

	// アビリティ枠表示
	private void ShowFrame()
	{
		m_AbillityList.gameObject.SetActive(false);
		m_UserNode.gameObject.SetActive(true);
		m_UserNode.Set(m_CardData, null, (user_card_id) => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			ShowAbillities();
		});
		MenuStatusBar.GetInstance().SetReturnBar(() => { MyPageTransControl.Instance.Back(); });
	}

	// アビリティ選択
	private void ShowAbillities()
	{
		m_UserNode.gameObject.SetActive(false);
		m_AbillityList.Reset(AbillityList.Mode.AbillitySelect, EquipAbility, EquipAbility, EquipAbility, () => {
			m_AbillityList.AbillitySortAction(null);
		});
		MenuStatusBar.GetInstance().SetReturnBar(() => { ShowFrame(); });
	}

	private void EquipAbility(long card_ability_id)
	{
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		// The ability the unit already has is taken off; any other one is put on.
		bool equipflg = dataContainer.GetUserAbility(card_ability_id).user_card_id != m_CardData.user_card_id;
		Action equip_ability = null;
		equip_ability = () => {
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.EquipAbility(
				equipflg,
				card_ability_id,
				m_CardData.user_card_id,
				(EquipAbilityResponse res) => {
					Debug.Log("EquipAbility Complete.\n");
					dataContainer.Cm.finish();
					WaitIcon.Stop();
					if (res.Rescode == 0) {
						dataContainer.UserAbilityList = res.AbilityList.ToArray();
						ShowFrame();
					}
					else {
						PopupError.Open(null, null);
					}
				},
				PopupError.GetHandler(equip_ability),
				() => {},
				WaitIcon.Progress
			));
		};
		equip_ability();
	}
}
