/*
 * Describes a 2D box. GetPos adds mBasePos to the local x and y position, and GetHalfSize halves
 * the local x and y scale.
 */
using UnityEngine;

public class DamageFixPosition : MonoBehaviour {

	public Vector2 mBasePos;

	public Vector2 GetPos(){
		return new Vector2( ( this.transform.localPosition.x + mBasePos.x ), ( this.transform.localPosition.y + mBasePos.y ) );
	}
	
	public Vector2 GetHalfSize(){
		return new Vector2( ( this.transform.localScale.x * 0.5f ), ( this.transform.localScale.y * 0.5f ) ); 
	}
}
