/*
 * Drives a tower event screen. It loads the leader unit's sprite model, a layout XML, the tower
 * state from the server and several asset bundles, then lays out one tappable cell per grid,
 * places the unit on its current cell and shows the floor and power-up numbers. Begin starts the
 * CheckLoad coroutine, which waits on the IsLoad, IsXMLLoad and IsBundleLoad flags and the atlas
 * loaders before building anything, so every build step can rely on m_TowerTopRes being set.
 * Tapping the current battle cell fetches and shows the enemy; tapping a reachable box previews or
 * claims its reward, and a claim plays a reward animation and then walks the unit on with iTween.
 * Claiming past the last cell plays a floor-clear animation, refetches the tower state and
 * rebuilds the cells in place, swapping the background bundle once the floor count passes ten.
 */
using CalreTo.LordeNo;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Menu singleton whose prefab path is given in GetInstance. UI elements are found by GameObject
/// name in the lookup tables filled in Awake and in LoadBundle.
/// </summary>
public class TowerTopMenu : MenuBaseSingleton<TowerTopMenu>
{
    /// <summary>
    /// Lookup tables keyed by GameObject name. Awake fills the first three from this menu's
    /// hierarchy, and LoadBundle adds or replaces entries from loaded background prefabs.
    /// SetButtonAction and SetLabel rely on those names being present.
    /// </summary>
    private Dictionary<string, UILabel> m_Labels = null;
    private Dictionary<string, OnClickCallAction> m_Buttons = null;
    private Dictionary<string, UISprite> m_Sprites = null;
    private Dictionary<string, ButtonCollider> m_Colliders = null;
    /// <summary>
    /// Set while a web view opened by SetWebView is showing and cleared by that view's close
    /// callback; Prev uses it to close the view before leaving the menu.
    /// </summary>
    GameObject MyWebViewObject = null;

    /// <summary>
    /// Handle and load number of the leader unit's model bundle. CheckLoad polls isDone, and
    /// SetModelObject instantiates the first asset and unloads the bundle by this number.
    /// </summary>
    AssetBundleObjects m_UnitModel = null;
    GameObject m_Model = null;
    [SerializeField]
    Transform m_UnitModelPivot = null;
    int m_CardNo;
    int m_UnitLoadNo;
    /// <summary>
    /// Placement offsets in the cell layer's local units: the unit stands 40 above a cell's point
    /// and 15 lower on box cells, and floor-number digits are spaced 45 apart.
    /// </summary>
    readonly Vector3 OFFSET_UNIT = new Vector3(0, 40, 0);
    readonly int OFFSET_UNIT_ON_BOX_Y = -15;
    readonly int OFFSET_FLOOR_NUM = 45;

    /// <summary>
    /// Cell prefab, loaded once from Resources, and the cell instances in grid order, so m_Items[i]
    /// belongs to GridList[i] and is child i of m_ItemPivot.
    /// </summary>
    GameObject m_ItemBase = null;
    GameObject[] m_Items = null;
    [SerializeField]
    Transform m_ItemPivot = null;
    [SerializeField]
    GameObject m_InfoWindow = null;
    [SerializeField]
    UISprite m_InfoSprite = null;
    [SerializeField]
    GameObject m_FloorNumBase = null;
    [SerializeField]
    GameObject m_EnemyStatusUp = null;
    [SerializeField]
    GameObject m_GachaPivot = null;

    [SerializeField]
    AssetBundleLoadAtlas[] MyAtlasLoader = null;
    /// <summary>
    /// Background objects instantiated from the TowerBG bundles. Begin destroys them, and
    /// IsStaleEntry treats components under them as replaceable.
    /// </summary>
    List<GameObject> m_AssetObjects = null;
    [SerializeField]
    MoneyJuelLPBar m_StatusBar = null;
    [SerializeField]
    GameObject m_TouchBlock = null;
    [SerializeField]
    GameObject m_ItemIconBase = null;
    UnityEngine.Object[] m_RewardAnimObject = new UnityEngine.Object[3]; // ItemGet_Item, ItemGet_Animation_Gold, ItemGet_Animation_Red
    GameObject[] m_RewardAnimation = new GameObject[2]; // ItemGet_Animation , ItemGet_Item

    /// <summary>
    /// Bundle assets are fetched once and reused on later visits, because the loaders skip any
    /// bundle whose field is already set.
    /// </summary>
    GameObject m_TowerClear = null;
    UnityEngine.Object m_TowerClearObject = null;
    UnityEngine.Object m_TowerBoxEffectObject = null;
    UnityEngine.Object m_GachaButtonObject = null;
    UnityEngine.Object m_CursorObject = null;

    /// <summary>
    /// Sparkle effect created for a type 3 box cell. When several such cells exist, only the last
    /// one built is kept here, and TapReward hides it when the last grid is claimed.
    /// </summary>
    GameObject m_BoxEffect = null;
    #region [アニメーション情報]
    /// <summary>
    /// The four right-facing states come first (values 0 to 3) and the left-facing ones after (4 to
    /// 7). Each Walk value is its Wait value plus 2, and SetAnimation and SetUnitMove depend on
    /// that layout.
    /// </summary>
    private enum eAnim
    {
        WaitR,
        WaitRU,
        WalkR,
        WalkRU,
        WaitL,
        WaitLU,
        WalkL,
        WalkLU,
    }

    /// <summary>
    /// Set by a tap on the Block button and consumed by CheckRewardAnimation, which lets the reward
    /// display finish.
    /// </summary>
    bool IsTapWait = false;
    GameObject m_Cursor = null;
    /// <summary>
    /// Facing for each grid index, built by SetItemData; m_AnimPara is the state currently shown.
    /// </summary>
    List<eAnim> m_AnimList = new List<eAnim>();
    eAnim m_AnimPara = eAnim.WaitR;
    public bool IsAnimation { get; private set; }
    #endregion

    #region [マップ]
    CalreTo.LordeNo.GetTowerTopResponse m_TowerTopRes = null;
    CalreTo.LordeNo.GetTowerEnemyResponse m_EnemyRes = null;
    #endregion

    #region [XMLから取得したタワーデータ]
    /// <summary>
    /// Layout parsed from the XML: one TowerData per Floor element and one FloorData per Data
    /// element inside it. SetItemData reads positions only from the first floor.
    /// </summary>
    class TowerData
    {
        public class FloorData
        {
            public int id;
            public int item;
            public string image;
            public Vector3 pos;
        }
        public string image;
        public FloorData[] floor;
    }
    TowerData[] m_Tower = null;
    #endregion

    /// <summary>
    /// Readiness flags polled by CheckLoad: the XML is parsed, the tower state has arrived, and the
    /// current chain of bundle loads is done. The floor-clear refresh reuses IsLoad.
    /// </summary>
    bool IsXMLLoad = false;
    bool IsLoad = false;
    bool IsBundleLoad = false;

    #region [初期処理]
    #region [Public処理]
    public static TowerTopMenu GetInstance()
    {
        return GetInstance("Prefabs/MyPage/Tower/TowerTopMenu");
    }
    #endregion

    /// <summary>
    /// This only shows the wait icon, and IsInitializeEnd reports ready at once, so all loading
    /// happens in Begin.
    /// </summary>
    public override void Initialize()
    {
        WaitIcon.Go();
    }

    public override bool IsInitializeEnd() {
        return (true);
    }
    #endregion

