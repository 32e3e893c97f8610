using System;
using LitJson.CalreTo;
using UnityEngine;

/// <summary>
/// 期間限定パック (full-width shop row)
/// The pack is on sale while the user's time limit of its time_limit_id runs and, for a pack with a
/// purchase limit, while the user has bought it fewer times than count_limit.
/// </summary>
public class ShopItemLimitedPack : ShopItemBase {
	[SerializeField]
	private UILabel m_Price;

	[SerializeField]
	private UILabel m_LimitTime;	// 残り時間

	[SerializeField]
	private AssetBundleLoadObject MyLoader;

	[SerializeField]
	private OnClickCallAction m_Click;

	private bool m_IsActive = false;

	public bool isActive
	{
		get { return m_IsActive; }
	}

	public override void Set (PaymentItemContainer item_data, ShopMenu menu, PaymentData.Data data = null)
	{
		TimeSpan rest = TimeSpan.Zero;
		if (dataContainer.UserLimitList != null) {
			UserLimitData limit = dataContainer.UserLimitList.Find(x => x.userLimit.limit_id == item_data.time_limit_id);
			if (limit != null) {
				rest = limit.GetElapsedTime();
			}
		}
		m_IsActive = (rest > TimeSpan.Zero)
			&& (item_data.count_limit == -1 || UserInfo.getBuyCount(item_data.product_id) < item_data.count_limit);
		// 販売終了のパックは表示しない
		gameObject.SetActive(m_IsActive);

		m_Price.text = "￥" + item_data.unit_price.ToString();
		m_LimitTime.text = string.Format("残り{0}時間{1}分", (int)rest.TotalHours, rest.Minutes);

		m_Click.m_Action = () =>
		{
			Debug.Log("purchase " + item_data.name + " : " + item_data.product_id);

			ShopPackInfoContainer pack_info = menu.GetPackInfo(item_data.product_id);
			if (pack_info != null) {
				GameObject prefab = Resources.Load("Prefabs/MyPage/Shop/ShopItemPopup") as GameObject;
				var popup = GameObject.Instantiate(prefab).GetComponent<ShopItemPopup>();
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

	/// <summary>
	/// Loads the pack artwork from a bundle path.
	/// </summary>
	public override void Set (string path) { MyLoader.Load(path); }
}
