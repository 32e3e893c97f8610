/*
 * Drives a card-effect preview scene through a connection state machine. Start builds the
 * connection objects in the shared dataContainer. Update then steps mStat only when the connect
 * manager's update returns true, running first authentication, then login, then loading either an
 * XUI layout or a card image from disk. Each network step's success callback sets the next state,
 * and each error handler is given a lambda that reruns the same step.
 */
using System;
using System.Security.Cryptography;
using CalreTo.LordeNo;
using LitJson.CalreTo;
using UnityEngine;
using Ionic.Zip;
using UnityEngine.SceneManagement;
using System.Collections;

public class CardEffectEdit : MonoBehaviour {

	[SerializeField]
	public bool m_MCard;

	[SerializeField]
	public UITexture m_MCardTexture;

	[SerializeField]
	public GameObject[] m_MBG;

	[SerializeField]
	public string card_id = "1";

	[SerializeField]
	public int pixel_size = 256;

	// 通信ステータス
	private enum STAT {
		INIT,
		FIRST_AUTH_WAIT,
		LOGIN_BEGIN,
		LOGIN_WAIT,
		UPDATE,
		END,
		LOAD,
	};

	
	/// <summary>
	/// Update advances INIT, LOGIN_BEGIN and LOAD; the network callbacks move the WAIT states on;
	/// UPDATE is the final idle state.
	/// </summary>
	private STAT mStat = STAT.INIT;

	private static System.Action sCallback = null;

