/*
 * Runs the battle result level-up screen as a state machine in Update, one step per frame. It
 * waits for the battle manager to finish its clear connection. It then animates the user EXP gauge
 * and each party unit's card EXP gauge over about GAGE_COUNT_MAX frames, and on taps shows the
 * user rank-up detail and one card detail per levelled unit. Unless the battle is a subjugation,
 * ChangeFavoUp then clears the shared per-position arrays and reuses them to animate favo
 * experience, followed by favo detail panels. Per-position arrays are indexed by packed display
 * position, while mUnitLevelUpNextFlag and mUnitLevelUpDataID are indexed by battle slot 0-3 and
 * map each slot to its packed position.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * バトルリザルトのユニットレベルアップ演出
 */
public class UnitLevelUp : MonoBehaviour
{
	/// <summary>
	/// START moves to WAIT on the first frame, the display states poll BattleInput.GetTouchDown(0),
	/// and each RESET state lasts one frame, loading the next flagged unit's detail before
	/// returning to its display state; eSTATE_NUM is never assigned.
	/// </summary>
	enum eLEVELUP_STATE
	{
		eSTATE_START = 0,
		eSTATE_WAIT,
		eSTATE_LVUP,
		eSTATE_TAP,
		eSTATE_USER_LVUP,
		eSTATE_UNIT_LVUP,
		eSTATE_UNIT_LVUP_RESET,
		eSTATE_UNIT_FAVOUP_WAIT,
		eSTATE_UNIT_FAVOUP_TAP,
		eSTATE_UNIT_FAVOUP,
		eSTATE_UNIT_FAVOUP_RESET,
		eSTATE_NUM,
	}

	/// <summary>
	/// Frame count for every animated counter and gauge: the per-frame increment is the total
	/// change divided by this, so 300 EXP rises by 10 per frame and finishes in 30 frames.
	/// </summary>
	const float GAGE_COUNT_MAX = 30f;
	
	public BattleManager_Script mBattleManager;
	public GameObject			mNormalTitleObj;
	public GameObject			mRaidTitleObj;
	public UILabel				mFavoriteLabel;
	public UILabel				mUserExpLabel;
	public UILabel				mUserRankLabel;
	public GameObject			mUserGage;
	public GameObject			mUserGageFrame;
	public GameObject			mRankUpObj;
	public GameObject			mBlackFrontObj;
	public GameObject			mResBgObj;
	public UserLevelUpDetail 	mUserLevelUpDtObj;
	public UnitLevelUpDetail 	mUnitLevelUpDtObj;
	public UnitFavoLevelUpDetail 	mFavoLevelUpDtObj;

	/// <summary>
	/// OnEnable sizes the working arrays from mLvUpFrameObj.Length, and its frame repositioning
	/// reads mLvUpFrameObj[3], so these arrays need at least four entries.
	/// </summary>
	public GameObject[] mLvUpFrameObj = null;
	public GameObject[] mLvUpObj = null;
	public GameObject[] mExpGage = null;
	public UI2DSprite[] mChrSprite = null;
	public UISprite[] mJobSprite = null;
	public UISprite[] mElementSprite = null;
	public UILabel[] mLevelNowLabel = null;
	public UILabel[] mLevelMaxLabel = null;
	/// <summary>
	/// Indexed by (int)GetElementType(); JOB_NAME_TBL below is indexed by (int)GetArmyType(), so
	/// those enum values must stay within each table's length.
	/// </summary>
	string[] FRAME_NAME_TBL = new string[]
	{
		"tx_cardframe_r",
		"tx_cardframe_b",
		"tx_cardframe_g",
		"tx_cardframe_y",
		"tx_cardframe_p"
	};
	string[] JOB_NAME_TBL = new string[]
	{
		"tx_job_soldier",
		"tx_job_spear",
		"tx_job_bow",
		"tx_job_knight",
		"tx_job_magic",
		"tx_job_shield",
	};

	// フェイヴォ演出変数
	public GameObject[] mFavoExpSprite	 = null;
	public UISprite[] 	mFavoSprite		 = null;
	public UILabel[] 	mFavoLevelLabel	 = null;
	[SerializeField] GameObject FavoriteObject;	//!< フェイヴォ演出オブジェクト
	[SerializeField] GameObject ExpObject;		//!< CEXP演出オブジェクト
	/// <summary>
	/// SetFavoDetail treats a next favo level at or above this as maximum; the favo labels
	/// hard-code the same cap as "/10", and the heart sprite index is clamped to 10.
	/// </summary>
	readonly int FAVO_MAX = 10;

	public GameObject[] mExpObject	 	 = null;
	public GameObject[] mFavoObject		 = null;
	
	/// <summary>
	/// mGageRate is the user gauge fill from 0 to 1; it rises by mAddGageVal each frame and drops
	/// by 1 at each rank gained, while mUserLevelNowCount counts rank-ups shown so far toward
	/// mUserLevelUpCount.
	/// </summary>
	float					 mBaseGageVal;
	float					 mNextGageVal;
	float					 mAddGageVal;
	float					 mGageRate;
	int						 mUserLevelUpCount;
	int						 mUserLevelNowCount;

	/// <summary>
	/// The Calc values accumulate fractional per-frame increments; mFavoriteVal and mExpVal are
	/// their truncated integers shown on the labels.
	/// </summary>
	int						 mFavoriteVal;
	int						 mExpVal;
	float					 mFavoriteAddVal;
	float					 mExpAddVal;
	float					 mFavoriteCalcVal;
	float					 mExpCalcVal;
	
