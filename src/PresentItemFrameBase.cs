/*
 * A Unity component that shows one reward inside a frame. Each Set overload forwards a login
 * stamp, present or trophy record to _Set, which chooses an icon by contents type. Cards get a
 * face icon, and every other type gets an item icon with an atlas, a texture name and an amount.
 * Awake hides a serialized object, and OnDestroy destroys the icons this frame created.
 */
using UnityEngine;

public class PresentItemFrameBase : MonoBehaviour {

 	[SerializeField]
  	private GameObject MyItemIconPrefabObject;
 	[SerializeField]
  	private GameObject MyFaceIconPrefabObject;
	[SerializeField]
	private GameObject MyHideObject;
	
	private ItemIconPrefab		MyItemIconPrefab;
	private FaceIconPrefab		 MyFaceIconPrefab;

	public PresentItemFrameBase()
	{
	}
	
	// 値の設定（ログインスタンプ）
	public void Set( LitJson.CalreTo.LoginStampContainer container )
	{
		_Set(container.contents_type, container.amount, container.card_id, container.element_type, container.army_type, container.item_id );
	}
	
	// 値の設定（プレゼント）
	public void Set( LitJson.CalreTo.PresentContainer container )
	{
		_Set(container.contents_type, container.amount, container.card_id, container.element_type, container.army_type, container.item_id );
	}
	
	// 値の設定（トロフィー獲得）
	public void Set( LitJson.CalreTo.UserTrophyContainer container )
	{
		// Trophies carry no card, element, army or item data, so -1 fills those arguments.
		_Set(container.contents_type, container.amount, -1, -1, -1, -1 );
	}

	// 値の設定
	private void _Set( int contents_type, int amount, int card_id, int element_type, int army_type, int item_id )
	{
		switch( contents_type ){
			// ゴールド
			case (int)CONTENTS_TYPE.GOLD:
			// Because default shares this body, unknown contents types show the same icon as GOLD.
			default:
				InstantiateItem();
				MyItemIconPrefab.Set( ItemIconPrefab.ATLAS_TYPE.TOP, "tx_t_login_icon_uni", amount );
				break;
			// オーブ
			case (int)CONTENTS_TYPE.ORB:
				InstantiateItem();
				MyItemIconPrefab.Set( ItemIconPrefab.ATLAS_TYPE.TOP, "tx_t_login_icon_orb", amount );
				break;
			// カード
			case (int)CONTENTS_TYPE.CARD:
				InstantiateFace();
				MyFaceIconPrefab.Set( card_id, element_type, army_type, 0 );
				MyFaceIconPrefab.Scale(1.18f);
				break;
			// アビリティ
			case (int)CONTENTS_TYPE.ABILITY:
				InstantiateItem();
				break;
			// アイテム
			case (int)CONTENTS_TYPE.ITEM:
				InstantiateItem();
				// The texture name comes from the item_id entry in
				// GameConst.ItemCollectionDictionary instead of a fixed name.
				MyItemIconPrefab.Set( ItemIconPrefab.ATLAS_TYPE.ITEM, GameConst.ItemCollectionDictionary[item_id].IconTextureName, amount );
				break;
			// 冥王石
			case (int)CONTENTS_TYPE.JEWEL:
				InstantiateItem();
				MyItemIconPrefab.Set( ItemIconPrefab.ATLAS_TYPE.TOP, "tx_t_login_icon_jw", amount );
				break;
			// マカ３３
			case (int)CONTENTS_TYPE.MEDAL_PURPLE:
				InstantiateItem();
				MyItemIconPrefab.Set( ItemIconPrefab.ATLAS_TYPE.TOP, "tx_t_login_icon_medal", amount );
				break;
			// 絆ポイント
			case (int)CONTENTS_TYPE.FRIENDSHIP:
				InstantiateItem();
				MyItemIconPrefab.Set( ItemIconPrefab.ATLAS_TYPE.TOP, "tx_t_login_icon_friend", amount );
				break;
			// マカ１３３
			case (int)CONTENTS_TYPE.MEDAL_RED:
				InstantiateItem();
				MyItemIconPrefab.Set( ItemIconPrefab.ATLAS_TYPE.TOP, "tx_t_login_icon_medal_blue", amount );
				break;
			// コスト増加
			case (int)CONTENTS_TYPE.UPPER_LIMIT:
				InstantiateItem();
				MyItemIconPrefab.Set( ItemIconPrefab.ATLAS_TYPE.COMMON, "tx_c_ability_lv1", amount );
				break;
			// 限界突破素材
			case (int)CONTENTS_TYPE.GRADE_UP:
				InstantiateItem();
				MyItemIconPrefab.Set( ItemIconPrefab.ATLAS_TYPE.ITEM, "tx_i_item028", amount );
				break;
		}
	}
	
	// アイテムアイコンのインスタンス化
	private void InstantiateItem()
	{
		// Each call creates a fresh instance and replaces MyItemIconPrefab, so OnDestroy destroys
		// only the latest instance.
		var obj = Instantiate(MyItemIconPrefabObject);
		// Setting parent keeps the world transform, so the local position and scale are reset
		// afterwards to place the icon at the frame's origin at unit scale.
		obj.transform.parent        = this.gameObject.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale    = Vector3.one;
		MyItemIconPrefab = obj.GetComponent<ItemIconPrefab>();
	}	
	
	// フェイスアイコンのインスタンス化
	private void InstantiateFace()
	{
		var obj = Instantiate(MyFaceIconPrefabObject);
		obj.transform.parent        = this.gameObject.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale    = Vector3.one;
		MyFaceIconPrefab = obj.GetComponent<FaceIconPrefab>();
	}	
	
	void Awake() {
		// Nothing in this component turns MyHideObject back on.
		MyHideObject.SetActive(false);
	}
	
	void OnDestroy()
	{
		// Clears the prefab references, destroys any icon instances this frame created and then
		// nulls those fields.
		MyItemIconPrefabObject = null;
		if (MyItemIconPrefab != null)
		{
			Destroy(MyItemIconPrefab.gameObject);
			MyItemIconPrefab = null;
		}
		MyFaceIconPrefabObject = null;
		if (MyFaceIconPrefab != null)
		{
			Destroy(MyFaceIconPrefab.gameObject);
			MyFaceIconPrefab = null;
		}
	}
}
