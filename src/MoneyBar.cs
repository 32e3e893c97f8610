/*
 * Shows either a return button or a shop button in a header bar. Each setter hides the other
 * button and wraps the caller's action so a sound effect plays first, skipping a null action.
 */
using UnityEngine;
using System;

public class MoneyBar : MonoBehaviour
{
	[SerializeField] private OnClickCallAction	m_ReturnButton;
	[SerializeField] private OnClickCallAction	m_ShopButton;

	/// <summary>
	/// The cancel sound is used for return.
	/// </summary>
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
}
