/*
 * Shows a number over a unit as a row of digit sprites, then animates it. The number grows,
 * shrinks back, rises, and finally fades while rising until it hides itself. FirstInit must run
 * once before anything else, because it allocates the per-slot arrays and caches each digit
 * object's SpriteRenderer. SetPosition sets the anchor, SetDamage lays out and shows a number, and
 * FixedUpdate steps every visible digit on each physics tick. FixedUpdate deactivates the whole
 * object once no digit is still animating. There are fourteen digit slots in two banks of seven,
 * and successive SetDamage calls alternate banks, so a new number can start while the previous one
 * is still on screen.
 */
using UnityEngine;

public class UnitDamage : MonoBehaviour
{
	/// <summary>
	/// The nVal codes of SetDamage (BattleAffinityVal).
	/// </summary>
	public enum eDAMAGE_MODE
	{
		HEAL = BattleAffinityVal.AFFINITY_HEAL,
	}

	/// <summary>
	/// Digit objects, one per slot; each needs a SpriteRenderer, and at least fourteen are required
	/// because SetDamage and FixedUpdate index slots 0 to 13. Within a bank, offset 0 holds the
	/// ones digit and offset 6 holds the millions digit.
	/// </summary>
	public GameObject[] mDamageValObj;
	/// <summary>
	/// Digit sprites in blocks of ten, one block per display type, indexed as digit plus type
	/// offset (0, 10, ..., 60). Indices can therefore reach 69.
	/// </summary>
	public Sprite[] mSpriteImage;

	private SpriteRenderer[] mSpRenderer;
	private Color[] mColor;
	private Color mDamageColor;
	/// <summary>
	/// Per slot, false while the digit is still growing and true once it has reached full pop size
	/// and started shrinking.
	/// </summary>
	private bool[] mScaleSubFlag;
	private Vector3[] mDamagePosition;
	/// <summary>
	/// Random offset added to the layout position; SetDamage gives every digit of one number the
	/// same offset.
	/// </summary>
	private Vector3[] mDamageRandPosition;
	private Vector3[] mDamageBaseScale;
	/// <summary>
	/// Animated scale delta added to the base scale; it starts at DAMAGE_START_BASE_SCALE when a
	/// number is shown.
	/// </summary>
	private Vector3[] mDamageStartScale;
	private Vector3 mPosition;
	/// <summary>
	/// Base scale for the number being laid out; SetDamage overwrites it on every call according to
	/// the display type.
	/// </summary>
	private Vector3 mScale;

	private const  int	 DAMAGE_MAX                = 9999999;	// 表示ダメージ最大値.
	/// <summary>
	/// Number of banks; two numbers can be on screen at once.
	/// </summary>
	private const  int   DAMAGE_TYPE_MAX           = 2;		// 表示ダメージタイプ最大値.
	private const  int   DAMAGE_DIGIT_MAX          = 7;		// 表示ダメージ最大桁.
	private const  int   DAMAGE_CALC_EXCESS        = 10;
	private const  int	 DAMAGE_DIGIT_MILLION      = 1000000;
	private const  int	 DAMAGE_DIGIT_HUNDRED_THOUSAND  = 100000;
	private const  int	 DAMAGE_DIGIT_TEN_THOUSAND = 10000;
	private const  int	 DAMAGE_DIGIT_THOUSAND     = 1000;
	private const  int	 DAMAGE_DIGIT_HUNDRED      = 100;
	private const  int	 DAMAGE_DIGIT_TEN          = 10;
	private const  int	 DAMAGE_DIGIT_ONE          = 1;

	private const  int	 DAMAGE_DIGIT_7            = 7;
	private const  int	 DAMAGE_DIGIT_6            = 6;
	private const  int	 DAMAGE_DIGIT_5            = 5;
	private const  int	 DAMAGE_DIGIT_4            = 4;
	private const  int	 DAMAGE_DIGIT_3            = 3;
	private const  int	 DAMAGE_DIGIT_2            = 2;
	private const  int	 DAMAGE_DIGIT_1            = 1;
	
