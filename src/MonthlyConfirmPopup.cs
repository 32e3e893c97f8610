/*
 * Confirmation popup for a monthly purchase. Set stores the confirm callback, plays a tap sound
 * and shows the popup. The pay button destroys the popup and then runs that callback, while cancel
 * only destroys it.
 */
using UnityEngine;

public class MonthlyConfirmPopup : PopupBase {
	public static GameObject Instance { get { return PopupBase.load<PopupBase>("Prefabs/MyPage/Shop/MonthlyConfirmPopup").gameObject; } }
	private enum STATE {
		INIT,
		WAIT,
		END,
	}
	private STATE	MyState;
	private System.Action	MyAction;

	public void PressCall_Click (string code) {
		switch (code) {
			case "CancelButton":
				CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
				Destroy(gameObject);
				break;
			case "PayButton":
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				// Unity defers Destroy to the end of the frame, so MyAction still runs after this
				// call.
				Destroy(gameObject);
				MyAction();
				break;
		}
	}

	public void Set (System.Action onClick) {
		MyAction = onClick;
		CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
		appear();
	}

	private void Awake () {
		init();
	}

	private void Update () {
		switch (MyState) {
		case STATE.INIT:
			break;
		case STATE.WAIT:
			if (Input.GetKeyUp(KeyCode.Escape)) {
				PressCall_Click("Button_OK");
			}
			break;
		case STATE.END:
			break;
		}
	}
}
