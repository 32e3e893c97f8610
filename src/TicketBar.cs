/*
 * Shows the shop button, which plays the tap sound before the given action, and exposes the
 * sale-icon object's transform.
 */
using UnityEngine;
using System;

public class TicketBar : MonoBehaviour
{
	[SerializeField] private OnClickCallAction	m_ShopButton;
	[SerializeField] private GameObject MySaleIconParent;
	
	public Transform GetShopButtonTransform()
	{
		return MySaleIconParent.transform;
	}

	public void SetShop( Action act )
	{
		m_ShopButton.gameObject.SetActive( true );
		
		Action action = delegate{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if( act != null ) act();
		};
		
		m_ShopButton.m_Action = action;
	}
}
