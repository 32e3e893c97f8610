/*
 * Hosts an embedded web view inside a popup. Callers build an InitialState with chained setters,
 * calling Set first because it assigns the URL, then pass it to Opening. Opening creates a
 * WebViewObject, routes messages coming from the page, loads the URL and sizes the view either to
 * the popup widget or to the full screen. Close runs the caller's callbacks and destroys both the
 * web view and the popup. dataContainer.m_isWeb is true from Opening until Close.
 */
using UnityEngine;
using System;

/// <summary>
/// Web view popup.
/// </summary>
public class WebViewPopup : PopupBase
{
	/// <summary>
	/// Option bag whose setters each return this so they can be chained. The defaults are a
	/// visible, windowed view with no callbacks.
	/// </summary>
	public class InitialState
	{
		public string	MyTitle = string.Empty;
		public string	MyURL = string.Empty;
        public bool		MyVisible = true;
		public Action	MyCloseAction = null;
		public Action<string> MyReceiverAction = null;
		public CloseButtonInfo MyCloseButtonInfo = null;
		public bool		MyFullMode = false;

		public FullModeAction	MyFullModeAction = null;

		public bool MyTopButton = false;
		public bool MyDontDestroy = false;

        /// <summary>
        /// Position and rotation passed to WebViewObject.SetCloseButton in full mode.
        /// </summary>
        public class CloseButtonInfo
        {
            public int x;
            public int y;
            public int rot;

            public CloseButtonInfo(int x , int y , int rot = 0 )
            {
                this.x = x;
                this.y = y;
                this.rot = rot;
            }
        }

		/// <summary>
		/// MyStart runs when Opening enters full mode, and MyEnd runs when Close runs in full mode.
		/// </summary>
		public class FullModeAction
		{
			public Action	MyStart;
			public Action	MyEnd;

			public FullModeAction( Action st , Action ed )
			{
				MyStart = st;
				MyEnd = ed;
			}
		}

		/// <summary>
		/// 根が複雑なので入れてあげる
		/// </summary>
		/// <param name="title">Title.</param>
		/// <param name="url">URL.</param>
		/// <param name="act">Act.</param>
		public InitialState Set( string title , string url , Action act )
		{
			MyTitle = title;
			// A stored dispID is UTF-8 encoded, ciphered in place, Base64-encoded and escaped,
			// then appended as msk, with the client version appended as nkj. The separator depends
			// on the existing query: "help" becomes "help?msk=...", and "help?a=1" becomes
			// "help?a=1&msk=...".
			if ( PlayerPrefs.HasKey("dispID") )
			{
				string _uuid = PlayerPrefs.GetString("dispID");
				byte[] _uuidByte = System.Text.Encoding.UTF8.GetBytes(_uuid);
				LitJson.CalreTo.RC4Util.Cipher(ref _uuidByte , "RC4_KEY_PLACEHOLDER");
				_uuid = Uri.EscapeDataString( System.Convert.ToBase64String(_uuidByte) );
				url += ( url.Contains( "?" ) ? "&" : "?" ) + "msk=" + _uuid;
				url += "&nkj=" + dataContainer.ClientVer;
			}
			MyURL = url;
			MyCloseAction = act;
			return this;
		}

		/// <summary>
		/// URLパラメーターをつける
		/// </summary>
		/// <returns>The UR.</returns>
		/// <param name="parameter">Parameter.</param>
		public InitialState SetURLParameter( string parameter )
		{
			// Appended verbatim to the URL built by Set, so it must be called after Set, and the
			// parameter must carry its own separator.
			MyURL += parameter;
			return this;
		}

		/// <summary>
		/// 中で何らかの理由でURLを変えたくなった時
		/// </summary>
		/// <param name="change_url">Change UR.</param>
		public InitialState SetChangeURL( string change_url )
		{
			// Replaces the whole URL, including any msk and nkj parameters that Set added.
			MyURL = change_url;
			return this;
		}

        /// <summary>
        /// レシーバー
        /// </summary>
        /// <param name="act">Act.</param>
        public InitialState SetReceiver( Action<string> act )
        {
            MyReceiverAction = act;
            return this;
        }

        /// <summary>
        /// フルモードの時にこさえるボタンの位置をきめる
        /// </summary>
        /// <returns>The full mode.</returns>
        /// <param name="info">Info.</param>
        public InitialState SetFullMode( CloseButtonInfo info )
        {
            // A non-null info also makes Opening place a native close button.
            MyCloseButtonInfo = info;
            MyFullMode = true;
            return this;
        }

