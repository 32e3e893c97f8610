/*
 * Drives a loto screen where the player picks one of six army tabs and draws from that army's
 * gacha. Initialize downloads a layout XML and keeps one LotoData entry that exists in the
 * server's gacha list, preferring the one whose id is the start gacha id. It then loads that
 * entry's atlas, its background, one card texture per army and a cursor, in a strict callback
 * chain, before it flags initialization as done. Begin wires the tab, summon, list, bonus-rate and
 * web-view buttons against that parsed data and shows the selected army. Switching tabs fades a
 * panel out, swaps the title and unit image, and fades back in, with the selection shared through
 * LotoMenu's MyArmyIndex and MyArmyType.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml;
using LitJson;
using Object = UnityEngine.Object;
using GachaListContainer = LitJson.CalreTo.GachaListContainer;

/// <summary>
/// Singleton menu reached through GetInstance, which can also set the start gacha id that later
/// picks the XML entry and the top button group.
/// </summary>
public class LotoMenuArmy : MenuBaseSingleton<LotoMenuArmy>
{
    /// <summary>
    /// Army type used when Begin first selects a tab. Awake assigns it from LotoMenu.MyArmyType, or
    /// 0 when that is -1, and a value set afterwards through the public setter replaces it; only
    /// this class can read it.
    /// </summary>
    public int StartArmyType
    {
        private get;
        set;
    }

    [SerializeField]
    private Transform m_BGPivot;

    [SerializeField]
    private Transform m_UnitPivot;

    /// <summary>
    /// Panel whose alpha the tab-switch fade tweens between its current value and 0 or 1.
    /// </summary>
    [SerializeField]
    private UIPanel m_FadePanel;
    /// <summary>
    /// Easing and duration of the fade to alpha 0 when a tab changes; m_FadeIn and m_FadeInSecond
    /// below drive the fade back to 1.
    /// </summary>
    public iTween.EaseType m_FadeOut;
    public float m_FadeOutSecond;

    public iTween.EaseType m_FadeIn;
    public float m_FadeInSecond;

    /// <summary>
    /// Data parsed from the chosen LotoData entry of the layout XML. Positions in m_ArmyParam are
    /// the army indices used by MyArmyIndex, m_UnitTextures, the title names and the cursor target.
    /// m_BonusRateText keeps inner XML markup and becomes popup text.
    /// </summary>
    private class GameParam
    {
        public ArmyParam[] m_ArmyParam;
        public String m_AtlasUrl;
        public String m_BGUrl;
        public String m_BonusRateText;
    }
    private GameParam m_GameParam;


    /// <summary>
    /// One ArmyTab: the army type matched against tab clicks, the single and ten-draw entries taken
    /// from the server gacha list (null when the id is absent there), and the card number whose
    /// image becomes the unit texture.
    /// </summary>
    private class ArmyParam
    {
        public int m_Type;
        public GachaListContainer m_Summon1;
        public GachaListContainer m_Summon10;
        public int m_CardNo;
    }

    /// <summary>
    /// -1 means no start gacha; any other value selects the LotoData entry in the XML and, through
    /// LotoDatas, the group id.
    /// </summary>
    int m_StartGachaId = -1;

    /// <summary>
    /// Group id looked up for m_StartGachaId; Begin activates the top button named "Army" plus this
    /// number, so -1 gives "Army-1".
    /// </summary>
    int m_Group = -1;

    /// <summary>
    /// Army index chosen by the last tab click; it is held across the fade-out and committed to
    /// MyArmyIndex in the completeOut step.
    /// </summary>
    int m_NextSelectArmyIndex;

    UIAtlas m_Atlas;
    GameObject m_BG;
    /// <summary>
    /// One texture per m_ArmyParam entry, in the same order; SetArmyUnit keeps only the selected
    /// one active.
    /// </summary>
    UITexture[] m_UnitTextures;
    GameObject m_Cursol;

    /// <summary>
    /// Filled in Awake and indexed by string keys throughout the class; a key the prefab doesn't
    /// provide makes the lookup throw KeyNotFoundException.
    /// </summary>
    Dictionary<string, UISprite> m_Sprites;
    Dictionary<string, OnClickCallAction> m_Clicks;
    Dictionary<string, BoxCollider> m_Colliders;

    /// <summary>
    /// m_IsInitializeEnd turns true only at the end of the load chain in Initialize; m_IsBeginEnd
    /// records that Begin ran, so End knows to destroy the object.
    /// </summary>
    bool m_IsInitializeEnd = false;
    bool m_IsBeginEnd = false;

    //-------------------
    // 外部
    public static LotoMenuArmy GetInstance()
    {
        // Passes -1, so an existing start gacha id stays unchanged.
        return GetInstance(-1);
    }

    public static LotoMenuArmy GetInstance(int gacha_id)
    {
        // A gacha_id of -1 leaves m_StartGachaId as it was and any other value replaces it, which
        // only affects an Initialize that runs afterwards.
        LotoMenuArmy instance = GetInstance("Prefabs/MyPage/Loto/LotoMenuArmy");
        if (gacha_id != -1)
        {
            instance.m_StartGachaId = gacha_id;
        }
        return instance;
    }

    //----------------------
    // Private
    void LoadXML(System.Action complete)
    {
        // Begin stops this wait icon, so it stays up through the whole load chain.
        WaitIcon.Go(0.8f);
        // On a communication error the handler from PopupError reruns LoadXML with the same
        // completion, so a retry resumes the same chain.
        dataContainer.Cm.setTask
        (
            dataContainer.Con.GetLayoutXml(
                "Loto/LotoMenuArmy.xml",
                (CalreTo.LordeNo.GetLayoutXmlResponse res) =>
                {
                    // A nonzero result code opens an error popup and returns without calling
                    // complete, so the load chain stops here and m_IsInitializeEnd stays false.
                    if (res.Rescode != 0)
                    {
                        PopupError.Open();
                        return;
                    }
                    // -------------------------------------------
                    // ここから↓にcallback書く
                    DecompressSwitching(res.XmlData);
                    // Runs only after parsing, so the next loader can read the URLs in
                    // m_GameParam.
                    if (complete != null)
                    {
                        complete();
                    }
                    // ここから↑にcallback書く
                    // -------------------------------------------
                },
                PopupError.GetHandler(() => { LoadXML(complete); }),
                null
            )
        );
    }

    /// <summary>
    /// Keeps only the UIAtlas component of the loaded bundle; Begin later assigns it to the
    /// sprites.
    /// </summary>
    void LoadAtlas(string path, System.Action complete)
    {
        AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry(
            path,
            (Object asset) =>
            {
                GameObject gobj = (GameObject)asset;
                m_Atlas = gobj.GetComponent<UIAtlas>();
                if (complete != null)
                {
                    complete();
                }
            },
            false,
            true
        );
    }

    void LoadBG(string path, System.Action complete)
    {
        AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry(
            path,
            (Object asset) =>
            {
                // A background from an earlier load is destroyed before the new one is placed
                // under m_BGPivot, so only one exists.
                if (m_BG != null)
                {
                    UnityEngine.Object.Destroy(m_BG);
                    m_BG = null;
                }
                m_BG = GameObject.Instantiate(asset, Vector3.zero, Quaternion.identity) as GameObject;
                m_BG.transform.SetParent(m_BGPivot, false);
                if (complete != null)
                {
                    complete();
                }
            },
            false,
            true
        );
    }

    void LoadCards(System.Action complete)
    {
        // Destroys textures from an earlier load; the array itself is replaced only after all new
        // loads finish.
        if (m_UnitTextures != null)
        {
            for (int i = 0; i < m_UnitTextures.Length; i++)
            {
                Object.Destroy(m_UnitTextures[i].gameObject);
                m_UnitTextures[i] = null;
            }
        }

        List<UITexture> texs = new List<UITexture>();
        List<string> paths = new List<string>();
        // Paths follow m_ArmyParam order, so texture i matches army index i. load reads paths[0]
        // without a check, so at least one army entry is needed.
        for (int i = 0; i < m_GameParam.m_ArmyParam.Length; i++)
        {
            paths.Add(Global.GetMImageUrl(m_GameParam.m_ArmyParam[i].m_CardNo, 0));
        }

        System.Action load = null;
        // Loads one bundle at a time: each callback removes the finished path and calls load again
        // until the list is empty. Example: three armies give three chained requests, and complete
        // runs after the third.
        load = () =>
        {
            AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry(
                paths[0],
                (Object asset) =>
                {
                    GameObject localGobj = GameObject.Instantiate(asset, Vector3.zero, Quaternion.identity) as GameObject;
                    localGobj.transform.SetParent(m_UnitPivot, false);
                    // Hidden until SetArmyUnit activates the selected army; every card is forced
                    // to 870 by 544.
                    localGobj.SetActive(false);
                    UITexture localTex = localGobj.GetComponent<UITexture>();
                    localTex.width = 870;
                    localTex.height = 544;
                    texs.Add(localTex);

                    paths.RemoveAt(0);
                    if (paths.Count != 0)
                    {
                        load();
                    }
                    else
                    {
                        m_UnitTextures = texs.ToArray();
                        if (complete != null)
                        {
                            complete();
                        }
                    }

                },
                false,
                true
            );
        };
        load();
    }

    void LoadCursol(System.Action complete)
    {
        if (m_Cursol != null)
        {
            Object.Destroy(m_Cursol);
            m_Cursol = null;
        }

        System.Action load = null;
        load = () =>
        {
            AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry(
                "LotoImage/Loto_class_cursor",
                (Object asset) =>
                {
                    // Placed under this menu first; ChangeArmyType then reparents it onto the
                    // selected tab sprite.
                    m_Cursol = GameObject.Instantiate(asset, Vector3.zero, Quaternion.identity) as GameObject;
                    m_Cursol.transform.SetParent(transform, false);

                    if (complete != null)
                    {
                        complete();
                    }
                },
                false,
                true
            );
        };
        load();
    }

    void ChangeProductList()
    {
        // Opens the product list for the ten-draw gacha of the currently selected army.
        MyPageTransControl.Instance.Trans("LotoProductListMenuID",
            m_GameParam.m_ArmyParam[LotoMenu.GetInstance().MyArmyIndex].m_Summon10.gacha_id);
    }


    void SetAtlas(UIAtlas atlas)
    {
        // Gives these army-specific sprites the atlas loaded from the XML URL; each name must be a
        // key in m_Sprites.
        String[] findSpriteNames = new String[]
        {
            "TabFencerImage",
            "TabSorcererImage",
            "TabLancerImage",
            "TabBerserkerImage",
            "TabTrooperImage",
            "TabArcherImage",
            "Frame",

            "ArmyTitle",

            "Phrase1",
            "Phrase2",
            "Phrase3",

            "BonusRateImage"
        };
        Array.ForEach(
            findSpriteNames,
            (String x) => { m_Sprites[x].atlas = atlas; }
        );
    }

    void SetAtlasCommon(UIAtlas atlas)
    {
        // The two summon buttons use the shared common atlas that Begin passes in, not the army
        // atlas.
        String[] findSpriteNames = new String[]
        {
            "Summon10Image",
            "Summon1Image"
        };
        Array.ForEach(
            findSpriteNames,
            (String x) => { m_Sprites[x].atlas = atlas; }
        );
    }

    void SetArmyTabClick()
    {
        // Each tab passes a fixed army type: Fencer 0, Lancer 1, Archer 2, Trooper 3, Sorcerer 4,
        // Berserker 5. These must agree with the type attributes in the XML and with the tabTypes
        // table in ChangeArmyType.
        m_Clicks["TabFencer"].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            ChangeArmyType(0);
        };
        m_Clicks["TabSorcerer"].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            ChangeArmyType(4);
        };
        m_Clicks["TabLancer"].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            ChangeArmyType(1);
        };
        m_Clicks["TabBerserker"].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            ChangeArmyType(5);
        };
        m_Clicks["TabTrooper"].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            ChangeArmyType(3);
        };
        m_Clicks["TabArcher"].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            ChangeArmyType(2);
        };
    }

    void ChangeArmyType(int army_type)
    {
        // The type is stored at once, while MyArmyIndex changes only after the fade-out.
        LotoMenu.GetInstance().MyArmyType = army_type;

        UISprite[] tabSprites = new UISprite[]
        {
            m_Sprites["TabFencerImage"],
            m_Sprites["TabSorcererImage"],
            m_Sprites["TabLancerImage"],
            m_Sprites["TabBerserkerImage"],
            m_Sprites["TabTrooperImage"],
            m_Sprites["TabArcherImage"]
        };
        string[] nearNames = new String[]
        {
            "tx_g_class_btn_fencer_",
            "tx_g_class_btn_sorcerer_",
            "tx_g_class_btn_lancer_",
            "tx_g_class_btn_berserker_",
            "tx_g_class_btn_trooper_",
            "tx_g_class_btn_archer_"
        };
        // Types listed in the same tab order as tabSprites; a tab gets its "on" sprite when its
        // type equals army_type. Example: army_type 4 lights only the second tab, Sorcerer.
        int[] tabTypes = new int[]
        {
            0,
            4,
            1,
            5,
            3,
            2
        };
        for (int i = 0; i < tabSprites.Length; i++)
        {
            tabSprites[i].spriteName = nearNames[i] + (army_type == tabTypes[i] ? "on" : "off");
        }


        // Index of the first ArmyParam with this type, or -1 when none has it.
        m_NextSelectArmyIndex = Array.FindIndex(
            m_GameParam.m_ArmyParam,
            (ArmyParam x) => { return (x.m_Type == army_type) ? true : false; }
        );

        String[] findSpriteNames = new String[]
        {
            "TabFencerImage",
            "TabSorcererImage",
            "TabLancerImage",
            "TabBerserkerImage",
            "TabTrooperImage",
            "TabArcherImage"
        };
        // The army index found above is also used as the position in this tab-order list, and the
        // cursor is reparented onto that tab sprite.
        m_Cursol.transform.SetParent(m_Sprites[findSpriteNames[m_NextSelectArmyIndex]].transform, false);

        // No fade runs when the index is unchanged, such as when Begin has just set MyArmyIndex
        // from the same type; Begin then sets the title and unit itself.
        if (m_NextSelectArmyIndex != LotoMenu.GetInstance().MyArmyIndex)
        {
            OnChangeFade("start");
        }
    }

    /// <summary>
    /// Receives each interpolated value from the iTween started in OnChangeFade.
    /// </summary>
    void OnFrameAlpha(float alpha)
    {
        m_FadePanel.alpha = alpha;
    }

    /// <summary>
    /// Three-step fade driven by iTween callbacks: "start" fades to 0 and its oncomplete calls this
    /// method with "completeOut", which commits the index and fades to 1, and that fade's
    /// oncomplete passes "completeIn".
    /// </summary>
    void OnChangeFade(String state)
    {
        Hashtable hash = new Hashtable();

        // Removes a running tween, so a click during a fade restarts from the panel's current
        // alpha instead of running two tweens at once.
        iTween tween = m_FadePanel.gameObject.GetComponent<iTween>();
        if (tween != null)
        {
            Destroy(tween);
        }

        switch (state)
        {
            case "start":
                // The summon, list and web buttons stay disabled from fade-out until completeIn,
                // so no draw starts against an index that is about to change.
                m_Colliders["Summon1"].enabled = false;
                m_Colliders["Summon10"].enabled = false;
                m_Colliders["ProductList"].enabled = false;
                m_Colliders["ProductListMini"].enabled = false;
                m_Colliders["WebViewButton"].enabled = false;

                hash.Add("from", m_FadePanel.alpha);
                hash.Add("to", 0.0f);
                hash.Add("time", m_FadeOutSecond);
                hash.Add("easetype", m_FadeOut);
                hash.Add("onupdate", "OnFrameAlpha");
                hash.Add("onupdatetarget", this.gameObject);
                hash.Add("oncomplete", "OnChangeFade");
                hash.Add("oncompletetarget", this.gameObject);
                hash.Add("oncompleteparams", "completeOut");

                iTween.ValueTo(m_FadePanel.gameObject, hash);
                break;

            case "completeOut":
                // Commits the pending index while the panel is fully faded out, then updates the
                // title and unit before fading back in.
                LotoMenu.GetInstance().MyArmyIndex = m_NextSelectArmyIndex;
                SetArmyTitle(LotoMenu.GetInstance().MyArmyIndex);
                SetArmyUnit(LotoMenu.GetInstance().MyArmyIndex);

                hash.Add("from", m_FadePanel.alpha);
                hash.Add("to", 1.0f);
                hash.Add("time", m_FadeInSecond);
                hash.Add("easetype", m_FadeIn);
                hash.Add("onupdate", "OnFrameAlpha");
                hash.Add("onupdatetarget", this.gameObject);
                hash.Add("oncomplete", "OnChangeFade");
                hash.Add("oncompletetarget", this.gameObject);
                hash.Add("oncompleteparams", "completeIn");

                iTween.ValueTo(m_FadePanel.gameObject, hash);
                break;

            case "completeIn":
                m_Colliders["Summon1"].enabled = true;
                m_Colliders["Summon10"].enabled = true;
                m_Colliders["ProductList"].enabled = true;
                m_Colliders["ProductListMini"].enabled = true;
                m_Colliders["WebViewButton"].enabled = true;
                break;
        }
    }

    /// <summary>
    /// army_index is a position in m_ArmyParam; this name table is in tab order and must have an
    /// entry at that index.
    /// </summary>
    void SetArmyTitle(int army_index)
    {
        string[] nearNames = new String[]
        {
            "fencer",
            "sorcerer",
            "lancer",
            "berserker",
            "trooper",
            "archer"
        };
        m_Sprites["ArmyTitle"].spriteName = "tx_g_class_title_" + nearNames[army_index];
    }

    void SetArmyUnit(int army_index)
    {
        // Activates only the texture at army_index; -1 or an out-of-range index leaves all of them
        // hidden.
        for (int i = 0; i < m_UnitTextures.Length; i++)
        {
            m_UnitTextures[i].gameObject.SetActive(i == army_index);
        }
    }


    /// <summary>
    /// Both buttons read MyArmyIndex at click time, so they follow the latest committed tab; each
    /// passes amount 1 to RunGacha and offers the shop when jewels run short.
    /// </summary>
    void SetSummonButtonClick()
    {
        m_Clicks["Summon10"].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

            GachaListContainer gacha_list = m_GameParam.m_ArmyParam[LotoMenu.GetInstance().MyArmyIndex].m_Summon10;
            ClickGachaButton(
                gacha_list,
                () => { RunGacha(gacha_list, 1); },
                () => { MyPageTransControl.Instance.Trans("ShopMenu", null); }
            );
        };

        m_Clicks["Summon1"].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

            GachaListContainer gacha_list = m_GameParam.m_ArmyParam[LotoMenu.GetInstance().MyArmyIndex].m_Summon1;
            ClickGachaButton(
                gacha_list,
                () => { RunGacha(gacha_list, 1); },
                () => { MyPageTransControl.Instance.Trans("ShopMenu", null); }
            );
        };
    }

    /// <summary>
    /// Sends the draw request; on the response it stores the results, preloads the drawn cards'
    /// bundles, refreshes MyPage and moves to LotoAnimMenu.
    /// </summary>
    void RunGacha(GachaListContainer gacha_list, int amount)
    {
        // Jewel balance expected after paying, computed before the request. Example: 50 jewels and
        // a price of 30 give 20.
        int prev_juel = dataContainer.UserBase.juel - gacha_list.value;
        int prev_money = dataContainer.UserBase.money;

        Action run_gacha_response = () =>
        {
            // Sets UserBase juel and money to the figures computed before the request, after
            // SetUserBase in the callback has run; the response's own values stay in GachaNewJuel
            // and GachaNewMoney.
            dataContainer.UserBase.juel = prev_juel;
            dataContainer.UserBase.money = prev_money;

            Action fade_after = () =>
            {
                FadeManager.Instance.Set(FadeManager.FadeColor.WHITE);
                FadeManager.Instance.Wait(false);

                // Captured now, so the return route from the animation reopens this menu with the
                // same start gacha and the army type that was selected.
                int start_id = m_StartGachaId;
                int prevSelectType = m_GameParam.m_ArmyParam[LotoMenu.GetInstance().MyArmyIndex].m_Type;
                Action shopped = () =>
                {
                    MyPageTransControl.Instance.Trans("ArmyLotoMenuTrans",
                        new MyPageTransControl.LOTO_ARMY_INFO(start_id, prevSelectType));
                };

                // Lets the animation screen draw again with the same gacha and amount, going
                // through the jewel check and confirmation first.
                Action gacha_exe = () =>
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

                    ClickGachaButton(
                        gacha_list,
                        () => { RunGacha(gacha_list, amount); },
                        () => { MyPageTransControl.Instance.Trans("ShopMenu", null); }
                    );
                };

                MyPageTransControl.Instance.Trans(
                    "LotoAnimMenu",
                    new MyPageTransControl.LOTO_ANIM_INFO(
                        shopped,
                        LotoMenuResultList.ResultType.Army,
                        LotoAnimMenu.LOTO_STONE.Rare,
                        dataContainer.GetRarest(dataContainer.GachaResultList),
                        gacha_exe
                    )
                );
            };
            // LotoAnimMenu opens only after GetMyPage calls back.
            LotoMenu.GetInstance().GetMyPage(fade_after);
        };

        WaitIcon.Go(0.8f);
        Action<CalreTo.LordeNo.RunGachaResponse> cb =
            (CalreTo.LordeNo.RunGachaResponse runGachaRes) =>
            {
                // -------------------------------------------
                // ここから↓にcallback書く
                dataContainer.GachaResultList = runGachaRes.GachaCardList.ToArray();
                Debug.Log("GachaResultList len =" + dataContainer.GachaResultList.Length);
                // Balances are taken from the first UserBase entry of the response.
                dataContainer.GachaNewJuel = runGachaRes.UserBase[0].juel;
                dataContainer.GachaNewMoney = runGachaRes.UserBase[0].money;
                dataContainer.GachaBonusItem = runGachaRes.PresentList.ToArray();
                dataContainer.SetUserBase(runGachaRes.UserBase[0]);
                dataContainer.IsReloadUserCardList = true;
                dataContainer.AdjustGachaAwake();
                // Bundle URLs for every drawn card are handed to a fresh AssetBundleLoader
                // instance, so loading starts before the transition.
                String[] urls_cards_miku_anim_manifest = new String[dataContainer.GachaResultList.Length];
                for (int i = 0; i < dataContainer.GachaResultList.Length; i++)
                {
                    urls_cards_miku_anim_manifest[i] = Global.GetMImageUrl(dataContainer.GachaResultList[i].cardno, 0);
                }
                AssetBundleLoader original_res = Resources.Load<AssetBundleLoader>("OnRom/MyPage/AssetBundleLoader");
                AssetBundleLoader bundleLoader = GameObject.Instantiate(original_res);
                bundleLoader.LoadAssetBundles(urls_cards_miku_anim_manifest, 0, true);
                run_gacha_response();
                // ここから↑にcallback書く
                // -------------------------------------------
            };

        MyPageConnectAPI.RunGacha.Request(gacha_list.gacha_id, amount, 0, cb);
    }

    /// <summary>
    /// Shows a purchase offer when the balance is below the price, otherwise a confirmation; gacha
    /// runs only after Yes on the confirmation, shop_ret only after Yes on the offer. Example: 20
    /// jewels against a price of 30 opens the shortage popup showing the count 20.
    /// </summary>
    void ClickGachaButton(GachaListContainer gacha_list, Action gacha, Action shop_ret)
    {
        if (dataContainer.UserBase.juel < gacha_list.value)
        {
            new PopupMessage.Builder().
                setText("[000000]ジュエルが不足しています。\n購入しますか？" + "\n\n[ff0000]現在の所持ジュエル：" + dataContainer.UserBase.juel + "個")
                .addButton(PopupButton.typeNo, null)
                .addButton(PopupButton.typeYes,
                            (PopupMessage x) => { x.close(); if (shop_ret != null) { shop_ret(); } }
                            )
                .open();
        }
        else
        {
            new PopupMessage.Builder().
                setTitle("召喚確認 ").
                setText("[ff0000]" + gacha_list.name + "[000000]をしますか？" +
                "\n[ff0000]ジュエル" + gacha_list.value + "個[000000]必要")
                .addButton(PopupButton.typeNo, null)
                .addButton(PopupButton.typeYes,
                            (PopupMessage x) => { x.close(); gacha(); }
                )
                .open();
        }
    }

    /// <summary>
    /// Runs only from Begin, so the buttons reflect the army selected then. A LotoWebView whose id
    /// matches either gacha id of that army supplies a URL fragment and a page number.
    /// </summary>
    void SetListAndWebButton()
    {
        String unique = String.Empty;

        int page = 0;

        if (dataContainer.LotoWebViews != null)
        {
            int gacha1_id = m_GameParam.m_ArmyParam[LotoMenu.GetInstance().MyArmyIndex].m_Summon1.gacha_id;
            int gacha10_id = m_GameParam.m_ArmyParam[LotoMenu.GetInstance().MyArmyIndex].m_Summon10.gacha_id;

            LotoMenuDataContainers.LotoWebView find = Array.Find(
                                                            dataContainer.LotoWebViews,
                                                            (LotoMenuDataContainers.LotoWebView x) => { return (x.id == gacha1_id || x.id == gacha10_id); }
                                                        );

            if (find != null)
            {
                unique = find.url;
                page = find.page;
            }
        }

        // With no fragment only the full product list button shows; an entry with an empty url
        // counts as no entry. Otherwise the mini list button and an info button that opens a web
        // view show.
        if (unique == String.Empty)
        {
            m_Clicks["ProductList"].gameObject.SetActive(true);
            m_Clicks["ProductListMini"].gameObject.SetActive(false);
            m_Clicks["WebViewButton"].gameObject.SetActive(false);
        }
        else
        {
            m_Clicks["ProductList"].gameObject.SetActive(false);
            m_Clicks["ProductListMini"].gameObject.SetActive(true);

            UISprite sprite = m_Clicks["WebViewButton"].GetComponent<UISprite>();
            if (sprite != null)
            {
                sprite.atlas = m_Atlas;
                sprite.spriteName = "tx_g_class_btn_info";
                sprite.MakePixelPerfect();
            }

            m_Clicks["WebViewButton"].gameObject.SetActive(true);
            m_Clicks["WebViewButton"].m_Action = () =>
            {
                // Stored so that Prev can close it; the close callback clears it again.
                MyWebViewObject = Global.CreateWebViewObject();
                // The URL is InfoURL followed by the found fragment, with &page=N added; in full
                // mode the close button is 90% of the screen width by 60, and hasRoot is
                // deactivated on entering and reactivated on leaving.
                MyWebViewObject.GetComponent<WebViewPopup>().
                Opening(
                    new WebViewPopup.InitialState()
                        .Set(
                            "レア召喚",
                            dataContainer.InfoURL + unique,
                            () => { MyWebViewObject = null; }
                        )
                        .SetURLParameter(String.Format("&page={0}", page))
                        .SetReceiver((string link) =>
                        {
                            // A link tapped in the page is handed to MainMenu.ChangeMenu, and the
                            // popup closes only when that call returns true.
                            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                            if (MainMenu.GetInstance().ChangeMenu(link, Manager))
                                MyWebViewObject.GetComponent<WebViewPopup>().Close();
                        })
                        .SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.9f), 60))
                        .SetFullModeAction(new WebViewPopup.InitialState.FullModeAction(
                            () => { Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false); },
                            () => { Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true); }
                        ))
                );
            };
        }
    }

    /// <summary>
    /// Only version "0.1" is parsed; any other version leaves m_GameParam as Initialize created it,
    /// with no army data.
    /// </summary>
    void DecompressSwitching(String xml_text)
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(xml_text);
        XmlElement rootNode = xmlDoc.DocumentElement;

        String version = rootNode["Version"].InnerText;
        if (version == "0.1")
        {
            DecompressXmlVer_0_1(xml_text);
        }
    }

    /// <summary>
    /// Parses the text again and chooses a LotoData entry whose id exists in the server gacha list;
    /// a later entry replaces an earlier one only when its id equals m_StartGachaId. Example: with
    /// a start id of -1, the first listed entry found in GachaList wins.
    /// </summary>
    void DecompressXmlVer_0_1(String xml_text)
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(xml_text);
        XmlElement rootNode = xmlDoc.DocumentElement;

        XmlNodeList aList = rootNode.GetElementsByTagName("LotoData");
        bool isParamSet = false;
        for (int i = 0; i < aList.Count; i++)
        {
            XmlNode aGachaNode = aList[i];

            // id
            XmlNode aIdNode = aGachaNode.Attributes["id"];
            // Entries without an id attribute are ignored.
            if (aIdNode == null)
            {
                continue;
            }
            int id = Int32.Parse(aIdNode.Value);
            // A LotoData entry passes when its id equals m_StartGachaId or no entry has been taken
            // yet.
            if (id != m_StartGachaId && isParamSet)
            {
                continue;
            }

            //-------------------------------------------------------
            // serverのガチャリスト
            if ((Array.Exists(dataContainer.GachaList, (GachaListContainer x) => { return x.gacha_id == id; })) == false)
            {
                // Entries whose id isn't in dataContainer.GachaList are skipped and never become
                // the chosen entry.
                continue;
            }

            //-------------------------------------------------------
            // m_GameParam
            m_GameParam = new GameParam();
            // The new GameParam above discards anything parsed from an earlier chosen entry; this
            // flag then blocks later entries unless they carry the start id.
            isParamSet = true;

            // マイパスURL
            XmlNode aMypathUrlNode = aGachaNode.SelectSingleNode("BG");
            if (aMypathUrlNode != null)
            {
                m_GameParam.m_BGUrl = aMypathUrlNode.InnerText;
            }

            // アトラスURL
            XmlNode aAtlasUrlNode = aGachaNode.SelectSingleNode("Atlas");
            if (aAtlasUrlNode != null)
            {
                m_GameParam.m_AtlasUrl = aAtlasUrlNode.InnerText;
            }

            XmlNode aBonusRateNode = aGachaNode.SelectSingleNode("BonusRate");
            if (aBonusRateNode != null)
            {
                // InnerXml keeps child markup, which the bonus-rate popup shows as its text.
                m_GameParam.m_BonusRateText = aBonusRateNode.InnerXml;
            }

            // アーミータブ
            XmlNodeList aArmyList = aGachaNode.SelectNodes("ArmyTab");
            // The array length is the ArmyTab count, but each tab is stored at its index
            // attribute, so document order doesn't matter; a tab skipped for an unparsable number
            // leaves its slot null.
            m_GameParam.m_ArmyParam = new ArmyParam[aArmyList.Count];
            for (int j = 0; j < aArmyList.Count; j++)
            {
                //----------------------
                // indexの取得
                int index;
                // Each of the five attributes must parse as an integer, or the whole tab is
                // skipped.
                if (int.TryParse(aArmyList[j].Attributes["index"].Value, out index) == false)
                {
                    continue;
                }

                //-----------------------
                // typeの取得
                int type;
                if (int.TryParse(aArmyList[j].Attributes["type"].Value, out type) == false)
                {
                    continue;
                }

                //----------------------
                // gacha1の取得
                int gacha1_id;
                if (int.TryParse(aArmyList[j].Attributes["gacha1_id"].Value, out gacha1_id) == false)
                {
                    continue;
                }

                // gacha10の取得
                int gacha10_id;
                if (int.TryParse(aArmyList[j].Attributes["gacha10_id"].Value, out gacha10_id) == false)
                {
                    continue;
                }

                //-----------------------
                // card_noの取得
                int card_no;
                if (int.TryParse(aArmyList[j].Attributes["card_no"].Value, out card_no) == false)
                {
                    continue;
                }

                //-----------------------
                // XMLデータに記述されたものだけを使用
                ArmyParam param = new ArmyParam();
                param.m_Type = type;
                // Array.Find returns null when the id isn't in GachaList.
                param.m_Summon1 = Array.Find(dataContainer.GachaList, (GachaListContainer x) => { return (x.gacha_id == gacha1_id); });
                param.m_Summon10 = Array.Find(dataContainer.GachaList, (GachaListContainer x) => { return (x.gacha_id == gacha10_id); });
                param.m_CardNo = card_no;

                m_GameParam.m_ArmyParam[index] = param;
            }
        }
    }

    //==============================
    // Function
    //----------------------
    // public
    public override void Initialize()
    {
        // A fresh GameParam, so a failed or non-0.1 parse leaves no army data from an earlier run.
        base.Initialize();
        m_GameParam = new GameParam();

        //-------
        // StartGachaIDから切り替えるべきgroupIDを決める。

        //ならんでるはずのものを探す
        LotoMenuDataContainers.LotoData findLotoData = dataContainer.LotoDatas.Find
            (
                (LotoMenuDataContainers.LotoData x) => { return (x.id == m_StartGachaId); }
            );

        // The group comes from the LotoData whose id is m_StartGachaId; when none is found it
        // stays -1.
        m_Group = -1;

        //ならんでるはずのものを探す
        if (findLotoData != null)
        {
            m_Group = findLotoData.groupId;
        }

        m_IsBeginEnd = false;
        m_IsInitializeEnd = false;
        // Strict load order: the XML, then the atlas and background from URLs the XML supplied,
        // then the cards, then the cursor. Each step starts in the previous step's callback, and
        // only the last sets m_IsInitializeEnd.
        LoadXML(
            () =>
            {
                LoadAtlas(
                    m_GameParam.m_AtlasUrl,
                    () =>
                    {
                        LoadBG(
                            m_GameParam.m_BGUrl,
                            () =>
                            {
                                LoadCards(
                                    () =>
                                    {
                                        LoadCursol(
                                            () =>
                                            {
                                                m_IsInitializeEnd = true;
                                            }
                                        );
                                    }
                                );
                            }
                        );
                    }
                );
            }
        );
    }

    public override bool IsInitializeEnd()
    {
        return m_IsInitializeEnd;
    }

    public override void Begin()
    {
        // Shows the object that Awake hid and stops the wait icon started by LoadXML.
        gameObject.SetActive(true);
        m_IsBeginEnd = true;
        WaitIcon.Stop();

        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Loto);

        LotoMenu.GetInstance().GetTopParts().SetActiveButton("Army" + m_Group.ToString());

        MenuStatusBar.GetInstance().SetMoneyJuelBar_Shop(() => { MyPageTransControl.Instance.Trans("ShopMenu", null); });

        //アトラスの確定
        SetAtlas(m_Atlas);
        //共通（１と１０のボタン）アトラスの確定
        SetAtlasCommon(LotoMenu.GetInstance().GetLotoAtlas("Loto_Bundle_Common"));

        // With no stored index, the first ArmyParam whose type is StartArmyType becomes the
        // selection.
        if (LotoMenu.GetInstance().MyArmyIndex == -1)
        {
            LotoMenu.GetInstance().MyArmyIndex = Array.FindIndex(
                m_GameParam.m_ArmyParam,
                (ArmyParam x) => { return (x.m_Type == StartArmyType) ? true : false; }
            );
        }

        // Tab sprites and the cursor are set before the click actions are assigned.
        ChangeArmyType(StartArmyType);
        SetArmyTabClick();
        SetSummonButtonClick();
        SetListAndWebButton();

        // The bonus popup shows the BonusRate markup from the chosen XML entry.
        m_Clicks["BonusRateButton"].m_Action = () =>
        {
            new PopupMessage.Builder().
                setTitle("おまけ排出率一覧").
                setText(m_GameParam.m_BonusRateText).
                addButton(PopupButton.typeOk, null).
                open();
        };

        m_Clicks["ProductList"].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            ChangeProductList();
        };
        
        m_Clicks["ProductListMini"].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            ChangeProductList();
        };


        // Shows the title and unit directly, since ChangeArmyType fades only when the index
        // changes.
        SetArmyTitle(LotoMenu.GetInstance().MyArmyIndex);
        SetArmyUnit(LotoMenu.GetInstance().MyArmyIndex);
    }

    public override void Terminate()
    {
        base.Terminate();
    }

    public override void End()
    {
        base.End();

        // The top parts are hidden even when Begin never ran; the object is destroyed only after
        // Begin.
        LotoMenu.GetInstance().GetTopParts().gameObject.SetActive(false);
        if (m_IsBeginEnd)
        {
            Destroy(this.gameObject);
        }
    }

    public override bool Prev()
    {
        // Back is refused while LotoMenu's alert window is open; an open web view is closed first
        // and consumes the back press.
        if (LotoMenu.GetInstance().IsOpenAlretMessageWindow()) { return false; }
        if (MyWebViewObject != null)
        {
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            MyWebViewObject.GetComponent<WebViewPopup>().Close();
            return true;
        }

        CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
        MyPageTransControl.Instance.Back();
        return true;
    }

    //================================
    // Unityイベント
    protected override void Awake()
    {
        base.Awake();
        // Collects child components into the dictionaries that every lookup uses, then hides the
        // object until Begin.
        m_Sprites = MyPageUtility.ListupComponent<UISprite>(this.gameObject, false);
        m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(this.gameObject, false);
        m_Colliders = MyPageUtility.ListupComponent<BoxCollider>(this.gameObject, false);

        // -1 in LotoMenu means no type has been chosen yet, which starts on type 0, the Fencer
        // tab.
        if (LotoMenu.GetInstance().MyArmyType == -1)
        {
            StartArmyType = 0;
        }
        else
        {
            StartArmyType = LotoMenu.GetInstance().MyArmyType;
        }

        this.gameObject.SetActive(false);
    }

    //-----------
    // Web
    GameObject MyWebViewObject = null;
}
