/*
 * Runs the terms-of-use consent screen with an Update state machine and a separate back-key mode.
 * OPEN pops up the consent window and enters WAIT. In WAIT, the Escape key acts according to
 * MyBackKeyAction, which the buttons switch between closing the web view, closing the confirmation
 * and returning to Title. Accepting through the confirmation leads to END, which loads Tutorial in
 * the background, saves AGREEMENT_END and switches scenes once the fade-out ends. Declining, or
 * pressing back in plain WAIT, goes to Title the same way.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using SA.Common.Pattern;


public class TutorialAgreement : MonoBehaviour 
{
    enum STATE
    {
        OPEN,
        WAIT,
        END,
        ASYNC,
        TRANS,
 
        TITLE,
        TITLE_LOAD,
        TITLE_TRANS,
    }
    /// <summary>
    /// Picks what the Escape key does while the screen is in WAIT.
    /// </summary>
    enum BACKKEY_ACTION
    {
        NONE,
        WAIT,
        AGREEMENT,
        CONFIRMATION
    }
    private STATE MyState;
    private BACKKEY_ACTION MyBackKeyAction;

    private GameObject MyWebViewObject;

    [SerializeField]
    private GameObject MyConsentWindowObject;
    [SerializeField]
    private GameObject MyConfirmationCameraObject;
    [SerializeField]
    private GameObject MyConfirmationWindowObject;

    public void PressCall_Click(string code)
    {
        switch (code)
        {
            case "Agreement":
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                // A new web view is created on each press; its close callback sets the back-key
                // mode back to WAIT.
                MyWebViewObject = Global.CreateWebViewObject();
                MyWebViewObject.GetComponent<WebViewPopup>().Opening(
                    new  WebViewPopup.InitialState().Set(
                        "利用規約",
                        dataContainer.InfoURL + "webview_html/rules.html",
                        ()=>{
                            MyBackKeyAction = BACKKEY_ACTION.WAIT;
                        }));
                // Set after Opening, so a back press while the terms are shown closes the web view
                // instead of leaving the screen.
                MyBackKeyAction = BACKKEY_ACTION.AGREEMENT;
                break;
            case "ConsentNo":
                CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
                AgreementEnd(false);
                break;
            case "ConsentYes":
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                // A back press while the confirmation is open closes it rather than leaving.
                MyBackKeyAction = BACKKEY_ACTION.CONFIRMATION;
                MyConfirmationCameraObject.SetActive(true);
                Global.PopUpObject(MyConfirmationWindowObject);
                break;
            case "ConfirmationNo":
                CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
                ConfirmationClose();
                break;
            case "ConfirmationYes":
                CommonAudio.PlaySE(CommonAudio.SE.MAIN_MENU_TAP);
                AgreementEnd(true);
                break;
        }
    }
    /// <summary>
    /// Acts only in WAIT, so once a choice has moved the state on, later taps are ignored. true
    /// leads to END and false to TITLE.
    /// </summary>
    public void AgreementEnd(bool result)
    {
        if (MyState == STATE.WAIT)
        {
            if (result)
            {
                MyState = STATE.END;
            }
            else
            {
                MyState = STATE.TITLE;
            }
        }
    }
    /// <summary>
    /// Hides the confirmation by turning off its camera and sets back presses to return to Title
    /// again.
    /// </summary>
    private void ConfirmationClose()
    {
        MyBackKeyAction = BACKKEY_ACTION.WAIT;
        MyConfirmationCameraObject.SetActive(false);
    }
	/// <summary>
	/// In WAIT mode a back press returns to Title; in AGREEMENT mode it closes the web view; in
	/// CONFIRMATION mode it closes the confirmation. NONE ignores it.
	/// </summary>
	private void BackKeyAction()
	{
        switch (MyBackKeyAction)
        {
            case BACKKEY_ACTION.NONE:
                break;
            case BACKKEY_ACTION.WAIT:
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                MyState = STATE.TITLE;
                break;
            case BACKKEY_ACTION.AGREEMENT:
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                MyWebViewObject.GetComponent<WebViewPopup>().Close();
                MyBackKeyAction = BACKKEY_ACTION.WAIT;
                break;
            case BACKKEY_ACTION.CONFIRMATION:
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                ConfirmationClose();
                break;
        }
	}
    void Awake()
	{
		Application.targetFrameRate = Global.DefaultFPS;

		if(dataContainer.Connecting == false)
		{
			//TITLE
			SceneManager.LoadScene("Title");
        }

        MyBackKeyAction = BACKKEY_ACTION.NONE;
        MyConfirmationCameraObject.SetActive(false);

        // The prefab is created when the stored value is 0, which is also the result when the key
        // is absent.
        int i = PlayerPrefs.GetInt("CrossKing", 0);

        if (i == 0)
        {
            GameObject crossKingObject = Instantiate(Resources.Load("Prefabs/CrossKing") as GameObject, new Vector3(0, 0, 0), Quaternion.identity);
        }
	}
    /// <summary>
    /// Update()
    /// </summary>
    void Update()
    {
        switch (MyState)
        {
            // Runs once: fades in, pops up the consent window and turns on back-key handling.
            case STATE.OPEN:
                FadeManager.Instance.FadeIn(0.4f);
                Global.PopUpObject(MyConsentWindowObject);

                MyState = STATE.WAIT;
                MyBackKeyAction = BACKKEY_ACTION.WAIT;
                break;
            case STATE.WAIT:
                if (Input.GetKeyUp(KeyCode.Escape)) {
                    BackKeyAction();
                    return;
                }
                break;
            case STATE.END:
                // The scene loads with activation off; TRANS turns activation on only after the
                // fade-out ends, so the switch happens on a dark screen.
                SceneController.LoadSceneAsync("Tutorial", false);
                Global.Save_TutorialPhase(Global.TUTORIAL_STATE.AGREEMENT_END);
                FadeManager.Instance.FadeOut(0.4f);
                MyState = STATE.TRANS;
                break;
            case STATE.ASYNC:
                break;
            case STATE.TRANS:
                if(FadeManager.Instance.isEnd){
                    SceneController.SetActivation(true);
                }
                break;
            // Uses the same delayed-activation pattern as END, but for Title.
            case STATE.TITLE:
                SceneController.LoadSceneAsync("Title", false);
                FadeManager.Instance.FadeOut(0.4f);
                MyState = STATE.TITLE_TRANS;
                break;
            case STATE.TITLE_LOAD:
                break;
            case STATE.TITLE_TRANS:
                if(FadeManager.Instance.isEnd){
                    SceneController.SetActivation(true);
                }
                break;
            default:
                break;
        }
    }
    void OnDestroy()
    {
        Object.Destroy(MyWebViewObject);
        MyWebViewObject = null;
    }
}