	/// <summary>
	/// Offsets of each type's block of ten sprites in mSpriteImage.
	/// </summary>
	private const int    DAMAGE_NORMAL_NO          = 0; // ﾉｰﾏﾙﾀﾞﾒｰｼﾞ.
	private const int    DAMAGE_FORTE_NO           = 10; // ｸﾘﾃｨｶﾙﾀﾞﾒｰｼﾞ.
	private const int    DAMAGE_WEEK_NO            = 20; // ｳｨｰｸﾀﾞﾒｰｼﾞ.
	private const int    DAMAGE_HEAL_NO            = 30; // 回復.
	private const int    DAMAGE_KILLER_NO          = 40; // 即死.
	private const int    DAMAGE_POISON_NO          = 50; // 毒ダメージ.
	private const int    DAMAGE_MISS_NO            = 60; // 回避.

	private const float	 DAMAGE_ICON_SIZE          = 18.0f;			// 描画ｻｲｽﾞ.
	private const float	 DAMAGE_ICON_HALF_SIZE     = 9.0f;			// 描画半分ｻｲｽﾞ.
	private const float  DAMAGE_DRAW_OFFSET_Y				   = 10.0f;				// 描画目線.
	private const float	 DAMAGE_SUB_ALPHA          = 0.1f;			// αの減りｽﾋﾟｰﾄﾞ.
	private const float	 DAMAGE_START_BASE_SCALE   = -0.025f;		// ｻｲｽﾞﾍﾞｰｽ.
	private const float  DAMAGE_START_SCALE        = 0.15f;		// 描画ｻｲｽﾞ変更値.
	private const float  DAMAGE_ADD_SCALE          = 0.1f;			// 描画ｻｲｽﾞ変更値.
	private const float  DAMAGE_SUB_SCALE          = 0.125f;		// 描画ｻｲｽﾞ変更値.
	private const float	 DAMAGE_MOVE               = 3.5f;			// 移動量.
	private const float  DAMAGE_HALF_MOVE          = 1.25f;			// 移動量半分.
	/// <summary>
	/// While a digit's y is at most this value, it rises by DAMAGE_MOVE per tick. Once it is past,
	/// it fades and rises by DAMAGE_HALF_MOVE per tick until it reaches DAMAGE_MOVE_MAX.
	/// </summary>
	private const float  DAMAGE_MOVE_HALF          = 18.0f;			// 終了まで半分移動する.
	private const float  DAMAGE_MOVE_MAX           = 48.0f;		// 終了までの移動量.
	private const float  RAND_MIN_VAL              = -20.0f;		// 乱数最小値.
	private const float  RAND_MAX_VAL              = 20.0f;			// 乱数最大値.

	private const float	 DAMAGE_NORMAL_SCALE       = 0.65f;		// ﾉｰﾏﾙﾀﾞﾒｰｼﾞ幅.
	private const float	 DAMAGE_CRITICAL_SCALE     = 0.8f;			// 会心ﾀﾞﾒｰｼﾞ幅.
	private const float	 DAMAGE_WEEK_SCALE         = 0.52f;		// 弱点ﾀﾞﾒｰｼﾞ幅.

	private const float  DAMAGE_NORMAL_MOVE_SCALE  = 1.0f;			// ﾉｰﾏﾙﾀﾞﾒｰｼﾞ移動.
	private const float  DAMAGE_CRITICAL_MOVE_SCALE= 1.25f;		// 会心ﾀﾞﾒｰｼﾞ移動.
	private const float  DAMAGE_WEEK_MOVE_SCALE    = 0.8f;			// 弱点ﾀﾞﾒｰｼﾞ移動.

	/// <summary>
	/// Chooses the bank for the next SetDamage call: false writes bank 0, true writes bank 7.
	/// FixedUpdate resets it to false when everything has finished, so the next number starts in
	/// bank 0 again.
	/// </summary>
	private bool mDamageDrawFlag;

	public void SetActive(bool set)
	{
		this.gameObject.SetActive(set);
	}
	
	/// <summary>
	/// The anchor is only stored here. SetDamage applies it at once if the object is hidden, and
	/// FixedUpdate reapplies it on every tick, so calling this during an animation moves the number
	/// on the next tick.
	/// </summary>
	public void SetPosition(float pos_x,float pos_y)
	{
		mPosition.x = pos_x;
		mPosition.y = pos_y + DAMAGE_DRAW_OFFSET_Y; 
		mPosition.z = -800.0f;
	}

