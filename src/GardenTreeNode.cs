/*
 * Renders one garden tree. Set fills the labels and icon from a tree record and wires its buttons.
 * NodeUpdate, called each frame by the menu, pulses the tap hint's alpha while the tree can still
 * level up.
 */
using UnityEngine;
using System;
using LitJson.CalreTo;
using LitJson;

public class GardenTreeNode : MonoBehaviour
{
	[SerializeField]
	private float m_FlashTime = 3;

	[SerializeField]
	private float m_DispTime = 3;

	[SerializeField]
	private UILabel m_Level;
	
	[SerializeField]
	private UILabel m_TreeName;
	
	[SerializeField]
	private UILabel m_Summary;
	
	[SerializeField]
	private UISprite m_Icon;

	[SerializeField]
	private UISprite m_TapAnim;

	[SerializeField]
	private OnClickCallAction m_ClickMana;
	
	[SerializeField]
	private UIButtonScale m_ScaleMana;

	[SerializeField]
	private OnClickCallAction m_ClickShop;

	public void Set(GardenTreeContainer container, int tree_index, string manaName, UIAtlas atlas, Action<int> action = null)
	{
		_Set(container, tree_index, manaName, atlas, action);
	}
	
	private void _Set(GardenTreeContainer container, int tree_index, string manaName, UIAtlas atlas, Action<int> action)
	{
		m_Icon.atlas = atlas;
		// The mana id is padded to two digits, so mana_id 3 gives a name starting with
		// tx_garden_wood03_.
		m_Icon.spriteName = "tx_garden_wood" + container.mana_id.ToString("00") + "_" + container.tree_texture_name;
		
		// At level 0, only the name and a shop button opening TowerTradeMenu are shown, and mana
		// taps do nothing.
		if(container.tree_level == 0)
		{
			m_Summary.gameObject.SetActive(false);
			m_Level.gameObject.SetActive(false);

			m_ClickShop.gameObject.SetActive(true);
			
			m_TapAnim.gameObject.SetActive(false);
			m_ClickMana.m_Action = () => {};
			m_ScaleMana.enabled = false;
			
			m_ClickShop.m_Action = () =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				MyPageTransControl.Instance.Trans("TowerTradeMenu");
			};

			m_TreeName.text = container.tree_name;
		}
		else
		{
			m_Summary.gameObject.SetActive(true);
			m_Level.gameObject.SetActive(true);

			m_ClickShop.gameObject.SetActive(false);

			if(container.tree_max_level > container.tree_level)
			{
				m_TapAnim.gameObject.SetActive(true);
				m_ScaleMana.enabled = true;
				m_StartTime = Time.time;
			}
			else
			{
				m_TapAnim.gameObject.SetActive(false);
			}
			// Below max level, a tap opens the mana amount popup with this node's index and the
			// menu's end callback; at max level, a message popup with an OK button is shown
			// instead.
			m_ClickMana.m_Action = () =>
			{
				CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
				if(container.tree_max_level > container.tree_level)
				{
					new PopupManaAmount.Builder()
					.SetTree(container)
					.SetTreeIndex(tree_index)
					.SetManaName(manaName)
					.SetEnd(action)
					.Open();
				}
				else
				{
					new PopupMessage.Builder().setText("レベルが最大のため、\nこれ以上の供給はできません。").addButton(PopupButton.typeOk, (PopupMessage x) =>
					                                                     {
							x.close();
						})
					.open();
				}
			};


			m_Level.text = "【Lv."+container.tree_level+"】";
			m_TreeName.text = container.tree_name;
			m_Summary.text = container.tree_effect_desc;
		}
	}
	
	public void NodeUpdate()
	{
		if(m_TapAnim.gameObject.activeInHierarchy)
		{
			m_Delta = Time.time- m_StartTime;

			// With both times at 3, the pulse runs a 9-second cycle: delta rises from 0 to 3,
			// holds at 3 until 6, then mirrors down as 9 minus elapsed, and restarts at 9.
			if(m_Delta >= m_FlashTime)
			{
				if(m_Delta >= m_FlashTime + m_DispTime)
				{
					if(m_Delta >= m_FlashTime + m_FlashTime + m_DispTime)
					{
						m_StartTime = Time.time;
						m_Delta = 0;
					}
					else
					{
						m_Delta = m_FlashTime + m_FlashTime + m_DispTime - m_Delta;
					}
				}
				else
				{
					m_Delta = m_FlashTime;
				}
			}

			// Alpha is sin(90 degrees × delta / flash time), ranging from 0 to 1; at 7.5 seconds,
			// delta is 1.5 and alpha is about 0.71.
			m_TapAnim.alpha = Mathf.Sin(Mathf.Deg2Rad * (90.0f * (m_Delta / m_FlashTime)));
		}
	}
	
	private float m_StartTime;
	private float m_Delta;
}
