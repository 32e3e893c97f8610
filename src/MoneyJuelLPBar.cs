/*
 * Shows either a return button or a shop button, or neither through SetJuelOnly, and exposes the
 * transform of a sale-icon object. The button actions are wrapped so a sound effect plays first
 * and a null action is skipped.
 */
using UnityEngine;
using System;

public class MoneyJuelLPBar : MonoBehaviour
{
	[SerializeField] private OnClickCallAction	m_ReturnButton;
	[SerializeField] private OnClickCallAction	m_ShopButton;
	[SerializeField] private GameObject MySaleIconParent;
	public Transform GetShopButtonTransform()
	{
		return MySaleIconParent.transform;
	}
	
	public void SetReturn( Action act )
	{
		// Each button is shown or hidden here only when it is assigned. The action assignment
		// below still needs m_ReturnButton to be set.
		if(m_ReturnButton != null)
		m_ReturnButton.gameObject.SetActive( true );
		if(m_ShopButton != null)
		m_ShopButton.gameObject.SetActive( false );
		
		Action action = delegate{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			if( act != null ) act();
		};
		
		m_ReturnButton.m_Action = action;
	}
	
	public void SetShop( Action act )
	{
		m_ReturnButton.gameObject.SetActive( false );
		m_ShopButton.gameObject.SetActive( true );
		
		Action action = delegate{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if( act != null ) act();
		};
		
		m_ShopButton.m_Action = action;
	}
	
	public void SetJuelOnly()
	{
		m_ReturnButton.gameObject.SetActive( false );
		m_ShopButton.gameObject.SetActive( false );
	}
}
