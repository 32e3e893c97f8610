/*
 * Fills a small ability list entry from an ability record and tracks whether it is chosen. Awake
 * gathers the node's sprites and labels into name-keyed dictionaries, which Set and SetChoise
 * index, so Awake must run before either. Set picks a summary-only layout or a full layout with a
 * face icon and level badge. Both layouts reset the frame to unchosen and wire the click to mark
 * the entry chosen.
 */
using UnityEngine;
using System.Collections.Generic;

public class AbillityNodeSmall : MonoBehaviour {
    public const int CHOISE = 1;
    public const int NONE = 0;

    const int SUMMARY_LIMIT = 30;
    const int SUMMARY_ONLY_LIMIT = 44;
    FaceIcon m_FaceIcon;

    [SerializeField]
    Transform m_ScalePivot;
    [SerializeField]
    OnClickCallAction m_Click;
    [SerializeField]
    ButtonCollider m_button;

    // Sprites
    Dictionary<string,UISprite> m_Sprites;
    // Labels
    Dictionary<string, UILabel> m_Labels;

    void Awake()
    {
        // Sprites
        m_Sprites = MyPageUtility.ListupComponent<UISprite>(this.gameObject, false);
        // Labels
        m_Labels = MyPageUtility.ListupComponent<UILabel>(this.gameObject, false);
    }

    public void Set(int nChangeView, LitJson.CalreTo.AbilityContainer ability, System.Action click = null)
    {
        // Every refill starts unchosen; only a later click through m_Click marks it chosen again.
        this.SetChoise(NONE);
        // Any nonzero view value takes the summary-only layout and returns early; zero falls
        // through to the full layout.
        if (nChangeView != NONE)
        {
            // m_FaceIcon is only created by the full view below, so it may not exist yet here.
            if (m_FaceIcon != null) m_FaceIcon.gameObject.SetActive(false);
            m_Sprites["SummaryFrame"].gameObject.SetActive(false);
            m_Sprites["Icon"].gameObject.SetActive(false);
            m_Sprites["SummaryOnlyFrame"].gameObject.SetActive(true);


            m_Labels["SummaryOnlyLabel"].text = ability.summary;
            m_Labels["NameLabel"].text = ability.name;

            // Over-long text keeps SUMMARY_ONLY_LIMIT - 1 characters plus an ellipsis, so a
            // 50-character summary becomes 43 characters and "…", exactly 44.
            if (m_Labels["SummaryOnlyLabel"].text.Length > SUMMARY_ONLY_LIMIT)
            {
                var buffer = m_Labels["SummaryOnlyLabel"].text.Substring(0, SUMMARY_ONLY_LIMIT - 1);
                buffer += "…";
                m_Labels["SummaryOnlyLabel"].text = buffer;
            }

            // The caller's callback runs after the frame turns chosen, and may be null.
            m_Click.m_Action = () => { this.SetChoise(CHOISE); if (click != null) click(); };
            return;
            
        }

        // The face icon is built on the first full-layout call and reused by later calls.
        if(m_FaceIcon == null)
        {
            m_FaceIcon = GameObject.Instantiate(Resources.Load<FaceIcon>("LorbeNix/MyPage/FaceIcon"));
            m_FaceIcon.transform.parent = m_ScalePivot;
            m_FaceIcon.transform.localScale = Vector3.one;
            m_FaceIcon.transform.localPosition = new Vector3(187,0,0);
        }

        LitJson.CalreTo.UserDetailCardContainer card = dataContainer.getUserCardContainer(ability.user_card_id);
        // An unknown card id still shows the icon, filled with placeholder values.
        if(card == null)
        {
            m_FaceIcon.Set(-1, 0, 0, 0, -1, false, 0);
        }
        else
        {
            m_FaceIcon.Set(card);
        }


        m_Sprites["SummaryOnlyFrame"].gameObject.SetActive(false);
        m_FaceIcon.gameObject.SetActive(true);
        m_Sprites["SummaryFrame"].gameObject.SetActive(true);
        m_Sprites["Icon"].gameObject.SetActive(true);
        // Type 0 shows a level icon and digit, so level 2 yields "tx_m_ability_lv_3"; a type other
        // than 0 or 1 leaves the icon sprite as it was.
        if(ability.ability_type == 0)
        {
            m_Sprites["Icon"].spriteName = MyPageData.GetAbilityLvName(ability.ability_level);
            for (int i = 0; i < m_Sprites["NumValue"].transform.parent.childCount; i++)
            {
                m_Sprites["NumValue"].transform.parent.GetChild(i).gameObject.SetActive(true);
            }
            m_Sprites["NumValue"].spriteName = "tx_m_ability_lv_" + (ability.ability_level + 1);
        }
        else if (ability.ability_type == 1)
        {
            m_Sprites["Icon"].spriteName = MyPageData.GetAbilityLvName(-1);

            for (int i = 0; i < m_Sprites["NumValue"].transform.parent.childCount; i++)
            {
                m_Sprites["NumValue"].transform.parent.GetChild(i).gameObject.SetActive(false);
                
            }
        }

        m_Labels["NameLabel"].text = ability.name;
        m_Labels["SummaryLabel"].text = ability.summary;

        // Same truncation as the summary-only layout but to 30, so a 40-character summary shows 29
        // characters and "…".
        if(m_Labels["SummaryLabel"].text.Length > SUMMARY_LIMIT)
        {
            var buffer = m_Labels["SummaryLabel"].text.Substring(0, SUMMARY_LIMIT-1);
            buffer += "…";
            m_Labels["SummaryLabel"].text = buffer;
        }

        m_Click.m_Action = () => { this.SetChoise(CHOISE); if (click != null) click(); };
    }

    public void SetChoise(int nChoise)
    {
        // Values other than CHOISE and NONE leave the frame sprite unchanged.
        if(nChoise == CHOISE)
        {
            m_Sprites["Frame"].spriteName = "tx_c_frame4";
        }

        if (nChoise == NONE)
        {
            m_Sprites["Frame"].spriteName = "tx_c_frame3";
        }
    }
}
