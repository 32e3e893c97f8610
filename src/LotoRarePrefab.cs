/*
 * Runs a rare-lottery screen that shows one gacha's featured pages in a swipeable list, with
 * buttons for draws, the product list and a help page. StartUp reskins sprites and labels, then
 * starts the _Load coroutine. _Load requests the layout data, loads an atlas and a background,
 * fetches the lineup and builds one page per usable entry. It waits for every page's assets, then
 * sets the state to WAIT or TUTORIAL. Button handlers and Update act only in WAIT, where Update
 * refreshes the free-draw timer and advances the carousel once the centred page's voice has
 * finished. MyState, MyPageIndex and MyPageObject are shared by the loader, the input handlers and
 * Update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using LitJson.CalreTo;
using CalreTo.LordeNo;
using System;

public class LotoRarePrefab : MonoBehaviour {
    /// <summary>
    /// CONNECT lasts while the layout request is pending, and its callback sets LOAD. WAIT is the
    /// interactive state, and TUTORIAL blocks both input and Update.
    /// </summary>
    public enum STATE {
        STARTUP,
        CONNECT,
        LOAD,
        WAIT,
        TUTORIAL,
    }
    /// <summary>
    /// Hidden by StartUp and shown again only at the end of _Load, so half-built content stays out
    /// of view.
    /// </summary>
    [SerializeField] private GameObject MyHideObject;
    [SerializeField] private LoaderManager MyLoaderManager;
    /// <summary>
    /// StartUp gives each of these three sprite arrays its own atlas argument: common, loto and
    /// loto-common, in that order.
    /// </summary>
    [SerializeField] private UISprite[] MyCommonSprites;
    [SerializeField] private UISprite[] MyLotoSprites;
    [SerializeField] private UISprite[] MyLotoCommonSprites;
    [SerializeField] private UILabel[] MyLabels;
    [SerializeField] private GameObject MyLimitFrameObject;
    [SerializeField] private UILabel MyLimitLabel;
    [SerializeField] private AssetBundleLoadAtlas MyRareAtlasLoad;
    [SerializeField] private AssetBundleLoadUITexture MyRareBGLoad;
    [SerializeField] private NodeListBase MyNodeListBase;
    [SerializeField] private PageManager MyPageManager;
    [SerializeField] private GameObject MyLeftArrowObject;
    [SerializeField] private GameObject MyRightArrowObject;
    [SerializeField] private GameObject MyUnitPage;
    [SerializeField] private GameObject MyBannerPage;
    [SerializeField] private GameObject MyFreeTimerFrame;
    [SerializeField] private UILabel MyFreeTimerLabel;
    [SerializeField] private GameObject MyPayButton;
    [SerializeField] private GameObject MyFreeButton;
    [SerializeField] private UISprite MyTitleSprite;
    [SerializeField] private GameObject MyProductSButton;
    [SerializeField] private GameObject MyWebViewButton;
    [SerializeField] private GameObject MyProductLButton;

    private STATE MyState;
    /// <summary>
    /// Keeps the limit label's original text so it can serve as a format template, so a second load
    /// formats the template and not text that is already filled in.
    /// </summary>
    private string MyBufferLimitLabel = string.Empty;

    private RareGachaContainer MyRareGachaContainer;
    private int My1GachaID;
    private int My10GachaID;
    private GameObject MyWebViewObject;
    /// <summary>
    /// Index of the page currently given attention. _Load sets it to -1 after building pages, and
    /// Update then jumps the list to page 0.
    /// </summary>
    private int MyPageIndex;
    private List<GameObject> MyPageObject = new List<GameObject>();
    /// <summary>
    /// Gates the automatic move to the next page. VoiceStop clears it, and VoicePlay and the end of
    /// _Load set it.
    /// </summary>
    private bool MyVoicePlayFlg;

    /// <summary>
    /// True only when both bundle loads have ended and an atlas is present; while the atlas stays
    /// null, _Load keeps waiting.
    /// </summary>
    public bool isAssetLoad { get { return (MyRareAtlasLoad.isEnd && MyRareAtlasLoad.hasAtlas != null&& MyRareBGLoad.isEnd); } }
    public bool isWait { get { return (MyState == STATE.WAIT || MyState == STATE.TUTORIAL); } }

    
    private List<GachaDetailCardContainer> MyMasterCardContainerList;
    /// <summary>
    /// Set by the lineup callback; _Load polls it to learn that the lineup has arrived.
    /// </summary>
    private bool MyLineupFlg;

    /// <summary>
    /// Stays false until the first centred page reports that it is playing. Until then Update keeps
    /// calling Attention on that page, and auto-advance is blocked.
    /// </summary>
    private bool MyFirstVoicePlaying;
    /// <summary>
    /// True while the scroll collider is held down, which stops auto-advance from fighting the
    /// user's drag.
    /// </summary>
    private bool MyScrollControl;
    /// <summary>
    /// Realtime deadline before which auto-advance may not fire: a page given attention at 100.0 s
    /// cannot be left automatically before 105.0 s.
    /// </summary>
    private float MyVoicePlayTime;
    private const float VOICE_PLAY_TIME = 5.0f;
    /// <summary>
    /// Entry of dataContainer.GachaList for the single-draw ID, found near the end of _Load and
    /// read by RenewFree and the limit label.
    /// </summary>
    private GachaListContainer MyGachaContainer;

    /// <summary>
    /// Entry point, called with the two gacha IDs and the three atlases. Null array slots are
    /// skipped, and MakePixelPerfect runs only on sprites at unit scale, so deliberately scaled
    /// sprites keep their size.
    /// </summary>
    public void StartUp(
        int gacha1,
        int gacha10,
        UIAtlas commonAtlas,
        UIAtlas lotoAtlas,
        UIAtlas lotoCommonAtlas)
    {
        My1GachaID = gacha1;
        My10GachaID = gacha10;

        foreach (UISprite y in MyCommonSprites)
        {
            if (y == null) { continue; }
            y.atlas = commonAtlas;
            if (y.transform.localScale == Vector3.one) { y.MakePixelPerfect(); }
        }
        foreach (UISprite y in MyLotoSprites)
        {
            if (y == null) { continue; }
            y.atlas = lotoAtlas;
            if (y.transform.localScale == Vector3.one) { y.MakePixelPerfect(); }
        }
        foreach (UISprite y in MyLotoCommonSprites)
        {
            if (y == null) { continue; }
            y.atlas = lotoCommonAtlas;
            if (y.transform.localScale == Vector3.one) { y.MakePixelPerfect(); }
        }
        foreach (UILabel x in MyLabels)
        {
            if (x == null) { continue; }
            x.trueTypeFont = ResourceRetention_Font.Instance.Resource;
        }

        // Starts with the pay button shown and the free button and timer hidden; RenewFree
        // corrects this per frame once the state is WAIT.
        Global.SetActiveCompletion(MyFreeTimerFrame, false);
        Global.SetActiveCompletion(MyPayButton, true);
        Global.SetActiveCompletion(MyFreeButton, false);
        Global.SetActiveCompletion(MyHideObject, false);
        // The coroutine runs on the MainMenu instance, so its lifetime follows that component, not
        // this one.
        MainMenu.GetInstance().StartCoroutine(_Load());
    }

    public void Next()
    {
        MyNodeListBase.Next(true);
    }

    public void Prev()
    {
        MyNodeListBase.Prev(true);
    }

    /// <summary>
    /// A press on the scroll collider marks manual scrolling, but only in WAIT, and PressCall_Up
    /// clears the mark.
    /// </summary>
    public void PressCall_Down(string code) {
        switch (code) {
            case "ScrollCollider_0":
                if (MyState == STATE.WAIT)
                {
                    MyScrollControl = true;

                }
                break;
        }
    }

    public void PressCall_Up(string code) {
        switch (code) {
            case "ScrollCollider_0":
                if (MyState == STATE.WAIT) {
                    MyScrollControl = false;
                }
                break;
        }
    }

    /// <summary>
    /// Dispatches clicks by collider name, and every case does nothing unless the state is WAIT.
    /// </summary>
    public void PressCall_Click(string code) {
        switch (code) {
            case "LeftArrowButton":
                if (MyState == STATE.WAIT) {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    Prev();
                }
                break;
            case "RightArrowButton":
                if (MyState == STATE.WAIT){
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    Next();
                }
                break;
            case "Rare1Button":
                if (MyState == STATE.WAIT){
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    // Array.Find yields null when no entry has the ID, and that null is passed on
                    // to _ClickGachaButton as is.
                    GachaListContainer container1 = Array.Find(dataContainer.GachaList, (GachaListContainer x) => { return (x.gacha_id == My1GachaID); });
                    _ClickGachaButton(container1, 1);
                }
                break;
            case "Rare1FreeButton":
                if (MyState == STATE.WAIT){
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    // Same lookup as Rare1Button, but the found entry's value field is set to 0
                    // before the draw flow starts.
                    GachaListContainer container = Array.Find(dataContainer.GachaList, (GachaListContainer x) => { return (x.gacha_id == My1GachaID); });
                    container.value = 0;
                    _ClickGachaButton(container, 1);
                }
                break;
            case "Rare10Button":
                if (MyState == STATE.WAIT) {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    // Looks up the ten-draw ID but passes an amount of 1, as the other draw
                    // buttons do.
                    GachaListContainer container = Array.Find(dataContainer.GachaList, (GachaListContainer x) => { return (x.gacha_id == My10GachaID); });
                    _ClickGachaButton(container, 1);
                }
                break;
            case "ProductListButton":
                if (MyState == STATE.WAIT) {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    MyPageTransControl.Instance.Trans("LotoProductListMenuID", My1GachaID);
                }
                break;
            case "InfoWebViewButton":
                if (MyState == STATE.WAIT) {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    // The help target and page number come from the layout entry chosen in
                    // GetRareGachaInfo.
                    _ClickWebView(MyRareGachaContainer.HelpURL, MyRareGachaContainer.HelpPage);
                }
                break;
        }
    }

    /// <summary>
    /// Link clicks from page content open a web view at page 0.
    /// </summary>
    public void PressCall_ClickWebView(string url) {
        if (MyState == STATE.WAIT) {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            _ClickWebView(url, 0);
        }
    }

    public void _ReturnAction()
    {
        MyPageTransControl.Instance.Back();
    }

    /// <summary>
    /// Returns true to mark the back press as handled: always outside WAIT, or after closing an
    /// open web view. It returns false only in WAIT with no web view open.
    /// </summary>
    public bool BackAction() {
        if (MyState != STATE.WAIT) { return true; }
        if (MyWebViewObject != null) {
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            MyWebViewObject.GetComponent<WebViewPopup>().Close();
            return true;
        }
        return false;
    }

    public void VoiceStop() {
        // 再生してるボイスを停止
        if (MyPageObject.Count > 0 && MyPageIndex >= 0) {
            // Only the lower bound of MyPageIndex is checked here; clearing the flag below stops
            // Update from moving to the next page.
            MyPageObject[MyPageIndex].GetComponent<RareGachaPageBase>().Ignore();
        }
        MyVoicePlayFlg = false;
    }

    public void VoicePlay() {
        MyVoicePlayFlg = true;
    }

    /// <summary>
    /// Chooses the button set by gacha_free_time_limit. A negative value shows the pay button and a
    /// timer of "-", zero shows the free button, and a positive value is compared with server time.
    /// Buttons are toggled only when the visible set differs, so calling this every frame does not
    /// repeat SetActive.
    /// </summary>
    public void RenewFree() {
        if (MyGachaContainer.gacha_free_time_limit < 0) {
            if (!MyPayButton.activeSelf || !MyFreeTimerFrame.activeSelf) {
                Global.SetActiveCompletion(MyFreeTimerFrame, true);
                Global.SetActiveCompletion(MyPayButton, true);
                Global.SetActiveCompletion(MyFreeButton, false);
            }
            MyFreeTimerLabel.text = string.Format("-");
        } else if (MyGachaContainer.gacha_free_time_limit == 0) {
            if (!MyFreeButton.activeSelf) {
                Global.SetActiveCompletion(MyFreeTimerFrame, false);
                Global.SetActiveCompletion(MyPayButton, false);
                Global.SetActiveCompletion(MyFreeButton, true);
            }
        } else {
            System.TimeSpan time = Global.STime2CTime(MyGachaContainer.gacha_free_time_limit).Subtract(Global.ServerTime());
            if (time.Ticks > 0) {
                if (!MyPayButton.activeSelf || !MyFreeTimerFrame.activeSelf) {
                    Global.SetActiveCompletion(MyFreeTimerFrame, true);
                    Global.SetActiveCompletion(MyPayButton, true);
                    Global.SetActiveCompletion(MyFreeButton, false);
                }
                // Uses the TimeSpan Hours, Minutes and Seconds components: 1 h 2 min 3 s left
                // gives "01:02:03", while 1 day 2 h left shows only "02:00:00".
                MyFreeTimerLabel.text = string.Format("{0:00}:{1:00}:{2:00}", time.Hours, time.Minutes, time.Seconds);
            } else {
                if (!MyFreeButton.activeSelf) {
                    Global.SetActiveCompletion(MyFreeTimerFrame, false);
                    Global.SetActiveCompletion(MyPayButton, false);
                    Global.SetActiveCompletion(MyFreeButton, true);
                }
            }
        }
    }

    /// <summary>
    /// Requests the layout file behind a wait icon. On code 0 it picks the entry whose KeyID
    /// matches the single-draw ID, falling back to the entry with KeyID -1. Whatever the result, it
    /// sets LOAD, which releases _Load's wait loop. The error handler retries the whole request.
    /// </summary>
    private void GetRareGachaInfo() {
        WaitIcon.Go(0.8f);
        dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml("Loto/RareGacha.txt",
            (GetLayoutXmlResponse res) => {
                WaitIcon.Stop();
                int resCode = res.Rescode;
                switch (resCode){
                    default:
                        PopupError.Open(null, null);
                        break;
                    case 0:
                        MyRareGachaContainer = JsonMapper.ToObject<List<RareGachaContainer>>(res.XmlData).Find(_ => (_.KeyID == My1GachaID));
                        if (MyRareGachaContainer == null) {
                            // The JSON is parsed a second time for the fallback search.
                            MyRareGachaContainer = JsonMapper.ToObject<List<RareGachaContainer>>(res.XmlData).Find(_ => (_.KeyID == -1));
                        }
                        if (MyRareGachaContainer == null) {
                            PopupError.Open(null, null);
                        }
                        break;
                }
                MyState = STATE.LOAD;
            },
            PopupError.GetHandler(()=>{GetRareGachaInfo();}),
            null,
            null
        ));
    }

    /// <summary>
    /// Clears MyLineupFlg before the request so _Load waits for this response. The lineup is stored
    /// as a list for card lookups and as an array in dataContainer, whose positions become
    /// listNumber in _Load. Errors retry the request.
    /// </summary>
    private void GetGachaLineup() {
        MyLineupFlg = false;
        dataContainer.Cm.setTask(dataContainer.Con.GetGachaLineup(My1GachaID,
            (GetGachaLineupResponse res) => {
                WaitIcon.Stop();
                dataContainer.Cm.finish();
                MyMasterCardContainerList = res.GachaList;
                dataContainer.GachaUnitParamContainer = res.GachaList.ToArray();
                MyLineupFlg = true;
            },
           PopupError.GetHandler(() => {
               GetGachaLineup();
           }),
           null, null
        ));
    }

    /// <summary>
    /// Registers the failed bundle load for retry and opens the retry window, with home as the
    /// scene to go to.
    /// </summary>
    private void CreateErrorAssetBundleWindow(AssetBundleLoadBase assetBundleLoad)
    {
        // エラーウィンドウ生成
        Global.assetBundleManager.AddRetryList(assetBundleLoad);
        Global.assetBundleManager.RetryWindow(assetBundleLoad, AssetBundleManager.GOTO_SCENE.HOME, () => { });
    }
    
    /// <summary>
    /// Hands the confirmation to LotoMenu with two callbacks: the first runs the draw with the same
    /// container and amount, and the second moves to ShopMenu.
    /// </summary>
    private void _ClickGachaButton(
            GachaListContainer container,
            int amount)
    {
        LotoMenu.GetInstance().ClickGachaButton(container,
            () =>{
                RunGacha(container, amount);
            },
            () => {
                MyPageTransControl.Instance.Trans("ShopMenu");
            }
        );
    }

    private void _ReturnActionGachaListRenew()
    {

        MyPageTransControl.Instance.Back();
    }


    /// <summary>
    /// retryAct goes back through the confirmation with the same arguments. getTrans is a Func, so
    /// GetRarest reads dataContainer.GachaResultList when CommonRunGacha calls it, not when
    /// RunGacha runs.
    /// </summary>
    private void RunGacha(GachaListContainer container, int amount)
    {
        Action retryAct = () => {
            _ClickGachaButton(container, amount);
        };
        Func<object> getTrans = () => {
            object obj = new MyPageTransControl.LOTO_ANIM_INFO(
                MyPageTransControl.Instance.Back,
                LotoMenuResultList.ResultType.Rare,
                LotoAnimMenu.LOTO_STONE.Rare,
                dataContainer.GetRarest(dataContainer.GachaResultList),
                retryAct);
            return obj;
        };
        CommonRunGacha.Set(container, amount, getTrans);
    }

    private IEnumerator _Load() {
        MyState = STATE.CONNECT;
        GetRareGachaInfo();
        // The do-while always yields at least one frame, and the loop ends once the callback moves
        // the state off CONNECT.
        do { yield return null; } while (MyState == STATE.CONNECT);
        // MyRareGachaContainer stays null if the layout request returned a non-zero code or held
        // neither this gacha's entry nor the -1 entry; the callback's error popup then leads to the
        // title instead of loading.
        if (MyRareGachaContainer == null) {
            yield break;
        }
        // Paired with ComeBack at the end of this coroutine.
        MyLoaderManager.Move();
        MyRareAtlasLoad.Load(MyRareGachaContainer.AtlasPath);
        MyRareBGLoad.Load(MyRareGachaContainer.BGPath);
        while (!isAssetLoad) { yield return null; }
        Global.SetActiveCompletion(MyRareBGLoad.TargetObject, true);
        GetGachaLineup();
        while (!MyLineupFlg) { yield return null; }
        // Destroys pages from an earlier run and resets the node list, so a reload does not
        // duplicate pages.
        foreach (GameObject x in MyPageObject) {
            Destroy(x);
        }
        MyPageObject.Clear();
        MyNodeListBase.Reset();
        // Builds pages in RareInfos order and skips entries with an empty Path. A negative ID
        // makes a banner page, and any other ID makes a unit page only if that card is in the
        // lineup.
        for (int i = 0; i < MyRareGachaContainer.RareInfos.Length; ++i) {
            if (string.IsNullOrEmpty(MyRareGachaContainer.RareInfos[i].Path)) { continue; }
            GameObject obj;
            if (MyRareGachaContainer.RareInfos[i].ID < 0) {
                obj = GameObject.Instantiate(MyBannerPage);
                obj.GetComponent<RareGachaBannerPage>().Set(MyRareGachaContainer.RareInfos[i].Path);
            }
            else {
                // listNumber is the last index in GachaUnitParamContainer whose card_id matches,
                // or 0 if none match: with card IDs [10, 20, 20] and ID 20 it becomes 2.
                int listNumber = 0;
                GachaDetailCardContainer cardContainer = MyMasterCardContainerList.Find(_ => {
                    return _.card_id == MyRareGachaContainer.RareInfos[i].ID;
                });
                for (int x = 0; x < dataContainer.GachaUnitParamContainer.Length; x++)
                {
                   
                    if (dataContainer.GachaUnitParamContainer[x].card_id == MyRareGachaContainer.RareInfos[i].ID)
                    {
                        listNumber = x;
                    }
                }
                if (cardContainer != null) {
                    // listNumber is declared inside the loop, so each page's action captures its
                    // own index.
                    Action returnAction = () => {
                        MyPageTransControl.Instance.Trans("LotoUnitStatusParam", new MyPageTransControl.UNIT_STATUS_INFO(5, listNumber, ()=> { MyPageTransControl.Instance.Back(); }, null, 0)); 
                    };
                  
                    obj = GameObject.Instantiate(MyUnitPage);
                    obj.GetComponent<RareGachaUnitPage>().Set(cardContainer, MyRareAtlasLoad.hasAtlas, MyRareGachaContainer.RareInfos[i].Path, MyRareGachaContainer.RareInfos[i].Detail, returnAction);
                }
                else {
                    Debug.Log(string.Format("排出リストに存在しないID:{0}", MyRareGachaContainer.RareInfos[i].ID));
                    obj = null;
                }
            }
            // Created pages go into the node list and MyPageObject in the same order, so Update
            // can use the node list's centre index to index MyPageObject.
            if (obj != null) {
               
                    Global.SetActiveCompletion(obj, true);
                    MyNodeListBase.Add(obj);
                    MyPageObject.Add(obj);
    
            }
        }
        // With at least one page, the indicator is built for the page count and the arrows move to
        // its Left and Right x positions while keeping their own y and z. With none, the indicator
        // and arrows are hidden.
        if (MyPageObject.Count > 0) {
            Global.SetActiveCompletion(MyPageManager.gameObject, true);
            MyPageManager.Create(MyPageObject.Count);
            MyPageIndex = -1;
            Global.SetActiveCompletion(MyLeftArrowObject, true);
            MyLeftArrowObject.transform.localPosition = new Vector3(MyPageManager.Left.x, MyLeftArrowObject.transform.localPosition.y, MyLeftArrowObject.transform.localPosition.z);
            Global.SetActiveCompletion(MyRightArrowObject, true);
            MyRightArrowObject.transform.localPosition = new Vector3(MyPageManager.Right.x, MyRightArrowObject.transform.localPosition.y, MyRightArrowObject.transform.localPosition.z);
        } else {
            Global.SetActiveCompletion(MyPageManager.gameObject, false);
            Global.SetActiveCompletion(MyLeftArrowObject, false);
            Global.SetActiveCompletion(MyRightArrowObject, false);
        }
        // Yields at least once, then repeats until every page reports isAssetLoad.
        if (MyPageObject.Count > 0) {
            bool loadWait;
            do {
                yield return null;
                loadWait = false;
                foreach (GameObject x in MyPageObject) {
                    if (!x.GetComponent<RareGachaPageBase>().isAssetLoad) {
                        loadWait = true;
                    }
                }
            } while (loadWait);
        }
        // Enables auto-advance and clears the first-voice mark so Update starts the voice on the
        // first centred page.
        MyVoicePlayFlg = true;
        MyFirstVoicePlaying = false;
        MyNodeListBase.Renew(null);
        MyTitleSprite.spriteName = MyRareGachaContainer.TitleName;
        MyTitleSprite.MakePixelPerfect();
        // With a help URL, the small product button and the web view button are shown; without
        // one, only the large product button is shown.
        if (!string.IsNullOrEmpty(MyRareGachaContainer.HelpURL)) {
            Global.SetActiveCompletion(MyProductSButton, true);
            Global.SetActiveCompletion(MyWebViewButton, true);
            Global.SetActiveCompletion(MyProductLButton, false);
        } else {
            Global.SetActiveCompletion(MyProductSButton, false);
            Global.SetActiveCompletion(MyWebViewButton, false);
            Global.SetActiveCompletion(MyProductLButton, true);
        }
        MyGachaContainer = Array.Find(dataContainer.GachaList, (GachaListContainer x) => { return (x.gacha_id == My1GachaID); });
        // Before the GachaTop tutorial is marked done, the screen stays in TUTORIAL with the limit
        // frame hidden. After it, the state is WAIT and the period label is shown when the layout
        // asks for it.
        if (!MyPageTutorialData.Get(MyPageTutorialData.TutorialType.GachaTop)) {
            MyState = STATE.TUTORIAL;
            Global.SetActiveCompletion(MyLimitFrameObject, false);
        } else {
            MyState = STATE.WAIT;
            if (MyRareGachaContainer.LimitShow) {
                Global.SetActiveCompletion(MyLimitFrameObject, true);
                if (MyBufferLimitLabel == string.Empty) {
                    MyBufferLimitLabel = MyLimitLabel.text;
                }
                DateTime startTime = Global.STime2CTime(MyGachaContainer.start_date_ut);
                DateTime endTime = Global.STime2CTime(MyGachaContainer.end_date_ut);
                // Fills template slots {0} to {7} with start month, day and weekday, then end
                // month, day, weekday, hour and minute.
                MyLimitLabel.text = string.Format(MyBufferLimitLabel,
                    startTime.Month,
                    startTime.Day,
                    Global.GetDayOfWeekJP(startTime),
                    endTime.Month,
                    endTime.Day,
                    Global.GetDayOfWeekJP(endTime),
                    endTime.Hour,
                    endTime.Minute);
            } else {
                Global.SetActiveCompletion(MyLimitFrameObject, false);
            }
        }

        if (!MyPageTutorialData.Get(MyPageTutorialData.TutorialType.GachaTop)) {
            // The completion callback marks the GachaTop tutorial done, and Forward starts it.
            MyPageTutorialManager.Set(MyPageTutorialManager.Type.Gacha, 
                () => {
                    MyPageTutorialData.Set(MyPageTutorialData.TutorialType.GachaTop, true);
                }
            );
            MyPageTutorialManager.Forward(MyPageTutorialManager.Type.Gacha);
        }
        Global.SetActiveCompletion(MyHideObject, true);
        MyLoaderManager.ComeBack();
    }

    /// <summary>
    /// Opens a local help page when one exists for "RareLoto", keyed by the single-draw ID.
    /// Otherwise it opens a full-screen web view whose close callback clears MyWebViewObject and
    /// calls VoicePlay. Either way, VoiceStop runs at the end.
    /// </summary>
    private void _ClickWebView(string url, int page) {
        if (HelpPagePopup.isHelpPage("RareLoto")) {
            HelpPagePopup newPop = HelpPagePopup.Instance.GetComponent<HelpPagePopup>();
            newPop.Open(HelpPagePopup.GetHelpPageFile("RareLoto"), string.Format("RareLoto{0}", My1GachaID));
        } else {
            MyWebViewObject = Global.CreateWebViewObject();
            MyWebViewObject.GetComponent<WebViewPopup>().Opening(new WebViewPopup.InitialState()
                .Set("詳細", url.StartsWith("http") ? url : string.Format("{0}{1}", dataContainer.InfoURL, url), () => {
                    MyWebViewObject = null;
                    VoicePlay();
                })
                .SetURLParameter(string.Format("&page={0}", page))
                .SetReceiver((string link) => {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    // The web view is closed only if ChangeMenu reports that it switched to the
                    // linked menu.
                    if (MainMenu.GetInstance().ChangeMenu(link, LotoMenu.GetInstance())) {
                        MyWebViewObject.GetComponent<WebViewPopup>().Close();
                    }
                })
                .SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.9f), 60, 0))
                .SetFullModeAction(new WebViewPopup.InitialState.FullModeAction(() => {
                    // The main menu root is hidden while the web view is in full mode and shown
                    // again when full mode ends.
                    Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false);
                }, () => {
                    Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true);
                }))
            );
        }
        VoiceStop();
    }

    /// <summary>
    /// Hides the page templates; _Load activates each copy after Instantiate.
    /// </summary>
    public void Start() {
        Global.SetActiveCompletion(MyUnitPage, false);
        Global.SetActiveCompletion(MyBannerPage, false);
    }

    public void Update() {
        switch (MyState) {
            case STATE.WAIT:
                // The free-draw display is refreshed only for layouts flagged Free.
                if (MyRareGachaContainer.Free) { RenewFree(); }
                if (MyPageObject.Count > 0) {
                    // Moves to the next page only if voice play is allowed, the first voice has
                    // started, the current page has stopped playing, the 5-second deadline has
                    // passed and the user is not dragging.
                    if (MyVoicePlayFlg && 
                        MyPageIndex >= 0 && 
                        MyPageIndex < MyPageObject.Count && 
                        MyFirstVoicePlaying && 
                        !MyPageObject[MyPageIndex].GetComponent<RareGachaPageBase>().isPlaying &&
                        MyVoicePlayTime <= Time.realtimeSinceStartup &&
                        !MyScrollControl
                        ) {
                        Next();
                    }
                    // When the centred page changes, the old page is told to Ignore and the new
                    // one gets Attention, a fresh deadline and an indicator update.
                    if (MyPageIndex != MyNodeListBase.GetCenterIndex()) {
                        if (MyPageIndex >= 0 && MyPageIndex < MyPageObject.Count) { MyPageObject[MyPageIndex].GetComponent<RareGachaPageBase>().Ignore(); }
                        MyPageIndex = MyNodeListBase.GetCenterIndex();
                        if (MyPageIndex >= 0 && MyPageIndex < MyPageObject.Count) { 
                            MyPageObject[MyPageIndex].GetComponent<RareGachaPageBase>().Attention();
                            MyVoicePlayTime = Time.realtimeSinceStartup + VOICE_PLAY_TIME;
                            MyPageManager.NowPage(MyPageIndex);
                        }
                    } else {
                        // Index -1 marks the first frame after loading: the list jumps to page 0,
                        // which then gets attention.
                        if (MyPageIndex == -1) {
                            MyNodeListBase.Jump(0);
                            MyPageIndex = 0;
                            if (MyPageIndex >= 0 && MyPageIndex < MyPageObject.Count) {
                                MyPageObject[MyPageIndex].GetComponent<RareGachaPageBase>().Attention();
                                MyVoicePlayTime = Time.realtimeSinceStartup + VOICE_PLAY_TIME;
                                MyPageManager.NowPage(MyPageIndex);
                            }
                        }
                        
                    }
                    // Until the centred page reports that it is playing, Attention and the
                    // deadline are renewed every frame. Once it plays, MyFirstVoicePlaying is set
                    // and auto-advance can begin.
                    if (!MyFirstVoicePlaying && MyPageIndex >= 0 && MyPageIndex < MyPageObject.Count) {
                        if (MyPageObject[MyPageIndex].GetComponent<RareGachaPageBase>().isPlaying) {
                            MyFirstVoicePlaying = true;
                        } else {
                            MyPageObject[MyPageIndex].GetComponent<RareGachaPageBase>().Attention();
                            MyVoicePlayTime = Time.realtimeSinceStartup + VOICE_PLAY_TIME;
                            MyPageManager.NowPage(MyPageIndex);
                        }
                    }
                }
                break;
            case STATE.TUTORIAL:
                break;
        }
    }
}
