/*
 * Shows a 0 to 1 ratio on a label as a whole percent.
 */
using UnityEngine;

//パーセント数値表示
public class LoadPercent : MonoBehaviour {
	public UILabel mLabel;

	//割合(0～1)をセット、小数点以下は切り捨て
	public void SetVal( float fVal )
	{
		// For example, 0.456 gives 45%, and 1.3 clamps to 100%.
		mLabel.text = ((int)( Mathf.Clamp01( fVal ) * 100 )).ToString() + "%";
	}
}
