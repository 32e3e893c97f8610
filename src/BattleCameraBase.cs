/*
 * Letterboxes or pillarboxes the attached camera so a 960 by 640 (3:2) layout keeps its shape on
 * any screen. It then removes this component, so the fit is applied only once, in Awake.
 */
using UnityEngine;

public class BattleCameraBase : MonoBehaviour {
	void Awake(){
		float aspect;
		Rect	rect = calc_aspect(960.0f, 640.0f, out aspect);
		transform.GetComponent<Camera>().rect = rect;

		Destroy( this );
	}

	private Rect calc_aspect(float width, float height, out float res_scale)
	{
		float std = width / height;
		float now = Screen.width / (float)Screen.height;

		// Example: a 16:9 screen gives 1.778 / 1.5 ≈ 1.185, so the else branch runs with width 1 /
		// 1.185 ≈ 0.844 and x ≈ 0.078, leaving an equal bar on each side.
		float aspect = now / std;
		Rect retRect = new Rect(0.0f,0.0f,1.0f,1.0f);
		if ( 1.0f > aspect ){
			//	横が足りない
			retRect.x = 0.0f;
			retRect.width = 1.0f;
			retRect.y = (1.0f - aspect)/2.0f;
			retRect.height = aspect;
			res_scale = width/Screen.width;
		}else{
			//	縦が足りない
			aspect = 1.0f / aspect;
			retRect.x = (1.0f - aspect)/2.0f;
			retRect.width = aspect;
			retRect.y = 0.0f;
			retRect.height = 1.0f;
			res_scale = height/Screen.height;
		}
		return retRect;
	}
}
