/*
 * Abstract Unity component whose subclasses fill a shop entry from payment data or a path string.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;
using LitJson.CalreTo;

public abstract class ShopItemBase : MonoBehaviour
{
	public abstract void Set(PaymentItemContainer item_data, ShopMenu menu, PaymentData.Data data = null);

	public abstract void Set(string path);
}
