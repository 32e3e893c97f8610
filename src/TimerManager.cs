/*
 * Measures elapsed time from Time.time and shows it as minutes and seconds on four digit sprites.
 * It counts up or, when the reverse flag is set, down from a maximum. SetTime or SetMaxTime loads
 * a starting value and redraws. TimerStart and TimerStop pause and resume by keeping the elapsed
 * seconds in mStopTime. FixedUpdate recalculates the time while running and redraws the digits
 * every step, and IsTimeEnd reports when a countdown reaches zero.
 */
using UnityEngine;

public class TimerManager : MonoBehaviour
{
	const int LIMIT_MINUTE = 99;				                // 制限する分
	const int LIMIT_SECOND = 59;				                // 制限する秒

	const int ONE_MINUTE = 60;					                // 1分

	const int TIME_TEN = 10;					                // 10

	/// <summary>
	/// Prefix of the digit sprite names; a digit 7 selects this prefix with 7 appended.
	/// </summary>
	const string TIME_VAL_NAME = "tx_time_";

	public UnityEngine.GameObject	mSpriteLmObj	= null;
	public UnityEngine.GameObject	mSpriteLsObj	= null;
	public UnityEngine.GameObject	mSpriteRmObj	= null;
	public UnityEngine.GameObject	mSpriteRsObj	= null;

	public UISprite	mSpriteTime	= null;
	public UISprite	mSpriteLm	= null;
	public UISprite	mSpriteLs	= null;
	public UISprite	mSpriteRm	= null;
	public UISprite	mSpriteRs	= null;

	private int mStartMinute;
	private int mStartSecond;

	private int mNowMinute;
	private int mNowSecond;

	/// <summary>
	/// mStartTime is the Time.time origin of the running count, mStopTime the elapsed seconds kept
	/// while stopped, and mMaxTime the countdown length in seconds.
	/// </summary>
	private float mStartTime;
	private float mStopTime;
	private int mMaxTime;

	private bool mStartFlag;
	private bool mReverseFlag;
	private bool mTimeEnd;
	/// <summary>
	/// Set by SetMaxTime, so that Awake keeps a maximum loaded before it ran.
	/// </summary>
	private bool mInitSetFlag;
	
	//-----------------------------------------------------------------------------
	/**	@brief	逆符号フラグセット
	 */
	public void SetReverseFlag(bool set)
	{
		mReverseFlag	= set;
	}

	//-----------------------------------------------------------------------------
	/**	@brief	計測開始
	 */
	public void TimerStart()
	{
		mStartFlag			= true;
		// Back-dating the origin by the stored elapsed time resumes where TimerStop left off. For
		// example, stopped after 12 s and restarted at Time.time 50, the origin becomes 38.
		mStartTime		    = Time.time - mStopTime;
	}

	//-----------------------------------------------------------------------------
	/**	@brief	計測終了
	 */
	public void TimerStop()
	{
		mStartFlag			= false;
		mStopTime		    = Time.time - mStartTime;
	}

	//-----------------------------------------------------------------------------
	/**	@brief	計測フラグ取得
	 */
	public bool IsStartFlag()
	{
		return	mStartFlag;
	}
	
	//-----------------------------------------------------------------------------
	// 時間セット
	public void SetTime(int set_minute, int set_second)
	{
	    mStartMinute = set_minute;
	    mStartSecond = set_second;

	    mNowMinute = mStartMinute;
	    mNowSecond = mStartSecond;
		
		// Clearing mStopTime makes the next TimerStart count from zero.
		mStopTime		    = 0f;
		
	    TimeToSprite();
	}
	/// <summary>
	/// Splits seconds into minutes and seconds, e.g. 125 gives 2:05. Unlike SetMaxTime it leaves
	/// the countdown length unchanged.
	/// </summary>
	public void SetTime(int set_time)
	{
		mStartMinute	= set_time / ONE_MINUTE;
		mStartSecond	= set_time % ONE_MINUTE;

	    mNowMinute = mStartMinute;
	    mNowSecond = mStartSecond;
		
		mStopTime		    = 0f;
		
	    TimeToSprite();
	}
	//-----------------------------------------------------------------------------
	// 時間セット
	public void SetMaxTime(int set_minute, int set_second)
	{
		mInitSetFlag	= true;
	    mStartMinute = set_minute;
	    mStartSecond = set_second;
		mMaxTime		    = mStartMinute * ONE_MINUTE + mStartSecond;
		mTimeEnd		    = false;
		
	    mNowMinute = mStartMinute;
	    mNowSecond = mStartSecond;
		
		mStopTime		    = 0f;
		
	    TimeToSprite();
	}
	public void SetMaxTime(int set_time)
	{
		mInitSetFlag	= true;
		mStartMinute	= set_time / ONE_MINUTE;
		mStartSecond	= set_time % ONE_MINUTE;
		mMaxTime		= mStartMinute * ONE_MINUTE + mStartSecond;
		mTimeEnd		= false;
		
	    mNowMinute = mStartMinute;
	    mNowSecond = mStartSecond;
		
		mStopTime		    = 0f;
		
	    TimeToSprite();
	}

