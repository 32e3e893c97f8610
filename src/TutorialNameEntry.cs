/*
 * Runs the tutorial name-entry screen: it loads a character and a background asset bundle, fades
 * in, and lets the player type a name, confirming it in a popup before sending it to the server.
 * Update steps from LOAD through OPEN to WAIT. A successful name response sets END, which saves
 * the name and tutorial phase, starts an async load of the Tutorial scene behind a fade-out and
 * activates it once the fade ends. Escape closes the open confirmation popup through
 * BackKeyAction.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using System;
  using CalreTo.LordeNo;

public class TutorialNameEntry : MonoBehaviour {

	private enum STATE : int{
		LOAD,
		OPEN,
		WAIT,
		END,
		ASYNC,
		TRANS,
		TITLE,
		TITLE_LOAD,
		TITLE_TRANS
	}

	private enum BACKKEY_ACTION
	{
		NONE,
		CONFIRMATION,
		ERROR
	}

	private STATE MyState;
	private BACKKEY_ACTION MyBackKeyAction;

	[SerializeField]
	private AssetBundleLoadObject MyCharacterAssetBundleLoadObject;
	[SerializeField]
	private AssetBundleLoadObject MyBGAssetBundleLoadObject;

	[SerializeField]
	private GameObject MyConnectButtonObject_False;
	[SerializeField]
	private GameObject MyConnectButtonObject_True;
	[SerializeField]
	private UIInput MyNameEntryInput;

	[SerializeField]
	private GameObject MyNameEntryConfirmationPopupPrefab;

	/// <summary>
	/// Created when Enter opens the popup; ConfirmationWindowClose and OnDestroy destroy it.
	/// </summary>
	private GameObject MyNameEntryConfirmationPopupObject;

	/// <summary>
	/// "Random" fills the field with a fixed preset name. "Enter" opens the confirmation popup with
	/// the current text; its accept callback closes the popup and sends the name, and its cancel
	/// callback only closes it. Other codes are ignored.
	/// </summary>
	public void PressCall_Click(string code)
	{
		switch (code) {
		case "Random":
			CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
			MyNameEntryInput.value = "ウィル";
			break;
		case "Enter":
			CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
			MyNameEntryConfirmationPopupObject = GameObject.Instantiate (MyNameEntryConfirmationPopupPrefab);
            MyNameEntryConfirmationPopupObject.GetComponent<NameEntryConfirmationPopup>().Opening(
				new NameEntryConfirmationPopup.InitialState().Set( MyNameEntryInput.value ,delegate {
					ConfirmationWindowClose ();
					CheckUserName ();
				}, delegate {
					ConfirmationWindowClose ();
				})
				);

			MyBackKeyAction = BACKKEY_ACTION.CONFIRMATION;
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Rewrites $ to its full-width form on every change, then shows the active send button only
	/// when the trimmed text has at least one character. For example, "  " trims to length 0, so
	/// the disabled button stays shown.
	/// </summary>
	public void OnChange_Input()
	{
		MyConnectButtonObject_False.SetActive (true);
		MyConnectButtonObject_True.SetActive (false);

		MyNameEntryInput.value = StringAssist.Wide (MyNameEntryInput.value);

		if (MyNameEntryInput.value.Trim ().Length >= 1) {
			MyConnectButtonObject_False.SetActive (false);
			MyConnectButtonObject_True.SetActive (true);
		}
	}

	/// <summary>
	/// Result 0 stores the returned name in dataContainer and PlayerPrefs and sets END. Any other
	/// code shows a rejected-word popup and leaves the state at WAIT so the player can try another
	/// name. Network errors retry this method through the PopupError handler.
	/// </summary>
	private void CheckUserName()
	{
		LoadingIcon.Instance.ON();

		dataContainer.Cm.setTask(
			dataContainer.Con.TutorialSetUserName (dataContainer.AccountID, MyNameEntryInput.value,
				delegate(TutorialSetUserNameResponse res) {
					dataContainer.Cm.finish();

					if(res.Rescode == 0)
					{
						dataContainer.Username = res.UserName;
						PlayerPrefs.SetString("userName", res.UserName);
						PlayerPrefs.Save();

						MyState = STATE.END;
					}
					else
					{
						LoadingIcon.Instance.OFF();

						(new PopupMessage.Builder())
							.setText("不正なワードが含まれております。")
							.addButton(PopupButton.typeOk, delegate(PopupMessage x){
								x.close();
							}).open();
					}
				},
				PopupError.GetHandler(() => CheckUserName())
			)
		);
	}

	/// <summary>
	/// With the confirmation popup open, Back plays the tap sound and closes it; in ERROR it only
	/// resets to NONE.
	/// </summary>
	private void BackKeyAction()
	{
		switch (MyBackKeyAction) {
		case BACKKEY_ACTION.NONE:
			break;
		case BACKKEY_ACTION.CONFIRMATION:
			CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
			ConfirmationWindowClose ();
			break;
		case BACKKEY_ACTION.ERROR:
			MyBackKeyAction = BACKKEY_ACTION.NONE;
			CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
			break;
		}
	}

	/// <summary>
	/// Hands a failed bundle load to the asset bundle manager's retry list and retry window.
	/// </summary>
	private void CreateErrorAssetBundleWindow(AssetBundleLoadBase assetBundleLoad){
		Global.assetBundleManager.AddRetryList (assetBundleLoad);		
		Global.assetBundleManager.RetryWindow (assetBundleLoad, AssetBundleManager.GOTO_SCENE.TITLE, delegate() {
			//タイトルに戻る前提だからやる必要がない
		});
	}

	private void ConfirmationWindowClose(){
		Destroy(MyNameEntryConfirmationPopupObject);
		MyBackKeyAction = BACKKEY_ACTION.NONE;
	}

	/// <summary>
	/// A missing connection loads Title, but the rest of Awake still runs in this frame.
	/// </summary>
	void Awake()
	{
		Application.targetFrameRate = Global.DefaultFPS;

		if (!dataContainer.Connecting) {
			SceneManager.LoadScene("Title");
		}
			
		MyBackKeyAction = BACKKEY_ACTION.NONE;
	}

	// Use this for initialization
	void Start () {

		// The fade is held while both bundles load; Update leaves LOAD only when both report
		// isDone.
		FadeManager.Instance.Wait(true);
		MyCharacterAssetBundleLoadObject.Load (Global.GetStoryChrImageUrl (0), new string[]{ "chr000" }, CreateErrorAssetBundleWindow, false);
		MyBGAssetBundleLoadObject.Load (Global.GetStoryBgImageUrl (1), new string[]{ "bg01" }, CreateErrorAssetBundleWindow, false);
	}

	// Update is called once per frame
	void Update () {
		// No state advances on frames where the connection manager's update returns false.
		if (!dataContainer.Cm.update ()) {
			return;
		}

		switch (MyState) {

		case STATE.LOAD:
			if (MyCharacterAssetBundleLoadObject.isDone && MyBGAssetBundleLoadObject.isDone) {
				MyState = STATE.OPEN;
			}
			break;
		case STATE.OPEN:
			FadeManager.Instance.FadeIn (0.4f);
			MyConnectButtonObject_False.SetActive (true);
			MyConnectButtonObject_True.SetActive (false);
			MyState = STATE.WAIT;
			break;
		case STATE.WAIT:
			if (Input.GetKeyUp (KeyCode.Escape)) {
				BackKeyAction();
				return;
			}
			break;
		case STATE.END:
			// NAME_ENTRY_END is saved before the Tutorial scene activates, so TutorialRoot resumes
			// from that phase.
			Global.Save_TutorialName(MyNameEntryInput.value);
			SceneController.LoadSceneAsync ("Tutorial" , false);
			Global.Save_TutorialPhase(Global.TUTORIAL_STATE.NAME_ENTRY_END);
			FadeManager.Instance.FadeOut (0.4f);
			MyState = STATE.TRANS;
			break;
		case STATE.ASYNC:
			break;
		// Activation is requested on every frame after the fade-out ends.
		case STATE.TRANS:
			if (FadeManager.Instance.isEnd) {
				SceneController.SetActivation (true);
			}
			break;
		}

	}

	void OnDestroy()
	{
		MyNameEntryConfirmationPopupPrefab = null;
		Destroy (MyNameEntryConfirmationPopupObject);
		MyNameEntryConfirmationPopupObject = null;
	}
}