	/// <summary>
	/// nDamage above 9999999 is clamped. nVal picks the sprite block: 0 normal, 1 forte, -1 weak, 2
	/// heal, 3 killer, 4 poison, 5 miss; any other value uses the normal block. bCritical only
	/// changes size and spacing. bRand adds a shared random offset of up to 20 units on each axis.
	/// </summary>
	public void SetDamage(int nDamage, bool bCritical = false, int nVal = 0, bool bRand = true)
	{
		int	work_no = 0;
		
		// Snaps a hidden object to the anchor before it becomes visible, so the number does not
		// flash at its old place before the first FixedUpdate.
		if ( !this.gameObject.activeSelf )
		{
			this.transform.localPosition = mPosition;	
		}

		// The bank that is not about to be written holds the previous number. Its z is set to 1 so
		// it sits behind the new number, whose digits get z 0 below. Active digits are
		// repositioned immediately so this takes effect now rather than on the next tick.
		if( mDamageDrawFlag )
		{
			for( int i=0; i<DAMAGE_DIGIT_MAX; i++ )
			{
				mDamagePosition[i].z = 1.0f;
				
				if( mDamageValObj[i].activeSelf )
				{
					mDamageValObj[i].transform.localPosition = mDamagePosition[i] + mDamageRandPosition[i];
				}
			}

			work_no = DAMAGE_DIGIT_MAX;
			mDamageDrawFlag = false;
		}
		else
		{
			for( int i=DAMAGE_DIGIT_MAX; i<DAMAGE_TYPE_MAX*DAMAGE_DIGIT_MAX; i++ )
			{
				mDamagePosition[i].z = 1.0f;
				if( mDamageValObj[i].activeSelf )
				{
					mDamageValObj[i].transform.localPosition = mDamagePosition[i] + mDamageRandPosition[i];
				}
			}

			mDamageDrawFlag = true;
		}
		if(nDamage>DAMAGE_MAX){
			nDamage = DAMAGE_MAX;
		}
		// A miss always shows a single 0 digit from the miss block, never drawn in critical size.
		if (nVal == 5) {
			bCritical = false;
			nDamage = 0;
		}

		float rand_x = 0.0f;
		float rand_y = 0.0f;

		if( bRand )
		{
			rand_x = Random.Range(RAND_MIN_VAL,RAND_MAX_VAL);
			rand_y = Random.Range(RAND_MIN_VAL,RAND_MAX_VAL);
		}
		
		int nDigit0 =  nDamage/DAMAGE_DIGIT_MILLION;
		int nDigit1 =  nDamage/DAMAGE_DIGIT_HUNDRED_THOUSAND%10;
		int nDigit2 =  nDamage/DAMAGE_DIGIT_TEN_THOUSAND%10;
		int nDigit3 =  nDamage/DAMAGE_DIGIT_THOUSAND%10;
		int nDigit4 =  nDamage/DAMAGE_DIGIT_HUNDRED%10;
		int nDigit5 =  nDamage/DAMAGE_DIGIT_TEN%10;
		int nDigit6 =  nDamage%10;
		int nDigitMax = 0;
		int nDamageNo = 0;
		float sc_up = 1.0f;
		
		// Counts significant digits from the top. Zero still falls through to one digit, so 0 is
		// shown as "0".
		if(nDigit0>0)
		{
			nDigitMax = DAMAGE_DIGIT_7;
		}
		else if(nDigit1>0)
		{
			nDigitMax = DAMAGE_DIGIT_6;
		}
		else if(nDigit2>0)
		{
			nDigitMax = DAMAGE_DIGIT_5;
		}
		else if(nDigit3>0)
		{
			nDigitMax = DAMAGE_DIGIT_4;
		}
		else if(nDigit4>0)
		{
			nDigitMax = DAMAGE_DIGIT_3;
		}
		else if(nDigit5>0)
		{
			nDigitMax = DAMAGE_DIGIT_2;
		}
		else if(nDigit6>=0)
		{
			nDigitMax = DAMAGE_DIGIT_1;
		}

		if(nVal==0)
		{
			nDamageNo = DAMAGE_NORMAL_NO;
		}
		else if(nVal==1)
		{
			nDamageNo = DAMAGE_FORTE_NO;
		}
		else if(nVal==(-1))
		{
			nDamageNo = DAMAGE_WEEK_NO;
		}
		else if(nVal==2)
		{
			nDamageNo = DAMAGE_HEAL_NO;
		}
		else if(nVal==3)
		{
			nDamageNo = DAMAGE_KILLER_NO;
		}
		else if(nVal==4)
		{
			nDamageNo = DAMAGE_POISON_NO;
		}
		else if(nVal==5)
		{
			nDamageNo = DAMAGE_MISS_NO;
		}

		mDamageColor.r = 1.0f;
		mDamageColor.g = 1.0f;
		mDamageColor.b = 1.0f;
		mDamageColor.a = 1.0f;

		// Critical takes priority over every type. Killer borrows the critical size, weak numbers
		// are smaller and tighter, and everything else uses the normal size. sc_up scales the gap
		// between digits, which is 18 units at 1.0.
		if(bCritical) 
		{		
			mScale.x = DAMAGE_CRITICAL_SCALE;
			mScale.y = DAMAGE_CRITICAL_SCALE;
			sc_up    = DAMAGE_CRITICAL_MOVE_SCALE;
		}
		else if (nDamageNo == DAMAGE_WEEK_NO) 
		{
			mScale.x = DAMAGE_WEEK_SCALE;
			mScale.y = DAMAGE_WEEK_SCALE;
			sc_up    = DAMAGE_WEEK_MOVE_SCALE;
		}
		else if (nDamageNo == DAMAGE_KILLER_NO)
		{
			mScale.x = DAMAGE_CRITICAL_SCALE;
			mScale.y = DAMAGE_CRITICAL_SCALE;
			sc_up = DAMAGE_CRITICAL_MOVE_SCALE;
		}
		else
		{
			mScale.x = DAMAGE_NORMAL_SCALE;
			mScale.y = DAMAGE_NORMAL_SCALE;
			sc_up    = DAMAGE_NORMAL_MOVE_SCALE;
		}
		
		// Centres the digits on x = 0, with the ones digit (offset 0) rightmost. For example, 345
		// with sc_up 1.0 puts the 3 at -18, the 4 at 0 and the 5 at +18. With an even count such
		// as 4 digits, positions are ±9 and ±27. Slots above the digit count are hidden in case
		// they were active from an earlier number in this bank.
		if(nDigitMax==DAMAGE_DIGIT_7){
			
			mDamagePosition[work_no+6].x = -(DAMAGE_ICON_SIZE*DAMAGE_DIGIT_6*0.5f*sc_up);
			mDamagePosition[work_no+5].x = -(DAMAGE_ICON_SIZE*DAMAGE_DIGIT_4*0.5f*sc_up);
			mDamagePosition[work_no+4].x = -(DAMAGE_ICON_SIZE*DAMAGE_DIGIT_2*0.5f*sc_up);
			mDamagePosition[work_no+3].x = 0.0f;
			mDamagePosition[work_no+2].x = (DAMAGE_ICON_SIZE*DAMAGE_DIGIT_2*0.5f*sc_up);
			mDamagePosition[work_no+1].x = (DAMAGE_ICON_SIZE*DAMAGE_DIGIT_4*0.5f*sc_up);
			mDamagePosition[work_no+0].x = (DAMAGE_ICON_SIZE*DAMAGE_DIGIT_6*0.5f*sc_up);
			mSpRenderer[work_no+6].sprite = mSpriteImage[nDigit0+nDamageNo];
			mSpRenderer[work_no+5].sprite = mSpriteImage[nDigit1+nDamageNo];
			mSpRenderer[work_no+4].sprite = mSpriteImage[nDigit2+nDamageNo];
			mSpRenderer[work_no+3].sprite = mSpriteImage[nDigit3+nDamageNo];
			mSpRenderer[work_no+2].sprite = mSpriteImage[nDigit4+nDamageNo];
			mSpRenderer[work_no+1].sprite = mSpriteImage[nDigit5+nDamageNo];
			mSpRenderer[work_no+0].sprite = mSpriteImage[nDigit6+nDamageNo];
		}
		else if(nDigitMax==DAMAGE_DIGIT_6){
			mDamageValObj[work_no+6].SetActive(false);
			mDamagePosition[work_no+5].x = -(DAMAGE_ICON_SIZE*DAMAGE_DIGIT_5*0.5f*sc_up);
			mDamagePosition[work_no+4].x = -(DAMAGE_ICON_SIZE*DAMAGE_DIGIT_3*0.5f*sc_up);
			mDamagePosition[work_no+3].x = -(DAMAGE_ICON_SIZE*DAMAGE_DIGIT_1*0.5f*sc_up);
			mDamagePosition[work_no+2].x = (DAMAGE_ICON_SIZE*DAMAGE_DIGIT_1*0.5f*sc_up);
			mDamagePosition[work_no+1].x = (DAMAGE_ICON_SIZE*DAMAGE_DIGIT_3*0.5f*sc_up);
			mDamagePosition[work_no+0].x = (DAMAGE_ICON_SIZE*DAMAGE_DIGIT_5*0.5f*sc_up);
			mSpRenderer[work_no+5].sprite = mSpriteImage[nDigit1+nDamageNo];
			mSpRenderer[work_no+4].sprite = mSpriteImage[nDigit2+nDamageNo];
			mSpRenderer[work_no+3].sprite = mSpriteImage[nDigit3+nDamageNo];
			mSpRenderer[work_no+2].sprite = mSpriteImage[nDigit4+nDamageNo];
			mSpRenderer[work_no+1].sprite = mSpriteImage[nDigit5+nDamageNo];
			mSpRenderer[work_no+0].sprite = mSpriteImage[nDigit6+nDamageNo];
		}
		else if(nDigitMax==DAMAGE_DIGIT_5){
			mDamageValObj[work_no+6].SetActive(false);
			mDamageValObj[work_no+5].SetActive(false);
			mDamagePosition[work_no+4].x = -(DAMAGE_ICON_SIZE*DAMAGE_DIGIT_4*0.5f*sc_up);
			mDamagePosition[work_no+3].x = -(DAMAGE_ICON_SIZE*DAMAGE_DIGIT_2*0.5f*sc_up);
			mDamagePosition[work_no+2].x = 0.0f;
			mDamagePosition[work_no+1].x = (DAMAGE_ICON_SIZE*DAMAGE_DIGIT_2*0.5f*sc_up);
			mDamagePosition[work_no+0].x = (DAMAGE_ICON_SIZE*DAMAGE_DIGIT_4*0.5f*sc_up);
			mSpRenderer[work_no+4].sprite = mSpriteImage[nDigit2+nDamageNo];
			mSpRenderer[work_no+3].sprite = mSpriteImage[nDigit3+nDamageNo];
			mSpRenderer[work_no+2].sprite = mSpriteImage[nDigit4+nDamageNo];
			mSpRenderer[work_no+1].sprite = mSpriteImage[nDigit5+nDamageNo];
			mSpRenderer[work_no+0].sprite = mSpriteImage[nDigit6+nDamageNo];
		}
		else if(nDigitMax==DAMAGE_DIGIT_4){
			mDamageValObj[work_no+6].SetActive(false);
			mDamageValObj[work_no+5].SetActive(false);
			mDamageValObj[work_no+4].SetActive(false);
			mDamagePosition[work_no+3].x = -(DAMAGE_ICON_SIZE*DAMAGE_DIGIT_3*0.5f*sc_up);
			mDamagePosition[work_no+2].x = -(DAMAGE_ICON_SIZE*DAMAGE_DIGIT_1*0.5f*sc_up);
			mDamagePosition[work_no+1].x = (DAMAGE_ICON_SIZE*DAMAGE_DIGIT_1*0.5f*sc_up);
			mDamagePosition[work_no+0].x = (DAMAGE_ICON_SIZE*DAMAGE_DIGIT_3*0.5f*sc_up);
			mSpRenderer[work_no+3].sprite = mSpriteImage[nDigit3+nDamageNo];
			mSpRenderer[work_no+2].sprite = mSpriteImage[nDigit4+nDamageNo];
			mSpRenderer[work_no+1].sprite = mSpriteImage[nDigit5+nDamageNo];
			mSpRenderer[work_no+0].sprite = mSpriteImage[nDigit6+nDamageNo];
		}
		else if(nDigitMax==DAMAGE_DIGIT_3){
			mDamageValObj[work_no+6].SetActive(false);
			mDamageValObj[work_no+5].SetActive(false);
			mDamageValObj[work_no+4].SetActive(false);
			mDamageValObj[work_no+3].SetActive(false);
			mDamagePosition[work_no+2].x = -(DAMAGE_ICON_SIZE*DAMAGE_DIGIT_2*0.5f*sc_up);
			mDamagePosition[work_no+1].x = 0.0f;
			mDamagePosition[work_no+0].x = (DAMAGE_ICON_SIZE*DAMAGE_DIGIT_2*0.5f*sc_up);
			mSpRenderer[work_no+2].sprite = mSpriteImage[nDigit4+nDamageNo];
			mSpRenderer[work_no+1].sprite = mSpriteImage[nDigit5+nDamageNo];
			mSpRenderer[work_no+0].sprite = mSpriteImage[nDigit6+nDamageNo];
		}
		else if(nDigitMax==DAMAGE_DIGIT_2){
			mDamageValObj[work_no+6].SetActive(false);
			mDamageValObj[work_no+5].SetActive(false);
			mDamageValObj[work_no+4].SetActive(false);
			mDamageValObj[work_no+3].SetActive(false);
			mDamageValObj[work_no+2].SetActive(false);
			mDamagePosition[work_no+1].x = -(DAMAGE_ICON_SIZE*DAMAGE_DIGIT_1*0.5f*sc_up);
			mDamagePosition[work_no+0].x = (DAMAGE_ICON_SIZE*DAMAGE_DIGIT_1*0.5f*sc_up);
			mSpRenderer[work_no+1].sprite = mSpriteImage[nDigit5+nDamageNo];
			mSpRenderer[work_no+0].sprite = mSpriteImage[nDigit6+nDamageNo];
		}
		else if(nDigitMax==DAMAGE_DIGIT_1){
			mDamageValObj[work_no+6].SetActive(false);
			mDamageValObj[work_no+5].SetActive(false);
			mDamageValObj[work_no+4].SetActive(false);
			mDamageValObj[work_no+3].SetActive(false);
			mDamageValObj[work_no+2].SetActive(false);
			mDamageValObj[work_no+1].SetActive(false);
			mDamagePosition[work_no+0].x = 0.0f;
			mSpRenderer[work_no+0].sprite = mSpriteImage[nDigit6+nDamageNo];
		}

		// Resets every used slot for a fresh animation: growing phase, shared random offset, y and
		// z back to 0, opaque white, and a start scale of base minus 0.025. Colour is always
		// white, so display types differ only by their sprite block.
		for( int i=0; i<nDigitMax; i++ )
		{
			mScaleSubFlag[i+work_no] = false;
			mDamageRandPosition[i+work_no].x = rand_x;
			mDamageRandPosition[i+work_no].y = rand_y;
			mDamageRandPosition[i+work_no].z = 0.0f;
			mDamageBaseScale[i+work_no] = mScale;
			mDamageStartScale[i+work_no] = new Vector3( DAMAGE_START_BASE_SCALE, DAMAGE_START_BASE_SCALE, 0.0f );
			mDamagePosition[i+work_no].y = 0.0f;
			mDamagePosition[i+work_no].z = 0.0f;
			mColor[i+work_no] = mDamageColor;
			mSpRenderer[i+work_no].color = mColor[i+work_no];
			mDamageValObj[i+work_no].transform.localPosition = mDamagePosition[i+work_no] + mDamageRandPosition[i+work_no];
			mDamageValObj[i+work_no].transform.localScale = mDamageBaseScale[i+work_no] + mDamageStartScale[i+work_no];
			mDamageValObj[i+work_no].SetActive(true);
		}
		
		this.gameObject.SetActive(true);
	}