	//-----------------------------------------------------------------------------
	/**	@brief	時間リセット
	 */
	public void ResetTime()
	{
		mTimeEnd		    = false;
	    mNowMinute = mStartMinute;
	    mNowSecond = mStartSecond;
		
		mStopTime		    = 0f;
		
	    TimeToSprite();
	}

	//-----------------------------------------------------------------------------
	/**
		@brief	初期化
	 */
	void Awake()
	{
		// Skips clearing the loaded time when SetMaxTime already ran.
		if(mInitSetFlag	== false)
		{
		    mStartMinute        = 0;
		    mStartSecond        = 0;
		
		    mNowMinute          = 0;
		    mNowSecond          = 0;
			
			mStopTime		    = 0f;
			mMaxTime		    = 0;
		}
		
		mStartTime		    = 0f;

	    mStartFlag          = false;
	    mReverseFlag        = false;
	    mTimeEnd            = false;

	}

	/**
		@brief	更新
	 */
	void FixedUpdate()
	{
		if(mStartFlag	== true)
		{
			CalcTime();
		}

	    // Redraws every step, also while stopped, so values loaded by SetTime stay shown.
	    TimeToSprite();
	}
	//-----------------------------------------------------------------------------
	// 時間計算
	void CalcTime()
	{
	    // Elapsed seconds are truncated, e.g. 75.9 s counts as 75 and shows 01:15 when counting
	    // up.
	    int now_time = (int)(Time.time - mStartTime);
	    if (mReverseFlag == false)
	    {
	        if (now_time > 0)
	        {
	            mNowMinute = now_time / ONE_MINUTE;
	            mNowSecond = now_time % ONE_MINUTE;
	        }
	        else
	        {
	            mNowMinute = 0;
	            mNowSecond = 0;
	        }
	    }
	    else
	    {
	        // The countdown runs from mMaxTime, which only SetMaxTime sets. At zero or below it
	        // shows 00:00 and sets mTimeEnd, which ResetTime and SetMaxTime clear.
	        int set_time = mMaxTime - now_time;
	        if (set_time > 0)
	        {
	            mNowMinute = set_time / ONE_MINUTE;
	            mNowSecond = set_time % ONE_MINUTE;
	        }
	        else
	        {
	            mNowMinute = 0;
	            mNowSecond = 0;

	            mTimeEnd = true;
	        }

	    }

	}
	//-----------------------------------------------------------------------------
	// スプライトに反映
	void TimeToSprite()
	{
	    // Past 99 minutes the origin is rewound so the elapsed time reads 5999 s, which is 99 × 60
	    // + 59, and the digits hold at 99:59.
	    if (mNowMinute > LIMIT_MINUTE)
	    {
	        mStartTime = Time.time;
		    mStartTime -=	5999f;

	        mNowMinute = LIMIT_MINUTE;
	        mNowSecond = LIMIT_SECOND;
	    }

	    // Splits each value into tens and units digits. For example, 7 minutes 45 seconds gives 0
	    // and 4 for the left minute and left second sprites, and 7 and 5 for the right ones.
	    int left_min    = mNowMinute / TIME_TEN;
	    int left_sec    = mNowSecond / TIME_TEN;
	    int right_min   = mNowMinute % TIME_TEN;
	    int right_sec   = mNowSecond % TIME_TEN;

	    // 暫定でダイレクトで文字列設定
	    mSpriteLm.spriteName    = TIME_VAL_NAME + left_min.ToString();  mSpriteLm.MakePixelPerfect();
	    mSpriteLs.spriteName    = TIME_VAL_NAME + left_sec.ToString();  mSpriteLs.MakePixelPerfect();
	    mSpriteRm.spriteName    = TIME_VAL_NAME + right_min.ToString(); mSpriteRm.MakePixelPerfect();
	    mSpriteRs.spriteName    = TIME_VAL_NAME + right_sec.ToString(); mSpriteRs.MakePixelPerfect();
	}
	//-----------------------------------------------------------------------------
	// Int値時間取得
	public int GetIntTime()
	{
		// While stopped it returns the displayed value, which in countdown mode is the remaining
		// time. While running it returns truncated elapsed seconds, whichever way the timer
		// counts.
		if(mStartFlag	== false)
		{
			int wait_time	= mNowMinute * ONE_MINUTE + mNowSecond;
			return	wait_time;
		}
	    
	    int time    = (int)(Time.time - mStartTime);
	    return  time;
	}
	//-----------------------------------------------------------------------------
	// Float値時間取得
	public float GetFloatTime()
	{
		if(mStartFlag	== false)
		{
			// Holds the elapsed time at the last TimerStop, or 0 after SetTime, SetMaxTime or
			// ResetTime.
			return	mStopTime;
		}
	    float time    = Time.time - mStartTime;
	    return  time;
	}
	//-----------------------------------------------------------------------------
	// 時間終了判定
	public bool IsTimeEnd()
	{
	    return (mTimeEnd);
	}
	public void SetVisible(bool bSet)
	{
	    // Only enables or disables the five UISprite components; timing carries on unchanged.
	    mSpriteTime.enabled = bSet;
	    mSpriteLm.enabled = bSet;
	    mSpriteLs.enabled = bSet;
	    mSpriteRm.enabled = bSet;
	    mSpriteRs.enabled = bSet;
	}
}
