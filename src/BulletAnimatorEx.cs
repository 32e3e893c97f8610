/*
 * Holds a flag and a serialized damage rate. GetBulletEx reads the flag and clears it, so each
 * OnBulletEx is reported once.
 */
using UnityEngine;

public class BulletAnimatorEx : MonoBehaviour {	
	[SerializeField]
	private bool mBulletEx = false;
	[SerializeField]
	private float mBulletExDamageRate = 1.0f;
	
	public void OnBulletEx() {
		mBulletEx = true;
	}
	
	public void OffBulletEx() {
		mBulletEx = false;
	}
	
	public bool GetBulletEx() {
		bool bulletEx = mBulletEx;
		mBulletEx = false;
		return bulletEx;
	}
	
	public float GetBulletExDamageRate() {
		return mBulletExDamageRate;
	}
}
