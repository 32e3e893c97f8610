/*
 * Sets up a face icon from card, element, army and upgrade level values. The background always
 * shows, and the face, frame and army icon follow the card and its types. Scale resizes the whole
 * icon evenly.
 */
using UnityEngine;

/// <summary>
/// 顔アイコン（背景・顔画像・属性枠・軍アイコン）
/// Card 0 or less shows the background only.
/// </summary>
public class FaceIconPrefab : MonoBehaviour
{
	[SerializeField]
	protected UISprite					MyBG;
	[SerializeField]
	protected AssetBundleLoadUITexture	MyFaceLoader;
	[SerializeField]
	protected UISprite					MyFaceFrame;
	[SerializeField]
	protected UISprite					MyArmyIcon;

	/// <summary>
	/// 顔、枠をまとめて設定する
	/// </summary>
	public void Set(int card_id, int element_type, int army_type, int upgrade_level)
	{
		MyBG.enabled = true;

		if (card_id <= 0)
		{
			MyFaceLoader.gameObject.SetActive(false);
			MyFaceFrame.enabled = false;
			MyArmyIcon.enabled = false;
			return;
		}

		MyFaceLoader.gameObject.SetActive(true);
		// The image URL depends on both the card id and the upgrade level.
		MyFaceLoader.Load(Global.GetSImageUrl(card_id, upgrade_level));

		// 属性なしは無地の枠
		MyFaceFrame.enabled = true;
		MyFaceFrame.spriteName = (element_type == -1) ? "tx_c_chrframe" : MyPageData.GetElementFaceFrameName(element_type);

		// Army -1 hides the icon, but its sprite name is still set.
		MyArmyIcon.enabled = (army_type != -1);
		MyArmyIcon.spriteName = MyPageData.GetArmyIconName(army_type);
	}

	/// <summary>
	/// 拡大率
	/// </summary>
	public void Scale(float scale)
	{
		transform.localScale = Vector3.one * scale;
	}
}
