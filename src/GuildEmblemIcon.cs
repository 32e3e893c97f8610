/*
 * Shows one guild emblem as a clickable tile. Set stores the emblem record and click action,
 * destroys any earlier award image, then loads the image at once or leaves it for a later Load.
 * The image comes from MyPage.GuildAward, and its AwardBase reports load completion and owns the
 * new badge. While active, each frame re-checks the select and set frames against dataContainer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using LitJson.CalreTo;

public class GuildEmblemIcon : MonoBehaviour
{
    public const string PrefabPath = "Prefabs/MyPage/Emblem/GuildEmblemIcon";
    [SerializeField] private OnClickCallAction m_Click;
    [SerializeField] private Transform m_Frame;
    [SerializeField] private Transform m_Emblem;
    [SerializeField] private UIButtonScale m_Scale;

    public int m_EmblemNo;
    private Dictionary<string, UISprite> m_Sprites;
    private ClanEmblemContainer m_GuildEmblem;
    private MyPage.AwardBase m_AwardBase;
    private GameObject m_AwardImage;

    public GuildEmblemIcon() : base()
    {
    }

    void Awake()
    {
        m_Sprites = MyPageUtility.ListupComponent<UISprite>(this.gameObject, false);
    }

    public void SelectEmblemEnabled()
    {
        // The dictionary indexer throws if the "SelectFlame" or "SetFrame" sprite is missing from
        // m_Sprites.
        m_Sprites["SelectFlame"].enabled = (dataContainer.IsSelectEmblemIcon == m_EmblemNo);
        if (dataContainer.UserBase != null)
        {
            m_Sprites["SetFrame"].enabled = (dataContainer.GuildSetEmblem == m_EmblemNo);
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
            // Reports false until an image exists and its asset has arrived, so released icons
            // never count as loaded.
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
        m_AwardBase.SetNewIcon(active, m_AwardImage.transform, MyPage.GuildAward.NewIconPos, 6);
    }

    public void Set(ClanEmblemContainer guild_emblem, Action click, bool auto_load = true)
    {
        m_EmblemNo = guild_emblem.clan_emblem_id;
        m_Click.m_Action = click;
        m_GuildEmblem = guild_emblem;
        SelectEmblemEnabled();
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
        var guild_emblem = new ClanEmblemContainer();
        guild_emblem.clan_emblem_id = emblem_no;
        // Copying next_exp into exp makes LoadAward draw the emblem untinted.
        guild_emblem.exp = guild_emblem.next_exp;
        guild_emblem.is_new = (icon_new ? 1 : 0);
        Set(guild_emblem, click, auto_load);
    }

    private void LoadAward()
    {
        Color color;
        if (m_GuildEmblem.exp == m_GuildEmblem.next_exp)
        {
            color = Color.white;
        }
        else
        {
            // Unfinished emblems, where exp differs from next_exp, are tinted near-black instead
            // of white.
            color = new Color32(25, 25, 25, 255);
        }
        // Depth 16 puts the image widgets at 16 and any initial new badge at 33.
        m_AwardImage = MyPage.GuildAward.Load(m_EmblemNo, m_Emblem.transform, 16, (m_GuildEmblem.is_new == 1), null, color);
        m_AwardImage.name = "Emblem" + m_EmblemNo.ToString();
        m_AwardBase = m_AwardImage.GetComponent<MyPage.AwardBase>();
    }

    public void Load()
    {
        // A no-op when an image already exists, so repeated calls never create a second one.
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
