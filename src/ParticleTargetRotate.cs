/*
 * At Start, tweens the rotation on one axis to the current local angle plus mAngle, over
 * mRotateTime seconds after mStartDelay. A mRotateType other than 0, 1 or 2 starts no tween.
 */
using UnityEngine;

public class ParticleTargetRotate : MonoBehaviour {
	//X:0 Y:1 Z:2
	public int		mRotateType;
	//開始遅延
	public float	mStartDelay;
	//回転するだけの時間
	public float	mRotateTime;
	//回転角度（初期値から
	public float	mAngle;

	void Start () {
		//回転
		float temp_base = 0.0f;
		if (0 == mRotateType) {
			temp_base = this.gameObject.transform.localEulerAngles.x;
			// For example, a local x of 30 with mAngle 90 gives a target of 120.
			iTween.RotateTo (this.gameObject, iTween.Hash ("x", mAngle+temp_base, "time", mRotateTime, "delay", mStartDelay));
		} else if (1 == mRotateType) {
			temp_base = this.gameObject.transform.localEulerAngles.y;
			iTween.RotateTo (this.gameObject, iTween.Hash ("y", mAngle+temp_base, "time", mRotateTime, "delay", mStartDelay));
		} else if (2 == mRotateType) {
			temp_base = this.gameObject.transform.localEulerAngles.z;
			iTween.RotateTo (this.gameObject, iTween.Hash ("z", mAngle+temp_base, "time", mRotateTime, "delay", mStartDelay));
		}
	}
}
