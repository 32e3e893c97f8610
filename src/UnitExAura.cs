/*
 * After each frame's updates while Rotate is true, mirrors this aura horizontally to match the
 * facing of its player unit, or of its enemy unit when no player is set.
 */
using UnityEngine;

public class UnitExAura : MonoBehaviour {

	PlayerUnit mPlayer;
	EnemyUnit mEnemy;
	
	public bool Rotate = true;
	bool mAnimRightFlag = true;
	
	public void SetPlayer(PlayerUnit cSet)
	{
		mPlayer = cSet;
	}
	
	public void SetEnemy(EnemyUnit cSet)
	{
		mEnemy = cSet;
	}
	
	void LateUpdate()
	{
		if( Rotate )
		{
			if( mPlayer != null )
			{
				bool bRight = mPlayer.GetAnimRightFlag();
				RotateUpdate(bRight);
			}
			else if( mEnemy != null )
			{
				bool bRight = mEnemy.GetAnimRightFlag();
				RotateUpdate(bRight);
			}
		}
	}

	//反転
	void RotateUpdate( bool bRot )
	{
		// The scale is written only when the facing changes; the flag starts true, so a unit that
		// starts facing right leaves the scale as placed.
		if( mAnimRightFlag != bRot )
		{
			if( bRot ) {
				transform.localScale = new Vector3(1f, 1f, 1f);
			} else {
				transform.localScale = new Vector3(-1f, 1f, 1f);
			}
			mAnimRightFlag = bRot;
		}
	}
}
