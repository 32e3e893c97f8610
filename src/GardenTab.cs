/*
 * Shows one mana tab. Active gives it the unselected sprite at depth 0 and a click that reports
 * the mana id minus one. NonActive gives it the selected sprite at depth 5 and a no-op click.
 */
using UnityEngine;
using System;

public class GardenTab : MonoBehaviour
{
	[SerializeField]
	private OnClickCallAction m_Click;

	[SerializeField]
	private UISprite m_Sprite;

	private int m_Index;

	private const string TAB_ON = "on";
	private const string TAB_OFF = "off";
	
	public void Set(int index, Action<int> click)
	{
		m_Index = index;
		
		m_Click.m_Action = () =>
		{
			if(click != null)
			{
				click(m_Index - 1);
			}
			NonActive();
		};
	}
	
	public void Active(Action<int> click)
	{
		m_Click.m_Action = () =>
		{
			if(click != null)
			{
				click(m_Index - 1);
			}
			NonActive();
		};
		m_Sprite.depth = 0;
		m_Sprite.spriteName = TabSwitch(m_Index, TAB_OFF);
	}
	
	public void NonActive()
	{
		m_Click.m_Action = () => {};
		m_Sprite.depth = 5;
		m_Sprite.spriteName = TabSwitch(m_Index, TAB_ON);
	}
	
	private string TabSwitch(int id, string sSwitch)
	{
		// For id 3 and the on state, this gives tx_garden_tab_03_on.
		return "tx_garden_tab_" + id.ToString("00") + "_"+ sSwitch;
	}
}
