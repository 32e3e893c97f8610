/*
 * Starts its GameObject hidden at Awake, and lets callers show exactly one sprite from a
 * serialized list by index.
 */
using UnityEngine;

public class ChatWindow : MonoBehaviour
{
    [SerializeField]
    private System.Collections.Generic.List<UISprite> m_Sprite = new System.Collections.Generic.List<UISprite>();

    [SerializeField]
    private System.Collections.Generic.List<GameObject> m_Lists = new System.Collections.Generic.List<GameObject>();

    /// <summary>
    /// Enables only the sprite at index; any index outside 0..Count-1, such as -1, disables every
    /// sprite.
    /// </summary>
    public void SetButton(int index)
    {
        for (int i = 0; i < m_Sprite.Count; i++)
        {
            if (i == index)
            {
                m_Sprite[i].enabled = true;
            }
            else
            {
                m_Sprite[i].enabled = false;
            }
        }
    }

    void Awake()
    {
        // The object stays inactive until other code activates it.
        this.gameObject.SetActive(false);
    }
}
