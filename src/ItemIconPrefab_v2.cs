using UnityEngine;
using LitJson.CalreTo;

/// <summary>
/// アイテムアイコン（報酬の種類から画像を選ぶ）
/// Cards are shown by FaceIconPrefab_v2; a kind with no image leaves the icon empty.
/// </summary>
public class ItemIconPrefab_v2 : ItemIconPrefab
{
	public const string MyPrefabPath = "Prefabs/MyPage/Common/ItemIconPrefab_v2";

	/// <summary>
	/// 生成
	/// </summary>
	static public ItemIconPrefab_v2 GetInstance(Transform parent)
	{
		var ins = Instantiate(Resources.Load<ItemIconPrefab_v2>(MyPrefabPath));
		ins.transform.parent = parent;
		ins.transform.localPosition = Vector3.zero;
		ins.transform.localScale = Vector3.one;
		return ins;
	}

	public int hasDepth { set {
		Global.UIWidgetDepth_Start(transform, value);
	}}

	/// <summary>
	/// 空のアイコン
	/// </summary>
	public void Set()
	{
		MyImage.gameObject.SetActive(false);
		MyAmountLabel.gameObject.SetActive(false);
	}

	/// <summary>
	/// アイテムID（個数なし）
	/// </summary>
	public void Set(int id)
	{
		Set(ATLAS_TYPE.ITEM, GameConst.ItemCollectionDictionary[id].IconTextureName, 0);
	}

	public void Set(int contents_type, int item_id, int amount)
	{
		Set(contents_type, -1, item_id, 0, amount);
	}

	/// <summary>
	/// 報酬の種類ごとの画像。宝石箱（3）は item_id が装備品IDで、rarity で画像が変わる。
	/// card_id is not drawn here: a card reward takes a face icon.
	/// </summary>
	public void Set(int contents_type, int card_id, int item_id, int rarity, int amount)
	{
		switch (contents_type)
		{
			case 0:		Set(ATLAS_TYPE.TOP, "tx_t_login_icon_uni", amount);				break;	// ユニコ
			case 1:		Set(ATLAS_TYPE.TOP, "tx_t_login_icon_orb", amount);				break;	// 魔法石
			case 3:		// 宝石箱
				// レアリティ0～2は同じ画像、それ以上は rarity - 2 番目
				Set(ATLAS_TYPE.COMMON, GameConst.ArtifactCollectionDictionary[item_id].IconTextureNames[(rarity > 2) ? (rarity - 2) : 0], amount);
				break;
			case 4:		Set(ATLAS_TYPE.ITEM, GameConst.ItemCollectionDictionary[item_id].IconTextureName, amount);	break;	// アイテム
			case 5:		Set(ATLAS_TYPE.TOP, "tx_t_login_icon_jw", amount);				break;	// ジュエルストック
			case 6:		Set(ATLAS_TYPE.TOP, "tx_t_login_icon_medal", amount);			break;	// メダル (緑)
			case 10:	Set(ATLAS_TYPE.TOP, "tx_t_login_icon_friend", amount);			break;	// フレンド
			case 11:	// 初回クエストチケット
			case 12:	Set(ATLAS_TYPE.ITEM, "tx_i_item300", amount);					break;	// 無料復活チケット
			case 13:	Set(ATLAS_TYPE.TOP, "tx_t_login_icon_medal_blue", amount);		break;	// メダル (青)
			case 14:	Set(ATLAS_TYPE.COMMON, "tx_c_ability_lv1", amount);				break;	// 遺物
			case 15:	Set(ATLAS_TYPE.ITEM, "tx_i_item028", amount);					break;	// ゼロナックル
			case 17:	Set(ATLAS_TYPE.GARDEN, "tx_garden_mana_img" + item_id.ToString("00"), amount);	break;	// 妖精の証
			case 18:	Set(ATLAS_TYPE.TOP, "tx_t_login_icon_medal_purple", amount);	break;	// メダル (紫)
			case 19:	Set(ATLAS_TYPE.TOP, "tx_t_login_icon_jw2", amount);				break;	// DIAMOND
			default:	Set();	break;
		}
	}

	// 宝石箱は badge_id を使う
	public void Set(LoginStampContainer container)	{ Set(container.contents_type, container.card_id, (container.contents_type == 3) ? container.badge_id : container.item_id, container.badge_rarity, container.amount); }
	public void Set(PresentContainer container)		{ Set(container.contents_type, container.card_id, (container.contents_type == 3) ? container.badge_id : container.item_id, container.badge_rarity, container.amount); }
	public void Set(UserTrophyContainer container)	{ Set(container.contents_type, container.item_id, container.amount); }

	public void Set(UserItemContainer container)
	{
		Set(ATLAS_TYPE.ITEM, GameConst.ItemCollectionDictionary[container.item_id].IconTextureName, container.count);
	}

	public void Set(UserBadgeContainer container)
	{
		Set(3, -1, (int)container.badge_id, container.rarity, 0);
	}
}
