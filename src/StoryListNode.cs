/*
 * A story list row: Set shows a title and binds the click action, and SetActive enables or
 * disables the button through its ButtonCollider.
 */
using UnityEngine;

public class StoryListNode : MonoBehaviour
{
    [SerializeField]
    UILabel m_StoryTitle;

    [SerializeField]
    OnClickCallAction m_Click;

    /// <summary>ボタンコライダー.</summary>
    [SerializeField]
    ButtonCollider		m_ButtonCollider;

    /// <summary>
    /// 有効/無効設定
    /// </summary>
    public void SetActive(bool enabled)
    {
        m_ButtonCollider.Set(enabled);
    }

    /// <summary>
    /// A null click clears any action left from earlier use.
    /// </summary>
    public void Set(string title, System.Action click = null)
    {
        m_StoryTitle.text = title;
        m_Click.m_Action = click;
    }

}
