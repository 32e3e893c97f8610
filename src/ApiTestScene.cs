/*
 * Drives a test scene through first authentication, login and loading of an XUI debug layout, all
 * against the shared dataContainer. Start sets the server URLs and creates a ConnectManager and a
 * Connecter, whose errors go to the manager's default handler. Update moves mStat forward only on
 * frames where Cm.update() returns true. Each request method queues its call with Cm.setTask, and
 * its success callback calls Cm.finish() and sets the next state, so Login runs only after
 * FirstAuth has succeeded. Errors go to a PopupError handler built with a lambda that re-runs the
 * same request.
 */
using CalreTo.LordeNo;
using LitJson;
using LitJson.CalreTo;
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ApiTestScene : MonoBehaviour
{
    /// <summary>
    /// The wait states have no case in Update, so the machine idles in them until a response
    /// callback changes mStat.
    /// </summary>
    enum STAT
    {
        INIT,
        FIRST_AUTH_WAIT,
        LOGIN_BEGIN,
        LOGIN_WAIT,
        UPDATE,
        END,
        LOAD,
    }
    /// <summary>
    /// Starts at INIT, the enum's default value, so the first frame on which update returns true
    /// begins FirstAuth.
    /// </summary>
    STAT mStat;
	
	void Start () {
        dataContainer.BaseURL = "http://192.168.24.217:10380";
        dataContainer.XUIResourceURL = "http://192.168.24.217:10390";

        dataContainer.Cm = new ConnectManager();
        dataContainer.Con = new Connecter("http://192.168.24.217:10380");
        dataContainer.Con.ErrorHandler = new RpcoderErrorHandler(dataContainer.Cm.defaultErrorHandler);
        dataContainer.Connecting = true;
    }
	
	void Update () {
        if (dataContainer.Cm.update()) {
            switch (mStat)
            {
                case STAT.INIT:
                    FirstAuth();
                    mStat = STAT.FIRST_AUTH_WAIT;
                    break;

                case STAT.LOGIN_BEGIN:
                    Login();
                    mStat = STAT.LOGIN_WAIT;
                    break;

                case STAT.LOAD:
                    XUIManager.getInstance().loadXml("XUI/debug/ApiTest.xml");
                    mStat = STAT.UPDATE;
                    break;

                case STAT.UPDATE:
                    break;
            }
        }
        // This second call runs on every frame, whatever the first call returned.
        dataContainer.Cm.update();
	}

    void FirstAuth() {
        dataContainer.Con.setClientVersion( dataContainer.ClientVer.ToString() );

        // A fresh RSA key pair is made on each attempt; ExportCspBlob(false) exports only the
        // public part, which is Base64-encoded and sent to the server.
        dataContainer.Rsa = new RSACryptoServiceProvider();
        lock( dataContainer.EncodedPublicKey ) { 
            dataContainer.EncodedPublicKey = Convert.ToBase64String( dataContainer.Rsa.ExportCspBlob( false ) ); // 公開鍵情報を base64エンコード
        }

        dataContainer.Cm.setTask(
            dataContainer.Con.FirstAuth(
        		dataContainer.EncodedPublicKey,
        		delegate( FirstAuthResponse faRes ) {
                    string sessionId = faRes.SessionId;
                    string encShared = faRes.Shared;
                    string SharedKey = string.Empty;

        			// コネクターにセッションIDを保存
        			dataContainer.Con.setSessionId( sessionId );
        			byte[] cipherbytes;
        			cipherbytes = Convert.FromBase64String( encShared );

        			// 復号化して
        			try {
        				// The false argument selects PKCS#1 v1.5 padding rather than OAEP, so the
        				// server must encrypt the shared key the same way.
        				byte[] decodedbytes = dataContainer.Rsa.Decrypt( cipherbytes, false );
        				
        				// コネクターに暗号鍵を保存
        				SharedKey = System.Text.Encoding.UTF8.GetString( decodedbytes );
        			}
        			catch( System.Exception ) {

        			}
                    // If Decrypt threw, the catch leaves SharedKey at its initial value, and that
                    // value is still stored here.
                    dataContainer.Con.setSharedKey(SharedKey);
                    Debug.Log("SetSharedKey");

        			dataContainer.Cm.finish();

                    //ここでload！！！
        
                    dataContainer.load();
        
        			// Set last, after finish and load, so the next Update sends Login.
        			mStat = STAT.LOGIN_BEGIN;
        		},
                PopupError.GetHandler(() => FirstAuth())
            )
        );
    }

    void Login() {
        // Both fields are overwritten with fixed values, so every login from this scene sends the
        // same account and device type.
        dataContainer.AccountID = "7";
        dataContainer.Devicetype = 0;
        dataContainer.Cm.setTask(
            dataContainer.Con.Login(
                dataContainer.AccountID,
                dataContainer.Devicetype,
                dataContainer.Deviceinfo,
            delegate( LoginResponse loginRes ) {


                // Set before Rescode is checked, so the debug layout still loads on the next
                // update even when a popup is about to send the player to Title.
                mStat = STAT.LOAD;

                dataContainer.BestSupportUserName = loginRes.BestSupportUserName;
                dataContainer.SupportCount = loginRes.SupportCount;
                dataContainer.SupportFp = loginRes.SupportFp;
                // Only the first entry is kept; an empty collection would throw here.
                dataContainer.FirstLoginData = loginRes.FirstLoginData[0];

                // The response lists are copied into arrays for the container.
                dataContainer.UserExpTbl = loginRes.UserExpTbl.ToArray();
                dataContainer.ExpTbl = loginRes.ExpTbl.ToArray();
                dataContainer.NovelChar = loginRes.NovelChar.ToArray();

                dataContainer.ChatRoomId = loginRes.ChatRoomId;
                dataContainer.ChatRoomName = loginRes.ChatRoomName;
                dataContainer.ChatRoomInfo = string.Empty;
                dataContainer.ChatRoomType = loginRes.ChatRoomType;


                dataContainer.Cm.finish();

                System.Action load_level_title = () => {
                    UnityEngine.SceneManagement.SceneManager.LoadScene( "Title" );
                };

                // Rescode 0 goes on to the notification step. Codes 1 and 3 show a popup saying
                // the account information is incomplete, and any other code shows a popup saying
                // communication failed. In both popups, OK closes the popup and loads the Title
                // scene.
                switch( loginRes.Rescode ) {
                case 0:
                    Global.After3DTimeNotification();
                    break;

                case 1:
                case 3:
                    new PopupMessage.Builder()
                        .setText( "アカウント情報に不備があります。\nお問い合わせを行なってください。" )
                        .addButton( PopupButton.typeOk, (PopupMessage x) => { x.close(); load_level_title(); } )
                        .open();
                    break;
                default:
                    new PopupMessage.Builder()
                        .setText( "通信に失敗しました。\nタイトル画面に戻ります。" )
                        .addButton( PopupButton.typeOk, (PopupMessage x) => { x.close(); load_level_title(); } )
                        .open();
                    break;
                }
            },
            PopupError.GetHandler(() => Login())
            )
        );
    }
}
