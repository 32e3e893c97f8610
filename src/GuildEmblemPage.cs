/*
 * Lays out a page of up to twelve guild emblem tiles and loads their images a few at a time. Set
 * reuses pooled tiles, binds each to the record at m_TopIndex plus its slot, and hides slots past
 * the array's end. Update then runs SetUserEmblemIcon each frame, keeping no more than three tiles
 * in its loading list, until the list empties and m_AllLoadEnd is set. Release clears tiles and
 * data so IsEmpty is true again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GuildEmblemPage : MonoBehaviour
{
    public const string PrefabPath = "Prefabs/MyPage/Emblem/GuildEmblemPage";
    private const int PAGE_ICON_NUM = 12;
    private List<GuildEmblemIcon> m_ViewIcons;
    private List<GuildEmblemIcon> m_LoadingIcons;
    private LitJson.CalreTo.ClanEmblemContainer[] m_UserData;
    private int m_TopIndex;
    private bool m_AllLoadEnd;
    private Action<LitJson.CalreTo.ClanEmblemContainer> m_ParentAct;

    public GuildEmblemPage() : base()
    {
    }

    private void NodeCreate()
    {
        if (PAGE_ICON_NUM - m_ViewIcons.Count > 0)
        {
            // Tiles are created once and reused; later calls only add missing ones. Six per row,
            // 141 apart across and 136 down: slot 7 lands at x = -350 + 1*141 = -209, y = 138 -
            // 136 = 2.
            var icon = Resources.Load<GuildEmblemIcon>("Prefabs/MyPage/Emblem/GuildEmblemIcon");
            for (int i = m_ViewIcons.Count; i < PAGE_ICON_NUM; i++)
            {
                var ins = Instantiate(icon, Vector3.zero, Quaternion.identity);
                ins.name = "EmblemIcon" + i;
                ins.transform.parent = this.transform;
                ins.transform.localScale = Vector3.one;
                var x = -350 + (i % 6 * 141);
                var y = 138 - ((i / 6) * 136);
                ins.transform.localPosition = new Vector3(x, y, 0);
                ins.gameObject.SetActive(false);
                m_ViewIcons.Add(ins);
            }
        }
        // Every tile's old award image is dropped so each page starts without stale images.
        foreach (var icon in m_ViewIcons)
        {
            icon.ReleaseAward();
        }
    }

    public void Set(LitJson.CalreTo.ClanEmblemContainer[] user_data, int index, Action<LitJson.CalreTo.ClanEmblemContainer> parent_act)
    {
        NodeCreate();
        m_UserData = user_data;
        m_TopIndex = index;
        m_ParentAct = parent_act;
        m_AllLoadEnd = false;
        var user_data_count = m_UserData.Length;
        for (int i = 0; i < m_ViewIcons.Count; i++)
        {
            var icon = m_ViewIcons[i];
            if (m_TopIndex + i >= user_data_count)
            {
                icon.gameObject.SetActive(false);
                continue;
            }
            icon.gameObject.SetActive(true);
            // These locals are declared inside the loop so each click handler captures its own
            // tile and record.
            var guild_emblem_data = m_UserData[m_TopIndex + i];
            Action act = () =>
            {
                // m_ParentAct is read at click time, so after Release a click only clears the new
                // badge.
                if (m_ParentAct != null)
                {
                    m_ParentAct(guild_emblem_data);
                }
                icon.SetNewIcon(false);
            };
            // auto_load is false; images are loaded later by the throttled Update path.
            icon.Set(guild_emblem_data, act, false);
        }
    }

    public void Release()
    {
        foreach (var icon in m_ViewIcons)
        {
            icon.ReleaseAward();
            icon.gameObject.SetActive(false);
        }
        m_UserData = null;
        m_TopIndex = 0;
        m_ParentAct = null;
        m_AllLoadEnd = false;
        m_LoadingIcons.Clear();
    }

    public bool IsLoading()
    {
        return (!IsEmpty() && !m_AllLoadEnd);
    }

    public bool IsEmpty()
    {
        return (m_UserData == null);
    }

    private void Awake()
    {
        m_ViewIcons = new List<GuildEmblemIcon>();
        m_LoadingIcons = new List<GuildEmblemIcon>();
        m_UserData = null;
        m_TopIndex = 0;
        m_ParentAct = null;
    }

    private void SetUserEmblemIcon()
    {
        for (int i = 0; i < m_LoadingIcons.Count; i++)
        {
            if (m_LoadingIcons[i].LoadEnd())
            {
                m_LoadingIcons.Remove(m_LoadingIcons[i]);
            }
        }
        // Precondition: m_UserData is non-null, which Update guarantees by checking IsEmpty first.
        var user_data_count = m_UserData.Length;
        for (int i = 0; i < m_ViewIcons.Count; i++)
        {
            // Caps the loading list at three entries; remaining tiles are picked up on later
            // frames.
            if (m_LoadingIcons.Count >= 3)
            {
                return;
            }
            var icon = m_ViewIcons[i];
            // Finished tiles and slots past the data end are skipped, so hidden slots never load.
            if (icon.LoadEnd())
            {
                continue;
            }
            else if (m_TopIndex + i >= user_data_count)
            {
                continue;
            }
            icon.Load();
            m_LoadingIcons.Add(icon);
        }
        if (m_LoadingIcons.Count == 0)
        {
            m_AllLoadEnd = true;
        }
    }

    private void Update()
    {
        if (m_LoadingIcons == null)
        {
            return;
        }
        if (IsEmpty())
        {
            return;
        }
        if (m_AllLoadEnd)
        {
            return;
        }
        SetUserEmblemIcon();
    }
}
