/*
 * Shop list entry that shows an item's name, price and summary, and switches each label on or off
 * from the display flags in data. It wires the attached click component to start a purchase, going
 * through an info popup first when the menu has pack info for the product.
 */
using LitJson.CalreTo;
using UnityEngine;

public class ShopBaseItem : ShopItemBase {
	[SerializeField]
	private UILabel m_Title;

	[SerializeField]
	private UILabel m_Price;

	[SerializeField]
	private UILabel m_Summary;

	[SerializeField]
	private AssetBundleLoadObject MyLoader;

	private OnClickCallAction m_Click;

	private void Awake ()
	{
		m_Click = this.GetComponent<OnClickCallAction>();
	}

	public override void Set (PaymentItemContainer item_data, ShopMenu menu, PaymentData.Data data = null)
	{
		m_Price.gameObject.SetActive(data.Price);
		m_Summary.gameObject.SetActive(data.Summary);
		m_Title.gameObject.SetActive(data.Title);

		// The unit price is shown after a yen sign, so 480 becomes ￥480.
		m_Price.text = "￥" + item_data.unit_price.ToString();
		m_Summary.text = item_data.summary;
		m_Title.text = item_data.name;

		m_Click.m_Action = () =>
		{
			Debug.Log("purchase " + item_data.name + " : " + item_data.product_id);

			ShopPackInfoContainer pack_info = menu.GetPackInfo(item_data.product_id);
			if (pack_info != null) {
				GameObject prefab = Resources.Load("Prefabs/MyPage/Shop/ShopItemPopup") as GameObject;
				var popup = GameObject.Instantiate(prefab).GetComponent<ShopItemPopup>();
				// Here the purchase starts only from the popup's confirm callback, not when the
				// popup opens.
				popup.Set(pack_info, () =>
				{
					NativePluginBilling.purchase(item_data.product_id);
				});
			}
			else {
				NativePluginBilling.purchase(item_data.product_id);
			}
		};
	}

	public override void Set (string path) { MyLoader.Load(path); }
}
