/*
 * Shows either a return button or a shop button in a header bar, or neither when SetHpExpOnly is
 * called. Each setter wraps the given action so a sound effect plays before it, and a null action
 * only plays the sound.
 */
using UnityEngine;
using System;

public class HpExpBar : MonoBehaviour
{
	[SerializeField] private OnClickCallAction	m_ReturnButton;
	[SerializeField] private OnClickCallAction	m_ShopButton;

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

	public void SetHpExpOnly()
	{
		m_ReturnButton.gameObject.SetActive( false );
		m_ShopButton.gameObject.SetActive( false );
	}
}
