/*
 * Configures the sibling UIRoot once on wake-up for a fixed-size layout with a base height of 640,
 * raised when the screen is taller than 960:640, and then removes this component.
 */
using UnityEngine;

/// <summary>
/// ユーザーインターフェース レートバトル調整
/// </summary>
public class UIRootBattleAdjuster : MonoBehaviour
{
	/// <summary>
	/// 描画ベースとなるサイズは 640x960
	/// </summary>
	private	UIRoot	uiRoot_;

	// Use this for initialization
	void Awake()
	{
		uiRoot_ = GetComponent<UIRoot>();
		if( uiRoot_ == null ) return;

		int defaultManualHeight = 640;

		// The rate compares the screen's height-to-width ratio with 640/960. Example: on a
		// 1024x768 screen the rate is 1.125, so the manual height becomes 720.
		float reseoRate = (float)( Screen.height * 960 ) / ( Screen.width * 640 );

		if( reseoRate > 1.0f )
		{
			// 960と640の比を掛ける
			defaultManualHeight = (int)( defaultManualHeight * reseoRate );
		}

		// 描画のベースとなる縦解像度を固定に
		if( uiRoot_.scalingStyle != UIRoot.Scaling.FixedSize ){
			uiRoot_.scalingStyle = UIRoot.Scaling.FixedSize;
		}

		if( uiRoot_.manualHeight != defaultManualHeight ){
			uiRoot_.manualHeight = defaultManualHeight;
		}

		if( uiRoot_.minimumHeight > 1 ){
			uiRoot_.minimumHeight = 1;
		}

		if( uiRoot_.maximumHeight < int.MaxValue ){
			uiRoot_.maximumHeight = int.MaxValue;
		}

		// 余計な処理を残さないために削除
		Destroy( this );
	}
}
