/*
 * Circles the object around its starting local position at radius Distance. Start fixes the base
 * and an axis offset, and FixedUpdate adds Speed degrees each step and rotates that offset.
 */
using UnityEngine;

public class ParticleEmitterRevolution : MonoBehaviour {

	// 回転スピード
	public float Speed;
	
	// 回転半径
	public float Distance;

	// 回転の種類
	public int RotateType;

	private float mAngle;
	
	private Vector3 mBasePos;

	private Vector3 mCalcPos;

	private Vector3 mVec;
	
	// Use this for initialization
	private void Start () {
		mAngle = 0;
		mBasePos = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
		mCalcPos = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
		mVec = new Vector3(0, 0, 0);

		// A RotateType outside 0 to 2 leaves a zero offset, so the object stays put.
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
	}
	
	public void FixedUpdate () {
		mAngle += Speed;

		mCalcPos
			= mBasePos;

		switch(RotateType){
		case 0:
			// Type 0 rotates the z offset about the x axis, tracing a circle in the y-z plane.
			mCalcPos
				+= Quaternion.Euler(mAngle, 0, 0) * mVec;
			break;
		case 1:
			mCalcPos
				+= Quaternion.Euler(0, mAngle, 0) * mVec;
			break;
		case 2:
			mCalcPos
				+= Quaternion.Euler(0, 0, mAngle) * mVec;
			break;
		}

		transform.localPosition = mCalcPos;

	}
}
