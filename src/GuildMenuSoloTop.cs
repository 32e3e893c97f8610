/*
 * Builds the guild top screen for a player without a guild. It is a swipeable set of info pages
 * described by a JSON layout fetched from the server, with optional buttons that open help or a
 * web view, plus four navigation buttons. Initialize fetches the layout, and IsInitializeEnd
 * reports when it has arrived. Begin then starts _Load, which waits for the atlas, clones one page
 * per layout entry and fills the click tables that PressCall_Click dispatches through. End clears
 * those tables and the load flag, so the next showing fetches and builds everything again.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Shape of one layout entry as filled by LitJson, which maps JSON keys onto these field names.
/// </summary>
[Serializable]
public class NoGuildContainer
{
	[Serializable]
	public class _InfoPages
	{
		public string	InfoPath;
		/// <summary>
		/// Position of the page button in the local space of its page.
		/// </summary>
		public float	ButtonPosX;
		public float	ButtonPosY;
		public string	ButtonName;
		public string	LabelName;
		// 飛び先
		public string	OpenURL;
        // 飛び先に飛ぶ時につけるURL拡張
        public string   URLParameter;
	}
	public _InfoPages[]	InfoPages;
}

public class GuildMenuSoloTop: MenuBaseSingleton<GuildMenuSoloTop>
{
	//! 以下、コードによって呼ばれる関数
	public static GuildMenuSoloTop GetInstance()
	{
		return MenuBaseSingleton<GuildMenuSoloTop>.GetInstance( "Prefabs/MyPage/Guild/GuildSoloTopMenu" );
	}
	public bool	isAssetLoad { get { return MyAtlasLoad.isLoadDone; } }
	/// <summary>
	/// Null until the atlas load has finished.
	/// </summary>
	public UIAtlas	hasAtlas { get { return ( MyAtlasLoad.isLoadDone ) ? MyAtlasLoad.hasAtlas : null; } }
	public void	NextPage()
	{
		MyNodeListBase.Next();
	}
	public void	PrevPage()
	{
		MyNodeListBase.Prev();
	}
	public void	JumpPage( int num )
	{
		MyNodeListBase.Jump( num );
	}
	/// <summary>
	/// Arrow codes page the list. Any other code runs the handler registered under that button name
	/// in _Load, and unknown codes do nothing.
	/// </summary>
	public void PressCall_Click( string code )
	{
		switch( code )
		{
			case "LeftArrowButton":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			PrevPage();
			break;
			case "RightArrowButton":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			NextPage();
			break;
			default:
			if( MyClickCallDictionary.ContainsKey( code ) == true )
			{
				MyClickCallDictionary[ code ]( code );
			}
			break;
		}
	}
	private void GetNoGuildInfo()
	{
		WaitIcon.Go();
		// The error handler passed last retries by calling this method again.
		dataContainer.Cm.setTask( dataContainer.Con.GetLayoutXml( "NoGuild.txt", ( CalreTo.LordeNo.GetLayoutXmlResponse res ) =>
		{
			WaitIcon.Stop();
			if( res.Rescode != 0 )
			{
				PopupError.Open();
				return;
			}
			else
			{
				List< NoGuildContainer > infoList = JsonMapper.ToObject< List< NoGuildContainer > >( res.XmlData );
                
                // Only the first container is used; an empty array makes First throw
                // InvalidOperationException.
                MyNoGuildContainer = infoList.First();
			}
			// The flag is set only once the layout is read: after an error code initialisation does
			// not end, and the popup leads to the title.
			MyInfoLoadFlg = true;
		}, PopupError.GetHandler( () => { GetNoGuildInfo(); } ), null, null ) );
	}
	//! 以下、コード内で回す関数
	private void	CreateErrorAssetBundleWindow( AssetBundleLoadBase assetBundleLoad )
	{
		// Error callback for the atlas load. It queues the failed load for retry and shows a retry
		// window that falls back to the home scene, with an empty follow-up action.
		Global.assetBundleManager.AddRetryList( assetBundleLoad );
		System.Action	goToHomeScene = delegate()
		{
			// 何もしない
		};
		Global.assetBundleManager.RetryWindow( assetBundleLoad, AssetBundleManager.GOTO_SCENE.HOME, goToHomeScene );
	}
	#region IDisposable
	[ SerializeField ]private AssetBundleLoadAtlas	MyAtlasLoad = null;
	[ SerializeField ]private AssetBundleLoadObject	MyPageLoadParent = null;
	[ SerializeField ]private NoGuildPageButton		MyNoGuildPageButtonParent = null;
	#endregion
	#region MenuBase
	public override void	Initialize()
	{
		GetNoGuildInfo();
	}
	public override bool	IsInitializeEnd()
	{
		return ( MyInfoLoadFlg == true ) ? true : false;
	}
	private IEnumerator _Load()
	{
		// Waits a frame at a time until the atlas is ready, since the page buttons take their
		// sprites from it.
		MyAtlasLoad.Load( CreateErrorAssetBundleWindow );
		do
		{
			yield return null;
		} while ( isAssetLoad == false );
		// Wires the four navigation buttons. It runs at the end of the load, either directly or
		// after the tutorial.
		System.Action setButton = ( () =>
		{
			m_Clicks["MakeButton"].m_Action = () =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyPageTransControl.Instance.Trans( "GuildMakeMenu" );
			};
			m_Clicks["SearchButton"].m_Action = () =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyPageTransControl.Instance.Trans( "GuildSearchMenu" );
			};
            m_Clicks["WaitScoutButton"].m_Action = () =>
			{
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyPageTransControl.Instance.Trans( "GuildWaitScoutMenu" );
			};
            m_Clicks["ScoutClanListButton"].m_Action = () =>
			{
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyPageTransControl.Instance.Trans( "GuildScoutMenu" );
			};
		} );
		// Clears state from an earlier build so the Add calls below never meet an existing key.
		MyNodeListBase.Reset();
		MyStartPage = null;
		MyClickCallDictionary.Clear();
		MyLinkNumberDictionary.Clear();
		int	pageCnt = 0;
		bool	firstObj = true;
		// The templates are active while cloned so the clones come out active. They are hidden
		// again after the loop.
		MyPageLoadParent.gameObject.SetActive( true );
		MyNoGuildPageButtonParent.gameObject.SetActive( true );
		foreach( NoGuildContainer._InfoPages no_guild_page in MyNoGuildContainer.InfoPages )
		{
			GameObject	obj = GameObject.Instantiate( MyPageLoadParent.gameObject );
			obj.transform.parent = MyNodeListBase.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			AssetBundleLoadObject	load_object = obj.GetComponent< AssetBundleLoadObject >();
			load_object.Load( no_guild_page.InfoPath );
			if ( firstObj == true )
			{
				MyStartPage = obj;
				firstObj = false;
			}
			// pageCnt counts every entry, with or without a button, so it matches the index into
			// InfoPages. If only entry 2 has a button, that button is named "Page2Button" and maps
			// to 2.
			if ( string.IsNullOrEmpty( no_guild_page.ButtonName ) == false )
			{
				GameObject	buttonObj = GameObject.Instantiate( MyNoGuildPageButtonParent.gameObject );
				buttonObj.transform.parent = obj.transform;
				buttonObj.transform.localPosition = new Vector3( no_guild_page.ButtonPosX, no_guild_page.ButtonPosY, 0.0f );
				buttonObj.transform.localScale = Vector3.one;
				NoGuildPageButton noGuildPageButton = buttonObj.GetComponent< NoGuildPageButton >();
				noGuildPageButton.Set( hasAtlas, no_guild_page.ButtonName, no_guild_page.LabelName );
				buttonObj.name = string.Format( "Page{0}Button", pageCnt );
				MyLinkNumberDictionary.Add( buttonObj.name, pageCnt );
				MyClickCallDictionary.Add( buttonObj.name, ( ( key ) =>
				{
					int	num = MyLinkNumberDictionary[ key ];
                    // On a help page code the help popup opens with a key of code plus number;
                    // code "X" and page 2 give "X2".
                    if (HelpPagePopup.isHelpPage( MyPageTransControl.Instance.GetNowCode ) )
                    {
                        HelpPagePopup popup = HelpPagePopup.Instance.GetComponent<HelpPagePopup>();
                        popup.Open( HelpPagePopup.GetHelpPageFile( MyPageTransControl.Instance.GetNowCode ), string.Format( "{0}{1}", MyPageTransControl.Instance.GetNowCode, num ) );
                    }
					else
					{
                        // URLs starting with "http" are used as they are; any other URL gets
                        // dataContainer.InfoURL as a prefix.
                        string url = MyNoGuildContainer.InfoPages[num].OpenURL;
						MyWebViewObject = Global.CreateWebViewObject();
						// The close button is 90% of the screen width and 60 high; a 1080-wide
						// screen gives 972.
						MyWebViewObject.GetComponent<WebViewPopup>().Opening(
							new WebViewPopup.InitialState().Set( "詳細", url.StartsWith("http") ? url : dataContainer.InfoURL + url, () =>
							{
								// Cleared on close so Prev knows no web view is open.
								MyWebViewObject = null;
							} ).SetReceiver( ( link ) =>
							{
                                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
								// A link inside the web view closes it only when ChangeMenu
								// accepts the link.
								if( MainMenu.GetInstance().ChangeMenu( link, Manager ) )
								{
									MyWebViewObject.GetComponent<WebViewPopup>().Close();
								}
							} ).SetURLParameter(MyNoGuildContainer.InfoPages[num].URLParameter).SetFullMode( new WebViewPopup.InitialState.CloseButtonInfo( ( int )( Screen.width * 0.9f ), 60, 0 ) ) );
					}
				} ) );
			}
			++pageCnt;
		}
		MyPageLoadParent.gameObject.SetActive( false );
		MyNoGuildPageButtonParent.gameObject.SetActive( false );
		// One page dot per layout entry, and the list starts on the first page.
		MyPageManager.Create( MyNoGuildContainer.InfoPages.Length );
		MyNodeListBase.Renew( MyStartPage );

		// Until the guild tutorial has been seen, the navigation buttons get their actions only
		// after the tutorial finishes and is marked as seen.
		if ( MyPageTutorialData.Get( MyPageTutorialData.TutorialType.GuildTop ) == false )
		{
			MyPageTutorialManager.Set( MyPageTutorialManager.Type.Guild, () => { MyPageTutorialData.Set( MyPageTutorialData.TutorialType.GuildTop, true ); setButton(); } );
		}
		else
		{
			setButton();
		}
		// Pairs with the WaitIcon.Go in Begin.
		WaitIcon.Stop();
	}
	public override void	Begin()
	{
		gameObject.SetActive( true );
		MenuFrame.SetTitlePlate( MenuFrame.TitlePlateType.GuildSoloTop );
		BackGroundManager.SetBG( 1 );
		MenuStatusBar.GetInstance().DisableBar();
		WaitIcon.Go();
		StartCoroutine( _Load() );
	}
	public override void	End()
	{
		base.End();
		// Reset so the layout must be fetched again before IsInitializeEnd returns true.
		MyInfoLoadFlg = false;
		MyNodeListBase.Reset();
		MyStartPage = null;
		MyClickCallDictionary.Clear();
		MyLinkNumberDictionary.Clear();
		gameObject.SetActive( false );
	}
	/// <summary>
	/// Returns true when the back press was handled. An open web view is closed first; otherwise
	/// the menu goes back only when no popup is open.
	/// </summary>
	public override bool	Prev()
	{
		if ( MyWebViewObject != null )
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			MyWebViewObject.GetComponent< WebViewPopup >().Close();
			return true;
		}
		else if ( PopupCheck() == false )
		{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			MyPageTransControl.Instance.Back();
			return true;
		}
		return false;
	}
	#region MonoBehaviour
	protected override void Awake()
	{
		base.Awake();
		// Collects the click components under this object for setButton to look up by key.
		m_Clicks = MyPageUtility.ListupComponent< OnClickCallAction >( gameObject, false );
		gameObject.SetActive( false );
	}
	void	Update()
	{
		// Every frame the page dots follow whichever page is centred.
		MyPageManager.NowPage( MyNodeListBase.GetCenterIndex() );
	}
	#endregion
	#region Members
	private Dictionary< string, OnClickCallAction >	m_Clicks = null;
	/// <summary>
	/// Button name to click handler, filled in _Load.
	/// </summary>
	private Dictionary< string, System.Action< string > >	MyClickCallDictionary = new Dictionary< string, System.Action< string > >();
	/// <summary>
	/// Button name to its index in InfoPages.
	/// </summary>
	private Dictionary< string, int >		MyLinkNumberDictionary = new Dictionary< string, int >();
	private NoGuildContainer				MyNoGuildContainer = null;
	private bool							MyInfoLoadFlg = false;
	[ SerializeField ]private NodeListBase	MyNodeListBase = null;
	[ SerializeField ]private PageManager	MyPageManager = null;
	private GameObject						MyStartPage = null;
	private GameObject						MyWebViewObject = null;
	#endregion
	#endregion
	private bool	PopupCheck()
	{
		if ( PopupBase.PopupBaseTotal() > 0 )
		{
			return true;
		}
		return false;
	}
}
