/*
 * Fills one smelting node from an orb's elementType. The three sprite names use elementType+1 as a
 * suffix, and the label indexes element with elementType: elementType 2 gives tx_refinery_btn3 and
 * element[2]. Values must lie in 0 to 4.
 */
using UnityEngine;
using LitJson.CalreTo;

public class HeroTrialSmeltingNode : MonoBehaviour
{
    [SerializeField] private UISprite m_ButtonSprite;
    [SerializeField] private UISprite m_NameSprite;
    [SerializeField] private UISprite m_IconSprite;
    [SerializeField] private UILabel m_Label;
    string[] element = { "[b30000]神炎の霊玉", "[0059b3]神水の霊玉", "[009900]神風の霊玉", "[785717]神光の霊玉", "[973aba]神闇の霊玉" };

	public void SetNodeData( HeroOrbContainer _orb )
    {
        int i = _orb.elementType+1;
        m_ButtonSprite.spriteName = "tx_refinery_btn" + i;
        m_NameSprite.spriteName = "tx_refinery_title" + i;
        m_IconSprite.spriteName = "tx_refinery_icon" + i;
        m_Label.text = element[_orb.elementType] + "[-][270800]が一定確率でGETできる！[-]";
    }
}
