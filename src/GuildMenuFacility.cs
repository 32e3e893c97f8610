/*
 * Shows the guild's facilities and lets the player supply orbs to one of them. Initialize fetches
 * the facility list and orb count into dataContainer, IsInitializeEnd waits for that, and Begin
 * builds one FacilityNode per facility. A node reports an amount through its callback and
 * Contribution sends it. A successful answer replaces the shared list and orb count and rebuilds
 * every node.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CalreTo.LordeNo;
using LitJson.CalreTo;

/// <summary>
/// ギルド施設。GetClanEquip で施設(魔力結晶)の一覧を FacilityNode に並べ、
/// 選んだ施設へオーブを供給する(GuildFacilityWindow → ContributionClanEquip)。
/// </summary>
public class GuildMenuFacility : MenuBaseSingleton<GuildMenuFacility>
{
	[SerializeField]
	private UIGrid m_Grid;
	[SerializeField]
	private FacilityNode m_NodePrefab;
	[SerializeField]
	private UILabel m_OrbLabel;

	private List<FacilityNode> m_Nodes = new List<FacilityNode>();
	private bool m_IsGetClanEquip = false;

	public static GuildMenuFacility GetInstance()
	{
		return MenuBaseSingleton<GuildMenuFacility>.GetInstance("Prefabs/MyPage/Guild/GuildFacilityMenu");
	}

	protected override void Awake()
	{
		base.Awake();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// 施設情報取得
	/// </summary>
	private void GetClanEquip()
	{
		m_IsGetClanEquip = false;
		Action get_clan_equip = null;
		get_clan_equip = () => {
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetClanEquip((GetClanEquipResponse res) => {
				Debug.Log("GetClanEquip Complete.\n");
				dataContainer.Cm.finish();
				WaitIcon.Stop();
				// The list and the orb count go to dataContainer, where ResetNodes reads them.
				dataContainer.ClanEquipList = res.EquipList.ToArray();
				dataContainer.UserBase.orb = res.GjAmount;			//オーブ
				m_IsGetClanEquip = true;
			}, PopupError.GetHandler(get_clan_equip), () => {}, WaitIcon.Progress));
		};
		get_clan_equip();
	}

	/// <summary>
	/// オーブを供給
	/// </summary>
	private void Contribution(int equip_id, int value)
	{
		// func is declared first so it can pass itself as the retry, both for transport errors and
		// for a nonzero result code. The retry resends the same equip_id and value.
		Action func = null;
		func = () => {
			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.ContributionClanEquip(equip_id, value, (ContributionClanEquipResponse res) => {
				WaitIcon.Stop();
				dataContainer.Cm.finish();
				Debug.Log("ContributionClanEquip Complete. Rescode : " + res.Rescode);
				if (res.Rescode == 0) {
					dataContainer.ClanEquipList = res.EquipList.ToArray();
					dataContainer.UserBase.orb = res.GjAmount;
					// The nodes are rebuilt before the completion popup opens, so the new orb
					// count is already shown behind it.
					ResetNodes();
					new PopupMessage.Builder()
						.setTitle("完了")
						.setText("魔力を供給しました。")
						.addButton(PopupButton.typeOk)
						.open();
				} else {
					PopupError.Open(null, func);
				}
			}, PopupError.GetHandler(func), () => {}, WaitIcon.Progress));
		};
		func();
	}

	public override void Initialize()
	{
		GetClanEquip();
	}

	public override bool IsInitializeEnd()
	{
		if (!m_IsGetClanEquip) return false;
		return base.IsInitializeEnd();
	}

	public override void Begin()
	{
		gameObject.SetActive(true);
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Facility);
		BackGroundManager.SetBG(1);
		MenuStatusBar.GetInstance().SetReturnBar(() => {
			MyPageTransControl.Instance.Back();
		});
		ResetNodes();
	}

	/// <summary>
	/// 施設の表示を作り直す
	/// </summary>
	private void ResetNodes()
	{
		foreach (FacilityNode node in m_Nodes) {
			Destroy(node.gameObject);
		}
		m_Nodes.Clear();

		m_OrbLabel.text = dataContainer.UserBase.orb.ToString();
		foreach (ClanEquipContainer equip in dataContainer.ClanEquipList) {
			FacilityNode node = Instantiate(m_NodePrefab);
			node.transform.SetParent(m_Grid.transform, false);
			node.gameObject.SetActive(true);
			// Copied into a per-iteration local so each node's callback sends its own facility id,
			// while the amount comes from the node.
			int equip_id = equip.equip_id;
			node.Set(equip, (int value) => Contribution(equip_id, value));
			m_Nodes.Add(node);
		}
		m_Grid.Reposition();
	}

	public override void End()
	{
		base.End();
		// Nodes are left in place on exit; the next ResetNodes destroys them before building new
		// ones.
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
