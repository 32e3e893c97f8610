/*
 * Shows one item icon: Set points the sprite at one of four serialized atlases by ATLAS_TYPE, sets
 * the sprite name, resizes it pixel-perfect, then shows or hides the count label.
 */
using UnityEngine;

/// <summary>
/// アイテムアイコン（画像と個数）
/// </summary>
public class ItemIconPrefab : MonoBehaviour
{
	public enum ATLAS_TYPE
	{
		TOP,		// トップメニュー
		ITEM,		// アイテム
		COMMON,		// 共通
		GARDEN,		// ガーデン
	}

	[SerializeField]
	private UIAtlas			MyTopAtlas;
	[SerializeField]
	private UIAtlas			MyItemAtlas;
	[SerializeField]
	private UIAtlas			MyCommonAtlas;
	[SerializeField]
	private UIAtlas			MyGardenAtlas;
	[SerializeField]
	protected UISprite		MyImage;
	[SerializeField]
	protected UILabel		MyAmountLabel;

	/// <summary>
	/// 画像と個数を設定（個数0以下は表示しない）
	/// </summary>
	public void Set(ATLAS_TYPE type, string sprite_name, int amount)
	{
		// A type outside these four cases keeps whichever atlas the sprite already had.
		switch (type)
		{
			case ATLAS_TYPE.TOP:	MyImage.atlas = MyTopAtlas;		break;
			case ATLAS_TYPE.ITEM:	MyImage.atlas = MyItemAtlas;	break;
			case ATLAS_TYPE.COMMON:	MyImage.atlas = MyCommonAtlas;	break;
			case ATLAS_TYPE.GARDEN:	MyImage.atlas = MyGardenAtlas;	break;
		}
		MyImage.gameObject.SetActive(true);
		MyImage.spriteName = sprite_name;
		MyImage.MakePixelPerfect();

		MyAmountLabel.gameObject.SetActive(amount > 0);
		// The text is written even when the label is hidden, so amount 0 leaves ×0 on an inactive
		// label.
		MyAmountLabel.text = "×" + amount.ToString();
	}
}
