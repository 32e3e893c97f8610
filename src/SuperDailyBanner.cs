/*
 * Sets up one banner cell. A name containing a slash is treated as an asset bundle path and loaded
 * into MyObjectLoader with the sprite hidden. Any other name is used as a sprite name with the
 * loader hidden. The button press effect is on only when a link code is present.
 */
using CalreTo.LordeNo;
using UnityEngine;

public class SuperDailyBanner : MonoBehaviour {
	[SerializeField]
	private AssetBundleLoadObject MyObjectLoader;
	[SerializeField]
	private UISprite MyBannerSprite;
	[SerializeField]
	private UIButtonScale MyUIButtonScale;

	public void Set (string name, string code) {
		if (name.IndexOf("/") >= 0) {
			if (this.MyObjectLoader.hasParent != null) {
				this.MyObjectLoader.hasParent.SetActive(true);
			}
			this.MyObjectLoader.gameObject.SetActive(true);
			this.MyObjectLoader.Load(name);
			this.MyBannerSprite.gameObject.SetActive(false);
		} else {
			if (this.MyObjectLoader.hasParent != null) {
				this.MyObjectLoader.hasParent.SetActive(false);
			}
			this.MyObjectLoader.gameObject.SetActive(false);
			this.MyBannerSprite.gameObject.SetActive(true);
			this.MyBannerSprite.spriteName = name;
		}
		if (!string.IsNullOrEmpty(code)) {
			this.MyUIButtonScale.enabled = true;
		} else {
			this.MyUIButtonScale.enabled = false;
		}
	}
}
