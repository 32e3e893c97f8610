using UnityEngine;

///////////////////////////////////////////////////
// アニメーションのベースクラス.
///////////////////////////////////////////////////
public class BaseAnimator : MonoBehaviour {
	// Cache
	protected Animator	mAnimator;		// Animator.

	/// <summary>
	/// This stores the speed that Play restores after Stop sets the animator speed to 0.
	/// </summary>
	protected	float	mAnimSpeed;		// Filed of speed. ( store. )

	// アニメーションイベント用 変数.
	private int mNextHash;
	protected bool mEventA;
	protected bool mEventB;
	protected bool mEventHitEffect;
	protected bool mEventHit;
	protected bool mEventDamage;
	protected bool mEventEnemyTrans;
	protected bool mEventBlack;
	protected bool mEventWhite;
	protected int mEventAVal;

	protected	float	mTimeEvent;

	protected	bool		mEventFinish;
	protected	bool		mEventAnimCamera;
	protected	int			mEventSe;

	private	int	mAnimeLoopCount;
	private bool mAnimeEnd;
	
	private bool mStop;

	private int mCountA;
	private int mUseCountA;
	/// <summary>
	/// Event A values queue here. When the buffer fills, consumed values are dropped and the
	/// buffer grows if it is still full.
	/// </summary>
	private int[] mValListA = new int[50];

	/** Get to an animation of whether it is finished.
	 */
	public bool IsAnimEnd() {
		bool ret = false;
		
		// This is only true once the animator's current state is the one last requested. Before
		// the switch lands, the result is false.
		if( mNextHash == mAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash ) {
			// Looping clips count as ended immediately. Non-looping clips wait for the OnAnimeEnd
			// event.
			if( mAnimator.GetCurrentAnimatorStateInfo(0).loop == true ){
				ret = true;
			}else{
				ret = mAnimeEnd;
			}
		}

		
		return ret;
	}

	/** Get to an animation of whether it is finished.
	 */
	public bool IsAnimNormalTimeEnd() {
		bool ret = false;

		
		if ( mNextHash == mAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash ) {
			if( mAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f ) {
				ret = true;
			}
		}

		return ret;
	}

	/** Get to a loop count of an animation.
	 * Get to the loop count of an animation.
	 */
	public int GetLoopCount() {
		return mAnimeLoopCount;
	}
	
	/** Get to an ID of an animation.
	 */
	public int GetAnimHashName() {
		return mAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash;
	}

	/** Event (one who is time of SE etc.) that it is done during an animation.
	 */
	public void OnEventA( int nVal = 0 ){
		// Each call appends to the queue. mEventAVal holds only the latest value, while
		// GetEventAVal reads the oldest unconsumed value.
		if( mCountA >= mValListA.Length ){
			System.Array.Copy( mValListA, mUseCountA, mValListA, 0, mCountA - mUseCountA );
			mCountA -= mUseCountA;
			mUseCountA = 0;
			if( mCountA >= mValListA.Length ){
				System.Array.Resize( ref mValListA, mValListA.Length * 2 );
			}
		}
		mValListA[ mCountA ] = nVal;
		mCountA++;
		
		mEventA		 = true;
		mEventAVal = nVal;
	}
	/** Event (one who is time of SE etc.) that it is done during an animation.
	 */
	public void OnEventB(){
		mEventB = true;
	}
	/** Event (one who is time of SE etc.) that it is done during an animation.
	 */
	public void OnEventHitEffect(){
		mEventHitEffect = true;
	}
	/** Event (one who is time of SE etc.) that it is done during an animation.
	 */
	public void OnEventHit(){
		mEventHit = true;
	}
	/** Event (one who is time of SE etc.) that it is done during an animation.
	 */
	public void OnEventDamage(){
		mEventDamage = true;
	}
	/** Event (one who is time of SE etc.) that it is done during an animation.
	 */
	public void OnEventEnemyTrans(){
		mEventEnemyTrans = true;
	}
	/** Event (one who is time of SE etc.) that it is done during an animation.
	 */
	public void OnEventBlack(){
		mEventBlack = true;
	}
	/** Event (one who is time of SE etc.) that it is done during an animation.
	 */
	public void OnEventWhite(){
		mEventWhite = true;
	}
	/** Event (one who is time of SE etc.) that it is done during an animation.
	 */
	public void OnAnimeEnd(){
		mAnimeLoopCount++;
		mAnimeEnd = true;
	}

