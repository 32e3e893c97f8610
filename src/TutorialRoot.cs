/*
 * Routes the player through the tutorial by reading the saved tutorial phase every frame. INIT and
 * the _END phases move the saved phase on, two of them also sending a tracking event. The other
 * phases load their scene through _LoadFunc, which starts an async load on the first call and
 * requests activation on later calls. The order is agreement, first download, prologue, story 1,
 * battle, story 2, unit select, story 3, name entry, then the login scene, and tutorial skip jumps
 * from INIT straight to unit select.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialRoot : MonoBehaviour {
	private enum STATE : int {
		INIT,
		LOAD,
		TRANS,
	}

	STATE MyState;

	/// <summary>
	/// The name is used only on the first call in this instance; later calls activate whichever
	/// load was started then.
	/// </summary>
	private void _LoadFunc(string name)
	{
		switch (MyState) {
		case STATE.INIT:
			SceneController.LoadSceneAsync (name, false);
			MyState = STATE.TRANS;
			break;
		case STATE.LOAD:
			break;
		case STATE.TRANS:
			SceneController.SetActivation (true);
			break;
		}
	}

	/// <summary>
	/// Falls back to Title without a connection and to DataCheck when the first data check is not
	/// done. A NONE phase becomes INIT so Update starts from the beginning.
	/// </summary>
	void Awake()
	{
		Application.targetFrameRate = Global.DefaultFPS;

		if (!dataContainer.Connecting) {
			SceneManager.LoadScene ("Title");
		} 

		if (Global.Get_TutorialPhase() == Global.TUTORIAL_STATE.NONE) {
			Global.Save_TutorialPhase(Global.TUTORIAL_STATE.INIT);
		}

		if (!Global.firstDataCheck) {
			SceneManager.LoadScene ("DataCheck");
		} 

		MyState = STATE.INIT;
	}

	// Use this for initialization
	void Start () {
		LoadingIcon.Instance.OFF();
	}
	
	// Update is called once per frame
	void Update () {

		switch (Global.Get_TutorialPhase()) {

		case Global.TUTORIAL_STATE.INIT:
			if(!Global.TutorialSkip){
				Global.Save_TutorialPhase(Global.TUTORIAL_STATE.AGREEMENT);
			}
			else
			{
				Global.Save_TutorialPhase(Global.TUTORIAL_STATE.UNIT_SELECT);
			}
			break;

		case Global.TUTORIAL_STATE.AGREEMENT:
			_LoadFunc("Tutorial_Agreement");
			break;
		case Global.TUTORIAL_STATE.AGREEMENT_END:
			Partytrack.sendEvent(31005);
			Global.Save_TutorialPhase(Global.TUTORIAL_STATE.FIRST_DL);

			break;
		case Global.TUTORIAL_STATE.FIRST_DL:
			_LoadFunc("FirstDownload");
			break;
		case Global.TUTORIAL_STATE.FIRST_DL_END:
			Global.Save_TutorialPhase(Global.TUTORIAL_STATE.PROLOGUE);
			break;
		case Global.TUTORIAL_STATE.PROLOGUE:
			_LoadFunc("Prologue");
			break;
		case Global.TUTORIAL_STATE.PROLOGUE_END:
			Global.Save_TutorialPhase(Global.TUTORIAL_STATE.STORY1);
			break;
		case Global.TUTORIAL_STATE.STORY1:
			_LoadFunc("Story");
			break;
		case Global.TUTORIAL_STATE.STORY1_END:
			Global.Save_TutorialPhase(Global.TUTORIAL_STATE.BATTLE);
			break;
		case Global.TUTORIAL_STATE.BATTLE:
			_LoadFunc("BattleLoad");
			break;
		case Global.TUTORIAL_STATE.BATTLE_END:
			Global.Save_TutorialPhase(Global.TUTORIAL_STATE.STORY2);
			break;
		case Global.TUTORIAL_STATE.STORY2:
			_LoadFunc("Story");
			break;
		case Global.TUTORIAL_STATE.STORY2_END:
			Global.Save_TutorialPhase(Global.TUTORIAL_STATE.UNIT_SELECT);
			break;
		case Global.TUTORIAL_STATE.UNIT_SELECT:
			_LoadFunc("Tutorial_SelectUnit");
			break;
		case Global.TUTORIAL_STATE.UNIT_SELECT_END:
			Global.Save_TutorialPhase(Global.TUTORIAL_STATE.STORY3);
			break;
		case Global.TUTORIAL_STATE.NAME_ENTRY:
			_LoadFunc("Tutorial_NameEntry");
			break;
		case Global.TUTORIAL_STATE.NAME_ENTRY_END:
			Partytrack.sendEvent(31008);
			Global.Save_TutorialPhase(Global.TUTORIAL_STATE.END);
			break;
		case Global.TUTORIAL_STATE.STORY3:
			_LoadFunc("Story");
			break;
		case Global.TUTORIAL_STATE.STORY3_END:
			Global.Save_TutorialPhase(Global.TUTORIAL_STATE.NAME_ENTRY);
			break;

		// Runs on every frame spent in END, not just once, alongside the repeated activation
		// request.
		case Global.TUTORIAL_STATE.END:
			//ノイズフィールド完了ミッションの初回フラグ初期化
			Global.Save_PanelMissionTutorialIsFirst();
			_LoadFunc("Tutorial_Login");
			break;

		// NONE and any phase not listed above restart at INIT.
		case Global.TUTORIAL_STATE.NONE:
		default:
			Global.Save_TutorialPhase(Global.TUTORIAL_STATE.INIT);
			break;
		}


	}
}
