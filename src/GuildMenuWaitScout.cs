/*
 * Lets a player with no guild pick a plan and register as waiting for a scout. The plan buttons
 * set m_Plan and the label through ChangePlan. Regist confirms using that label, then sends m_Plan
 * with AddScoutUser.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CalreTo.LordeNo;

/// <summary>
/// スカウト待ち登録(ギルド未所属)。希望する方針を選んで AddScoutUser で登録すると、
/// ギルド側のスカウト希望者一覧(GuildMenuClanScoutToUser)に載る。
/// </summary>
public class GuildMenuWaitScout : MenuBaseSingleton<GuildMenuWaitScout>
{
	[SerializeField]
	private List<OnClickCallAction> m_PlanButtons = new List<OnClickCallAction>();	// まったり・こつこつ・がっつり
	[SerializeField]
	private List<ButtonCollider> m_PlanColliders = new List<ButtonCollider>();
	[SerializeField]
	private UILabel m_PlanLabel;
	[SerializeField]
	private OnClickCallAction m_RegistButton;

	/// <summary>
	/// Index of the chosen plan button. Begin reapplies it, so the choice survives leaving and
	/// returning to this menu instance.
	/// </summary>
	private int m_Plan = 0;

	public static GuildMenuWaitScout GetInstance()
	{
		return MenuBaseSingleton<GuildMenuWaitScout>.GetInstance("Prefabs/MyPage/Guild/GuildWaitScoutMenu");
	}

	protected override void Awake()
	{
		base.Awake();
		for (int i = 0; i < m_PlanButtons.Count; i++) {
			// Copying i gives each closure its own plan index instead of the shared loop variable.
			int plan = i;
			m_PlanButtons[i].m_Action = () => {
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				ChangePlan(plan);
			};
		}
		m_RegistButton.m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			Regist();
		};
		gameObject.SetActive(false);
	}

	private void ChangePlan(int plan)
	{
		m_Plan = plan;
		for (int i = 0; i < m_PlanColliders.Count; i++) {
			m_PlanColliders[i].Set(i == plan);
		}
		// Only 0 to 2 set the label; any other value leaves the previous text in place.
		switch (plan) {
			case 0:
				m_PlanLabel.text = "まったり";
				break;
			case 1:
				m_PlanLabel.text = "こつこつ";
				break;
			case 2:
				m_PlanLabel.text = "がっつり";
				break;
		}
	}

	/// <summary>
	/// スカウト待ちに登録
	/// </summary>
	private void Regist()
	{
		// The confirmation reads the label, which Begin has already filled through ChangePlan.
		new PopupMessage.Builder()
			.setText(string.Format("[ff0000]{0}[000000]の方針で\nスカウト待ちに登録しますか？", m_PlanLabel.text))
			.addButton(PopupButton.typeNo, null)
			.addButton(PopupButton.typeYes, (PopupMessage x) => {
				x.delayClose();
				Action func = null;
				func = () => {
					WaitIcon.Go(0.8f);
					dataContainer.Cm.setTask(dataContainer.Con.AddScoutUser(m_Plan, (AddScoutUserResponse res) => {
						WaitIcon.Stop();
						dataContainer.Cm.finish();
						Debug.Log("AddScoutUser Complete. Rescode : " + res.Rescode);
						var builder = new PopupMessage.Builder();
						// A nonzero code only shows the failure message, while transport errors
						// retry the same plan through func.
						if (res.Rescode == 0) {
							builder.setTitle("完了").setText("スカウト待ちに登録しました。\nギルドからのスカウトをお待ちください。");
						} else {
							builder.setText("スカウト待ちの登録に失敗しました。");
						}
						builder.addButton(PopupButton.typeClose).open();
					}, PopupError.GetHandler(func), () => {}, WaitIcon.Progress));
				};
				func();
			})
			.open();
	}

	public override void Begin()
	{
		gameObject.SetActive(true);
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Scout);
		BackGroundManager.SetBG(1);
		MenuStatusBar.GetInstance().SetReturnBar(() => {
			MyPageTransControl.Instance.Back();
		});
		// Reapplies the stored plan so the colliders and the label match it on every entry.
		ChangePlan(m_Plan);
	}

	public override void End()
	{
		base.End();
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
