/*
 * Renders a camera into a 256 by 256 render texture, made once on the first post-render or from
 * the context menu, and shows it on a UI texture.
 */
using UnityEngine;

public class RadarChartCameraScript : MonoBehaviour
{
    [SerializeField]
    Camera m_Camera;
    [SerializeField]
    UITexture m_Texture;
    RenderTexture m_Rt;

    [ContextMenu("Create")]
    void Create()
    {
        // This guard makes every later call from OnPostRender do nothing after the first.
        if (m_Rt != null) {
            return;
        }

        int width = 256;
        int height = 256;

        m_Rt = new RenderTexture(width, height, 24);
        m_Rt.antiAliasing = 2;
        RenderTexture.active = m_Rt;
        m_Camera.targetTexture = m_Rt;
        m_Texture.mainTexture = m_Camera.targetTexture;

    }

    void OnPostRender()
    {
        Create();
    }

}
