/*
 * Shows a return button and a percentage button and attaches actions to them. Neither setter hides
 * the other button. Both wrap the action so the cancel sound plays first and a null action is
 * skipped.
 */
using UnityEngine;
using System;

public class PercentageBar : MonoBehaviour
{
	[SerializeField] private OnClickCallAction	m_ReturnButton;
	[SerializeField] private OnClickCallAction	m_PercentageButton;

	public void SetReturn( Action act )
	{
		m_ReturnButton.gameObject.SetActive( true );
		
		Action action = delegate{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			if( act != null ) act();
		};
		
		m_ReturnButton.m_Action = action;
	}
	
	public void SetPercentage( Action act )
	{
		m_PercentageButton.gameObject.SetActive( true );

		Action action = delegate{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			if( act != null ) act();
		};
		
		m_PercentageButton.m_Action = action;
	}
}
