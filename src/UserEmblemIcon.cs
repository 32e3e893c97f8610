/*
 * Shows one user emblem as a clickable tile. Set records the emblem and its click action, discards
 * any previous award image, and loads the new one at once unless auto_load is false, in which case
 * Load does it later. MyPage.UserAward supplies the image; its AwardBase signals completion and
 * manages the new badge. Each frame while active, the select and set frames are recomputed from
 * dataContainer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using LitJson.CalreTo;

public class UserEmblemIcon : MonoBehaviour
{
    public const string PrefabPath = "Prefabs/MyPage/Emblem/UserEmblemIcon";
    [SerializeField] private OnClickCallAction m_Click;
    [SerializeField] private Transform m_Frame;
    [SerializeField] private Transform m_Emblem;
    [SerializeField] private UIButtonScale m_Scale;
    public int m_EmblemNo;
    private Dictionary<string, UISprite> m_Sprites;
    private UserEmblemContainer m_UserEmblem;
    private MyPage.AwardBase m_AwardBase;
    private GameObject m_AwardImage;

    public UserEmblemIcon() : base()
    {
    }

    void Awake()
    {
        m_Sprites = MyPageUtility.ListupComponent<UISprite>(this.gameObject, false);
        m_AwardImage = null;
    }

    public void SelectEmblemEnabled()
    {
        // Both sprite names must exist in m_Sprites, or the dictionary lookup throws.
        m_Sprites["SelectFlame"].enabled = (dataContainer.IsSelectEmblemIcon == m_EmblemNo);
        // Without dataContainer.UserBase the set frame is left as it was.
        if (dataContainer.UserBase != null)
        {
            m_Sprites["SetFrame"].enabled = (dataContainer.UserSetEmblem == m_EmblemNo);
        }
    }

    public void ReleaseAward()
    {
        if (m_AwardImage != null)
        {
            Destroy(m_AwardImage);
            m_AwardImage = null;
        }
        m_AwardBase = null;
    }

    public bool LoadEnd()
    {
        if (m_AwardBase == null)
        {
            return false;
        }
        return m_AwardBase.LoadEnd;
    }

    public void SetNewIcon(bool active)
    {
        if (m_AwardBase == null)
        {
            return;
        }
        // Depth 6 places the badge widgets at 7 under the image.
        m_AwardBase.SetNewIcon(active, m_AwardImage.transform, MyPage.UserAward.NewIconPos, 6);
    }

    public void Set(UserEmblemContainer user_emblem, Action click, bool auto_load = true)
    {
        m_EmblemNo = user_emblem.user_emblem_id;
        m_Click.m_Action = click;
        m_UserEmblem = user_emblem;
        SelectEmblemEnabled();
        // Clearing the old image reference lets a later Load build the image for the new emblem.
        if (m_AwardImage != null)
        {
            Destroy(m_AwardImage);
            m_AwardImage = null;
        }
        if (auto_load)
        {
            LoadAward();
        }
    }

    public void Set(int emblem_no, bool complete, bool icon_new, Action click, bool auto_load = true)
    {
        var user_emblem = new UserEmblemContainer();
        user_emblem.user_emblem_id = emblem_no;
        // With exp equal to next_exp, LoadAward treats the emblem as complete and uses white.
        user_emblem.exp = user_emblem.next_exp;
        user_emblem.is_new = (icon_new ? 1 : 0);
        Set(user_emblem, click, auto_load);
    }

    private void LoadAward()
    {
        Color color;
        if (m_UserEmblem.exp == m_UserEmblem.next_exp)
        {
            color = Color.white;
        }
        else
        {
            // Incomplete emblems get a near-black tint.
            color = new Color32(25, 25, 25, 255);
        }
        // Depth 5 places image widgets at 5 and an initial new badge at 22.
        m_AwardImage = MyPage.UserAward.Load(m_EmblemNo, m_Emblem.transform, 5, (m_UserEmblem.is_new == 1), null, color);
        m_AwardImage.name = "Emblem" + m_EmblemNo.ToString();
        m_AwardBase = m_AwardImage.GetComponent<MyPage.AwardBase>();
    }

    public void Load()
    {
        // Returns early when an image exists, so it never creates a duplicate.
        if (m_AwardImage != null)
        {
            return;
        }
        LoadAward();
    }

    private void Update()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        SelectEmblemEnabled();
    }
}
