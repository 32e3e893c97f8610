/*
 * Popup for picking one of three guild plans, which reports the pick through a callback. Open
 * loads the prefab, preselects ClanTop.plan and stores the callback. The three option buttons only
 * move the selection; YES passes it to the callback and closes the window. On Android and in the
 * editors, Escape passes ClanBase.plan instead, so the caller sees the old plan and sends nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuildPolicyWindow : PopupStackable {
	private const float OpenTime = 0.3f;
	[SerializeField]
	private UISprite m_Frame = null;

	[SerializeField]
	private OnClickCallAction m_YESButton;

	/// <summary>
	/// YES and Escape both call this directly, so Open needs a callback.
	/// </summary>
	private Action<int> m_CloseAction = null;
	private int m_Policy = 0;

	[SerializeField]
	private List<OnClickCallAction> m_Click = new List<OnClickCallAction>();
	[SerializeField]
	private List<ButtonCollider> m_Button = new List<ButtonCollider>();

	public static bool Open(Action<int> closeAct = null) {
		return PopupBase.load<GuildPolicyWindow>("Prefabs/Frontmost/GuildPolicyWindow")._Open(closeAct);
	}

	private bool _Open(Action<int> closeAct) {
		m_YESButton.gameObject.SetActive(true);
		// The selection starts from ClanTop.plan, which GuildMenuSetting updates after each
		// successful plan change.
		m_Policy = dataContainer.ClanTop.plan;
		ChangePolicy(m_Policy);
		appear(null);
		m_CloseAction = closeAct;

		gameObject.SetActive(true);

		return true;
	}

	private void Awake() {
		gameObject.SetActive(false);

		m_Click[0].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			ChangePolicy(0);
		};

		m_Click[1].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			ChangePolicy(1);
		};

		m_Click[2].m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			ChangePolicy(2);
		};

		m_YESButton.m_Action = () => {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			m_CloseAction(m_Policy);
			close();
		};
	}

	private void EscapeKeyAction() {
		if (Application.platform != RuntimePlatform.Android
				&& Application.platform != RuntimePlatform.WindowsEditor
				&& Application.platform != RuntimePlatform.OSXEditor) {
			return;
		}
		// Escape is ignored while the wait icon is moving, so it cannot close the window during a
		// request.
		if (WaitIcon.IsMoving()) {
			return;
		}
		if (!Input.GetKeyUp(KeyCode.Escape)) {
			return;
		}
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		m_CloseAction(dataContainer.ClanBase.plan);
		close();
	}

	private void Update() {
		EscapeKeyAction();
	}

	private void ChangePolicy(int policy) {
		// Buttons i and i + 3 form the pair for option i, so m_Button needs six entries. A policy
		// outside 0 to 2 clears every pair and keeps the previous m_Policy.
		for (int i = 0; i < 3; i++) {
			if (i == policy) {
				m_Policy = i;
				m_Button[i].Set(true);
				m_Button[i + 3].Set(true);
			} else {
				m_Button[i].Set(false);
				m_Button[i + 3].Set(false);
			}
		}
	}

	public override void close() {
		base.close();
	}
}
