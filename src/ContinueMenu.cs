/*
 * Drives a two-button continue dialog over the battle: OnEnable fills the score, SP, drop and
 * jewel displays and clears the choice, and Update watches the buttons. Choosing yes asks the
 * battle manager for a continue and, once its connection wait ends, resets surviving units and
 * renumbers the remaining enemy waves before hiding the dialog. Choosing no, or OnEscapePress,
 * ends the battle, fades mFade to opaque and loads BattleEndScene with MyPage as the next scene.
 */
using UnityEngine;
using CalreTo.LordeNo;

public class ContinueMenu : MonoBehaviour
{
	public BattleManager_Script mBattleManager;

	public ContinueSelect mBtnYes;
	public ContinueSelect mBtnNo;

	public UISprite mFade;

	public UILabel mYuniLabel;
	public UILabel mGjLabel;
	public UILabel mSpLabel;
	public UILabel mJewelLabel;

	public BattleDropSelect[] mDropSelect;

	/// <summary>
	/// -1 while no choice is made, 0 after yes, 1 after no; Update branches on it.
	/// </summary>
	int mSelectBtn;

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
		// Pressing one button also sets the other's select flag, which locks both for the rest of
		// this showing.
		if( mSelectBtn == -1 )
		{
			if( mBtnYes.GetSelectFlag() )
			{
				mBtnNo.SetSelectFlag( true );

				mSelectBtn = 0;

				mBattleManager.SetContinueOrder();
			}
			else if( mBtnNo.GetSelectFlag() )
			{
				mBtnYes.SetSelectFlag( true );

				mSelectBtn = 1;

                mBattleManager.SetBattleGameOver();

                // When connected, a GameOver request with empty callbacks is queued through
                // dataContainer.Cm.
                if (dataContainer.Connecting)
                {
                    dataContainer.Cm.setTask(dataContainer.Con.GameOver((GameOverResponse GameOverRes) => { },
                                    null,
                                    () => { },
                                    null));
                }
            }
		}
		else if( mBattleManager.IsConnectWait() == false )
		{
			// This branch runs only after the battle manager reports no connection wait, so a
			// choice is acted on once any request it started has finished.
			if( mSelectBtn == 0 )
			{
				// When IsShopUse is true the battle state is left alone and only the
				// continue-check object is shown.
				if( mBattleManager.IsShopUse() == false )
				{
					mBattleManager.SetGamePauseFlag( false );
					mBattleManager.SetBattleContinueSelect();

					// Only players with HP above zero get ResetParam.
					for( int i = 0; i < mBattleManager.GetPlayerCount(); i++ )
					{
						if( mBattleManager.GetPlayerUnit( i ).GetHp() > 0 )
						{
							mBattleManager.GetPlayerUnit( i ).ResetParam();
						}
					}

					mBattleManager.ResetSummonPoint();
					// Surviving enemies are regrouped into wave numbers counting up from 0, one
					// per consecutive run of equal original wave numbers in enemy list order;
					// nowWaveNo tracks the run's original wave, nextWaveNo its new number and
					// setNum its size. For surviving waves 2,2,3 the first two become wave 0 with
					// SetNextWaveEnemy(0,2), and the third becomes wave 1 with
					// SetNextWaveEnemy(1,1) after the loop.
					int nowWaveNo = -1;
					int nextWaveNo = 0;
					int setNum = 0;
					mBattleManager.SetNowWave( 0 );
					for( int i = 0; i < mBattleManager.GetEnemyCount(); i++ )
					{
						if( mBattleManager.GetEnemyUnit( i ).GetActiveDeadFlag() == false )
						{
							int waveNo = mBattleManager.GetEnemyUnit( i ).GetWaveNo();

							if( nowWaveNo == -1 )
							{
								nowWaveNo = waveNo;

								nextWaveNo = 0;
							}
							
							if( nowWaveNo == waveNo )
							{
								if( mBattleManager.GetEnemyUnit( i ).GetHp() > 0 )
								{
									mBattleManager.GetEnemyUnit( i ).ResetParamUpdate();
								}
								// Only the first run gets ReinforcementEnemy with its original
								// wave number; later runs are put back to waiting.
								if( nextWaveNo == 0 )
								{
									mBattleManager.GetEnemyUnit( i ).ReinforcementEnemy( nowWaveNo );
									
								}
								else
								{
									mBattleManager.GetEnemyUnit( i ).ResetWaveWait();
								}
								mBattleManager.GetEnemyUnit( i ).SetWaveNo( nextWaveNo );
								mBattleManager.GetEnemyUnit( i ).ForceCalcInitPos();

								setNum++;
							}
							else
							{
								// A change of wave closes the previous run, recording its count
								// under its new number before the next run starts.
								mBattleManager.SetNextWaveEnemy( nextWaveNo, setNum );
								setNum = 0;
								nextWaveNo++;
								nowWaveNo = waveNo;

								if( mBattleManager.GetEnemyUnit( i ).GetHp() > 0 )
								{
									mBattleManager.GetEnemyUnit( i ).ResetParamUpdate();
								}
								mBattleManager.GetEnemyUnit( i ).ResetWaveWait();
								mBattleManager.GetEnemyUnit( i ).SetWaveNo( nextWaveNo );
								mBattleManager.GetEnemyUnit( i ).ForceCalcInitPos();

								setNum++;
							}
						}
					}
					// Records the last run, which the loop never closes; skipped when no enemy
					// survived.
					if( nowWaveNo != -1 )
					{

						mBattleManager.SetNextWaveEnemy( nextWaveNo, setNum );
						mBattleManager.ResetWaveEnemyTime();
					}
					for( int i = 0; i < mBattleManager.GetBossCount(); i++ )
					{
						mBattleManager.GetBossUnit( i ).ResetParam();
						mBattleManager.GetBossUnit( i ).ForceCalcInitPos();
					}
					for( int i = 0; i < mBattleManager.GetGeneralCount(); i++ )
					{
						mBattleManager.GetGeneralUnit( i ).ResetParam();
					}

					mBattleManager.CalcHitEnableUnit();
				}
				else
				{
					mBattleManager.GetContinueCheckObj().SetActive( true );
				}

				// The dialog hides itself on both the reset path and the shop-check path.
				mBattleManager.GetContinueObj().SetActive( false );
			}
			else if( mSelectBtn == 1 )
			{
				// The fade advances one step per frame until opaque; only then is the battle root
				// destroyed and the end scene loaded.
				if( CheckEndEffect() )
				{
					Destroy( mBattleManager.mBattleRoot.gameObject );
					Resources.UnloadUnusedAssets();

					BattleData.StoryStartFlag	= false;
					BattleData.StoryEndFlag		= false;
					BattleData.NextSceneName	= "MyPage";

					UnityEngine.SceneManagement.SceneManager.LoadScene( "BattleEndScene" );
				}
			}
		}
	}

	/// <summary>
	/// Runs each time the dialog is shown, so it refreshes every display and re-arms the buttons.
	/// </summary>
	void OnEnable()
	{
		mYuniLabel.text = mBattleManager.GetYuniScoreManager().GetScore().ToString();
		mGjLabel.text = mBattleManager.GetGjScoreManager().GetScore().ToString();
		// The bracketed codes are NGUI colour tags, [RRGGBB] starting a colour and [-] ending it;
		// the value from GetContinueAfterSp is inserted before the closing text.
		mSpLabel.text = "[000000]拾ったアイテムを持ち帰れませんでした。[-]\n[FF0000]ジュエル１個[-][000000]消費してコンティニューすると\nSP";
		mSpLabel.text += mBattleManager.GetContinueAfterSp() + "から再開できます。[-]";


		// All drop slots are hidden first so slots from an earlier showing don't stay visible;
		// only indexes with a drop count above zero are shown again.
		for( int i = 0; i < mDropSelect.Length; i++ )
		{
			mDropSelect[i].SetActive( false );
		}
		for( int i = 0; i < mDropSelect.Length; i++ )
		{
			if( mBattleManager.GetDropNum( i ) > 0 )
			{
				mDropSelect[i].SetSpriteData( mBattleManager.GetDropBadgeFlag( i ), mBattleManager.GetDropRarity( i ) );
				mDropSelect[i].SetVal( mBattleManager.GetDropNum( i ) );
				mDropSelect[i].SetActive( true );
			}
		}

        Debug.Log("JuelDrawUpdate");
		mJewelLabel.text = dataContainer.UserBase.juel + "個";

		mSelectBtn = -1;

		mBtnYes.SetSelectFlag( false );
		mBtnNo.SetSelectFlag( false );
	}

	/// <summary>
	/// Raises mFade's alpha by ADD_ALPHA per call and clamps it at 1, returning true once opaque,
	/// so a full fade takes about ten calls.
	/// </summary>
	bool CheckEndEffect()
	{
		bool endFlg = false;
		
		mAlpha += ADD_ALPHA;
		if( mAlpha >= 1 ) 
		{
			endFlg = true;
			
			mAlpha = 1;
		}
		mColor.a = mAlpha;
		mFade.color = mColor;		
		
		return endFlg;

	}



	/// <summary>
	/// Acts like choosing no, but only while no choice has been made and no connection wait is
	/// active; both buttons are locked.
	/// </summary>
	public void OnEscapePress()
	{
		if( mSelectBtn == -1 &&
			mBattleManager.IsConnectWait() == false )
		{
			mBtnNo.SetSelectFlag( true );
			mBtnYes.SetSelectFlag( true );

			mSelectBtn = 1;
			mBattleManager.SetBattleGameOver();

			mBattleManager.GetAudioManager().PlaySe( 13 );
		}
	}

}
