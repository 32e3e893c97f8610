/*
 * Shows a 0..1 fraction as the object's x scale, keeping y and z.
 */
using UnityEngine;

//ゲージ表示（横方向の拡大率で割合を表す）
public class DLGauge : MonoBehaviour {

	//割合(0～1)をセット
	public void SetScaleVal( float fVal )
	{
		Vector3 scale = transform.localScale;
		scale.x = Mathf.Clamp01( fVal );
		transform.localScale = scale;
	}
}