	/// <summary>
	/// Must run before the first Update, which dereferences dataContainer.Cm; connection errors are
	/// routed to the connect manager's default handler.
	/// </summary>
	void Start()
	{ 
		// 通信素材の作成

		dataContainer.BaseURL = "http://203.0.113.10:10180";
		dataContainer.XUIResourceURL = "http://203.0.113.10:10690";

		{	
			LitJson.CalreTo.ConnectManager cm = new LitJson.CalreTo.ConnectManager();
			CalreTo.LordeNo.Connecter con = new CalreTo.LordeNo.Connecter(dataContainer.BaseURL);
			
			con.ErrorHandler = new RpcoderErrorHandler(cm.defaultErrorHandler);
			
			dataContainer.Cm = cm;
			dataContainer.Con = con;
			dataContainer.Connecting = true;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The WAIT states have no case, so they idle here until a success callback changes mStat.
		if (dataContainer.Cm.update()) {
			switch (mStat) {
			case STAT.INIT:
				FirstAuth ();
				mStat = STAT.FIRST_AUTH_WAIT;
				break;
			case STAT.LOGIN_BEGIN:
				Login ();
				mStat = STAT.LOGIN_WAIT;
				break;
			case STAT.LOAD:
				{
					if (m_MCard == false) {
						XUIManager.getInstance().loadXml("XUI/editor/LargeCardTest.xml", false);
					} else {
						// Started by name, so renaming GetMCardData breaks this call without a
						// compile error.
						StartCoroutine("GetMCardData");
					}

					for(int n = 0; n < m_MBG.Length; n++) {
						// Background objects are shown only in card-image mode.
						m_MBG[n].SetActive(m_MCard);
					}
					// Leaving LOAD at once ensures the layout or image is loaded only once.
					mStat = STAT.UPDATE;
					break;
				}
			case STAT.UPDATE:
				break;
			default:
				break;
			}
		}
		dataContainer.Cm.update ();
	}
	
	// 通信アイテム
	// 最初の動作
	private void FirstAuth ()
	{
		dataContainer.Con.setClientVersion(dataContainer.ClientVer.ToString ());
		
		// A new key pair is made on each attempt, including retries; only the public half is
		// exported (false) and sent Base64-encoded, and the reply's shared value is decrypted with
		// the private half.
		dataContainer.Rsa = new RSACryptoServiceProvider ();
		lock(dataContainer.EncodedPublicKey)
		{
			dataContainer.EncodedPublicKey = Convert.ToBase64String (dataContainer.Rsa.ExportCspBlob (false));
		}
		
		dataContainer.Cm.setTask (dataContainer.Con.FirstAuth (dataContainer.EncodedPublicKey,
		                                                       (faRes) => {
			string sessionId = faRes.SessionId;
			string shared = faRes.Shared;
			
			string decodedShared = string.Empty;
			dataContainer.Con.setSessionId (sessionId);
			
			byte[] query = Convert.FromBase64String (shared);
			try {
				// False selects PKCS#1 v1.5 padding; if decryption throws, the exception is
				// swallowed and setSharedKey receives string.Empty.
				byte[] resolved = dataContainer.Rsa.Decrypt (query, false);
				decodedShared = System.Text.Encoding.UTF8.GetString (resolved);
			} catch (Exception exce) {
				
			}
			dataContainer.Con.setSharedKey (decodedShared);
			
			Debug.Log ("SetSharedKey");
			dataContainer.Cm.finish ();		
			
			// リソースロードを先にしておく
			dataContainer.load ();
			
			mStat = STAT.LOGIN_BEGIN;
		}, PopupError.GetHandler (() => {
			// リトライ
			FirstAuth ();
		})));
	}
	
	// ログイン
	private void Login ()
	{
		// Login always uses this fixed account ID and device type 0.
		dataContainer.AccountID = "12";
		dataContainer.Devicetype = 0;
		
		dataContainer.Cm.setTask (dataContainer.Con.Login (dataContainer.AccountID,
		                                                   dataContainer.Devicetype, dataContainer.Deviceinfo,
		                                                   (loginRes) => {
			// Set before Rescode is checked, so Update starts loading even when an error popup is
			// about to send the user back to Title.
			mStat = STAT.LOAD;
			
			dataContainer.BestSupportUserName = loginRes.BestSupportUserName;
			dataContainer.SupportCount = loginRes.SupportCount;
			dataContainer.SupportFp = loginRes.SupportFp;
			dataContainer.UserExpTbl = loginRes.UserExpTbl.ToArray ();
			dataContainer.ExpTbl = loginRes.ExpTbl.ToArray ();
			dataContainer.NovelChar = loginRes.NovelChar.ToArray ();

			dataContainer.ChatRoomId = loginRes.ChatRoomId;
			dataContainer.ChatRoomName = loginRes.ChatRoomName;
			dataContainer.ChatRoomInfo = string.Empty;
			dataContainer.ChatRoomType = loginRes.ChatRoomType;
			dataContainer.Cm.finish ();
			
			Action load_level_title = () => {
				// 応急処置
				SceneManager.LoadScene ("Title");
			};
			switch (loginRes.Rescode) {
			case (int)CalreTo.LordeNo.LoginResponse.ResultCode.NO_ERROR:
				Global.After3DTimeNotification();
				break;
			// INVALID_ACCOUNTID falls through to INVALID_ACCOUNT and shares its popup; any other
			// code except NO_ERROR gets the generic failure popup; each popup returns to Title on
			// OK.
			case (int)CalreTo.LordeNo.LoginResponse.ResultCode.INVALID_ACCOUNTID:
				// 改竄等がある場合
			case (int)CalreTo.LordeNo.LoginResponse.ResultCode.INVALID_ACCOUNT:
				// マイページ通信に失敗した場合
				{
					new PopupMessage.Builder()
						.setText ("アカウント情報に不備があります。\nお問い合わせを行なってください。")
							.addButton (PopupButton.typeOk, (x) => {
							x.close ();
							// タイトルに戻す
							load_level_title.Invoke ();
						}).open ();
				} break;
			default:
			{
				new PopupMessage.Builder ()
						.setText ("通信に失敗しました。\nタイトル画面に戻ります。")
							.addButton (PopupButton.typeOk, (x) => {
							x.close ();
							// OKだったらタイトルに戻す。okしか選択肢だしてない。
							load_level_title.Invoke ();
						}).open ();
			}break;
			}
		}, PopupError.GetHandler (() => { 
				// リトライ
				Login(); 
			})));
	}


	IEnumerator GetMCardData() {

		// The card_id is put into the file name; for example "1" reads tx_chr_m_1.png from
		// AssetBundle/CardImage/M under Application.dataPath.
		string url = "file://" + Application.dataPath+"/AssetBundle/CardImage/M/tx_chr_m_"+card_id+".png";
		WWW www = new WWW(url);

		// Pauses the coroutine until the file has been read, so the texture is assigned only after
		// loading finishes.
		yield return www;

		m_MCardTexture.mainTexture = www.texture;
	}
}
