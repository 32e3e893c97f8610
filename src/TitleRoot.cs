/*
 * Drives the title screen. Awake resets shared game state, clears leftover popups and stores a
 * device UUID, then Start launches a coroutine that fetches maintenance info while Update runs a
 * state machine. Once that coroutine sets MyMaintenanceFlg, Update shows the title, waits for the
 * client check and enables touch. A tap then moves INIT_WAIT to LOGIN, which starts the "Title"
 * connection and, when it finishes, loads DataCheck behind a fade. Button taps arrive through
 * PressCall_Click, which opens web views and popups and records in MyBackKeyAction what Escape
 * should close next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using MiniJSON;
using CalreTo.LordeNo;

public class TitleRoot : MonoBehaviour
{
	
	//—列挙子宣言
	//——————————-—–
	private enum STATE {
		/// <summary>
		/// Update starts in this state and stays in it until the maintenance coroutine finishes.
		/// CONNECT and CONNECT_WAIT form a side loop that returns to INIT.
		/// </summary>
		MAINTENANCE,
		INIT,
		INIT_WAIT,
		TITLE_CALL,
		LOGIN,
		LOGIN_WAIT,
		END,
		NEXT_SCENE,
		CONNECT,
		CONNECT_WAIT,
	}

	//—列挙子宣言
	//——————————-—–
	private enum BACKKEY_ACTION {
		/// <summary>
		/// Tells BackKeyAction what Escape does: WAIT toggles the exit window, WEBVIEW_CLOSE and
		/// POPUP_CLOSE close what PressCall_Click last opened, and NONE and ALERT_CLOSE make Escape
		/// do nothing.
		/// </summary>
		NONE,
		WAIT,
		WEBVIEW_CLOSE,
		POPUP_CLOSE,
		ALERT_CLOSE,
	}
	
	//—インスタンス参照
	//————————————–
	[SerializeField] ServerConnect MyServerConnect;
	[SerializeField] OnEventSendMessage MyTouchScreenOnEvent;
	[SerializeField] UILabel MyIDLabel;
	[SerializeField] GameObject MyALLObject;
	[SerializeField] GameObject MyButtonsObject;
	[SerializeField] GameObject MyVersionObject;
	[SerializeField] GameObject MyCompanyLogo;
	[SerializeField] GameObject MySupportMenubtn;
	[SerializeField] GameObject MyIDConnectBtn;
	[SerializeField] GameObject MyTouchScreenStartObject;
	[SerializeField] GameObject MyTitleAnimationStartObject;
	[SerializeField] GameObject MyGameServiceButtonObject;

	[SerializeField] UISprite MyGameServiceButtonSprite;

	private STATE MyState = STATE.MAINTENANCE;
	/// <summary>
	/// Set by _Maintenance when it ends, whether the fetch succeeded, failed or timed out. Update
	/// waits on it before leaving MAINTENANCE.
	/// </summary>
	private bool MyMaintenanceFlg = false;
	private BACKKEY_ACTION MyBackKeyAction = BACKKEY_ACTION.NONE;

	private GameObject MyWebViewObject;
	/// <summary>
	/// Last popup opened by the ID-connect or support-menu buttons; BackKeyAction closes it with
	/// PopupStackable.closeStack.
	/// </summary>
	private PopupStackable MyPopupIDWindow;

	/// <summary>
	/// Last GameService value the button sprite was drawn for. Because it starts at 0, a
	/// GameService of 0 triggers no redraw, and the sprite keeps whatever it already shows until
	/// the value changes.
	/// </summary>
	private int MyBeforeGameServiceState = 0;

	/// <summary>
	/// Touch Start Event
	/// </summary>
	public void Touch_Start()
	{
		// Taps count only while the title is waiting for input. During loading, login or
		// connecting they are ignored, so a second tap cannot start another login.
		if (MyState == STATE.INIT_WAIT) {
			MyState = STATE.LOGIN;
		}
	}

	/// <summary>
	/// ON Touch Event（Sprite）
	/// </summary>
	public void PressCall_Click(string code)
	{
		switch (code) {
		case "TitleBG":
			Touch_Start();
			break;
		case "AgreementButton":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyWebViewObject = Global.CreateWebViewObject();
			// The close callback sets WAIT once the web view closes. The assignment after Opening
			// makes Escape close the view while it is open.
			MyWebViewObject.GetComponent<WebViewPopup>().Opening(new WebViewPopup.InitialState().Set("利用規約", dataContainer.InfoURL + "webview_html/rules.html", ()=> {
				MyBackKeyAction = BACKKEY_ACTION.WAIT;
			}));
			MyBackKeyAction = BACKKEY_ACTION.WEBVIEW_CLOSE;
			break;
		case "ContactUsButton":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyWebViewObject = Global.CreateWebViewObject();
			MyWebViewObject.GetComponent<WebViewPopup>().Opening(new WebViewPopup.InitialState().Set("ヘルプ", dataContainer.InfoURL + "cms/help/12.php", ()=> {
				MyBackKeyAction = BACKKEY_ACTION.WAIT;
			}));
			MyBackKeyAction = BACKKEY_ACTION.WEBVIEW_CLOSE;
			break;
		case "InformationButton":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			Debug.Log(dataContainer.InfoURL + "webview_html/event/info_top.php");
			MyWebViewObject = Global.CreateWebViewObject();
			MyWebViewObject.GetComponent<WebViewPopup>().Opening(new WebViewPopup.InitialState().Set("お知らせ", dataContainer.InfoURL + "webview_html/event/news.php", ()=> {
				MyBackKeyAction = BACKKEY_ACTION.WAIT;
			}));
			MyBackKeyAction = BACKKEY_ACTION.WEBVIEW_CLOSE;
			break;
		case "CacheClearButton":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			CreateClearWindow();
			break;
		case "IDConnectButton":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// On OK, a confirmation popup asks again. Only Yes closes both popups, hands the
			// entered id and password to MyServerConnect and moves Update to CONNECT; the No
			// button has no handler here.
			MyPopupIDWindow = new PopupIdConnect.Builder ().setOnOk (delegate(PopupIdConnect x) {
				new PopupMessage.Builder().setText ("本当に引き継いでもよろしいですか？").addButton(PopupButton.typeNo).addButton(PopupButton.typeYes, delegate(PopupMessage x2) {
					x2.close();
					x.delayClose ();
					MyServerConnect.SetConnectID(x.id, x.pass);
					MyState = STATE.CONNECT;
				}).open ();
			}).open (); 
			MyBackKeyAction = BACKKEY_ACTION.POPUP_CLOSE;
			break;
		case "GameServiceButton":
			// MyBackKeyAction is left as it is. The button sprite follows
			// dataContainer.GameService through the check in INIT_WAIT.
			NativeGameService.GetInstance.ConnectAction ();
		break;
		case "SupportMenu":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// Same confirmation flow as IDConnectButton, using the support-menu popup's id and
			// pass.
			MyPopupIDWindow = new PopupSupportMenu.Builder ().setOnOk (delegate(PopupSupportMenu x) {
				new PopupMessage.Builder().setText ("本当に引き継いでもよろしいですか？").addButton(PopupButton.typeNo).addButton(PopupButton.typeYes, delegate(PopupMessage x2) {
					x2.close();
					x.delayClose ();
					MyServerConnect.SetConnectID(x.id, x.pass);
					MyState = STATE.CONNECT;
				}).open ();
			}).open (); 
			MyBackKeyAction = BACKKEY_ACTION.POPUP_CLOSE;
			break;
		case "IdCopyButton":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// The stored display ID goes into ClipboardHelper and, through a TextEditor select-all
			// and copy, into the system copy buffer. With no dispID key saved, both receive an
			// empty string.
			ClipboardHelper.ClipBoard = PlayerPrefs.HasKey("dispID") ? "" + PlayerPrefs.GetString("dispID") : "";
			string str = PlayerPrefs.HasKey("dispID") ? "" + PlayerPrefs.GetString("dispID") : "";
			var text = new TextEditor();
			text.content = new GUIContent(str);
			text.SelectAll();
			text.Copy();
			break;
		default:
			break;
		}
	}
	
	private long m_FrileSize=0;
	private long m_CheckData=0;

	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
		// Resets game variables and destroys every child under both popup roots, so popups left
		// from a previous scene do not cover the title.
		dataContainer.GameVariableInit();
        LoadingIcon.Instance.Clear();

        // 最前面のポップアップ
        foreach (Transform t in FrontmostCamera.instance.popupRoot)
        {
            Destroy(t.gameObject);
        }

        // エラー用の最前面のポップアップ
        foreach (Transform t in ErrorCamera.instance.popupRoot)
        {
            Destroy(t.gameObject);
        }
        
		Application.targetFrameRate = Global.DefaultFPS;
		// The whole title UI stays hidden and touch input stays disabled until Update leaves
		// MAINTENANCE.
		Global.SetActiveCompletion(MyALLObject, false);
		FadeManager.Instance.Set(FadeManager.FadeColor.BLACK);
		FadeManager.Instance.Wait(false);
		LoadingIcon.Instance.OFF();

		// A UUID is generated only on first launch and saved, so Deviceinfo stays the same across
		// launches as long as the PlayerPrefs entry exists.
		if(!PlayerPrefs.HasKey("UUID"))
		{
			Guid guid = Guid.NewGuid();
	        string uuid = guid.ToString();
			PlayerPrefs.SetString("UUID",uuid);
			PlayerPrefs.Save();
		}
		dataContainer.Deviceinfo = PlayerPrefs.GetString("UUID");
		dataContainer.RootPath = Application.persistentDataPath;
		
		// Each saved volume overrides MyPageData only when its key exists; otherwise the current
		// value is kept.
		if(PlayerPrefs.HasKey("BGMVol")) {
			MyPageData.m_BGMVolume = PlayerPrefs.GetFloat("BGMVol");
		}
		if(PlayerPrefs.HasKey("SEVol")) {
			MyPageData.m_SEVolume = PlayerPrefs.GetFloat("SEVol");
		}
		if(PlayerPrefs.HasKey("VoiceVol")) {
			MyPageData.m_VoiceVolume = PlayerPrefs.GetFloat("VoiceVol");
		}

		MyPageData.m_LoginAfterNews = true;
		MyTouchScreenOnEvent.enabled = false;
	}
	
	/// <summary>
	/// 開始
	/// </summary>
	void Start ()
	{
		FadeManager.Instance.Wait(false);

		// With no dispID key saved, the ID label is left empty.
		MyIDLabel.text = PlayerPrefs.HasKey("dispID") ? "ID: " + PlayerPrefs.GetString("dispID") : "";
		MyState = STATE.MAINTENANCE;
		MyMaintenanceFlg = false;
		// Runs alongside Update, which stays in MAINTENANCE until the coroutine sets
		// MyMaintenanceFlg.
		StartCoroutine("_Maintenance");
		MyBackKeyAction = BACKKEY_ACTION.NONE;


		// ゲームサービスのボタン
		float MyWidth = ((Screen.width / GameData.MyScreenRateH) - 960.0f) / 2.0f;
		Vector3 workVec3 = MySupportMenubtn.transform.localPosition;
		Vector3 workPos = new Vector3 (workVec3.x + MyWidth, workVec3.y, workVec3.z);
		MySupportMenubtn.transform.localPosition = workPos;
		Vector3 workVec3IDConnect = MyIDConnectBtn.transform.localPosition;
		Vector3 workPosIDConnect =new Vector3 (workVec3IDConnect.x + MyWidth, workVec3IDConnect.y, workVec3IDConnect.z);
		MyIDConnectBtn.transform.localPosition = workPosIDConnect;
		Vector3 workVec3Version = MyVersionObject.transform.localPosition;
		Vector3 workPosVersion = new Vector3 (workVec3Version.x - MyWidth, workVec3Version.y, workVec3Version.z);
		MyVersionObject.transform.localPosition = workPosVersion;
		Vector3 workVec3Company= MyCompanyLogo.transform.localPosition;
		Vector3 workPosCompany = new Vector3 (workVec3Company.x - MyWidth, workVec3Company.y, workVec3Company.z);
		MyCompanyLogo.transform.localPosition = workPosCompany;
		Vector3 workVec3GameService = MyGameServiceButtonObject.transform.localPosition;
		Vector3 workPosGameService = new Vector3 (workVec3GameService.x + MyWidth, workVec3GameService.y, workVec3GameService.z);
		MyGameServiceButtonObject.transform.localPosition = workPosGameService;

	}

	/// <summary>
	/// メンテナンス情報を取得し、メンテナンス中であればメンテナンスシーンへ遷移
	/// メンテナンス情報の取得ができなかった場合はそのままゲームを開始する
	/// </summary>
	IEnumerator _Maintenance() {
		// Appending the current ticks as a query value makes every request URL different.
		using (WWW www = new WWW("https://maintenance.example/mainte/metaInfo.json?day="+DateTime.Now.Ticks))
		{
			// The timeout restarts whenever progress changes, so the loop ends only when the
			// download completes or after 10 seconds without progress. For example, if progress
			// sticks at 0.5, the wait ends 10 s after it reached 0.5.
			float exitTime = Time.realtimeSinceStartup + 10.0f;
			float progress = 0.0f;
			do
			{
				if (progress != www.progress) {
					progress = www.progress;
					exitTime = Time.realtimeSinceStartup + 10.0f;
					Debug.Log (String.Format("MENTENANCE : {0}%", progress));
				}
				yield return null;
				
			} while (www.isDone == false && Time.realtimeSinceStartup < exitTime);
			
			// On a timeout or error this whole block is skipped: there is no maintenance check,
			// the server URLs are not set here, and the title carries on.
			if (www.isDone && string.IsNullOrEmpty(www.error) == true)
			{
				IList list;
				string maintenanceStr = "0";
				// Accepts either a single object or an array by wrapping a lone object in
				// brackets. An empty response text is wrapped as an empty array.
				if(string.IsNullOrEmpty(www.text) || www.text[0] != '[')
					list = (IList)Json.Deserialize("["+www.text+"]");
				else
					list = (IList)Json.Deserialize(www.text);

				// An empty list leaves "0". With several entries the last one wins. Any entry
				// missing either key forces "1" with an empty message.
				foreach (IDictionary dic in list)
				{
					if(dic.Contains("maintenance") && dic.Contains("message"))
					{
						maintenanceStr = dic["maintenance"].ToString();
						// Escaped \n sequences in the message become real line breaks.
						Global.MaintenaceMessage = dic["message"].ToString().Replace("\\n","\n");
					}
					else
					{
						maintenanceStr = "1";
						Global.MaintenaceMessage = "";
					}
				}

				// サーバURLを設定する
				dataContainer.serverUrl = "https://cdn.example/lordeno_data_5/AssetBundle/android/";
				dataContainer.XUIResourceURL = "https://cdn.example";
				// Any value other than "0" counts as maintenance, for example "1" or "2".
				if( maintenanceStr.CompareTo("0") != 0 )
				{
					SceneManager.LoadScene("Maintenance");
				}
			}
		}

		MyMaintenanceFlg = true;
	}

	/// <summary>
	/// 戻る動作の管理
	/// </summary>
	private void BackKeyAction()
	{
		// Called only from INIT_WAIT when Escape is released. The close cases return to WAIT, so
		// the next press opens the exit window.
		switch (MyBackKeyAction)
		{
		case BACKKEY_ACTION.NONE:
			break;
		case BACKKEY_ACTION.WAIT:
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if(!ApplicationExitWindow.isActive()) {
				ApplicationExitWindow.Open();
			} else {
				ApplicationExitWindow.Close();
			}
			break;
		case BACKKEY_ACTION.WEBVIEW_CLOSE:
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyWebViewObject.GetComponent<WebViewPopup>().Close();
			MyBackKeyAction = BACKKEY_ACTION.WAIT;
			break;
		case BACKKEY_ACTION.POPUP_CLOSE:
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			PopupStackable.closeStack (MyPopupIDWindow);
			MyBackKeyAction = BACKKEY_ACTION.WAIT;
			break;
		case BACKKEY_ACTION.ALERT_CLOSE:
			// Escape is ignored while the cache prompt is open; its buttons restore WAIT through
			// the _close action.
			break;
		default:
			break;
		}
	}

	private void CreateClearWindow()
	{
		string Messege = "キャッシュを削除しますか？\n削除するとディスク残容量が増える場合や、\nゲーム進行不能の問題が解消される場合があります\n削除後はコンテンツの再ダウンロードが発生します";
		// No restores WAIT right away. Yes clears the asset cache first and restores WAIT only
		// when the result popup is dismissed.
		Action _close = ()=> {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			MyBackKeyAction = BACKKEY_ACTION.WAIT;
		};
		Action _clean = ()=> {
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			StartCoroutine (_CleanCache(_close));
		};
		new PopupMessage.Builder().setText(Messege)
			.addButton(PopupButton.typeNo, delegate(PopupMessage x) {
				x.close();
				_close();
			}).addButton(PopupButton.typeYes, delegate(PopupMessage x) {
				x.close();
				_clean();
			}).open();
		MyBackKeyAction = BACKKEY_ACTION.ALERT_CLOSE;
	}

	private IEnumerator _CleanCache(Action _close)
	{
		yield return Caching.CleanCache();
		// After the cache is cleared, the OK button closes this popup and calls _close, which
		// plays the tap sound and returns Escape to WAIT.
		new PopupMessage.Builder().setText("キャッシュを削除しました。")
			.addButton(PopupButton.typeOk, delegate(PopupMessage x) {
				x.close();
				_close();
			}).open();
	}


	/// <summary>
	/// 更新
	/// </summary>
	void Update ()
	{
		// Each frame handles one state. LOGIN, END and CONNECT run once and move on; the other
		// states poll until their condition holds.
		switch(MyState){
		case STATE.MAINTENANCE:
			if(MyMaintenanceFlg == true)
			{
				// Shows the title and its animation but keeps the buttons, the touch prompt and
				// the game service button hidden until the client check in INIT passes.
				Global.SetActiveCompletion(MyALLObject, true);
				Global.SetActiveCompletion(MyButtonsObject, false);
				Global.SetActiveCompletion(MyTitleAnimationStartObject, true);
				Global.SetActiveCompletion(MyTouchScreenStartObject, false);
				Global.SetActiveCompletion(MyGameServiceButtonObject, false);
				CommonAudio.PlayBGM(CommonAudio.BGM.OPENING, true);
				MyServerConnect.Initialize();
				MyState = STATE.INIT;
			}
			break;
		case STATE.INIT:
			// Once the client check passes, the buttons and tap input appear and Escape starts
			// toggling the exit window. The saved GAME_SERVICE preference is read only while
			// GameService is still 0, and native init runs for values 0 or 1.
			if(MyServerConnect.isCheckClient() == true)
			{
				Debug.Log ("PartyTrack - Android");
				Partytrack.start(0, "PARTYTRACK_APP_KEY");
				Global.SetActiveCompletion(MyButtonsObject, true);
				Global.SetActiveCompletion(MyTouchScreenStartObject, true);
				MyTouchScreenOnEvent.enabled = true;
				MyState = STATE.INIT_WAIT;
				MyBackKeyAction = BACKKEY_ACTION.WAIT;
				StartCoroutine(dataContainer.uploadDebugLog());
				Global.SetActiveCompletion(MyGameServiceButtonObject, true);
				MyBeforeGameServiceState = 0;
				if (dataContainer.GameService == 0) {
					dataContainer.GameService = PlayerPrefs.GetInt ("GAME_SERVICE", 0);
					if (dataContainer.GameService == 0 || dataContainer.GameService == 1) {
						NativeGameService.GetInstance.Init ();
					}
				}
				
			}
			break;
		case STATE.INIT_WAIT:
			// Redraws the button only when GameService changes: 1 shows the on sprite, and any
			// other value shows the off sprite.
			if (MyBeforeGameServiceState != dataContainer.GameService) {
				if (dataContainer.GameService == 1) {
					MyGameServiceButtonSprite.spriteName = "tx_m_game_btn_android_on";
				} else {
					MyGameServiceButtonSprite.spriteName = "tx_m_game_btn_android_off";
				}
				MyBeforeGameServiceState = dataContainer.GameService;
			}
			if (Input.GetKeyUp(KeyCode.Escape)){
				BackKeyAction();
				return;
			}
			break;
		case STATE.LOGIN:
			// LOGIN lasts one frame: it hides the tap prompt and starts the "Title" connection.
			StartCoroutine(dataContainer.setGeneralTime());
			LoadingIcon.Instance.ON();
			Global.SetActiveCompletion(MyTouchScreenStartObject, false);
			MyServerConnect.ConnectStart("Title");
			MyState = STATE.TITLE_CALL;
			break;
		case STATE.TITLE_CALL:
			// A titleCall of -1 means no voice has played yet. MyPageData.m_Navi values 0, 1 and 2
			// pick the voice, other values play none, and the state advances either way.
			if (MyServerConnect.m_isCache == true) {
				if (MyServerConnect.titleCall == - 1 && MyPageData.m_Navi == 0) {
					MyServerConnect.titleCall = CommonAudio.PlayVOICE (CommonAudio.VOICE.TITLE_CALL);
				} else if(MyServerConnect.titleCall == -1 && MyPageData.m_Navi == 1){
					MyServerConnect.titleCall = CommonAudio.PlayVOICE(CommonAudio.VOICE.TITLE_CALL_COCORO);
				}else if(MyServerConnect.titleCall == -1 && MyPageData.m_Navi == 2){
					MyServerConnect.titleCall = CommonAudio.PlayVOICE(CommonAudio.VOICE.TITLE_CALL_LEAFIA);
				}
				MyState = STATE.LOGIN_WAIT;
			}
			break;
		case STATE.LOGIN_WAIT:
			if(MyServerConnect.IsFinished() == true)
			{
				MyState = STATE.END;
			}
			break;
		case STATE.END:
				// NEXT_SCENE calls SetActivation(true) once the 0.4 s fade-out reports isEnd.
				SceneController.LoadSceneAsync("DataCheck", false);
				FadeManager.Instance.FadeOut(0.4f);
				MyState = STATE.NEXT_SCENE;
			break;
		case STATE.NEXT_SCENE:
			if (FadeManager.Instance.isEnd) {
				SceneController.SetActivation (true);
			}
			break;
		case STATE.CONNECT:
			LoadingIcon.Instance.ON();
			MyServerConnect.ConnectStart("ConnectID");
			MyState = STATE.CONNECT_WAIT;
			break;
		case STATE.CONNECT_WAIT:
			if(MyServerConnect.IsFinished() == true)
			{
				LoadingIcon.Instance.OFF();
				// Both outcomes show a popup that closes the stack. The connection is then reset
				// and the state returns to INIT, which reruns the client check and re-enables the
				// title.
				if(MyServerConnect.isTakeover() == true)
				{

					new PopupMessage.Builder().setTitle("完了")
						.setText("[000000]データ引き継ぎが完了しました。\nもどるボタンでタイトル画面に戻ってください。")
					.addButton(PopupButton.typeBack, (x) => {
						PopupStackable.closeStack(0);
					}).open ();
				}else {
					new PopupMessage.Builder ().setTitle ("完了")
						.setText ("[000000]引き継ぎIDまたはパスワードに\n間違いがあります。")
						.addButton (PopupButton.typeBack, (x) => {
							PopupStackable.closeStack (0);
						}).open ();
				}
				MyServerConnect.Initialize();
				MyState = STATE.INIT;
			}
			break;
		}
		
	}

	void OnDestroy()
	{
		// Removes a web view that is still open when the title is torn down.
		Destroy(MyWebViewObject);
		MyWebViewObject = null;
	}
}
