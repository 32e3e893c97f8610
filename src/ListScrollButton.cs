/*
 * Button that steps a grid item list backward or forward by one, depending on its mode, with
 * optional wrap-around. Initialize enables it or grays it out from an item count, and a click
 * forwards to the list.
 */
using UnityEngine;

/// <summary>
/// リストの進む/戻るボタン
/// </summary>
public class ListScrollButton : MonoBehaviour
{
    public enum Mode
    {
        Prev,
        Next,
    }

    [SerializeField]
    private UIGrid m_Grid;

    [SerializeField]
	private GridItemList m_GridItemList;

    [SerializeField]
    private BoxCollider m_BoxCollider;

    [SerializeField]
    private UISprite m_Sprite;
    [SerializeField]
    private SpriteRenderer m_SpriteRenderer;

	public Mode m_Mode;
	public bool Loop;

    public void Initialize(int num)
    {
        // With one item or none there is nowhere to move, so the collider is disabled to stop
        // clicks and any attached sprite is grayed; either sprite reference may be empty.
        if (num <= 1)
        {
            m_BoxCollider.enabled = false;
            if (m_Sprite != null)
            {
                m_Sprite.color = Color.gray;
            }
            if (m_SpriteRenderer != null)
            {
                m_SpriteRenderer.color = Color.gray;
            }
        }
        else
        {
            m_BoxCollider.enabled = true;
            if (m_Sprite != null)
            {
                m_Sprite.color = Color.white;
            }
            if (m_SpriteRenderer != null)
            {
                m_SpriteRenderer.color = Color.white;
            }
        }
    }

    private void OnClick()
    {
        // Without a list to drive, the click does nothing and no sound plays.
        if (m_GridItemList == null)
        {
            return;
        }

CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
        if (m_Mode == Mode.Prev)
        {
            m_GridItemList.Prev(Loop);
        }
        else
        {
            m_GridItemList.Next(Loop);
        }
    }
}