	/// <summary>
	/// Per packed display position; entries at mActiveCount and above are unused.
	/// </summary>
	int[]					 mGetExp;
	int[]					 mLevelNowCount;
	int[]					 mLevelUpCount;
	int[]					 mLevelMax;
	int[]					 mLevelNext;
	int[]					 mLevelNow;
	/// <summary>
	/// Gauge fills from 0 to 1: base is the start, next is the target inside the final level, now
	/// is the animated value.
	/// </summary>
	float[]					 mGageBaseRate;
	float[]					 mGageNextRate;
	float[]					 mGageNowRate;
	float[]					 mAddGageRate;
	Vector3[]				 mGageScale;
	int						 mActiveCount;
	/// <summary>
	/// Set by CalcExp when the user rank rose; it routes the first tap to the user rank detail.
	/// </summary>
	bool					 mUserLevelUpNextFlag;
	/// <summary>
	/// Indexed by battle slot; a true flag means a detail panel is still due for that slot, and
	/// mUnitLevelUpDataID holds the slot's packed position.
	/// </summary>
	bool[]					 mUnitLevelUpNextFlag = null;
	int[]					 mUnitLevelUpDataID = null;
	/// <summary>
	/// mUnitLevelUpCount counts units whose detail was shown or skipped, and mUnitLevelUpNum counts
	/// units that levelled; the display states compare the two to know when to stop.
	/// </summary>
	int						 mUnitLevelUpCount;
	int						 mUnitLevelUpNum;

	eLEVELUP_STATE			 mState;
	
	/// <summary>
	/// Resets the whole screen on each enable. It shows the raid title when the battle is a
	/// subjugation that was not cleared, fills portraits of occupied slots into packed positions,
	/// and recenters the frames for the number of occupied slots.
	/// </summary>
	void OnEnable()
	{
		mNormalTitleObj.SetActive( true );
		mRaidTitleObj.SetActive( false );
		if( mBattleManager.GetSubjugationFlag() == true &&
		    mBattleManager.GetRaidClear() == false ) 
		{
			mNormalTitleObj.SetActive( false );
			mRaidTitleObj.SetActive( true );
		}
		mResBgObj.SetActive( true );
		mUserExpLabel.text = string.Empty;
		mUserRankLabel.text = string.Empty;
		mFavoriteLabel.text = string.Empty;
		
		for( int i = 0; i < mLevelNowLabel.Length; i++ )
		{
			mLevelNowLabel[i].text = string.Empty;
		}
		for( int i = 0; i < mLevelMaxLabel.Length; i++ )
		{
			mLevelMaxLabel[i].text = string.Empty;
		}
	
		mBaseGageVal = 0f;
		mNextGageVal = 0f;
		mAddGageVal = 0f;
		mGageRate = 0f;
		mUserLevelUpCount = 0;
		mUserLevelNowCount = 0;
		mExpVal = 0;
		mExpAddVal = 0f;
		mExpCalcVal = 0f;
		
		mFavoriteVal = 0;
		mFavoriteAddVal = 0.0f;
		
		mFavoriteCalcVal = 0.0f;
		
		mGetExp = new int[mLvUpFrameObj.Length];
		mLevelNowCount = new int[mLvUpFrameObj.Length];
		mLevelUpCount = new int[mLvUpFrameObj.Length];
		mLevelMax = new int[mLvUpFrameObj.Length];
		mLevelNext = new int[mLvUpFrameObj.Length];
		mLevelNow = new int[mLvUpFrameObj.Length];
		mGageBaseRate = new float[mLvUpFrameObj.Length];
		mGageNextRate = new float[mLvUpFrameObj.Length];
		mGageNowRate = new float[mLvUpFrameObj.Length];
		mAddGageRate = new float[mLvUpFrameObj.Length];
		mGageScale = new Vector3[mLvUpFrameObj.Length];

		mUserLevelUpNextFlag = false;
		mUnitLevelUpNextFlag = new bool[4];
		mUnitLevelUpDataID = new int[4];
		mUnitLevelUpCount = 0;
		mUnitLevelUpNum = 0;
		
		
		int nArrayNum = 0;
		for( int i = 0; i < 4; i++ )
		{
			mUnitLevelUpNextFlag[i] = false;
			mUnitLevelUpDataID[i] = 0;
			// Empty slots are skipped, so occupied slots 0 and 2 fill positions 0 and 1.
			if (mBattleManager.mBattleRoot.mPlayerSprite[i] != null)
			{
				mChrSprite[nArrayNum].sprite2D = mBattleManager.mBattleRoot.mPlayerSprite[i];
				mChrSprite[nArrayNum].MakePixelPerfect();
				mJobSprite[nArrayNum].spriteName = JOB_NAME_TBL[(int)mBattleManager.GetPlayerUnit(i).GetArmyType()];
				mJobSprite[nArrayNum].MakePixelPerfect();
				mElementSprite[nArrayNum].spriteName = FRAME_NAME_TBL[(int)mBattleManager.GetPlayerUnit(i).GetElementType()];
				mElementSprite[nArrayNum].MakePixelPerfect();
				nArrayNum++;
			}
		}
		
		Vector3 v3Pos = new Vector3();
		// With one unit, frame 0 moves to the x midpoint of frames 1 and 2; for example, x values
		// -100 and 100 put it at 0.
		if( nArrayNum == 1 ) 
		{
			float fPosCenter = ( mLvUpFrameObj[2].transform.localPosition.x - mLvUpFrameObj[1].transform.localPosition.x ) * 0.5f;
			fPosCenter += mLvUpFrameObj[1].transform.localPosition.x;
			v3Pos = mLvUpFrameObj[0].transform.localPosition;
			v3Pos.x = fPosCenter;
			mLvUpFrameObj[0].transform.localPosition = v3Pos;
		}
		else if( nArrayNum == 2 )
		{
			v3Pos = mLvUpFrameObj[1].transform.localPosition;
			mLvUpFrameObj[0].transform.localPosition = v3Pos;
			v3Pos = mLvUpFrameObj[2].transform.localPosition;
			mLvUpFrameObj[1].transform.localPosition = v3Pos;
		}
		else if( nArrayNum == 3 )
		{
			v3Pos = mLvUpFrameObj[1].transform.localPosition;
			v3Pos.x -= mLvUpFrameObj[0].transform.localPosition.x;
			v3Pos.x *= 0.5f;
			v3Pos.x += mLvUpFrameObj[0].transform.localPosition.x;
			mLvUpFrameObj[0].transform.localPosition = v3Pos;
			v3Pos = mLvUpFrameObj[2].transform.localPosition;
			v3Pos.x -= mLvUpFrameObj[1].transform.localPosition.x;
			v3Pos.x *= 0.5f;
			v3Pos.x += mLvUpFrameObj[1].transform.localPosition.x;
			mLvUpFrameObj[1].transform.localPosition = v3Pos;
			v3Pos = mLvUpFrameObj[3].transform.localPosition;
			v3Pos.x -= mLvUpFrameObj[2].transform.localPosition.x;
			v3Pos.x *= 0.5f;
			v3Pos.x += mLvUpFrameObj[2].transform.localPosition.x;
			mLvUpFrameObj[2].transform.localPosition = v3Pos;
		}
		
		
		mUserGageFrame.SetActive( false );
		mRankUpObj.SetActive( false );
		
		
		// Every position is hidden here; InitLevelUp reactivates only the occupied ones.
		for( int i = 0; i < mLvUpFrameObj.Length; i++)
		{
			mGetExp[i] = 0;
			mLevelNowCount[i] = 0;
			mLevelUpCount[i] = 0;
			mLevelMax[i] = 0;
			mLevelNext[i] = 0;
			mLevelNow[i] = 0;
			mGageBaseRate[i] = 0f;
			mGageNextRate[i] = 0f;
			mGageNowRate[i] = 0f;
			mAddGageRate[i] = 0f;
			mGageScale[i].x = 0f;
			mGageScale[i].y = 1f;
			mGageScale[i].z = 1f;
			mLvUpFrameObj[i].SetActive( false );
			mLvUpObj[i].SetActive( false );
		}
		mActiveCount = 0;

		mState = eLEVELUP_STATE.eSTATE_START;
	}
	
