/*
 * Draws a spinning selection marker. After SetActive(true), the marker shrinks from START_SCALE to
 * BASE_SCALE, both multiplied by the game scale, over SCALE_TIME fixed steps, then swaps the ring
 * sprite for the magic sprite. Unless it was activated with the keep flag, it then hides itself
 * after VISIBLE_TIME more steps. FirstInit must run before Start, because Start and SetActive read
 * the game scale from mBattleManager.
 */
using UnityEngine;

public class SelectedSpirte_Script : MonoBehaviour
{
	private const float HIT_RADIUS = 96.0f;
	private const float BASE_SCALE = 1.5f;
	private const float START_SCALE = 2.5f;
	private const float ROTATE_SPEED = 6.0f;
	private const float MAGIC_ROT_X = 60.0f;
	private const float SCALE_TIME = 8.0f;
	private const int MAGIC_FRAME = 0;
	private const int RING_FRAME = 1;
	private const int VISIBLE_TIME = 6;

	public Sprite[] mSpriteImage;
	public SpriteRenderer mSpRenderer;
	
	private Vector3 vPosition;
	private Vector3 vRotate;
	private Vector3 vScale;
	private int mVisibleCount;
	private float mTargetScale;
	private float mScaleVal;
	private float mScaleSpeed;
	private bool mInitEffect;
	private bool mKeepFlag;

	private BattleManager_Script mBattleManager;

	// ===== ŠO•”İ’èŠÖŒW =========================================================
	// ³‚µ‚¢‘ÎÛ‚Ì‚İŒÄ‚Ô‚±‚Æ‚Æ
	public void SetActive( bool set, bool flag = false )
	{
		gameObject.SetActive( set );
		mKeepFlag = flag;
		if( set ){
			mInitEffect = true;
			mSpRenderer.sprite = mSpriteImage[RING_FRAME];
			// With game scale 1, the marker starts at 2.5, targets 1.5 and shrinks by (2.5-1.5)/8
			// = 0.125 per fixed step, so the shrink ends on the eighth step.
			mScaleVal = START_SCALE * mBattleManager.GetGameScale();
			mTargetScale = BASE_SCALE * mBattleManager.GetGameScale();
			float a = mScaleVal - mTargetScale;
			mScaleSpeed = a / SCALE_TIME;
			vScale.x = mScaleVal;
			vScale.y = mScaleVal;
			vScale.z = 1.0f;
			transform.localScale = vScale;
			mVisibleCount = 0;
		}else{
			mInitEffect = false;
		}
	}

	public void SetPos( float fPosX, float fPosY )
	{
		vPosition.x = fPosX;
		vPosition.y = fPosY;
		// The z value is fixed at 975 whatever position is passed in.
		vPosition.z = 975.0f;
		transform.localPosition = vPosition;
	}

	public void FirstInit( BattleManager_Script Battle, Transform Panel )
	{
		mBattleManager = Battle;
		transform.parent = Panel;
	}

	void Start ()
	{
		mSpRenderer.sprite = mSpriteImage[RING_FRAME];
		vPosition = new Vector3();
		vRotate = new Vector3( MAGIC_ROT_X, 0.0f, 0.0f );
		vScale = new Vector3();
		mScaleVal = START_SCALE * mBattleManager.GetGameScale();
		mScaleSpeed = 0.0f;
		mTargetScale = 1.0f;
		mInitEffect = false;
		// Start hides the object, so it shows only after a later SetActive(true).
		SetActive( false, false );
		mVisibleCount = 0;
		transform.localEulerAngles = vRotate;
	}
	
	void FixedUpdate ()
	{
		if( mInitEffect ){
			mScaleVal -= mScaleSpeed;
			if( mScaleVal <= mTargetScale ){
				mScaleVal = mTargetScale;
				mSpRenderer.sprite = mSpriteImage[MAGIC_FRAME];
				mInitEffect = false;
			}
			vScale.x = mScaleVal;
			vScale.y = mScaleVal;
			vScale.z = 1.0f;
			transform.localScale = vScale;
		}else if( !mKeepFlag ){
			mVisibleCount++;
			if( mVisibleCount > VISIBLE_TIME ){
				SetActive( false, false );
			}
		}

		// Adds 6 degrees of spin around z every fixed step, on top of the fixed 60 degree tilt
		// around x.
		vRotate.z += ROTATE_SPEED;
		transform.localEulerAngles = vRotate;
	}
}
