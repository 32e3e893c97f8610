/*
 * Drives a menu screen for a musou event quest. Initialize chains three asynchronous steps: fetch
 * the event top data, fetch and parse a layout XML into asset and web view tables, then load each
 * queued asset bundle one at a time, setting m_InitializeEnd when the queue empties. Begin builds
 * the view from that state, taking the atlas and background from the loaded assets, spawning a
 * node per boss, filling rank, kill count, period and bonus displays, then showing pending reward
 * popups in sequence. RestWindow handles BP recovery and refreshes the shared
 * dataContainer.MusouInfo and the BP button from the server reply. Network calls hand
 * PopupError.GetHandler a delegate that reissues the same request, and Awake must run before
 * Initialize because LoadMusoData writes to the BP button created there.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using LitJson.CalreTo;
using CalreTo.LordeNo;
using System;
using System.Xml;

/// <summary>
/// Singleton menu loaded from the prefab path in GetInstance. Its entry points are Awake,
/// Initialize (an asynchronous load polled through IsInitializeEnd), Begin (show), Prev (back key)
/// and End (teardown).
/// </summary>
public class QuestMenuMusouMission : MenuBaseSingleton<QuestMenuMusouMission>
{
    /// <summary>
    /// Used only to compute the point count shown in the free-recovery prompt: FreeBP minus current
    /// BP, so with 2 BP the prompt shows 3.
    /// </summary>
    private const int FreeBP = 5;
    private const int BPMax = 6;

    /// <summary>
    /// Snapshot of the last successful top response, rebuilt on every LoadMusoData and read by
    /// Begin, CreateNode, ViewItem and the reward popups.
    /// </summary>
    private MusouTopParam m_MusouTopParam = null;

    /// <summary>
    /// Replaced with a fresh instance on each top load; only OpenResultWindow reads it.
    /// </summary>
    private GameParam m_GameParam = null;

    /// <summary>
    /// Assets declared by the layout XML for the current event, keyed by obj_name; Begin looks up
    /// "Atlas" and "BG" here, and m_Obj is filled in by the bundle loaders.
    /// </summary>
    private Dictionary<string, LocalAsset> m_LocalAssets;

    /// <summary>
    /// Work queue for LoadAssetBundles: the head entry is loaded and then removed, so the list is
    /// empty once initialization ends.
    /// </summary>
    private List<LocalAsset> m_LoadLocalAsset;

    /// <summary>
    /// Web pages from the XML keyed by obj_name; the "info", "reward" and "ranking" buttons open
    /// the matching entry and do nothing when it is absent.
    /// </summary>
    private Dictionary<string, LocalWebView> m_LocalWebViews;

    [SerializeField]
    private UIScrollView m_NodePivot = null;
    [SerializeField]
    private Transform m_BGPivot;
    [SerializeField]
    private BoxCollider m_Box;

    [SerializeField]
    PresentItemFrameBase_v2 m_Contents;


    MusouBPButton m_BPButton;
    FaceIcon m_FaceIcon = null;

    /// <summary>
    /// Menu target taken from the last usable EventGacha node; the bonus badge click passes it to
    /// MainMenu.ChangeMenu.
    /// </summary>
    private string m_JumpTo;

    /// <summary>
    /// These four tables come from MyPageUtility.ListupComponent over this object's hierarchy and
    /// are indexed by string keys such as "InfoButton" and "RankUnit"; the direct indexer lookups
    /// in Begin throw if a key is missing.
    /// </summary>
    Dictionary<string, OnClickCallAction> m_Clicks;
    Dictionary<string, UISprite> m_Sprites;
    Dictionary<string, UILabel> m_Labels;
    Dictionary<string, AtlasNumber> m_Numbers;

    /// <summary>
    /// Null until Begin finds a loaded "Atlas" asset; while it stays null CreateNode builds no
    /// nodes and the sprite atlas fill is skipped.
    /// </summary>
    UIAtlas m_Atlas = null;

    /// <summary>
    /// Set when OpenWebView creates a web view popup and cleared by that popup's close callback;
    /// Prev uses it to decide whether Back closes the popup or leaves the menu.
    /// </summary>
    private GameObject MyWebViewObject = null;

    /// <summary>
    /// Nodes spawned by CreateNode, kept so DestroyNode can remove them before a rebuild and at
    /// End.
    /// </summary>
    List<MusouNode> m_MusouNode = new List<MusouNode>();

    /// <summary>
    /// Becomes true only at the end of the Initialize chain; IsInitializeEnd reports it.
    /// </summary>
    bool m_InitializeEnd;

    public static QuestMenuMusouMission GetInstance()
    {
        return GetInstance("Prefabs/MyPage/Quest/SelectMusouMissionMenu");
    }

    void Awake()
    {
        base.Awake();

        // The component lookups are built once here so later steps can reach widgets by name.
        m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject, false);
        m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject, false);
        m_Labels = MyPageUtility.ListupComponent<UILabel>(gameObject, false);
        m_Numbers = MyPageUtility.ListupComponent<AtlasNumber>(gameObject, false);


        // The BP button is created beside the background pivot here, and it must exist before
        // Initialize because LoadMusoData calls m_BPButton.Set.
        m_BPButton = MusouBPButton.GetInstance(m_BGPivot.parent);
        m_BPButton.SetClick(RestWindow);
        m_BPButton.transform.localPosition = new Vector3(-365f, 12f);

        { Action act = delegate { LocalWebView v; if(m_LocalWebViews.TryGetValue("info", out v)){ OpenWebView(v.m_Url, v.m_Page, "イベント詳細"); } };
            // Each handler resolves its web view entry at click time, not here, because
            // m_LocalWebViews is filled later by the XML parse.
            MyPageUtility.SetDictionaryClick(m_Clicks, "InfoButton", act);
        }
        { Action act = delegate { LocalWebView v; if(m_LocalWebViews.TryGetValue("reward", out v)){ OpenWebView(v.m_Url, v.m_Page, "報酬リスト"); } };
            MyPageUtility.SetDictionaryClick(m_Clicks, "RewardListButton", act);
        }
        { Action act = delegate { LocalWebView v; if(m_LocalWebViews.TryGetValue("ranking", out v)){ OpenWebView(v.m_Url, v.m_Page, "ランキング確認"); } };
            MyPageUtility.SetDictionaryClick(m_Clicks, "RankingButton", act);
        }

        // Kept hidden until Begin activates it; Initialize hides it again.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Handles the BP recovery button. The branches are checked in order: full BP, then remaining
    /// free recoveries, then jewel balance, and otherwise an offer to go to the shop. The free and
    /// jewel paths both confirm first and send the same RestBp request; the server reply decides
    /// the new BP, and each cancellation code shows its own message.
    /// </summary>
    void RestWindow()
    {
        System.Action<string> check_mes = delegate(string mes)
        {
            new PopupMessage.Builder()
                                .setTitle("確認")
                                .setText(mes)
                                .addButton(PopupButton.typeOk)
                                .open();
        };

        // Captured before the request so the success message can show old and new BP, e.g.
        // "回復(2⇒5)".
        int prev_bp = m_BPButton.Param.bp;
        // Declared before assignment so the error handler inside can call rest again with the same
        // popup.
        System.Action<PopupMessage> rest = null;
        rest = delegate (PopupMessage popup)
        {
            WaitIcon.Go();
            dataContainer.Cm.setTask(dataContainer.Con.RestBp(delegate (RestBpResponse ResRestBp)
            {
                // The confirm popup is closed only when a reply arrives, so it stays on screen
                // while a request is reissued.
                popup.close();
                WaitIcon.Stop();

                if(ResRestBp.Rescode == ResponseCode.SUCCESS)
                {
                    dataContainer.MusouInfo.num_free_rest = ResRestBp.NumFreeRest;
                    dataContainer.MusouInfo.free_rest_reset_time = ResRestBp.FreeRestResetTime;
                    dataContainer.MusouInfo.bp = ResRestBp.Bp;
                    dataContainer.MusouInfo.max_bp = ResRestBp.MaxBp;

                    // Recovery timers are zeroed and the fetch time reset so the BP button counts
                    // from this reply rather than from the earlier top response.
                    dataContainer.MusouInfo.bp_recovery_time = 0;
                    dataContainer.MusouInfo.max_bp_recovery_time = 0;
                    dataContainer.BPLastGetTime = Time.realtimeSinceStartup;

                    dataContainer.SetUserBase(ResRestBp.UserBase[0]);

                    new PopupMessage.Builder()
                                        .setTitle("確認")
                                        .setText("回復(" + prev_bp.ToString() + "⇒" + dataContainer.MusouInfo.bp.ToString() + ")しました。")
                                        .addButton(PopupButton.typeOk, delegate (PopupMessage x)
                                        {
                                            x.close();
                                            // The button is refreshed only after the result popup
                                            // is dismissed.
                                            m_BPButton.Set(dataContainer.MusouInfo, m_Atlas, dataContainer.BPLastGetTime);
                                            m_BPButton.UpdateView(false);
                                        })
                                        .open();
                }
                else if(ResRestBp.Rescode == ResponseCode.CANCEL_BP_MAX_OR_OVER)
                {
                    check_mes("BPが回復しているため、\nキャンセルされました。");
                }
                else if(ResRestBp.Rescode == ResponseCode.CANCEL_BP_END_EVENT)
                {
                    check_mes("イベントが終了しているため、\nキャンセルされました。");
                }
                else
                {
                    check_mes("エラーが発生したため、\nキャンセルされました。");
                }

            }, PopupError.GetHandler(() => rest(popup)), () => { }, WaitIcon.Progress));
        };


        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

        if (m_BPButton.Param.bp == m_BPButton.Param.max_bp)
        {
            check_mes("BPが全快のため回復できません。");
        }
        else if (m_BPButton.Param.num_free_rest > 0 )
        {
            // With FreeBP 5 and current BP 2 the prompt shows 3 points; the figure is display text
            // only and is not sent with the request.
            int rest_num = FreeBP - m_BPButton.Param.bp;
            new PopupMessage.Builder()
                                .setTitle("確認")
                                .setText("無料で回復できます。\nBPを回復(" + rest_num.ToString() + "ポイント)しますか？")
                                .addButton(PopupButton.typeNo)
                                .addButton(PopupButton.typeYes, rest)
                                .open();
        }
        else if(dataContainer.UserBase.juel > 0)
        {
            // The jewel prompt counts up to 6, so BP 2 shows 4 points.
            int rest_num = 6 - m_BPButton.Param.bp;
            new PopupMessage.Builder()
                                .setTitle("確認")
                                .setText("ジュエル1個を消費して\nBPを回復(" + rest_num.ToString() + "ポイント)しますか？")
                                .addButton(PopupButton.typeNo)
                                .addButton(PopupButton.typeYes, rest)
                                .open();
        }
        else
        {
            // Closes the prompt before switching to the shop menu.
            Action<PopupMessage> goto_shop = delegate (PopupMessage x)
            {
                x.close();
                MyPageTransControl.Instance.Trans("ShopMenu");
            };
            new PopupMessage.Builder()
                            .setTitle("確認")
                            .setText("回復に必要なジュエルが不足しています。\nジュエルを購入しますか？")
                            .addButton(PopupButton.typeNo)
                            .addButton(PopupButton.typeYes, goto_shop)
                            .open();
        }
    }

    /// <summary>
    /// Opens event help either as the built-in help page, when the current menu code maps to one,
    /// or as a web view on dataContainer.InfoURL plus base_url with "&amp;page=" and page appended.
    /// </summary>
    void OpenWebView(string base_url, string page, string title)
    {
        if (HelpPagePopup.isHelpPage(MyPageTransControl.Instance.GetNowCode))
        {
            var html = HelpPagePopup.Instance.GetComponent<HelpPagePopup>();
            // The help title is the current menu code followed by the given title text.
            html.Open(HelpPagePopup.GetHelpPageFile(MyPageTransControl.Instance.GetNowCode), string.Format("{0}{1}", MyPageTransControl.Instance.GetNowCode, title));
        }
        else
        {
            // The created object is kept so Prev and the link receiver can close it.
            MyWebViewObject = Global.CreateWebViewObject();
            MyWebViewObject.GetComponent<WebViewPopup>().Opening(
            new WebViewPopup.InitialState()
                .Set(title, dataContainer.InfoURL + base_url, delegate ()
                {
                    MyWebViewObject = null;
                })
            .SetURLParameter(string.Format("&page={0}", page))
            .SetReceiver(delegate (string link)
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                // A tapped link is handed to MainMenu; the popup closes only when ChangeMenu
                // returns true.
                if (MainMenu.GetInstance().ChangeMenu(link, Manager))
                {
                    MyWebViewObject.GetComponent<WebViewPopup>().Close();
                }
            })
            .SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.9f), 60, 000))
                .SetFullModeAction(new WebViewPopup.InitialState.FullModeAction(
                    delegate { Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false); },
                    delegate { Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true); })));
        }
    }

    /// <summary>
    /// Starts the asynchronous load chain. Top data comes first because the XML parse filters by
    /// the event id it stores in dataContainer.MusouInfo; then the layout XML; then each queued
    /// asset. Completion is signalled only through m_InitializeEnd, and an error response code ends
    /// the chain with an error popup.
    /// </summary>
    public override void Initialize()
    {
        m_InitializeEnd = false;



        LoadMusoData(delegate ()
            {
                    LoadXml(delegate ()
                    {
                        // The asset table is copied into a separate queue so the loaders can
                        // consume entries while m_LocalAssets keeps them for Begin.
                        m_LoadLocalAsset = new List<LocalAsset>();
                        foreach (LocalAsset asset in m_LocalAssets.Values)
                        {
                            m_LoadLocalAsset.Add(asset);
                        }
                        LoadAssetBundles(delegate () { m_InitializeEnd = true; });
                    });
            });

        // Hides the menu while the chained loads run; Begin shows it.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Fetches "MusouQuest.xml" and parses it into the asset and web view tables. get_xml refers to
    /// itself so the error handler can resend the same request. On success the wait icon is left
    /// running for the bundle loads that follow.
    /// </summary>
    void LoadXml(System.Action complete = null)
    {
        Action get_xml = null;
        get_xml = delegate ()
        {
            WaitIcon.Go();
            dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml("MusouQuest.xml", delegate (GetLayoutXmlResponse GetLayoutXmlRes)
            {
                dataContainer.Cm.finish();
                if (GetLayoutXmlRes.Rescode == ResponseCode.SUCCESS)
                {
                    // XMLを解析して、LocalAssetを生成する
                    DecompressSwitching(GetLayoutXmlRes.XmlData);
                    if (complete != null)
                    {
                        complete();
                    }
                }
                else
                {
                    WaitIcon.Stop();
                    PopupError.Open();
                }
            }, PopupError.GetHandler(get_xml), () => { }, WaitIcon.Progress));
        };

        get_xml();
    }

    /// <summary>
    /// Picks the parser by the text of the root's Version element; only "0.1" is handled, and any
    /// other value leaves the tables as they were.
    /// </summary>
    void DecompressSwitching(string xml_text)
    {
        XmlDocument xml_document = new XmlDocument();
        xml_document.XmlResolver = null;
        xml_document.LoadXml(xml_text);
        XmlElement root = xml_document.DocumentElement;

        switch( root["Version"].InnerText )
        {
            case "0.1":
                DecompressXmlVer_0_1(xml_text);
                break;

        }
    }

    /// <summary>
    /// Parses the layout again from the text and reads only the MusouData block whose id equals the
    /// current event's musou_id. New tables are built locally and assigned to the fields only at
    /// the end.
    /// </summary>
    void DecompressXmlVer_0_1(string xml_text)
    {
        XmlDocument xml_document = new XmlDocument();
        xml_document.XmlResolver = null;
        xml_document.LoadXml(xml_text);
        XmlElement root = xml_document.DocumentElement;
        XmlNodeList story_data_nodes = root.GetElementsByTagName("MusouData");

        Dictionary<string, LocalAsset> local_assets = new Dictionary<string, LocalAsset>();
        Dictionary<string, LocalWebView> local_webviews = new Dictionary<string, LocalWebView>();
        string jumpTo = string.Empty;


            // 置き換え関数
            Func<XmlNode, string, string> XmlAtribute = delegate (XmlNode node, string key)
            {
                // Returns an empty string for a missing attribute, so absent names fall into the
                // IsNullOrEmpty skips below.
                return (node.Attributes[key] != null) ? node.Attributes[key].Value : string.Empty;
            };


            foreach (XmlNode ndata in story_data_nodes)
        {
            // Blocks without children or without an id are skipped.
            if (!ndata.HasChildNodes)
            {
                continue;
            }

            XmlNode attr_id = ndata.Attributes["id"];
            if (attr_id == null)
            {
                continue;
            }
            int id = int.Parse(attr_id.Value);

            // Without current event info no block can match, so the scan stops.
            if(dataContainer.MusouInfo == null)
            {
                break;
            }

            if(dataContainer.MusouInfo.musou_id != id)
            {
                continue;
            }

            XmlNodeList Asset = ndata.SelectNodes("AssetBundle");
            foreach (XmlNode nodeAsset in Asset)
            {
                // ぬるぽチェック
                if (nodeAsset == null)
                {
                    continue;
                }

                // アセットの生成
                string obj_name = XmlAtribute(nodeAsset, "obj_name");
                // Empty names are skipped and the first AssetBundle with a given obj_name wins;
                // later duplicates are ignored.
                if (string.IsNullOrEmpty(obj_name) || local_assets.ContainsKey(obj_name))
                {
                    continue;
                }
                LocalAsset asset = new LocalAsset();
                asset.m_FileName = XmlAtribute(nodeAsset, "file_name");
                asset.m_ObjType = XmlAtribute(nodeAsset, "object_type");
                if (!local_assets.ContainsKey(obj_name))
                {
                    local_assets.Add(obj_name, asset);
                }
            }

            XmlNodeList Web = ndata.SelectNodes("WebView");
            foreach (XmlNode nodeWeb in Web)
            {
                // ぬるぽチェック
                if (nodeWeb == null)
                {
                    continue;
                }

                // アセットの生成
                string obj_name = XmlAtribute(nodeWeb, "obj_name");
                // Web views are skipped when their name is empty or already used by an asset.
                if (string.IsNullOrEmpty(obj_name) || local_assets.ContainsKey(obj_name))
                {
                    continue;
                }
                LocalWebView webview = new LocalWebView();
                webview.m_Url = XmlAtribute(nodeWeb, "url");
                webview.m_Page = XmlAtribute(nodeWeb, "page");
                local_webviews.Add(obj_name, webview);
            }

            XmlNodeList Gacha = ndata.SelectNodes("EventGacha");
            foreach (XmlNode nodeGacha in Gacha)
            {
                // ぬるぽチェック
                if (nodeGacha == null)
                {
                    continue;
                }

                string obj_name = XmlAtribute(nodeGacha, "obj_name");
                // Each usable EventGacha overwrites jumpTo, so the last one in the block decides
                // the target.
                if (string.IsNullOrEmpty(obj_name) || local_assets.ContainsKey(obj_name))
                {
                    continue;
                }
                jumpTo = XmlAtribute(nodeGacha, "jumpTo");
            }
        }

            // Because the fields are replaced only after the loop, the previous tables stay intact
            // if parsing throws partway.
            m_LocalAssets = local_assets;
            m_LocalWebViews = local_webviews;

            m_JumpTo = jumpTo;
    }

    /// <summary>
    /// Requests the event top data and copies it into m_MusouTopParam and dataContainer. Reload
    /// re-enters this method with the same completion so the error handler repeats the whole
    /// request.
    /// </summary>
    void LoadMusoData(System.Action complete = null)
    {
        Action Reload = delegate ()
        {
            LoadMusoData(complete);
        };

        WaitIcon.Go();
        dataContainer.Cm.setTask(dataContainer.Con.GetMusouTop(delegate (GetMusouTopResponse getMusouTopRes)
        {
            dataContainer.Cm.finish();
            WaitIcon.Stop();

            if (getMusouTopRes.Rescode == ResponseCode.SUCCESS)
            {
                m_MusouTopParam = new MusouTopParam();
                m_MusouTopParam.KillCount = getMusouTopRes.KillCount;
                m_MusouTopParam.BossList  = getMusouTopRes.BossList;
                m_MusouTopParam.GetReward = getMusouTopRes.GetReward;
                // Only the first element of each array in the reply is used here: next reward,
                // event info and, below, user base.
                m_MusouTopParam.NextReward = getMusouTopRes.NextReward[0];
                dataContainer.MusouInfo = getMusouTopRes.MusouInfo[0];
                m_MusouTopParam.TotalRank = getMusouTopRes.TotalRank;
                m_MusouTopParam.DailyRank = getMusouTopRes.DailyRank;

                // Recorded as the moment BP values were fetched; the BP button receives it with
                // the info so recovery is tracked from that point.
                dataContainer.BPLastGetTime = Time.realtimeSinceStartup;

                m_GameParam = new GameParam();
                // On the first load m_Atlas is still null because only Begin assigns it, so Begin
                // passes the atlas separately through SetAtlas.
                m_BPButton.Set(dataContainer.MusouInfo, m_Atlas, dataContainer.BPLastGetTime);
                dataContainer.SetUserBase(getMusouTopRes.UserBase[0]);

                Debug.Log("boss list is " + m_MusouTopParam.BossList.Count);

                if (complete != null)
                {
                    complete();
                }
            }
            else
            {
                // On an error code the chain stops here and complete is not called.
                PopupError.Open();
            }
        }, PopupError.GetHandler(Reload), () => { }, WaitIcon.Progress));
    }

    /// <summary>
    /// Drives the queue one entry at a time. It picks a loader from the head's m_ObjType, and each
    /// loader's success removes the head and calls back here, so the completion runs once the queue
    /// is empty. An empty queue completes at once.
    /// </summary>
    void LoadAssetBundles(System.Action compete)
    {
        if (m_LoadLocalAsset.Count == 0)
        {
            if (compete != null)
            {
                compete();
            }
            return;
        }
        switch (m_LoadLocalAsset[0].m_ObjType)
        {
            case "UIAtlas":
                LoadAssetBundleComponent<UIAtlas>(compete);
                break;
            case "UITexture":
                LoadAssetBundleComponent<UITexture>(compete);
                break;
            case "GameObject":
                LoadAssetBundle(compete);
                break;
            case "AudioSource":
                LoadAssetBundleComponent<AudioSource>(compete);
                break;
        }
    }

    /// <summary>
    /// Loads the head entry's file and stores the loaded object as is. Failure stops the wait icon
    /// and opens an error popup whose retry loads the same head again, since it was not removed.
    /// </summary>
    void LoadAssetBundle(System.Action complete_act)
    {
        AssetBundleObjects loadingBundle = null;

        AssetBundleLoadAuto auto = AssetBundleLoadAuto.GetInstance();

        System.Action<UnityEngine.Object> Success = (asset) =>
        {
            m_LoadLocalAsset[0].m_Obj = asset;
            loadingBundle = null;
            m_LoadLocalAsset.RemoveAt(0);
            LoadAssetBundles(complete_act);
        };

        System.Action Failure = () =>
        {
            WaitIcon.Stop();

            PopupError.Open(loadingBundle, delegate ()
            {
                LoadAssetBundle(complete_act);
            });

            loadingBundle = null;
        };

        WaitIcon.Go();

        string url = m_LoadLocalAsset[0].m_FileName;
        // LoadStart's return value is kept so the failure popup can refer to the bundle being
        // loaded.
        loadingBundle = auto.LoadStart(url, Success, Failure, false);
    }

    /// <summary>
    /// Works like LoadAssetBundle but treats the loaded object as a GameObject and stores its T
    /// component, searching the root first and then its children.
    /// </summary>
    void LoadAssetBundleComponent<T>(System.Action complete_act) where T : UnityEngine.Component
    {
        AssetBundleObjects loadingBundle = null;

        AssetBundleLoadAuto auto = AssetBundleLoadAuto.GetInstance();

        System.Action<UnityEngine.Object> Success = (asset) =>
        {
            GameObject reObj = (GameObject)asset;
            T ReAsset = reObj.GetComponent<T>();
            if (ReAsset == null)
            {
                ReAsset = reObj.GetComponentInChildren<T>();
            }

            // If no T is found the entry's m_Obj stays null, yet the entry is still removed from
            // the queue and loading continues.
            if (ReAsset != null)
            {
                m_LoadLocalAsset[0].m_Obj = ReAsset;
            }
            loadingBundle = null;
            m_LoadLocalAsset.RemoveAt(0);
            LoadAssetBundles(complete_act);
        };

        System.Action Failure = () =>
        {
            WaitIcon.Stop();

            PopupError.Open(loadingBundle, delegate ()
            {
                LoadAssetBundleComponent<T>(complete_act);
            });

            loadingBundle = null;
        };

        WaitIcon.Go();

        string url = m_LoadLocalAsset[0].m_FileName;
        loadingBundle = auto.LoadStart(url, Success, Failure, false);
    }


    public override bool IsInitializeEnd()
    {
        return m_InitializeEnd;
    }

    /// <summary>
    /// Shows the menu from the data loaded by Initialize. The atlas is resolved first because
    /// CreateNode, the sprite fill and SetAtlas all use it.
    /// </summary>
    public override void Begin()
    {
        WaitIcon.Stop();

        gameObject.SetActive(true);

        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.EventQuest);

        MenuStatusBar.GetInstance().SetHpExpBar_Return(delegate { MyPageTransControl.Instance.Back(); });

        LocalAsset atlas = null;
        // The atlas is taken only from an "Atlas" entry whose object loaded as a UIAtlas;
        // otherwise m_Atlas keeps its earlier value.
        if (m_LocalAssets.TryGetValue("Atlas", out atlas))
        {
            UIAtlas Atlas = atlas.m_Obj as UIAtlas;
            if (Atlas != null)
            {
                m_Atlas = Atlas;
            }
        }
        CreateNode();
        LocalAsset bg = null;
        if (m_LocalAssets.TryGetValue("BG", out bg))
        {
            if(bg != null && bg.m_Obj != null)
            {
                // The background prefab is instantiated under m_BGPivot at the local origin with
                // unit scale.
                GameObject instance = Instantiate(bg.m_Obj) as GameObject;
                if(instance != null)
                {
                    instance.transform.parent = m_BGPivot;
                    instance.transform.localPosition = Vector3.zero;
                    instance.transform.localScale = Vector3.one;
                }
            }
        }

        if (m_Atlas != null)
        {
            // Only sprites without an atlas get the event atlas, so sprites already assigned in
            // the prefab keep theirs.
            foreach (UISprite sprite in m_Sprites.Values)
            {
                if (sprite.atlas != null)
                {
                    continue;
                }
                sprite.atlas = m_Atlas;
            }
        }


        m_BPButton.SetAtlas(m_Atlas);

        // A clan_id of -1 shows the first guild banner and enables its collider, with a tap
        // opening guild search; otherwise the second banner is shown and the collider disabled.
        if (dataContainer.UserBase.clan_id == -1)
        {
            MyPageUtility.SetDictionarySprite(m_Sprites, "GuildBannerImage", null, "tx_e_challenge_guild1");
            m_Box.enabled = true;
            { Action act = delegate
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                MyPageTransControl.Instance.Trans("GuildSearchMenu");
            };
                MyPageUtility.SetDictionaryClick(m_Clicks, "GuildBanner", act);
            }
        }
        else
        {
            MyPageUtility.SetDictionarySprite(m_Sprites, "GuildBannerImage", null, "tx_e_challenge_guild2");
            m_Box.enabled = false;
        }

        // The rank unit sprite is placed just right of the number: with the number at x 10 and 40
        // wide and a unit 20 wide, the unit's center goes to 10 + 40 + 10 = 60.
        m_Numbers["TotalRankValue"].m_Value = m_MusouTopParam.TotalRank;
        {
            var tmpPos = m_Sprites["RankUnit"].transform.localPosition;
            tmpPos.x = m_Numbers["TotalRankValue"].transform.localPosition.x + m_Numbers["TotalRankValue"].Width + m_Sprites["RankUnit"].width / 2;
            m_Sprites["RankUnit"].transform.localPosition = tmpPos;
        }
        UILabel dv, du;
        if (m_Labels.TryGetValue("DefeatedValue", out dv) && m_Labels.TryGetValue("DefeatedUnit", out du))
        {
            // The unit label is offset from the value label by both half widths plus one: value at
            // x 0 and 30 wide with a unit 20 wide gives 0 + 15 + 10 + 1 = 26.
            dv.text = m_MusouTopParam.KillCount.ToString();
            var tmpPos = du.transform.localPosition;
            tmpPos.x = dv.transform.localPosition.x;
            tmpPos.x += dv.width / 2;
            tmpPos.x += du.width / 2;
            tmpPos.x += 1;
            du.transform.localPosition = tmpPos;
        }

        m_Labels["InfoValue"].text = m_MusouTopParam.NextReward.message_text;

        // バナー大きさなおす
        m_Sprites["EventBanner"].MakePixelPerfect();
        m_Sprites["GuildBannerImage"].MakePixelPerfect();

        // 背景をつくる
        Transform pe = this.transform.FindChild("pivot/EventPeriod");
        pe.GetComponent<UISprite>().atlas = m_Atlas;
        pe.GetComponent<UISprite>().spriteName = "tx_e_challenge_font_bg2";

        // 日時を表示する
        Transform ps = this.transform.FindChild("pivot/EventPeriod/periodStr");
        // Start and end are unix seconds from the event info, shifted by UnixTimeToDateTime before
        // formatting.
        DateTime dtb = UnixTimeToDateTime(dataContainer.MusouInfo.start_date);
        DateTime dta = UnixTimeToDateTime(dataContainer.MusouInfo.end_date);

        // Each date reads month/day followed by a one-character weekday in parentheses, and the
        // end also gets its time and "まで". DayOfWeek.ToString("d") yields "0" for Sunday through
        // "6" for Saturday, which ConvertDDDD maps.
        string ret = dtb.ToString("MM/dd") + "(" + ConvertDDDD(dtb.DayOfWeek.ToString("d")) + ")"
            + "~"
            + dta.ToString("MM/dd") + "(" + ConvertDDDD(dta.DayOfWeek.ToString("d")) + ")"
            + dta.ToString("HH:mm")
            + "まで";

        ps.GetComponent<UILabel>().text = ret;

        // 特攻を入れる
        Transform tokkou = this.transform.FindChild("pivot/Challenge2_tokkou");
        tokkou.localPosition = new Vector3(-416, 114, 0);

        // マジックナンバーにも程があるぞ
        if(m_MusouTopParam.BossList[0].sp_bonus_num > 35)
        {
            // The bonus value selects a child named "Story_bonus_tokkou" plus the number, so it is
            // clamped to 35: 40 selects "Story_bonus_tokkou35", while 12 selects
            // "Story_bonus_tokkou12". Only the first boss entry is read, so BossList must not be
            // empty.
            m_MusouTopParam.BossList[0].sp_bonus_num = 35;
        }

        Transform tokkouBonus = tokkou.FindChild("Story_bonus_tokkou" + m_MusouTopParam.BossList[0].sp_bonus_num);
        // When no child matches, no click is attached and no bonus child is activated.
        if (tokkouBonus != null)
        {
            // ボタンとして機能しないのでこのやり方
            Action tokkou_act = delegate
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                MainMenu.GetInstance().ChangeMenu(m_JumpTo, Manager);
                Debug.Log("jump to " + m_JumpTo);
            };
            MyPageUtility.SetDictionaryClick(m_Clicks, "Challenge2_tokkou", tokkou_act);

            tokkouBonus.gameObject.SetActive(true);
        }
        
        Debug.Log("bonus_num " + m_MusouTopParam.BossList[0].sp_bonus_num);

        m_BPButton.UpdateView(false);
        ViewItem();
        // The scroll view is reset after the nodes are created so the list starts at its initial
        // position.
        m_NodePivot.ResetPosition();

        // プレゼントウインドウを表示する
        OpenPresentWindows();
    }

    /// <summary>
    /// Shows the result window only when the last play earned points. CompleteNow is true when the
    /// next reward has an empty name and at least one reward was received, and closing the window
    /// opens the reward popups.
    /// </summary>
    void OpenResultWindow()
    {
        if (m_GameParam.m_LastGetPoint > 0)
        {
            StoryQuestResultWindow.Open(new StoryQuestResultWindow.Param()
            {
                m_Bonus2 = m_GameParam.m_LastGetPointBonus2,
                m_Bonus3 = m_GameParam.m_LastGetPointBonus3,
                m_BonusKiller = m_GameParam.m_LastGetPointSpUnit,
                m_CompleteNow = (m_GameParam.m_NextReward.present.name == string.Empty) && (m_GameParam.m_LastGetRewardList.Length > 0),
                m_LastGetPoint = m_GameParam.m_LastGetPoint,
                m_TotalGetPoint = m_GameParam.m_TotalPoint,
                m_NextPoint = m_GameParam.m_NextReward.point,
                m_NextReward = m_GameParam.m_NextReward.present.name
            }, m_Atlas, OpenPresentWindows);
        }
    }

    void OpenPresentWindows()
    {
        // The reward list itself is passed, not a copy, so rewards shown are removed from
        // m_MusouTopParam.GetReward.
        List<PresentContainer> list = m_MusouTopParam.GetReward;
        OpenPresentWindow(list);
    }

    /// <summary>
    /// Shows rewards one popup at a time: closing a popup removes the head and calls this method
    /// again, ending on an empty list or a null head.
    /// </summary>
    void OpenPresentWindow( List<PresentContainer> list )
    {
        if(list.Count == 0)
        {
            return;
        }

        if(list[0] == null)
        {
            return;
        }

        System.Action close_action = null;
        close_action = delegate
        {
            list.RemoveAt(0);
            OpenPresentWindow(list);
        };

        // プレゼント
        ItemIcon.Param icon = new ItemIcon.Param(list[0]);
        
        {
            string mes = string.Empty;
            // The two killer reward categories get the "sent" message and every other type says
            // the reward went to the present box; both show sub_param in the red color tag as the
            // kill count.
            switch (list[0].contents_type)
            {
                case (int)PresentCategory.KILLER_REWARD_1:
                case (int)PresentCategory.KILLER_REWARD_2:
                    mes = string.Format("[FF0000]{0}[-][320703]体討伐達成報酬が\n贈られました。[-]", list[0].sub_param.ToString());
                    break;
                default:
                    mes = string.Format("[FF0000]{0}[-][320703]体討伐達成報酬が\nプレゼントボックスに贈られました。[-]", list[0].sub_param.ToString());
                    break;
            }
            string name = "[320703]" + list[0].name + "[-]";

            // With a unit name, amount and unit are appended, e.g. name A, amount 3 and unit 個
            // give "A×3個".
            if (string.IsNullOrEmpty(list[0].unit_name) == false)
            {
                name += "[320703]×" + list[0].amount.ToString() + list[0].unit_name + "[-]";
            }
            QuestPresentWindow.Open(mes, name, icon, close_action);
        }
    }



    /// <summary>
    /// Maps the numeric weekday string "0" to "6" (Sunday first) to its one-character Japanese
    /// name; any other input gives an empty string.
    /// </summary>
    string ConvertDDDD(string d_num)
    {

        switch(d_num)
        {
            case "0":
                return "日";
            case "1":
                return "月";
            case "2":
                return "火";
            case "3":
                return "水";
            case "4":
                return "木";
            case "5":
                return "金";
            case "6":
                return "土";
            default:
                return string.Empty;
        }
    }


    // UnixTimeを変換
    private DateTime UnixTimeToDateTime(double unixTime)
    {
        // The result is the epoch plus nine hours plus the given seconds, so 3600 displays as
        // 10:00; the Kind stays Utc even though the value is shifted.
        DateTime ret = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        ret = ret.AddHours(9);   // 実行環境のタイムゾーンが JST+9 の場合の補正処理。

        ret = ret.AddSeconds(unixTime);

        return ret;
    }

    /// <summary>
    /// The reward frame is shown only for a next reward with a positive contents_id; otherwise it
    /// is hidden.
    /// </summary>
    void ViewItem()
    {
        if(m_MusouTopParam.NextReward != null && m_MusouTopParam.NextReward.contents_id > 0)
        {
            m_Contents.Set(m_MusouTopParam.NextReward);
        }
        else
        {
            m_Contents.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Rebuilds one node per boss under the scroll view, only when an atlas is available. Previous
    /// nodes are destroyed first so repeated Begin calls do not stack them.
    /// </summary>
    void CreateNode()
    {
        DestroyNode();
        if (m_Atlas != null)
        {
            for (int i = 0; i < m_MusouTopParam.BossList.Count; ++i)
            {
                MusouNode node = MusouNode.GetInstantiate(m_NodePivot.transform);
                if (node == null)
                {
                    continue;
                }

                // quest_data is declared inside the loop so each node's callback keeps its own
                // boss entry.
                MusouQuestContainer quest_data = m_MusouTopParam.BossList[i];

                Action node_callback = delegate
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

                    // Entering a quest needs at least one BP; the quest type and musou type are
                    // stored in dataContainer for the next menu. With 0 BP the player is offered
                    // RestWindow instead.
                    if (m_BPButton.Param.bp > 0)
                    {
                        dataContainer.QuestTypeID = dataContainer.QuestType.Musou;
                        dataContainer.CurrentMusouType = quest_data.musou_type;

                        MyPageTransControl.Instance.Trans("QuestFriendMenu");
                    }
                    else
                    {
                        new PopupMessage.Builder()
                                            .setTitle("確認")
                                            .setText("クエストに必要なBPが不足しています。\nBPを回復しますか？")
                                            .addButton(PopupButton.typeNo)
                                            .addButton(PopupButton.typeYes, delegate (PopupMessage x)
                                            {
                                                x.close();
                                                RestWindow();
                                            })
                                            .open();
                    }
                };

                // 歌回りのステージなら特別な位置に配置する
                if(dataContainer.MusouInfo.musou_id == (int)UnitMusouType.SongOfMusou)
                {
                    // For the song event, nodes use fixed heights by type, BREAD_G at -94 and
                    // others at -268, and are set up with SetDLLL instead of Set.
                    if(quest_data.musou_type == CharaMusouType.BREAD_G)
                    {
                        node.transform.localPosition = new Vector3(0.0f, -94.0f, 0.0f);
                    }
                    else
                    {
                        node.transform.localPosition = new Vector3(0.0f, -268.0f, 0.0f);
                    }
                    node.SetDLLL(m_Atlas, quest_data, click: node_callback);
                }
                else
                {
                    // Other events stack nodes 114 units apart, so the third node (i = 2) sits at
                    // y -228.
                    node.transform.localPosition = new Vector3(0.0f, -114.0f * i, 0.0f);
                    node.Set(m_Atlas, quest_data, click: node_callback);
                }
                m_MusouNode.Add(node);
            }
        }
    }

    void DestroyNode()
    {
        if (m_MusouNode == null)
        {
            return;
        }

        foreach (MusouNode node in m_MusouNode)
        {
            Destroy(node.gameObject);
        }

        m_MusouNode.Clear();
    }

    /// <summary>
    /// Back key handler. It returns false without acting while an alert window or any popup is
    /// open; otherwise it plays the cancel sound and either closes the open web view or leaves the
    /// menu, returning true.
    /// </summary>
    public override bool Prev()
    {
        if (QuestMenu.GetInstance().IsOpenAlretMessageWindow())
        {
            return false;
        }

        if (PopupBase.PopupBaseTotal() > 0)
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
    /// Destroys the spawned nodes, the face icon if any, and then the menu object itself.
    /// </summary>
    public override void End()
    {
        DestroyNode();
        if(m_FaceIcon != null)
        {
            Destroy(m_FaceIcon.gameObject);
            m_FaceIcon = null;
        }

        Destroy(gameObject);
    }


    /// <summary>
    /// Holds the parts of the top response that Begin and the reward popups use; filled by
    /// LoadMusoData.
    /// </summary>
    private class MusouTopParam
    {
        public int KillCount { get; set; }
        public List<MusouQuestContainer> BossList { get; set; }
        public List<PresentContainer> GetReward { get; set; }
        public PresentContainer NextReward { get; set; }
        public int TotalRank { get; set; }
        public int DailyRank { get; set; }
        public int NumFreeRest { get; set; }
    }

    /// <summary>
    /// Point and reward data read by OpenResultWindow.
    /// </summary>
    private class GameParam
    {
        public StoryEventPointRewardContainer m_NextReward;
        public int m_TotalPoint;
        public int m_NextRewardPoint;
        public string m_Text1;
        public string m_Text2;

        public int m_LastGetPoint; //!< 前回プレイ時獲得ポイント
        public int m_LastGetPointBonus2;
        public int m_LastGetPointBonus3;
        public int m_LastGetPointSpUnit;
        public StoryEventPointRewardContainer[] m_LastGetRewardList;
        public int m_GachaID;
        public int m_GachaType;
    }

    /// <summary>
    /// One asset from the layout XML: the file to load, the loader type, and the loaded object once
    /// done.
    /// </summary>
    private class LocalAsset
    {
        public UnityEngine.Object m_Obj;
        public string m_FileName;
        public string m_ObjType;
    }

    /// <summary>
    /// One web page from the layout XML: the address part appended to dataContainer.InfoURL and the
    /// page parameter.
    /// </summary>
    private class LocalWebView
    {
        public string m_Url;
        public string m_Page;
    }
}
