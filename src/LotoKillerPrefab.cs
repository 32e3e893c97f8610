/*
 * Drives a gacha screen. StartUp assigns atlases and a font to serialized widgets, hides the
 * parent object and runs the _Load coroutine on the main menu. _Load moves MyState from CONNECT
 * through LOAD to WAIT: it fetches the screen's layout entry, loads the rare atlas and background,
 * fetches the lineup, builds one page per rare entry, and fills in the title, buttons and period
 * label before showing the parent. Button and back handlers act only in WAIT. In WAIT, Update
 * keeps the attended page and page indicator in step with the centered node, and advances once the
 * current page's voice has ended and a minimum time has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LotoKillerPrefab : MonoBehaviour
{
    /// <summary>
    /// True once both rare loaders report done and an atlas was actually obtained. _Load polls this
    /// before building pages.
    /// </summary>
    public bool isAssetLoad
    {
        get
        {
            return MyRareAtlasLoad.isEnd && MyRareAtlasLoad.hasAtlas != null && MyRareBGLoad.isEnd;
        }
    }

    public bool isWait { get { return MyState == STATE.WAIT; } }

    // 親が非表示のとき
    [SerializeField]
    private GameObject MyHideObject;

    // ローダーマネージャー
    [SerializeField]
    LoaderManager MyLoaderManager = null;

    // 共通の画像
    [SerializeField]
    private UISprite[] MyCommonSprites = null;

    // ゲームないの画像
    [SerializeField]
    private UISprite[] MyLotoSprites = null;

    // ゲーム外で使われている画像
    [SerializeField]
    private UISprite[] MyLotoCommonSprites = null;

    // ローカライズ対象ラベル
    [SerializeField]
    private UILabel[] MyLabels = null;

    // 期限
    [SerializeField]
    private GameObject MyLimitFrameObject = null;
    [SerializeField]
    private UILabel MyLimitLabel = null;
    /// <summary>
    /// Holds the label's original text, captured on first use and reused as the format template, so
    /// a repeated load never formats already-formatted text.
    /// </summary>
    private string MyBufferLimitLabel = string.Empty;

    // レアのやつ
    [SerializeField]
    AssetBundleLoadAtlas MyRareAtlasLoad;
    [SerializeField]
    AssetBundleLoadUITexture MyRareBGLoad;

    // ページめくり用
    [SerializeField]
    NodeListBase MyNodeListBase = null;
    [SerializeField]
    PageManager MyPageManager = null;
    [SerializeField]
    GameObject MyLeftArrowObject;
    [SerializeField]
    GameObject MyRightArrowObject;

    // ページのプレハブ
    [SerializeField]
    GameObject MyUnitPage;
    [SerializeField]
    GameObject MyBannerPage;

    // タイトル画像部分
    [SerializeField]
    UISprite MyTitleSprite;

    // ガチャボタンのサイト
    [SerializeField]
    private UISprite MyGacha1Sprite;
    [SerializeField]
    private UISprite MyGacha10Sprite;

    // 景品一覧ボタンの大きさ
    [SerializeField]
    private GameObject MyProductSButton;
    [SerializeField]
    private GameObject MyWebViewButton;
    [SerializeField]
    private GameObject MyProductLButton;

    /// <summary>
    /// STARTUP is MyState's default value until _Load begins. Handlers that check for WAIT ignore
    /// input in every other state.
    /// </summary>
    public enum STATE
    {
        STARTUP,
        CONNECT,
        LOAD,
        WAIT,
    };

    STATE MyState;

    KillerGachaContainer MyKillerGachaContainer;

    private int My1GachaID;
    private int My10GachaID;

    // webView管理用
    private GameObject MyWebViewObject = null;

    List<GameObject> MyPageObject = new List<GameObject>();
    /// <summary>
    /// Index of the page that currently has attention. It is set to -1 after pages are built,
    /// meaning none yet, and Update resolves that on a WAIT frame.
    /// </summary>
    int MyPageIndex;

    /// <summary>
    /// Cleared by VoiceStop and set by VoicePlay. While false, Update does not auto-advance.
    /// </summary>
    bool MyVoicePlayFlg;

    List<LitJson.CalreTo.GachaDetailCardContainer> MyMasterCardContainerList;
    bool MyLineupFlg;

    /// <summary>
    /// Becomes true the first time the attended page reports its voice playing. Until then, Update
    /// keeps requesting Attention and never auto-advances.
    /// </summary>
    bool MyFirstVoicePlaying;
    /// <summary>
    /// True while the scroll collider is held, which blocks auto-advance.
    /// </summary>
    bool MyScrollControl;
    /// <summary>
    /// Realtime timestamp before which auto-advance is not allowed. Set to now plus VOICE_PLAY_TIME
    /// whenever a page receives attention.
    /// </summary>
    float MyVoicePlayTime;

    const float VOICE_PLAY_TIME = 5.0f;

    LitJson.CalreTo.GachaListContainer MyGachaContainer;

    public void StartUp(int gacha1, int gacha10, UIAtlas commonAtlas, UIAtlas lotoAtlas, UIAtlas lotoCommonAtlas)
    {
        My1GachaID = gacha1;
        My10GachaID = gacha10;

        // Sprites at unit scale are resized to their pixel size in the new atlas; scaled sprites
        // keep their size. The two loops below follow the same rule.
        foreach (UISprite sprite in MyCommonSprites)
        {
            if (sprite == null) { continue; }

            sprite.atlas = commonAtlas;

            // 1/1の倍率のとき
            if (sprite.transform.localScale == Vector3.one)
            {
                sprite.MakePixelPerfect();
            }
        }

        foreach (UISprite sprite in MyLotoSprites)
        {
            if (sprite == null) { continue; }

            sprite.atlas = lotoAtlas;

            // 1/1の倍率のとき
            if (sprite.transform.localScale == Vector3.one)
            {
                sprite.MakePixelPerfect();
            }
        }

        foreach (UISprite sprite in MyLotoCommonSprites)
        {
            if (sprite == null) { continue; }

            sprite.atlas = lotoCommonAtlas;

            // 1/1の倍率のとき
            if (sprite.transform.localScale == Vector3.one)
            {
                sprite.MakePixelPerfect();
            }
        }

        foreach (UILabel label in MyLabels)
        {
            if (label == null) { continue; }

            label.trueTypeFont = ResourceRetention_Font.Instance.Resource;
        }

        // 親オブジェクトが非表示
        Global.SetActiveCompletion(MyHideObject, false);

        // The coroutine is hosted by the main menu's MonoBehaviour rather than by this component.
        MainMenu.GetInstance().StartCoroutine(_Load());
    }

    IEnumerator _Load()
    {
        MyState = STATE.CONNECT;

        GetKillerGachaInfo();

        // The request callback sets LOAD on any response, successful or not, so this wait ends on
        // any response. The request's error handler wraps a lambda that calls GetKillerGachaInfo
        // again.
        while (MyState == STATE.CONNECT)
        {
            yield return null;
        }

        // A null container means no entry matched and an error popup was opened. Loading stops
        // here, leaving MyState at LOAD and the parent hidden.
        if (MyKillerGachaContainer == null)
        {
            yield break;
        }

        MyLoaderManager.Move();

        MyRareAtlasLoad.Load(MyKillerGachaContainer.AtlasPath);
        MyRareBGLoad.Load(MyKillerGachaContainer.BGPath);

        while (!isAssetLoad)
        {
            yield return null;
        }

        // 背景貼り付け
        Global.SetActiveCompletion(MyRareBGLoad.TargetObject, true);


        // ガチャ景品情報取得
        GetGachaLineup();

        // GetGachaLineup clears this flag before sending, so the wait covers only the current
        // request.
        while (!MyLineupFlg)
        {
            yield return null;
        }

        MyNodeListBase.Reset();

        // Pages from an earlier run are destroyed and the node list is reset, so the pages match
        // only this run's entries.
        foreach (GameObject obj in MyPageObject)
        {
            Destroy(obj);
        }

        MyPageObject.Clear();

        // ここでページ生成
        for (int i = 0; i < MyKillerGachaContainer.RareInfos.Length; i++)
        {
            // 空っぽなリストはIDでデータを見る
            if (string.IsNullOrEmpty(MyKillerGachaContainer.RareInfos[i].Path)) { continue; }
            GameObject obj;
            // index is a per-iteration copy that the lambdas below capture. Each lambda therefore
            // sees its own entry rather than the loop variable's final value.
            int index = i;

            // A negative ID denotes a banner page that shows only the entry's Path. Any other ID
            // must match a card in the lineup.
            if (MyKillerGachaContainer.RareInfos[i].ID < 0)
            {
                obj = Instantiate(MyBannerPage);
                obj.GetComponent<RareGachaBannerPage>().Set(
                    MyKillerGachaContainer.RareInfos[i].Path);
            }
            else
            {
                LitJson.CalreTo.MasterCardContainer CardContainer = MyMasterCardContainerList.Find(x => x.card_id == MyKillerGachaContainer.RareInfos[index].ID);

                if (CardContainer != null)
                {
                    // ボイスが有る?

                    System.Action VoiceAction = () =>
                        {
                            // Opens the unit status screen for this entry, passing a callback that
                            // returns through MyPageTransControl.Back.
                            MyPageTransControl.Instance.Trans("LotoUnitStatusParam", 
                                new MyPageTransControl.UNIT_STATUS_INFO(5, index,
                                () => { MyPageTransControl.Instance.Back(); }, 
                                null, 0));
                        };

                    obj = Instantiate(MyUnitPage);
                    obj.GetComponent<RareGachaUnitPage>().Set(
                        CardContainer,
                        MyRareAtlasLoad.hasAtlas,
                        MyKillerGachaContainer.RareInfos[i].Path,
                        MyKillerGachaContainer.RareInfos[i].Detail,
                        VoiceAction);
                }
                else
                {
                    // An ID missing from the lineup produces no page; the entry is only logged.
                    Debug.Log(string.Format("排出リストに存在しないID:{0}", MyKillerGachaContainer.RareInfos[i].ID));
                    obj = null;
                }
            }

            if (obj != null)
            {
                // Each instance is activated explicitly, since Start deactivates the templates it
                // is cloned from.
                Global.SetActiveCompletion(obj, true);

                MyNodeListBase.Add(obj);
                MyPageObject.Add(obj);
            }
        }

        // ページコントロールの有無を決定する
        if (MyPageObject.Count > 0)
        {
            Global.SetActiveCompletion(MyPageManager.gameObject, true);
            MyPageManager.Create(MyPageObject.Count);

            // -1 marks that no page has been attended yet. Update resolves it on the first WAIT
            // frame.
            MyPageIndex = -1;

            Global.SetActiveCompletion(MyLeftArrowObject, true);
            // Each arrow keeps its own y and z and takes its x from the page indicator's left or
            // right edge.
            MyLeftArrowObject.transform.localPosition = new Vector3(
                MyPageManager.Left.x,
                MyLeftArrowObject.transform.localPosition.y,
                MyLeftArrowObject.transform.localPosition.z);

            Global.SetActiveCompletion(MyRightArrowObject, true);
            MyRightArrowObject.transform.localPosition = new Vector3(
                MyPageManager.Right.x,
                MyRightArrowObject.transform.localPosition.y,
                MyRightArrowObject.transform.localPosition.z);
        }
        else
        {
            Global.SetActiveCompletion(MyPageManager.gameObject, false);
            Global.SetActiveCompletion(MyLeftArrowObject, false);
            Global.SetActiveCompletion(MyRightArrowObject, false);
        }

        // ページ生成待ち
        if (MyPageObject.Count > 0)
        {
            bool loadWait;

            // The check runs after at least one yielded frame and repeats each frame until every
            // page reports its assets loaded.
            do
            {
                yield return null;

                loadWait = false;

                foreach (GameObject obj in MyPageObject)
                {
                    if (obj.GetComponent<RareGachaPageBase>().isAssetLoad == false)
                    {
                        loadWait = true;
                    }
                }
            }
            while (loadWait);
        }

        // Voice is enabled, but the first-voice flag is cleared, so Update must see a page
        // actually playing before auto-advance can start.
        MyVoicePlayFlg = true;
        MyFirstVoicePlaying = false;
        MyNodeListBase.Renew(null);


        // タイトルのスプライト
        MyTitleSprite.spriteName = MyKillerGachaContainer.TitleName;
        MyTitleSprite.MakePixelPerfect();

        // ガチャボタンのボタン
        MyGacha1Sprite.spriteName = MyKillerGachaContainer.Button1Name;
        MyGacha1Sprite.MakePixelPerfect();

        MyGacha10Sprite.spriteName = MyKillerGachaContainer.Button10Name;
        MyGacha10Sprite.MakePixelPerfect();

        // With a help URL, the small product button sits beside the web view button. Without one,
        // only the large product button is shown.
        if (!string.IsNullOrEmpty(MyKillerGachaContainer.HelpURL))
        {
            // 小
            Global.SetActiveCompletion(MyProductSButton, true);
            Global.SetActiveCompletion(MyWebViewButton, true);
            Global.SetActiveCompletion(MyProductLButton, false);
        }
        else
        {
            // 大
            Global.SetActiveCompletion(MyProductSButton, false);
            Global.SetActiveCompletion(MyWebViewButton, false);
            Global.SetActiveCompletion(MyProductLButton, true);
        }

        // 開催日時用
        MyGachaContainer = System.Array.Find(dataContainer.GachaList, x => x.gacha_id == My1GachaID);

        // The period shown is taken from the shared gacha list entry for the single-draw ID.
        if (MyKillerGachaContainer.LimitShow)
        {
            Global.SetActiveCompletion(MyLimitFrameObject, true);
            if (MyBufferLimitLabel == string.Empty)
            {
                MyBufferLimitLabel = MyLimitLabel.text;
            }
            
            System.DateTime sTime = Global.STime2CTime(MyGachaContainer.start_date_ut);
            System.DateTime eTime = Global.STime2CTime(MyGachaContainer.end_date_ut);

            // Format arguments: 0 to 2 are the start month, day and weekday, 3 to 5 the end month,
            // day and weekday, and 6 and 7 the end hour and minute.
            MyLimitLabel.text = string.Format(MyBufferLimitLabel, sTime.Month, sTime.Day, Global.GetDayOfWeekJP(sTime), eTime.Month, eTime.Day, Global.GetDayOfWeekJP(eTime), eTime.Hour, eTime.Minute);
        }
        else
        {
            Global.SetActiveCompletion(MyLimitFrameObject, false);
        }

        // One more frame passes before input is accepted and the parent is shown.
        yield return null;

        MyState = STATE.WAIT;

        // 親オブジェクトが表示
        Global.SetActiveCompletion(MyHideObject, true);
        MyLoaderManager.ComeBack();
    }

    void GetKillerGachaInfo()
    {
        WaitIcon.Go(0.8f);

        dataContainer.Cm.setTask(
            dataContainer.Con.GetLayoutXml("Loto/KillerGacha.txt",
            (CalreTo.LordeNo.GetLayoutXmlResponse res) =>
            {
                WaitIcon.Stop();

                // The layout text is parsed as a JSON list, and the entry whose KeyID equals the
                // single-draw gacha ID is chosen; the entry with KeyID -1 serves as the fallback.
                // A nonzero Rescode opens the error popup and leaves MyKillerGachaContainer
                // unchanged.
                if (0 == res.Rescode)
                {
                    // 一致するIDを探す
                    MyKillerGachaContainer = LitJson.JsonMapper.ToObject<List<KillerGachaContainer>>(res.XmlData).Find(x => x.KeyID == My1GachaID);

                    if (MyKillerGachaContainer == null)
                    {
                        // 一致するIDが無い場合はデフォルト値を使用する
                        MyKillerGachaContainer = LitJson.JsonMapper.ToObject<List<KillerGachaContainer>>(res.XmlData).Find(x => x.KeyID == -1);
                    }
                    if (MyKillerGachaContainer == null)
                    {
                        PopupError.Open(null);
                    }
                }
                else
                {
                    PopupError.Open(null);
                }

                // Set on every response so that _Load stops waiting.
                MyState = STATE.LOAD;
            },
            PopupError.GetHandler(() => GetKillerGachaInfo())));
    }

    void GetGachaLineup()
    {
        // Reset before sending, so _Load cannot pass its wait on a flag left over from an earlier
        // run.
        MyLineupFlg = false;

        dataContainer.Cm.setTask(
            dataContainer.Con.GetGachaLineup(My1GachaID,
            (CalreTo.LordeNo.GetGachaLineupResponse res) =>
            {
                WaitIcon.Stop();
                dataContainer.Cm.finish();

                // The lineup is kept here for card lookups by ID, and is also copied as an array
                // to the shared data container.
                MyMasterCardContainerList = res.GachaList;
                dataContainer.GachaUnitParamContainer = res.GachaList.ToArray();
                MyLineupFlg = true;
            },
            PopupError.GetHandler(() => GetGachaLineup()),
            null));
    }

    /// <summary>
    /// Registers the failed loader for retry and opens the retry window, whose back choice leads to
    /// the home scene.
    /// </summary>
    void CreateErrorAssetBundleWindow(AssetBundleLoadBase assetBundleLoad)
    {
        // 読込リストに格納
        Global.assetBundleManager.AddRetryList(assetBundleLoad);

        // 「戻る」ボタンで大元に戻る
        Global.assetBundleManager.RetryWindow(assetBundleLoad, AssetBundleManager.GOTO_SCENE.HOME, () => { });
    }

    public void PressCall_Down(string code)
    {
        switch (code)
        {
            case "ScrollCollider_0":

                // Holding the scroll collider in WAIT suppresses auto-advance until PressCall_Up
                // clears the flag.
                if (MyState == STATE.WAIT)
                {
                    MyScrollControl = true;
                }

                break;

            default:

                break;
        }
    }

    public void PressCall_Up(string code)
    {
        switch (code)
        {
            case "ScrollCollider_0":

                if (MyState == STATE.WAIT)
                {
                    MyScrollControl = false;
                }

                break;

            default:

                break;
        }
    }

    public void PressCall_Click(string code)
    {
        switch (code)
        {
            case "LeftArrowButton":

                if (MyState == STATE.WAIT)
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

                    Prev();
                }

                break;

            case "RightArrowButton":

                if (MyState == STATE.WAIT)
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

                    Next();
                }

                break;

            case "Rare1Button":

                if (MyState == STATE.WAIT)
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    // The gacha entry is looked up by ID in the shared gacha list at click time.
                    LitJson.CalreTo.GachaListContainer gachaContainer = System.Array.Find(dataContainer.GachaList, x => x.gacha_id == My1GachaID);
                    _ClickGachaButton(gachaContainer, 1);
                }

                break;

            case "Rare10Button":

                if (MyState == STATE.WAIT)
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    LitJson.CalreTo.GachaListContainer gachaContainer = System.Array.Find(dataContainer.GachaList, x => x.gacha_id == My10GachaID);
                    _ClickGachaButton(gachaContainer, 1);
                }

                break;

            case "ProductListButton":

                if (MyState == STATE.WAIT)
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    // Opens the product list screen, keyed by the single-draw gacha ID.
                    MyPageTransControl.Instance.Trans("LotoProductListMenuID", My1GachaID);
                }

                break;

            case "InfoWebViewButton":

                if (MyState == STATE.WAIT)
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    _ClickWebView(MyKillerGachaContainer.HelpURL, MyKillerGachaContainer.HelpPage);
                }

                break;

            default:

                break;
        }
    }

    public void PressCall_ClickWebView(string url)
    {
        if (MyState == STATE.WAIT)
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

            // Links opened from outside the help button always use page 0.
            _ClickWebView(url, 0);
        }
    }

    public void _ReturnAction()
    {
        // ハブページへ
        MyPageTransControl.Instance.Back();
    }


    public bool BackAction()
    {
        // Returns true to consume back while loading and false when no web view is open, so the
        // caller handles it. Otherwise back closes the web view. The check on MyWebViewObject uses
        // Unity's object truthiness, which is false for a destroyed object too.
        if (MyState != STATE.WAIT)
        {
            return true;
        }

        if (!MyWebViewObject)
            return false;

        CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
        MyWebViewObject.GetComponent<WebViewPopup>().Close();

        return true;
    }

    public void VoiceStop()
    {
        if (MyPageObject.Count > 0)
        {
            MyPageObject[MyPageIndex].GetComponent<RareGachaPageBase>().Ignore();
        }

        // Clearing this flag stops Update from auto-advancing until VoicePlay sets it again.
        MyVoicePlayFlg = false;
    }

    public void VoicePlay()
    {
        MyVoicePlayFlg = true;
    }

    // 共通処理化 -----------------------------------
    void _ClickGachaButton(LitJson.CalreTo.GachaListContainer container, int amount)
    {
        // LotoMenu decides what happens next. The first callback runs the gacha, and the second
        // opens the shop screen.
        LotoMenu.GetInstance().ClickGachaButton(container,
        () => RunGacha(container, amount),
        () => MyPageTransControl.Instance.Trans("ShopMenu", null)
        );
    }
    void _ReturnActionGachaListRenew()
    {
        MyPageTransControl.Instance.Back();
    }

    void RunGacha(LitJson.CalreTo.GachaListContainer container, int amount)
    {
        // A retry repeats the same button flow with the same container and amount.
        System.Action retryAct = () => _ClickGachaButton(container, amount);

        // Wrapped in a Func so the rarest result is read from GachaResultList when the function is
        // invoked, not when RunGacha runs.
        System.Func<object> createCommonAnimInfo = () =>
            new MyPageTransControl.LOTO_ANIM_INFO(
                MyPageTransControl.Instance.Back,
                LotoMenuResultList.ResultType.Killer,
                LotoAnimMenu.LOTO_STONE.Rare,
                dataContainer.GetRarest(dataContainer.GachaResultList),
                retryAct
            );

        CommonRunGacha.Set(container, amount, createCommonAnimInfo, null);
    }
    // 共通処理化 -----------------------------------

    void _ClickWebView(string url, int page)
    {
        // A registered help page for this screen takes precedence. Its key appends the gacha ID,
        // so ID 12 gives KillerLoto12.
        if (HelpPagePopup.isHelpPage("KillerLoto"))
        {
            var popup = HelpPagePopup.Instance.GetComponent<HelpPagePopup>();
            popup.Open(HelpPagePopup.GetHelpPageFile("KillerLoto"), string.Format("KillerLoto{0}", My1GachaID));
        }
        else
        {
            MyWebViewObject = Global.CreateWebViewObject();
            // URLs starting with http are used as given, and others are appended to InfoURL, so
            // help.html becomes InfoURL followed by help.html. The close callback forgets the
            // popup and resumes voice. The close button width is 90 percent of the screen, 972
            // pixels on a 1080-wide screen, and full mode hides the main menu root while open.
            MyWebViewObject.GetComponent<WebViewPopup>().Opening(
                    new WebViewPopup.InitialState()
                        .Set("詳細", url.StartsWith("http") ? url : string.Format("{0}{1}", dataContainer.InfoURL, url), () =>
                        {
                            MyWebViewObject = null;
                            
                            VoicePlay();
                        })
                        .SetURLParameter(string.Format("&page={0}", page))
                        .SetReceiver(link =>
                        {
                            // A link that successfully switches menus also closes the popup.
                            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                            if (MainMenu.GetInstance().ChangeMenu(link, LotoMenu.GetInstance()))
                            {
                                MyWebViewObject.GetComponent<WebViewPopup>().Close();
                            }
                        })
                        .SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(UnityEngine.Screen.width * 0.9f), 60, 0))
                        .SetFullModeAction(new WebViewPopup.InitialState.FullModeAction(
                            () => Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false),
                            () => Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true)
                        ))
                    );
        }

        // Voice stops whichever popup was opened; the web view's close callback turns it back on.
        VoiceStop();
    }
    public void Start()
    {
        // The page templates are deactivated; _Load activates each instance it creates.
        Global.SetActiveCompletion(MyUnitPage, false);
        Global.SetActiveCompletion(MyBannerPage, false);
    }

    public void Update()
    {
        switch (MyState)
        {
            case STATE.WAIT:
                {
                    // Auto-advance needs all of the following: voice enabled, a valid page index,
                    // the first voice already heard, the page silent, VOICE_PLAY_TIME elapsed
                    // since attention, and no scroll hold.
                    if (MyPageObject.Count > 0)
                    {
                        // ボイスが再生中なら
                        if (MyVoicePlayFlg &&
                            MyPageIndex >= 0 &&
                            MyPageIndex < MyPageObject.Count &&
                            MyFirstVoicePlaying &&
                            !MyPageObject[MyPageIndex].GetComponent<RareGachaPageBase>().isPlaying &&
                            MyVoicePlayTime <= Time.realtimeSinceStartup &&
                            !MyScrollControl)
                        {
                            // 音が鳴っていないので次のに送れたら送る
                            Next();
                        }

                        // When the centered node changes, the old page is told to Ignore, and the
                        // new page gets Attention, a fresh timer and an indicator update. A page
                        // centered at realtime 100 cannot auto-advance before 105.
                        if (MyPageIndex != MyNodeListBase.GetCenterIndex())
                        {
                            if (MyPageIndex >= 0 && MyPageIndex < MyPageObject.Count)
                            {
                                MyPageObject[MyPageIndex].GetComponent<RareGachaPageBase>().Ignore();
                            }

                            MyPageIndex = MyNodeListBase.GetCenterIndex();

                            if (MyPageIndex >= 0 && MyPageIndex < MyPageObject.Count)
                            {
                                MyPageObject[MyPageIndex].GetComponent<RareGachaPageBase>().Attention();
                                MyVoicePlayTime = Time.realtimeSinceStartup + VOICE_PLAY_TIME;
                                MyPageManager.NowPage(MyPageIndex);
                            }
                        }
                        else if (MyPageIndex == -1)
                        {
                            // Reached only when the center index also reads -1. It jumps to the
                            // first page and gives it attention.
                            MyNodeListBase.Jump(0);

                            MyPageIndex = 0;

                            if (MyPageIndex >= 0 && MyPageIndex < MyPageObject.Count)
                            {
                                MyPageObject[MyPageIndex].GetComponent<RareGachaPageBase>().Attention();
                                MyVoicePlayTime = Time.realtimeSinceStartup + VOICE_PLAY_TIME;
                                MyPageManager.NowPage(MyPageIndex);
                            }
                        }

                        // 初回ボイス再生チェック
                        if (!MyFirstVoicePlaying && MyPageIndex >= 0 && MyPageIndex < MyPageObject.Count)
                        {
                            // Until the page reports playing, Attention is requested again each
                            // frame and the timer keeps restarting.
                            if (MyPageObject[MyPageIndex].GetComponent<RareGachaPageBase>().isPlaying)
                            {
                                MyFirstVoicePlaying = true;
                            }
                            else
                            {
                                MyPageObject[MyPageIndex].GetComponent<RareGachaPageBase>().Attention();
                                MyVoicePlayTime = Time.realtimeSinceStartup + VOICE_PLAY_TIME;
                                MyPageManager.NowPage(MyPageIndex);
                            }
                        }
                    }
                }

                break;
        }
    }

    public void Next()
    {
        // トランス有り
        MyNodeListBase.Next(true);
    }

    public void Prev()
    {
        // トランス有り
        MyNodeListBase.Prev(true);
    }
}
