using UnityEngine;

/// <summary>
/// Moves the battle's main panel during a skill, beside CameraMain_Script's zoom: it slides the
/// panel over SKILL_MOVE_FRAME steps so the skill user stands at the screen centre, follows the
/// skill animation transform while one is set, and slides back at the skill end.
/// </summary>
public class MoveCamera_Script : MonoBehaviour
{
	private const float SKILL_MOVE_FRAME = 5f;

	private bool mSkillFlag;
	private bool mSkillMoveFlag;
	private bool mSkillTransFlag;
	private Vector3 mBeforePos;
	private Vector3 mNextPos;
	private Vector3 mCalcSpeed;
	private Transform mSkillAnimTrans;

	public void SetSkillFlag( bool set )
	{
		mSkillFlag = set;
	}

	public void SetSkillStart( Vector2 vUnitPos )
	{
		mBeforePos = transform.localPosition;
		mNextPos = new Vector3( -vUnitPos.x, -vUnitPos.y, mBeforePos.z );
		mCalcSpeed = ( mNextPos - mBeforePos ) / SKILL_MOVE_FRAME;
		mSkillMoveFlag = true;
	}

	public void SetSkillEnd()
	{
		mNextPos = mBeforePos;
		mCalcSpeed = ( mNextPos - transform.localPosition ) / SKILL_MOVE_FRAME;
		mSkillMoveFlag = true;
	}

	public void SetStartSkillTrans( Transform tSet )
	{
		mSkillAnimTrans = tSet;
		mSkillTransFlag = ( tSet != null );
	}

	public void SetEndSkillTrans()
	{
		mSkillAnimTrans = null;
		mSkillTransFlag = false;
	}

	public bool IsSkillMoveFlag()
	{
		return mSkillMoveFlag;
	}

	// Called once per step from SkillProductionManager; the last step snaps to the target.
	public void SkillUpdate()
	{
		if( !mSkillMoveFlag )
		{
			return;
		}
		Vector3 vPos = transform.localPosition + mCalcSpeed;
		if( Vector3.Dot( mNextPos - vPos, mCalcSpeed ) <= 0.0f )
		{
			vPos = mNextPos;
			mSkillMoveFlag = false;
		}
		transform.localPosition = vPos;
	}

	private void LateUpdate()
	{
		// While a skill animation transform is set, the panel follows its offset from the centred
		// position.
		if( !mSkillFlag || mSkillMoveFlag || !mSkillTransFlag )
		{
			return;
		}
		transform.localPosition = mNextPos - mSkillAnimTrans.localPosition;
	}
}
