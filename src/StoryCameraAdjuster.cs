/*
 * Fits the camera viewport once in Awake and then removes the component, comparing the screen
 * aspect with a 960 by 640 base.
 */
using UnityEngine;

public class StoryCameraAdjuster : MonoBehaviour 
{
	// Use this for initialization
	void Awake () {
        calc_aspect(960f, 640f, 1136f);
        Destroy(this);
	}
	void calc_aspect(
		float width,
		float height,
		float sub_wid)
	{
		// HD基準でのアスペクト比
		float _baseAspect = width/height;
		// 現在の画面比
		float _aspect = Screen.width/(float)Screen.height;
		// 基準と見比べた画面比
		float _rateAspect = _aspect/_baseAspect;
		
		// rect初期化
		Rect _rect = new Rect(0f, 0f, 1f, 1f);
		if(1f > _rateAspect){
			// 端末の画面比が3:2より縦長の場合
			_rect.x = 0f;
			_rect.width = 1f;
			// Taller screens get a centred horizontal band: on 4:3 the rate is 1.333/1.5 = 0.889,
			// so y = 0.056 and height = 0.889.
			_rect.y = (1f - _rateAspect)/2f;
			_rect.height = _rateAspect;
			transform.GetComponent<Camera>().rect = _rect;
		}else{
			// 端末の画面比が3:2より横長の場合
			_rateAspect = 1/_rateAspect;
			_rect.x = (1f - _rateAspect)/2f;
			_rect.width = _rateAspect;
			_rect.y = 0f;
			_rect.height = 1f;

			Rect sub_rect = new Rect(0f, 0f, 1f, 1f);
			float sub_rate = sub_wid/height;
			// Wider screens use a 1136 by 640 reference instead: on 2:1 the width is 1.775/2 =
			// 0.8875 and x = 0.056.
			float sub_aspect = _aspect/sub_rate;
			sub_aspect = 1/sub_aspect;
			sub_rect.x = (1f - sub_aspect)/2f;
			sub_rect.width = sub_aspect;
			sub_rect.y = 0f;
			sub_rect.height = 1f;
			transform.GetComponent<Camera>().rect = sub_rect;
		}
	}
}
