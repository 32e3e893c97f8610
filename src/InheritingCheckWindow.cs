/*
 * Shows a popup with a password passed in and a change ID fetched from the server, and lets the
 * user copy the ID or close the window. Open loads the prefab and calls _Open, which fills the
 * validity notice and sends the ID request. Awake hides the window, and only a successful reply
 * shows it and fills both labels.
 */
using UnityEngine;
using System;

public class InheritingCheckWindow : PopupStackable {
    public static void Open(string pass_word = "", string limit_time = "") {
		PopupBase.load<InheritingCheckWindow>("Prefabs/Frontmost/InheritingCheckWindow")._Open(pass_word, limit_time);
    }

    [SerializeField]
    private OnClickCallAction m_DoneButton;
    [SerializeField]
    private OnClickCallAction m_CopyButton;
    [SerializeField]
    private UISprite m_WindowSprite;
    [SerializeField]
    private UILabel m_Password;
    [SerializeField]
    private UILabel m_ID;
    [SerializeField]
    private UILabel m_Info2;

    PopupMessage m_PopupMessageWindow = null;
    
    /// <summary>
    /// Copies the displayed ID, not the password, to the clipboard, then shows a message whose OK
    /// button closes it.
    /// </summary>
    private void CopyPopup() {
		var text = "クリップボードにコピーしました。\n";
		ClipboardHelper.ClipBoard = m_ID.text;
        PopupMessage.Builder builder;
        builder = new PopupMessage.Builder();
        builder.setText(text);
        builder.addButton(PopupButton.typeOk, (x => {
            x.close();
        }));
        builder.open();
    }

    private void _Open(string pass_word, string limit_time)
    {
		m_Info2.text = "※引き継ぎIDは忘れないように必ずメモ等で残してください。\nこのIDとパスワードは" + limit_time + "まで有効です。";

		string user_change_id = String.Empty;

		System.Action get_user_change_id = null;
		// Declared before it is assigned so the lambda can hand itself to PopupError.GetHandler as
		// the retry action.
		get_user_change_id = () => {

			WaitIcon.Go(0.8f);
			dataContainer.Cm.setTask(dataContainer.Con.GetUserChangeId(
				(GetUserChangeIdRes) => {
					Debug.Log("GetUserChangeId Complete.\n");
					user_change_id = GetUserChangeIdRes.ChangeId;

					dataContainer.Cm.finish();
					WaitIcon.Stop();

					gameObject.SetActive(true);
					base.appear();
					m_Password.text = pass_word;
					m_ID.text = user_change_id;
				},
				PopupError.GetHandler(get_user_change_id),
				() => {
				},
				WaitIcon.Progress
			));
		};

		get_user_change_id();

        // These handlers are wired as soon as the request is sent, before any reply.
        m_DoneButton.m_Action = () =>
        {
			close();
        };
        m_CopyButton.m_Action = () =>
        {
            CopyPopup();
        };
    }

    void Awake() {
        gameObject.SetActive(false);
    }

	/// <summary>
	/// Closes only on Android or in the editors, while no wait icon is moving, when Escape is
	/// released.
	/// </summary>
	private void EscapeKeyAction() {
		if (Application.platform != RuntimePlatform.Android &&
			Application.platform != RuntimePlatform.WindowsEditor &&
			Application.platform != RuntimePlatform.OSXEditor ) return;

		if (WaitIcon.IsMoving()) return;

		if (m_PopupMessageWindow != null) return;

		if (Input.GetKeyUp(KeyCode.Escape) == false) {
			return;
		}

		close();
	}

	void Update() {
		EscapeKeyAction();
	}

	public override void close() {
		base.close();
	}
}
