/*
 * Builds a 2x2 white sprite when first needed and caches it in a WeakReference, so a new one is
 * built whenever the old sprite was collected or destroyed.
 */
using UnityEngine;

public class WhiteSolidSprite
{
    static System.WeakReference m_Instance = new System.WeakReference(null);
    public static Sprite getInstance()
    {
        Sprite s = (m_Instance.Target as Sprite);
        // Unity's null check also treats a destroyed sprite as null.
        if (s == null)
        {
            Texture2D whiteTex = new Texture2D(2, 2);
            whiteTex.SetPixel(0, 0, Color.white);
            whiteTex.SetPixel(1, 0, Color.white);
            whiteTex.SetPixel(0, 1, Color.white);
            whiteTex.SetPixel(1, 1, Color.white);
            whiteTex.Apply();
            // Vector2.zero puts the pivot at the bottom-left corner.
            s = Sprite.Create(whiteTex, new Rect(0f, 0f, 2f, 2f), Vector2.zero);
            m_Instance.Target = s;
        }
        return (s);
    }
}