	void Update()
	{
		switch( mState )
		{
		case eLEVELUP_STATE.eSTATE_START:
			mState = eLEVELUP_STATE.eSTATE_WAIT;
			break;
		// Targets can only be read once the battle manager reports the clear connection finished,
		// so InitLevelUp waits for it.
		case eLEVELUP_STATE.eSTATE_WAIT:
			if( mBattleManager.IsEndClearConnect() == true )
			{
				InitLevelUp();
				mState = eLEVELUP_STATE.eSTATE_LVUP;
			}
			break;
		// CheckLvUpEffect returns true once every gauge reaches its target or a tap snaps them
		// there.
		case eLEVELUP_STATE.eSTATE_LVUP:
			if( CheckLvUpEffect() == true )
			{
				mState = eLEVELUP_STATE.eSTATE_TAP;
			}
			break;
		// The next tap opens the user rank detail if the rank rose, otherwise the first flagged
		// unit's card detail, otherwise the favo phase.
		case eLEVELUP_STATE.eSTATE_TAP:
			if( BattleInput.GetTouchDown(0) == true )
			{
				mRankUpObj.SetActive( false );
				for( int i = 0; i < mLvUpFrameObj.Length; i++ )
				{
					mLvUpObj[i].SetActive( false );
				}
				if( mUserLevelUpNextFlag == true )
				{
					mUserLevelUpDtObj.SetParam( mBattleManager.GetBeforeUserBase().rank,
					                           ( int ) mBattleManager.GetBeforeUserBase().max_hp,
					                           mBattleManager.GetBeforeFriendNum(),
					                           dataContainer.UserBase.rank,
					                           ( int ) dataContainer.UserBase.max_hp,
					                           mBattleManager.GetAfterFriendNum() );

					mBlackFrontObj.SetActive( true );
					mBattleManager.GetAudioManager().PlaySe( 28 );
					mUserLevelUpDtObj.gameObject.SetActive( true );
					mState = eLEVELUP_STATE.eSTATE_USER_LVUP;
				}
				else if( mUnitLevelUpNum > 0 )
				{
					// Takes the lowest flagged slot and clears its flag so the next pass finds the
					// following one; SetCardDetail gets the slot for the cut-in sprite and the
					// packed position for quest card data.
					for( int i = 0; i < 4; i++ )
					{
						if( mUnitLevelUpNextFlag[i] == true )
						{
							mUnitLevelUpNextFlag[i] = false;
							SetCardDetail( i, mUnitLevelUpDataID[i] );
							mUnitLevelUpCount++;
							break;
						}
					}
					
					mBlackFrontObj.SetActive( true );
					mBattleManager.GetAudioManager().PlaySe( 28 );
					mUnitLevelUpDtObj.gameObject.SetActive( true );
					mState = eLEVELUP_STATE.eSTATE_UNIT_LVUP;
				}
				else
				{
					ChangeFavoUp();
				}
			}
			break;
		// Closing the user detail leads to the card details in the same way, with the black cover
		// left active.
		case eLEVELUP_STATE.eSTATE_USER_LVUP:
			if( BattleInput.GetTouchDown(0) == true )
			{
				mUserLevelUpDtObj.gameObject.SetActive( false );
				if( mUnitLevelUpNum > 0 )
				{
					for( int i = 0; i < 4; i++ )
					{
						if( mUnitLevelUpNextFlag[i] == true )
						{
							mUnitLevelUpNextFlag[i] = false;
							SetCardDetail( i, mUnitLevelUpDataID[i] );
							mUnitLevelUpCount++;
							break;
						}
					}
					
					// カード演出へ移行
					mBattleManager.GetAudioManager().PlaySe( 28 );
					mUnitLevelUpDtObj.gameObject.SetActive( true );
					mState = eLEVELUP_STATE.eSTATE_UNIT_LVUP;
				}
				else
				{
					ChangeFavoUp();
				}
			}
			break;
		// Once every levelled unit's card has been shown, the favo phase starts; otherwise the
		// RESET state loads the next card on the following frame.
		case eLEVELUP_STATE.eSTATE_UNIT_LVUP:
			if( BattleInput.GetTouchDown(0) == true )
			{
				mUnitLevelUpDtObj.gameObject.SetActive( false );
				if( mUnitLevelUpNum == mUnitLevelUpCount )
				{
					ChangeFavoUp();
				}
				else
				{
					mState = eLEVELUP_STATE.eSTATE_UNIT_LVUP_RESET;
				}
			}
			break;
		case eLEVELUP_STATE.eSTATE_UNIT_LVUP_RESET:
			for( int i = 0; i < 4; i++ )
			{
				if( mUnitLevelUpNextFlag[i] == true )
				{
					mUnitLevelUpNextFlag[i] = false;
					SetCardDetail( i, mUnitLevelUpDataID[i] );
					mUnitLevelUpCount++;
					break;
				}
			}
			mBattleManager.GetAudioManager().PlaySe( 28 );
			mUnitLevelUpDtObj.gameObject.SetActive( true );
			mState = eLEVELUP_STATE.eSTATE_UNIT_LVUP;
			break;
		// One-frame transition that removes the black cover and builds the favo gauges.
		case eLEVELUP_STATE.eSTATE_UNIT_FAVOUP_WAIT:
			mBlackFrontObj.SetActive( false );
			InitFavoLevelUp();
			mState = eLEVELUP_STATE.eSTATE_UNIT_FAVOUP_TAP;
			break;
		case eLEVELUP_STATE.eSTATE_UNIT_FAVOUP_TAP:
			if( CheckFavoLvUpEffect() == true )
			{
				mState = eLEVELUP_STATE.eSTATE_UNIT_FAVOUP;
			}
			break;
		// When the counters match, this object is hidden and the result object shown; this is the
		// last exit of the non-subjugation flow.
		case eLEVELUP_STATE.eSTATE_UNIT_FAVOUP:
			if( BattleInput.GetTouchDown(0) == true )
			{
				mFavoLevelUpDtObj.gameObject.SetActive( false );
				if( mUnitLevelUpNum == mUnitLevelUpCount )
				{
					mBattleManager.GetUnitLevelUpObj().SetActive( false );
					mBattleManager.GetResultObj().SetActive( true );
				}
				else
				{
					mState = eLEVELUP_STATE.eSTATE_UNIT_FAVOUP_RESET;
				}
			}
			break;
		// Like the card RESET state, but it fills the favo detail panel instead.
		case eLEVELUP_STATE.eSTATE_UNIT_FAVOUP_RESET:
			for( int i = 0; i < 4; i++ )
			{
				if( mUnitLevelUpNextFlag[i] == true )
				{
					mUnitLevelUpNextFlag[i] = false;
					SetFavoDetail( i, mUnitLevelUpDataID[i] );
					mUnitLevelUpCount++;
					break;
				}
			}
			mBattleManager.GetAudioManager().PlaySe( 28 );
			mFavoLevelUpDtObj.gameObject.SetActive( true );
			mState = eLEVELUP_STATE.eSTATE_UNIT_FAVOUP;
			break;
		}
	}