	/** イベントの時間を設定します。
	 */
	public void OnTimeEvent(float fVal){
		mTimeEvent = fVal;
	}

	public void OnEventFinish(){
		mEventFinish = true;
	}

	/** カメラのアニメーションを行わせる
	 */
	public void OnEventAnimCamera(){
		mEventAnimCamera = true;
	}

	/** Event (one who is time of SE etc.) that it is done during an animation.
	 */
	public void OnEventSe(int nNo){
		mEventSe = nNo;
	}

	/** Event (one who is time of SE etc.) that it is done during an animation.
	 */
	public void OffEventA(){
		// This consumes one queued value. mEventA is set back to true while more values remain, so
		// consecutive events are not lost.
		if( mEventA == true ){
			mEventA = false;
			mEventAVal = 0;

			mUseCountA++;
			
			if( mCountA > mUseCountA ){
				mEventA = true;
			}
		}else{
			mEventA = false;
			mEventAVal = 0;
		}
	}
	/** Event (one who is time of SE etc.) that it is done during an animation.
	 */
	public void OffEventB(){
		mEventB = false;
	}
	/** Event (one who is time of SE etc.) that it is done during an animation.
	 */
	public void OffEventHitEffect(){
		mEventHitEffect = false;
	}
	/** Event (one who is time of SE etc.) that it is done during an animation.
	 */
	public void OffEventHit(){
		mEventHit = false;
	}
	/** Event (one who is time of SE etc.) that it is done during an animation.
	 */
	public void OffEventDamage(){
		mEventDamage = false;
	}
	/** Event (one who is time of SE etc.) that it is done during an animation.
	 */
	public void OffEventEnemyTrans(){
		mEventEnemyTrans = false;
	}
	/** Event (one who is time of SE etc.) that it is done during an animation.
	 */
	public void OffEventBlack(){
		mEventBlack = false;
	}
	/** Event (one who is time of SE etc.) that it is done during an animation.
	 */
	public void OffEventWhite(){
		mEventWhite = false;
	}
	/** Event (one who is time of SE etc.) that it is done during an animation.
	 */
	public void OffAnimeEnd(){
		mAnimeEnd = false;
	}
	/** Event (one who is time of SE etc.) that it is done during an animation.
	 */
	public void OffTimeEvent(){
		mTimeEvent = -1f;
	}
	/** Event (one who is time of SE etc.) that it is done during an animation.
	 */
	public void OffEventFinish(){
		mEventFinish = false;
	}

	/** カメラのアニメーションを行わせる
	 */
	public void OffEventAnimCamera(){
		mEventAnimCamera = false;
	}

	/** Event (one who is time of SE etc.) that it is done during an animation.
	 */
	public void OffEventSe(){
		mEventSe = -1;
	}

	/** Get to an event that it is done during an animation.
	 */
	public bool GetEventA(){
		return mEventA;
	}
	/** Get to an event that it is done during an animation.
	 */
	public bool GetEventB(){
		return mEventB;
	}
	/** Get to an event that it is done during an animation.
	 */
	public bool GetEventHitEffect(){
		return mEventHitEffect;
	}
	/** Get to an event that it is done during an animation.
	 */
	public bool GetEventHit(){
		return mEventHit;
	}
	/** Get to an event that it is done during an animation.
	 */
	public bool GetEventDamage(){
		return mEventDamage;
	}
	/** Get to an event that it is done during an animation.
	 */
	public bool GetEventEnemyTrans(){
		return mEventEnemyTrans;
	}
	/** Get to an event that it is done during an animation.
	 */
	public bool GetEventBlack(){
		return mEventBlack;
	}
	/** Get to an event that it is done during an animation.
	 */
	public bool GetEventWhite(){
		return mEventWhite;
	}
	/** Get to an event that it is done during an animation.
	 */
	public int GetEventAVal(){
		// This returns the value at the read position. It is 0 after a reset, and it throws once
		// mUseCountA reaches 50.
		return mValListA[ mUseCountA ];
	}
    public float GetTimeEvent()
	{
		return mTimeEvent;
	}
	/** Get to an event that it is done during an animation.
	 */
	public bool GetEventFinish(){
		return mEventFinish;
	}

