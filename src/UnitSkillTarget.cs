/*
 * Marker held at a stored local position, with z forced to 22 by SetPosition. Update rewrites the
 * position every frame, and SetActive also snaps it there when an inactive object is activated.
 * FirstInit zeroes the position and hides the object.
 */
using UnityEngine;

public class UnitSkillTarget : MonoBehaviour {

	private Vector3 mPosition;

	public void SetActive( bool set ){
		if ( set == true && this.gameObject.activeSelf == false ) {
			this.transform.localPosition = mPosition;
		}
		this.gameObject.SetActive( set );
	}

	public bool IsActive(){ return this.gameObject.activeSelf; }

	public void FirstInit(){
		mPosition = new Vector3 ();
		
		this.gameObject.SetActive( false );
	}

	public void SetPosition ( float pos_x, float pos_y ){
		mPosition.x = pos_x;
		mPosition.y = pos_y;
		mPosition.z = 22.0f;
	}

	void Update () {
		this.transform.localPosition = mPosition;
	}
}
