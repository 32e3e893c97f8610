/*
 * Keeps the shadow renderer enabled only while the unit sprite's alpha is at least 0.1, checking
 * at Start and then on each Update. mVisible remembers the last state, so enabled is written only
 * when it changes.
 */
using UnityEngine;

/// <summary>
/// 空中影参照クラス
/// </summary>
public class UnitAerialShadow : MonoBehaviour
{

	//==============================
	//public参照変数宣言
	//==============================
	public SpriteRenderer mUnitSpRenderer;
	public SpriteRenderer mShadowSpRenderer;


	//描画されているフラグ
	private bool mVisible;


	//初期化処理
	void Start ()
	{
		if( mUnitSpRenderer.color.a < 0.1f )
		{
			mVisible = false;
			mShadowSpRenderer.enabled = false;
		}
		else
		{
			mVisible = true;
			mShadowSpRenderer.enabled = true;
		}
	}

	//更新処理
	void Update ()
	{
		//透過度合計が0.1以下なら表示しない
		if( mUnitSpRenderer.color.a < 0.1f )
		{
			if( mVisible )
			{
				mVisible = false;
				mShadowSpRenderer.enabled = false;
			}
		}
		else
		{
			if( !mVisible )
			{
				mVisible = true;
				mShadowSpRenderer.enabled = true;
			}
		}
	}
}
