/*
 * Draws one straight road segment between two map points by stretching, rotating and centering a
 * sprite, and tinting it by side. GetInstance creates the node from a prefab, and Set then places
 * it.
 */
using UnityEngine;

public class GuildBattleRoadNode : MonoBehaviour {

    const string PrefabPath = "Prefabs/MyPage/Guild/GuildBattleRoadNode";

    public enum Type
    {
        Non,
        Ally,
        Enemy,
    }

    const string WhiteRoad = "tx_c_g_map_bar_wm_wh";
    const string BlueRoad = "tx_c_g_map_bar_wm_bl";
    const string RedRoad = "tx_c_g_map_bar_wm_rd";

    [SerializeField] UISprite m_RoadImage;

    /// <summary>
    /// Without a parent the instance keeps the prefab's transform; with one, it is reset to the
    /// parent's origin at unit scale.
    /// </summary>
    public static GuildBattleRoadNode GetInstance(Transform parent = null)
    {
        var res = Resources.Load<GuildBattleRoadNode>(PrefabPath);
        var obj = GameObject.Instantiate(res);
        if(parent != null)
        {
            obj.transform.parent = parent;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
        }
        return obj;
    }

    /// <summary>
    /// Only x and y are used, so any depth difference between the points is ignored.
    /// </summary>
    public void Set(Type type,Vector3 p1,Vector3 p2)
    {
        Vector2 b1 = new Vector2(p1.x, p1.y);
        Vector2 b2 = new Vector2(p2.x, p2.y);
        this.Set(type, b1, b2);
    }

    public void Set(Type type , Vector2 p1 , Vector2 p2)
    {
        Vector2 p3 = p2 - p1;
        // The sprite's width becomes the segment length, truncated to an int, and its angle comes
        // from atan2. For example, p1 (0,0) and p2 (30,40) give width 50, a rotation of about
        // 53.13 degrees and a center at (15,20).
        m_RoadImage.width = (int)p3.magnitude;

        float aaa = Mathf.Atan2(p3.y , p3.x);

        this.transform.localRotation = Quaternion.Euler(0, 0, aaa * Mathf.Rad2Deg);
        Vector2 p4 = (p2 + p1) / 2;
        this.transform.localPosition = p4;

        // Non is white, Ally is blue, and every other value, which here is Enemy, is red.
        if (type == Type.Non)
            m_RoadImage.spriteName = WhiteRoad;
        else if (type == Type.Ally)
            m_RoadImage.spriteName = BlueRoad;
        else
            m_RoadImage.spriteName = RedRoad;
    }
}
