/*
 * Loads a prefab from Resources by path, parents it under this object as a scaled sprite unit and
 * starts its move animation. Update reloads whenever m_Url differs from the last loaded path, and
 * every frame copies the linked panel's alpha onto the child sprite so the model fades with the
 * panel. m_UrlPrev is set only after a successful load, so a path that fails to load is tried
 * again on each Update.
 */
using UnityEngine;

public class OsusumeModelLoad : MonoBehaviour
{
    [SerializeField]
    private UIPanel m_AlphaLinkagePanel;

    public string m_Url;
    private string m_UrlPrev;

    private GameObject testUnit = null;
    private PlayerUnit m_PlayerUnit;
    private UnitBaseAnim m_UnitBaseAnim = null;
    
    void Start()
    {
        if(m_Url != string.Empty)
        {
            SetModel(m_Url);

        }
    }
    // 1回走らせて、違っていればmodelを変更しに行く、
    void Update()
    {
        if(m_Url != m_UrlPrev)
        {
            SetModel(m_Url);
        }

        // GetComponentInChildren also searches this object itself, so a SpriteRenderer here would
        // take the alpha instead of the model's.
        SpriteRenderer sprite = this.GetComponentInChildren<SpriteRenderer>();
        if (sprite != null)
        {
            Color color = sprite.color;
            sprite.color = new Color(color.r, color.g, color.b, m_AlphaLinkagePanel.alpha);
        }
    }

    public void SetModel(string path)
    {
        // The loop ends only because each destroy removes child 0 from this transform; otherwise
        // childCount would never drop.
        while (this.transform.childCount > 0)
        {
            NGUITools.Destroy(this.transform.GetChild(0).gameObject);
        }

        GameObject origin = (GameObject)Resources.Load(path);
        if (origin != null)
        {
            testUnit = Instantiate(origin, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
            m_UnitBaseAnim = testUnit.GetComponent<UnitBaseAnim>();

            testUnit.transform.parent = this.gameObject.transform;
            testUnit.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
            // Scale 120 on x and y enlarges the sprite to UI pixel size, and local z of -1 puts it
            // in front of the panel plane.
            testUnit.transform.localScale = new Vector3(120.0f, 120.0f, 1.0f);
            testUnit.SetActive(true);

            testUnit.GetComponent<SpriteRenderer>().sortingOrder = 1;
            
            m_UnitBaseAnim.PlayAnim(eANIMATION_STATE.eSTATE_MOVE, new Vector2(0.0f, 0.0f));
            m_UrlPrev = path;
        }
    }

}
