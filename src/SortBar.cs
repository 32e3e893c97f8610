/*
 * Attaches actions to a sort button and shows either a return button or a shop button, or neither
 * through SetSort. The sort and return actions are wrapped with a sound effect and a null check.
 */
using UnityEngine;
using System;

public class SortBar : MonoBehaviour
{
	[SerializeField] private OnClickCallAction	m_ReturnButton;
	[SerializeField] private OnClickCallAction	m_ShopButton;
	[SerializeField] private OnClickCallAction	m_SortButton;

	/// <summary>
	/// Only sets the sort action; it does not change which buttons are visible.
	/// </summary>
	public void SetSortAction( Action act )
	{
		Action action = delegate{
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			if( act != null ) act();
		};

		m_SortButton.m_Action = action;
	}

	public void SetSortReturn( Action act )
	{
		m_ReturnButton.gameObject.SetActive( true );
		m_ShopButton.gameObject.SetActive( false );

		Action action = delegate{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			if( act != null ) act();
		};

		m_ReturnButton.m_Action = action;
	}

	public void SetSortShop( Action act )
	{
		m_ReturnButton.gameObject.SetActive( false );
		m_ShopButton.gameObject.SetActive( true );

		// The action is assigned directly, so no sound plays and no null check is added here,
		// unlike the other setters.
		m_ShopButton.m_Action = act;
	}

	public void SetSort()
	{
		m_ReturnButton.gameObject.SetActive( false );
		m_ShopButton.gameObject.SetActive( false );

	}
}
