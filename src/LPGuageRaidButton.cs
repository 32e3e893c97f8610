/*
 * Shows the player's LP as numbers and a gauge, plus a raid button whose look follows the current
 * raid boss situation. Initialize starts loading the raid UI atlas from an asset bundle, and
 * Update polls that load each frame until the atlas is set. After that, every frame refreshes the
 * LP display and the raid state. The LP part redraws only when hp changes, and the button part
 * only when the derived RaidState changes, both by comparing with the m_Prev fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LPGuageRaidButton : MonoBehaviour
{
    [SerializeField]
    private UnityEngine.Transform m_Pivot;
    [SerializeField]
    private OnClickCallAction m_Click;
    [SerializeField]
    private Animator m_MyBossAnim;
    [SerializeField]
    private List<UISprite> m_RaidAtlasSprites = new List<UISprite>();
    [SerializeField]
    private List<UISprite> m_Sprites = new List<UISprite>();
    [SerializeField]
    private List<AtlasNumber> m_AtlasNumbers = new List<AtlasNumber>();
    /// <summary>
    /// Full gauge width in pixels; LPUpdate uses the same value as the literal 0xa7 (167).
    /// </summary>
    private const int GaugeWidth = 0xa7;
    /// <summary>
    /// Last RaidState handled by ButtonObjectUpdate; only a different state triggers the show/hide
    /// and animation changes.
    /// </summary>
    private RaidState m_PrevState;
    private UIAtlas m_RaidAtlas;
    /// <summary>
    /// Last hp drawn; it is -1 after Initialize, so the first LPUpdate redraws unless hp is itself
    /// -1.
    /// </summary>
    private int m_PrevHp;
    private int obj_load_no = Global.LoadInitialValue;
    /// <summary>
    /// Pending bundle request; a non-null request together with a null atlas means a load is in
    /// progress.
    /// </summary>
    private AssetBundleObjects m_RaidAtlasObjects;

    /// <summary>
    /// Can be called again: LoadRaidAtlas skips loading when the atlas or a request already exists.
    /// If the atlas is already set, the display is refreshed at once instead of waiting for Update.
    /// </summary>
    public void Initialize()
    {
        this.LoadRaidAtlas();
        this.m_PrevHp = -1;
        this.m_Pivot.gameObject.SetActive(false);
        this.m_PrevState = RaidState.NON;
        if (this.IsInitialize())
        {
            this.LPUpdate();
            this.ViewUpdate();
        }
    }

    public bool IsInitialize()
    {
        return (this.m_RaidAtlas != null);
    }

    /// <summary>
    /// Only requests the bundle and keeps its handle; AssetBundleLoadUpdate picks up the result
    /// later.
    /// </summary>
    private void LoadRaidAtlas()
    {
        if ((this.m_RaidAtlas == null) && (this.m_RaidAtlasObjects == null))
        {
            string assetName = "Event/Raid/Raid_UI";
            this.obj_load_no = Global.assetBundleManager.Load(assetName, null, false, false);
            this.m_RaidAtlasObjects = Global.assetBundleManager.Get(this.obj_load_no);
        }
    }

    /// <summary>
    /// Reads dataContainer.UserBase and does nothing while it is null.
    /// </summary>
    private void LPUpdate()
    {
        if (dataContainer.UserBase != null)
        {
            // Skips all work when hp is unchanged, so a change to max_hp alone does not redraw.
            if (this.m_PrevHp != (int) dataContainer.UserBase.hp)
            {
                this.m_AtlasNumbers[0].m_Value = (int) dataContainer.UserBase.hp;
                this.m_AtlasNumbers[1].m_Value = (int) dataContainer.UserBase.max_hp;
                this.m_PrevHp = (int) dataContainer.UserBase.hp;
                // Places the numbers right to left from m_AtlasNumbers[1]'s position. m_Sprites[1]
                // goes one max-hp number width to its left, and the current hp number goes a
                // further m_Sprites[1] width left.
                Vector3 localPosition = this.m_AtlasNumbers[1].transform.localPosition;
                localPosition.x -= this.m_AtlasNumbers[1].Width;
                this.m_Sprites[1].gameObject.transform.localPosition = localPosition;
                localPosition.x -= this.m_Sprites[1].width;
                this.m_AtlasNumbers[0].gameObject.transform.localPosition = localPosition;
                int maxHp = (int) dataContainer.UserBase.max_hp;
                // Clamping to 1 keeps the division below from dividing by zero.
                if (maxHp < 1)
                {
                    maxHp = 1;
                }
                // Example: hp 150 of max 100 gives 150, which colours the hp digits yellow and
                // shows the red gauge at full width.
                float hpPercent = (this.m_PrevHp * 100f) / maxHp;
                if (hpPercent > 100f)
                {
                    // Each child of the hp number needs a UISprite, since GetComponent's result is
                    // used without a null check.
                    foreach (UnityEngine.Transform transform in this.m_AtlasNumbers[0].transform)
                    {
                        transform.GetComponent<UISprite>().color = Color.yellow;
                    }
                }
                else
                {
                    foreach (UnityEngine.Transform transform2 in this.m_AtlasNumbers[0].transform)
                    {
                        transform2.GetComponent<UISprite>().color = Color.white;
                    }
                }
                // hpPercent is truncated before scaling: hp 50 of 100 gives 167 * 50 / 100 = 83.
                int width = (0xa7 * ((int) hpPercent)) / 100;
                // A gauge narrower than the sprite's minWidth is hidden rather than drawn; its
                // width is still assigned below.
                if (width < this.m_Sprites[0].minWidth)
                {
                    this.m_Sprites[0].gameObject.SetActive(false);
                }
                else
                {
                    if (hpPercent > 100f)
                    {
                        this.m_Sprites[0].spriteName = "tx_c_gage_frame_gage_rd";
                        // Overflow is drawn at exactly the full width instead of the larger
                        // computed value.
                        width = 0xa7;
                    }
                    else
                    {
                        this.m_Sprites[0].spriteName = "tx_c_gage_frame_gage_gr";
                    }
                    this.m_Sprites[0].gameObject.SetActive(true);
                }
                this.m_Sprites[0].width = width;
            }
        }
    }

    /// <summary>
    /// Until the atlas is set, each frame only checks the bundle load; afterwards it refreshes LP
    /// and the raid button.
    /// </summary>
    private void Update()
    {
        if (!this.IsInitialize())
        {
            this.AssetBundleLoadUpdate();
        }
        else
        {
            this.LPUpdate();
            this.ViewUpdate();
        }
    }

    private void AssetBundleLoadUpdate()
    {
        if (this.m_RaidAtlas == null)
        {
            if (this.m_RaidAtlasObjects != null)
            {
                // On error the wait icon stops and the error popup gets a reload action. That
                // action drops the failed request and starts a new one, because LoadRaidAtlas does
                // nothing while the old request is still held.
                if (this.m_RaidAtlasObjects.isError)
                {
                    WaitIcon.Stop();
                    System.Action reload = delegate {
                        this.m_RaidAtlasObjects = null;
                        this.LoadRaidAtlas();
                    };
                    PopupError.Open(this.m_RaidAtlasObjects, reload);
                }
                else if (this.m_RaidAtlasObjects.isDone)
                {
                    // The first asset in the bundle must be a GameObject carrying the UIAtlas; its
                    // reference is taken before the bundle is unloaded.
                    GameObject atlasObject = (GameObject) this.m_RaidAtlasObjects.Object[0].asset;
                    Global.assetBundleManager.Unload(this.obj_load_no);
                    this.m_RaidAtlas = atlasObject.GetComponent<UIAtlas>();
                    // Every listed sprite is pointed at the loaded atlas before the pivot is
                    // shown.
                    for (int i = 0; i < this.m_RaidAtlasSprites.Count; i++)
                    {
                        this.m_RaidAtlasSprites[i].atlas = this.m_RaidAtlas;
                    }
                    this.m_Pivot.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Priority is own boss, then new help requests, then other help requests. With no raid info,
    /// or no positive count, the whole object is deactivated, so Unity stops calling its Update,
    /// and NON is passed on.
    /// </summary>
    private void ViewUpdate()
    {
        RaidState current = RaidState.NON;
        if (dataContainer.CommonRaidInfo != null)
        {
            if (dataContainer.CommonRaidInfo.num_boss_self > 0)
            {
                current = RaidState.MY_BOSS;
            }
            else if (dataContainer.CommonRaidInfo.num_boss_help_first > 0)
            {
                current = RaidState.OTHER_BOSS_NEW;
            }
            else if (dataContainer.CommonRaidInfo.num_boss_help > 0)
            {
                current = RaidState.OTHER_BOSS;
            }
            else
            {
                base.gameObject.SetActive(false);
            }
        }
        else
        {
            base.gameObject.SetActive(false);
        }
        this.ButtonObjectUpdate(current);
    }

    /// <summary>
    /// Acts only when the state differs from the last one. Each animation restarts from time 0, and
    /// only if the animator is not already in that state on layer 0. In the three boss states
    /// CommonRaidInfo is non-null, because ViewUpdate picks them only when it exists.
    /// </summary>
    private void ButtonObjectUpdate(RaidState current)
    {
        if (current != this.m_PrevState)
        {
            this.m_PrevState = current;
            if (this.m_PrevState == RaidState.MY_BOSS)
            {
                this.m_Pivot.gameObject.SetActive(true);
                if (!this.m_MyBossAnim.GetCurrentAnimatorStateInfo(0).IsName("ON"))
                {
                    this.m_MyBossAnim.Play("ON", -1, 0f);
                }
                if (dataContainer.CommonRaidInfo.num_boss_help_first > 0)
                {
                    this.m_Sprites[2].gameObject.SetActive(true);
                    // The badge count is written only on a state change, so a new
                    // num_boss_help_first under the same state is not shown.
                    this.m_AtlasNumbers[2].m_Value = dataContainer.CommonRaidInfo.num_boss_help_first;
                }
                else
                {
                    this.m_Sprites[2].gameObject.SetActive(false);
                }
            }
            else if (this.m_PrevState == RaidState.OTHER_BOSS)
            {
                this.m_Pivot.gameObject.SetActive(true);
                if (!this.m_MyBossAnim.GetCurrentAnimatorStateInfo(0).IsName("OFF"))
                {
                    this.m_MyBossAnim.Play("OFF", -1, 0f);
                }
                if (dataContainer.CommonRaidInfo.num_boss_help_first > 0)
                {
                    this.m_Sprites[2].gameObject.SetActive(true);
                    this.m_AtlasNumbers[2].m_Value = dataContainer.CommonRaidInfo.num_boss_help_first;
                }
                else
                {
                    this.m_Sprites[2].gameObject.SetActive(false);
                }
            }
            else if (this.m_PrevState == RaidState.OTHER_BOSS_NEW)
            {
                this.m_Pivot.gameObject.SetActive(true);
                if (!this.m_MyBossAnim.GetCurrentAnimatorStateInfo(0).IsName("OFF"))
                {
                    this.m_MyBossAnim.Play("OFF", -1, 0f);
                }
                if (dataContainer.CommonRaidInfo.num_boss_help_first > 0)
                {
                    this.m_Sprites[2].gameObject.SetActive(true);
                    this.m_AtlasNumbers[2].m_Value = dataContainer.CommonRaidInfo.num_boss_help_first;
                }
                else
                {
                    this.m_Sprites[2].gameObject.SetActive(false);
                }
            }
            else
            {
                // NON returns the animator to Neutral and hides both the badge and the whole
                // pivot.
                if (!this.m_MyBossAnim.GetCurrentAnimatorStateInfo(0).IsName("Neutral"))
                {
                    this.m_MyBossAnim.Play("Neutral", -1, 0f);
                }
                this.m_Sprites[2].gameObject.SetActive(false);
                this.m_Pivot.gameObject.SetActive(false);
            }
        }
    }

    public void SetClick(System.Action click)
    {
        // Replaces any action set earlier on m_Click.
        this.m_Click.m_Action = click;
    }

    private enum RaidState
    {
        NON,
        MY_BOSS,
        OTHER_BOSS_NEW,
        OTHER_BOSS
    }
}