		public InitialState SetFullModeAction( FullModeAction full )
		{
			MyFullModeAction = full;
			return this;
		}

		public InitialState SetTopButton()
		{
			MyTopButton = true;
			return this;
		}

		public InitialState SetInvisible()
		{
			MyVisible = false;
			return this;
		}

		public InitialState SetDontDestroy()
		{
			MyDontDestroy = true;
			return this;
		}
	}

	[SerializeField]
	UILabel		MyTitleLabel;
	[SerializeField]
	UIWidget	MyWebViewWidget;
	[SerializeField]
	GameObject	MyPupupWindow;
	[SerializeField]
	GameObject	MyTopButton;
	
	
	private WebViewObject MyWebViewObject;
	// 全体ステート
	enum STATE
	{
		INIT = 0 ,
		WAIT ,
		END ,
	}
	// 全体ステート
	STATE					MyState = STATE.INIT;
	public InitialState		MyInitialState;

	// Use this for initialization
	void Awake ()
	{
	    init();
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch( MyState )
		{
		case STATE.INIT:

			break;
		case STATE.WAIT:
			// ESC ボタンが押された
			if ( Input.GetKeyUp( KeyCode.Escape ) && MyInitialState.MyFullMode == true )
			{
				PressCall_Click( "Button_Close" );
			}
			break;
		case STATE.END:

			break;
		}
	}

