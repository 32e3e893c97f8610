/*
 * Builds and runs the limited-draw gacha menu, where the player can draw a single pull or a
 * ten-pull, each with its own remaining count. Initialize finds the single and ten-pull entries
 * for the requested gacha, then chains three asynchronous steps: fetch the layout XML, load any
 * missing atlases, and instantiate the background. Only after the last step does IsInitializeEnd
 * report ready. Begin then applies the sprites, counts, timer and button handlers. A draw goes
 * through CheckGachaWindow, LimitGacha and RunGacha, then moves to the animation menu. The two
 * gacha list fields are shared by every later step and are assumed non-null once Initialize passes
 * its check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml;
using Ionic.Zip;
using Ionic.Zlib;
using CalreTo.LordeNo;
using LitJson.CalreTo;

public class LotoMenuLimit : MenuBaseSingleton<LotoMenuLimit>
{
    /// <summary>
    /// Gacha id used to pick the draw family; -1 means none was requested. GetInstance() without an
    /// id leaves the last value in place.
    /// </summary>
    private int m_StartGachaId = -1;
    /// <summary>
    /// Group id of the matched gacha, passed to every TryOnceLotoData lookup and used to pick the
    /// top-bar button in Begin.
    /// </summary>
    private int m_Group = -1;

    /// <summary>
    /// One layout entry: which UI object gets which sprite from which atlas. Filled from the layout
    /// XML or from DefaultAtlasSetting.
    /// </summary>
    private class SpriteAsset
    {
        public string m_ObjectName;
        public string m_AtlasName;
        public string m_SpriteName;

        public SpriteAsset()
        : this(string.Empty, string.Empty, string.Empty)
        {
        }

        public SpriteAsset(string obj, string atlas, string sprite)
        {
            this.m_ObjectName = obj;
            this.m_AtlasName = atlas;
            this.m_SpriteName = sprite;
        }
    }

    /// <summary>
    /// Set by LoadXml's handlers before LoadAtlasListUp reads it. It may also be kept from an
    /// earlier Initialize when the XML offers no matching layout.
    /// </summary>
    private List<SpriteAsset> m_SpriteAssets = null;

    /// <summary>
    /// Atlases loaded by this menu, keyed by bundle path. These are only the ones that LotoMenu did
    /// not already hold.
    /// </summary>
    private Dictionary<string, UIAtlas> m_Atlas = null;
    /// <summary>
    /// These three maps come from MyPageUtility.ListupComponent in Awake and are looked up by
    /// object name, such as "Summon1".
    /// </summary>
    private Dictionary<string, OnClickCallAction> m_Clicks = null;
    private Dictionary<string, UILabel> m_Labels = null;
    private Dictionary<string, UISprite> m_Sprites = null;

    [SerializeField]
    private Transform m_BGPivot = null;
    private GameObject m_BG = null;

    /// <summary>
    /// Entry for the single-pull draw. Its bg_path, gacha_type and gacha_id drive the background,
    /// the timer and the layout choice.
    /// </summary>
    private GachaListContainer m_LimitGachaList = null;
    private GachaListContainer m_Limit10GachaList = null;

    /// <summary>
    /// Found in Begin by matching limit_id to the single-pull gacha id. When it is null, the
    /// countdown coroutine exits at once.
    /// </summary>
    private UserLimitData m_UserLimitData = null;

    /// <summary>
    /// Becomes true only after the XML, atlas and background steps have all finished.
    /// IsInitializeEnd waits on it.
    /// </summary>
    private bool m_IsBGLoaded = false;
    private bool m_IsSingleGachaWait;

    private UILabel m_UpdateLabel = null;

    /// <summary>
    /// The open web view popup, or null. Prev checks it so that Back closes the popup before it
    /// leaves the menu.
    /// </summary>
    private GameObject MyWebViewObject = null;

    public LotoMenuLimit()
    {
        // nop.
    }

    public static LotoMenuLimit GetInstance()
    {
        return GetInstance(-1);
    }

    /// <summary>
    /// When gacha_id is -1, any earlier start id is kept. Any other value replaces it, so the next
    /// Initialize targets that gacha.
    /// </summary>
    public static LotoMenuLimit GetInstance(int gacha_id)
    {
        LotoMenuLimit menu_limit = LotoMenuLimit.GetInstance("Prefabs/MyPage/Loto/LimitLotoMenu");
        if (gacha_id != -1)
        {
            menu_limit.m_StartGachaId = gacha_id;
        }
        return menu_limit;
    }

    protected override void Awake()
    {
        base.Awake();

        // Collects the clickable, label and sprite components once. The object stays hidden until
        // Begin activates it.
        m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(this.gameObject, false);
        m_Labels = MyPageUtility.ListupComponent<UILabel>(this.gameObject, false);
        m_Sprites = MyPageUtility.ListupComponent<UISprite>(this.gameObject, false);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Resolves both draw lists, then starts the load chain. It must run before Begin, because
    /// Begin dereferences both lists without checks.
    /// </summary>
    public override void Initialize()
    {
        m_LimitGachaList = null;
        m_Limit10GachaList = null;

        // Looks up the requested id among the known draws. When m_StartGachaId is -1, no entry is
        // expected to match.
        LotoMenuDataContainers.LotoData data = dataContainer.LotoDatas.Find(
            x =>
            {
                return x.id == m_StartGachaId;
            }
        );
        m_Group = -1;
        if (data != null)
        {
            m_Group = data.groupId;
        }

        // With no matched entry, the code tries the families in order: beginner, then advanced,
        // then limit. With ||, a failed single-pull lookup skips the ten-pull lookup and falls to
        // the next family. That next family then reassigns both out fields. If every family fails,
        // the lists hold whatever the last calls wrote.
        if(data == null)
        {
            // 修行ガチャ
            if (!LotoMenu.TryOnceLotoData((int)GachaType.BeginnerLoto1, m_Group, out m_LimitGachaList)
                || !LotoMenu.TryOnceLotoData((int)GachaType.BeginnerLoto10, m_Group, out m_Limit10GachaList))
            {
                // 仕官ガチャ
                if (!LotoMenu.TryOnceLotoData((int)GachaType.AdvancedLoto1, m_Group, out m_LimitGachaList)
                    || !LotoMenu.TryOnceLotoData((int)GachaType.AdvancedLoto10, m_Group, out m_Limit10GachaList))
                {
                    // 免許ガチャ
                    if (LotoMenu.TryOnceLotoData((int)GachaType.LimitLoto1, m_Group, out m_LimitGachaList)
                        && LotoMenu.TryOnceLotoData((int)GachaType.LimitLoto10, m_Group, out m_Limit10GachaList))
                    {
                        Debug.Log("is Limit Gacha");
                    }
                }
                else
                {
                    Debug.Log("is Advanced Gacha");
                }
            }
            else
            {
                Debug.Log("is Beginner Gacha");
            }
        }
        else
        {
            // With a matched entry, only its family is tried, and both lookups always run. A
            // failure is only logged, so the null check below is what stops the menu.
            if(data.type == (int)GachaType.BeginnerLoto1 || data.type == (int)GachaType.BeginnerLoto10)
            {
                if (!LotoMenu.TryOnceLotoData((int)GachaType.BeginnerLoto1, m_Group, out m_LimitGachaList))
                {
                    Debug.Log("not once BeginnerLoto1");
                }
                if (!LotoMenu.TryOnceLotoData((int)GachaType.BeginnerLoto10, m_Group, out m_Limit10GachaList))
                {
                    Debug.Log("not once BeginnerLoto10");
                }
            }
            else if(data.type == (int)GachaType.AdvancedLoto1 || data.type == (int)GachaType.AdvancedLoto10)
            {
                if (!LotoMenu.TryOnceLotoData((int)GachaType.AdvancedLoto1, m_Group, out m_LimitGachaList))
                {
                    Debug.Log("not once AdvancedLoto1");
                }
                if (!LotoMenu.TryOnceLotoData((int)GachaType.AdvancedLoto10, m_Group, out m_Limit10GachaList))
                {
                    Debug.Log("not once AdvancedLoto10");
                }
            }
            else if(data.type == (int)GachaType.LimitLoto1 || data.type == (int)GachaType.LimitLoto10)
            {
                if (!LotoMenu.TryOnceLotoData((int)GachaType.LimitLoto1, m_Group, out m_LimitGachaList))
                {
                    Debug.Log("not once LimitLoto1");
                }
                if (!LotoMenu.TryOnceLotoData((int)GachaType.LimitLoto10, m_Group, out m_Limit10GachaList))
                {
                    Debug.Log("not once LimitLoto10");
                }
            }
        }

        // Both lists are needed from here on. Without them loading never starts, m_IsBGLoaded
        // stays false, IsInitializeEnd never reports ready, and an error leads to the title.
        m_IsBGLoaded = false;
        if (m_LimitGachaList == null || m_Limit10GachaList == null)
        {
            PopupError.Open();
            return;
        }

        m_IsBGLoaded = false;
        // The three loads are nested callbacks, so they run strictly in order. Atlas discovery
        // needs m_SpriteAssets from the XML step, and the background needs nothing from the
        // atlases but is loaded last.
        this.LoadXml(() =>
        {
            this.LoadAtlasListUp(() =>
            {
                this.LoadStart(() =>
                {
                    m_IsBGLoaded = true;
                });
            });
        });
    }

    /// <summary>
    /// Builds the list of atlas bundles to fetch. Duplicates are dropped, and any atlas that
    /// LotoMenu already provides is skipped. For example, eight sprites that all name the same
    /// atlas, not yet held by LotoMenu, give one load. The atlas map is reset here, so atlases from
    /// a previous run are not kept.
    /// </summary>
    private void LoadAtlasListUp(System.Action complete)
    {
        List<string> load_atlas_list = new List<string>();
        for (int i = 0; i < this.m_SpriteAssets.Count; ++i)
        {
            string atlas_name = this.m_SpriteAssets[i].m_AtlasName;
            if (load_atlas_list.Contains(atlas_name))
            {
                continue;
            }

            if (LotoMenu.GetInstance().GetLotoAtlas(atlas_name) != null)
            {
                continue;
            }

            load_atlas_list.Add(atlas_name);
        }

        m_Atlas = new Dictionary<string, UIAtlas>();
        this.LoadAtlas(load_atlas_list, complete);
    }

    /// <summary>
    /// Loads atlases one at a time, recursing until the list is empty. It removes the first name
    /// from the caller's list each time, so the list is consumed. An empty or null list calls
    /// complete at once.
    /// </summary>
    private void LoadAtlas(List<string> atlas_names, System.Action complete)
    {
        if (atlas_names == null || atlas_names.Count == 0)
        {
            if (complete != null)
            {
                complete();
            }

            return;
        }

        // The wait icon is not stopped here. It stays up until LoadStart's callback stops it.
        WaitIcon.Go(0.0f);
        string path = atlas_names[0];
        AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry(path, (UnityEngine.Object asset) =>
        {
            GameObject atlas_prefab = (GameObject)asset;
            UIAtlas atlas = atlas_prefab.GetComponent<UIAtlas>();
            // A bundle without a UIAtlas component is not stored. SetAtlas then skips sprites that
            // depend on it.
            if (atlas != null && !m_Atlas.ContainsKey(path))
            {
                m_Atlas.Add(path, atlas);
            }

            atlas_names.RemoveAt(0);
            this.LoadAtlas(atlas_names, complete);
        });
    }

    /// <summary>
    /// Loads the background bundle named by the single-pull entry and places it under m_BGPivot.
    /// </summary>
    private void LoadStart(System.Action complete)
    {
        WaitIcon.Go(0.0f);
        string bg_path = m_LimitGachaList.bg_path;

        AssetBundleLoadAuto.GetInstance().LoadStartDefaultRetry(bg_path, (UnityEngine.Object asset) =>
        {
            WaitIcon.Stop();
            // Destroys the background from an earlier Initialize so that repeated visits do not
            // stack copies.
            if (m_BG != null)
            {
                GameObject.Destroy(m_BG);
            }
            m_BG = (GameObject)GameObject.Instantiate(asset, Vector3.zero, Quaternion.identity);
            UITexture BGTexture = m_BG.GetComponent<UITexture>();
            if (BGTexture != null)
            {
                BGTexture.MakePixelPerfect();
            }

            // Passing false keeps the prefab's local transform relative to the pivot instead of
            // its world position.
            m_BG.transform.SetParent(m_BGPivot, false);

            if (complete != null)
            {
                complete();
            }
        });
    }

    public override bool IsInitializeEnd()
    {
        // Readiness also requires a non-empty user card list, so the menu waits even after its own
        // loads finish.
        if (dataContainer.UserCardList == null || dataContainer.UserCardList.Length == 0)
        {
            return false;
        }

        return m_IsBGLoaded;
    }

    /// <summary>
    /// Shows the menu and fills it from the loaded data. It relies on Initialize having passed its
    /// null check and finished loading.
    /// </summary>
    public override void Begin()
    {
        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Loto);

        this.gameObject.SetActive(true);

        WaitIcon.Stop();

        // The button name is "Limit" plus the group. For example, group 3 gives "Limit3", and
        // group -1 gives "Limit-1".
        LotoMenu.GetInstance().GetTopParts().SetActiveButton("Limit" + m_Group.ToString());

        MenuStatusBar.GetInstance().SetMoneyJuelBar_Shop(() =>
        {
            MyPageTransControl.Instance.Trans("ShopMenu");
        });

        // Finds the user's limit record for the single-pull gacha. The countdown depends on it.
        m_UserLimitData = dataContainer.GachaLimitList.Find(x => x.userLimit.limit_id == m_LimitGachaList.gacha_id);

        // Generic sprites are applied first. The Summon1 and Summon10 assignments below then
        // overwrite those buttons with the open or closed art.
        this.SetAtlas();

        // Summon1とSummon1_closeを置き換えて表示する
        SpriteAsset sp_sn1 = m_SpriteAssets.Find(x => {
            // A positive remaining count picks the layout entry named "Summon1", and zero or less
            // picks "Summon1_close". Either way, the art goes onto the "Summon1" sprite.
            return x.m_ObjectName == (m_LimitGachaList.gacha_limit > 0 ? "Summon1" : "Summon1_close");
        });

        m_SpriteAssets.ForEach(x =>
        {
            Debug.Log(x.m_ObjectName);
        });

        if(sp_sn1 != null)
        {
            // LotoMenu's own atlas is preferred, and this menu's loaded atlas is the fallback.
            m_Sprites["Summon1"].atlas = LotoMenu.GetInstance().GetLotoAtlas(sp_sn1.m_AtlasName) ?? m_Atlas[sp_sn1.m_AtlasName];
            m_Sprites["Summon1"].spriteName = sp_sn1.m_SpriteName;
        }

        SpriteAsset sp_sn10 = m_SpriteAssets.Find(x => {
            return x.m_ObjectName == (m_Limit10GachaList.gacha_limit > 0 ? "Summon10" : "Summon10_close");
        });
        if(sp_sn10 != null)
        {
            m_Sprites["Summon10"].atlas = LotoMenu.GetInstance().GetLotoAtlas(sp_sn10.m_AtlasName) ?? m_Atlas[sp_sn10.m_AtlasName];
            m_Sprites["Summon10"].spriteName = sp_sn10.m_SpriteName;
        }

        // Exactly one of the two timer sprites is shown. The limit type uses the second one, and
        // m_UpdateLabel must point at the matching label before the coroutine starts.
        m_Sprites["Timer1"].gameObject.SetActive(m_LimitGachaList.gacha_type != (int)GachaType.LimitLoto1);
        m_Sprites["Timer2"].gameObject.SetActive(m_LimitGachaList.gacha_type == (int)GachaType.LimitLoto1);
        m_UpdateLabel = m_LimitGachaList.gacha_type == (int)GachaType.LimitLoto1 ? m_Labels["TimerValue2"] : m_Labels["TimerValue1"];
        StartCoroutine(LimitTimeUpdate());

        // Only these types move the banner. Any other type keeps the prefab position.
        switch ((GachaType)m_LimitGachaList.gacha_type)
        {
            case GachaType.BeginnerLoto1:
            case GachaType.AdvancedLoto1:
                m_Sprites["LeftBanner"].transform.localPosition = new Vector3(-477.0f, 192.0f,0.0f);
                break;
            case GachaType.LimitLoto1:
                m_Sprites["LeftBanner"].transform.localPosition = new Vector3(-568.0f, 244.0f, 0.0f);
                break;
        }

        // The count label uses one color while draws remain and another at zero or below.
        m_Labels["Rest1Value"].color = m_LimitGachaList.gacha_limit > 0
                                     ? new Color32(52, 226, 0, 255)
                                     : new Color32(227, 0, 1, 255);
        m_Labels["Rest1Value"].text = m_LimitGachaList.gacha_limit.ToString();
        m_Labels["Rest10Value"].color = m_Limit10GachaList.gacha_limit > 0
                                      ? new Color32(52, 226, 0, 255)
                                      : new Color32(227, 0, 1, 255);
        m_Labels["Rest10Value"].text = m_Limit10GachaList.gacha_limit.ToString();

        this.SetListAndWebButton();

        // ラインナップ
        m_Clicks["ProductList"].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            MyPageTransControl.Instance.Trans("LotoProductListMenuID", m_Limit10GachaList.gacha_id);
        };

        m_Clicks["ProductListMini"].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            MyPageTransControl.Instance.Trans("LotoProductListMenuID", m_Limit10GachaList.gacha_id);
        };

        OnClickCallAction click;
        // １回引く
        if (m_Clicks.TryGetValue("Summon1", out click))
        {
            // The handler reads the field at click time, so a count lowered by RunGacha is
            // honoured on the next tap. The Rest labels, however, are only set in Begin.
            click.m_Action = () =>
            {
                // When no draws remain, the handler only plays the cancel sound.
                if (m_LimitGachaList.gacha_limit > 0)
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

					// 課金通貨足りない場合は専用のやつ
					CheckGachaWindow(m_LimitGachaList, () =>
					{
						this.LimitGacha(m_LimitGachaList, 1);
					}, GetInstance(m_StartGachaId));
				}
                else
                {
                    CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
                }
            };
        }

        // 10回引く
        if (m_Clicks.TryGetValue("Summon10", out click))
        {
            // This handler follows the same flow as the single pull, but checks and draws against
            // the ten-pull entry.
            click.m_Action = () =>
            {
                if (m_Limit10GachaList.gacha_limit > 0)
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

					// 課金通貨足りない場合は専用のやつ
					CheckGachaWindow(m_Limit10GachaList, () =>
					{
						this.LimitGacha(m_Limit10GachaList, 1);
					}, GetInstance(m_StartGachaId));
				}
                else
                {
                    CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
                }
            };
        }


        //////////////////////////////
        // チュートリアル
        bool tutorial = MyPageTutorialData.Get(MyPageTutorialData.TutorialType.GachaTop);
        // When the gacha-top tutorial flag is not set, the tutorial is advanced from here.
        if (!tutorial)
        {
            MyPageTutorialManager.Forward(MyPageTutorialManager.Type.Gacha);
        }
        //////////////////////////////
    }

    /// <summary>
    /// Applies each layout entry to the sprite with the same object name. Entries with no such
    /// sprite, or whose atlas is in neither source, are skipped. An empty sprite name keeps the
    /// prefab's sprite but still swaps the atlas and resizes it.
    /// </summary>
    private void SetAtlas()
    {
        for (int i = 0; i < m_SpriteAssets.Count; ++i)
        {
            SpriteAsset spr_ass = m_SpriteAssets[i];
            UISprite item;
            if (!m_Sprites.TryGetValue(spr_ass.m_ObjectName, out item))
            {
                continue;
            }

            UIAtlas atlas = LotoMenu.GetInstance().GetLotoAtlas(spr_ass.m_AtlasName);
            if (atlas == null)
            {
                if (!m_Atlas.TryGetValue(spr_ass.m_AtlasName, out atlas))
                {
                    continue;
                }
            }

            item.atlas = atlas;
            if (!string.IsNullOrEmpty(spr_ass.m_SpriteName))
            {
                item.spriteName = spr_ass.m_SpriteName;
            }
            item.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Chooses between the full product-list button and the pair of a mini list button and a web
    /// view button. The choice depends on whether a web view entry matches either gacha id.
    /// </summary>
    private void SetListAndWebButton()
    {
        string unique = string.Empty;
        int page = 0;
        
        if (dataContainer.LotoWebViews != null)
        {
            Predicate<LotoMenuDataContainers.LotoWebView> search = x =>
            {
                return x.id == m_LimitGachaList.gacha_id || x.id == m_Limit10GachaList.gacha_id;
            };
            // Array.Find returns the first entry that matches either the single or the ten-pull
            // id.
            LotoMenuDataContainers.LotoWebView lotoWebContainer = Array.Find(dataContainer.LotoWebViews, search);
            if (lotoWebContainer != null)
            {
                unique = lotoWebContainer.url;
                page = lotoWebContainer.page;
            }
        }

        // A missing entry, or one with an empty URL, shows only the full product-list button.
        if (unique == string.Empty)
        {
            this.ActiveClick("ProductList", true);
            this.ActiveClick("ProductListMini", false);
            this.ActiveClick("WebViewButton", false);
        }
        else
        {
            this.ActiveClick("ProductList", false);
            this.ActiveClick("ProductListMini", true);
            this.ActiveClick("WebViewButton", true);

            m_Clicks["WebViewButton"].m_Action = () =>
            {
                // Each tap creates a new popup object. The close callback clears the field that
                // Prev relies on.
                MyWebViewObject = Global.CreateWebViewObject();
                MyWebViewObject.GetComponent<WebViewPopup>().Opening(
                    new WebViewPopup.InitialState()
                        .Set("限定召喚", dataContainer.InfoURL + unique, () =>
                        {
                            MyWebViewObject = null;
                        })
                        .SetURLParameter(string.Format("&page={0}", page))
                        .SetReceiver((string link) =>
                        {
                            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                            // A link from the page is treated as a menu name. The popup closes
                            // only when ChangeMenu accepts it.
                            if (MainMenu.GetInstance().ChangeMenu(link, Manager))
                            { 
                                MyWebViewObject.GetComponent<WebViewPopup>().Close();
                            }
                        })
                        .SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)((Screen.width * 0.9f)), 60, 0))
                        .SetFullModeAction(new WebViewPopup.InitialState.FullModeAction(
                            () =>
                            {
                                // These two callbacks hide the main menu root on entering full
                                // mode and show it again on leaving.
                                Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false);
                            },
                            () =>
                            {
                                Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true);
                            })));
            };
        }
    }

    /// <summary>
    /// Names that were not collected in Awake are ignored instead of throwing.
    /// </summary>
    private void ActiveClick(string obj_name, bool active)
    {
        if (!m_Clicks.ContainsKey(obj_name))
        {
            return;
        }
        m_Clicks[obj_name].gameObject.SetActive(active);
    }

    /// <summary>
    /// Stops the countdown coroutine started in Begin.
    /// </summary>
    public override void Terminate()
    {
        this.StopAllCoroutines();
    }

    public override void End()
    {
        LotoMenu.GetInstance().GetTopParts().gameObject.SetActive(false);

        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns false while LotoMenu shows an alert window. Otherwise it closes an open web view
    /// first, and only when none is open does it go back.
    /// </summary>
    public override bool Prev()
    {
        if (LotoMenu.GetInstance().IsOpenAlretMessageWindow())
        {
            return false;
        }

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

    /// <summary>
    /// Refreshes the countdown every frame until the limit record reports it is over. At one day or
    /// more, it shows days and hours. Below that, it shows hours when positive, and minutes, with a
    /// negative minute count shown as zero. For example, 1 day 3 h 20 m shows days and hours only,
    /// and 2 h 5 m shows hours and minutes. Under one hour, the label is tinted as well.
    /// </summary>
    private IEnumerator LimitTimeUpdate()
    {
        if (m_UserLimitData == null)
        {
            yield break;
        }
        
        for (;;)
        {
            TimeSpan limit = m_UserLimitData.GetElapsedTime();
            string limit_text = string.Empty;
            if (limit.Days > 0)
            {
                limit_text += limit.Days.ToString() + "日";
                limit_text += limit.Hours.ToString() + "時間";
            }
            else
            {
                if (limit.Hours > 0)
                {
                    limit_text += limit.Hours.ToString() + "時間";
                }
                else
                {
                    // The tint is never reset in this loop, so it stays once set.
                    m_UpdateLabel.color = new Color32(255, 120, 120, 255);
                }

                if (limit.Minutes < 0)
                {
                    limit_text += "0分";
                }
                else
                {
                    limit_text += limit.Minutes.ToString() + "分";
                }
            }

            m_UpdateLabel.text = limit_text;
            if (m_UserLimitData.IsLimitOver())
            {
                yield break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Guards a draw with popups. A null list does nothing. Too little juel offers a move to the
    /// shop. Otherwise, a confirmation popup with the name and cost runs gacha only on Yes.
    /// </summary>
    private void CheckGachaWindow(GachaListContainer gacha_list, System.Action gacha, MenuBase shop_ret)
    {
        if (gacha_list == null)
        {
            return;
        }

        // 現在の所持が必要ジュエルに足りない場合
        if (dataContainer.UserBase.juel < gacha_list.value)
        {
            // The check is strictly less-than. For example, 300 held against a cost of 300 goes on
            // to the confirmation.
            new PopupMessage.Builder().
                setText("[000000]ジュエルが不足しています。\n購入しますか？\n\n[ff0000]現在の所持ジュエル：" + dataContainer.UserBase.juel + "個")
                .addButton(PopupButton.typeNo, null)
                .addButton(PopupButton.typeYes, (PopupMessage x) =>
                {
                    x.close();
                    MyPageTransControl.Instance.Trans("ShopMenu");
                })
                .open();
            return;
        }

        //確認ポップアップ
        new PopupMessage.Builder()
                .setTitle("召喚確認")
                .setText("[ff0000]" + gacha_list.name + "[000000]をしますか？\n" + "[ff0000]ジュエル" + gacha_list.value + "個[000000]必要")
                .addButton(PopupButton.typeNo, null)
                .addButton(PopupButton.typeYes, (PopupMessage x) =>
                {
                    x.close();
                    gacha();
                })
                .open();
        return;
    }

    /// <summary>
    /// Sends the draw request and handles its response. gachaFunc is built as a delegate and
    /// invoked once immediately.
    /// </summary>
    private void RunGacha(int gacha_list_id, int amount, System.Action run_gacha_response)
    {
        System.Action gachaFunc = null;
        gachaFunc = () =>
        {
            WaitIcon.Go(0.8f);
            System.Action<CalreTo.LordeNo.RunGachaResponse> on_response = (CalreTo.LordeNo.RunGachaResponse runGachaRes) =>
            {
                // Results and currency come from the first UserBase entry of the response.
                // GachaNewJuel and GachaNewMoney are stored before SetUserBase replaces the user
                // base.
                dataContainer.GachaResultList = runGachaRes.GachaCardList.ToArray();
                dataContainer.GachaNewJuel = runGachaRes.UserBase[0].juel;
                dataContainer.GachaNewMoney = runGachaRes.UserBase[0].money;
                dataContainer.SetUserBase(runGachaRes.UserBase[0]);

                // Only the entry whose id matches gets the server's new remaining count. Any other
                // id changes neither list.
                if (gacha_list_id == m_LimitGachaList.gacha_id)
                {
                    m_LimitGachaList.gacha_limit = runGachaRes.GachaLimit;
                }
                else if (gacha_list_id == m_Limit10GachaList.gacha_id)
                {
                    m_Limit10GachaList.gacha_limit = runGachaRes.GachaLimit;
                }
                else
                {
                }

                dataContainer.IsReloadUserCardList = true;
                dataContainer.AdjustGachaAwake();

                // Starts loading the image bundle of each drawn card, one URL per result, before
                // the caller's continuation runs.
                AssetBundleLoader loader = Resources.Load<AssetBundleLoader>("OnRom/MyPage/AssetBundleLoader");
                AssetBundleLoader loader_ins = Instantiate(loader);
                string[] urlList = new string[dataContainer.GachaResultList.Length];
                for (int i = 0; i < dataContainer.GachaResultList.Length; ++i)
                {
                    urlList[i] = Global.GetMImageUrl(dataContainer.GachaResultList[i].cardno, 0);
                }
                loader_ins.LoadAssetBundles(urlList, 0);

                run_gacha_response();
            };
            MyPageConnectAPI.RunGacha.Request(gacha_list_id, amount, 0, on_response);
        };
        gachaFunc();
    }

    /// <summary>
    /// Runs a draw for the given entry. After the response, it restores the currency values and
    /// moves to the draw animation.
    /// </summary>
    private void LimitGacha(GachaListContainer gacha_list, int amount)
    {
        if(gacha_list == null)
        {
            new PopupMessage.Builder().
                setText("エラーが発生しました。")
                .addButton(PopupButton.typeOk, null)
                .open();
            return;
        }

        // The snapshot is taken before the request. For example, with 500 juel and a cost of 300,
        // juel is set to 200 after the response, regardless of what SetUserBase wrote.
        int prev_juel = dataContainer.UserBase.juel - gacha_list.value;
        int prev_money = dataContainer.UserBase.money;
        System.Action gacha_end = () =>
        {
            dataContainer.UserBase.juel = prev_juel;
            dataContainer.UserBase.money = prev_money;

            // 呼び出し元に戻るHandler
            System.Action return_act = () =>
            {
                MyPageTransControl.Instance.Back();
            };

            // The animation menu's retry goes through the same confirmation and recurses into
            // LimitGacha with the same entry and amount.
            System.Action retry = () =>
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

                var shop_ret = LotoMenuResultList.GetInstance();
                this.CheckGachaWindow(gacha_list, () =>
                {
                    LimitGacha(gacha_list, amount);
                },
                shop_ret);
            };

            // Runs after LotoMenu.GetMyPage calls back. It fades to white and opens the animation
            // with the rarest result card.
            System.Action OnSummonStoneEnd = () =>
            {
                FadeManager.Instance.Set(FadeManager.FadeColor.WHITE);
                FadeManager.Instance.Wait(false);
                MyPageTransControl.Instance.Trans("LotoAnimMenu", new MyPageTransControl.LOTO_ANIM_INFO(return_act, LotoMenuResultList.ResultType.Limit, LotoAnimMenu.LOTO_STONE.Rare, dataContainer.GetRarest(dataContainer.GachaResultList), retry));
            };

            LotoMenu.GetInstance().GetMyPage(OnSummonStoneEnd);
        };

		this.RunGacha(gacha_list.gacha_id, amount, gacha_end);
    }

    /// <summary>
    /// Requests the layout XML. A Rescode of 0 parses it, and any other code falls back to the
    /// built-in layout. complete runs after either path.
    /// </summary>
    private void LoadXml(System.Action complete)
    {
        System.Action get_xml = null;
        get_xml = delegate()
        {
            WaitIcon.Go(0.8f);
            dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml(
                "Loto/LotoMenuLimit.xml",
                //次の通信処理のハンドラを指定
                (CalreTo.LordeNo.GetLayoutXmlResponse GetLayoutXmlRes) =>
                {
                    if (GetLayoutXmlRes.Rescode == 0)
                    {
                        this.DecompressXmlVer_0_1(GetLayoutXmlRes.XmlData);
                    }
                    else
                    {
                        this.DefaultAtlasSetting();
                    }

                    if (complete != null)
                    {
                        complete();
                    }
                },
                //エラー処理を指定
                PopupError.GetHandler(get_xml),
                //完了時に実行する処理を指定
                () =>
                {
                    // nop
                },
                WaitIcon.Progress
                ));

        };
        get_xml();
    }

    /// <summary>
    /// Built-in layout, with every entry using the common bundle. The code below writes by index,
    /// so the first four entries must stay in this order: LeftBanner, RightBanner, Summon1,
    /// Summon10. m_LimitGachaList is non-null here because Initialize returns before loading when
    /// it is null.
    /// </summary>
    private void DefaultAtlasSetting()
    {
        m_SpriteAssets = new List<SpriteAsset>();
        m_SpriteAssets.Add(new SpriteAsset("LeftBanner", "LotoImage/Loto_Bundle_Common", string.Empty));
        m_SpriteAssets.Add(new SpriteAsset("RightBanner", "LotoImage/Loto_Bundle_Common", string.Empty));
        m_SpriteAssets.Add(new SpriteAsset("Summon1", "LotoImage/Loto_Bundle_Common", string.Empty));
        m_SpriteAssets.Add(new SpriteAsset("Summon10", "LotoImage/Loto_Bundle_Common", string.Empty));
        m_SpriteAssets.Add(new SpriteAsset("Summon1_close", "LotoImage/Loto_Bundle_Common", string.Empty));
        m_SpriteAssets.Add(new SpriteAsset("Summon10_close", "LotoImage/Loto_Bundle_Common", string.Empty));
        m_SpriteAssets.Add(new SpriteAsset("Rest1Frame", "LotoImage/Loto_Bundle_Common", string.Empty));
        m_SpriteAssets.Add(new SpriteAsset("Rest10Frame", "LotoImage/Loto_Bundle_Common", string.Empty));

        // Only the beginner and advanced single-pull types name banner sprites. The limit type and
        // others leave them empty, so SetAtlas keeps the prefab sprites.
        switch ((GachaType)m_LimitGachaList.gacha_type)
        {
            case GachaType.BeginnerLoto1:
                m_SpriteAssets[0].m_SpriteName = "tx_g_gentei_mozi01_1";
                m_SpriteAssets[1].m_SpriteName = "tx_g_gentei_mozi02_1";
                break;
            case GachaType.AdvancedLoto1:
                m_SpriteAssets[0].m_SpriteName = "tx_g_gentei_mozi01_2";
                m_SpriteAssets[1].m_SpriteName = "tx_g_gentei_mozi02_2";
                break;
            case GachaType.LimitLoto1:
                break;
        }

        // Button art depends on whether draws remain. A count of 0 or less picks the second name.
        m_SpriteAssets[2].m_SpriteName = m_LimitGachaList.gacha_limit > 0
                                       ? "tx_g_gacya_btn_gentei01"
                                       : "tx_g_gacya_btn_gentei01_ng";
        m_SpriteAssets[3].m_SpriteName = m_Limit10GachaList.gacha_limit > 0
                                       ? "tx_g_gacya_btn_gentei02"
                                       : "tx_g_gacya_btn_gentei02_ng";
    }

    /// <summary>
    /// Picks one Layout element and turns its Sprite children into the layout list. A node that
    /// matches either gacha id wins over a gacha_id of -1, and a later match replaces an earlier
    /// one. Among fallback nodes, only the first is used. For example, with nodes for -1 and 1203,
    /// and the single-pull id 1203, the second node is used.
    /// </summary>
    private void DecompressXmlVer_0_1(string xml_text)
    {
        XmlDocument doc = new XmlDocument();
        // No resolver is set, so external entities and DTDs are not fetched while parsing.
        doc.XmlResolver = null;
        doc.LoadXml(xml_text);
        XmlElement root = doc.DocumentElement;
        XmlNodeList layoutNodeList = root.GetElementsByTagName("Layout");
        XmlNode layoutNode = null;
        foreach (XmlNode node in layoutNodeList)
        {
            // Layout nodes without children or without a gacha_id attribute are ignored.
            if (!node.HasChildNodes)
            {
                continue;
            }

            XmlNode gachaIdNode = node.Attributes["gacha_id"];
            if (gachaIdNode == null)
            {
                continue;
            }

            // int.Parse throws on a non-numeric attribute value.
            int gachaId = int.Parse(gachaIdNode.Value);
            if (gachaId == -1)
            {
                if (layoutNode == null)
                {
                    layoutNode = node;
                }
            }
            else if (m_LimitGachaList.gacha_id == gachaId
                   || m_Limit10GachaList.gacha_id == gachaId)
            {
                layoutNode = node;
            }
        }

        // If no layout applies, the sprite list is left as it was. It is replaced with the
        // defaults only when there is no list yet.
        if (layoutNode == null)
        {
            if (m_SpriteAssets == null)
            {
                this.DefaultAtlasSetting();
            }
            return;
        }

        // A chosen layout fully replaces any earlier list, even when none of its Sprite nodes is
        // valid.
        m_SpriteAssets = new List<SpriteAsset>();
        XmlNodeList spriteNodeList = layoutNode.SelectNodes("Sprite");
        foreach (XmlNode node in spriteNodeList)
        {
            // Sprite nodes without an atlas or sprite_name attribute are skipped. The game_object
            // attribute is read without a check.
            string game_object = node.Attributes["game_object"].Value;

            XmlAttribute atlas_attr = node.Attributes["atlas"];
            string atlas = atlas_attr != null ? atlas_attr.Value : null;
            if (atlas == null)
            {
                continue;
            }

            // An empty atlas attribute means LotoMenu's first atlas, and its name is then used as
            // the lookup key.
            if (atlas == string.Empty)
            {
                atlas = LotoMenu.GetInstance().GetLotoAtlas(0).name;
            }

            XmlAttribute sprite_name_attr = node.Attributes["sprite_name"];
            string sprite_name = sprite_name_attr != null ? sprite_name_attr.Value : null;
            if (sprite_name == null)
            {
                continue;
            }

            m_SpriteAssets.Add(new SpriteAsset(game_object, atlas, sprite_name));
        }
    }
}
