/*
 * Draws a filled radar chart as a mesh. Each entry of m_Parameter becomes one spoke whose length
 * grows with its value, and neighbouring spoke tips form triangles with the origin. An element
 * index picks one of five fixed colours, which is written to m_Material. Nothing is drawn until
 * DrawPolygon is called from code or from the inspector context menu.
 */
using UnityEngine;

[RequireComponent(typeof (MeshFilter))]
[RequireComponent(typeof (MeshRenderer))]
public class RadarChart : MonoBehaviour
{
    [SerializeField] private Material m_Material;
    [SerializeField] private Camera m_Camera;
    [SerializeField] private Material m_Mat;
    [SerializeField] private RenderTexture m_RenderTexture;
    [SerializeField] private int m_ElementType;
    [SerializeField] private Color m_Color = Color.white;
    [SerializeField] private int m_Size = 5;
    [SerializeField] private int[] m_Parameter = new int[5];
    [SerializeField] private int m_Max = 100;
    [SerializeField] private int m_Harf = 200;

    // Use this for initialization
    private void Start()
    {
    }

    [ContextMenu("DrawPolygon")]
    private void DrawPolygon()
    {
        DrawPolygon(m_ElementType, m_Parameter);
    }

    public void DrawPolygon(int _element, int[] _param)
    {
        Color32[] colors = new Color32[] {new Color32(255, 61, 61, 255), new Color32(61, 175, 255, 255), new Color32(61, 255, 88, 255), new Color32(255, 221, 61, 255), new Color32(193, 61, 255, 255)};
        m_Parameter = _param;
        // An out-of-range index returns without drawing, but m_Parameter has already been replaced
        // by then.
        if (colors.Length <= _element)
            return;
        DrawPolygon(colors[_element]);
    }

    public void DrawPolygon(Color _color)
    {
        m_Color = _color;
        var mesh = new Mesh();
        int vLength = m_Parameter.Length;
        var baseVertices = new Vector3[vLength + 1];
        // Angle between spokes: five values give 72 degrees each, and the first spoke points along
        // +x.
        float rad = Mathf.PI * 2 / vLength;
        for (int i = 0; i < vLength; i++)
        {
            float ratio = 1;
            // Values up to m_Harf fill the inner half of the radius, and values above it fill the
            // outer half up to m_Max. For example, with m_Harf 50 and m_Max 100, a value of 25
            // gives 0.25 and a value of 75 gives (100-50-25)/50*0.5+0.5 = 0.75.
            if (m_Parameter[i] > m_Harf)
            {
                ratio = (float)(m_Max - m_Harf - (m_Max - m_Parameter[i])) / (m_Max - m_Harf) * 0.5f + 0.5f;
            }
            else
            {
                ratio = (float)m_Parameter[i] / m_Harf * 0.5f;
            }

            float x = Mathf.Cos(rad * i) * m_Size * ratio;
            float y = Mathf.Sin(rad * i) * m_Size * ratio;
            baseVertices[i] = new Vector3(x, y);
        }

        // The first tip is repeated so the last triangle can close back onto it.
        baseVertices[vLength] = baseVertices[0];

        var vertices = new Vector3[vLength * 3];
        for (int i = 0; i < vLength * 3; i++)
        {
            if (i % 3 == 0)
                vertices[i] = new Vector3(0, 0);
            else
            {
                // Triangle t = i/3 uses tips t and t+1 for its second and third corners; for
                // example, i=4 gives baseIndex 2, which is tip 1.
                int baseIndex = (i % 3) + (i / 3);
                vertices[i] = baseVertices[baseIndex - 1];
            }
        }

        mesh.vertices = vertices;
        var triangles = new int[vLength * 3];
        for (int i = 0; i < vLength * 3; i++)
        {
            // No vertices are shared, so the indices simply run in order.
            triangles[i] = i;
        }

        mesh.triangles = triangles;
        var meshFilter = GetComponent<MeshFilter>();
        // A new mesh is built on every call and replaces the sharedMesh.
        meshFilter.sharedMesh = mesh;
        m_Material.color = m_Color;
    }
}
