/*
 * Sets up one medal gacha row in the lottery menu. Set takes a gacha ID, three click actions, the
 * one-pull and ten-pull costs and the player's medal count, then chooses the frame art, the effect
 * and which button group to show. Set must run before PressCall_Click, because the click handler
 * looks up the lotto entry by the ID that Set stores. Both list buttons open the product list for
 * the lotto whose type equals that ID.
 */
using UnityEngine;
using CalreTo;
using System;

public class MedalNode : MonoBehaviour
{
	public const string PrefabPath = "Prefabs/MyPage/Loto/MedalNode";

	[SerializeField]
	private UISprite MyFrameSprite;
	[SerializeField]
	private GameObject MySummonObject;
	[SerializeField]
	private UISprite MySummon1Sprite;
	[SerializeField]
	private UISprite MySummon10Sprite;
	[SerializeField]
	private OnClickCallAction MySummon1Click;
	[SerializeField]
	private OnClickCallAction MySummon10Click;
	[SerializeField]
	private GameObject MySelectObject;
	[SerializeField]
	private UISprite MySelectSprite;
	[SerializeField]
	private OnClickCallAction MySelectClick;
	[SerializeField]
	private UISprite MyValueSprite;
	[SerializeField]
	private UILabel MyValueLavel;
	[SerializeField]
	private AssetBundleLoadObject MyEffectLoader;
	[SerializeField]
	private UISprite MySelectListButtonSprite;

	/// <summary>
	/// Gacha ID from the last Set call; PressCall_Click matches it against LotoData.type.
	/// </summary>
	private int MyGachaID;
	
	public void PressCall_Click(string code){
		switch(code){
		case "ProductListButton":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			// Find returns the first LotoData whose type equals the stored gacha ID, and the
			// transition receives that entry's id, not the gacha ID.
			LotoMenuDataContainers.LotoData _ProductListLotoData = dataContainer.LotoDatas.Find((x) => x.type == MyGachaID);
			MyPageTransControl.Instance.Trans("LotoProductListMenuID", _ProductListLotoData.id);
			break;
		case "SelectListButton":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			LotoMenuDataContainers.LotoData _SelectListLotoData = dataContainer.LotoDatas.Find((x) => x.type == MyGachaID);
			MyPageTransControl.Instance.Trans("LotoProductListMenuID", _SelectListLotoData.id);
			break;
		default:
			break;
		}
	}

	public void Set(int gachaID, Action summon1, Action summon10, Action select, int cost1, int cost10, int medal_value){
		MyGachaID = gachaID;

		//アトラスの準備
		UIAtlas lotoMenuAtlas =  LotoMenu.GetInstance().GetLotoAtlas("Loto_Bundle_medal");

		MyFrameSprite.atlas = lotoMenuAtlas;
		MyValueSprite.atlas = lotoMenuAtlas;
		
		// IDs outside the listed cases keep whatever frame sprite name and value sprite state the
		// prefab already has, and they load no effect.
		switch (gachaID) {
		case 101:
			MyFrameSprite.spriteName = "tx_g_medal_bar01";
			MyValueSprite.enabled = false;
			break;
		case 102:
			MyFrameSprite.spriteName = "tx_g_medal_bar02";
			MyValueSprite.enabled = false;
			break;
		case 103:
			MyFrameSprite.spriteName = "tx_g_medal_bar03";
			MyValueSprite.enabled = false;
			break;
		case 104:
			MyFrameSprite.spriteName = "tx_g_medal_bar04";
			MyValueSprite.enabled = true;
			MyEffectLoader.Load("LotoImage/medal_anim/loto_medal_kira");
			break;
		case 105:
			MyFrameSprite.spriteName = "tx_g_medal_bar05";
			MyValueSprite.enabled = true;
			MyEffectLoader.Load("LotoImage/medal_anim/loto_medal_kira");
			break;
		case 106:
			MyFrameSprite.spriteName = "tx_g_medal_bar06";
			MyValueSprite.enabled = true;
			MyEffectLoader.Load("LotoImage/medal_anim/loto_medal_kira");
			break;
		case 107:
			MyFrameSprite.spriteName = "tx_g_medal_bar07";
			MyValueSprite.enabled = true;
			MyEffectLoader.Load("LotoImage/medal_anim/Loto_medal_gentei");
			break;
		case 108:
			MyFrameSprite.spriteName = "tx_g_medal_bar08";
			MyValueSprite.enabled = true;
			MyEffectLoader.Load("LotoImage/medal_anim/loto_medal_kira");
			break;
		default:
			break;
		}
		
		MySummon1Sprite.atlas = lotoMenuAtlas;
		MySummon10Sprite.atlas = lotoMenuAtlas;
		// The caller's actions go straight into the click components, so pressing a button runs
		// them with no cost check in this class.
		MySummon1Click.m_Action = summon1;
		MySummon10Click.m_Action = summon10;

		MySelectSprite.atlas = lotoMenuAtlas;
		MySelectClick.m_Action = select;
		MyValueLavel.text = medal_value.ToString ();

		// For ID 108 the select button replaces both summon buttons, so cost1 and cost10 are not
		// used.
		if (MyGachaID == 108) {
			MySummonObject.SetActive(false);
			MySelectObject.SetActive(true);
		} else {
			MySummonObject.SetActive(true);
			MySelectObject.SetActive(false);

			// The _ng art is shown only when the cost is above the medal count. For example,
			// medal_value 30 with cost1 50 gives the _ng sprite, while 50 with cost1 50 gives the
			// normal one.
			if(medal_value < cost1){
				MySummon1Sprite.spriteName = "tx_g_gacya_btn_medal01_ng";
			}else{
				MySummon1Sprite.spriteName = "tx_g_gacya_btn_medal01";
			}

			if(medal_value < cost10){
				MySummon10Sprite.spriteName = "tx_g_gacya_btn_medal02_ng";
			}else{
				MySummon10Sprite.spriteName = "tx_g_gacya_btn_medal02";
			}
		}

		MySelectListButtonSprite.atlas = lotoMenuAtlas;
	}
}
