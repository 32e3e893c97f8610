/*
 * Shows one owned item. The first two labels get its name and text, and the icon is set from the
 * item. The use button appears with use_click only when use_flag is 1; any other flag hides it and
 * clears its action.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson.CalreTo;

public class ItemListNode : MonoBehaviour
{
    [SerializeField] private ItemIconBase_v2 MyItem = null;
	[SerializeField] private List<UILabel> m_Labels = new List<UILabel> ();
	[SerializeField] private OnClickCallAction m_UseButton = null;

	public void Set ( UserItemContainer item_data, System.Action use_click = null )
	{
		m_Labels [ 0 ].text = item_data.item_name;
		m_Labels [ 1 ].text = item_data.item_text;
        MyItem.Set(item_data);
        switch ( item_data.use_flag )
		{
			//使用フラグが某数値と等しくなった場合に出来る
			//そもそも使用出来ないのもある

		case 1:
			m_UseButton.gameObject.SetActive ( true );
			m_UseButton.m_Action = use_click;
			break;

		default:
			m_UseButton.gameObject.SetActive ( false );
			m_UseButton.m_Action = null;
			break;
		}
	}
}