	/// <summary>
	/// Plays voice 5 unless the battle is an uncleared subjugation. It sets up the user gauge
	/// through CalcExp, then reads each occupied slot's before and after card EXP, level and gauge
	/// rates into packed positions.
	/// </summary>
	void InitLevelUp()
	{
		bool bEnableSE = true;
		if( mBattleManager.GetSubjugationFlag() == true &&
		    mBattleManager.GetRaidClear() == false ) 
		{
			bEnableSE = false;
		}
		if (bEnableSE)
		{
			mBattleManager.GetAudioManager().PlayVoice(5);
		}
		mUserGageFrame.SetActive( true );
		CalcExp();

		int nArrayNum = 0;
		for( int i = 0; i < 4; i++ )
		{
			if( mBattleManager.mBattleRoot.mPlayerSprite[i] != null )
			{
				mGetExp[nArrayNum] = mBattleManager.GetAfterExp(i) - mBattleManager.GetBeforeExp(i);
				mLevelMax[nArrayNum] = mBattleManager.GetMaxCardLv(i);
				mLevelNow[nArrayNum] = mBattleManager.GetBeforeCardLv(i);
				mLevelNext[nArrayNum] = mBattleManager.GetAfterCardLv(i);
				mLevelUpCount[nArrayNum] = mLevelNext[nArrayNum] - mLevelNow[nArrayNum];
				mGageBaseRate[nArrayNum] = mBattleManager.GetBeforeGageRate(i);
				mGageNextRate[nArrayNum] = mBattleManager.GetAfterGageRate(i);
				mGageNowRate[nArrayNum] = mGageBaseRate[nArrayNum];
				// A unit that levelled is flagged for a card detail. Its per-frame step is (base +
				// next + levels) / 30; for example, base 0.4, next 0.3 and one level give 1.7 / 30
				// ≈ 0.057.
				if( mLevelUpCount[nArrayNum] > 0 )
				{
					mUnitLevelUpNextFlag[i] = true;
					mUnitLevelUpDataID[i] = nArrayNum;
					mUnitLevelUpNum++;
					
					float fAddGageVal = 1f - ( 1f - mGageBaseRate[nArrayNum] );
					fAddGageVal += mGageNextRate[nArrayNum];
					fAddGageVal += mLevelUpCount[nArrayNum];
					mAddGageRate[nArrayNum] = fAddGageVal / GAGE_COUNT_MAX;
				}
				else
				{
					// Without a level-up, the step is the plain difference over 30 frames (0.2 to
					// 0.5 gives 0.01 per frame); a difference of 0.01 or less is applied whole.
					mAddGageRate[nArrayNum] = mGageNextRate[nArrayNum] - mGageBaseRate[nArrayNum];
					if( mAddGageRate[nArrayNum] > 0.01f ) 
					{
						mAddGageRate[nArrayNum] /= GAGE_COUNT_MAX;
					}
				}
				mGageScale[nArrayNum].x = mGageNowRate[nArrayNum];
				mExpGage[nArrayNum].transform.localScale = mGageScale[nArrayNum];
				mLevelNowLabel[nArrayNum].text = mLevelNow[nArrayNum].ToString();
				mLevelMaxLabel[nArrayNum].text = mLevelMax[nArrayNum].ToString();

				mLvUpFrameObj[nArrayNum].SetActive( true );
				nArrayNum++;
			}
		}
		mActiveCount = nArrayNum;
	}
	
