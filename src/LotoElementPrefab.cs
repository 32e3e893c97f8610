/*
 * Runs an element-based gacha screen. StartUp stores the single-pull and ten-pull base gacha IDs
 * and starts the _Load coroutine. _Load requests layout data, waits on MyState as it moves through
 * GET, LOAD and WAIT, loads the atlas, background, cursor and unit textures, fills the period and
 * bonus labels, and shows the panel for the selected element. Buttons act only in WAIT. Picking
 * another element fades the current panel out, swaps m_TargetPanel to that element's panel, then
 * fades it in. Gacha buttons map the base IDs through the per-element ID arrays, let LotoMenu
 * confirm, then RunGacha sends the request and opens the animation page.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using LitJson;
using CalreTo.LordeNo;

public class LotoElementPrefab : MonoBehaviour
{
    /// <summary> バッファリング </summary>
    private string MyBufferLimitLabel = string.Empty;

    /// <summary>
    /// Hidden at the start of StartUp and shown again only when _Load reaches its end, so an error
    /// response leaves it hidden.
    /// </summary>
    [SerializeField]
    private GameObject MyHideObject;

    /// <summary>
    /// Move is called before the asset loads start and ComeBack after the screen reaches WAIT.
    /// </summary>
    [SerializeField]
    private LoaderManager MyLoaderManager;
    [SerializeField]
    private AssetBundleLoadAtlas MyElementAtlasLoad;
    [SerializeField]
    private AssetBundleLoadObject MyElementBGLoad;
    [SerializeField]
    private AssetBundleLoadObject MyCursorLoad;
    /// <summary>
    /// Entry i loads the unit image for MyElementUserIDs[i], so entries follow ELEMENT order. Null
    /// entries are skipped when loading starts, but the wait loop in _Load reads isEnd on every
    /// entry.
    /// </summary>
    [SerializeField]
    private AssetBundleLoadUITexture[] MyElementUnitLoader;

    /// <summary>
    /// The ON and OFF arrays are indexed by ELEMENT; _RenewElementPageButton shows the ON object
    /// and hides the OFF object only for the selected element.
    /// </summary>
    [SerializeField]
    private GameObject[] MyElementONButtonObjects;
    [SerializeField]
    private GameObject[] MyElementOFFButtonObjects;

    /// <summary> 空き容量確認ラベル </summary>
    [SerializeField]
    private UILabel[] MyUILabels;

    /// <summary> 期間ラベル </summary>
    [SerializeField]
    private UILabel MyLimitLabel;
    /// <summary>
    /// Entry i is the parent the bonus cursor moves under when slot i is the current bonus slot.
    /// </summary>
    [SerializeField] GameObject[] MyBonusRankObjects;
    [SerializeField] GameObject MyBonusCursorObject;
    /// <summary>
    /// Local cursor positions: the last slot uses MyLastBonusCursorPosition and every other slot
    /// uses MyBonusCursorPosition.
    /// </summary>
    [SerializeField] Vector3 MyBonusCursorPosition;
    [SerializeField] Vector3 MyLastBonusCursorPosition;
    /// <summary>
    /// Bonus slots filled by position in present_drop_count; the array's length is also the modulus
    /// that picks the current slot.
    /// </summary>
    [SerializeField] BONUSITEM_INFO[] MyBonusItemInfos;

    [SerializeField] AssetBundleLoadObject MyBonusItemCursorLoad;

    #region FADE
    /// <summary>
    /// One panel for each ELEMENT, indexed by the enum value; only m_TargetPanel is active at a
    /// time.
    /// </summary>
    [SerializeField]
    UIPanel[] m_FadePanels = null;
    [SerializeField]
    iTween.EaseType m_FadeOut = iTween.EaseType.easeOutQuad;
    [SerializeField]
    iTween.EaseType m_FadeIn;
    [SerializeField]
    float m_FadeOutSecond = 0.05f;
    [SerializeField]
    float m_FadeInSecond = 0.15f;
    /// <summary>
    /// 現在のパネル
    /// </summary>
    UIPanel m_TargetPanel = null;
    #endregion

    /// <summary>
    /// Set when a web view is opened; its close callback clears it, and the link receiver uses it
    /// to close the view.
    /// </summary>
    private GameObject MyWebViewObject;
    /// <summary>
    /// Marked serializable so the inspector can fill the MyBonusItemInfos entries.
    /// </summary>
    [System.Serializable]
    private struct BONUSITEM_INFO
    {
        public GameObject MyFrameObject;
        public UILabel MyItemLabel;
    }

    /// <summary>
    /// The layout entry whose KeyID matches My1GachaID, or the shared KeyID -1 entry when no such
    /// entry exists.
    /// </summary>
    private ElementGachaContainer MyElementGachaContainer;
    /// <summary>
    /// These three arrays hold five values each, in ELEMENT order, filled by GetElementGachaInfo.
    /// </summary>
    private int[] MyElementUserIDs;
    private int[] MyElementGacha1IDs;
    private int[] MyElementGacha10IDs;

    /// <summary>
    /// True once the atlas, background and cursor loads are done; unit textures are awaited
    /// separately in _Load.
    /// </summary>
    public bool isAssetLoad
    {
        get
        {
            return
                MyElementAtlasLoad.isLoadDone &&
                MyElementBGLoad.isLoadDone &&
                MyCursorLoad.isLoadDone
            ;
        }
    }
    /// <summary>
    /// Returns null until the atlas load is done.
    /// </summary>
    public UIAtlas hasAtlas
    {
        get
        {
            return MyElementAtlasLoad.isLoadDone ? MyElementAtlasLoad.hasAtlas : null;
        }
    }

    /// <summary>
    /// Shared by _Load, the server callback, the fade callbacks and every button handler to decide
    /// what may run.
    /// </summary>
    private STATE MyState = STATE.STARTUP;
    public bool isWait
    {
        get
        {
            return this.MyState == STATE.WAIT;
        }
    }

    /// <summary>
    /// Base IDs from StartUp. My1GachaID is also the KeyID looked up in the layout data, and both
    /// act as tags that _GetGachaID maps to element-specific IDs.
    /// </summary>
    private int My1GachaID;
    private int My10GachaID;

    /// <summary>
    /// 属性
    /// </summary>
    public enum ELEMENT
    {
        /// <summary>
        /// Values 0 to 4 index every per-element array and panel, and they are sent as the web
        /// view's page parameter.
        /// </summary>
        RED,
        BLUE,
        GREEN,
        YELLOW,
        PURPLE,
    }
    /// <summary>
    /// 属性選択
    /// </summary>
    private ELEMENT MySelectElement;

    /// <summary>
    /// 各ロードまで通しで流す
    /// </summary>
    public void StartUp(int gacha1, int gacha10)
    {
        // The coroutine is started on the MainMenu instance, so it runs as part of that
        // MonoBehaviour rather than this one.
        this.My1GachaID = gacha1;
        this.My10GachaID = gacha10;

        Global.SetActiveCompletion(this.MyHideObject, false);
        MainMenu.GetInstance().StartCoroutine(this._Load());
    }

    /// <summary>
    /// ボタン押したイベント
    /// </summary>
    public void PressCall_Click(string code)
    {
        // Element cases ignore a press on the element already selected. Because _PageChange
        // switches MyState to FADE, later presses are ignored until the fade-in step sets WAIT
        // again.
        switch (code)
        {
            case "RedElementButton":
                if (MyState == STATE.WAIT && MySelectElement != ELEMENT.RED)
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    MySelectElement = ELEMENT.RED;
                    _PageChange();
                }
                break;
            case "BlueElementButton":
                if (MyState == STATE.WAIT && MySelectElement != ELEMENT.BLUE)
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    MySelectElement = ELEMENT.BLUE;
                    _PageChange();
                }
                break;
            case "GreenElementButton":
                if (MyState == STATE.WAIT && MySelectElement != ELEMENT.GREEN)
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    MySelectElement = ELEMENT.GREEN;
                    _PageChange();
                }
                break;
            case "YellowElementButton":
                if (MyState == STATE.WAIT && MySelectElement != ELEMENT.YELLOW)
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    MySelectElement = ELEMENT.YELLOW;
                    _PageChange();
                }
                break;
            case "PurpleElementButton":
                if (MyState == STATE.WAIT && MySelectElement != ELEMENT.PURPLE)
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    MySelectElement = ELEMENT.PURPLE;
                    _PageChange();
                }
                break;
            case "Element1Button":
                if (MyState == STATE.WAIT)
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    // _GetGachaID turns the base single-pull ID into the selected element's ID;
                    // with BLUE (1) selected it returns MyElementGacha1IDs[1]. Array.Find yields
                    // null when GachaList has no entry with that ID.
                    this._GachaButton(System.Array.Find(dataContainer.GachaList, x => x.gacha_id == this._GetGachaID(this.My1GachaID)), 1);
                }
                break;
            case "Element10Button":
                if (MyState == STATE.WAIT)
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    // My10GachaID is mapped through MyElementGacha10IDs; with YELLOW (3) selected
                    // the lookup uses MyElementGacha10IDs[3].
                    this._GachaButton(System.Array.Find(dataContainer.GachaList, x => x.gacha_id == this._GetGachaID(this.My10GachaID)), 1);
                }
                break;
            case "BonusInfoButton":
                if (MyState == STATE.WAIT)
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    // The popup body is the BonusInfo text from the selected layout entry.
                    new PopupMessage.Builder()
                        .setTitle("おまけ排出率一覧")
                        .setText(this.MyElementGachaContainer.BonusInfo)
                        .addButton(PopupButton.typeOk, null)
                        .open();
                }
                break;
            case "UnitListButton":
                if (MyState == STATE.WAIT)
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    // The product list page receives the selected element's single-pull gacha ID,
                    // not the base ID.
                    MyPageTransControl.Instance.Trans("LotoProductListMenuID", this._GetGachaID(My1GachaID));
                }
                break;
            case "HelpWebViewButton":
                // This case has no state check of its own; PressCall_ClickWebView checks WAIT.
                this.PressCall_ClickWebView(this.MyElementGachaContainer.HelpURL);
                break;
        }
    }

    public void PressCall_ClickWebView(string url = null )
    {
        if (MyState == STATE.WAIT)
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            // When a local help page exists for "ElementLoto", it is opened with a key made of
            // "ElementLoto" followed by My1GachaID, and url is not used.
            if (HelpPagePopup.isHelpPage("ElementLoto"))
            {
                var popup = HelpPagePopup.Instance.GetComponent<HelpPagePopup>();
                popup.Open(HelpPagePopup.GetHelpPageFile("ElementLoto"), string.Format("ElementLoto{0}", My1GachaID));
            }
            else
            {
                // A url starting with "http" is used as is; any other url is appended to
                // dataContainer.InfoURL. The page parameter is the selected element's index, so
                // GREEN gives "&page=2".
                MyWebViewObject = Global.CreateWebViewObject();
                MyWebViewObject.GetComponent<WebViewPopup>().Opening(
                   new WebViewPopup.InitialState()
                       .Set("詳細", url.StartsWith("http") ? url : string.Format("{0}{1}", dataContainer.InfoURL, url), (() =>
                       {
                           this.MyWebViewObject = null;
                       }))
                       .SetURLParameter(string.Format("&page={0}",(int)MySelectElement))
                       .SetReceiver((string link) =>
                       {
                           CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                           // Links from the page are handed to ChangeMenu, and the web view is
                           // closed only when that menu change succeeds.
                           if (MainMenu.GetInstance().ChangeMenu(link, LotoMenu.GetInstance()))
                           {
                               MyWebViewObject.GetComponent<WebViewPopup>().Close();
                           }
                       })
                       .SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.9f), 60))
                       .SetFullModeAction(new WebViewPopup.InitialState.FullModeAction(
                           () =>
                           {
                               Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false);
                           },
                           () =>
                           {
                               Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true);
                           })
                       )
                   );
            }
        }
    }

    /// <summary>
    /// ガチャ戻る
    /// </summary>
    public void _ReturnAction()
    {
        MyPageTransControl.Instance.Back();
    }
    /// <summary>
    /// ガチャ戻る開きなおし
    /// </summary>
    public void _ReturnActionGachaListRenew()
    {
        // Passed to the animation page as its return action in RunGacha; it steps back one page.
        MyPageTransControl.Instance.Back();
    }

    /// <summary>
    /// サーバからエレメントガチャの情報を受け取ります
    /// </summary>
    private void GetElementGachaInfo()
    {
        // The wait icon shows until the response arrives. On result code 0 the JSON list is
        // searched and the ID arrays are filled. Setting LOAD at the end releases _Load's wait
        // loop.
        WaitIcon.Go(0.8f);
        dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml("Loto/ElementGacha.txt", (CalreTo.LordeNo.GetLayoutXmlResponse res) =>
        {
            WaitIcon.Stop();
            switch (res.Rescode)
            {
                case 0:
                    // The response is parsed again for the fallback lookup, which runs only when
                    // no entry has KeyID equal to My1GachaID.
                    this.MyElementGachaContainer = JsonMapper.ToObject<List<ElementGachaContainer>>(res.XmlData).Find(x => x.KeyID == this.My1GachaID);
                    //キーがなかったら-1の共通設定
                    if (this.MyElementGachaContainer == null)
                    {
                        this.MyElementGachaContainer = JsonMapper.ToObject<List<ElementGachaContainer>>(res.XmlData).Find(x => x.KeyID == -1); 
                    }
                    // The order here must match ELEMENT, because these arrays are indexed by
                    // (int)MySelectElement.
                    this.MyElementUserIDs = new[]
                    {
                        this.MyElementGachaContainer.UnitIDs.Red,
                        this.MyElementGachaContainer.UnitIDs.Blue,
                        this.MyElementGachaContainer.UnitIDs.Green,
                        this.MyElementGachaContainer.UnitIDs.Yellow,
                        this.MyElementGachaContainer.UnitIDs.Purple,
                    };
                    this.MyElementGacha1IDs = new[]
                    {
                        this.MyElementGachaContainer.GachaIDs.Red1,
                        this.MyElementGachaContainer.GachaIDs.Blue1,
                        this.MyElementGachaContainer.GachaIDs.Green1,
                        this.MyElementGachaContainer.GachaIDs.Yellow1,
                        this.MyElementGachaContainer.GachaIDs.Purple1,
                    };
                    this.MyElementGacha10IDs = new[]
                    {
                        this.MyElementGachaContainer.GachaIDs.Red10,
                        this.MyElementGachaContainer.GachaIDs.Blue10,
                        this.MyElementGachaContainer.GachaIDs.Green10,
                        this.MyElementGachaContainer.GachaIDs.Yellow10,
                        this.MyElementGachaContainer.GachaIDs.Purple10,
                    };
                    break;
                default:
                    PopupError.Open();
                    // On an error response the state leaves GET for STARTUP, so _Load is not
                    // stuck waiting and stops without using the unset ID arrays.
                    this.MyState = STATE.STARTUP;
                    return;
            }
            this.MyState = STATE.LOAD;
        }
            , PopupError.GetHandler(() =>
            {
                // The retry callback sends the same request again; MyState is not changed here, so
                // _Load keeps waiting in GET.
                this.GetElementGachaInfo();
            })
        ));
    }

    /// <summary>
    /// Error callback for the three asset loads: it queues the failed loader for retry and opens
    /// the retry window, with HOME as the scene to go to.
    /// </summary>
    private void CreateErrorAssetBundleWindow(AssetBundleLoadBase assetBundleLoad)
    {
        Global.assetBundleManager.AddRetryList(assetBundleLoad);
        Global.assetBundleManager.RetryWindow(assetBundleLoad, AssetBundleManager.GOTO_SCENE.HOME, () => { });
    }

    /// <summary>
    /// 現在の属性から渡されたIDを合わせたガチャのID取得
    /// </summary>
    private int _GetGachaID(int id)
    {
        // If the two base IDs are equal, the single-pull branch wins. Any other id gives -1. For
        // example, My10GachaID with PURPLE selected returns MyElementGacha10IDs[4].
        if (id == this.My1GachaID)
        {
            return this.MyElementGacha1IDs[(int)MySelectElement];
        }
        else if (id == My10GachaID)
        {
            return this.MyElementGacha10IDs[(int)MySelectElement];
        }

        return -1;
    }

    /// <summary>
    /// ガチャボタン用
    /// </summary>
    private void _GachaButton(LitJson.CalreTo.GachaListContainer container, int amount)
    {
        // LotoMenu receives two callbacks: the first runs the gacha with the given amount and the
        // second opens ShopMenu.
        LotoMenu.GetInstance().ClickGachaButton(container, () =>
        {
            RunGacha(container, amount);                  // ガチャを実行する
        },
        () =>
        {
            MyPageTransControl.Instance.Trans("ShopMenu"); // ショップ画面へ遷移する
        });
    }

    /// <summary>
    /// ガチャ実行
    /// </summary>
    private void RunGacha(LitJson.CalreTo.GachaListContainer container, int amount)
    {
        // Taken before the request: with juel 500 and a price of 50 this is 450.
        // run_gacha_response writes these back after SetUserBase has stored the server's values,
        // while the server totals stay in GachaNewJuel and GachaNewMoney.
        int prev_juel = dataContainer.UserBase.juel - container.value;
        int prev_money = dataContainer.UserBase.money;

        System.Action run_gacha_response = new System.Action(() =>
        {
            dataContainer.UserBase.juel = prev_juel;
            dataContainer.UserBase.money = prev_money;

            // もう一回抽選するボタンを押した時の挙動
            System.Action retry = new System.Action(() =>
            {
                // 決定アニメーションの再生
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

                // ガチャ実行
                _GachaButton(container, amount);
            });

            // Fades to white and opens LotoAnimMenu with the Element result type, the Rare stone,
            // the rarest result card and retry as its repeat action.
            System.Action resultList = new System.Action(() =>
            {
                FadeManager.Instance.Set(FadeManager.FadeColor.WHITE);
                FadeManager.Instance.Wait(false);
                MyPageTransControl.Instance.Trans("LotoAnimMenu", new MyPageTransControl.LOTO_ANIM_INFO(_ReturnActionGachaListRenew, LotoMenuResultList.ResultType.Element, LotoAnimMenu.LOTO_STONE.Rare, dataContainer.GetRarest(dataContainer.GachaResultList), retry));
            });
            // The page change runs as the callback given to GetMyPage.
            LotoMenu.GetInstance().GetMyPage(resultList);

        });

        // Response handler: it stores the cards, new totals and presents, flags the card list for
        // reload, and starts loading every card image before running run_gacha_response.
        System.Action<RunGachaExResponse> run_gacha_ex = new System.Action<RunGachaExResponse>((CalreTo.LordeNo.RunGachaExResponse res) =>
        {
            // ガチャでゲットしたカードの取得
            dataContainer.GachaResultList = res.GachaCardList.ToArray();
            dataContainer.GachaNewJuel = res.UserBase.First<LitJson.CalreTo.UserBaseContainer>().juel;
            dataContainer.GachaNewMoney = res.UserBase.First<LitJson.CalreTo.UserBaseContainer>().money;
            dataContainer.GachaBonusItem = res.PresentList.ToArray();
            dataContainer.SetUserBase(res.UserBase.First());
            dataContainer.IsReloadUserCardList = true;

            // アニメーション・リザルト画面用のリソースロードを開始する
            dataContainer.AdjustGachaAwake();
            var loader = Resources.Load<AssetBundleLoader>("OnRom/MyPage/AssetBundleLoader");
            var assetLoader = GameObject.Instantiate(loader);
            // One URL for each result card, all with image variant 0.
            string[] url = new string[dataContainer.GachaResultList.Length];
            for (int i = 0; i < dataContainer.GachaResultList.Length; ++i)
            {
                url[i] = Global.GetMImageUrl(dataContainer.GachaResultList[i].cardno, 0);
            }
            assetLoader.LoadAssetBundles(url);

            // ガチャリクエスト終了後の実行メソッドを実行する
            run_gacha_response();
       });

        LoadingIcon.Instance.ON(null);

        // ガチャ実行
        MyPageConnectAPI.RunGacha.Request(container.gacha_id, amount, run_gacha_ex);
    }

    /// <summary>
    /// ロード工程
    /// </summary>
    private IEnumerator _Load()
    {
        //============================================================
        //☆データ取得
        //============================================================

        this.MyState = STATE.GET;
        GetElementGachaInfo();
        // The loop yields at least one frame and waits while the callback has not yet set LOAD or
        // STARTUP.
        do
        {
            yield return null;
        } while (this.MyState == STATE.GET);
        // An error response sets STARTUP, so the coroutine stops here before the ID arrays are
        // read.
        if (this.MyState != STATE.LOAD)
        {
            yield break;
        }

        MyLoaderManager.Move();

        // The three loads start together, and each reports failures to
        // CreateErrorAssetBundleWindow. _RenewElementPageButton later needs
        // MyCursorLoad.hasObject, which is why this wait comes first.
        this.MyElementAtlasLoad.Load(CreateErrorAssetBundleWindow);
        this.MyElementBGLoad.Load(CreateErrorAssetBundleWindow);
        this.MyCursorLoad.Load(CreateErrorAssetBundleWindow);
        while (!isAssetLoad)
        {
            yield return null;
        }
        // Entry i loads MyElementUserIDs[i], so the loader array can hold at most five entries.
        for (int i = 0; i < this.MyElementUnitLoader.Length; i++)
        {
            if (this.MyElementUnitLoader[i] != null)
            {
                this.MyElementUnitLoader[i].Load(Global.GetMImageUrl(this.MyElementUserIDs[i], 0));
            }
        }
        bool unitLoad = false;
        // The loop yields at least once, then repeats until every unit loader reports isEnd.
        do
        {
            yield return null;
            unitLoad = false;
            foreach (var eUnitLoad in this.MyElementUnitLoader)
            {
                if (!eUnitLoad.isEnd)
                {
                    unitLoad = true;
                }
            }
        } while (unitLoad);

        // Resets every element button to OFF; the selected one is switched on later by
        // _RenewElementPageButton.
        foreach (var go in this.MyElementONButtonObjects)
        {
            Global.SetActiveCompletion(go, false);
        }
        foreach (var go in this.MyElementOFFButtonObjects)
        {
            Global.SetActiveCompletion(go, true);
        }

        // 空き容量確認ラベルに仕様フォントリソースを割り当てる
        foreach (var item in this.MyUILabels)
        {
            item.trueTypeFont = ResourceRetention_Font.Instance.Resource;
        }

        // Captured only on the first load, so a later StartUp formats from the original template.
        if (MyBufferLimitLabel == string.Empty)
        {
            MyBufferLimitLabel = MyLimitLabel.text;
        }

        {
            //=============================================================================================
            // 期間ラベル
            //=============================================================================================
            var container = Array.Find(dataContainer.GachaList, x => x.gacha_id == this._GetGachaID(this.My1GachaID));
            // The period comes from the selected element's single-pull gacha, using
            // MySelectElement as it stands now; the selection loop runs further down, so on a
            // first load this is the field's default, RED.
            DateTime start_date_ut = Global.STime2CTime(container.start_date_ut);
            DateTime end_date_ut = Global.STime2CTime(container.end_date_ut);
            MyLimitLabel.text = string.Format(MyBufferLimitLabel,
                                                start_date_ut.Month,
                                                start_date_ut.Day,
                                                Global.GetDayOfWeekJP(start_date_ut),
                                                end_date_ut.Month,
                                                end_date_ut.Day,
                                                Global.GetDayOfWeekJP(end_date_ut),
                                                end_date_ut.Hour,
                                                end_date_ut.Minute);


            //=============================================================================================
            // おまけラベル
            //=============================================================================================
            container = Array.Find(dataContainer.GachaList, x => x.gacha_id == this._GetGachaID(this.My10GachaID));
            // Uses the ten-pull gacha. Slot i shows BonusFrame[i].Bonus; the last slot gets a red
            // outline effect and the others black.
            if (container.present_drop_count != null && container.present_drop_count.Length > 0)
            {
                for (int i = 0; i < container.present_drop_count.Length; i++)
                {
                    this.MyBonusItemInfos[i].MyItemLabel.color = new Color(255, 255, 255);
                    if (i == container.present_drop_count.Length - 1)
                    {
                        this.MyBonusItemInfos[i].MyItemLabel.effectColor = new Color(255, 0, 0);
                    }
                    else
                    {
                        this.MyBonusItemInfos[i].MyItemLabel.effectColor = new Color(0, 0, 0);
                    }
                    this.MyBonusItemInfos[i].MyItemLabel.text = this.MyElementGachaContainer.BonusFrame[i].Bonus;
                }
                // With 5 slots and a current count of 7, check is 2. That slot gets the cursor
                // frame and a yellow label, and the cursor moves under MyBonusRankObjects[2].
                int check = container.present_drop_current_count % this.MyBonusItemInfos.Length;
                MyBonusItemCursorLoad.hasParent = MyBonusItemInfos[check].MyFrameObject;
                MyBonusItemCursorLoad.Load();
                this.MyBonusItemInfos[check].MyItemLabel.color = new Color(255, 255, 0);
                MyBonusCursorObject.transform.parent = MyBonusRankObjects[check].transform;
                if (check == MyBonusItemInfos.Length - 1)
                {
                    MyBonusCursorObject.transform.localPosition = MyLastBonusCursorPosition;
                }
                else
                {
                    MyBonusCursorObject.transform.localPosition = MyBonusCursorPosition;
                }
            }
        }


        // Every panel is hidden at alpha 0 before the target panel is shown.
        foreach (var panel in m_FadePanels)
        {
            Global.SetActiveCompletion(panel.gameObject, false);
            panel.alpha = 0;
        }
        // Only on a first load is the element chosen. It is the first index whose single-pull ID
        // equals My1GachaID or whose ten-pull ID equals My10GachaID; if MyElementGacha10IDs[2]
        // matches and no earlier index does, GREEN is chosen. With no match the field keeps its
        // value.
        if (m_TargetPanel == null)
        {
            for (int i = 0; i < MyElementGacha1IDs.Length; i++)
            {
                if (this.MyElementGacha1IDs[i] == this.My1GachaID)
                {
                    this.MySelectElement = (ELEMENT)i;
                    break;
                }
                else if (this.MyElementGacha10IDs[i] == this.My10GachaID)
                {
                    this.MySelectElement = (ELEMENT)i;
                    break;
                }
            }
            m_TargetPanel = m_FadePanels[(int)MySelectElement];
        }
        Global.SetActiveCompletion(m_TargetPanel.gameObject, true);
        m_TargetPanel.alpha = 1;
        this._RenewElementPageButton();

        // WAIT opens the buttons to input.
        this.MyState = STATE.WAIT;

        //============================================================
        //☆全ての処理が終わったら宣言を綺麗に
        //============================================================
        Global.SetActiveCompletion(this.MyHideObject, true);
        MyLoaderManager.ComeBack();
    }

    /// <summary>
    /// ボタン状態変更
    /// </summary>
    private void _RenewElementPageButton()
    {
        // Resets all buttons to OFF, then switches on the selected one. The cursor is reparented
        // to the ON button and zeroed so it sits at that button's origin.
        foreach (var go in this.MyElementONButtonObjects)
        {
            Global.SetActiveCompletion(go, false);
        }
        foreach (var go in this.MyElementOFFButtonObjects)
        {
            Global.SetActiveCompletion(go, true);
        }
        Global.SetActiveCompletion(this.MyElementONButtonObjects[(int)this.MySelectElement], true);
        Global.SetActiveCompletion(this.MyElementOFFButtonObjects[(int)this.MySelectElement], false);
        MyCursorLoad.hasParent = this.MyElementONButtonObjects[(int)this.MySelectElement];
        MyCursorLoad.hasObject.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// 属性変えるときにぱったん
    /// </summary>
    private void _PageChange()
    {
        // The caller has already set MySelectElement; the panel swap happens in the fade-in step.
        OnChangeFade("FADE_OUT");
    }

    #region FADE

    /// <summary>
    /// フェード移動中の処理
    /// </summary>
    private void OnFrameAlpha(float alpha)
    {
        // Called each frame by iTween through the onupdate name set in OnChangeFade.
        m_TargetPanel.alpha = alpha;
    }
    /// <summary>
    /// フェードチェンジ(引数から呼び出し）
    /// </summary>
    /// <param name="state"></param>
    private void OnChangeFade(string state)
    {
        // A tween still running on the current panel is destroyed first; otherwise it would keep
        // calling OnFrameAlpha alongside the new tween.
        Hashtable hash = new Hashtable();

        var destroy = m_TargetPanel.gameObject.GetComponent<iTween>();
        if ( destroy != null )
        {
            Destroy(destroy);
        }

        switch (state)
        {
            // FADE blocks input. The tween runs from the current alpha to 0 over m_FadeOutSecond,
            // and on completion iTween calls OnChangeFade("FADE_IN") on this object.
            case "FADE_OUT":
                MyState = STATE.FADE;

                hash.Add("from", m_TargetPanel.alpha);
                hash.Add("to", 0f);
                hash.Add("time", m_FadeOutSecond);
                hash.Add("easetype", m_FadeOut);
                hash.Add("onupdate", "OnFrameAlpha");
                hash.Add("onupdatetarget", this.gameObject);
                hash.Add("oncomplete", "OnChangeFade");
                hash.Add("oncompletetarget", this.gameObject);
                hash.Add("oncompleteparams", "FADE_IN");
                iTween.ValueTo(m_TargetPanel.gameObject, hash);
                break;
            // Swaps to the selected element's panel and sets WAIT before the fade-in, so input
            // returns at once. The new panel fades from its own alpha, 0 after _Load or a finished
            // fade-out, up to 1, with no further callback.
            case "FADE_IN":
                Global.SetActiveCompletion(m_TargetPanel.gameObject, false);
                m_TargetPanel = m_FadePanels[(int)MySelectElement];
                Global.SetActiveCompletion(m_TargetPanel.gameObject, true);
                _RenewElementPageButton();

                MyState = STATE.WAIT;

                hash.Add("from", m_TargetPanel.alpha);
                hash.Add("to", 1f);
                hash.Add("time", m_FadeInSecond);
                hash.Add("easetype", m_FadeIn);
                hash.Add("onupdate", "OnFrameAlpha");
                hash.Add("onupdatetarget", this.gameObject);
                iTween.ValueTo(m_TargetPanel.gameObject, hash);
                break;
        }
    }
    #endregion

    public void Update()
    {
        switch (this.MyState)
        {
            case STATE.WAIT:
                break;
        }
    }

    /// <summary>
    /// STARTUP comes before loading or after an error response. GET waits for the server, LOAD
    /// covers asset loading, WAIT accepts input and FADE covers the fade-out.
    /// </summary>
    public enum STATE
    {
        STARTUP,
        GET,
        LOAD,
        WAIT,

        FADE,      //フェード演出はパネルの色相・拡大挙動で死ぬほど挙動が代わる（つまり可変すぎる
    }
}
