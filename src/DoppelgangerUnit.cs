using UnityEngine;

/// <summary>
/// One after-image of a player unit during its skill. BattleManager_Script builds it with a copy
/// of the unit's image (mChildrenObject) and points it at the real unit (mParentTrans): while
/// active, it repeats the unit's position mLateFrame frames late, tinted with the skill colour,
/// and switches to the aura colour after mAuraWaitFrame frames.
/// </summary>
public class DoppelgangerUnit : MonoBehaviour
{
	public Transform mParentTrans;
	public UnitBaseAnim mParentAnim;
	public GameObject mChildrenObject;

	private int mLateFrame;
	private int mAuraWaitFrame;
	private Color mSkillColor;
	private Color mAuraColor;
	private Vector3[] mPosLog;
	private int mLogIndex;
	private int mFrameCount;
	private bool mDoppel;

	public void SetInitLateFrame( int nFrame, Color cSkillColor, Color cAuraColor )
	{
		mLateFrame = nFrame;
		mSkillColor = cSkillColor;
		mAuraColor = cAuraColor;
		mPosLog = new Vector3[mLateFrame + 1];
	}

	public void SetInitAuraWaitFrame( int nFrame )
	{
		mAuraWaitFrame = nFrame;
	}

	public void SetActive( bool set )
	{
		gameObject.SetActive( set );
	}

	public void SetDoppelStart()
	{
		for( int i = 0; i < mPosLog.Length; i++ )
		{
			mPosLog[i] = mParentTrans.localPosition;
		}
		mLogIndex = 0;
		mFrameCount = 0;
		mDoppel = true;
		transform.localPosition = mParentTrans.localPosition;
		transform.rotation = mParentTrans.rotation;
		mParentAnim.PlayAnim( eANIMATION_STATE.eSTATE_SKILL_ATK, new Vector2( 1.0f, 0.0f ) );
		SetColor( mSkillColor );
	}

	public void SetDoppelEnd()
	{
		mDoppel = false;
		gameObject.SetActive( false );
	}

	private void SetColor( Color cColor )
	{
		foreach( SpriteRenderer sp in mChildrenObject.GetComponentsInChildren<SpriteRenderer>( true ) )
		{
			sp.color = cColor;
		}
	}

	private void LateUpdate()
	{
		if( !mDoppel )
		{
			return;
		}
		// The log is a ring: the slot written now is read again mLateFrame frames later.
		mPosLog[mLogIndex] = mParentTrans.localPosition;
		mLogIndex = ( mLogIndex + 1 ) % mPosLog.Length;
		transform.localPosition = mPosLog[mLogIndex];
		transform.rotation = mParentTrans.rotation;

		++mFrameCount;
		if( mFrameCount == mAuraWaitFrame )
		{
			SetColor( mAuraColor );
		}
	}
}
