/*
 * Fits the camera's viewport to the device screen so the picture keeps a fixed aspect ratio
 * instead of being stretched. The target ratio is 960:640 (1.5). Screens narrower than that get
 * bars above and below. Wider screens get bars at the sides, based on a second width of 1136
 * (1136:640 ≈ 1.775). Awake does this once and then removes the component, so the camera keeps the
 * rect that was set.
 */
using UnityEngine;

/**
<summary>
ゲーム開始時の表示をイメージデザイン通りの16:9表示に調整する.
カメラではなくイメージデザイン通りに表示してゲーム参加者のデグレや表示環境の差異を防ぎたい.
</summary>
*/
public class BattleAdjuster : MonoBehaviour
{
	/**
	<summary>
	描画開始時に画面の開始表示をアスペクト比調整.
	</summary>
	*/
	void Awake()
	{
		// Removing only this component leaves the Camera and the rect just set on it in place, so
		// the adjustment runs once per object.
		this.calc_aspect( 960.0f , 640.0f , 1136.0f );
		Destroy( this );
	}

	/**
	<summary>
	カメラのViewportを16:9に調整する.
	実機に表示されるViewportを調整する.
	ズームした描画は行わない、歪んでいない絵を見せたい.
	</summary>
	*/
	private Rect calc_aspect( float width , float height , float sub_wid )
	{
		float	aspect = width / height;
		// [ I ] 実機の縦横比.
	    float	scr_aspect = Screen.width / (float)Screen.height;
	    // A value below 1 means the screen is narrower than the target. For a 4:3 screen, 1.333 /
	    // 1.5 ≈ 0.889.
	    float	wid_rate = scr_aspect / aspect;
	 										 
		Rect	viewport = new Rect( 0.0f , 0.0f , 1.0f , 1.0f );

		// スクリーン演算.
		if( wid_rate < 1.0f )
		{
	     	viewport.x		= 0.0f;
			viewport.width	= 1.0f;

	        // Centres the band vertically. With 0.889, y = (1 - 0.889) / 2 ≈ 0.056, which leaves
	        // equal bars above and below.
	        viewport.y		= ( 1.0f - wid_rate ) / 2.0f;
			viewport.height	= wid_rate;

			this.GetComponent<Camera>().rect = viewport;
		}
		else
		{
			wid_rate = 1.0f / wid_rate;									// x:y and 1:y/x .
										
	     	viewport.x		= ( 1.0f - wid_rate ) / 2.0f;
			viewport.width	= wid_rate;

	        viewport.y		= 0.0f;
			viewport.height	= 1.0f;


			// scr_aspect は実機の比.
			Rect	viewport_second = new Rect( 0.0f , 0.0f , 1.0f , 1.0f );
			// The wide branch applies this second rect, built from sub_wid, to the camera. On a
			// 16:9 screen, 1.778 / 1.775 ≈ 1.002, so the width ≈ 0.998 and x ≈ 0.001.
			float	aspect_child = sub_wid / height;
			float	wide_rate_second = scr_aspect / aspect_child;				// カメラの表示領域のアスペクト比.
			wide_rate_second = 1.0f / wide_rate_second;							// x:y and 1:y/x .
										
	     	viewport_second.x	= ( 1.0f - wide_rate_second ) / 2.0f;
			viewport_second.width	= wide_rate_second;

	        viewport_second.y		= 0.0f;
			viewport_second.height	= 1.0f;

			this.GetComponent<Camera>().rect = viewport_second;
		}

		// The returned rect is the one based on the first ratio. In the wide branch it differs
		// from the rect set on the camera, and Awake ignores the result.
		return( viewport );
	}
}