	public struct Margin
	{
		public int top , bottom , left , right;
	}
	/// <summary>
	/// WebViewオブジェクトの計算
	/// </summary>
	/// <returns>The calculation.</returns>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	public Margin Calculation( float x , float y , float h , float w )
	{
		Margin	re;
		// Margins centre the view, then shift it by the scaled offset. For example, with
		// Screen.height 1280, h 800, rate 1 and y 40: heightStart is 480, top is 240-40=200 and
		// bottom is 240+40=280. Width also uses MyScreenRateH.
		float	heightStart = Screen.height - ( h * GameData.MyScreenRateH );
		float	widthStart = Screen.width - ( w * GameData.MyScreenRateH );

        re.top = (int)( ( heightStart ) / 2 ) - (int)( y * GameData.MyScreenRateH );
        re.bottom = (int)( ( heightStart ) / 2 ) + (int)( y * GameData.MyScreenRateH );
        re.left = (int)( ( widthStart ) / 2 ) + (int)( x * GameData.MyScreenRateH );
        re.right = (int)( ( widthStart ) / 2 ) - (int)( x * GameData.MyScreenRateH );

		return re;
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	public void Close()
	{
		dataContainer.m_isWeb = false;

		// The order is the caller's close callback, then the full-mode end action, then hiding and
		// destroying the web view, and finally the popup itself.
		if ( MyInitialState.MyCloseAction != null )
		{
			MyInitialState.MyCloseAction.Invoke();
		}

		if ( MyInitialState.MyFullMode && MyInitialState.MyFullModeAction != null && MyInitialState.MyFullModeAction.MyEnd != null )
		{
			MyInitialState.MyFullModeAction.MyEnd.Invoke();
		}
		if ( MyWebViewObject != null )
		{
			MyWebViewObject.SetVisibility( false );
			Destroy( MyWebViewObject.gameObject );
		}
		Destroy( gameObject );
	}

	/// <summary>
	/// ボタンが押された時
	/// </summary>
	/// <param name="code">Code.</param>
	public void PressCall_Click( string code )
	{
		switch( code )
		{
		case "Button_Close":
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			Close();
			// END stops Escape handling for the rest of this popup's life.
			MyState = STATE.END;
			break;
		case "Button_Top":
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			if ( MyWebViewObject != null )
			{
				// Reloads the starting URL from InitialState, with any parameters that were added
				// to it.
				MyWebViewObject.LoadURL( MyInitialState.MyURL );
			}
			break;
		}
	}
	
	/// <summary>
	/// 文字列で取ってきたURLの設定
	/// </summary>
	/// <param name="_url">URL.</param>
	public void SetURL( string _url )
	{
		// Requires that Opening has already created the web view.
		MyWebViewObject.LoadURL( _url );
	}
	
	/// <summary>
	/// 開く
	/// </summary>
	/// <param name="initState">Initial state.</param>
	public void Opening( InitialState initState )
	{	
		dataContainer.m_isWeb = true;

		MyInitialState = initState;

		//タイトル
		MyTitleLabel.text = string.Format( MyTitleLabel.text , MyInitialState.MyTitle );
		GameData.DebugLog = string.Format( "WebView LoadURL : {0}" , MyInitialState.MyURL );
		
		MyTopButton.SetActive( MyInitialState.MyTopButton );

		// Reopening, as FULL: messages do, replaces the web view left by the previous call.
		if ( MyWebViewObject != null )
		{
			MyWebViewObject.SetVisibility( false );
			Destroy( MyWebViewObject.gameObject );
		}
		// Invisible mode hides the window and its Collider child, so nothing is shown and nothing
		// blocks input.
		if ( MyInitialState.MyVisible == false )
		{
			MyPupupWindow.SetActive( false );
			GameObject	col = transform.FindChild( "Collider" ).gameObject;
			col.SetActive( false );
		}
		// WebViewオブジェクトを生成
		MyWebViewObject = ( new GameObject( "WebViewByGree_Common" ) ).AddComponent<WebViewObject>();
		// Keeps the web view object alive across scene loads.
		if ( MyInitialState.MyDontDestroy == true )
		{
			DontDestroyOnLoad( MyWebViewObject );	
		}
		// Page messages are routed in this order: exact matches first, then the FULL: prefix, then
		// the http prefix, then the receiver.
		MyWebViewObject.Init((msg) =>
                             {
		    GameData.DebugLog = string.Format( "WebView ReceiveMessage : {0}" , msg );
			
			switch( msg )
			{
			// This fixed message opens the contact mail helper instead of being forwarded.
			case "support@studio.example":
				ContactUsMail.Call();
				break;
			case "Close":
				PressCall_Click( "Button_Close" );
				break;
			default:
				if ( msg.StartsWith( "FULL:" ) )
				{
					CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
					string url = msg.Replace( "FULL:" , string.Empty );
					// Reopens this same popup in full mode. A relative URL gets InfoURL as a
					// prefix, so "FULL:news/1" loads InfoURL + "news/1", and the close, receiver
					// and full-mode actions carry over.
					Opening( new InitialState().Set( "フルモード" , url.StartsWith( "http" ) ? url : string.Concat( dataContainer.InfoURL , url ) , MyInitialState.MyCloseAction ).SetReceiver( MyInitialState.MyReceiverAction ).SetFullMode( new InitialState.CloseButtonInfo( (int)( Screen.width * 0.9f ) , 60 , 0) ).SetFullModeAction( MyInitialState.MyFullModeAction ) );
				}else if ( msg.StartsWith( "http" ) )
				{
					CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
					// Any other http link opens in the external browser.
					Application.OpenURL( msg );
				}else{
					// Anything else goes to the receiver, if one was set.
					if ( MyInitialState.MyReceiverAction != null )
					{
						MyInitialState.MyReceiverAction.Invoke( msg );
					}
				}
				
				break;
			}
		});
		// リンクは同じ
		MyWebViewObject.LoadURL(MyInitialState.MyURL);
		if ( MyInitialState.MyFullMode == false )
		{
			// Adds only the widget's own local position and its direct parent's, then converts the
			// sum to screen margins.
			Vector3 webview_pos = MyWebViewWidget.parent.transform.localPosition + MyWebViewWidget.transform.localPosition;
			Margin	mar = Calculation( webview_pos.x , webview_pos.y , MyWebViewWidget.height , MyWebViewWidget.width );
			
			Debug.Log( string.Format( "{0}/{1}/{2}/{3}" , MyWebViewWidget.parent.transform.localPosition.x , MyWebViewWidget.parent.transform.localPosition.y , webview_pos.x , webview_pos.y ) );
			
			MyWebViewObject.SetMargins(mar.left, mar.top, mar.right , mar.bottom );
		}else{
			MyPupupWindow.SetActive( false );
			// フルの時左右はくっつける
			MyWebViewObject.SetMargins(0, 0, 0 , 0 );
            if( MyInitialState.MyCloseButtonInfo != null )
            {
                // The close button is scaled relative to a 640-pixel height: at Screen.height 1280
                // the scale is 2.0.
                MyWebViewObject.SetCloseButton( Screen.height / 640.0f , MyInitialState.MyCloseButtonInfo.x , MyInitialState.MyCloseButtonInfo.y , MyInitialState.MyCloseButtonInfo.rot );
            }
			if ( MyInitialState.MyFullModeAction != null && MyInitialState.MyFullModeAction.MyStart != null )
			{
				MyInitialState.MyFullModeAction.MyStart.Invoke();
			}
		}
		// 表示
		MyWebViewObject.SetVisibility(MyInitialState.MyVisible);

		// WAIT turns on Escape handling in Update.
		MyState = STATE.WAIT;
	}
}
