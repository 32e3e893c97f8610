/*
 * Letterboxes this camera to a 960 by 640 (3:2) design once in Awake. calc_aspect compares the
 * screen aspect with the target and returns a centered viewport rect that fills one axis
 * completely.
 */
using UnityEngine;

public class CutInBaseCamera : MonoBehaviour {

	void Awake () {
		float scale=0.0f;
		Rect rect = calc_aspect(960.0f, 640.0f, out scale);
		this.transform.GetComponent<Camera>().rect = rect;	
	}
	
	Rect calc_aspect(float width, float height,out float res_scale)
	{
		// 作りたいアスペクト比
		float s = width / height;
		// 画面のアスペクト比
		float ns = Screen.width / (float)Screen.height;
		// 画面と目標のアスペクト比の比を求める
		float ms = ns / s;
		
		// viewportRectを用意する
		Rect result = new Rect(0, 0, 1, 1);
		
		// 画面が縦長の場合
		if (1 > ms) {
			// 画面幅一杯
			result.x = 0;
			result.width = 1;
			
			// 画面の中央に来るように高さを調整
			result.y = (1 - ms) / 2;
			result.height = ms;
			
			res_scale = width / Screen.width;
		} 
		// 画面が横長の場合
		else {
			// ms を 1 にしたときに変換する数を求めると 1/ms ということになる
			ms = 1 / ms;
			
			// 画面の中央に来るように幅を調整
			result.x = (1 - ms) / 2;
			// For a 1136x640 screen, ns is 1.775 and ms is 1.183, so 1/ms is about 0.845. That
			// gives a width of 0.845 at x of about 0.077, with bars on the left and right.
			result.width = ms;
			
			// 画面の高さ一杯
			result.y = 0;
			result.height = 1;
			
			res_scale = height / Screen.height;
		}
		return result;
	}
	
	void Start () {
	}
}
