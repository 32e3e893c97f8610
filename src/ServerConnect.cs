/*
 * Drives the startup connection to the game server as a state machine that Update steps each
 * frame, with all connection objects kept on the static dataContainer. Initialize builds the
 * connection manager and connecter, starts RSA key generation on a worker thread and sets the
 * version-check step. That check only records its outcome in bCheckClient. First authentication
 * begins when ConnectStart supplies a code. Each step queues one request through dataContainer.Cm
 * and moves to its _WAIT state, and the response callback picks the next state. After
 * authentication the flow runs to the tutorial, an account takeover, or login followed by the
 * help-message fetch, and callers poll IsFinished, isTakeover and isCheckClient for the outcome.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;
using System.Linq;

using CalreTo.LordeNo;

public class ServerConnect : MonoBehaviour
{
	/// <summary>
	/// Update does work only in the states without _WAIT; a _WAIT state holds the machine still
	/// until a callback or another call moves it on.
	/// </summary>
	private enum STATE : int
	{
		NON = 0,
		CHECK,											// バージョンチェック
		CHECK_WAIT,										// バージョンチェック通信中
		FIRSTAUTH,										// ファーストオーソリ
		FIRSTAUTH_WAIT,									// ファーストオーソリ通信中
		MAINTENANCE,									// メンテナンス
		MAINTENANCE_WAIT,								// メンテナンス中
		TUTORIAL,										// チュートリアルへ
		TUTORIAL_WAIT,									// チュートリアルへ中
		CONNECTID,										// データ引継ぎDo
		CONNECTID_WAIT,									// データ引継ぎDo中
		LOGIN,											// ログインストア
		LOGIN_WAIT,										// ログインストア通信中
		MASTERDATA,										// マスターデータ
		MASTERDATA_WAIT,								// マスターデータ通信中
		FINISH,
	}

	/// <summary>
	/// Initialize and ConnectStart overwrite this starting value.
	/// </summary>
	STATE MyState = STATE.FIRSTAUTH;

	/// <summary>
	/// Steers FirstAuth's callback: "Tutorial" leads to login, "ConnectID" to takeover, and "Title"
	/// or any other value, null included, to the saved-data path.
	/// </summary>
	private string Code;

	/// <summary>
	/// Id and password sent by ConnectID for the takeover; they stay empty unless SetConnectID is
	/// called first.
	/// </summary>
	private string change_id = String.Empty;
	private string change_pass = String.Empty;

	/// <summary>
	/// True only when the takeover response returns result code 0.
	/// </summary>
	private bool bTakeover;

	private System.Threading.Thread Thread;
	/// <summary>
	/// Set by the worker thread once the public key string is written; Update holds FIRSTAUTH until
	/// it is true.
	/// </summary>
	private bool bEncodedPublicKey;

	/// <summary>
	/// True once the version check returns any result code other than 102.
	/// </summary>
	private bool bCheckClient;

	public bool m_isCache = false;

	/// <summary>
	/// Voice handle checked by Tutorial; the tutorial scene loads only when this voice is not
	/// playing.
	/// </summary>
	public int titleCall = -1;

	public ServerConnect()
	{

	}

	/// <summary>
	/// Clears any earlier connection manager before replacing it. The 2048-bit RSA key is made on a
	/// separate thread so the frame loop keeps running meanwhile. Devicetype 0 is what the version
	/// check and login send.
	/// </summary>
	public void Initialize()
	{
		if(dataContainer.Cm != null)
			dataContainer.Cm.Clear();
		dataContainer.Cm = new LitJson.CalreTo.ConnectManager();
		dataContainer.Con = new CalreTo.LordeNo.Connecter(dataContainer.BaseURL);
		dataContainer.Con.ErrorHandler = new CalreTo.LordeNo.RpcoderErrorHandler(dataContainer.Cm.defaultErrorHandler);

		// Update returns at once, and both tutorial scenes fall back to Title, while this flag is
		// false.
		dataContainer.Connecting = true;

		dataContainer.Con.setClientVersion(dataContainer.ClientVer.ToString());

		bEncodedPublicKey = false;
		Thread = new System.Threading.Thread(_RSAInit);
		Thread.Start();

		dataContainer.Devicetype = 0;

		setState(STATE.CHECK);
	}
	/// <summary>
	/// Only queues first authentication; Update sends the request once the RSA key is ready.
	/// </summary>
	public void ConnectStart(string code)
	{
		Code = code;
		setState(STATE.FIRSTAUTH);
	}

	public bool IsFinished()
	{
		return (MyState == STATE.FINISH);
	}

	public void SetConnectID(string id, string pass)
	{
		change_id = id;
		change_pass = pass;
	}

	public bool isTakeover()
	{
		return bTakeover;
	}

	public bool isCheckClient()
	{
		return bCheckClient;
	}

	public void SaveDataDelete()
	{
		dataContainer.saveDelete();
	}

	private void setState(STATE state)
	{
		MyState = state;
	}

	/// <summary>
	/// Runs on the worker thread started by Initialize. Only the public part is exported
	/// (ExportCspBlob(false)) and Base64-encoded for FirstAuth to send. The flag is set after the
	/// key string, so Update never sees the flag without the key.
	/// </summary>
	private void _RSAInit()
	{
		dataContainer.Rsa = new System.Security.Cryptography.RSACryptoServiceProvider(2048);
		lock (dataContainer.EncodedPublicKey) {
			dataContainer.EncodedPublicKey = Convert.ToBase64String(dataContainer.Rsa.ExportCspBlob(false));
		}
		bEncodedPublicKey = true;
	}

	/// <summary>
	/// Result code 102 opens an update popup whose button opens the store URL from the response,
	/// and any other code sets bCheckClient. Either way the state stays CHECK_WAIT, and a network
	/// error retries this method through the PopupError handler.
	/// </summary>
	private void CheckClientVersion()
	{
		setState(STATE.CHECK_WAIT);

		dataContainer.Cm.setTask(
			dataContainer.Con.CheckClientVersion(dataContainer.ClientVer, dataContainer.Devicetype,
				delegate(CheckClientVersionResponse Response) {
					Debug.Log("CheckClientVersion Complete");
					dataContainer.Cm.finish();

					if (Response.Rescode == 102) {
						(new PopupMessage.Builder())
							.setText("[000000]新しいバージョンがあります。\nストアでアップデートを行ってください。")
							.addButton(PopupButton.typeUpdate, delegate(PopupMessage x){
								Application.OpenURL(Response.Storeurl);
							}).open();
					} else {
						bCheckClient = true;
					}
				},
				PopupError.GetHandler(() => CheckClientVersion())
			)
		);
	}

	/// <summary>
	/// The response carries a session id and a shared key encrypted to the sent public key. That
	/// key is decrypted with PKCS#1 v1.5 padding (Decrypt with false) and read as UTF-8. If
	/// decryption throws, the exception is only logged and an empty string is passed to
	/// setSharedKey.
	/// </summary>
	private void FirstAuth()
	{
		setState(STATE.FIRSTAUTH_WAIT);

		LoadingIcon.Instance.ON();

		dataContainer.Cm.setTask(
			dataContainer.Con.FirstAuth(dataContainer.EncodedPublicKey,
				delegate(FirstAuthResponse Response) {
					Debug.Log("FirstAuth Complete");
					dataContainer.Cm.finish();

					//王国の転生先
					string kingUrl = Response.KingUrl;
					// A null or empty KingUrl leaves any stored value in PlayerPrefs unchanged.
					if(kingUrl != null && kingUrl != String.Empty)
					{
						PlayerPrefs.SetString("KingUrl",kingUrl);
						PlayerPrefs.Save();
					}


					string id = Response.SessionId;
					dataContainer.Con.setSessionId(id);

					string shared = Response.Shared;
					byte[] base64 = Convert.FromBase64String(shared);
					string key = string.Empty;

					try {
						byte[] bkey = dataContainer.Rsa.Decrypt(base64, false);
						key = System.Text.Encoding.UTF8.GetString(bkey);
					} catch (Exception e) {
						Debug.Log(e);
					}

					dataContainer.Con.setSharedKey(key);
					Debug.Log("SetSharedKey");

					// After loading saved data, an account that is not logged in goes to the
					// tutorial and a logged-in one goes to login.
					switch (Code) {
					default:
					case "Title":
						dataContainer.load();
						m_isCache = true;
						Debug.Log(dataContainer.AccountID);
						if (!dataContainer.IsLogin()) {
							setState(STATE.TUTORIAL);
						} else {
							setState(STATE.LOGIN);

							// A CrossKing value of 3, written by a takeover that found no usable
							// pkey, also places the CrossKing prefab at the origin.
							int crosskingFlag = PlayerPrefs.GetInt("CrossKing", 0);
							if (crosskingFlag == 3)
							{
								GameObject prefab = Resources.Load("Prefabs/CrossKing") as GameObject;
								GameObject obj = Instantiate(prefab,new Vector3(0,0 , 0), Quaternion.identity);
							}
						}
						break;
					case "Tutorial":
						setState(STATE.LOGIN);
						break;
					case "ConnectID":
						setState(STATE.CONNECTID);
						break;
					}
				},
				PopupError.GetHandler(() => FirstAuth())
				)
		);
	}

	/// <summary>
	/// Loads the Maintenance scene and ends in FINISH; MAINTENANCE_WAIT is set only in passing.
	/// </summary>
	private void Maintenance()
	{
		setState(STATE.MAINTENANCE_WAIT);

		SceneManager.LoadScene("Maintenance");

		setState(STATE.FINISH);
	}

	/// <summary>
	/// While the titleCall voice plays, the state stays TUTORIAL and Update calls this again each
	/// frame until the voice stops.
	/// </summary>
	private void Tutorial()
	{
		/* --- チュートリアル分岐 仮 ---*/
		if(!CommonAudio.isPlayVOICE(titleCall)){
			setState(STATE.TUTORIAL_WAIT);
			SceneManager.LoadScene("Tutorial");
			setState(STATE.FINISH);
		}
	}

	/// <summary>
	/// On result 0 the new account id is saved, the tutorial is marked ended and every page
	/// tutorial is cleared. A CrossKing value of 0 becomes 3 when pkey is null, empty or "-1", and
	/// 2 otherwise. Every response ends in FINISH, and isTakeover tells which outcome occurred.
	/// </summary>
	private void ConnectID()
	{
		setState(STATE.CONNECTID_WAIT);

		LoadingIcon.Instance.ON();

		dataContainer.Cm.setTask(
			dataContainer.Con.DoUserChange(change_id, change_pass, dataContainer.Deviceinfo,
				delegate(DoUserChangeResponse Response) {
					dataContainer.Cm.finish();

					if (Response.Rescode == 0) {
						int crosskingFlag = PlayerPrefs.GetInt("CrossKing", 0);
						if (crosskingFlag == 0)
						{
							string pkey = PlayerPrefs.GetString("pkey");
							if(pkey == null)
							{
								PlayerPrefs.SetInt("CrossKing", 3);
							}
							else if(pkey == string.Empty)
							{
								PlayerPrefs.SetInt("CrossKing", 3);
							}
							else if(pkey == "-1")
							{
								PlayerPrefs.SetInt("CrossKing", 3);
							}
							else
							{
								PlayerPrefs.SetInt("CrossKing", 2);
							}
							PlayerPrefs.Save();
						}
						dataContainer.AccountID = Response.AccountId.ToString();
						dataContainer.save();

						Global.Save_TutorialPhase(Global.TUTORIAL_STATE.END);

						MyPageTutorialData.AllTutorialClear();

						bTakeover = true;
					} else {
						bTakeover = false;
					}

					setState(STATE.FINISH);
				},
				PopupError.GetHandler(() => ConnectID())
			)
		);
	}

	/// <summary>
	/// Sends the account id with one comma-joined device string in this order: apk size, device
	/// info, screen as WxH (e.g. 1080X1920), Android ID, OS, model, a fixed version string and the
	/// device id. Response fields are stored before the code is checked. Code 0 moves on to
	/// MASTERDATA; codes 1 and 3, 103 and any other code show a popup whose OK button returns to
	/// Title, with 103 first deleting local save data.
	/// </summary>
	private void Login()
	{
		setState(STATE.LOGIN_WAIT);

		string device_id = string.Empty;
		string device_os = string.Empty;
		string device_model = string.Empty;
		string device_version = string.Empty;
		string device_androidid = string.Empty;

		// デバイス情報取得
		AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");  
		AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");  
		AndroidJavaObject obj_Call = obj_Activity.Call<AndroidJavaObject> ("getContentResolver");  
		AndroidJavaClass cls_Secure = new AndroidJavaClass ("android.provider.Settings$Secure");  
		device_androidid = cls_Secure.CallStatic<string> ("getString", obj_Call, "android_id"); 

		// With GmsCheck 0 the device id is the Android ID; otherwise it is the advertising id,
		// unless limit ad tracking is on, in which case the Android ID is used.
		if(PlayerPrefs.GetInt("GmsCheck",0) == 0){
			device_id = device_androidid;
		}
		else {
			AndroidJavaClass cls_OriginalActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject obj_OriginalActivity = cls_OriginalActivity.GetStatic<AndroidJavaObject>("currentActivity");

			AndroidJavaClass cls_AIDClient = new AndroidJavaClass("com.google.android.gms.ads.identifier.AdvertisingIdClient");
			AndroidJavaObject obj_AIDInfo = cls_AIDClient.CallStatic<AndroidJavaObject>("getAdvertisingIdInfo", obj_OriginalActivity);
			bool isLimitAdTrackingEnabled = obj_AIDInfo.Call<bool>("isLimitAdTrackingEnabled");
			if(isLimitAdTrackingEnabled){
				device_id = device_androidid;
			}  
			else{  
				device_id = obj_AIDInfo.Call<string>("getId").ToString();    
			}
		}

		device_os = SystemInfo.operatingSystem;
		device_model = SystemInfo.deviceModel;
		device_version = "100107";

		// On Android, Application.dataPath points at the APK, so this is the package size; any
		// exception gives "-1".
		string apkSize;
		try{
			System.IO.FileInfo apkFileInfo = new System.IO.FileInfo (Application.dataPath);
			if(apkFileInfo != null){
				apkSize = apkFileInfo.Length.ToString();
			}else{
				apkSize = "-1";
			}
		}catch{
			apkSize =  "-1";
		}

		// データ送信
		LoadingIcon.Instance.ON();

		dataContainer.Cm.setTask(
			dataContainer.Con.Login(dataContainer.AccountID, dataContainer.Devicetype, apkSize + "," + dataContainer.Deviceinfo + "," + Screen.width + "X" + Screen.height + "," + device_androidid + "," + device_os + "," + device_model + "," + device_version +"," +device_id,
				delegate(LoginResponse Response) {
					Debug.Log("Login Complete");
					dataContainer.Cm.finish();

					dataContainer.BestSupportUserName = Response.BestSupportUserName;
					dataContainer.SupportCount = Response.SupportCount;
					dataContainer.SupportFp = Response.SupportFp;

					dataContainer.UserExpTbl = Response.UserExpTbl.ToArray ();
					dataContainer.ExpTbl = Response.ExpTbl.ToArray ();
					dataContainer.NovelChar = Response.NovelChar.ToArray ();

					dataContainer.ChatRoomId = Response.ChatRoomId;
					dataContainer.ChatRoomName = Response.ChatRoomName;
					dataContainer.ChatRoomInfo = string.Empty;
					dataContainer.ChatRoomType = Response.ChatRoomType;

					dataContainer.UserSetting = Response.UserSetting[0];

					dataContainer.VisitedList = Response.VisitedList.ToArray();

					switch (Response.Rescode) {
					case 0:
						Global.After3DTimeNotification();

						setState (STATE.MASTERDATA);
						break;
					case 1:
					case 3:
						LoadingIcon.Instance.OFF();
						(new PopupMessage.Builder())
							.setText("アカウント情報に不備があります。\nお問い合わせを行なってください。")
							.addButton(PopupButton.typeOk, delegate(PopupMessage x){
								x.close();
								SceneManager.LoadScene("Title");
							}).open();
						break;
					case 103:
						SaveDataDelete();
						LoadingIcon.Instance.OFF();
						(new PopupMessage.Builder())
							.setText("この端末のIDが引継ぎで使用されました。\n新しくゲームを開始します。")
							.addButton(PopupButton.typeOk, delegate(PopupMessage x){
								x.close();
								SceneManager.LoadScene("Title");
							}).open();
						break;
					default:
						LoadingIcon.Instance.OFF();
						(new PopupMessage.Builder())
							.setText("通信に失敗しました。\nタイトル画面に戻ります。")
							.addButton(PopupButton.typeOk, delegate(PopupMessage x){
								x.close();
								SceneManager.LoadScene("Title");
							}).open();
						break;
					}
				},
				PopupError.GetHandler()
			)
		);

		// Runs right after the request is queued, not in the callback, so the saved tutorial phase
		// is deleted whatever the login result.
		Global.Delete_TutorialPhase();
	}


	/// <summary>
	/// Parses HelpMessage.txt as a JSON list and keeps its first entry on result 0; any other code
	/// stores an empty container. Both outcomes end in FINISH, and LOGIN_WAIT is reused as the
	/// waiting state.
	/// </summary>
	private void GetHelpMessage()
	{
		setState(STATE.LOGIN_WAIT);

		LoadingIcon.Instance.ON();

		dataContainer.Cm.setTask(
			dataContainer.Con.GetLayoutXml("HelpMessage.txt",
				delegate(GetLayoutXmlResponse res) {
					LoadingIcon.Instance.OFF();

					switch(res.Rescode)
					{
					default:
						dataContainer.MyHelpMessageContainer = new dataContainer.HelpMessageContainer ();
						setState(STATE.FINISH);
						break;
					case 0:
						List<dataContainer.HelpMessageContainer> hmcList = LitJson.JsonMapper.ToObject<List<dataContainer.HelpMessageContainer>>(res.XmlData);
						dataContainer.MyHelpMessageContainer = hmcList.First();
						setState(STATE.FINISH);
						break;
					}
				},
				PopupError.GetHandler(() => GetHelpMessage())
			)
		);

	}

	// Update is called once per frame
	void Update()
	{
		// No step runs unless a connection is active, the manager's update returns true and the
		// public key string is no longer empty.
		if (!dataContainer.Connecting) {
			return;
		}

		if (!dataContainer.Cm.update()) {
			return;
		}

		if (dataContainer.EncodedPublicKey == string.Empty) {
			return;
		}

		switch (MyState) {
		case STATE.NON:
			break;
		case STATE.CHECK:
			CheckClientVersion();
			break;
		case STATE.FIRSTAUTH:
			// Holds first authentication until the worker thread has finished exporting the key.
			if (bEncodedPublicKey) {
				FirstAuth();
			}
			break;
		case STATE.MAINTENANCE:
			Maintenance();
			break;
		case STATE.TUTORIAL:
			Tutorial();
			break;
		case STATE.CONNECTID:
			ConnectID();
			break;
		case STATE.LOGIN:
			Login();
			break;
		case STATE.MASTERDATA:
			GetHelpMessage();
			break;
		case STATE.FINISH:
			break;
		}
	}
}
