/*
 * Drives one page of a quest mission selection screen built with NGUI: it shows one area's up to
 * three quests with their costs, clear marks and progress, and lets the player switch between
 * normal and expert mode, pick a difficulty and start a quest. Awake first indexes the page's
 * child widgets by object name, and Initialize must run before anything else reads them: it
 * resolves the area from shared quest state, starts the title plate and decoration downloads, and
 * then calls SetPage. Callers poll IsInitiliazeEnd until the title plate texture is in place.
 * SetPage redraws everything for a mode and rebinds the click handlers, which write the chosen
 * area, difficulty, quest and mode back into dataContainer before invoking the shop or
 * friend-select callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using LitJson.CalreTo;

/// <summary>
/// One page of the mission selector; Index places it relative to the currently selected area, so
/// several pages can show neighbouring areas.
/// </summary>
public class QuestMissionPage : MonoBehaviour
{
    /// <summary>
    /// One "new" marker per quest slot, indexed by quest position 0 to 2 in UpdateMissionState, so
    /// the inspector list needs at least three entries.
    /// </summary>
    [SerializeField] private List<UISprite> m_NewIcon = new List<UISprite>();
    /// <summary>
    /// Filled by Initialize with instances of m_PrefabClearIcon, one per quest slot.
    /// </summary>
    private List<Animator> m_ClearIcon = new List<Animator>();
    private List<Animator> m_CompleteIcon = new List<Animator>();

    /// <summary>
    /// Root objects of the three quest rows; Initialize parents the clear and complete icons under
    /// the first three, and SetPage shows, hides and stacks them.
    /// </summary>
    [SerializeField] private List<GameObject> m_Items = new List<GameObject>();
    /// <summary>
    /// Decoration anchors for normal mode; anchor i receives the bundle named by ext_bundle_url[i]
    /// of the area's first quest, and its object name is the key in the load dictionaries.
    /// </summary>
    [SerializeField] private List<Transform> m_DecorationPivot = new List<Transform>();
    [SerializeField] private List<Transform> m_DecorationPivotEx = new List<Transform>();

    private List<AssetBundleObjects> m_Objects = new List<AssetBundleObjects>();

    /// <summary>
    /// Offset added to dataContainer.QuestAreaSelectId to pick this page's area, wrapping around
    /// the area count.
    /// </summary>
    public int Index = 0;
    /// <summary>
    /// Called with this page's Index and the new mode after the mode switch button toggles;
    /// Initialize resets it to null, so it must be assigned after Initialize.
    /// </summary>
    public Action<int,int> ChangeMode = null;

    /// <summary>
    /// Builds name-keyed lookups of child labels, sprites, number widgets and click targets, which
    /// the rest of the class addresses by fixed names such as "QuestName" or "Easy".
    /// </summary>
    void Awake()
    {
        //ラベル
        m_Labels = new Dictionary<string, UILabel>();
        // Called without includeInactive, so only children active at this point are indexed; an
        // inactive widget would make a later dictionary lookup by its name throw
        // KeyNotFoundException.
        UILabel[] l_ColorLabels = gameObject.GetComponentsInChildren<UILabel>();
        for (int ii = 0; ii < l_ColorLabels.Length; ++ii)
        {
            string l_name = l_ColorLabels[ii].name;
            // When two children share a name, the first one returned is kept and later ones are
            // ignored.
            if (m_Labels.ContainsKey(l_name) == true)
            {
                continue;
            }
            m_Labels.Add(l_name, l_ColorLabels[ii]);
        }

        //スプライト
        m_Sprites = new Dictionary<string, UISprite>();
        UISprite[] l_Sprites = gameObject.GetComponentsInChildren<UISprite>();
        for (int ii = 0; ii < l_Sprites.Length; ++ii)
        {
            string l_name = l_Sprites[ii].name;
            if (m_Sprites.ContainsKey(l_name) == true)
            {
                continue;
            }
            m_Sprites.Add(l_name, l_Sprites[ii]);
        }

        //スプライトナンバー
        m_LPCostValue = new Dictionary<string, AtlasNumber>();
        AtlasNumber[] l_Numbers = gameObject.GetComponentsInChildren<AtlasNumber>();
        for (int ii = 0; ii < l_Numbers.Length; ++ii)
        {
            string l_name = l_Numbers[ii].name;
            if (m_LPCostValue.ContainsKey(l_name) == true)
            {
                continue;
            }
            m_LPCostValue.Add(l_name, l_Numbers[ii]);
        }

        //クリック
        m_Click = new Dictionary<string, OnClickCallAction>();
        OnClickCallAction[] l_Clicks = gameObject.GetComponentsInChildren<OnClickCallAction>();
        for (int ii = 0; ii < l_Clicks.Length; ++ii)
        {
            string l_name = l_Clicks[ii].name;
            if (m_Click.ContainsKey(l_name) == true)
            {
                continue;
            }
            m_Click.Add(l_name, l_Clicks[ii]);
        }

        //LP情報
        m_LPInfo = new Dictionary<string, GameObject>();

        //LP情報読み込み
        m_LoadedObjectName = new Dictionary<string, string>();
        m_LoadedObject = new Dictionary<string, GameObject>();
    }


    /// <summary>
    /// Both callbacks may be null; they are only invoked after a null check when a quest is chosen
    /// or the LP shortage window leads to the shop.
    /// </summary>
    public void Initialize(Action change_shop = null, Action change_select_friend = null)
    {
        m_ChangeShop = change_shop;
        m_ChangeSelectFriend = change_select_friend;

        ChangeMode = null;

        //クリアアイコン生成
        for (int ii = m_ClearIcon.Count; ii < 3; ++ii)
        {
            // The loop starts at the current icon count, so calling Initialize again only adds
            // icons that are missing and never more than three.
            GameObject obj = NGUITools.AddChild(m_Items[ii].gameObject, m_PrefabClearIcon.gameObject);
            Animator icon = obj.GetComponent<Animator>();
            icon.transform.localPosition = new Vector3(-143.0f, 47.0f);
            m_ClearIcon.Add(icon);
        }

        //コンプリートアイコン生成
        for (int ii = m_CompleteIcon.Count; ii < 3; ++ii)
        {
            GameObject obj = NGUITools.AddChild(m_Items[ii].gameObject, m_PrefabCompleteIcon.gameObject);
            Animator icon = obj.GetComponent<Animator>();
            icon.transform.localPosition = new Vector3(-112.0f, 47.0f);
            m_CompleteIcon.Add(icon);
        }

        //カーソル生成
        if (m_Cursor == null)
        {
            // The cursor is created once and later moved onto the selected difficulty sprite by
            // GameLevelCursorUpdate.
            m_Cursor = NGUITools.AddChild(m_LevelPivot.gameObject, m_PrefabCursor);
            m_Cursor.transform.localPosition = new Vector3(-342.0f, -130.0f);
        }

        //ミッション選択IDを代入
        m_SelectArea = dataContainer.QuestAreaSelectId + Index;
        // Wraps the area index around the map, e.g. with 5 areas, QuestAreaSelectId 4 and Index 2
        // gives (4 + 2) % 5 = 1.
        m_SelectArea = m_SelectArea % dataContainer.getCurrentQuestMap().area.Length;
        m_AreaData = dataContainer.getCurrentQuestMap().area[m_SelectArea];

        //エキスパート読み込みフラグを判定し値を代入
        if (IsSelectExPage() == true)
        {
            // Expert data is only kept when IsSelectExPage allows it, which also requires the
            // normal area to be cleared; otherwise it stays null and the expert pivots are all
            // hidden by LoadLPInfo.
            m_AreaDataEx = dataContainer.getCurrentQuestMapEx().area[m_SelectArea];
        }
        else
        {
            m_AreaDataEx = null;
        }

        // Country is zero-based and the file number is padded to two digits, so country 0 becomes
        // "tx_q_mission_name01".
        m_TitlePlateFileName = string.Format("tx_q_mission_name{0:D2}", (m_AreaData.area.country + 1));
        
        InitNamePlateLoad(m_TitlePlateFileName);

        //デコレーション読み出し
        LoadLPInfo(m_AreaData, m_DecorationPivot.ToArray());
        // Called even when m_AreaDataEx is null so the expert decoration anchors are hidden.
        LoadLPInfo(m_AreaDataEx, m_DecorationPivotEx.ToArray());

        //表示初期化
        SetPage(dataContainer.SelectAreaMode[m_SelectArea]);
    }
    
    /// <summary>
    /// Hides every anchor, then starts an asynchronous bundle load for each anchor whose slot has a
    /// non-empty URL in the first quest's ext_bundle_url; SetPage later decides which anchors
    /// become visible again.
    /// </summary>
    void LoadLPInfo(QuestAreaContainer area_data, Transform[] pivots)
    {
        //一旦非表示
        for (int ii = 0; ii < pivots.Length; ++ii)
        {
            // Anchors are hidden before any early return, so an area without decoration data
            // leaves every anchor hidden.
            pivots[ii].gameObject.SetActive(false);
        }

        if(area_data == null) 
        {
            return;
        }

        if(area_data.quest == null) 
        {
            return;
        }

        if (area_data.quest.Length == 0)
        {
            return;
        }

        // Only the first quest's URL list is read; later quests' URLs are not used for
        // decorations.
        if (area_data.quest[0].ext_bundle_url == null)
        {
            return;
        }

        for (int ii = 0; ii < pivots.Length; ++ii)
        {
            // Anchors beyond the number of URLs are skipped, e.g. three anchors with two URLs
            // leave the third empty.
            GameObject pivot = pivots[ii].gameObject;

            //デコレーション数確認
            if (ii >= area_data.quest[0].ext_bundle_url.Length)
            {
                continue;
            }

            string bundle_url = area_data.quest[0].ext_bundle_url[ii];

            //URL存在チェック
            if (bundle_url == null)
            {
                continue;
            }
            if (bundle_url == string.Empty)
            {
                continue;
            }

            // The anchor's object name is the key in m_LoadedObjectName and m_LoadedObject, so
            // anchors need distinct names.
            string obj_key = pivot.name;

            //ロード済み
            if (m_LoadedObjectName.ContainsKey(obj_key) == true)
            {
                //同じURLの場合
                if (m_LoadedObjectName[obj_key] == bundle_url)
                {
                    continue;
                }
                //保持しているものを消す
                else
                {
                    // When the anchor already holds an object from a different URL, that object is
                    // destroyed and both entries are dropped so the new bundle can take its place.
                    if (m_LoadedObject.ContainsKey(obj_key) == true)
                    {
                        Destroy(m_LoadedObject[obj_key]);
                        m_LoadedObject.Remove(obj_key);
                        m_LoadedObjectName.Remove(obj_key);
                    }
                }
            }

            // Declared as null first so the lambda can refer to itself, letting the error popup's
            // retry call load(url) again.
            Action<string> load = null;
            load = (string url) => {
                    AssetBundleObjects obj = null;
                    // A fresh loader is instantiated from Resources for every load, including each
                    // retry.
                    AssetBundleLoadAuto load_obj = GameObject.Instantiate(Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto"));
                    Action<UnityEngine.Object> success = (asset) =>
                    {
                        // Unity's overloaded equality makes a destroyed page compare equal to
                        // null, so a load finishing after the page is gone does not touch it.
                        if (this != null && this.gameObject != null)
                        {
                            // The asset is instantiated before the key check; it is parented and
                            // stored only if the key has no object yet, so the first completed
                            // load for an anchor wins.
                            GameObject prefab = (GameObject)Instantiate(asset);
                            if (m_LoadedObject.ContainsKey(obj_key) == false)
                            {
                                prefab.transform.parent = pivot.transform;
                                prefab.transform.localScale = Vector3.one;
                                prefab.transform.localPosition = Vector3.zero;
                                m_LoadedObject.Add(obj_key, prefab);
                            }
                        }
                    };

                    // On failure the wait icon is stopped and an error popup offers a retry with
                    // the same URL; obj is the value returned by LoadStart, captured after that
                    // call returns.
                    Action error = () =>
                    {
                        if (this.gameObject != null)
                        {
                            //WaitIconを停止
                            WaitIcon.Stop();

                            //リトライ画面
                            PopupError.Open(obj, () => { load(url); });
                        }
                    };

                    //読み込み開始
                    obj = load_obj.LoadStart(url, success, error, false);
                };

            // The URL is recorded before the load starts, so a repeated call with the same URL
            // skips the anchor while the download is still in flight.
            if (m_LoadedObjectName.ContainsKey(obj_key) == false)
            {
                m_LoadedObjectName.Add(obj_key, bundle_url);
            }

            load(bundle_url);
        }
    }

    /// <summary>
    /// Reports that decoration loading is finished when there is no pending list or it is empty.
    /// </summary>
    bool IsLPInfoLoadFinish()
    {
        if (m_Loading == null)
        {
            return true;
        }

        if (m_Loading.Count == 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Meant to be polled each frame; each call advances the title plate load, and the page counts
    /// as ready once decoration loading is finished and the title plate texture is set.
    /// </summary>
    public bool IsInitiliazeEnd()
    {
        NamePlateLoading();

        if (IsLPInfoLoadFinish() == false) {
            return false;
        }

        return IsLoadedNamePlate();
    }

    /// <summary>
    /// m_Pivot is the page's visual root; View and Hide only toggle it and keep all loaded state.
    /// </summary>
    public void View()
    {
        m_Pivot.gameObject.SetActive(true);
    }

    public void Hide()
    {
        m_Pivot.gameObject.SetActive(false);
    }

    /// <summary>
    /// Any stored difficulty outside 0 to 2 is reset to Easy in the shared state before it is used,
    /// because GameLevelCursorUpdate indexes a three-entry array with it.
    /// </summary>
    void SetGameLevel()
    {
        if(dataContainer.QuestRankSelectId < 0 || dataContainer.QuestRankSelectId >= 3) 
        {
            dataContainer.QuestRankSelectId = 0;
        }

        m_SelectGameLevel = dataContainer.QuestRankSelectId;

        GameLevelCursorUpdate();
    }

    void GameLevelCursorUpdate()
    {
        string[] l_LevelName = { "Easy", "Normal", "Hard" };
        // m_SelectGameLevel must be 0, 1 or 2; the level name doubles as the key of the child
        // sprite the cursor jumps to.
        string l_CurrentSelect = l_LevelName[m_SelectGameLevel];

        Vector3 l_Position = m_Sprites[l_CurrentSelect].transform.localPosition;
        m_Cursor.transform.localPosition = new Vector3(l_Position.x, l_Position.y, l_Position.z);
    }

    /// <summary>
    /// Shows at most one status icon per quest, with priority complete, then cleared at the current
    /// difficulty, then new.
    /// </summary>
    void UpdateMissionState(int mode)
    {
        QuestAreaContainer l_Area = dataContainer.getCurrentQuestMap().area[m_SelectArea];

        //通常ステージ
        if(mode==1 && IsSelectExPage() == true) {
            //エキスパートステージ
            QuestMapContainer l_exArea = dataContainer.getCurrentQuestMapEx();
            // Mode 1 falls back to the normal area unless the expert map has a non-null area at
            // the same index.
            if(l_exArea != null && l_exArea.area != null)
            {
                if(m_SelectArea < l_exArea.area.Length)
                {
                    if(l_exArea.area[m_SelectArea]!=null)
                    {
                        l_Area = l_exArea.area[m_SelectArea];
                    }
                }
            }

        }
        // Icon lists are indexed by quest position, so an area needs no more quests than there are
        // icons, which is three.
        int l_QuestCount = l_Area.quest.Length;        
        for (int ii = 0; ii < l_QuestCount; ++ii)
        {
            //最新面のイベントが有効 && ミッションごとの３つ面で新着フラグを持っているか
            bool l_NewState = l_Area.quest[ii].disp_new;
            bool l_ClearState = false;
            bool l_CompState = false;

            {
                // Clear state is per difficulty: disp_clear is indexed by the selected level, e.g.
                // level 2 reads disp_clear[2].
                if (l_Area.quest[ii].disp_clear[m_SelectGameLevel] == true) {
                    l_ClearState = true;
                }

                for (int jj = 0; jj < l_Area.quest[ii].quest.Length; ++jj)
                {
                    if (l_Area.quest[ii].isClear() == true) {
                        l_CompState = true;
                    }
                }
            }



            // All three icons are hidden first so switching level or mode never leaves a stale
            // icon visible.
            m_CompleteIcon[ii].gameObject.SetActive(false);
            m_ClearIcon[ii].gameObject.SetActive(false);
            m_NewIcon[ii].gameObject.SetActive(false);

            if (l_CompState == true)
            {
                m_CompleteIcon[ii].gameObject.SetActive(true);
                m_CompleteIcon[ii].Play("quest_complete");
            }
            else if (l_ClearState == true)
            {
                m_ClearIcon[ii].gameObject.SetActive(true);
                m_ClearIcon[ii].Play("ani_quest_clear");
            }
            else if (l_NewState == true)
            {
                m_NewIcon[ii].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Clears the title texture and starts an asset bundle load; the result is picked up later by
    /// NamePlateLoading while IsInitiliazeEnd is polled.
    /// </summary>
    void InitNamePlateLoad(string file_name)
    {
        WaitIcon.Go(0.8f);

        //クリア
        m_TitlePlate.mainTexture = null;

        string l_ResourcePath = "Quest/Mission/" + file_name;
        // The load number is kept so NamePlateLoading can unload the bundle after taking its
        // asset.
        obj_load_no = Global.assetBundleManager.Load(l_ResourcePath, null, false, false);
        m_TitlePlateObjects = Global.assetBundleManager.Get(obj_load_no);
    }

    bool IsLoadedNamePlate()
    {
        if (m_TitlePlate.mainTexture == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Advances the title plate load by one step: it returns at once when the texture is already
    /// set, there is no request, or the request is still running.
    /// </summary>
    void NamePlateLoading()
    {
        if (m_TitlePlate.mainTexture != null)
        {
            return;
        }

        if (m_TitlePlateObjects == null)
        {
            return;
        }

        // On error the request is cleared so polling does not reopen the popup; the popup's retry
        // calls InitNamePlateLoad and starts a new request.
        if (m_TitlePlateObjects.isError == true)
        {
            //WaitIconを停止
            WaitIcon.Stop();

            PopupError.Open(m_TitlePlateObjects, () =>
            {
                this.InitNamePlateLoad(m_TitlePlateFileName);
            });

            m_TitlePlateObjects = null;

            return;
        }

        if(m_TitlePlateObjects.isDone == false)
        {
            return;
        }

        // Takes the first loaded object and casts it to GameObject, then releases the bundle once
        // the asset is in hand.
        GameObject l_Asset = (GameObject)m_TitlePlateObjects.Object[0].asset;
        Global.assetBundleManager.Unload(obj_load_no);

        UITexture l_Texture = l_Asset.GetComponent<UITexture>();

        // Looks for a texture source in order: UITexture, then UISprite, then SpriteRenderer.
        if (l_Texture != null)
        {
            m_TitlePlate.mainTexture = l_Texture.mainTexture;
        }
        else
        {
            UISprite l_Sprite = l_Asset.GetComponent<UISprite>();

            if (l_Sprite != null)
            {
                m_TitlePlate.mainTexture = l_Sprite.mainTexture;
            }
            else
            {
                SpriteRenderer l_SpriteRenderer = l_Asset.GetComponent<SpriteRenderer>();

                if (l_SpriteRenderer != null)
                {
                    m_TitlePlate.mainTexture = l_SpriteRenderer.sprite.texture;
                }
                else
                {
                    // If none of the three is present the texture stays null, so IsLoadedNamePlate
                    // keeps reporting false.
                    return;
                }
            }
        }

        //マテリアル差し替えをした後にMakePixelPerfectメソッドを呼ばないとサイズが変わる
        m_TitlePlate.MakePixelPerfect();
    }

    /// <summary>
    /// Expert mode is allowed only when the expert map has a non-null area with quests at the same
    /// index and the normal area reports isClear.
    /// </summary>
    bool IsSelectExPage()
    {
        if (dataContainer.getCurrentQuestMapEx() != null && dataContainer.getCurrentQuestMapEx().area != null && m_SelectArea < dataContainer.getCurrentQuestMapEx().area.Length)
        {
            // m_AreaData must be assigned before this is called, which Initialize does before its
            // first use.
            if (dataContainer.getCurrentQuestMapEx().area[m_SelectArea] != null && dataContainer.getCurrentQuestMapEx().area[m_SelectArea].quest != null && (m_AreaData.isClear()==true))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Redraws the whole page for mode 0 (normal) or 1 (expert) and rebinds every click handler so
    /// they capture this mode and area data.
    /// </summary>
    public void SetPage(int mode)
    {
        //エキスパート遷移可能確認
        if (IsSelectExPage() == false)
        {
            mode = 0;
        }
        // The possibly forced mode is written back, so a stored expert mode falls back to normal
        // when expert is not available.
        dataContainer.SelectAreaMode[m_SelectArea] = mode;

        //エキスパートかノーマル選択
        QuestAreaContainer area_data = null;
        // Any nonzero mode selects the expert data.
        if (mode == 0)
        {
            area_data = m_AreaData;
        }
        else
        {
            area_data = m_AreaDataEx;
        }

        //ミッション名
        m_Labels["QuestName"].text =        area_data.area.name;

        //ミッション紹介文
        m_Labels["QuestInfo"].text =        area_data.area.summary;

        //コスト
        if (area_data.quest[0] != null && area_data.quest[0].quest[0] != null)
        {
            QuestDataContainer l_Quest = area_data.quest[0];
            // The three LP costs all come from the first quest, indexed by difficulty 0 to 2.
            m_LPCostValue["EasyLPCost"].m_Value = l_Quest.quest[0].cost;
            m_LPCostValue["NormalLPCost"].m_Value = l_Quest.quest[1].cost;
            m_LPCostValue["HardLPCost"].m_Value = l_Quest.quest[2].cost;
        }


        //選択ステージ数分表示　
        int l_QuestCount        = area_data.quest.Length;
        float l_current_y       = 0.0f;
        for (int ii = 0; ii < 3; ++ii)
        {
            // Rows are laid out from the last slot upward, each 118 units below the previous, e.g.
            // with three quests Quest3 sits at y 0, Quest2 at -118 and Quest1 at -236; with two
            // quests the third row is hidden and Quest2 sits at 0.
            int l_Index = 2 - ii;
            if (area_data.quest.Length > l_Index)
            {
                m_Items[l_Index].SetActive(true);
                int l_ItemNo = l_Index + 1;

                string l_NameKeyString = "Quest" + l_ItemNo.ToString() + "Name";
                m_Labels[l_NameKeyString].text = area_data.quest[l_Index].name;
                if (mode == 0)
                {
                    m_Labels[l_NameKeyString].color = new Color32(32, 7, 3, 255);
                }
                else
                {
                    m_Labels[l_NameKeyString].color = new Color32(255, 255, 255, 255);
                }

                string l_InfoKeyString = "Quest" + l_ItemNo.ToString() + "Info";
                m_Labels[l_InfoKeyString].text = area_data.quest[l_Index].info;

                m_Items[l_Index].transform.localPosition = new Vector3(0.0f, l_current_y, 0.0f);
                l_current_y -= 118.0f;
            }
            else
            {
                m_Items[l_Index].SetActive(false);
            }
        }

        //達成数
        int l_ClearCount    = 0;
        // The maximum is fixed at three quests times three difficulties.
        int l_Max           = 9;
        for (int ii = 0; ii < area_data.quest.Length; ++ii)
        {
            for (int jj = 0; jj < area_data.quest[ii].disp_clear.Length; ++jj)
            {
                if (area_data.quest[ii].disp_clear[jj] == true)
                {
                    l_ClearCount++;
                }
            }
        }
        // Integer division truncates, e.g. 4 cleared entries give 4 * 100 / 9 = 44 percent and all
        // 9 give 100.
        int l_percent = l_ClearCount * 100 / l_Max;

        m_Labels["Percent"].text = l_percent.ToString() + "%";

        //報酬
        m_Labels["Prise"].text =            area_data.area.reward;

        //属性
        m_AreaElement.spriteName = MyPageData.GetAreaElementIconName(area_data.area.element);

        //クリアアイコン
        string[] l_SpritesNames = { "Q1L1", "Q1L2", "Q1L3",
                                    "Q2L1", "Q2L2", "Q2L3",
                                    "Q3L1", "Q3L2", "Q3L3"};

        for (int ii = 0; ii < l_QuestCount; ++ii)
        {
            QuestDataContainer l_Quest = area_data.quest[ii];
            
            for (int jj = 0; jj < l_Quest.disp_clear.Length; ++jj)
            {
                // Sprite names map quest and difficulty to a flat index, e.g. quest 1 at
                // difficulty 2 gives 1 * 3 + 2 = 5, which is "Q2L3".
                string l_SpriteKey = l_SpritesNames[ii * 3 + jj];

                if (l_Quest.disp_clear[jj] == true)
                {
                    m_Sprites[l_SpriteKey].gameObject.SetActive(true);
                }
                else
                {
                    m_Sprites[l_SpriteKey].gameObject.SetActive(false);
                }
            }
        }
        
        //各クエスト名前プレート
        if (mode == 0)
        {
            m_Sprites["Quest1"].spriteName = "tx_q_mission_btn";
            m_Sprites["Quest2"].spriteName = "tx_q_mission_btn";
            m_Sprites["Quest3"].spriteName = "tx_q_mission_btn";
        }
        else
        {
            m_Sprites["Quest1"].spriteName = "tx_q_mission_btn1";
            m_Sprites["Quest2"].spriteName = "tx_q_mission_btn1";
            m_Sprites["Quest3"].spriteName = "tx_q_mission_btn1";
        }

        //エリア番号
        m_Sprites["StageNo"].spriteName = "tx_q_mission_stage" + (1 + m_SelectArea).ToString();
        // The stage number sprite uses the one-based area index, e.g. area 0 shows
        // "tx_q_mission_stage1", and is resized to the new sprite's native size.
        m_Sprites["StageNo"].MakePixelPerfect();

        //デコレーションの表示・非表示
        if (mode == 0)
        {
            //LP情報読み込み
            if (m_AreaData.quest[0].ext_bundle_url != null)
            {
                // In normal mode each normal anchor with a non-empty URL is shown and the matching
                // expert anchors are hidden; expert mode does the reverse below.
                for (int ii = 0; ii < m_AreaData.quest[0].ext_bundle_url.Length; ++ii)
                {
                    if (m_AreaData.quest[0].ext_bundle_url[ii] == null)
                    {
                        continue;
                    }
                    if (m_AreaData.quest[0].ext_bundle_url[ii] == string.Empty)
                    {
                        continue;
                    }

                    if (ii >= m_DecorationPivot.Count)
                    {
                        continue;
                    }

                    m_DecorationPivot[ii].gameObject.SetActive(true);
                }
            }

            //EX
            if (m_AreaDataEx != null && m_AreaDataEx.quest != null)
            {
                if (m_AreaDataEx.quest[0].ext_bundle_url != null)
                {
                    for (int ii = 0; ii < m_AreaDataEx.quest[0].ext_bundle_url.Length; ++ii)
                    {
                        if (m_AreaDataEx.quest[0].ext_bundle_url[ii] == null)
                        {
                            continue;
                        }
                        if (m_AreaDataEx.quest[0].ext_bundle_url[ii] == string.Empty)
                        {
                            continue;
                        }

                        if (ii >= m_DecorationPivotEx.Count)
                        {
                            continue;
                        }

                        m_DecorationPivotEx[ii].gameObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            //LP情報読み込み
            if (m_AreaData.quest[0].ext_bundle_url != null)
            {
                for (int ii = 0; ii < m_AreaData.quest[0].ext_bundle_url.Length; ++ii)
                {
                    if (m_AreaData.quest[0].ext_bundle_url[ii] == null)
                    {
                        continue;
                    }
                    if (m_AreaData.quest[0].ext_bundle_url[ii] == string.Empty)
                    {
                        continue;
                    }

                    if (ii >= m_DecorationPivot.Count)
                    {
                        continue;
                    }

                    m_DecorationPivot[ii].gameObject.SetActive(false);
                }
            }

            //EX
            if (m_AreaDataEx != null && m_AreaDataEx.quest != null)
            {
                if (m_AreaDataEx.quest[0].ext_bundle_url != null)
                {
                    for (int ii = 0; ii < m_AreaDataEx.quest[0].ext_bundle_url.Length; ++ii)
                    {
                        if (m_AreaDataEx.quest[0].ext_bundle_url[ii] == null)
                        {
                            continue;
                        }
                        if (m_AreaDataEx.quest[0].ext_bundle_url[ii] == string.Empty)
                        {
                            continue;
                        }

                        if (ii >= m_DecorationPivotEx.Count)
                        {
                            continue;
                        }

                        m_DecorationPivotEx[ii].gameObject.SetActive(true);
                    }
                }
            }
        }

        //LP情報読み出し結果
        foreach (GameObject l_Element in m_LPInfo.Values)
        {
            // Every downloaded info object is hidden first, then only those for difficulties whose
            // URL slot is filled are shown again.
            l_Element.SetActive(false);
        }

        if (mode == 0)
        {
            string[] l_QuestName = { "Easy", "Normal", "Hard" };

            if (m_AreaData.quest[0].ext_bundle_url != null)
            {
                for (int ii = 0; ii < m_AreaData.quest[0].ext_bundle_url.Length; ++ii)
                {
                    if (m_AreaData.quest[0].ext_bundle_url[ii] == null)
                    {
                        continue;
                    }
                    if (m_AreaData.quest[0].ext_bundle_url[ii] == string.Empty)
                    {
                        continue;
                    }

                    // URL slot ii maps to the ii-th difficulty name, e.g. slot 1 shows the entry
                    // stored under "Normal".
                    if (m_LPInfo.ContainsKey(l_QuestName[ii]) == true)
                    {
                        m_LPInfo[l_QuestName[ii]].gameObject.SetActive(true);
                    }
                }
            }
        }
        else
        {
            string[] l_QuestName = { "EasyEx", "NormalEx", "HardEx" };

            if(m_AreaDataEx != null && m_AreaDataEx.quest != null)
            {
                if (m_AreaDataEx.quest[0].ext_bundle_url != null)
                {
                    for (int ii = 0; ii < m_AreaDataEx.quest[0].ext_bundle_url.Length; ++ii)
                    {
                        if (m_AreaDataEx.quest[0].ext_bundle_url[ii] == null)
                        {
                            continue;
                        }
                        if (m_AreaDataEx.quest[0].ext_bundle_url[ii] == string.Empty)
                        {
                            continue;
                        }

                        if (m_LPInfo.ContainsKey(l_QuestName[ii]) == true)
                        {
                            m_LPInfo[l_QuestName[ii]].gameObject.SetActive(true);
                        }
                    }
                }
            }
        }
        
        //モード切替ボタンの文字画像
        if (IsSelectExPage() == true)
        {
            if (mode == 0)
            {
                m_Sprites["ModeSwitch"].spriteName = "tx_q_mission_expert_btn1";
            }
            else
            {
                m_Sprites["ModeSwitch"].spriteName = "tx_q_mission_expert_btn0";
            }

            // Normal mode shows one switch image and expert mode another; the button only gets its
            // press animation when switching is possible.
            SetButtonAnim(true);
        }
        else
        {
            m_Sprites["ModeSwitch"].spriteName = "tx_q_mission_expert_btn2";
            SetButtonAnim(false);
        }

        //難易度設定
        SetGameLevel();

        //クエスト達成状態設定
        UpdateMissionState(mode);

        //クリックイベント
        Action<int> select_level = (level) =>
        {
            // Changing difficulty only refreshes the status icons and cursor for the mode captured
            // when SetPage ran; the rest of the page stays as drawn.
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

            m_SelectGameLevel = level;

            //クエスト達成状態設定
            UpdateMissionState(mode);

            //カーソル更新
            GameLevelCursorUpdate();
        };

        m_Click["Easy"].m_Action = () => { select_level(0); };

        m_Click["Normal"].m_Action = () => { select_level(1); };

        m_Click["Hard"].m_Action = () => { select_level(2); };

        // Starts the chosen quest when the cost at the current difficulty fits the player's hp,
        // otherwise opens the rest window whose callback leads to the shop.
        Action<int> select_mission = (quest_index) =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

            //選択したLP
            int l_CostLP = area_data.quest[quest_index].quest[m_SelectGameLevel].cost;
            // hp is cast to int and compared with the cost, so exactly enough is accepted.
            if (l_CostLP <= (int)dataContainer.UserBase.hp)
            {
                // The selection is written to shared state before the friend-select callback so
                // the next screen can read area, difficulty, quest and expert flag.
                dataContainer.QuestAreaSelectId = m_SelectArea;
                dataContainer.QuestRankSelectId = m_SelectGameLevel;
                dataContainer.QuestDataSelectId = quest_index;
                dataContainer.QuestExSelect = dataContainer.SelectAreaMode[m_SelectArea];
                if (m_ChangeSelectFriend != null)
                {
                    m_ChangeSelectFriend();
                }
            }
            else
            {
                // Only difficulty and area are saved before going to the shop; the chosen quest
                // index is not stored on this path.
                RestWindow l_RestWindow = new RestWindow();
                l_RestWindow.Open(() =>
                {
                    //ショップへ
                    dataContainer.QuestRankSelectId = m_SelectGameLevel;
                    dataContainer.QuestAreaSelectId = m_SelectArea;
                    if (m_ChangeShop != null)
                    {
                        m_ChangeShop();
                    }
                });

            }
        };

        m_Click["Quest1"].m_Action = () => { select_mission(0); };

        m_Click["Quest2"].m_Action = () => { select_mission(1); };

        m_Click["Quest3"].m_Action = () => { select_mission(2); };

        //モード切替
        Action select_mode = () =>
        {
            // Plays the cancel sound and does nothing when expert mode is not available.
            if (IsSelectExPage() == false)
            {
                CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
                return;
            }

            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

            // Toggles between 0 and 1, and SetPage then redraws and rebinds handlers for the new
            // mode.
            if (dataContainer.SelectAreaMode[m_SelectArea] == 0)
            {
                dataContainer.SelectAreaMode[m_SelectArea] = 1;
            }
            else
            {
                dataContainer.SelectAreaMode[m_SelectArea] = 0;
            }

            SetPage(dataContainer.SelectAreaMode[m_SelectArea]);

            if (ChangeMode != null)
            {
                // Reports the new mode with this page's Index so the caller can react to the
                // switch.
                ChangeMode(Index, dataContainer.SelectAreaMode[m_SelectArea]);
            }
        };

        m_Click["ModeSwitch"].m_Action = () => { select_mode(); };
    }

    /// <summary>
    /// Adds the scale animation to the mode switch button on first use and configures it from
    /// MyPageData; turning it off disables the component but keeps it.
    /// </summary>
    public void SetButtonAnim(bool amim_on)
    {
        UIButtonScale button_scale = m_Click["ModeSwitch"].gameObject.GetComponent<UIButtonScale>();
        if (amim_on == true)
        {
            if (button_scale == null)
            {
                button_scale = m_Click["ModeSwitch"].gameObject.AddComponent<UIButtonScale>(); ;
            }

            if (button_scale != null)
            {
                button_scale.enabled = true;
                button_scale.hover = MyPageData.m_ScaleHover;
                button_scale.pressed = MyPageData.m_ScalePressedReduction_S_2;
                button_scale.duration = MyPageData.m_ScaleDuration;
            }
        }
        else
        {
            if (button_scale != null)
            {
                button_scale.enabled = false;
            }
        }
    }

    //上部プレート読み込み情報
    private string m_TitlePlateFileName = string.Empty;
    /// <summary>
    /// Load number returned by the asset bundle manager for the title plate, passed back to it for
    /// Unload.
    /// </summary>
    int obj_load_no = Global.LoadInitialValue;

    //ラベル
    private Dictionary<string, UILabel> m_Labels = null;
    //スプライト
    private Dictionary<string, UISprite> m_Sprites = null;
    //スプライトナンバー
    private Dictionary<string, AtlasNumber> m_LPCostValue = null;

    [SerializeField] private Animator m_PrefabClearIcon;
    [SerializeField] private Animator m_PrefabCompleteIcon;

    //LP情報読み込み
    private Dictionary<string, string> m_LoadedObjectName = null;    //キー対オブジェクトのURL
    private Dictionary<string, GameObject> m_LoadedObject = null;    //キー対生成したオブジェクト

    //クリック
    private Dictionary<string, OnClickCallAction> m_Click = null;
    //カーソル
    [SerializeField] private GameObject m_PrefabCursor          = null;
    /// <summary>
    /// Cursor instance created once by Initialize under m_LevelPivot.
    /// </summary>
    private GameObject                  m_Cursor                = null;
    //各種難易度情報
    [SerializeField] private Transform  m_LevelPivot            = null;
    [SerializeField] private UISprite   m_AreaElement           = null;
    [SerializeField] private UITexture  m_TitlePlate            = null;
    [SerializeField] private Transform  m_Pivot                 = null;
    //LP情報読み込み
    private Dictionary<string, GameObject> m_LPInfo = null; //ダウンロードしたオブジェクト保存コンテナ
    /// <summary>
    /// Pending decoration names read by IsLPInfoLoadFinish; null and empty both count as finished.
    /// </summary>
    private List<string> m_Loading = null;    //ロード中のオブジェクト名

    /// <summary>
    /// Always in range of the current quest map after Initialize, because of the modulo wrap.
    /// </summary>
    private int m_SelectArea = 0;           //現在選択中のエリア
    private int m_SelectGameLevel = 0;   //現在選択中の難易度

    private QuestAreaContainer m_AreaData = null;    //選択中エリアのデータ
    private QuestAreaContainer m_AreaDataEx = null;  //選択中エリアのEXデータ

    /// <summary>
    /// In-flight title plate request; NamePlateLoading sets it to null after an error so the popup
    /// opens once per failure.
    /// </summary>
    private AssetBundleObjects m_TitlePlateObjects = null;

    /// <summary>
    /// Callbacks given to Initialize; either may be null, and each is checked before use.
    /// </summary>
    Action m_ChangeShop = null;
    Action m_ChangeSelectFriend = null;
}