	/// <summary>
	/// Advances all gauges by one frame and returns true when the user EXP counter has reached
	/// GetExp and every unit gauge has reached its target, or at once on a tap. Sound effect 23
	/// plays on each frame that is still animating.
	/// </summary>
	bool CheckLvUpEffect()
	{
		bool bEnd = true;
		mExpCalcVal += mExpAddVal;
		mExpVal = ( int ) mExpCalcVal;
		mGageRate += mAddGageVal;
		// The gauge wraps at most once per frame, and only while ranks remain to show; each wrap
		// shows the next rank.
		if( mGageRate >= 1f && 
		   mUserLevelNowCount != mUserLevelUpCount )
		{
			mGageRate--;
			mUserLevelNowCount++;
			int nUserLevel = mBattleManager.GetBeforeUserBase().rank;
			nUserLevel += mUserLevelNowCount;
			mUserRankLabel.text = "RANK " + nUserLevel.ToString();
			mRankUpObj.SetActive( true );
		}
		// After the last rank, the gauge stops at its target instead of passing it.
		if( mUserLevelNowCount == mUserLevelUpCount &&
		   mNextGageVal <= mGageRate )
		{
			mGageRate = mNextGageVal;
		}
		// The user part ends on the EXP counter, not the gauge: reaching GetExp snaps the gauge
		// and rank label to their final values.
		if( mExpVal >= dataContainer.GetExp )
		{
			mExpVal = dataContainer.GetExp;
			mGageRate = mNextGageVal;
			mUserRankLabel.text = "RANK " + dataContainer.UserBase.rank.ToString();
		}
		else
		{
			bEnd = false;
		}
		mUserExpLabel.text = "+"+mExpVal.ToString();
		mUserGage.transform.localScale = new Vector3( mGageRate, 1f, 1f );

		// Unit gauges use the same wrap rule; mLvUpObj shows the level-up marker at each wrap.
		for (int i = 0; i < mActiveCount; i++)
		{
			mGageNowRate[i] += mAddGageRate[i];
			if( mGageNowRate[i] >= 1f &&
			   mLevelNowCount[i] != mLevelUpCount[i] )
			{
				mGageNowRate[i]--;
				mLevelNowCount[i]++;
				mLevelNow[i]++;
				mLevelNowLabel[i].text = mLevelNow[i].ToString();
				mLvUpObj[i].SetActive( true );
			}
			// A unit counts as finished only when all its levels have been shown and its gauge has
			// reached its target.
			if( mLevelNowCount[i] == mLevelUpCount[i] )
			{
				if( mGageNextRate[i] <= mGageNowRate[i] )
				{
					mGageNowRate[i] = mGageNextRate[i];
				}
				else
				{
					bEnd = false;
				}
			}
			else
			{
				bEnd = false;
			}
			mGageScale[i].x = mGageNowRate[i];
			mExpGage[i].transform.localScale = mGageScale[i];
		}

		// A tap skips the animation by writing final values everywhere.
		if( BattleInput.GetTouchDown(0) == true )
		{
			if( mUserLevelNowCount != mUserLevelUpCount )
			{
				mRankUpObj.SetActive( true );
			}
			mExpVal = dataContainer.GetExp;
			mGageRate = mNextGageVal;
			mUserExpLabel.text = "+"+mExpVal.ToString();
			mUserGage.transform.localScale = new Vector3( mGageRate, 1f, 1f );
			mUserRankLabel.text = "RANK " + dataContainer.UserBase.rank.ToString();
			
			for( int i = 0; i < mActiveCount; i++ )
			{
				mLevelNowLabel[i].text = mLevelNext[i].ToString();
				mGageScale[i].x = mGageNextRate[i];
				mExpGage[i].transform.localScale = mGageScale[i];
				// mLevelNow still trails mLevelNext when a tap cuts the animation short, so the
				// marker is shown here for units that levelled.
				if( mLevelNow[i] != mLevelNext[i] )
				{
					mLvUpObj[i].SetActive( true );
				}
			}
			bEnd = true;
		}
		if( bEnd == false )
		{
			mBattleManager.GetAudioManager().PlaySe( 23 );
		}
		return bEnd;
	}
	
