/*
 * Takes a password for data handover and sends it with SetUserChangePass; on success the window
 * closes and InheritingCheckWindow opens with that password and the response's ChangeLimit. Open
 * loads the prefab and calls _Open, which fills the ID, clears the input and wires both buttons
 * before appearing, while Awake keeps the object hidden until then.
 */
using UnityEngine;
using System;

/// <summary>
/// データ引き継ぎ：パスワードを入力して SetUserChangePass を送り、
/// 成功したら引き継ぎIDとパスワードを InheritingCheckWindow で表示する。
/// </summary>
public class InheritingInputWindow : PopupStackable {
	public static void Open(string change_id) {
		PopupBase.load<InheritingInputWindow>("Prefabs/Frontmost/InheritingInputWindow")._Open(change_id);
	}

	[SerializeField]
	private OnClickCallAction m_DecideButton;
	[SerializeField]
	private OnClickCallAction m_CloseButton;
	[SerializeField]
	private UILabel m_ID;
	[SerializeField]
	private UIInput m_Password;

	private void _Open(string change_id)
	{
		m_ID.text = (change_id != null) ? change_id : String.Empty;
		m_Password.value = String.Empty;

		// Handlers are replaced on every open, so only the latest ID and input count; a blank or
		// all-space password plays the cancel sound and sends nothing.
		m_DecideButton.m_Action = () =>
		{
			string pass_word = m_Password.value.Trim();
			if (pass_word.Length == 0) {
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
				return;
			}
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			SetPassword(pass_word);
		};
		m_CloseButton.m_Action = () =>
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			close();
		};

		gameObject.SetActive(true);
		base.appear();
	}

	// パスワード設定
	private void SetPassword(string pass_word)
	{
		System.Action set_user_change_pass = null;
		// Declared before it is assigned so the lambda can pass itself to PopupError, both for a
		// transport error and for a nonzero Rescode.
		set_user_change_pass = () => {

			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.SetUserChangePass(pass_word,
				(SetUserChangePassRes) => {
					Debug.Log("SetUserChangePass Complete.\n");

					dataContainer.Cm.finish();
					WaitIcon.Stop();

					if (SetUserChangePassRes.Rescode != 0) {
						PopupError.Open(set_user_change_pass);
						return;
					}

					close();
					InheritingCheckWindow.Open(pass_word, SetUserChangePassRes.ChangeLimit);
				},
				PopupError.GetHandler(set_user_change_pass),
				() => {
				},
				WaitIcon.Progress
			));
		};

		set_user_change_pass();
	}

	void Awake() {
		gameObject.SetActive(false);
	}
}