	/// <summary>
	/// Must run before SetPosition, SetDamage or FixedUpdate, because those use the arrays
	/// allocated here. It hides every digit and the object itself, and resets banking to bank 0.
	/// </summary>
	public void FirstInit()
	{
		mScaleSubFlag = new bool[DAMAGE_TYPE_MAX*DAMAGE_DIGIT_MAX];
		mDamagePosition = new Vector3[DAMAGE_TYPE_MAX*DAMAGE_DIGIT_MAX];
		mDamageRandPosition = new Vector3[DAMAGE_TYPE_MAX*DAMAGE_DIGIT_MAX];
		mDamageBaseScale = new Vector3[DAMAGE_TYPE_MAX*DAMAGE_DIGIT_MAX];
		mDamageStartScale = new Vector3[DAMAGE_TYPE_MAX*DAMAGE_DIGIT_MAX];
		mPosition = new Vector3();
		mScale = new Vector3(1.0f,1.0f,1.0f);

		mDamageDrawFlag = false;

		// mSpRenderer and mColor are sized from mDamageValObj, while the other per-slot arrays are
		// fixed at fourteen.
		mSpRenderer = new SpriteRenderer[mDamageValObj.Length];
		mColor = new Color[mDamageValObj.Length];
		mDamageColor = new Color(1.0f, 1.0f, 1.0f,1.0f);
		for( int i=0; i<mDamageValObj.Length; i++ )
		{
			mSpRenderer[i] = mDamageValObj[i].GetComponent<SpriteRenderer>();
			mColor[i] = mDamageColor;
			mDamageValObj[i].SetActive(false);
		}
		this.gameObject.SetActive(false);
	}