	/// <summary>
	/// Finds the user card matching the quest card at packed position nDataID. Before stats come
	/// from the quest card's level and after stats from the current card level, both through
	/// GetAdjustCardParam; a missing key leaves 0. With no match, the panel keeps its old values.
	/// </summary>
	void SetCardDetail( int nCutInID, int nDataID )
	{
		foreach( LitJson.CalreTo.UserDetailCardContainer card in dataContainer.UserCardList )
		{
			if( dataContainer.QuestCardList[nDataID].user_card_id == card.user_card_id )
			{
				int nBeforeReincarnationType = dataContainer.QuestCardList[nDataID].level;
				int nBeforeReturnHp = 0;
				int nBeforeReturnAi = 0;
				int nBeforeReturnDe = 0;
				
				Dictionary<string, int> dicBeforeParam = MyPageData.GetAdjustCardParam( nBeforeReincarnationType, card ); 
				dicBeforeParam.TryGetValue( "hp", out nBeforeReturnHp );
				dicBeforeParam.TryGetValue( "attack", out nBeforeReturnAi );
				dicBeforeParam.TryGetValue( "defence", out nBeforeReturnDe );

				int nAfterReincarnationType = card.level;
				int nAfterReturnHp = 0;
				int nAfterReturnAi = 0;
				int nAfterReturnDe = 0;
				Dictionary<string, int> dicAfterParam = MyPageData.GetAdjustCardParam( nAfterReincarnationType, card ); 
				dicAfterParam.TryGetValue( "hp", out nAfterReturnHp );
				dicAfterParam.TryGetValue( "attack", out nAfterReturnAi );
				dicAfterParam.TryGetValue( "defence", out nAfterReturnDe );

				mUnitLevelUpDtObj.SetParam( mBattleManager.mBattleRoot.mCutInChrSprite[ nCutInID ],
				                           dataContainer.QuestCardList[nDataID].level,
				                           nBeforeReturnHp,
				                           nBeforeReturnAi,
				                           nBeforeReturnDe,
				                           card.level,
				                           nAfterReturnHp,
				                           nAfterReturnAi,
				                           nAfterReturnDe);
				break;
			}
		}
	}
	/// <summary>
	/// Same frame step as CheckLvUpEffect for the favo phase: the counter stops at
	/// mBattleManager.mFavoriteExp, gauges draw on mFavoExpSprite, labels show the level out of 10,
	/// and the user gauge is left alone.
	/// </summary>
	bool CheckFavoLvUpEffect()
	{
		bool bEnd = true;
		mFavoriteCalcVal += mFavoriteAddVal;
		mFavoriteVal = ( int ) mFavoriteCalcVal;
		
		if( mFavoriteVal >= mBattleManager.mFavoriteExp )
		{
			mFavoriteVal = mBattleManager.mFavoriteExp;
		}
		else
		{
			bEnd = false;
		}
		mFavoriteLabel.text = "+"+mFavoriteVal.ToString();
		
		for (int i = 0; i < mActiveCount; i++)
		{
			mGageNowRate[i] += mAddGageRate[i];
			if( mGageNowRate[i] >= 1f &&
			   mLevelNowCount[i] != mLevelUpCount[i] )
			{
				mGageNowRate[i]--;
				mLevelNowCount[i]++;
				mLevelNow[i]++;
				// Labelを弄る
				mFavoLevelLabel[i].text = mLevelNow[i] + "/10";
				mLvUpObj[i].SetActive( true );
			}
			if( mLevelNowCount[i] == mLevelUpCount[i] )
			{
				if( mGageNextRate[i] <= mGageNowRate[i] )
				{
					mGageNowRate[i] = mGageNextRate[i];
				}
				else
				{
					bEnd = false;
				}
			}
			else
			{
				bEnd = false;
			}
			mGageScale[i].x = mGageNowRate[i];
			mFavoExpSprite[i].transform.localScale = mGageScale[i];
		}
		
		if( BattleInput.GetTouchDown(0) == true )
		{
			for( int i = 0; i < mActiveCount; i++ )
			{
				mFavoLevelLabel[i].text = mLevelNext[i] + "/10";
				mGageScale[i].x = mGageNextRate[i];
				mFavoExpSprite[i].transform.localScale = mGageScale[i];
				if( mLevelNow[i] != mLevelNext[i] )
				{
					mLvUpObj[i].SetActive( true );
				}
			}
			mFavoriteVal = mBattleManager.mFavoriteExp;
			mFavoriteLabel.text = "+"+mFavoriteVal.ToString();
			bEnd = true;
		}
		if( bEnd == false )
		{
			mBattleManager.GetAudioManager().PlaySe( 23 );
		}
		return bEnd;
	}
	
