/*
 * Builds a present icon from a prefab and shows either a framed sprite from one of four
 * inspector-assigned atlases or a face-icon child, depending on the contents type. GetInstance
 * loads and instantiates the prefab, and Awake gathers its sprites by name. Set converts a present
 * record into Param, hides both displays, then switches on the contents type to pick the atlas and
 * sprite name or to fill the face icon.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemIcon : MonoBehaviour {
	#region custom-class

	/// <summary>
	/// Copies the present record's fields so Set can take values from either that record or callers
	/// who fill a Param directly.
	/// </summary>
	public class Param {
		public int m_ContentsType;
		public int m_CardID;
		public int m_CardElement;
		public int m_CardArmy;
		public int m_ArtifactID;
		public int m_ArtifactRarity;
		public int m_ItemID;

		public Param () {}

		public Param (LitJson.CalreTo.PresentContainer present) {
			m_ContentsType	  = present.contents_type;
			m_CardID		  = present.card_id;
			m_CardElement	  = present.element_type;
			m_CardArmy		  = present.army_type;
			m_ArtifactID	  = present.badge_id;
			m_ArtifactRarity  = present.badge_rarity;
			m_ItemID		  = present.item_id;
		}
	}

	#endregion


	#region インスペクタで設定

	[SerializeField]
	private UIAtlas m_TopMenu;
	[SerializeField]
	private UIAtlas m_Item;
	[SerializeField]
	private UIAtlas m_Common;
	[SerializeField]
	private UIAtlas m_Garden;

	#endregion

	/// <summary>
	/// Filled in Awake; Set needs the "ItemFrame" and "Image" entries, so calling it before Awake
	/// throws on a null dictionary.
	/// </summary>
	Dictionary<string, UISprite>	m_Sprites;
	/// <summary>
	/// Created on the first Set call and reused after that.
	/// </summary>
	FaceIcon	m_FaceIcon;


	//--------------------------------------
	//  初期化
	//--------------------------------------

	public static ItemIcon GetInstance (Transform parent = null) {
		string path = "Prefabs/MyPage/Common/ItemIcon";
		ItemIcon prefab = Resources.Load<ItemIcon>(path);
		// SetParent with worldPositionStays false keeps the prefab's local position and scale
		// under the new parent.
		ItemIcon ret = Instantiate(prefab, Vector3.zero, Quaternion.identity);
		if (parent != null) {
			ret.transform.SetParent(parent, false);
		}
		return ret;
	}

	void Awake () {
		m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject, false);
	}


	//--------------------------------------
	//  パラメータ設定
	//--------------------------------------

	void SetItme (string sprite_name) {
		// Set hides the frame beforehand, so only cases that reach this method show it.
		m_Sprites["ItemFrame"].gameObject.SetActive(true);
		m_Sprites["Image"].spriteName = sprite_name;
		// Resizes the sprite to its native size, so the atlas and sprite name must already be set;
		// every case sets the atlas first.
		m_Sprites["Image"].MakePixelPerfect();
	}
	
	void SetAtlas1 () {
		SetItemAtlas(m_TopMenu);
	}

	void SetAtlas2 () {
		SetItemAtlas(m_Item);
	}

	void SetAtlas3 () {
		SetItemAtlas(m_Common);
	}

	void SetAtlasGarden () {
		SetItemAtlas(m_Garden);
	}

	void SetItemAtlas (UIAtlas atlas) {
		m_Sprites["Image"].atlas = atlas;
	}

	public void Set (LitJson.CalreTo.PresentContainer param, float item_scale=0.6f, float face_scale=0.7f) {
		var core = new Param(param);
		Set(core, item_scale, face_scale);
	}

	public void Set (Param param, float item_scale=0.6f, float face_scale=0.7f) {
		m_Sprites ["ItemFrame"].transform.localScale = Vector3.one * item_scale;
		// Scale and depth are applied only here, so a different face_scale on later calls has no
		// effect.
		if (m_FaceIcon == null) {
			m_FaceIcon = FaceIcon.GetInstance(transform);
			m_FaceIcon.transform.localScale = Vector3.one * face_scale;
			m_FaceIcon.m_Depth = 2;
		}
		// Both displays are hidden first, so cases 7, 8 and 9 and unknown types leave the icon
		// empty.
		m_FaceIcon.gameObject.SetActive(false);
		m_Sprites ["ItemFrame"].gameObject.SetActive(false);
		switch (param.m_ContentsType) {
		case 0: // ユニコ
			SetAtlas1();
			SetItme("tx_t_login_icon_uni");
			break;
		case 1: // 魔法石
			SetAtlas1();
			SetItme("tx_t_login_icon_orb");
			break;
		case 2: // マスター
			m_FaceIcon.Set(param.m_CardID, param.m_CardElement, param.m_CardArmy, 0, -1, false, 0);
			m_FaceIcon.gameObject.SetActive(true);
			break;
		case 3: // 宝石箱
			SetAtlas3();
			// Badge rarities 0 to 2 share the first icon name, higher ones take rarity - 2; an
			// artifact ID missing from the dictionary throws here.
			string badge_name = GameConst.ArtifactCollectionDictionary[param.m_ArtifactID].IconTextureNames[(param.m_ArtifactRarity > 2) ? (param.m_ArtifactRarity - 2) : 0];
			SetItme(badge_name);
			break;
		case 14: // 遺物
			SetAtlas3();
			SetItme("tx_c_ability_lv1");
			break;
		case 4: // いやし草
		{
			// An item ID missing from the dictionary throws here.
			string item_name = GameConst.ItemCollectionDictionary[param.m_ItemID].IconTextureName;
			SetAtlas2();
			SetItme(item_name);
			break;
		}
		case 5: // ジュエルストック
			SetAtlas1();
			SetItme("tx_t_login_icon_jw");
			break;
		case 6: // メダル (緑)
			SetAtlas1();
			SetItme("tx_t_login_icon_medal");
			break;
		case 7: // ランキング
			break;
		case 8: // チケット情報
			break;
		case 9: // トーナメント決勝進出権
			break;
		case 10: // フレンド
			SetAtlas1();
			SetItme("tx_t_login_icon_friend");
			break;
		case 11: // 初回クエストチケット
		// Falls through, so both ticket types share one icon.
		case 12: // 無料復活チケット
			SetAtlas2();
			SetItme("tx_i_item300");
			break;
		case 13: // メダル (青)
			SetAtlas1();
			SetItme("tx_t_login_icon_medal_blue");
			break;
		case 18: // メダル (紫)
			SetAtlas1();
			SetItme("tx_t_login_icon_medal_purple");
			break;
		case 15: // ゼロナックル
			SetAtlas2();
			SetItme("tx_i_item028");
			break;
		case 19: // もらった数 DIAMOND
			SetAtlas1();
			SetItme("tx_t_login_icon_jw2");
			break;
		case 17: // 妖精の証
			SetAtlasGarden();
			// The "00" format pads to two digits; item ID 3 gives "tx_garden_mana_img03".
			SetItme("tx_garden_mana_img" + param.m_ItemID.ToString("00"));
			break;
		default:
			// Unknown types are logged and the icon is left empty.
			Debug.LogError("ItemIcon - Set : " + param.m_ContentsType.ToString());
			break;
		}
	}
}
