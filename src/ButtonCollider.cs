/*
 * Switches a button between enabled and disabled looks. Start applies the inspector's IsEnabled
 * once. Set tints the assigned sprites and textures white or gray, and turns the box collider on
 * or off so input follows the same state.
 */
using UnityEngine;
using System.Collections.Generic;

public class ButtonCollider : MonoBehaviour
{
    public bool IsEnabled = true;
    
    [SerializeField] private UISprite m_Sprite=null;
    [SerializeField] private BoxCollider m_Box=null;
    [SerializeField] private List<UISprite> m_Sprites = new List<UISprite>();
    [SerializeField] private List<UITexture> m_Texture = new List<UITexture>();

    void Start()
    {
        Set(IsEnabled);
    }

    public void Set(bool _enabled)
    {
        IsEnabled = _enabled;

        if (m_Sprite != null)
        {
            m_Sprite.color = (_enabled == true) ? Color.white : Color.gray;
        }

        // Only m_Sprite and m_Box are null-checked, so every list entry must be assigned.
        for (int i = 0; i < m_Sprites.Count; ++i)
        {
            m_Sprites[i].color = (_enabled == true) ? Color.white : Color.gray;
        }

        for (int i = 0; i < m_Texture.Count; ++i)
        {
            m_Texture[i].color = (_enabled == true) ? Color.white : Color.gray;
        }

        if (m_Box != null)
        {
            m_Box.enabled = _enabled;
        }
    }
}
