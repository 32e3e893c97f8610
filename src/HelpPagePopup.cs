/*
 * Shows a paged help popup. The static lookups match a key against the shared help page list to
 * find a layout file name. Open records the file and ID and starts _Load, which fetches the layout
 * through GetPageLayout and keeps the entry whose KeyID equals the ID. _Load then loads one asset
 * bundle per page that has an atlas path, adds the loaded objects to MyNodeListBase and switches
 * to WAIT. In WAIT, Update keeps the page indicator, the arrows and the close button in step with
 * the centre index every frame, while taps, swipes and Escape change pages or close.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using CalreTo.LordeNo;

public class HelpPagePopup : PopupBase
{
	public static GameObject Instance { get { return load<PopupBase>("Prefabs/Frontmost/HelpPagePopup").gameObject; } }
	/// <summary>
	/// キーIDがマッチするか
	/// </summary>
	/// <returns>The help page.</returns>
	/// <param name="key">Key.</param>
	public static bool isHelpPage( string key )
	{
		Debug.Log( string.Format( "{0}", key ) );
		if ( dataContainer.MyHelpPageListContainer == null )
		{
			return false;
		}
		
		// The match is by substring, so the key only has to contain a KeyCode: key "mission_help"
		// matches KeyCode "mission". The first matching entry wins.
		for ( int i = 0 ; i < dataContainer.MyHelpPageListContainer.PageInfo.Length ; i++ )
		{
			if ( key.Contains( dataContainer.MyHelpPageListContainer.PageInfo[i].KeyCode ) == true )
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// ファイル名を返す
	/// </summary>
	/// <returns>The help page file.</returns>
	/// <param name="key">Key.</param>
	public static string GetHelpPageFile( string key )
	{
		if ( dataContainer.MyHelpPageListContainer == null )
		{
			return string.Empty;
		}
		
		// Uses the same first-match substring rule as isHelpPage, so both agree on which entry a
		// key selects. With no list or no match the result is an empty string.
		for ( int i = 0 ; i < dataContainer.MyHelpPageListContainer.PageInfo.Length ; i++ )
		{
			if ( key.Contains( dataContainer.MyHelpPageListContainer.PageInfo[i].KeyCode ) == true )
			{
				return dataContainer.MyHelpPageListContainer.PageInfo[i].FileName;
			}
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Only WAIT does work in Update. INIT covers the loading period, and this file never sets END.
	/// </summary>
	enum STATE
	{
		INIT = 0 ,
		WAIT ,
		END ,
	}
	
	/// <summary>
	/// 閉じるボタン
	/// </summary>
	[SerializeField] GameObject	MyCloseButton;
	/// <summary>
	/// 開いてる時の親のウィンドウ
	/// </summary>
	[SerializeField] GameObject		MyWindowObject;
	/// <summary>
	/// ローディング
	/// </summary>
	[SerializeField] LoaderManager	MyLoaderManager;
	/// <summary>
	/// 中の情報
	/// </summary>
	[SerializeField] GameObject		MyBufObject;
	/// <summary>
	/// ロードしたバンドル
	/// </summary>
	List<AssetBundleLoadObject>		MyAssetBundleLoadObjectList = new List<AssetBundleLoadObject>();
	/// <summary>
	/// タイトル文字
	/// </summary>
	[SerializeField] UILabel		MyTitleLabel;
	/// <summary>
	/// WebViewを起動するボタン
	/// </summary>
	[SerializeField] GameObject		MyWebViewButton;
	/// <summary>
	/// 本体
	/// </summary>
	[SerializeField] NodeListBase	MyNodeListBase;
	/// <summary>
	/// 右の矢印
	/// </summary>
	[SerializeField] ArrowButtonPrefab		MyRArrowButtonPrefab;
	/// <summary>
	/// 左の矢印
	/// </summary>
	[SerializeField] ArrowButtonPrefab		MyLArrowButtonPrefab;
	/// <summary>
	/// ページ管理
	/// </summary>
	[SerializeField] PageManager	MyPageManager;
	/// <summary>
	/// ステイト
	/// </summary>
	STATE							MyState = STATE.INIT;
	/// <summary>
	/// 見るファイルの名前
	/// </summary>
	string MyFileName;
	/// <summary>
	/// 見るファイルのID
	/// </summary>
	string MyID;
	/// <summary>
	/// ファイルから解析したコンテナー
	/// </summary>
	_HelpPageContainer	MyHelpPageContainer;
	/// <summary>
	/// WebViewオブジェクト
	/// </summary>
	GameObject	MyWebViewObject;
	/// <summary>
	/// レイアウト取得が終わったか
	/// </summary>
	bool	MyLayoutEndFlg;

	/// <summary>
	/// ボタンが押された時
	/// </summary>
	/// <param name="code">Code.</param>
	public void PressCall_Click( string code )
	{
		switch( code )
		{
		case "WebPageButton":
			// Webページビュー起動
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			MyWebViewObject = Global.CreateWebViewObject();
			// Opens the container's URL in full mode, with a native close button placed at 90% of
			// the screen width and 60 down. The close callback clears the stored reference.
			MyWebViewObject.GetComponent<WebViewPopup>().Opening( new WebViewPopup.InitialState().Set( "詳細" , MyHelpPageContainer.URL , () => {
				MyWebViewObject = null;
			} ).SetReceiver( ( link ) => {
				CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
				if ( MainMenu.GetInstance().ChangeMenu( link , null ) == true )
				{
					MyWebViewObject.GetComponent<WebViewPopup>().Close();
				}
			} ).SetURLParameter( MyHelpPageContainer.URLParameter ).SetFullMode( new WebViewPopup.InitialState.CloseButtonInfo( (int)( Screen.width * 0.9f ) , 60 , 0) ) );
			break;
		case "RightArrowButton":
			//ページ送り
			if ( MyNodeListBase.GetCenterIndex() < MyAssetBundleLoadObjectList.Count - 1 )
			{
				CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
				NextPage();
			}
			break;
		case "LeftArrowButton":
			//ページ戻し
			if ( MyNodeListBase.GetCenterIndex() > 0 )
			{
				CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
				PrevPage();
			}
			break;
		case "CloseButton":
			//閉じる
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			// During the first mission tutorial, closing help also advances the tutorial before
			// the popup is destroyed.
			if ( Global.Get_PanelMissionTutorialIsFirst() == true )
			{
				MyPageTutorialManager.Forward( MyPageTutorialManager.Type.Mission );
			}
			Destroy( gameObject );
			break;
		}
	}
	
	/// <summary>
	/// ドラッグ用
	/// </summary>
	bool		MyDragFlg;
	/// <summary>
	/// ドラッグのX値
	/// </summary>
	float		MyDragValue;
	/// <summary>
	/// ドラッグごとにページを進めないようにする奴
	/// </summary>
	bool		MyDragOnceFlg;
	/// <summary>
	/// ボタンが離れた時
	/// </summary>
	/// <param name="code">Code.</param>
	public void PressCall_Up( string code )
	{
		switch( code )
		{
		case "SwipeArea":
			// Releasing ends the gesture, so the next drag event starts a fresh total and may flip
			// a page again.
			MyDragFlg = false;
			break;
		}
	}
	/// <summary>
	/// ドラッグされた時
	/// </summary>
	/// <param name="data">Data.</param>
	public void PressCall_Drag( OnEventSendMessage.DragData data )
	{
		switch( data.name )
		{
		case "SwipeArea":
			// The first event of a gesture seeds the running total with its delta and re-arms page
			// flipping.
			if ( MyDragFlg == false )
			{
				MyDragValue = data.delta.x;
				MyDragFlg = true;
				MyDragOnceFlg = false;
			}else if ( MyDragOnceFlg == false )
			{
				// Deltas add up until the total passes ±180. For example, deltas 100 then 90 give
				// 190, a rightward swipe that goes back one page. After one flip, MyDragOnceFlg
				// blocks further flips until PressCall_Up.
				if ( MyDragValue > 180  )
				{
					if ( MyNodeListBase.GetCenterIndex() > 0 )
					{
						PrevPage();
					}
					MyDragValue = data.delta.x;
					MyDragOnceFlg = true;
				}else if ( MyDragValue < -180 )
				{
					if ( MyNodeListBase.GetCenterIndex() < MyAssetBundleLoadObjectList.Count - 1 )
					{
						NextPage();
					}
					MyDragValue = data.delta.x;
					MyDragOnceFlg = true;
				}else{
					MyDragValue += data.delta.x;
				}
			}else{
			}
			break;
		}
	}

	
	void Awake()
	{
		init();
		// The window stays hidden until _Load has built the pages.
		MyWindowObject.SetActive( false );
		MyDragFlg = false;
	}
	
	/// <summary>
	/// クローズボタンの開閉
	/// </summary>
	/// <param name="_flag">If set to <c>true</c> flag.</param>
	public void SetCloseButton( bool _flag )
	{
		// Disabling the collider blocks taps, and the grey tint shows the disabled state.
		MyCloseButton.GetComponent<BoxCollider>().enabled = _flag;
		MyCloseButton.GetComponentInChildren<UISprite>().color = _flag ? Color.white : Color.gray;
	}
	/// <summary>
	/// 開く
	/// </summary>
	/// <param name="fileName">File name.</param>
	/// <param name="id">Identifier.</param>
	public void Open( string fileName, string id )
	{
		Debug.Log( string.Format( "{0} - {1}" , fileName , id ) );
		MyFileName = fileName;
		MyID = id;
		// Closing starts disabled; Update enables it once the last page is centred.
		SetCloseButton( false );
		// The coroutine runs on MainMenu's object, so its lifetime follows that object rather than
		// this popup.
		MainMenu.GetInstance().StartCoroutine( _Load() );
	}
	/// <summary>
	/// 全体を読み込み
	/// </summary>
	/// <returns>The load.</returns>
	IEnumerator _Load()
	{
		MyLoaderManager.Move();
		
		// Both are reset before the request so the wait below sees only this request's outcome.
		MyHelpPageContainer = null;
		MyLayoutEndFlg = false;

		GetPageLayout( MyFileName , MyID );

		// Waits for the response callback. MyLayoutEndFlg is set on every response, while the
		// container is set only on success with a matching KeyID.
		do
		{
			yield return null;
		} while ( MyHelpPageContainer == null && MyLayoutEndFlg == false );
		// A failed request, or no entry with this KeyID, ends here: the loader is returned and the
		// popup is removed without being shown.
		if ( MyHelpPageContainer == null )
		{
			MyLoaderManager.ComeBack();
			Destroy( gameObject );
			yield break;
		}
		if ( string.IsNullOrEmpty( MyHelpPageContainer.URL ) == false )
		{
			MyWebViewButton.SetActive( true );
		}else{
			MyWebViewButton.SetActive( false );
		}
		MyAssetBundleLoadObjectList.Clear();
		// The title starts from the first page. NextPage and PrevPage keep the previous text
		// whenever a page's title is empty.
		if ( string.IsNullOrEmpty( MyHelpPageContainer.PageInfo[0].TitleName ) == false )
		{
			MyTitleLabel.text = MyHelpPageContainer.PageInfo[0].TitleName;
		}

		foreach( _HelpPageContainer._PageInfo data in MyHelpPageContainer.PageInfo )
		{
			// Only pages with an atlas path get a loader, each parented under MyBufObject. The
			// list order becomes the page order.
			if ( string.IsNullOrEmpty( data.AtlasPath ) == false )
			{
				AssetBundleLoadObject assetBundle = MyLoaderManager.gameObject.AddComponent<AssetBundleLoadObject>();
				assetBundle.hasParent = MyBufObject;
				assetBundle.Load( data.AtlasPath , null , false );
				MyAssetBundleLoadObjectList.Add( assetBundle );
			}
		}
		
		bool loaderFlg;
		// Polls once per frame until every loader reports isEnd. An empty list exits after one
		// frame.
		do
		{
			yield return null;
			loaderFlg = false;
			foreach( AssetBundleLoadObject data in MyAssetBundleLoadObjectList )
			{
				if ( data.isEnd == false )
				{
					loaderFlg = true;
					break;
				}
			}
		}while( loaderFlg );
		
		// Adds the loaded objects in list order, then sizes the page indicator to the same count.
		foreach( AssetBundleLoadObject data in MyAssetBundleLoadObjectList )
		{
			MyNodeListBase.Add( data.hasObject );
		}
		MyPageManager.Create( MyAssetBundleLoadObjectList.Count );
		MyLoaderManager.ComeBack();
		
		// The window appears only after loading, and WAIT starts the per-frame updates in Update.
		MyWindowObject.SetActive( true );
		appear( null );
		MyState = STATE.WAIT;
	}

	/// <summary>
	/// レイアウトファイルを取得して解析
	/// </summary>
	/// <param name="fileName">File name.</param>
	/// <param name="id">Identifier.</param>
	void GetPageLayout( string fileName , string id )
	{
		// act is declared before it is assigned so the lambda can pass itself to
		// PopupError.GetHandler. This lets the error popup rerun the whole request.
		System.Action act = null;
		act = () => {
			LoadingIcon.Instance.ON( new LoadingIcon.ONState().SetParent( gameObject ).SetBlack( false ) );
			dataContainer.Cm.setTask( dataContainer.Con.GetLayoutXml( fileName , ( GetLayoutXmlResponse res ) => {
				LoadingIcon.Instance.OFF( new LoadingIcon.OFFState().SetParent( gameObject ) );
				// Set before parsing, so the wait in _Load also ends when the response is an
				// error.
				MyLayoutEndFlg = true;
				if ( res.Rescode == 0 )
				{
					// Parses the response as a JSON list and keeps the first entry whose KeyID
					// equals id. With no match the result is null, which _Load treats as failure.
					MyHelpPageContainer = LitJson.JsonMapper.ToObject<List<_HelpPageContainer>>( res.XmlData ).Find( ( x ) => x.KeyID == id );
				}else{
					PopupError.Open( null , null );
				}
			} , PopupError.GetHandler( act ) , null , null ) );
		};
		act();
	}
	
	
	/// <summary>
	/// ページ送り
	/// </summary>
	public void NextPage()
	{
		// The node list moves first, so the title is read for the new centre index.
		MyNodeListBase.Next( true );
		if ( string.IsNullOrEmpty( MyHelpPageContainer.PageInfo[ MyNodeListBase.GetCenterIndex() ].TitleName ) == false )
		{
			MyTitleLabel.text = MyHelpPageContainer.PageInfo[ MyNodeListBase.GetCenterIndex() ].TitleName;
		}
	}
	/// <summary>
	/// ページ戻し
	/// </summary>
	public void PrevPage()
	{
		MyNodeListBase.Prev( true );
		if ( string.IsNullOrEmpty( MyHelpPageContainer.PageInfo[ MyNodeListBase.GetCenterIndex() ].TitleName ) == false )
		{
			MyTitleLabel.text = MyHelpPageContainer.PageInfo[ MyNodeListBase.GetCenterIndex() ].TitleName;
		}
	}

	void Update()
	{
		switch( MyState )
		{
		case STATE.INIT:

			break;
		case STATE.WAIT:
			// Escape is treated as a tap on the close button, whether or not that button is
			// currently enabled.
			if ( Input.GetKeyUp( KeyCode.Escape ) )
			{
				PressCall_Click( "CloseButton" );
			}
			// The indicator follows the centre index, and each arrow animates only while there is
			// a page in its direction.
			MyPageManager.NowPage( MyNodeListBase.GetCenterIndex() );
			if ( MyNodeListBase.GetCenterIndex() <= 0 )
			{
				MyLArrowButtonPrefab.Stop();
			}else{
				MyLArrowButtonPrefab.Play();
			}
			// Reaching the last index enables closing. Nothing here disables it again, so it stays
			// enabled after paging back.
			if ( MyNodeListBase.GetCenterIndex() == MyAssetBundleLoadObjectList.Count - 1 )
			{
				MyRArrowButtonPrefab.Stop();
				SetCloseButton( true );
			}else{
				MyRArrowButtonPrefab.Play();
			}
			break;
		case STATE.END:

			break;
		}
	}

}
