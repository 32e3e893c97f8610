/*
 * Fills a small badge entry by lazily creating a face icon for the badge's card, then showing the
 * badge name looked up by user badge id, its power, its rarity name and a rarity-specific icon.
 * The click action is replaced by the caller's callback as given, without touching the frame;
 * SetChoise sets the frame separately.
 */
using UnityEngine;
using LitJson.CalreTo;

public class BadgeNodeSmall : MonoBehaviour {
    public const int CHOISE = 1;
    public const int NONE = 0;
    FaceIcon m_FaceIcon;

    [SerializeField]
    Transform m_ScalePivot;

    [SerializeField]
    UILabel m_BadgeName;
    [SerializeField]
    UILabel m_Magic;
    [SerializeField]
    UILabel m_Quarity;
    [SerializeField]
    UISprite m_BadgeIcon;
    [SerializeField]
    UISprite m_Frame;
    [SerializeField]
    OnClickCallAction m_Click;

    public void Set(UserBadgeContainer badge , System.Action click = null)
    {
        // The face icon is created once, placed under the scale pivot and shrunk to 95%; the
        // second localScale assignment overrides the first.
        if(m_FaceIcon == null)
        {
            m_FaceIcon = GameObject.Instantiate(Resources.Load<FaceIcon>("LorbeNix/MyPage/FaceIcon"));
            m_FaceIcon.transform.parent = m_ScalePivot;
            m_FaceIcon.transform.localScale = Vector3.one;
            m_FaceIcon.transform.localPosition = new Vector3(148, -8, 0);
            m_FaceIcon.transform.localScale = new Vector3(0.95f, 0.95f, 1);
        }

        UserDetailCardContainer card = dataContainer.getUserCardContainer(badge.user_card_id);
        if (card == null)
        {
            m_FaceIcon.Set(-1, 0, 0, 0, -1, false, 0);
        }
        else
        {
            m_FaceIcon.Set(card);
        }

        UserBadgeContainer userBadge = dataContainer.getUserBadge(badge.user_badge_id);
        m_BadgeName.text = userBadge.badge_name;
        m_Magic.text = badge.power.ToString();
        m_Quarity.text = MyPageData.GetBadgeRarityName(badge.rarity);
        Debug.Log("badge id :" + badge.badge_id + "\nrarity :" + badge.rarity);
		// レアリティごとに異なるテクスチャがあるため「_ArtifactRarity(badge.rarity)」を足す
        m_BadgeIcon.spriteName = GameConst.ArtifactCollectionDictionary[(int)badge.badge_id].IconTextureNames[_ArtifactRarity(badge.rarity)];
        m_BadgeIcon.MakePixelPerfect();
        
        // Unlike the ability node, a click here does not switch the frame to chosen.
        m_Click.m_Action = click;
    }

    public void SetChoise(int _choise)
    {
        if (_choise == CHOISE)
        {
            m_Frame.spriteName = "tx_c_frame4";
        }
        else
        {
            m_Frame.spriteName = "tx_c_frame3";
        }

    }

    /// <summary>
    /// Rarities 0 to 2 share texture index 0, and higher rarities shift down by two, so rarity 5
    /// uses index 3.
    /// </summary>
    private int _ArtifactRarity(int rarity)
    {
		return (rarity > 2) ? (rarity - 2) : 0;
    }
}
