/*
 * Fills an item detail popup with a name, a parameter text and an icon whose sprite name is built
 * from attribute and rarity tables, and grows and fades the window in on each enable.
 */
using UnityEngine;
using System.Collections;

public class ItemDetail : MonoBehaviour {

	private string[] sRarList = {"1","2","3","4"};
	private string[] sBadgeAttList = {"atk","hp","quick","crt","def"};
	private string[] sItemAttList = {"_rd", "_bl", "_gr", "_ye", "_pu"};
	
	public UILabel mNameLabel;
	public UILabel mParamLabel;
	public UISprite mItem;

	public GameObject mWindow;

	const float OpenTime = 0.3f;

	//!< 初期設定
	public void SetParam( bool bBadge, int nType, int nRarity, string name, string param, int type )
	{
		mNameLabel.text = name;
		mParamLabel.text = param;
		// For a badge, nType 1 and nRarity 2 give tx_c_badge_hp3; otherwise type 4 gives the orb
		// with an attribute suffix and ignores rarity, and any other type gives tx_c_item_rvo plus
		// rarity plus suffix; nType must be 0 to 4 and nRarity 0 to 3.
		if( bBadge ) {
			mItem.spriteName = "tx_c_badge_"+sBadgeAttList[nType]+sRarList[nRarity];
		} else {
			if( type == 4 ) {
				mItem.spriteName = "tx_c_item_hero_orb"+ sItemAttList[nType];
			} else {
				mItem.spriteName = "tx_c_item_rvo"+ sRarList[nRarity] + sItemAttList[nType];
			}
		}

		mItem.MakePixelPerfect();
	}

	void OnEnable()
	{
		mWindow.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
		Hashtable hash;
		TweenAlpha.Begin(mWindow.gameObject, 0f, 0.1f);

		hash = iTween.Hash("scale", Vector3.one, "time", OpenTime, "easetype", iTween.EaseType.easeOutBack);
		iTween.ScaleTo(mWindow.gameObject, hash);

		TweenAlpha.Begin(mWindow.gameObject, OpenTime, 1f);
	}
}
