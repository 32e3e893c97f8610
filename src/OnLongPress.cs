/*
 * Counts frames while a press is held and fires reAction once the count passes
 * Application.targetFrameRate.
 */
using UnityEngine;

public class OnLongPress : MonoBehaviour {

	private bool IsPress ;
	private int ReActionCount ;
	private float TotalMagnitude ;
	public System.Action reAction ;

	// Update is called once per frame
	void Update () {
		if ( IsPress ) {		//	押し続けているときにカウント
			ReActionCount ++ ;
			// Once past that threshold, reAction runs on every frame until the press ends or a
			// drag resets the count.
			if ( ReActionCount > Application.targetFrameRate ) {	//	一定フレームで反応
				if ( reAction != null ) {
					reAction();
				}
			}
		}
	}

	void OnEnable() {
		//	初期化
		IsPress = false;
		ReActionCount = 0;
		TotalMagnitude = 0;
	}

	void OnDisable() {
		//	初期化
		IsPress = false;
		ReActionCount = 0;
		TotalMagnitude = 0;
	}

	void OnDrag(Vector2 delta) {
		// Small drags add up; a single step above 5 or a running total above 10 restarts the
		// count.
		if ( delta.magnitude > 5 || TotalMagnitude > 10 ) {		//	指の磨り幅が大きければ判定を初期化
			ReActionCount = 0;
			TotalMagnitude = 0;
		} else {
			TotalMagnitude += delta.magnitude;					//	ちょっとぐらい磨ったなら、磨った分を累積加算
		}
	}
	
	void OnPress(bool pressed) {
		IsPress = pressed;
		ReActionCount = 0;
		TotalMagnitude = 0;
	}
}
