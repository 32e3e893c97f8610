/*
 * Each frame, activates the shop menu object again whenever it has been deactivated.
 */
using UnityEngine;

public class JewelSelect : MonoBehaviour {
	public GameObject mShopMenuObj;
	
	void Update () {
		if(!mShopMenuObj.activeSelf)
		{
			mShopMenuObj.SetActive(true);
		}
	}
}
