/*
 * Circles the object around a base point like the plain revolution script. The radius also shrinks
 * by ApproachSpeed each fixed step, and if Move is set the base slides toward TargetPos at
 * MoveSpeed per step.
 */
using UnityEngine;

public class ParticleEmitterRevolutionTM : MonoBehaviour {

	// 回転スピード
	public float Speed;
	
	// 回転半径
	public float Distance;
	
	// 回転の種類
	public int RotateType;

	// 近づく力
	public float ApproachSpeed;

	// 移動するか
	public bool Move;
	
	// 移動スピード
	public float MoveSpeed;
	
	// 移動する目標
	public Vector3 TargetPos;
	
	private float mAngle;
	
	private float mCalcMoveSpeed;
	
	private Vector3 mBasePos;
	
	private Vector3 mCalcPos;
	
	private Vector3 mVec;
	
	private Vector3 mTargetVec;
	
	// Use this for initialization
	private void Start () {
		mAngle = 0;
		mBasePos = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
		mCalcPos = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
		mVec = new Vector3(0, 0, 0);

		switch(RotateType){
		case 0:
			mVec.z = Distance;
			break;
		case 1:
			mVec.x = Distance;
			break;
		case 2:
			mVec.y = Distance;
			break;
		}
		
		// The direction is normalized once, so the base travels in a straight line by a constant
		// step.
		if( Move ){
			mTargetVec = new Vector3(	TargetPos.x - mBasePos.x,
			                         	TargetPos.y - mBasePos.y,
			                         	TargetPos.z - mBasePos.z );
			mTargetVec.Normalize();
			
			mCalcMoveSpeed = MoveSpeed * MoveSpeed;
		}
	}
	
	public void FixedUpdate () {
		mAngle += Speed;

		if( Move ){
			mBasePos += mTargetVec * MoveSpeed;
			
			// Arrival is tested against MoveSpeed squared, which Start precomputes. The base then
			// snaps to TargetPos and movement ends.
			if( CollisionUtil.FastDistance( mBasePos, TargetPos ) < mCalcMoveSpeed ){
				mBasePos = TargetPos;
				Move = false;
			}
		}

		// Resetting to the base each step keeps the rotated offsets from accumulating.
		mCalcPos
			= mBasePos;
		
		switch(RotateType){
		case 0:
			mVec.z -= ApproachSpeed;
			// 閾値を下回ったら停止する
			if( mVec.z < 0 ){
				mVec.z = 0;
				ApproachSpeed = 0;
			}
			mCalcPos
				+= Quaternion.Euler(mAngle, 0, 0) * mVec;
			break;
		case 1:
			mVec.x -= ApproachSpeed;
			if( mVec.x < 0 ){
				mVec.x = 0;
				ApproachSpeed = 0;
			}
			mCalcPos
				+= Quaternion.Euler(0, mAngle, 0) * mVec;
			break;
		case 2:
			mVec.y -= ApproachSpeed;
			if( mVec.y < 0 ){
				mVec.y = 0;
				ApproachSpeed = 0;
			}
			mCalcPos
				+= Quaternion.Euler(0, 0, mAngle) * mVec;
			break;
		}
		
		transform.localPosition = mCalcPos;
		
	}
}
