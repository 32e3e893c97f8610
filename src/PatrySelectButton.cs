/*
 * Every frame, shows one page sprite while the centered child is m_Target and the other sprite
 * otherwise.
 */
using UnityEngine;

public class PatrySelectButton : MonoBehaviour {
	[SerializeField]
	private UICenterOnChild m_CenterOnChild;

	[SerializeField]
	private GameObject m_Target;

	[SerializeField]
	private UISprite m_Sprite;
	
	void Update () {
	    if (m_CenterOnChild.centeredObject == m_Target) {
			m_Sprite.spriteName = "tx_c_page1";
		}
		else {
			m_Sprite.spriteName = "tx_c_page2";
		}
	}
}
