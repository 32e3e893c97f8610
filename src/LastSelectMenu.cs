/*
 * Confirms leaving the battle with a yes/no window. Yes fades mFade to opaque over successive
 * frames, destroys the battle root and loads BattleEndScene with MyPage as the next scene; no, or
 * OnEscapePress before yes, re-arms the buttons, shows the battle menu object and hides this
 * window. OnEnable resets the choice and plays an opening scale and fade tween on mWindow.
 */
using UnityEngine;
using System.Collections;

public class LastSelectMenu : MonoBehaviour
{
	public BattleManager_Script mBattleManager;

	public BtnLastSelect mBtnYes;
	public BtnLastSelect mBtnNo;

	public UISprite mFade;

	public GameObject mWindow;

	/// <summary>
	/// -1 undecided, 0 yes (fading out), 1 no, which Update handles within a single frame.
	/// </summary>
	int mSelectBtn;

	private const float OpenTime = 0.3f;
	private const float ADD_ALPHA = 0.1f;
	float mAlpha;
	Color mColor;

	// Use this for initialization
	void Awake()
	{
		mAlpha = 0;
		mColor = new Color( 1, 1, 1, mAlpha );
		mFade.color = mColor;

		mSelectBtn = -1;
	}
	
	// Update is called once per frame
	void Update()
	{
		if( mSelectBtn == -1 )
		{
			if( mBtnYes.GetSelectFlag() )
			{
				// Setting the other button's flag locks both while this choice is handled.
				mBtnNo.SetSelectFlag( true );

				mSelectBtn = 0;
			}
			else if( mBtnNo.GetSelectFlag() )
			{
				mBtnYes.SetSelectFlag( true );

				mSelectBtn = 1;
			}
		}
		else if( mSelectBtn == 0 )
		{
			bool endFlag = CheckEndEffect();

			if( endFlag == true )
			{
				Destroy( mBattleManager.mBattleRoot.gameObject );
				Resources.UnloadUnusedAssets();

				BattleData.StoryStartFlag	= false;
				BattleData.StoryEndFlag		= false;
				BattleData.NextSceneName	= "MyPage";

				UnityEngine.SceneManagement.SceneManager.LoadScene( "BattleEndScene" );
			}
		}
		else if( mSelectBtn == 1 )
		{
			mSelectBtn = -1;

			mBtnYes.SetSelectFlag( false );
			mBtnNo.SetSelectFlag( false );

			mBattleManager.GetMenuObj().SetActive( true );
			mBattleManager.GetLastSelectObj().SetActive( false );
		}
	}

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

	void OnEnable()
	{
		mSelectBtn = -1;
		mBtnYes.SetSelectFlag( false );
		mBtnNo.SetSelectFlag( false );


		// The window starts at 0.2 scale and alpha ADD_ALPHA, then tweens to full size and opacity
		// over OpenTime; ignoretimescale keeps the scale tween running when Time.timeScale is 0.
		mWindow.transform.localScale = new Vector3( 0.2f, 0.2f, 0.2f );
		TweenAlpha.Begin( mWindow.gameObject, 0.0f, ADD_ALPHA );
		Hashtable tweenArgs = iTween.Hash( "scale", Vector3.one, "time", OpenTime,"easetype", iTween.EaseType.easeInOutBack, "ignoretimescale", true );
		iTween.ScaleTo( mWindow.gameObject, tweenArgs );
		TweenAlpha.Begin( mWindow.gameObject, OpenTime, 1.0f );
	}
	
	public void OnEscapePress()
	{
		// Ignored only after yes, once the fade-out has begun.
		if( mSelectBtn != 0 )
		{
			mBattleManager.GetAudioManager().PlaySe( 13 );

			{
				mSelectBtn = -1;

				mBtnYes.SetSelectFlag( false );
				mBtnNo.SetSelectFlag( false );

				mBattleManager.GetMenuObj().SetActive( true );
				mBattleManager.GetLastSelectObj().SetActive( false );
			}

		}
	}

}
