/*
 * Fills one row of a pack item list from a ShopPackInfoContainer._Item. The item's atlas name
 * picks which of four serialized atlases the icon sprite draws from, then the sprite name and the
 * name and value labels are set.
 */
using UnityEngine;

public class PackItemNode : MonoBehaviour {

	[SerializeField] private UIAtlas					MyItemAtlas;
	[SerializeField] private UIAtlas					MyTopMenuAtlas;
	[SerializeField] private UIAtlas					MyCommon1Atlas;
	[SerializeField] private UIAtlas					MyGardenAtlas;
	[SerializeField] private UISprite					MyPackItemIconSprite;
	[SerializeField] private UILabel					MyPackItemNameLabel;
	[SerializeField] private UILabel					MyPackItemInfoLabel;

	public void Set(ShopPackInfoContainer._Item item) {
		// An atlas name that matches none of the four cases leaves the sprite on its previous
		// atlas, so SpriteName is then looked up in that older atlas.
		switch (item.AtlasName)
		{
		case "Item":
			MyPackItemIconSprite.atlas = MyItemAtlas;
			break;
		case "TopMenu":
			MyPackItemIconSprite.atlas = MyTopMenuAtlas;
			break;
		case "Common1":
			MyPackItemIconSprite.atlas = MyCommon1Atlas;
			break;
		case "Garden":
			MyPackItemIconSprite.atlas = MyGardenAtlas;
			break;
		}
		MyPackItemIconSprite.spriteName = item.SpriteName;
		MyPackItemNameLabel.text = item.ItemName;
		MyPackItemInfoLabel.text = item.ItemValue;
	}
}