	/// <summary>
	/// Shows the before rank and sets the per-frame EXP step, such as 90 EXP giving 3 per frame, or
	/// 1 when GetExp is not above 0. The user gauge starts at its before rate.
	/// </summary>
	void CalcExp()
	{
		mUserRankLabel.text = "RANK " + mBattleManager.GetBeforeUserBase().rank.ToString();
		
		if( dataContainer.GetExp > 0 ) 
		{
			mExpAddVal = dataContainer.GetExp / GAGE_COUNT_MAX;
		}
		else 
		{
			mExpAddVal = 1.0f;
		}
		mBaseGageVal = mBattleManager.GetBeforeUserGageRate();
		mNextGageVal = mBattleManager.GetAfterUserGageRate();
		mGageRate = mBaseGageVal;

		// レベルアップが発生していなければ、格段に楽になる
		if( mBattleManager.IsLevelUp() == false ) 
		{
			mUserLevelUpCount = 0;
			// Without a rank-up, a difference above 0.01 spreads over 30 frames, while smaller
			// ones are divided by the EXP total instead.
			float fAddGageVal = mNextGageVal - mBaseGageVal;
			if( fAddGageVal > 0.01f ) 
			{
				mAddGageVal = fAddGageVal / GAGE_COUNT_MAX;
			}
			else
			{
				mAddGageVal = fAddGageVal / dataContainer.GetExp;
			}
		}
		else
		{
			// With a rank-up, the step is (base + next + ranks) / 30; for example, base 0.8, next
			// 0.2 and one rank give 2.0 / 30.
			mUserLevelUpNextFlag = true;
			
			mUserLevelUpCount = mBattleManager.GetAfterUserLv() - mBattleManager.GetBeforeUserLv();
			float fAddGageVal = 1f - ( 1f - mBaseGageVal );
			fAddGageVal += mNextGageVal;
			fAddGageVal += mUserLevelUpCount;
			
			mAddGageVal = fAddGageVal / GAGE_COUNT_MAX;
		}
		
		mUserGage.transform.localScale = new Vector3( mGageRate, 1f, 1f );
	}
	

	/// <summary>
	/// Rebuilds the per-position arrays from favo data. The CalcExp call resets the user gauge and
	/// rank label to their before values, which the favo phase never advances.
	/// </summary>
	void InitFavoLevelUp()
	{
		mUserGageFrame.SetActive( true );
		CalcExp();
		
		int nArrayNum = 0;
		for( int i = 0; i < 4; i++ )
		{
			if( mBattleManager.mBattleRoot.mPlayerSprite[i] != null )
			{
				mGetExp[nArrayNum] = mBattleManager.GetAfterFavoExp(i) - mBattleManager.GetPrevFavoExp(i);
				mLevelNow[nArrayNum] = mBattleManager.GetPrevFavoLv(i);
				mLevelNext[nArrayNum] = mBattleManager.GetAfterFavoLv(i);
				mLevelUpCount[nArrayNum] = mLevelNext[nArrayNum] - mLevelNow[nArrayNum];
				
				// ゲージ
				if( mBattleManager.GetPrevFavoExpMax(i) - mBattleManager.GetPrevFavoExpMin(i) != 0 )
				{
					mGageBaseRate[nArrayNum] = 
						(mBattleManager.GetPrevFavoExp(i) - mBattleManager.GetPrevFavoExpMin(i)) / 
							(float)(mBattleManager.GetPrevFavoExpMax(i) - mBattleManager.GetPrevFavoExpMin(i) );
				}
				else
				{
					// max ですな、最初から上がらない
					mGageBaseRate[nArrayNum] = 1.0f;
				}

				// This target measures from the previous minimum to the after maximum; it is
				// replaced below when the level rose.
				if ( mBattleManager.GetAfterFavoExpMax(i) - mBattleManager.GetPrevFavoExpMin(i) != 0 )
				{
					mGageNextRate[nArrayNum] = 
					(mBattleManager.GetAfterFavoExp(i) - mBattleManager.GetPrevFavoExpMin(i)) / 
						(float)(mBattleManager.GetAfterFavoExpMax(i) - mBattleManager.GetPrevFavoExpMin(i) );
				}
				else
				{
					mGageNextRate[nArrayNum] = 1.0f;
				}
				mGageNowRate[nArrayNum] = mGageBaseRate[nArrayNum];
				
				// レベルアップしてないならば、初期化なうで終わる
				// レベルアップしているならば
				if( mLevelUpCount[nArrayNum] > 0 )
				{
					// ここでWord演出のフラグ立てる
					if( mBattleManager.GetFavoReward( i ).Length > 0 )
					{
						// Flags are indexed by battle slot i, while the data id is the packed
						// index nArrayNum. GetFavoReward takes the slot here, as in SetFavoDetail.
						mUnitLevelUpNextFlag[i] = true;
					}
					else
					{
						// A unit with no reward is counted as already shown, so it gets no detail
						// but still adds to mUnitLevelUpNum below, keeping the two counters
						// matched.
						mUnitLevelUpCount++;
					}
					// After a level-up, the target is the position within the new band, from the
					// previous maximum to the after maximum: EXP 250 with 200 and 300 gives 0.5.
					mGageNextRate[nArrayNum] = (mBattleManager.GetAfterFavoExp(i) - mBattleManager.GetPrevFavoExpMax(i)) / 
						(float)(mBattleManager.GetAfterFavoExpMax(i) - mBattleManager.GetPrevFavoExpMax(i) );
					mUnitLevelUpDataID[i] = nArrayNum;
					mUnitLevelUpNum++;
					
					float fAddGageVal = 1f - ( 1f - mGageBaseRate[nArrayNum] );
					fAddGageVal += mGageNextRate[nArrayNum];
					fAddGageVal += mLevelUpCount[nArrayNum];
					mAddGageRate[nArrayNum] = fAddGageVal / GAGE_COUNT_MAX;
				}
				else
				{
					mAddGageRate[nArrayNum] = mGageNextRate[nArrayNum] - mGageBaseRate[nArrayNum];
					if( mAddGageRate[nArrayNum] > 0.01f ) 
					{
						mAddGageRate[nArrayNum] /= GAGE_COUNT_MAX;
					}
				}
				// 初期状態
				mGageScale[nArrayNum].x = mGageNowRate[nArrayNum];
				mFavoExpSprite[nArrayNum].transform.localScale = mGageScale[nArrayNum];
				
				// The heart sprite index is the level plus one, clamped to 10 and padded to two
				// digits, so level 3 uses "tx_heart_04_on".
				mFavoLevelLabel[nArrayNum].text = mLevelNow[nArrayNum] + "/10";
				int nIndex = mLevelNow[nArrayNum] + 1;
				if( nIndex > 10 )
				{
					nIndex = 10;
				}
				mFavoSprite[nArrayNum].spriteName = "tx_heart_"+nIndex.ToString("00")+"_on";
				
				mLvUpFrameObj[nArrayNum].SetActive( true );
				nArrayNum++;
			}
		}
		mActiveCount = nArrayNum;
		
		// CEXPは分母が違う
		if( mBattleManager.mFavoriteExp > 0 )
		{
			// The counter takes 30 frames when mFavoriteExp is positive; otherwise it steps by 1
			// and is clamped on the first frame.
			mFavoriteAddVal = mBattleManager.mFavoriteExp / GAGE_COUNT_MAX;
		}
		else
		{
			mFavoriteAddVal = 1.0f;
		}
		// Swaps the EXP display for the favo display.
		FavoriteObject.SetActive( true );
		ExpObject.SetActive( false );
	}
	
