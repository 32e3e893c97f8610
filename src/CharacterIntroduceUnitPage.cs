/*
 * Fills one character page: loads the image from Global.GetMImageUrl(unitNo, 0) and shows the
 * sprite whose name is the character's name.
 */
using UnityEngine;

public class CharacterIntroduceUnitPage : MonoBehaviour {
	[SerializeField] AssetBundleLoadUITexture MyUnitImage;
	[SerializeField] UISprite MyFlavorSprite;

	// 表示まとめ
	public void Set( int unitNo, string name ) {
		// 絵
		MyUnitImage.Load(
			Global.GetMImageUrl(unitNo, 0));
		// 説明文
		MyFlavorSprite.spriteName = name;
	}
}
