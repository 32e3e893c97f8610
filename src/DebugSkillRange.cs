/*
 * Debug toggle that shows a skill's range as a line box or a sphere over the skill preview.
 * Releasing the button either hides both shapes or resets the camera and places the shape that
 * fits Range. While the shape is shown, Update repositions it each frame, offset by the panel's x
 * position.
 */
using UnityEngine;

public class DebugSkillRange : MonoBehaviour {
	public GameObject SphereObj;
	public GameObject LineObj;
	public GameObject Panel;
	public SkillAnimeCamera Camera;
	public eRANGE_TYPE Range;
	public float RangeWid;
	public float RangeHei;

	private bool Visible;
	// Update is called once per frame
	void Update (){
		if( Visible ){
			float PanelWid = Panel.transform.localPosition.x;
			// A single target covers a fixed 1136 by 640 box at the origin, whatever RangeWid is.
			if( Range == eRANGE_TYPE.eTYPE_SINGLE ){
				LineObj.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
				LineObj.transform.localScale = new Vector3( 1136.0f, 640.0f, 0.1f );
			}else if( Range == eRANGE_TYPE.eTYPE_LINE ){
				// The box is centred half a width ahead, so it starts at the panel x: RangeWid 400
				// with panel x -100 gives centre 100, spanning -100 to 300.
				LineObj.transform.localPosition = new Vector3( RangeWid * 0.5f + PanelWid, 0.0f, 0.0f );
				LineObj.transform.localScale = new Vector3( RangeWid, RangeHei, 0.1f );
			}else if( Range == eRANGE_TYPE.eTYPE_SPHERE ){
				SphereObj.transform.localPosition = new Vector3( RangeWid * 0.5f + PanelWid, 0.0f, 0.0f );
				// A sphere uses RangeWid for both x and z, with a height of 0.1.
				SphereObj.transform.localScale = new Vector3( RangeWid, 0.1f, RangeWid );
			}else if( Range == eRANGE_TYPE.eTYPE_CENTER ){
				SphereObj.transform.localPosition = new Vector3( PanelWid, 0.0f, 0.0f );
				SphereObj.transform.localScale = new Vector3( RangeWid, 0.1f, RangeWid );
			}
		}
	}

	void OnPress(bool pressed){
		if( !pressed ){
			if( Visible ){
				SphereObj.SetActive(false);
				LineObj.SetActive(false);
				Visible = false;
			}else{
				Camera.ResetCamera();
				Visible = true;
				// On show the shapes are placed without the panel offset; Update adds that offset
				// from the next frame on.
				if( Range == eRANGE_TYPE.eTYPE_SINGLE || Range == eRANGE_TYPE.eTYPE_LINE ){
					SphereObj.SetActive(false);
					LineObj.SetActive(true);
					if( Range == eRANGE_TYPE.eTYPE_SINGLE ){
						LineObj.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
						LineObj.transform.localScale = new Vector3( 1136.0f, 640.0f, 0.1f );
					}else{
						LineObj.transform.localPosition = new Vector3( RangeWid * 0.5f, 0.0f, 0.0f );
						LineObj.transform.localScale = new Vector3( RangeWid,  RangeHei, 0.1f );
					}
				}else if( Range == eRANGE_TYPE.eTYPE_SPHERE || Range == eRANGE_TYPE.eTYPE_CENTER ){
					SphereObj.SetActive(true);
					LineObj.SetActive(false);
					if( Range == eRANGE_TYPE.eTYPE_SPHERE ){
						SphereObj.transform.localPosition = new Vector3( RangeWid * 0.5f, 0.0f, 0.0f );
						SphereObj.transform.localScale = new Vector3( RangeWid, 0.1f, RangeWid );
					}else{
						SphereObj.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
						SphereObj.transform.localScale = new Vector3( RangeWid, 0.1f, RangeWid );
					}
				}
			}
		}
	}
}
