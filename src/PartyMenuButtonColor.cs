/*
 * Every frame, colours the button yellow while the linked menu's object is active and white
 * otherwise.
 */
using UnityEngine;

// Party Manager用.
// パーティメニューが起動中か停止中かで色が変わる予定.
public class PartyMenuButtonColor : MonoBehaviour
{
	[SerializeField]
	private UISprite m_Button;
	[SerializeField]
	private MenuBase m_Linkage;
	
	void Update()
	{
		if (m_Linkage.gameObject.activeSelf == true)
		{
			m_Button.color = Color.yellow;
		}
		else
		{
			m_Button.color = Color.white;
		}
		
	}
}
