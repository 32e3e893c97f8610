/*
 * Spins the object about one local axis at a constant rate. Start caches the local Euler angles,
 * and each physics step adds Speed to the chosen component and writes the angles back.
 */
using UnityEngine;

public class ParticleEmitterRotate : MonoBehaviour {
	/// <summary>
	/// 回転スピード
	/// </summary>
	public float	Speed;

	/// <summary>
	/// 0:x 1:y 2:z
	/// </summary>
	public int		RotateType;

	Vector3			mRotate;

	void Start () {
		mRotate = new Vector3 (gameObject.transform.localEulerAngles.x
		                     , gameObject.transform.localEulerAngles.y
		                     , gameObject.transform.localEulerAngles.z);
	}
	
	public void FixedUpdate() {
		// A RotateType other than 0, 1 or 2 leaves the angles unchanged.
		switch (RotateType) {
		case 0:
			mRotate.x += Speed;
			break;
		case 1:
			mRotate.y += Speed;
			break;
		case 2:
			mRotate.z += Speed;
			break;
		default:
			break;
		}
		gameObject.transform.localEulerAngles = mRotate;
	}
}
