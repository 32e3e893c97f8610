/*
 * Keeps an AP counter, its gauge and an orb count in step with dataContainer.UserBase by polling
 * it every frame. It also shows either a return button or a shop button, or neither, with a sound
 * effect played before the caller's action.
 */
using UnityEngine;
using System;

public class OrbAPBar : MonoBehaviour
{
	[SerializeField] private OnClickCallAction	m_ReturnButton;
	[SerializeField] private OnClickCallAction	m_ShopButton;

	[SerializeField] private AtlasNumber		m_Max;
	[SerializeField] private AtlasNumber		m_AP;
	[SerializeField] private UISprite			m_Slash;

	[SerializeField] private UISprite		m_Gauge;
	[SerializeField] private UILabel		m_Orb;

	/// <summary>
	/// Width in pixels of a full gauge.
	/// </summary>
	private const int	GaugeWidth	= 188;

	private int				m_PrevAP;

	public void SetApOnly()
	{
		m_ReturnButton.gameObject.SetActive( false );
		m_ShopButton.gameObject.SetActive( false );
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

	void Start()
	{
		// -1 never equals a real AP value, so the first UpdateAP always draws.
		m_PrevAP = -1;
	}
	
	private void UpdateAP()
	{
		if( dataContainer.UserBase == null ){
			return;
		}

		// Redraws only when ap changes, so a change in max_ap alone is not shown until ap also
		// changes.
		if( m_PrevAP == dataContainer.UserBase.ap ){
			return;
		}

		m_Max.m_Value = dataContainer.UserBase.max_ap;
		m_AP.m_Value = dataContainer.UserBase.ap;
		m_PrevAP = m_AP.m_Value;

		// Numbers are laid out leftward from the max value: the slash sits one max-width to its
		// left, and the AP value sits one slash-width further left.
		var pos = m_Max.transform.localPosition;
		pos.x = pos.x - m_Max.Width;
		m_Slash.gameObject.transform.localPosition = pos;

		pos.x -= m_Slash.width;
		m_AP.gameObject.transform.localPosition = pos;

		int maxAP = dataContainer.UserBase.max_ap;
		// Clamped to at least 1 so the percentage division below never divides by zero.
		if (maxAP < 1){
			maxAP = 1;
		}

		if (m_AP.m_Value != 0){
			m_Gauge.gameObject.SetActive(true);
			// Integer percentage, then scaled to pixels. For example, ap 30 and max 120 give 25,
			// and 188 * 25 / 100 gives a width of 47.
			int gauge = m_AP.m_Value * 100 / maxAP;
			m_Gauge.width = GaugeWidth * gauge / 100;
		}else{
			m_Gauge.gameObject.SetActive(false);
		}
	}

	private void UpdateOrb()
	{
		if( dataContainer.UserBase != null ){
			m_Orb.text = dataContainer.UserBase.orb.ToString();
		}
	}

	void Update()
	{
		UpdateAP();
		
		UpdateOrb();
	}
}
