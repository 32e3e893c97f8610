/*
 * Shows either a return button or a shop button, or neither through SetJuelOnly. The button
 * actions are wrapped so a sound effect plays first and a null action is skipped. The transform of
 * a separate sale-icon object is also exposed.
 */
using UnityEngine;
using System;

public class MoneyJuelBar : MonoBehaviour
{
	[SerializeField] private OnClickCallAction	m_ReturnButton;
	[SerializeField] private OnClickCallAction	m_ShopButton;
	[SerializeField] private GameObject MySaleIconParent;

	/// <summary>
	/// Returns the transform of the sale icon parent object, not the transform of m_ShopButton.
	/// </summary>
	public Transform GetShopButtonTransform()
	{
		return MySaleIconParent.transform;
	}

	public void SetReturn( Action act )
	{
		m_ReturnButton.gameObject.SetActive( true );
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