	void Start()
	{
	}

	/// <summary>
	/// The local name AllEndFlag is true while any active digit is still animating. It only stays
	/// false when every slot is inactive, and only then is the object hidden.
	/// </summary>
	void FixedUpdate()
	{
		bool AllEndFlag = false;
		this.transform.localPosition = mPosition;
		for( int i=0; i<DAMAGE_TYPE_MAX*DAMAGE_DIGIT_MAX; i++ )
		{
			if( mDamageValObj[i].activeSelf )
			{
				// Grow phase: the scale delta goes from -0.025 to 0.075, then to 0.175, which is
				// clamped to 0.15. After two ticks the digit switches to shrinking.
				if( !mScaleSubFlag[i] )
				{
					// UPscale
					mDamageStartScale[i].x += DAMAGE_ADD_SCALE;
					mDamageStartScale[i].y += DAMAGE_ADD_SCALE;
					if( mDamageStartScale[i].x >= DAMAGE_START_SCALE )
					{
						mDamageStartScale[i].x = DAMAGE_START_SCALE;
						mDamageStartScale[i].y = DAMAGE_START_SCALE;
						mScaleSubFlag[i] = true;
					}
					mDamageValObj[i].transform.localScale = mDamageBaseScale[i] + mDamageStartScale[i];
					AllEndFlag = true;
				}
				else
				{
					// down scale
					mDamageStartScale[i].x -= DAMAGE_SUB_SCALE;
					mDamageStartScale[i].y -= DAMAGE_SUB_SCALE;
					if( mDamageStartScale[i].x <= 0.0f )
					{
						mDamageStartScale[i].x = 0.0f;
						mDamageStartScale[i].y = 0.0f;
						// move start
						if( mDamagePosition[i].y <= DAMAGE_MOVE_HALF )
						{
							mDamagePosition[i].y += DAMAGE_MOVE;
							mDamageValObj[i].transform.localPosition = mDamagePosition[i] + mDamageRandPosition[i];
							mDamageValObj[i].transform.localScale = mDamageBaseScale[i] + mDamageStartScale[i];
							AllEndFlag = true;
						}
						else
						{
							// alpha sub_start
							mColor[i].a -= DAMAGE_SUB_ALPHA;
							if( mColor[i].a <= 0.0f )
							{
								mColor[i].a = 0.0f;
							}
							mSpRenderer[i].color = mColor[i];
							mDamagePosition[i].y += DAMAGE_HALF_MOVE;
							mDamageValObj[i].transform.localPosition = mDamagePosition[i] + mDamageRandPosition[i];
							mDamageValObj[i].transform.localScale = mDamageBaseScale[i] + mDamageStartScale[i];
							if( mDamagePosition[i].y >= DAMAGE_MOVE_MAX )
							{
								mDamageValObj[i].SetActive(false);
							}
							else
							{
								AllEndFlag = true;
							}
						}
					}
					else
					{
						AllEndFlag = true;
					}
				}
			}
		}

		// No digit in either bank is active, so banking restarts at bank 0 and the object is
		// deactivated. Unity then stops calling FixedUpdate until SetDamage shows it again.
		if( !AllEndFlag )
		{
			mDamageDrawFlag = false;
			this.gameObject.SetActive(false);
		}
	}
}