	/** カメラのアニメーションを行わせる
	 */
	public bool GetEventAnimCamera(){
		return mEventAnimCamera;
	}

	/** Get to an event that it is done during an animation.
	 */
	public int GetEventSe(){
		return mEventSe;
	}
	
	/** Start playback of an animation.
	 * Change the following animations and play it back.
	 */
	public void ChangeAnim( int hash , float fNormaliedTime = 0.0f ) {
		
		// While stopped with the flag set, requests are dropped entirely, and no event state is
		// reset.
		if ( mStop == true ) {
			return;
		}

		// All event flags and the A queue are cleared so that events from the previous clip cannot
		// trigger logic on the new one.
		mEventA = false;
		mEventB = false;
		mEventHitEffect = false;
		mEventHit = false;
		mEventDamage = false;
		mEventEnemyTrans = false;
		mEventBlack = false;
		mEventWhite = false;

		mEventAVal = 0;

		mTimeEvent = -1f;
		
		mEventFinish = false;

		mEventAnimCamera = false;
		mEventSe = -1;

		mAnimeLoopCount = 0;
		mAnimeEnd = false;

		mCountA = 0;
		mUseCountA = 0;

		// A layer of -1 lets the animator pick the layer that owns the hash. mNextHash is what
		// IsAnimEnd compares against.
		mAnimator.Play( hash,-1,fNormaliedTime );
		mNextHash = hash;
		mStop = false;
	}

	/** Get to speed of frame.(=Speed of an animation?)
	 * Frame is one second and can be calculated between 60. Here, special multiple including 60 is used generally and is FPS. The greater the value becomes, the faster the change becomes.
	 */
	public float GetFrameRate() {
		return mAnimator.speed;
	}

	/** Speed-of-frame @set.(=Speed of an animation?)
	 * Frame is one second and can be calculated between 60. Here, special multiple including 60 is used generally and is FPS. The greater the value becomes, the faster the change becomes.
	 */
	public void SetFrameRate( float set ) {
		mAnimSpeed = set;
		mAnimator.speed = mAnimSpeed;
	}

	/** @ _ flag hour it is straight down when it stops it, and a case value becomes false.
	 * It straight down being a case value becomes true.
	 */
	public void Play( bool _flag = false ) {
		// Only a true flag clears the stop lock. Speed is restored either way.
		if ( _flag == true ) {
			mStop = false;
		}
		
		mAnimator.speed = mAnimSpeed;
	}

	/** @ _ status which stops flag.
	 */
	public void Stop( bool _flag = false ) {
		// Speed 0 freezes the animation. A true flag also blocks ChangeAnim until Play(true) is
		// called.
		mStop = _flag;
		mAnimator.speed = 0f;
	}
	
	/** Get to a play position.
	 */
	public bool IsPlay() {
		// A threshold is used instead of a check for zero, so a tiny nonzero speed counts as
		// stopped.
		if( mAnimator.speed > 0.01f ) {
			return true;
		}
		return false;
	}
	
	/** Initialization.
	 */
	protected virtual void Awake(){

		// This requires an Animator on the same object. Subclasses must call base.Awake before
		// anything uses mAnimator.
		mAnimator 		= transform.GetComponent<Animator>();

		mAnimSpeed = 1.0f;
		mAnimator.speed = 1.0f;

		mNextHash = 0;

		mEventA = false;
		mEventB = false;
		mEventHitEffect = false;
		mEventHit = false;
		mEventDamage = false;
		mEventEnemyTrans = false;
		mEventBlack = false;
		mEventWhite = false;

		mEventAVal = 0;

		mTimeEvent = -1f;

		mEventFinish = false;

		mEventAnimCamera = false;
		mEventSe = -1;
		
		mAnimeLoopCount = 0;
		mAnimeEnd = false;

		mCountA	= 0;
		mUseCountA = 0;
	}

	/** Hash Get to hash of Return.
	 */
	public int GetHash(){
		return mNextHash;
	}

	/** NormalizedTime Get to NormalizedTime of Return.
	 */
	public float GetAnimNormalizedTime() {
		return mAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime;
	}
}
