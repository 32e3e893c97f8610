/*
 * Drives the badge power-up effect: an Animator plus sprite lists for the badge before and after
 * the upgrade. A window calls Set to fill in the icons and polls isEnd to learn when the current
 * animation state has finished.
 */
using System.Collections.Generic;
using UnityEngine;

public class BadgeAnimManager : MonoBehaviour
{
    [SerializeField] private Animator m_Anim;
    [SerializeField] private List<UISprite> m_Before;
    [SerializeField] private List<UISprite> m_After;

    /// <summary>
    /// True once layer 0's current state has played through at least once, meaning normalizedTime
    /// has reached 1 or more.
    /// </summary>
    public bool isEnd
    {
        get
        {
            if (m_Anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Needs at least one entry in m_Before and three in m_After. Each sprite is resized to its
    /// native size first and then scaled to 1.25.
    /// </summary>
    public void Set(string before_badge, string after_badge)
    {
        gameObject.SetActive(true);
        m_Before[0].spriteName = before_badge;
        m_Before[0].MakePixelPerfect();
        m_Before[0].transform.localScale = Vector3.one * 1.25f;

        m_After[0].spriteName = after_badge;
        m_After[1].spriteName = after_badge;
        m_After[2].spriteName = after_badge; 
        m_After[0].MakePixelPerfect();
        m_After[1].MakePixelPerfect();
        m_After[2].MakePixelPerfect();
        m_After[0].transform.localScale = Vector3.one * 1.25f;
        m_After[1].transform.localScale = Vector3.one * 1.25f;
        m_After[2].transform.localScale = Vector3.one * 1.25f;
    }
}
