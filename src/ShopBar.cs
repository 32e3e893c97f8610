using UnityEngine;
using System;

/// <summary>
/// Shows the return button and plays the cancel sound before running the given action, if there is
/// one.
/// </summary>
public class ShopBar : MonoBehaviour
{
	[SerializeField] private OnClickCallAction	m_ReturnButton;
	public void SetReturn( Action act )
	{
		m_ReturnButton.gameObject.SetActive(true);

		Action action = delegate{
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			if( act != null ) act();
		};

		m_ReturnButton.m_Action = action;
	}
}