    #region [表示開始・終了処理]
	/// <summary>
	/// Resets the menu for a new visit. Old background objects are destroyed, the load flags and
	/// enemy response are cleared, and the visible content (child 0) stays hidden until CheckLoad
	/// has built it. The object is active again before StartCoroutine because Unity can't start a
	/// coroutine on an inactive object.
	/// </summary>
	public override void Begin()
	{
        // Background objects from an earlier visit go first; LoadRewardAssetData loads a fresh one
        // into this emptied list.
        if (m_AssetObjects != null)
        {
            for (int i = 0; i < m_AssetObjects.Count; i++)
            {
                Destroy(m_AssetObjects[i]);
            }
            m_AssetObjects.Clear();
        }
        gameObject.SetActive(false);
		// The leader card decides which unit model LoadModel fetches.
		m_CardNo = dataContainer.UserBase.leader_card_id;
        m_StatusBar.SetReturn(
            //此処より下に戻る処理を記載
            () =>
            {
                MyPageTransControl.Instance.Back();
            }
            //此処より上に戻る処理を記載
        );
        MenuStatusBar.GetInstance().DisableBar();
        IsLoad = false;
        IsBundleLoad = false;
        IsTapWait = false;
        gameObject.SetActive(true);
		transform.GetChild(0).gameObject.SetActive(false);
        m_EnemyRes = null;
        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.EventQuest);
        StartCoroutine(CheckLoad());
	}
	
	// フェードアウト開始時処理
	public override void End() {
        base.End();
		gameObject.SetActive(false);
	}
    #endregion
    
    #region [戻る処理]
    /// <summary>
    /// Back handling. An open web view is closed first; with no popup open, the menu goes back.
    /// While any popup is open it returns false and leaves the back press to others.
    /// </summary>
    public override bool Prev()
    {
        if (MyWebViewObject != null)
        {
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            MyWebViewObject.GetComponent<WebViewPopup>().Close();
            return (true);
        }
        else if (!PopupCheck())
        {
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            MyPageTransControl.Instance.Back();

            return (true);
        }

        return (false);
    }

    private bool PopupCheck() {
        return (PopupBase.PopupBaseTotal() > 0);
    }
    #endregion

    #region [アセット確認処理]
    /// <summary>
    /// True once both atlas loaders, the tower UI and the duel UI, have finished and hold an atlas.
    /// CheckLoad waits for this before any sprite gets the fallback atlas.
    /// </summary>
    bool isAssetLoaded
    {
        get
        {
            return (MyAtlasLoader[0].isEnd
                && MyAtlasLoader[0].hasAtlas != null
                && MyAtlasLoader[1].isEnd
                && MyAtlasLoader[1].hasAtlas != null);
        }
    }
    #endregion

    #region[MonoBehaviour関数]
	/// <summary>
	/// Builds the name-keyed component tables from this menu's hierarchy and moves the touch
	/// blocker under the UI camera object, hidden. The blocker then lives outside this object, so
	/// OnDestroy has to destroy it explicitly.
	/// </summary>
	protected override void Awake()
	{
        base.Awake();
        m_Labels = MyPageUtility.ListupComponent<UILabel>(this.gameObject);
        m_Buttons = MyPageUtility.ListupComponent<OnClickCallAction>(this.gameObject);
        m_Sprites = MyPageUtility.ListupComponent<UISprite>(this.gameObject);
        m_Colliders = new Dictionary<string, ButtonCollider>();
        var uiCamera = GameObject.Find("UICamera_70");
        m_TouchBlock.transform.parent = uiCamera.transform;
        m_TouchBlock.transform.localScale = Vector3.one;
        m_TouchBlock.transform.localPosition = Vector3.zero;
        m_TouchBlock.SetActive(false);

		gameObject.SetActive(false);
	}

    void OnDestroy()
    {
        Destroy(m_TouchBlock);
    }
    #endregion

    #region [３Dタワー表示]
    /// <summary>
    /// Loading sequence. The model, XML and tower-state requests start together and are awaited as
    /// a group. The bundles need m_TowerTopRes, whose special card values and now_step choose what
    /// to load, so they start only afterwards. IsBundleLoad is reset between the two bundle chains
    /// because both signal completion through it.
    /// </summary>
    private IEnumerator CheckLoad()
    {
        WaitIcon.Go();
        LoadModel(m_CardNo);
        GetXmlData();
        GetTowerTop();

        while (!m_UnitModel.isDone || !IsLoad || !IsXMLLoad)
        {
            WaitIcon.Go();
            yield return null;
        }

        LoadAssetBundleData();
        while (!IsBundleLoad)
        {
            WaitIcon.Go();
            yield return null;
        }
        IsBundleLoad = false;
        LoadRewardAssetData();

        while (!isAssetLoaded || !IsBundleLoad)
        {
            yield return null;
        }
        // Cells must exist before SetUnitPosition, which reads m_AnimList and parents the cursor
        // under a cell. IsTowerWin makes the unit start one cell back and walk forward after a won
        // battle.
        SetItemData(false);
        SetModelObject();
        SetUnitPosition(dataContainer.IsTowerWin);
        SetAtlas();

        SetButtonAction();
        SetLabel();

        // The win flag is consumed here, so a later visit doesn't replay the walk.
        dataContainer.IsTowerWin = false;

        WaitIcon.Stop();

        transform.GetChild(0).gameObject.SetActive(true);

        SetAnimation();
    }

    /// <summary>
    /// Starts the bundle load for the unit image of card _no and keeps the handle that CheckLoad
    /// polls.
    /// </summary>
    void LoadModel(int _no)
    {
        // ユニット3Dロード
        m_UnitLoadNo = Global.assetBundleManager.Load(Global.GetUnitImageUrl(_no), null);
        m_UnitModel = Global.assetBundleManager.Get(m_UnitLoadNo);
    }

    /// <summary>
    /// Replaces the unit model with a fresh instance of the loaded bundle's first asset, parented
    /// to the unit pivot at unit scale and drawn at sorting order 12. Aura objects listed in
    /// UnitUrAura and every child whose name contains ex_effect are destroyed, so the unit shows
    /// without those effects.
    /// </summary>
    void SetModelObject()
    {
        if (m_Model != null) Destroy(m_Model);

        // モデル生成
        m_Model = Instantiate(m_UnitModel.Object[0].asset, Vector3.zero, Quaternion.identity) as GameObject;
        Global.assetBundleManager.Unload(m_UnitLoadNo);
        m_Model.transform.SetParent(m_UnitModelPivot, false);
        m_Model.transform.localScale = Vector3.one;
        m_Model.SetActive(true);
        m_Model.GetComponent<SpriteRenderer>().sortingOrder = 12;

        Animator anim = m_Model.GetComponent<Animator>();

        UnitUrAura urAura = m_Model.GetComponent<UnitUrAura>();
        if (urAura != null && urAura.aura_obj != null)
        {
            for (int i = 0; i < urAura.aura_obj.Length; i++)
            {
                Destroy(urAura.aura_obj[i]);
            }
            urAura.aura_obj = null;
        }

        for (int i = m_Model.transform.childCount - 1; i >= 0; i--)
        {
            if (m_Model.transform.GetChild(i).name.IndexOf("ex_effect") >= 0)
            {
                Destroy(m_Model.transform.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// Both facings play a right-facing clip, Wait_R or Walk_R. Left-facing states (value 4 and up)
    /// mirror the pivot with an x scale of -1 instead. For example, WalkL (6) plays Walk_R with
    /// scale (-1, 1, 1).
    /// </summary>
    void SetAnimation()
    {
        Animator anim = m_Model.GetComponent<Animator>();

        switch (m_AnimPara) {
            case eAnim.WaitR  : anim.Play("Wait_R" ); break;
            case eAnim.WaitL  : anim.Play("Wait_R" ); break;
            case eAnim.WaitRU : anim.Play("Wait_R" ); break;
            case eAnim.WaitLU : anim.Play("Wait_R" ); break;
            case eAnim.WalkR  : anim.Play("Walk_R" ); break;
            case eAnim.WalkL  : anim.Play("Walk_R" ); break;
            case eAnim.WalkRU : anim.Play("Walk_R"); break;
            case eAnim.WalkLU : anim.Play("Walk_R"); break;
        }

        if ((int)m_AnimPara >= 4)
        {
            m_UnitModelPivot.transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            m_UnitModelPivot.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    /// <summary>
    /// Builds or updates one cell per grid entry. With _renew false, all old cells are destroyed
    /// and recreated; with _renew true (after a floor clear), existing cells are reused and the
    /// array only grows. It also sets the sprites, markers, tap action and collider of each cell
    /// from now_grid, then rebuilds m_AnimList and the floor number. It needs m_TowerTopRes, the
    /// tower UI atlas and, once IsXMLLoad is set, m_Tower.
    /// </summary>
    void SetItemData(bool _renew = false)
    {
        if (IsXMLLoad)
        {
            // Grid coordinates are overwritten from the first XML floor, index for index, so that
            // floor needs at least as many Data entries as GridList has grids.
            for (int i = 0; i < m_TowerTopRes.GridList.Count; i++)
            {
                m_TowerTopRes.GridList[i].x = (int)m_Tower[0].floor[i].pos.x;
                m_TowerTopRes.GridList[i].y = (int)m_Tower[0].floor[i].pos.y;
            }
        }

        if (m_ItemBase == null)
        {
            m_ItemBase = Resources.Load<GameObject>("Prefabs/MyPage/Tower/TowerItem");
        }

        if (!_renew && m_ItemPivot != null)
        {
            for (int i = 0; i < m_ItemPivot.childCount; i++)
            {
                Destroy(m_ItemPivot.GetChild(i).gameObject);
            }
            // DetachChildren empties the pivot at once, while Destroy only takes effect at frame
            // end. The new cells therefore become children 0 onwards, and GetChild(i) in
            // SetUnitPosition finds cell i.
            m_ItemPivot.transform.DetachChildren();
        }

        int listSize = m_TowerTopRes.GridList.Count;
        
        if (!_renew)
        {
            m_Items = new GameObject[listSize];
        }
        else if (listSize > m_Items.Length)
        {
            Array.Resize(ref m_Items, listSize);
        }

        for (int i = 0; i < listSize; i++)
        {
            if (!_renew || m_Items[i] == null)
            {
                m_Items[i] = GameObject.Instantiate(m_ItemBase);
                m_Items[i].transform.parent = m_ItemPivot;
                m_Items[i].transform.localScale = Vector3.one;
            }

            m_Items[i].transform.localPosition = new Vector3(m_TowerTopRes.GridList[i].x, m_TowerTopRes.GridList[i].y, 0);

            // Sprite order follows the prefab hierarchy: sps[0] is the cell face and sps[1] the
            // box picture, which is shown only on box cells. Sprites without an atlas get the
            // tower UI atlas.
            UISprite[] sps = m_Items[i].GetComponentsInChildren<UISprite>(true);
            foreach (UISprite sp in sps)
            {
                if (sp.atlas == null)
                    sp.atlas = MyAtlasLoader[0].hasAtlas;
            }
            m_Items[i].transform.FindChild("Clear").gameObject.SetActive(false);
            m_Items[i].transform.FindChild("Boss").gameObject.SetActive(false);

            sps[1].gameObject.SetActive(false);
            // Cells before the current one (index below now_grid - 1) count as passed: boxes there
            // take the open picture, and battle or boss cells get the Clear marker. With now_grid
            // 3, cells 0 and 1 are passed and cell 2 is current.
            string tapword = "close";
            if ((m_TowerTopRes.Self[0].now_grid - 1) > i)
            {
                tapword = "open";
                if (m_TowerTopRes.GridList[i].grid_type == 0 || m_TowerTopRes.GridList[i].grid_type == 2)
                {
                    m_Items[i].transform.FindChild("Clear").gameObject.SetActive(true);
                }
            }

            // grid_type picks the cell art. Box types 1 and 3 also show the box picture, the boss
            // type shows its marker, and type 3 gets the sparkle effect at local offset (6, 56).
            switch (m_TowerTopRes.GridList[i].grid_type)
            {
                case 0: // バトル
                    sps[0].spriteName = "tx_e_tower_cell_battle";
                    sps[1].spriteName = "";
                    break;
                case 1: // 宝箱１
                    sps[0].spriteName = "tx_e_tower_cell_box1";
                    sps[1].spriteName = "tx_e_tower_box1_" + tapword;
                    sps[1].gameObject.SetActive(true);
                    break;
                case 2: // ボス
                    sps[0].spriteName = "tx_e_tower_cell_boss";
                    sps[1].spriteName = "";
                    m_Items[i].transform.FindChild("Boss").gameObject.SetActive(true);
                    break;
                case 3: // 宝箱２
                    sps[0].spriteName = "tx_e_tower_cell_box2";
                    sps[1].spriteName = "tx_e_tower_box2_" + tapword;
                    m_BoxEffect = Instantiate(m_TowerBoxEffectObject) as GameObject;
                    m_BoxEffect.transform.parent = m_Items[i].transform;
                    m_BoxEffect.transform.localScale = Vector3.one;
                    m_BoxEffect.transform.localPosition = new Vector3(6, 56, 0);
                    sps[1].gameObject.SetActive(true);
                    break;
            }
            // The closure captures a copy of the index. A C# for-loop variable is one variable
            // shared by all iterations, so capturing i would give every cell its final value.
            int tapidx = i;
            // Taps are ignored during IsAnimation. Battle and boss cells react only when they are
            // the current cell, and then fetch the enemy. Box cells react at or beyond the current
            // cell: they claim when current and preview their rewards when further ahead.
            m_Items[i].GetComponentInChildren<OnClickCallAction>().m_Action =
                () =>
                {
                    if (IsAnimation)
                    {
                        return;
                    }
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    switch (m_TowerTopRes.GridList[tapidx].grid_type)
                    {
                        case 0: // バトル
                        case 2: // ボス
                            if (tapidx == (m_TowerTopRes.Self[0].now_grid - 1))
                            {
                                GetTowerEnemy();
                            }
                            break;
                        case 1: // 宝箱１
                        case 3: // 宝箱２
                            if (tapidx >= (m_TowerTopRes.Self[0].now_grid - 1))
                            {
                                TapReward(tapidx, (tapidx == (m_TowerTopRes.Self[0].now_grid - 1)));
                            }
                            break;
                    }
                };
            // Colliders start off and are enabled for the current cell and for box cells ahead of
            // it, so passed cells and later battle cells can't be tapped. With now_grid 3, cell 2
            // is enabled, as is every later cell of type 1 or 3.
            m_Items[i].GetComponentInChildren<Collider>().enabled = false;
            if ((m_TowerTopRes.Self[0].now_grid - 1) <= i)
            {
                if (((m_TowerTopRes.Self[0].now_grid - 1) == i) || (m_TowerTopRes.GridList[i].grid_type == 1) || (m_TowerTopRes.GridList[i].grid_type == 3))
                {
                    m_Items[i].GetComponentInChildren<Collider>().enabled = true;
                }
            }
        }

        // m_AnimList gets one facing per cell. For each step from cell j to j+1, the facing is
        // right when the absolute angle of the step is below 90 degrees, otherwise left. The first
        // step is added twice, so index k holds the facing of the step arriving at cell k. With
        // three cells the list is [d(0→1), d(0→1), d(1→2)].
        m_AnimList.Clear();

        for (int j = 0; j < listSize - 1; j++)
        {
            Vector3 pos1 = m_Items[j + 1].transform.localPosition;
            Vector3 pos2 = m_Items[j].transform.localPosition;
            float distx = (pos1.x - pos2.x);
            float disty = (pos1.y - pos2.y);
            float theta = Mathf.Atan2(disty, distx);
            float dist = Mathf.Sqrt(distx * distx + disty * disty);
            float angle = theta * Mathf.Rad2Deg;
            eAnim animtype = eAnim.WaitR;
            if (Mathf.Abs(angle) < 90 || Mathf.Abs(angle) > 270)
            {
                animtype = eAnim.WaitR;
            }
            else
            {
                animtype = eAnim.WaitL;
            }
            m_AnimList.Add(animtype);
            if (j == 0)
            {
                m_AnimList.Add(animtype);
            }
        }

        // Digit and suffix sprites left from an earlier call are removed, keeping child 0, the
        // template.
        if (m_FloorNumBase.transform.parent.childCount > 1)
        {
            for (int i = 1; i < m_FloorNumBase.transform.parent.childCount; i++)
            {
                Destroy(m_FloorNumBase.transform.parent.GetChild(i).gameObject);
            }
        }
        // Writes now_step digit by digit from the lowest. The template takes the last digit at x
        // 0; each further digit goes at 0 after all existing ones move right by 45, and the suffix
        // goes at 45 times the digit count. For 23, '3' ends at 45, '2' at 0 and the suffix at 90.
        // A value of 0 still writes one digit.
        int num = m_TowerTopRes.Self[0].now_step;
        int j2 = 0;
        while (true)
        {
            int openum = (num % 10);
            string numspr = "tx_e_tower_num_" + openum;
            if (j2 == 0)
            {
                m_FloorNumBase.GetComponent<UISprite>().spriteName = numspr;
                m_FloorNumBase.transform.localPosition = Vector3.zero;
            }
            else
            {
                for (int i = 0; i < m_FloorNumBase.transform.parent.childCount; i++)
                {
                    Vector3 posi = m_FloorNumBase.transform.parent.GetChild(i).transform.localPosition;
                    posi = new Vector3(posi.x + OFFSET_FLOOR_NUM, 0, 0);
                    m_FloorNumBase.transform.parent.GetChild(i).transform.localPosition = posi;
                }
                var obj = Instantiate<GameObject>(m_FloorNumBase);
                obj.transform.parent = m_FloorNumBase.transform.parent;
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = Vector3.zero;
                obj.GetComponent<UISprite>().spriteName = numspr;
                // Extra digits are registered in m_Sprites as floor_1, floor_2 and so on, and the
                // suffix takes the key after the last digit.
                m_Sprites["floor_" + j2] = obj.GetComponent<UISprite>();
            }
            ++j2;
            int chkenum = (num / 10);
            num = chkenum;
            if (chkenum <= 0) break;
        }

        var objf = Instantiate<GameObject>(m_FloorNumBase);
        objf.transform.parent = m_FloorNumBase.transform.parent;
        objf.transform.localScale = Vector3.one;
        objf.transform.localPosition = new Vector3((OFFSET_FLOOR_NUM*j2), 0, 0);
        objf.GetComponent<UISprite>().spriteName = "tx_e_tower_num_f";
        m_Sprites["floor_" + j2] = objf.GetComponent<UISprite>();
    }

    /// <summary>
    /// Requests the tower state. On success it stores the response, copies the mana list, the self
    /// entry and the power-up level into dataContainer, and sets IsLoad. act refers to itself so
    /// that the network error handler can also rerun the whole request.
    /// </summary>
    void GetTowerTop()
    {
        Action act = null;
        act = new Action(()=>
        {
            WaitIcon.Go();
            dataContainer.Cm.setTask(dataContainer.Con.GetTowerTop(
                (GetTowerTopResponse Res) => {
                    if(Res.Rescode == 0){
                        m_TowerTopRes = Res;
                        dataContainer.GardenManaList = m_TowerTopRes.Self[0].garden_mana;
                        dataContainer.TowerSelf = Res.Self[0];
                        dataContainer.TowerPowerUp = Res.MapDetail[0].map_condetion;
                        IsLoad = true;
                    } else {
                        // A non-zero result code shows the error popup, whose retry runs this
                        // same action again.
                        WaitIcon.Stop();
                        PopupError.Open(null, act);
                    }
                }, PopupError.GetHandler(act)));
        });
        act();
    }

    /// <summary>
    /// Fetches the current cell's opponent and opens the status window with both atlases and
    /// per-slot health ratios; it also sets IsLoad.
    /// </summary>
    void GetTowerEnemy()
    {
        Action act = null;
        act = new Action(()=>
        {
            WaitIcon.Go();
            dataContainer.Cm.setTask(dataContainer.Con.GetTowerEnemy(
                (GetTowerEnemyResponse Res) => {
                    if(Res.Rescode == 0){
                        m_EnemyRes = Res;
                        dataContainer.TowerEnemy = Res.EnemyDetail[0];
                        // Health ratio for each of four deck slots: hp / max_hp, or 0 for a slot
                        // without card_param. A card at 300 of 1200 gives 0.25. The loop reads
                        // exactly four deck_list entries.
                        float[] hp = new float[4];
                        for(int i = 0; i < 4; i++){
                            if(m_EnemyRes.EnemyDetail[0].deck_list[i].card_param == null){
                                hp[i] = 0;
                            } else {
                                hp[i] = m_EnemyRes.EnemyDetail[0].deck_list[i].hp / (float)m_EnemyRes.EnemyDetail[0].deck_list[i].card_param.max_hp;
                            }
                        }
                        TowerOpponentStatusWindow.Open(
                            new BaseOpponentStatusWindow.BaseEnemyStatus(m_EnemyRes.EnemyDetail[0]),
                            MyAtlasLoader[0].hasAtlas,
                            MyAtlasLoader[1].hasAtlas,
                            hp);
                        IsLoad = true;
                        WaitIcon.Stop();
                    } else {
                        WaitIcon.Stop();
                        PopupError.Open(null, act);
                    }
                }, PopupError.GetHandler(act)));
        });
        act();
    }

    /// <summary>
    /// Places the unit over cell now_grid - 1 and parents the cursor to that cell. With _next, the
    /// unit is put on the previous cell instead and SetUnitMove tweens it to the current one; the
    /// cursor stays on the previous cell until UnitMoveComplete calls this again with false. _next
    /// needs now_grid of at least 2, since index now_grid - 2 is read.
    /// </summary>
    void SetUnitPosition(bool _next = false)
    {
        int currentgrid = m_TowerTopRes.Self[0].now_grid - 1;
        m_AnimPara = m_AnimList[currentgrid];
        bool _ongrid = true;
        if (_next)
        {
            currentgrid -= 1;
            SetUnitMove();
            _ongrid = false;
        }
        // Position is the grid point plus OFFSET_UNIT, 15 lower on box cells: a box at (100, 200)
        // puts the pivot at (100, 225).
        Vector3 unitpos = new Vector3(m_TowerTopRes.GridList[currentgrid].x, m_TowerTopRes.GridList[currentgrid].y, 0);
        if (m_TowerTopRes.GridList[currentgrid].grid_type == 1 || m_TowerTopRes.GridList[currentgrid].grid_type == 3)
        {
            unitpos.y += OFFSET_UNIT_ON_BOX_Y;
        }
        m_UnitModelPivot.localPosition = unitpos + OFFSET_UNIT;

        if (m_Cursor == null)
        {
            m_Cursor = Instantiate(m_CursorObject) as GameObject;
        }
        m_Cursor.transform.parent = m_ItemPivot.GetChild(currentgrid);
        m_Cursor.transform.localScale = Vector3.one;
        m_Cursor.transform.localPosition = Vector3.zero;
    }
    /// <summary>
    /// Walks the unit from wherever the pivot is to the current cell over 1.5 seconds with
    /// ease-out. Input stays blocked until iTween sends UnitMoveComplete to this object. It does
    /// nothing once now_grid is past the last cell, which is the floor-clear case.
    /// </summary>
    void SetUnitMove()
    {
        if (m_TowerTopRes.Self[0].now_grid > m_TowerTopRes.GridList.Count)
        {
            return;
        }
        m_TouchBlock.SetActive(true);
        int nowgrid = m_TowerTopRes.Self[0].now_grid - 1;
        float posx = (m_TowerTopRes.GridList[nowgrid].x + OFFSET_UNIT.x);
        float posy = (m_TowerTopRes.GridList[nowgrid].y + OFFSET_UNIT.y);
        if (m_TowerTopRes.GridList[nowgrid].grid_type == 1 || m_TowerTopRes.GridList[nowgrid].grid_type == 3)
        {
            posy += OFFSET_UNIT_ON_BOX_Y;
        }
        Hashtable hash = iTween.Hash("islocal", true, "x", posx, "y", posy, "time", 1.5, "easetype", iTween.EaseType.easeOutQuad, "oncomplete", "UnitMoveComplete", "oncompletetarget", this.gameObject);
        iTween.MoveTo(m_UnitModelPivot.gameObject, hash);
        // Adding 2 turns the stored Wait facing into the matching Walk, for example WaitL (4) into
        // WalkL (6).
        m_AnimPara = (eAnim)((int)m_AnimList[nowgrid] + 2);
        SetAnimation();
    }
    /// <summary>
    /// Snaps the unit onto the current cell, restores the waiting pose and releases input.
    /// </summary>
    void UnitMoveComplete()
    {
        SetUnitPosition(false);
        SetAnimation();
        m_TouchBlock.SetActive(false);
    }

    /// <summary>
    /// Claims (_ongrid true) or previews the box at idx. A claim requests the treasure, plays the
    /// reward animation, then runs act. act opens the box picture, moves tap permission to the next
    /// cell, stores the new user data and ticket count, and advances now_grid. Past the last cell
    /// it hides the sparkle and runs SetFloorClear after one second; otherwise the unit walks on.
    /// </summary>
    void TapReward(int idx, bool _ongrid = false)
    {
        if (_ongrid)
        {
            Action getact = null;
            getact = new Action(()=>
            {
                WaitIcon.Go();
                dataContainer.Cm.setTask(dataContainer.Con.GetTowerTreasure(
                    (GetTowerTreasureResponse Res) => {
                        if(Res.Rescode == 0){
                            Action act = null;
                            act = new Action(()=>
                            {
                                UISprite[] sprite = m_Items[idx].GetComponentsInChildren<UISprite>(true);
                                sprite[1].spriteName = sprite[1].spriteName.Replace("close","open");
                                m_Items[idx].GetComponentInChildren<BoxCollider>().enabled = false;
                                if (m_Items.Length > (idx + 1))
                                {
                                    m_Items[idx + 1].GetComponentInChildren<BoxCollider>().enabled = true;
                                }
                                dataContainer.UserBase = Res.UserBase[0];
                                
                                m_Labels["TicketLabel"].text = dataContainer.UserBase.t_ticket + "枚";
                                m_TowerTopRes.Self[0].now_grid += 1;
                                if (m_TowerTopRes.Self[0].now_grid > m_TowerTopRes.GridList.Count)
                                {
                                    m_BoxEffect.SetActive(false);
                                    Invoke("SetFloorClear", 1.0f);
                                }
                                else
                                {
                                    SetUnitMove();
                                }
                            });
                            WaitIcon.Stop();
                            // _last is worked out before act raises now_grid, so it is true when
                            // the claimed box sits on the last grid. In that case the third reward
                            // animation is used instead of the second.
                            SetRewardAnimation(Res.RewardList, act, (m_TowerTopRes.Self[0].now_grid >= m_TowerTopRes.GridList.Count));
                        }
                        
                    }, PopupError.GetHandler(getact)));
            });
            getact();
        }
        else
        {
            // A preview for a box further ahead lists that grid's reward_list without claiming it.
            TowerRewardCheckWindow.Open(
                "[000000]この宝箱からは以下の報酬を獲得できます。[-]",
                string.Empty,
                m_TowerTopRes.GridList[idx].reward_list);
        }
    }

    /// <summary>
    /// Builds the reward display under the UI camera. The outer animation is the third loaded
    /// reward asset for the last box and the second otherwise, and the item panel from the first
    /// asset is nested inside it. Each instance keeps its prefab position as its local position,
    /// and sound volumes follow the SE volume. One icon per reward goes into the tx_11 slot of
    /// panel child i. The panel stays hidden until CheckRewardAnimation shows it.
    /// </summary>
    void SetRewardAnimation(List<LitJson.CalreTo.PresentContainer> _list, Action _act, bool _last)
    {
        m_TouchBlock.gameObject.SetActive(true);
        m_TouchBlock.transform.GetChild(0).gameObject.SetActive(true);
        var uiCamera = GameObject.Find("UICamera_70");
        m_RewardAnimation[0] = Instantiate(m_RewardAnimObject[_last ? 2 : 1]) as GameObject;
        var vec = m_RewardAnimation[0].transform.position;
        m_RewardAnimation[0].transform.parent = uiCamera.transform;
        m_RewardAnimation[0].transform.localScale = Vector3.one;
        m_RewardAnimation[0].transform.localPosition = vec;

        m_RewardAnimation[1] = Instantiate(m_RewardAnimObject[0]) as GameObject;
        vec = m_RewardAnimation[1].transform.position;
        m_RewardAnimation[1].transform.parent = m_RewardAnimation[0].transform;
        m_RewardAnimation[1].transform.localScale = Vector3.one;
        m_RewardAnimation[1].transform.localPosition = vec;

        AudioSource[] ass = m_RewardAnimation[0].GetComponentsInChildren<AudioSource>(true);
        foreach (AudioSource outAs in ass)
        {
            outAs.volume = CommonAudio.GetSeVolume();
        }
        ass = m_RewardAnimation[1].GetComponentsInChildren<AudioSource>(true);
        foreach (AudioSource outAs in ass)
        {
            outAs.volume = CommonAudio.GetSeVolume();
        }

        for (int i = 0; i < _list.Count; i++)
        {
            GameObject icon = Instantiate<GameObject>(m_ItemIconBase);
            ItemIconPrefab_v2 iip = icon.GetComponent<ItemIconPrefab_v2>();
            iip.Set(_list[i]);
            icon.transform.parent = m_RewardAnimation[1].transform.GetChild(i).FindChild("tx_11").GetChild(0);
            icon.transform.localScale = Vector3.one;
            icon.transform.localPosition = Vector3.zero;
        }

        m_RewardAnimation[1].SetActive(false);

        StartCoroutine(CheckRewardAnimation(_act));
    }

    /// <summary>
    /// Waits three times in order. First until the outer animation has activated its second child;
    /// then, with the panel shown, until the panel's animator has played once through; then until a
    /// Block tap sets IsTapWait. After that both instances are destroyed, the blocker's overlay
    /// child is hidden and _act runs.
    /// </summary>
    IEnumerator CheckRewardAnimation(Action _act)
    {
        //アニメーション終了確認
        do
        {
            yield return null;
        }while (!m_RewardAnimation[0].transform.GetChild(1).gameObject.activeSelf);
        m_RewardAnimation[1].SetActive(true);
        Animator anim = m_RewardAnimation[1].GetComponent<Animator>();
        do
        {
            yield return null;
        }while (anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 1);

        //アイテムを押したら先に進める
        do
        {
            yield return null;
        }while (!IsTapWait);
        IsTapWait = false;

        if (_act != null)
        {
            for (int i = 0; i < m_RewardAnimation.Length; i++)
            {
                Destroy(m_RewardAnimation[i]);
            }
            m_TouchBlock.transform.GetChild(0).gameObject.SetActive(false);
            _act();
        }
    }

    /// <summary>
    /// Plays the floor-clear effect under the UI camera with input blocked. The floor number is
    /// built from copies of the NumTexture children named by each digit, left to right 80 apart,
    /// plus the child named f. The row is then centred by subtracting 80 * count / 2 - 40. For
    /// now_step 12, the pieces at 0, 80 and 160 shift by 80 to -80, 0 and 80.
    /// </summary>
    void SetFloorClear()
    {
        CommonAudio.PlaySE(CommonAudio.SE.CLEAR_SE);
        m_TouchBlock.gameObject.SetActive(true);
        m_TouchBlock.transform.GetChild(0).gameObject.SetActive(true);
        if (m_TowerClear != null) Destroy(m_TowerClear);
        m_TowerClear = Instantiate(m_TowerClearObject) as GameObject;
        
        var uiCamera = GameObject.Find("UICamera_70");
        m_TowerClear.transform.parent = uiCamera.transform;
        m_TowerClear.transform.localScale = Vector3.one;
        m_TowerClear.transform.localPosition = Vector3.zero;
        
        int loopcnt = 0;
        int floornum = m_TowerTopRes.Self[0].now_step;
        Vector3 offset;
        List<GameObject> floorno = new List<GameObject>();
        GameObject obj = m_TowerClear.transform.FindChild("NumTexture").gameObject;
        do
        {
            int _split = int.Parse(floornum.ToString().Substring(loopcnt,1));
            floorno.Add(Instantiate<GameObject>(obj.transform.FindChild(_split.ToString()).gameObject));
            floorno[loopcnt].transform.parent = m_TowerClear.transform.FindChild("Floor");
            floorno[loopcnt].transform.localScale = Vector3.one;
            offset = new Vector3(80 * loopcnt, 0, 0);
            floorno[loopcnt].transform.localPosition = offset;
            loopcnt++;
        } while (loopcnt < floornum.ToString().Length);
        floorno.Add(Instantiate<GameObject>(obj.transform.FindChild("f").gameObject));
        floorno[loopcnt].transform.parent = m_TowerClear.transform.FindChild("Floor");
        floorno[loopcnt].transform.localScale = Vector3.one;
        offset = new Vector3(80 * loopcnt, 0, 0);
        floorno[loopcnt].transform.localPosition = offset;

        int center = 80 * floorno.Count / 2 - 40;
        for(int i = 0; i < floorno.Count; i++){
            offset = floorno[i].transform.localPosition;
            offset.x -= center;
            floorno[i].transform.localPosition = offset;
        }
        
        StartCoroutine(CheckAnimation(m_TowerClear.GetComponent<Animator>()));
    }
    /// <summary>
    /// Waits until the clear animation reaches time (capped at 1, one full pass), then one more
    /// second. It then removes the effect and the blocker, refetches the tower state and rebuilds
    /// the cells in place with SetItemData(true).
    /// </summary>
    IEnumerator CheckAnimation(Animator anim, float time = 1.0f)
    {
        if (time > 1.0f) time = 1.0f;
        //アニメーション終了確認
        while (anim.GetCurrentAnimatorStateInfo(0).normalizedTime < time)
        {
            yield return null;
        }
        yield return new WaitForSeconds(1.0f);
        m_TouchBlock.gameObject.SetActive(false);
        m_TouchBlock.transform.GetChild(0).gameObject.SetActive(false);
        TowerTopMenu.Destroy(m_TowerClear);
        WaitIcon.Go();

        IsLoad = false;
        GetTowerTop();
        while (!IsLoad)
        {
            yield return null;
        }

        // Runs after the TowerBG2 bundle has loaded. The old background (the first list entry,
        // captured before the load appends the new one) is removed and destroyed, and the buttons
        // are rebound to the new background's objects before the rest is refreshed.
        Action act = null;
        GameObject obj = m_AssetObjects[0];
        act = new Action(() =>
        {
            m_AssetObjects.Remove(obj);
            Destroy(obj);
            SetButtonAction();
            SetLabel();
            SetItemData(true);
            SetUnitPosition(false);
            SetAnimation();
            WaitIcon.Stop();
        });
        // The background changes only from TowerBG1 to a floor past ten. Otherwise the same
        // objects stay, and only the labels, cells, unit position and pose are refreshed.
        if (m_AssetObjects[0].name.IndexOf("TowerBG1") >= 0 && m_TowerTopRes.Self[0].now_step > 10)
        {
            LoadBundle("Event/Tower/TowerBG2", m_AssetObjects, transform, act);
        }
        else
        {
            SetLabel();
            SetItemData(true);
            SetUnitPosition(false);
            SetAnimation();
            WaitIcon.Stop();
        }
    }

    /// <summary>
    /// Gives every registered sprite that has no atlas the tower UI atlas.
    /// </summary>
    void SetAtlas()
    {
        foreach (UISprite uic in m_Sprites.Values)
        {
            if (uic.atlas == null)
                uic.atlas = MyAtlasLoader[0].hasAtlas;
        }
    }
    #endregion

    #region [３Dタワー表示]
    /// <summary>
    /// On the first visit, loads the three reward animation assets in a chain, filling
    /// m_RewardAnimObject slots 0, 1 and 2 in that order, then the background into a new list.
    /// Later visits load only the background. It is TowerBG1 up to floor 10 and TowerBG2 after, and
    /// its completion sets IsBundleLoad. A null asset leaves its slot unchanged, and the chain goes
    /// on.
    /// </summary>
    void LoadRewardAssetData()
    {
        Action act = null;
        act = new Action(()=>
        {
            IsBundleLoad = true;
        });
        if (m_RewardAnimObject[0] == null)
        {
            Action<UnityEngine.Object> act3 = null;
            act3 = new Action<UnityEngine.Object>((obj3) =>
            {
                if (obj3 != null)
                {
                    m_RewardAnimObject[2] = obj3;
                }
                // A fresh list is created only here; later visits reuse the list that Begin
                // emptied.
                m_AssetObjects = new List<GameObject>();
                if (m_TowerTopRes.Self[0].now_step <= 10)
                {
                    LoadBundle("Event/Tower/TowerBG1", m_AssetObjects, transform, act);
                }
                else
                {
                    LoadBundle("Event/Tower/TowerBG2", m_AssetObjects, transform, act);
                }
            });
            Action<UnityEngine.Object> act2 = null;
            act2 = new Action<UnityEngine.Object>((obj2) =>
            {
                if (obj2 != null)
                {
                    m_RewardAnimObject[1] = obj2;
                }
                LoadBundle("Event/Tower/Tower_get_item_red", act3);
            });
            Action<UnityEngine.Object> act1 = null;
            act1 = new Action<UnityEngine.Object>((obj1) =>
            {
                if (obj1 != null)
                {
                    m_RewardAnimObject[0] = obj1;
                }
                LoadBundle("Event/Tower/Tower_get_item_gold", act2);
            });
            LoadBundle("Event/Tower/Tower_get_item", act1);
        }
        else
        {
            if (m_TowerTopRes.Self[0].now_step <= 10)
            {
                LoadBundle("Event/Tower/TowerBG1", m_AssetObjects, transform, act);
            }
            else
            {
                LoadBundle("Event/Tower/TowerBG2", m_AssetObjects, transform, act);
            }
        }
    }

    /// <summary>
    /// Starts both atlas loads, then a chain of bundle loads for the floor-clear effect, box
    /// sparkle, gacha button and cell cursor; the clear effect, sparkle and cursor are skipped when
    /// already set. The gacha button is always loaded: the full variant when special_value1 and
    /// special_value2 are both positive or neither is, otherwise the item variant for value1 or the
    /// time variant for value2.
    /// </summary>
    void LoadAssetBundleData()
    {
        MyAtlasLoader[0].Load("Event/Tower/Tower_UI");
        MyAtlasLoader[1].Load("Duel/Duel_UI");

        Action<UnityEngine.Object> act = null;
        act = new Action<UnityEngine.Object>((obj) =>
        {
            if (obj != null)
            {
                m_TowerClearObject = obj;
            }
            Action<UnityEngine.Object> act2 = null;
            act2 = new Action<UnityEngine.Object>((obj2) =>
            {
                if (obj2 != null)
                {
                    m_TowerBoxEffectObject = obj2;
                }
                Action<UnityEngine.Object> act3 = null;
                act3 = new Action<UnityEngine.Object>((obj3) =>
                {
                    if (obj3 != null)
                    {
                        m_GachaButtonObject = obj3;
                    }
                    Action<UnityEngine.Object> act4 = null;
                    act4 = new Action<UnityEngine.Object>((obj4) =>
                    {
                        // IsBundleLoad is raised in the same callback that stores the cursor, so
                        // CheckLoad, polling once per frame, sees both together.
                        IsBundleLoad = true;
                        if (obj4 != null)
                        {
                            m_CursorObject = obj4;
                        }
                    });
                    if (m_CursorObject == null)
                    {
                        LoadBundle("Event/Tower/Tower_cell_cursor", act4);
                    }
                    else
                    {
                        act4(null);
                    }
                });
                if (m_TowerTopRes.Self[0].special_card_list.special_value1 > 0 && m_TowerTopRes.Self[0].special_card_list.special_value2 > 0)
                {
                    LoadBundle("Event/Tower/Tower_tokkou_full", act3);
                }
                else if (m_TowerTopRes.Self[0].special_card_list.special_value1 > 0)
                {
                    LoadBundle("Event/Tower/Tower_tokkou_item", act3);
                }
                else if (m_TowerTopRes.Self[0].special_card_list.special_value2 > 0)
                {
                    LoadBundle("Event/Tower/Tower_tokkou_time", act3);
                }
                else
                {
                    LoadBundle("Event/Tower/Tower_tokkou_full", act3);
                }
            });
            if (m_TowerBoxEffectObject == null)
            {
                LoadBundle("Event/Tower/Tower_box_kira", act2);
            }
            else
            {
                act2(null);
            }
        });
        if (m_TowerClearObject == null)
        {
            LoadBundle("Event/Tower/Tower_F_clear", act);
        }
        else
        {
            act(null);
        }
    }
    #endregion

    #region [XML読み込み処理]
    /// <summary>
    /// Downloads and parses the tower layout XML, then sets IsXMLLoad. On failure it uses the same
    /// self-retrying error handling as GetTowerTop.
    /// </summary>
    void GetXmlData()
    {
        Action act = null;
        act = new Action(() =>
        {
            WaitIcon.Go();
            dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml("Tower/TowerTop.xml",
                (GetLayoutXmlResponse GetLayoutXmlRes) => {
                    if (GetLayoutXmlRes.Rescode == 0)
                    {
                        DecompressSwitching(GetLayoutXmlRes.XmlData);
                        IsXMLLoad = true;
                    }
                    else
                    {
                        WaitIcon.Stop();
                        PopupError.Open(null, act);
                    }
                }, PopupError.GetHandler(act)));
        });
        act();
    }

    /// <summary>
    /// Reads the root's Version element and hands the text to the matching parser. Only 0.1 is
    /// recognised; any other version leaves m_Tower as it was, and a missing Version element makes
    /// the indexer return null and the access throw.
    /// </summary>
    void DecompressSwitching(string xml_text)
    {
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver set, external DTDs and entities referenced by the text aren't fetched.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(xml_text);
        XmlElement root = xmlDoc.DocumentElement;
        switch (root["Version"].InnerText)
        {
            case "0.1":
                DecompressXmlVer_0_1(xml_text);
                break;
        }
    }

    /// <summary>
    /// Parses each Floor element and each Data element inside it into FloorData. id comes from the
    /// id attribute, PosX and PosY default to 0 when missing, and ItemImage and Item are optional.
    /// GetElementsByTagName searches all descendants, so nesting depth doesn't matter. A missing id
    /// or a non-numeric value makes int.Parse or float.Parse throw.
    /// </summary>
    void DecompressXmlVer_0_1(string xml_text)
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(xml_text);
        XmlElement root = xmlDoc.DocumentElement;
        XmlNodeList floorList = root.GetElementsByTagName("Floor");
        int floorCount = floorList.Count;
        m_Tower = new TowerData[floorCount];
        for (int i = 0; i < floorCount; i++)
        {
            XmlNode floorNode = floorList[i];
            XmlNodeList dataList = ((XmlElement)floorNode).GetElementsByTagName("Data");
            if (dataList != null)
            {
                m_Tower[i] = new TowerData();
                m_Tower[i].floor = new TowerData.FloorData[dataList.Count];
                for (int j = 0; j < dataList.Count; j++)
                {
                    m_Tower[i].floor[j] = new TowerData.FloorData();
                    m_Tower[i].floor[j].id = int.Parse(dataList[j].Attributes["id"].Value);
                    float posx = 0;
                    float posy = 0;
                    XmlNode posxNode = ((XmlElement)dataList[j]).GetElementsByTagName("PosX")[0];
                    if (posxNode != null)
                    {
                        posx = float.Parse(posxNode.InnerText);
                    }
                    XmlNode posyNode = ((XmlElement)dataList[j]).GetElementsByTagName("PosY")[0];
                    if (posyNode != null)
                    {
                        posy = float.Parse(posyNode.InnerText);
                    }
                    m_Tower[i].floor[j].pos = new Vector3(posx, posy, 0);
                    XmlNode imageNode = ((XmlElement)dataList[j]).GetElementsByTagName("ItemImage")[0];
                    if (imageNode != null)
                    {
                        m_Tower[i].floor[j].image = imageNode.InnerText;
                    }
                    XmlNode itemNode = ((XmlElement)dataList[j]).GetElementsByTagName("Item")[0];
                    if (itemNode != null)
                    {
                        m_Tower[i].floor[j].item = int.Parse(itemNode.InnerText);
                    }
                }
            }
        }
    }
    #endregion

    #region [汎用処理]
    /// <summary>
    /// Loads one bundle asset through AssetBundleLoadAuto and passes it to act. Both callbacks
    /// first check that this menu still exists, since a destroyed Unity object compares equal to
    /// null, so a result arriving after the menu is gone is dropped. On failure the error popup
    /// gets the load handle and a retry that calls this method again with the same arguments.
    /// </summary>
    void LoadBundle(string url, Action<UnityEngine.Object> act)
    {
        AssetBundleObjects _aoj = null;
        var lab = AssetBundleLoadAuto.GetInstance();
        var act1 = new Action<UnityEngine.Object>((asset) =>
            {
                if (this != null && gameObject != null)
                {
                    act(asset);
                    _aoj = null;
                }
            });
        var act2 = new Action(() =>
            {
                if (this != null && gameObject != null)
                {
                    WaitIcon.Stop();
                    PopupError.Open(_aoj, () => LoadBundle(url, act));
                }
            });
        _aoj = lab.LoadStart(url, act1, act2);
    }

    /// <summary>
    /// Instantiates the loaded prefab, strips (Clone) from its name and registers its buttons,
    /// labels and colliders by name. It then parents the object under trans at unit scale and adds
    /// it to list before calling act. Button and label entries are taken over when the name is new
    /// or the existing entry is stale; collider entries are only ever added.
    /// </summary>
    void LoadBundle(string url, List<GameObject> list, Transform trans, Action act)
    {
        Action<GameObject> init_gameobject = (obj) =>
        {
            Debug.Log("obj_name:" + obj.name);
            // The local position is read before reparenting and written back afterwards, so the
            // prefab's own offset is kept relative to trans.
            Vector3 sx = obj.transform.localPosition;
            var ocal = obj.GetComponent<OnClickCallAction>();
            if (ocal != null && (!m_Buttons.ContainsKey(ocal.name) || IsStaleEntry(m_Buttons[ocal.name], list)))
            {
                m_Buttons[ocal.name] = ocal;
            }
            var ocals = obj.GetComponentsInChildren<OnClickCallAction>();
            for (int i = 0; i < ocals.Length; i++)
            {
                if (!m_Buttons.ContainsKey(ocals[i].name) || IsStaleEntry(m_Buttons[ocals[i].name], list))
                {
                    m_Buttons[ocals[i].name] = ocals[i];
                }
            }
            var lbl = obj.GetComponent<UILabel>();
            if (lbl != null && (!m_Labels.ContainsKey(lbl.name) || IsStaleEntry(m_Labels[lbl.name], list)))
            {
                m_Labels[lbl.name] = lbl;
            }
            var lbls = obj.GetComponentsInChildren<UILabel>();
            for (int i = 0; i < lbls.Length; i++)
            {
                if (m_Labels.ContainsKey(lbls[i].name) && !IsStaleEntry(m_Labels[lbls[i].name], list))
                {
                    continue;
                }
                if (lbls[i].bitmapFont == null)
                {
                    // Labels without a bitmap font take the UIFont component from this menu's own
                    // object.
                    lbls[i].bitmapFont = GetComponent<UIFont>();
                }
                m_Labels[lbls[i].name] = lbls[i];
            }
            ButtonCollider coll = obj.GetComponent<ButtonCollider>();
            if (coll != null && !m_Colliders.ContainsKey(coll.name))
            {
                m_Colliders.Add(coll.name, coll);
            }
            ButtonCollider[] colls = obj.GetComponentsInChildren<ButtonCollider>();
            for (int i = 0; i < colls.Length; i++)
            {
                if (m_Colliders.ContainsKey(colls[i].name))
                {
                    continue;
                }
                m_Colliders.Add(colls[i].name, colls[i]);
            }
            obj.transform.parent = trans;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = sx;
            list.Add(obj);
            if (act != null)
            {
                act();
            }
        };
        AssetBundleObjects _aoj = null;
        var lab = AssetBundleLoadAuto.GetInstance();
        var act1 = new Action<UnityEngine.Object>((asset) =>
        {
            if (this != null && gameObject != null)
            {
                var obj = (GameObject)Instantiate(asset);
                obj.name = obj.name.Replace("(Clone)", string.Empty);
                init_gameobject(obj);
                _aoj = null;
            }
        });
        var act2 = new Action(() =>
        {
            if (this != null && gameObject != null)
            {
                WaitIcon.Stop();
                PopupError.Open(_aoj, () => LoadBundle(url, list, trans, act));
            }
        });
        _aoj = lab.LoadStart(url, act1, act2);
    }

    // An entry is replaced when its object is gone or belongs to an earlier loaded asset.
    private static bool IsStaleEntry(Component _old, List<GameObject> _list)
    {
        // Unity's overloaded null check also catches destroyed components. While the previous
        // background is still in list, everything under it gives way to the new one's same-named
        // objects. Entries from this menu's own hierarchy are never under a list object, so they
        // stay and shadow same-named background objects.
        if (_old == null) return true;
        for (int i = 0; i < _list.Count; i++)
        {
            if (_list[i] != null && _old.transform.IsChildOf(_list[i].transform)) return true;
        }
        return false;
    }
    #endregion

    #region [Web表示処理]
    /// <summary>
    /// Binds _button to show help. If the current menu code has a help page, HelpPagePopup opens
    /// it, titled with the code plus _title; otherwise a full-screen web view opens InfoURL + _url
    /// with page 0.
    /// </summary>
    void SetWebView(string _button, string _url, string _title)
    {
        m_Buttons[_button].m_Action = new Action(() =>
        {
            if (HelpPagePopup.isHelpPage(MyPageTransControl.Instance.GetNowCode))
            {
                var hpp = HelpPagePopup.Instance.GetComponent<HelpPagePopup>();
                hpp.Open(
                    HelpPagePopup.GetHelpPageFile(MyPageTransControl.Instance.GetNowCode),
                    string.Format("{0}{1}", MyPageTransControl.Instance.GetNowCode, _title));
            }
            else
            {
                MyWebViewObject = Global.CreateWebViewObject();
                MyWebViewObject.GetComponent<WebViewPopup>().Opening(
                    new WebViewPopup.InitialState()
                        .Set(
                            _title,
                            dataContainer.InfoURL + _url,
                            () =>
                            {
                                // Clearing the reference on close tells Prev that no web view is
                                // open.
                                MyWebViewObject = null;
                            })
                        .SetURLParameter(
                            string.Format("&page={0}", 0))
                        .SetReceiver(
                            (link) =>
                            {
                                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                                // A link tapped inside the page goes to the main menu, and the
                                // view closes only if ChangeMenu accepted it.
                                if (MainMenu.GetInstance().ChangeMenu(link, Manager))
                                {
                                    MyWebViewObject.GetComponent<WebViewPopup>().Close();
                                }
                            })
                        .SetFullMode(
                            new WebViewPopup.InitialState.CloseButtonInfo(
                                (int)(Screen.width * 0.9f),
                                60))
                        .SetFullModeAction(
                            new WebViewPopup.InitialState.FullModeAction(
                                () =>
                                {
                                    // The two full-mode actions hide and then show the main menu
                                    // root.
                                    Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false);
                                },
                                () =>
                                {
                                    Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true);
                                })));
            }
        });
    }
    #endregion

    #region [ボタンアクション]
    /// <summary>
    /// Binds every named button. Each key must already be in m_Buttons from Awake or LoadBundle, or
    /// the indexer throws KeyNotFoundException. It runs again after a background swap, so the
    /// actions land on the new objects.
    /// </summary>
    private void SetButtonAction()
    {
        m_Buttons["GardenButton"].m_Action =
            () =>
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                MyPageTransControl.Instance.Trans("GardenMenu");
            };
        // The info window starts closed; the button sprite takes suffix 1 when the window is
        // closed and 2 when it is open.
        m_InfoWindow.SetActive(false);
        m_InfoSprite.spriteName = "tx_e_tower_info_btn"+(m_InfoWindow.activeSelf ? 2 : 1);
        m_Buttons ["InfoButton"].m_Action =
            () => 
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                m_InfoWindow.SetActive(!m_InfoWindow.activeSelf);
                m_InfoSprite.spriteName = "tx_e_tower_info_btn" + (m_InfoWindow.activeSelf ? 2 : 1);
            };
        //遊び方
        SetWebView("RuleButton", m_TowerTopRes.EventUrlHelp, "遊び方");
        //報酬一覧
        SetWebView("RewardButton", m_TowerTopRes.EventUrlReward, "報酬");
        m_Buttons["ManaButton"].m_Action =
            () =>
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                new PopupManaDisp.Builder()
                    .SetMana(m_TowerTopRes.Self[0].garden_mana)
                    .Open();
            };
        m_Buttons["DuelTicketButton"].m_Action =
            () =>
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                MyPageTransControl.Instance.Trans("TowerTradeMenu");
            };

        // A gacha button from an earlier call is destroyed first. When is_view is above 0, a new
        // one is made, showing the bonus child named after special_value1 or special_value2, or
        // the one ending in 0 when no child has that number.
        if (m_GachaPivot.transform.childCount > 0)
        {
            Destroy(m_GachaPivot.transform.GetChild(0).gameObject);
        }
        if (m_TowerTopRes.Self[0].special_card_list.is_view > 0)
        {
            var gachabtn = Instantiate(m_GachaButtonObject) as GameObject;
            gachabtn.transform.parent = m_GachaPivot.transform;
            gachabtn.transform.localScale = Vector3.one;
            gachabtn.transform.localPosition = Vector3.zero;
            m_Buttons["GachaButton"].m_Action =
                () =>
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    MyPageTransControl.Instance.Trans("LotoMenuID", new MyPageTransControl.LOTO_INFO(m_TowerTopRes.Self[0].special_card_list.gacha_id, -1));
                };
            if (m_TowerTopRes.Self[0].special_card_list.special_value1 > 0)
            {
                var tra = gachabtn.transform.FindChild("Tower_bonus_item" + m_TowerTopRes.Self[0].special_card_list.special_value1);
                if (tra == null)
                {
                    tra = gachabtn.transform.FindChild("Tower_bonus_item0");
                }
                tra.gameObject.SetActive(true);
            }
            if (m_TowerTopRes.Self[0].special_card_list.special_value2 > 0)
            {
                var tra = gachabtn.transform.FindChild("Tower_bonus_time" + m_TowerTopRes.Self[0].special_card_list.special_value2);
                if (tra == null)
                {
                    tra = gachabtn.transform.FindChild("Tower_bonus_time0");
                }
                tra.gameObject.SetActive(true);
            }
        }
        else
        {
            m_GachaPivot.SetActive(false);
        }

        //入力ブロック
        m_Buttons["Block"].m_Action =
            () =>
            {
                IsTapWait = true;
            };
        
        // Tapping the fade area closes an open info window.
        m_Buttons["WindowFade"].m_Action =
            () =>
            {
                if (m_InfoWindow.activeSelf)
                {
                    m_InfoWindow.SetActive(false);
                    m_InfoSprite.spriteName = "tx_e_tower_info_btn1";
                }
            };
    }
    #endregion

    #region [ラベル処理]
    /// <summary>
    /// Fills the limit and ticket labels and the enemy power-up badge from map_condetion. With two
    /// digits, the ones digit goes on child 0 at x 17 and the tens on child 1 at x 1. With one
    /// digit, child 0 sits at x 8 and child 1 is hidden; 0 hides the badge. For 12, child 0 shows 2
    /// and child 1 shows 1.
    /// </summary>
    void SetLabel() {
        // 時間
        m_Labels["LimitLabel"].text = m_TowerTopRes.EventDate;
        m_Labels["TicketLabel"].text = dataContainer.UserBase.t_ticket + "枚";

        int powerup = m_TowerTopRes.MapDetail[0].map_condetion;
        m_EnemyStatusUp.SetActive(powerup > 0);
        if (powerup >= 10)
        {
            Vector3 tar = m_EnemyStatusUp.transform.GetChild(0).localPosition;
            tar.x = 17;
            m_EnemyStatusUp.transform.GetChild(0).localPosition = tar;
            tar = m_EnemyStatusUp.transform.GetChild(1).localPosition;
            tar.x = 1;
            m_EnemyStatusUp.transform.GetChild(1).localPosition = tar;
            m_EnemyStatusUp.transform.GetChild(0).GetComponent<UISprite>().spriteName = "tx_c_font_powerup_" + (powerup % 10);
            m_EnemyStatusUp.transform.GetChild(1).GetComponent<UISprite>().spriteName = "tx_c_font_powerup_" + (powerup / 10);
            m_EnemyStatusUp.transform.GetChild(0).gameObject.SetActive(true);
            m_EnemyStatusUp.transform.GetChild(1).gameObject.SetActive(true);
        }
        else if(powerup > 0)
        {
            Vector3 tar = m_EnemyStatusUp.transform.GetChild(0).localPosition;
            tar.x = 8;
            m_EnemyStatusUp.transform.GetChild(0).localPosition = tar;
            m_EnemyStatusUp.transform.GetChild(0).GetComponent<UISprite>().spriteName = "tx_c_font_powerup_" + (powerup % 10);
            m_EnemyStatusUp.transform.GetChild(0).gameObject.SetActive(true);
            m_EnemyStatusUp.transform.GetChild(1).gameObject.SetActive(false);
        }
        else
        {
            m_EnemyStatusUp.SetActive(false);
        }
    }
    #endregion
}
