/*
 * Reports a 2D box placed relative to mParent, where GetPos adds the child's and the parent's
 * local positions. With Debug on, Awake records the child's offset direction and distance from the
 * parent. LateUpdate then re-places the child along that direction, turned by the negated parent
 * Euler angles, and gives the child the negated angles too.
 */
using UnityEngine;

public class DamagePosition : MonoBehaviour {

	public bool Debug = false;
	public GameObject mParent = null;
	float mBaseDist;
	Vector3 mBaseDir;

	void Awake () {
		if( Debug == true ){
			mBaseDir = new Vector3 ();
			
			Vector3 parent_pos = mParent.transform.localPosition;
			Vector3 pos = this.transform.localPosition;
			mBaseDist = Vector3.Distance( parent_pos, pos );
			// Offsets under 0.1 leave mBaseDir zero. LateUpdate checks the same threshold, so such
			// a child is never moved.
			if( mBaseDist >= 0.1f ){
				mBaseDir = pos - parent_pos;
				mBaseDir.Normalize();
			}
		}
	}

	void LateUpdate () {
		if( Debug == true && mBaseDist >= 0.1f ){
			Quaternion inv_rot = Quaternion.Euler(
				-mParent.transform.localEulerAngles.x, 
				-mParent.transform.localEulerAngles.y, 
				-mParent.transform.localEulerAngles.z );

			// Rebuilds the offset from the stored unit direction and distance: a base offset of
			// (1, 0, 0) with the parent at z = 90 degrees lands at about (0, -1, 0).
			Vector3 final_vec = inv_rot * mBaseDir;
			final_vec *= mBaseDist;

			this.transform.localPosition = final_vec;
			this.transform.localEulerAngles = -mParent.transform.localEulerAngles;
		}
	}

	public Vector2 GetPos(){
		return new Vector2( ( this.transform.localPosition.x + mParent.transform.localPosition.x ), ( this.transform.localPosition.y + mParent.transform.localPosition.y ) );
	}

	public Vector2 GetHalfSize(){
		return new Vector2( ( this.transform.localScale.x * 0.5f ), ( this.transform.localScale.y * 0.5f ) ); 
	}
}
