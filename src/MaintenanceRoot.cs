/*
 * Shows the maintenance screen. Start loads the loading atlas and background and puts the
 * maintenance message in the label; Update fades in, then reveals the character once the atlas has
 * loaded. Buttons route through PressCall_Click to web views, the support-menu popup, a
 * cache-clear confirmation, ID copy and the quit window. MyBackKeyAction records what is on top,
 * so Escape, read only in the WAIT state, closes that overlay or toggles the quit window. The
 * web-view and cache-popup close paths set it back to WAIT.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// メンテナンス画面クラス
/// </summary>
public class MaintenanceRoot : MonoBehaviour
{

	/// <summary>
	/// CSによるステート管理
	/// </summary>
	private enum STATE
	{
		/// <summary>
		/// INIT fades in once, LOAD waits for the atlas, and WAIT handles the back key.
		/// </summary>
		INIT = 0,
		LOAD,
		WAIT,
	}
	private STATE MyState;
	
	/// <summary>
	/// バックキー処理
	/// </summary>
	private enum BACKKEY_ACTION
	{
		/// <summary>
		/// Tells the back key which overlay to act on; WAIT is the default and toggles the quit
		/// window. ALERT_CLOSE has no case in BackKeyAction, so the back key does nothing while the
		/// cache popups are open.
		/// </summary>
		NONE = 0,
		WAIT,
		WEBVIEW_CLOSE,
		POPUP_CLOSE,
		ALERT_CLOSE,
	}
	private BACKKEY_ACTION MyBackKeyAction;

	/// <summary>
	/// UI設定
	/// </summary>
	[SerializeField]
	private UILabel MyMessageLabel;

	[SerializeField]
	private CharacterIntroduce MyCharacterIntroduce;

	[SerializeField]
	private AssetBundleLoadAtlas MyAssetBundleLoadAtlas;
	[SerializeField]
	private AssetBundleLoadObject MyAssetBundleLoadObject;

	/// <summary>
	/// Webview設定
	/// </summary>
	private GameObject MyWebViewObject;

	/// <summary>
	/// Support-menu popup, kept so the back key can close it through PopupStackable.closeStack.
	/// </summary>
	private PopupStackable MyPopupIDWindow;

	#region BUTTON

	/// <summary>
	/// ボタンイベント設定
	/// </summary>
	public void PressCall_Click(string code)
	{
		// code is the button identifier string passed in by the UI event; unmatched codes are
		// ignored.
		switch(code)
		{
			// Each web-view case creates a new web view object, stores it for the back key and
			// sets WEBVIEW_CLOSE. Its close callback restores WAIT when the view is closed from
			// its own UI.
			case "AgreementButton": //「利用規約」を選択したとき

				// SEの再生
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

				// ゲームオブジェクトの生成
				MyWebViewObject = Global.CreateWebViewObject();

				// WebViewPopupの初期化
				MyWebViewObject.GetComponent<WebViewPopup>().Opening(
					new WebViewPopup.InitialState().Set(
							"利用規約", 
							dataContainer.InfoURL + "webview_html/rules.html", 
					() => {
						//利用規約画面を閉じる時の処理
						MyBackKeyAction = BACKKEY_ACTION.WAIT;
					})
				);
	
				// バックキー処理の設定
				MyBackKeyAction = BACKKEY_ACTION.WEBVIEW_CLOSE;
				break;

			case "ContactUsButton":   //おしらせ「問い合わせ」を選択したとき
				
				// SEの再生
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

				// ゲームオブジェクトの生成
				MyWebViewObject = Global.CreateWebViewObject();
				
				// WebViewPopupの初期化
				MyWebViewObject.GetComponent<WebViewPopup>().Opening(
					new WebViewPopup.InitialState().Set(
							"ヘルプ", 
							dataContainer.InfoURL + "cms/help/12.php", 
					() => {
						//ヘルプ画面を閉じる時の処理
						MyBackKeyAction = BACKKEY_ACTION.WAIT;
					})
				);
				
				// バックキー処理の設定
				MyBackKeyAction = BACKKEY_ACTION.WEBVIEW_CLOSE;
				break;
				
			case "InformationButton": //おしらせ「お知らせ」を選択したとき
				
				// SEの再生
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

				// ゲームオブジェクトの生成
				MyWebViewObject = Global.CreateWebViewObject();

				// WebViewPopupの初期化
				MyWebViewObject.GetComponent<WebViewPopup>().Opening(
					new WebViewPopup.InitialState().Set(
							"お知らせ", 
							dataContainer.InfoURL + "webview_html/event/news.php", 
					() => {
						//お知らせ画面を閉じる時の処理
						MyBackKeyAction = BACKKEY_ACTION.WAIT;
					})
				);

				// バックキー処理の設定
				MyBackKeyAction = BACKKEY_ACTION.WEBVIEW_CLOSE;
				break;

			case "CacheClearButton":  //おしらせ「キャッシュクリア」を選択したとき

				// SEの再生
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

				// 削除確認ウィンドウの生成
				CreateClearWindow();
				break;

			case "SupportMenuButton": //「サポートメニュー」を選択したとき
				//SEの再生
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

				// サポートメニューのウィンドウ
				MyPopupIDWindow = new PopupSupportMenu.Builder()
									.setOnOk((popupSupportMenu) => {
										// OK on the support menu asks for confirmation. No only
										// closes the confirmation; Yes closes it and then closes
										// the support menu through delayClose.
										new PopupMessage.Builder().setText("本当に引き継いでもよろしいですか？")
																  .addButton(PopupButton.typeNo)
																  .addButton(PopupButton.typeYes, (popupMessage) => {
												popupMessage.close();
												popupSupportMenu.delayClose();
											})
											.open();
									}).open();
				// The back key now closes the support menu and then returns to WAIT.
				MyBackKeyAction = BACKKEY_ACTION.POPUP_CLOSE;
				break;

			case "ContactButton":     //「連絡担当」を選択したとき

				//SEの再生
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				
				// ゲームオブジェクトの生成
				MyWebViewObject = Global.CreateWebViewObject();
				
				// WebViewPopupの初期化
				MyWebViewObject.GetComponent<WebViewPopup>().Opening(
					new WebViewPopup.InitialState().Set(
							"ヘルプ", 
							dataContainer.InfoURL + "webview_html/event/news.php", 
					() => {
						//ヘルプ画面を閉じる時の処理
						MyBackKeyAction = BACKKEY_ACTION.WAIT;
					})
				);
				
				// バックキー処理の設定
				MyBackKeyAction = BACKKEY_ACTION.WEBVIEW_CLOSE;
				break;

			case "IdCopyButton":     //おしらせ「ID をコピー」を選択したとき

				//SEの再生
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

				// Copies the stored display ID, or an empty string when the dispID key is absent.
				// It copies once through the helper and again through a TextEditor selection.
				ClipboardHelper.ClipBoard = PlayerPrefs.HasKey("dispID") ? string.Empty + PlayerPrefs.GetString("dispID") : string.Empty;

				var str = PlayerPrefs.HasKey("dispID") ? string.Empty + PlayerPrefs.GetString("dispID") : string.Empty;

				// TextEditor.Copy writes the selected text to the system clipboard.
				TextEditor te = new TextEditor();
				te.content = new GUIContent(str);
				te.SelectAll();
				te.Copy();

				break;

			case "ExitButton":        //おしらせ「ゲーム終了」を選択したとき

				//SEの再生
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

				//ゲーム終了の確認ウィンドウを生成する
				ApplicationExitWindow.Open();
				break;
			
			default:
				break;
		}
	}

	/// <summary>
	/// キャッシュクリアのウィンドウを生成する
	/// </summary>
	private void CreateClearWindow()
	{
		string message = "キャッシュを削除しますか？\n削除するとディスク残容量が増える場合や、\nゲーム進行不能の問題が解消される場合があります\n削除後はコンテンツの再ダウンロードが発生します";

		// _close is shared by the No button and the completion popup's OK, so both paths restore
		// the back key to WAIT.
		System.Action _close = () => {
			//SEの再生
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			
			//ウィンドウを閉じる
			MyBackKeyAction = BACKKEY_ACTION.WAIT;
		};
		
		System.Action _clean = () => {
			//SEの再生
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			
			// Cache clearing runs in a coroutine so the completion popup can appear after it.
			StartCoroutine(_CleanCache(_close));
		};

		new PopupMessage.Builder()
			.setText(message)
			.addButton(PopupButton.typeNo, (x) => {
				x.close();
				_close();
			})
			.addButton(PopupButton.typeYes, (x) => {
				x.close();
				_clean();
			})
		.open();
		
		//バックキー処理の設定
		MyBackKeyAction = BACKKEY_ACTION.ALERT_CLOSE;
	}

	/// <summary>
	/// キャッシュクリア
	/// </summary>
	/// <param name="_close"></param>
	/// <returns></returns>
	private IEnumerator _CleanCache(System.Action _close)
	{
		// Caching.CleanCache runs synchronously and returns a bool; yielding that value only
		// delays the completion popup by one frame.
		yield return Caching.CleanCache();

		new PopupMessage.Builder()
			.setText("キャッシュを削除しました。")
			.addButton(PopupButton.typeOk, (x) => {
				x.close();
				_close();
			})
		.open();
	}

	#endregion

	/// <summary>
	/// バックキー処理
	/// </summary>
	private void BackKeyAction()
	{
		switch(MyBackKeyAction)
		{
		case BACKKEY_ACTION.NONE:
			// 何もしない
			break;
			
		// Default action: opens the quit window if it is not up, and closes it if it is.
		case BACKKEY_ACTION.WAIT:
			//SEの再生
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			
			//終了ウインドウの状態からゲームを終了するか判定する
			if(!ApplicationExitWindow.isActive()){
				//終了ウインドウが開いていない状態なら開く
				ApplicationExitWindow.Open();
			}else{
				//終了ウィンドウが開いている状態なら閉じる
				ApplicationExitWindow.Close();
			}
			break;
			
		// Closes the stored web view, which is the one most recently opened by a button.
		case BACKKEY_ACTION.WEBVIEW_CLOSE:
			//SEの再生
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			
			//WebViewを閉じる処理
			MyWebViewObject.GetComponent<WebViewPopup>().Close();
			
			//戻るキーの設定を通常に戻す
			MyBackKeyAction = BACKKEY_ACTION.WAIT;
			break;
			
		case BACKKEY_ACTION.POPUP_CLOSE:
			//SEの再生
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

			//ポップウィンドウを閉じる処理
			PopupStackable.closeStack(MyPopupIDWindow);
			
			//戻るキーの設定を通常に戻す
			MyBackKeyAction = BACKKEY_ACTION.WAIT;
			break;
		}
	}

	/// <summary>
	/// フレーム前に実行
	/// </summary>
	private void Awake()
	{
		// FPSの設定
		Application.targetFrameRate = Global.DefaultFPS;

		// 初期ステート
		MyState = STATE.INIT;
			
		// バックキー処理
		MyBackKeyAction = BACKKEY_ACTION.NONE;

		// The character stays hidden until LOAD sees the atlas finished.
		MyCharacterIntroduce.gameObject.SetActive(false);
	}

	/// <summary>
	/// 初回フレーム前に実行
	/// </summary>
	private void Start()
	{
		// Both loads start here, but LOAD checks only the atlas for completion.
		MyAssetBundleLoadAtlas.Load("Loading/Loading", null, false);
		MyAssetBundleLoadObject.Load("Loading/Loading_bg", null, false);

		MyMessageLabel.text = Global.MaintenaceMessage;
	}

	/// <summary>
	/// 毎フレーム処理
	/// </summary>
	private void Update()
	{
		switch(MyState)
		{
		case STATE.INIT:
			
			// Fade In
			FadeManager.Instance.FadeIn(0.4f);
			
			// ステートの変更
			MyState = STATE.LOAD;

			// バックキー処理
			MyBackKeyAction = BACKKEY_ACTION.WAIT;
			break;
			
		case STATE.LOAD:
			
			// Waits on the atlas only; the background load is not awaited.
			if(MyAssetBundleLoadAtlas.isEnd)
			{
				MyCharacterIntroduce.gameObject.SetActive(true);
				MyState = STATE.WAIT;
			}
			
			break;
			
		case STATE.WAIT:
			
			// Escape is ignored during INIT and LOAD.
			if(Input.GetKeyUp(KeyCode.Escape))
			{
				BackKeyAction();
			}
			break;
			
		default:
			break;
		}
	}
}
