using UnityEngine;

/// <summary>
/// ページの基底クラス
/// </summary>
public class RareGachaPageBase : MonoBehaviour
{
	/// <summary>
	/// アセット読み込み完了チェック
	/// </summary>
	/// <value>
	/// アセット読み込み完了ならtrue 依然ロード中ならfalse
	/// </value>
	virtual public bool isAssetLoad { get; set; }

	/// <summary>
	/// ゲームプレイ中かどうかを返す
	/// </summary>
	/// <value>
	/// ゲームプレイ中ならtrue それ以外ならfalse
	/// </value>
	virtual public bool isPlaying { get; set; }

	/// <summary>
	/// プレイ開始時に呼ばれる
	/// </summary>
	virtual public void Attention() { }

	/// <summary>
	/// プレイ中断
	/// </summary>
	virtual public void Ignore() { }

}
