/*
 * Each LateUpdate sets local z to mBaseZ while the y euler angle is within 1 degree of 0, and to
 * -mBaseZ otherwise. Unity reports eulerAngles from 0 to 360, so a turn of 180 gives -mBaseZ.
 */
using UnityEngine;

// ƒLƒƒƒ‰‚Ì•Ÿ–Ê‚ğXúUnity2Dƒ‚[ƒh‚æ‚¤‚É‚·‚é‚æ‚¤
public class SubUnitObject : MonoBehaviour
{
	public float mBaseZ;

	public SubUnitObject()
	{
	}
	
	public void LateUpdate()
	{
		// œ÷‚¢
		float RotY = this.transform.eulerAngles.y;
		if( RotY > 1.0f || RotY < -1.0f ){
			this.transform.localPosition = new Vector3( this.transform.localPosition.x, this.transform.localPosition.y, -mBaseZ );
		}else{
			this.transform.localPosition = new Vector3( this.transform.localPosition.x, this.transform.localPosition.y, mBaseZ );
		}
	}
}
