/*
 * Runs a friend screen that leads out of the battle: OnEnable opens mFriendMenu, and Update moves
 * through select, wait and end states driven by the menu's flags and the battle manager's friend
 * connection. In the end state mFade is faded to opaque, the battle root destroyed and
 * BattleEndScene loaded, with NextSceneName chosen by BattleData.StoryEndFlag. FriendErrorDraw
 * shows an error through mErrorCheck and hides the friend select object.
 */
using UnityEngine;

public class FriendSelect : MonoBehaviour
{
	public BattleManager_Script mBattleManager;

	public FriendMenuDraw mFriendMenu;

public BtnFriendErrorCheck mErrorCheck;

	public UISprite mFade;
	/// <summary>
	/// False until the first OnEnable, so Update does nothing before the menu has been opened.
	/// </summary>
	bool mInitFlag;

	private const float ADD_ALPHA = 0.1f;
	float mAlpha;
	Color mColor;

	private enum eFRIEND_STATE
	{
		eSELECT_STATE = 0,
		eWAIT_STATE,
		eEND_STATE,
	}
	private eFRIEND_STATE mState;


	// Use this for initialization
	void Awake()
	{
		mInitFlag = false;

		mState = eFRIEND_STATE.eSELECT_STATE;

		mAlpha = 0;
		mColor = new Color( 1, 1, 1, mAlpha );
		mFade.color = mColor;
	}

	void OnEnable()
	{
		mFriendMenu.gameObject.SetActive( true );

		mInitFlag = true;
	}

	/// <summary>
	/// -1 clears the error and 0 to 2 pick one of three limit messages; any other value shows
	/// nothing but still hides the friend select object.
	/// </summary>
	public void FriendErrorDraw( int nType )
	{
		if( nType == -1 )
		{
		mErrorCheck.SetNoError();
		}
		else if( nType == 0 )
		{
		mErrorCheck.SetMyFriendMax();
		}
		else if( nType == 1 )
		{
		mErrorCheck.SetOpponentFriendMax();
		}
		else if( nType == 2 )
		{
		mErrorCheck.SetOpponentListMax();
		}

		mBattleManager.GetFriendSelectObj().SetActive( false );
	}
	// Update is called once per frame
	void Update()
	{
		if( mInitFlag )
		{
			switch( mState )
			{
			case eFRIEND_STATE.eSELECT_STATE:
				if( mFriendMenu.IsWaitFlag() )
				{
					mState = eFRIEND_STATE.eWAIT_STATE;
				}
				else if( mFriendMenu.IsCloseEndFlag() )
				{
					mState = eFRIEND_STATE.eEND_STATE;
				}
				break;
			case eFRIEND_STATE.eWAIT_STATE:
				// Leaves the wait only once IsFriendConnect is true while the menu still reports
				// waiting.
				if( mBattleManager.IsFriendConnect() == true &&
					mFriendMenu.IsWaitFlag() )
				{
					mState = eFRIEND_STATE.eEND_STATE;
				}
				break;
			case eFRIEND_STATE.eEND_STATE:
				bool endFlag = CheckEndEffect();

				if( endFlag == true )
				{
					Destroy( mBattleManager.mBattleRoot.gameObject );
					Resources.UnloadUnusedAssets();
					// StoryEndFlag picks the next scene name: false returns to MyPage and clears
					// StoryStartFlag, true goes to Story; both routes load BattleEndScene.
					if( BattleData.StoryEndFlag == false )
					{
						BattleData.StoryStartFlag	= false;
						BattleData.NextSceneName	= "MyPage";
					
						UnityEngine.SceneManagement.SceneManager.LoadScene( "BattleEndScene" );
					}
					else
					{
						BattleData.NextSceneName	= "Story";

						UnityEngine.SceneManagement.SceneManager.LoadScene( "BattleEndScene" );
					}
				}

				break;
			default:
				break;
			}
		}
	}					
				
	/// <summary>
	/// Same fade as the other battle menus: alpha rises by ADD_ALPHA per frame, clamped at 1, and
	/// true is returned once opaque.
	/// </summary>
	bool CheckEndEffect()
	{
		bool flg = false;
		
		mAlpha += ADD_ALPHA;
		if( mAlpha >= 1 ) 
		{
			flg = true;
			
			mAlpha = 1;
		}
		mColor.a = mAlpha;
		mFade.color = mColor;		
		
		return flg;
		
	}

	/// <summary>
	/// Accepted only in the select state after the menu has opened; it closes the menu and goes
	/// straight to the fade-out.
	/// </summary>
	public void OnEscapePress()
	{
		if( mInitFlag &&
			mState == eFRIEND_STATE.eSELECT_STATE )
		{
			mBattleManager.GetAudioManager().PlaySe( 13 );

			mFriendMenu.gameObject.SetActive( false );
			mState = eFRIEND_STATE.eEND_STATE;
		}
	}
}