	/// <summary>
	/// Ends a subjugation battle by switching straight to the result object. Otherwise it clears
	/// the slot maps and per-position arrays, hides the frames, sets the FAVOUP_WAIT state its
	/// callers rely on, and swaps the EXP objects for the favo objects. mUnitLevelUpCount and
	/// mUnitLevelUpNum are kept, so the favo phase compares totals gathered across both phases.
	/// </summary>
	void ChangeFavoUp()
	{
		// クエストならおしまい
		if( mBattleManager.GetSubjugationFlag() == true )
		{
			mBattleManager.GetUnitLevelUpObj().SetActive( false );
			mBattleManager.GetResultObj().SetActive( true );
			return;
		}
		for( int i = 0; i < 4; i++ )
		{
			mUnitLevelUpNextFlag[i] = false;
			mUnitLevelUpDataID[i] = 0;
		}
		for( int i = 0; i < mLvUpFrameObj.Length; i++)
		{
			mGetExp[i] = 0;
			mLevelNowCount[i] = 0;
			mLevelUpCount[i] = 0;
			mLevelMax[i] = 0;
			mLevelNext[i] = 0;
			mLevelNow[i] = 0;
			mGageBaseRate[i] = 0f;
			mGageNextRate[i] = 0f;
			mGageNowRate[i] = 0f;
			mAddGageRate[i] = 0f;
			mGageScale[i].x = 0f;
			mGageScale[i].y = 1f;
			mGageScale[i].z = 1f;
			mLvUpFrameObj[i].SetActive( false );
			mLvUpObj[i].SetActive( false );
		}
		mActiveCount = 0;
		mState = eLEVELUP_STATE.eSTATE_UNIT_FAVOUP_WAIT;
		
		for( int i = 0; i < mExpObject.Length; i++ )
		{
			mExpObject[i].SetActive( false );
		}
		for( int i = 0; i < mFavoObject.Length; i++ )
		{
			mFavoObject[i].SetActive( true );
		}
	}
	
	/// <summary>
	/// Marks the unit as maxed when its next favo level at packed position nDataID reaches
	/// FAVO_MAX. It then finds the matching user card and passes the panel the slot's cut-in sprite
	/// and reward, the max flag, the card name and the favo-max object.
	/// </summary>
	void SetFavoDetail( int nCutInID, int nDataID )
	{
		bool IsMax = (mLevelNext[ nDataID ] >= FAVO_MAX);
		
		foreach( LitJson.CalreTo.UserDetailCardContainer card in dataContainer.UserCardList )
		{
			if( dataContainer.QuestCardList[nDataID].user_card_id == card.user_card_id )
			{
				mFavoLevelUpDtObj.SetParam( mBattleManager.mBattleRoot.mCutInChrSprite[ nCutInID ],
				                            mBattleManager.GetFavoReward( nCutInID ),
				                            IsMax,card.card_name,
				                            mBattleManager.mBattleRoot.mFavoMaxObj);
				break;
			}
		}
	}
	
}
