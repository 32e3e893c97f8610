/*
 * during might on earth 〜イベントガチャ画面〜.
 */

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using LitJson.CalreTo;


/// <summary>
/// Runs an event gacha screen. StartUp swaps in the shared atlases and font, hides the screen and
/// starts the _Load coroutine on the MainMenu instance. _Load moves the STATE field from CONNECT
/// through LOAD to WAIT. Along the way it fetches the event layout JSON, loads the atlas and
/// background bundles, fetches the card lineup, builds a banner or unit page for each usable
/// RareInfos entry, and waits for their images before showing the screen. The button callbacks and
/// BackAction act only in WAIT. Update then tracks the centered page, starts its presentation, and
/// moves to the next page once it has stopped playing and VOICE_PLAY_TIME has passed.
/// </summary>
public class LotoEventPrefab : MonoBehaviour {
    /* 内部処理状態. */
    public enum STATE {
        /// <summary>
        /// STARTUP is the initial value. CONNECT covers the wait for the layout reply. LOAD is set
        /// by that reply's callback and covers the rest of loading. WAIT means loading has finished
        /// and input is accepted.
        /// </summary>
        STARTUP = 0,
        CONNECT,
        LOAD,
        WAIT
    }
    /// <summary>
    /// Only _Load and the layout response callback write this field. Update and every input handler
    /// compare it against WAIT.
    /// </summary>
    private STATE MyState = STATE.STARTUP;

    [SerializeField] private GameObject MyHideObject;   // ローディング時に非表示にするオブジェクト(シーンオブジェクト).
    private EventGachaContainer MyEventGachaContainer = null;   // 現在のイベントガチャ用コンテナ.

    [SerializeField] private LoaderManager MyLoaderManager = null;          // ローダー管理用.
    [SerializeField] private UISprite[] MyCommonSprites;                    // スプライト（共通アトラス）.
    [SerializeField] private UISprite[] MyLotoSprites;                      // スプライト（ガチャアトラス）.
    [SerializeField] private UISprite[] MyLotoCommonSprites;                // スプライト（ガチャ共通アトラス）.
    [SerializeField] private UILabel[] MyLabels;                            // ラベル.
    [SerializeField] private GameObject MyLimitFrameObject = null;          // 期間フレームオブジェクト.
    [SerializeField] private UILabel MyLimitLabel = null;                   // 開催期間ラベル.
    [SerializeField] private AssetBundleLoadAtlas MyRareAtlasLoad = null;   // アトラスローダー.
    /// <summary>
    /// True only when both loaders report isEnd and the atlas loader actually holds an atlas. If
    /// the atlas load ends without one, this stays false and _Load keeps waiting.
    /// </summary>
    public bool isAssetLoad {
        get {
            return (MyRareAtlasLoad.isEnd && MyRareAtlasLoad.hasAtlas != null && MyRareBGLoad.isEnd);
        }
    }
    /// <summary>
    /// Lets outside code check whether _Load has reached the end of loading.
    /// </summary>
    public bool isWait {
        get {
            return MyState == STATE.WAIT;
        }
    }
    [SerializeField] private AssetBundleLoadUITexture MyRareBGLoad = null;  // 背景画像.

    [SerializeField] private NodeListBase MyNodeListBase = null;    // ページエリア.
    [SerializeField] private PageManager MyPageManager = null;      // ページマネージャー.

    [SerializeField] private GameObject MyLeftArrowObject = null;   // 矢印（左）オブジェクト.
    [SerializeField] private GameObject MyRightArrowObject = null;  // 矢印（右）オブジェクト.
    [SerializeField] private GameObject MyUnitPage = null;          // ページ（ユニット）.
    [SerializeField] private GameObject MyBannerPage = null;        // ページ（バナー）.

    [SerializeField] private UISprite MyTitleSprite = null;         // スプライト（タイトル）.
    [SerializeField] private UISprite MyGacha1Sprite = null;        // スプライト（１回ガチャ）.
    [SerializeField] private UISprite MyGacha10Sprite = null;       // スプライト（10連ガチャ）.

    [SerializeField] private GameObject MyProductSButton = null;    // 確率表Sボタン.
    [SerializeField] private GameObject MyWebViewButton = null;     // Webボタン.
    [SerializeField] private GameObject MyProductLButton = null;    // 確率表Lボタン.

    /// <summary>
    /// My1GachaID does more than the single-draw button. It is also the key for the layout entry
    /// lookup, the lineup request, the product list transition, the period lookup and the help page
    /// name.
    /// </summary>
    private int My1GachaID = 0;         // ガチャID1.
    private int My10GachaID = 0;        // ガチャID10.

    /// <summary>
    /// While false, Update does not auto-advance. VoiceStop clears it, and VoicePlay and the end of
    /// _Load set it.
    /// </summary>
    private bool MyVoicePlayFlg = false;        // 演出再生フラグ.

    private GameObject MyWebViewObject = null;  // WEBビューオブジェクト.

    /// <summary>
    /// _Load sets this to -1 after building pages, meaning no page is selected yet. Update then
    /// selects a page from the node list's center index.
    /// </summary>
    private int MyPageIndex = 0;        // 現在選択中ページ番号.

    private List<GameObject> MyPageObject = new List<GameObject>(); // ページオブジェクト.

    /// <summary>
    /// Seconds from starting a page presentation until Update may auto-advance. For example,
    /// Attention at realtime 100.0 sets MyVoicePlayTime to 105.0.
    /// </summary>
    private const float VOICE_PLAY_TIME = 5f;   // ボイス再生時間.
    private List<GachaDetailCardContainer> MyMasterCardContainerList;   // ガチャのカードリスト.
    /// <summary>
    /// GetGachaLineup clears this before its request and its callback sets it, which ends _Load's
    /// wait loop.
    /// </summary>
    private bool MyLineupFlg = false;   // ラインナップ取得が行われたかどうか.

    private GachaListContainer MyGachaContainer;                    // ガチャ情報.
    /// <summary>
    /// Holds the limit label's original text as a format template. It is captured on first use, so
    /// a later load formats from the template and not from already formatted text.
    /// </summary>
    private string MyBufferLimitLabel = string.Empty;

    /// <summary>
    /// Stays false until the first selected page is seen playing. Update's auto-advance requires it
    /// to be true.
    /// </summary>
    private bool MyFirstVoicePlaying = false;   // 初回の演出再生が行われたかどうか.

    /// <summary>
    /// Set and cleared by press down and up on the scroll area, so auto-advance pauses while the
    /// user holds the list.
    /// </summary>
    private bool MyScrollControl = false;   // スクロール操作中かどうか.
    private float MyVoicePlayTime = 0f;     // ボイス再生までの時間.

    /*
     * 初期化.
     *   gacha1          : １回ガチャ用ガチャID.
     *   gacha10         : 10連ガチャ用ガチャID.
     *   commonAtlas     : 共通アトラス.
     *   lotoAtlas       : ガチャアトラス.
     *   lotoCommonAtlas : ガチャ共通アトラス.
     */
    public void StartUp(
        int gacha1,
        int gacha10,
        UIAtlas commonAtlas,
        UIAtlas lotoAtlas,
        UIAtlas lotoCommonAtlas
    ) {
        // Stored before loading starts because _Load and the response callbacks read these IDs.
        this.My1GachaID = gacha1;
        this.My10GachaID = gacha10;

        /*
         * スプライトのアトラスを差し替える.
         */
        foreach (UISprite sprite in this.MyCommonSprites) {
            if (sprite == null)
                continue;

            sprite.atlas = commonAtlas;
            if (sprite.transform.localScale == Vector3.one)
                sprite.MakePixelPerfect();
        }
        foreach (UISprite sprite in this.MyLotoSprites) {
            if (sprite == null)
                continue;

            sprite.atlas = lotoAtlas;
            if (sprite.transform.localScale == Vector3.one)
                sprite.MakePixelPerfect();
        }
        foreach (UISprite sprite in this.MyLotoCommonSprites) {
            if (sprite == null)
                continue;

            sprite.atlas = lotoCommonAtlas;
            if (sprite.transform.localScale == Vector3.one)
                sprite.MakePixelPerfect();
        }

        /*
         * ラベルのフォントを差し替える.
         */
        foreach (UILabel label in this.MyLabels) {
            if (label == null)
                continue;

            // Every non-null label gets the font held by the shared ResourceRetention_Font
            // instance.
            label.trueTypeFont = ResourceRetention_Font.Instance.Resource;
        }

        /*
         * ロードが終わるまで画面を非表示にしておく.
         */
        Global.SetActiveCompletion(this.MyHideObject, false);

        /*
         * ロード開始.
         */
        MainMenu.GetInstance().StartCoroutine(this._Load());
    }

    /*
     * 次のページを表示する.
     */
    public void Next() {
        // Moves the node list forward. Update notices the new center index on a later frame and
        // switches the presentation to that page.
        this.MyNodeListBase.Next(true);
    }
    /*
     * 前のページを表示する.
     */
    public void Prev() {
        this.MyNodeListBase.Prev(true);
    }

    /*
     * 押下コールバック：ダウン.
     *   code : 押下情報コード.
     */
    public void PressCall_Down(string code) {
        // Press down on the scroll area suspends auto-advance. It takes effect only in WAIT, and
        // other codes are ignored.
        switch (code) {
        case "ScrollCollider_0":    // スクロールエリア.
            if (this.MyState == STATE.WAIT) {
                this.MyScrollControl = true;
            }
            break;
        }
    }
    /*
     * 押下コールバック：アップ.
     *   code : 押下情報コード.
     */
    public void PressCall_Up(string code) {
        switch (code) {
        case "ScrollCollider_0":    // スクロールエリア.
            if (this.MyState == STATE.WAIT) {
                this.MyScrollControl = false;
            }
            break;
        }
    }
    /*
     * 押下コールバック：クリック.
     *   code : 押下情報コード.
     */
    public void PressCall_Click(string code) {
        // Each case acts only in WAIT, and unknown codes fall through with no effect.
        switch (code) {
        case "LeftArrowButton": // 矢印（左）ボタン.
            if (this.MyState == STATE.WAIT) {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                this.Prev();
            }
            break;
        case "RightArrowButton":// 矢印（右）ボタン.
            if (this.MyState == STATE.WAIT) {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                this.Next();
            }
            break;
        case "Rare1Button": {   // 1回ガチャボタン.
                if (this.MyState == STATE.WAIT) {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

                    // Looks up the entry with the matching gacha_id in dataContainer.GachaList.
                    // Array.Find yields null when none matches, and that null is passed on.
                    GachaListContainer container = System.Array.Find(dataContainer.GachaList, x => {
                        return x.gacha_id == this.My1GachaID;
                    });
                    this._ClickGachaButton(container, 1);
                }
            } break;
        case "Rare10Button":{   // 10連ガチャボタン.
                if (this.MyState == STATE.WAIT) {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

                    GachaListContainer container = System.Array.Find(dataContainer.GachaList, x => {
                        return x.gacha_id == this.My10GachaID;
                    });
                    this._ClickGachaButton(container, 1);
                }
            } break;
        case "ProductListButton":   // 確率表ボタン.
            if (this.MyState == STATE.WAIT) {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

                // My1GachaID is the transition parameter for the product list screen.
                MyPageTransControl.Instance.Trans("LotoProductListMenuID", this.My1GachaID);
            }
            break;
        case "InfoWebViewButton":   // WEBページリンクボタン.
            if (this.MyState == STATE.WAIT) {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

                // The help URL and page number come from the layout entry chosen in
                // GetEventGachaInfo.
                this._ClickWebView(MyEventGachaContainer.HelpURL, MyEventGachaContainer.HelpPage);
            }
            break;
        }
    }

    /*
     * 押下コールバック：Web.
     *   url : アクセス先URL.
     */
    public void PressCall_ClickWebView(string url) {
        // Web links from the page open through the same path as the info button, with page 0.
        if (this.MyState == STATE.WAIT) {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

            this._ClickWebView(url, 0);
        }
    }

    // 戻るボタン実行.
    public void _ReturnAction() {
        // Goes back one step in the page transition stack.
        MyPageTransControl.Instance.Back();
    }

    /* BackButtonで戻る/戻らない判定 */
    public bool BackAction() {
        // While still loading, returns true without doing anything. In WAIT, an open web view
        // popup is closed with a cancel sound and true is returned. Otherwise it returns false.
        if (MyState != STATE.WAIT) {
            return true;
        }

        if (this.MyWebViewObject != null) {
            /* ポップアップWEBビュー */
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            WebViewPopup popup = this.MyWebViewObject.GetComponent<WebViewPopup>();
            popup.Close();
            return true;
        }

        return false;
    }

    /* ボイス再生停止 */
    public void VoiceStop() {
        // 音声停止.
        if (this.MyPageObject.Count > 0) {
            this.MyPageObject[this.MyPageIndex].GetComponent<RareGachaPageBase>().Ignore();
        }
        this.MyVoicePlayFlg = false;
    }
    /* ボイス再生開始 */
    public void VoicePlay() {
        this.MyVoicePlayFlg = true;
    }

    /* 情報を取得 */
    private void GetEventGachaInfo() {
        // The wait icon shown here is stopped first thing in the response callback, whatever the
        // result code.
        WaitIcon.Go(0.8f);

        /* 取得 */
        dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml("Loto/EventGacha.txt", (CalreTo.LordeNo.GetLayoutXmlResponse res) => {
            WaitIcon.Stop();
            switch (res.Rescode) {
            case 0: // 正常動作.
                {
                    // Takes the entry whose KeyID equals My1GachaID, and falls back to the entry
                    // with KeyID -1. The text is parsed a second time for the fallback. If neither
                    // exists, the container stays null.
                    this.MyEventGachaContainer = JsonMapper.ToObject<List<EventGachaContainer>>(res.XmlData).Find(x => {
                        return x.KeyID == My1GachaID;
                    });
                    if (this.MyEventGachaContainer == null) {
                        // 見つからなかったらデフォルトのやつを設定する.
                        this.MyEventGachaContainer = JsonMapper.ToObject<List<EventGachaContainer>>(res.XmlData).Find(x => {
                            return x.KeyID == -1;
                        });
                    }
                }
                break;
            // Any non-zero result code shows the error popup and returns without setting LOAD, so
            // _Load stays in its CONNECT wait loop.
            default:    // 無効な問い合わせだったら.
                {
                    /* ポップアップ表示 */
                    PopupError.Open(null, null);
                }
                return;
            }

            // Reached only on a successful response, so _Load never reads a container that was
            // not set by a valid reply.
            this.MyState = STATE.LOAD;  // ロードへ.
        }, PopupError.GetHandler(() => {
            // The retry action given to PopupError.GetHandler sends the same layout request again.
            this.GetEventGachaInfo();
        }), null, null));
    }

    /* 対象のガチャラインナップを取得 */
    private void GetGachaLineup() {
        // Clearing the flag here makes _Load wait for this request's reply even if an earlier one
        // had set it.
        this.MyLineupFlg = false;

        dataContainer.Cm.setTask(dataContainer.Con.GetGachaLineup(this.My1GachaID, (CalreTo.LordeNo.GetGachaLineupResponse res) => {
            WaitIcon.Stop();
            // Stops the wait icon and calls finish on the task manager before storing the reply.
            dataContainer.Cm.finish();

            this.MyMasterCardContainerList = res.GachaList;

            /* ガチャユニットデータを保持 */
            dataContainer.GachaUnitParamContainer = res.GachaList.ToArray();

            this.MyLineupFlg = true;
        }, PopupError.GetHandler(() => {
            this.GetGachaLineup();
        }), null, null));
    }

    /* リトライウィンドウ生成 */
    private void CreateErrorAssetBundleWindow(AssetBundleLoadBase assetBundleLoad) {
        /* リトライリストに追加 */
        Global.assetBundleManager.AddRetryList(assetBundleLoad);

        /* ウィンドウ生成 */
        Global.assetBundleManager.RetryWindow(assetBundleLoad, AssetBundleManager.GOTO_SCENE.HOME, () => {
        });
    }

    /* [ガチャ回すボタン] ボタン押下時の処理 */
    private void _ClickGachaButton(GachaListContainer container, int amount) {
        // Both callbacks capture the same container and amount. LotoMenu decides which one runs.
        LotoMenu.GetInstance().ClickGachaButton(container, () => {   // なでなでがOFFの時.
            this.RunGacha(container, amount);
        }, () => {   // なでなでがONの時.
            MyPageTransControl.Instance.Trans("ShopMenu", null);
        });
    }

    // リターンガチャリスト.
    private void _ReturnActionGachaListRenew() {
        // Goes back one step in the page transition stack.
        MyPageTransControl.Instance.Back();
    }
    /* ガチャを実行する */
    private void RunGacha(GachaListContainer container, int amount) {
        /* 「もう一度」を押した場合の処理.
         * ガチャ演出メニュー画面で1度だけ呼ばれる.
         */
        System.Action retryAct = () => {
            // The retry action re-enters _ClickGachaButton with the same container and amount, so
            // a retry passes through the same LotoMenu check as the first draw.
            this._ClickGachaButton(container, amount);
        };

        /* ガチャ演出画面に受け渡す情報 : 内部クラスで定義.
         */
        System.Func<object> createMenuInfo = () => {
            // This factory builds the info only when CommonRunGacha calls it. GetRarest reads
            // dataContainer.GachaResultList at that moment and not when RunGacha is called.
            return new MyPageTransControl.LOTO_ANIM_INFO(
                MyPageTransControl.Instance.Back,   // メニュー戻る.
                LotoMenuResultList.ResultType.Event,  // ガチャリストタイプ.
                LotoAnimMenu.LOTO_STONE.Rare,     // ガチャタイプ.
                dataContainer.GetRarest(dataContainer.GachaResultList),   // 受け取り情報（送信情報と1:1）
                retryAct                            // もう一度実行.
            );
        };

        // CommonRunGacha.Set receives the gacha, the count and the info factory, with null for the
        // last argument.
        CommonRunGacha.Set(
            container,      // ガチャ情報.
            amount,         // ガチャ回数.
            createMenuInfo, // データの数分生成.
            null            // 形状ベースの場合.
        );
    }

    /* ロード */
    IEnumerator _Load() {
        // CONNECT is set before the request is sent. The response callback moves the state to LOAD
        // on a successful response, and that ends the wait loop below.
        this.MyState = STATE.CONNECT;
        this.GetEventGachaInfo();

        /* 受信まで待つ. */
        do {
            // The do-while yields at least one frame even if the reply has already set LOAD.
            yield return null;
        } while (this.MyState == STATE.CONNECT);


        /* シーン遷移アニメーション開始 */
        this.MyLoaderManager.Move();


        /* アトラス.バナー画像. */
        this.MyRareAtlasLoad.Load(this.MyEventGachaContainer.AtlasPath);
        // The atlas and background loads start together, with paths taken from the layout entry.
        // isAssetLoad waits for both.
        this.MyRareBGLoad.Load(this.MyEventGachaContainer.BGPath);
        while (!this.isAssetLoad) {
            yield return null;
        }

        // The background's target object is shown only after its texture has loaded.
        Global.SetActiveCompletion(this.MyRareBGLoad.TargetObject, true);

        /*
         * ラインナップ取得.
         */
        this.GetGachaLineup();

        // Polls each frame until the lineup callback sets MyLineupFlg.
        while (!this.MyLineupFlg) {
            yield return null;
        }

        /*
         * 演出ページ準備.
         */
        this.MyNodeListBase.Reset();

        // Pages from any earlier load are destroyed and the list is emptied, so a repeated load
        // does not stack duplicate pages.
        foreach (var obj in this.MyPageObject) {
            GameObject.Destroy(obj);
        }
        this.MyPageObject.Clear();

        // Entries with an empty Path are skipped. A negative ID makes a banner page. Other IDs are
        // matched against the lineup by card_id, and an ID not in the lineup is logged and
        // skipped. For example, IDs -1, 1203 and 9999, where 9999 is missing, give two pages.
        for (int i = 0; i < this.MyEventGachaContainer.RareInfos.Length; ++i) {
            if (string.IsNullOrEmpty(this.MyEventGachaContainer.RareInfos[i].Path)) {
                continue;
            }

            GameObject createPage;
            if (this.MyEventGachaContainer.RareInfos[i].ID < 0) {
                createPage = GameObject.Instantiate(this.MyBannerPage);

                RareGachaBannerPage page = createPage.GetComponent<RareGachaBannerPage>();
                page.Set(this.MyEventGachaContainer.RareInfos[i].Path);
            } else {
                GachaDetailCardContainer master = this.MyMasterCardContainerList.Find(x => {
                    return x.card_id == this.MyEventGachaContainer.RareInfos[i].ID;
                });
                if (master != null) {
                    // Copies i into a local so each closure keeps its own value. The value is the
                    // RareInfos position, which is passed to the unit status screen.
                    int index = i;
                    System.Action createAct = () => {
                        // Opens the unit status screen. Its back callback returns to this screen.
                        MyPageTransControl.Instance.Trans("LotoUnitStatusParam", new MyPageTransControl.UNIT_STATUS_INFO(
                            5,
                            index,
                            () => {
                                MyPageTransControl.Instance.Back();
                            },
                            null,       // OpenSupportParamListの場合.
                            0
                        ));
                    };

                    createPage = GameObject.Instantiate(this.MyUnitPage);

                    RareGachaUnitPage page = createPage.GetComponent<RareGachaUnitPage>();
                    page.Set(
                        master,
                        this.MyRareAtlasLoad.hasAtlas,
                        this.MyEventGachaContainer.RareInfos[i].Path,
                        this.MyEventGachaContainer.RareInfos[i].Detail,
                        createAct
                    );
                } else {
                    Debug.Log(string.Format("排出リストに存在しないID:{0}", this.MyEventGachaContainer.RareInfos[i].ID));
                    createPage = null;
                }
            }

            // Only pages that were built are activated, added to the node list and recorded in
            // MyPageObject.
            if (createPage != null) {
                Global.SetActiveCompletion(createPage, true);
                this.MyNodeListBase.Add(createPage);
                this.MyPageObject.Add(createPage);
            }
        }

        // The pager and both arrows are shown only when at least one page exists, and hidden
        // otherwise.
        if (this.MyPageObject.Count > 0) {
            /*
             * ページャー(配色、ページ数の設定).
             */
            Global.SetActiveCompletion(this.MyPageManager.gameObject, true);
            // The pager gets one entry per built page. MyPageIndex -1 tells Update that no page
            // has been selected yet.
            this.MyPageManager.Create(this.MyPageObject.Count);
            this.MyPageIndex = -1;

            /*
             * 左矢印ボタン.
             */
            Global.SetActiveCompletion(this.MyLeftArrowObject, true);
            // Each arrow takes its x position from the pager's Left or Right point and keeps its
            // own y and z.
            this.MyLeftArrowObject.transform.localPosition = new Vector3(
                this.MyPageManager.Left.x,
                this.MyLeftArrowObject.transform.localPosition.y,
                this.MyLeftArrowObject.transform.localPosition.z
            );

            /*
             * 右矢印ボタン.
             */
            Global.SetActiveCompletion(this.MyRightArrowObject, true);
            this.MyRightArrowObject.transform.localPosition = new Vector3(
                this.MyPageManager.Right.x,
                this.MyRightArrowObject.transform.localPosition.y,
                this.MyRightArrowObject.transform.localPosition.z
            );
        } else {
            /*
             * ページャー削除.
             */
            Global.SetActiveCompletion(this.MyPageManager.gameObject, false);

            /*
             * 左矢印ボタン.
             */
            Global.SetActiveCompletion(this.MyLeftArrowObject, false);

            /*
             * 右矢印ボタン.
             */
            Global.SetActiveCompletion(this.MyRightArrowObject, false);
        }

        /* 画像のロードが終わるまで待つ. */
        if (this.MyPageObject.Count > 0) {
            // Yields a frame, then checks every page's isAssetLoad, and repeats until all report
            // loaded.
            bool loadWait;
            do {
                yield return null;

                loadWait = false;
                foreach (GameObject obj in this.MyPageObject) {
                    if (!obj.GetComponent<RareGachaPageBase>().isAssetLoad) {
                        loadWait = true;
                        continue;
                    }
                }
            } while (loadWait);
        }


        /* ボイスを再生状態に. */
        this.MyVoicePlayFlg = true;

        // Resetting this makes Update wait for the first page's presentation to actually start
        // playing before it allows auto-advance.
        this.MyFirstVoicePlaying = false;

        /* ページ描画の更新. */
        this.MyNodeListBase.Renew(null);

        /*
         * バナーテキストの設定.
         */
        this.MyTitleSprite.spriteName = this.MyEventGachaContainer.TitleName;
        // The title and both draw button sprites take their names from the layout entry and are
        // resized to their native size.
        this.MyTitleSprite.MakePixelPerfect();
        this.MyGacha1Sprite.spriteName = this.MyEventGachaContainer.Button1Name;
        this.MyGacha1Sprite.MakePixelPerfect();
        this.MyGacha10Sprite.spriteName = this.MyEventGachaContainer.Button10Name;
        this.MyGacha10Sprite.MakePixelPerfect();

        /*
         * 確率表表示ボタンの設定.
         */
        if (!string.IsNullOrEmpty(this.MyEventGachaContainer.HelpURL)) {
            /*
             * WEBページがある確率表は引っ張って表示する.
             */
            Global.SetActiveCompletion(this.MyProductSButton, true);
            // With a HelpURL, the small product button and the web button are shown and the large
            // product button is hidden. Without one, only the large button is shown.
            Global.SetActiveCompletion(this.MyWebViewButton, true);
            Global.SetActiveCompletion(this.MyProductLButton, false);
        } else {
            /*
             * 確率表がある場合は常時表示.
             */
            Global.SetActiveCompletion(this.MyProductSButton, false);
            Global.SetActiveCompletion(this.MyWebViewButton, false);
            Global.SetActiveCompletion(this.MyProductLButton, true);
        }

        /* 事前に取得済みになっているガチャ情報を取得しておく. */
        this.MyGachaContainer = System.Array.Find(dataContainer.GachaList, x => {
            // Reads the gacha list already held in dataContainer. The entry found here is used
            // only for the period display below.
            return x.gacha_id == this.My1GachaID;
        });

        /* 期間表示. */
        if (this.MyEventGachaContainer.LimitShow) {
            // The frame is shown only when the layout entry's LimitShow is true.
            Global.SetActiveCompletion(this.MyLimitFrameObject, true);

            // The template is captured only while the buffer is empty, which keeps the original
            // label text as the template.
            if (this.MyBufferLimitLabel == string.Empty) {
                this.MyBufferLimitLabel = this.MyLimitLabel.text;
            }

            // The server times are converted, and eight values are passed in this order: start
            // month, start day, start weekday, end month, end day, end weekday, end hour, end
            // minute. The template's placeholders select from them.
            var sTime = Global.STime2CTime(this.MyGachaContainer.start_date_ut);
            var cTime = Global.STime2CTime(this.MyGachaContainer.end_date_ut);
            this.MyLimitLabel.text = string.Format(this.MyBufferLimitLabel,
                sTime.Month, sTime.Day, Global.GetDayOfWeekJP(sTime), cTime.Month, cTime.Day, Global.GetDayOfWeekJP(cTime), cTime.Hour, cTime.Minute
            );
        } else {
            Global.SetActiveCompletion(this.MyLimitFrameObject, false);
        }


        // One more frame passes before input is enabled.
        yield return null;

        // From here on, the input handlers and Update's carousel logic are active.
        this.MyState = STATE.WAIT;  // ロード完了.


        /*
         * ロード情報を破棄して、遷移を完了させる.
         */
        Global.SetActiveCompletion(this.MyHideObject, true);
        // Shows the screen again and calls ComeBack on the loader manager, which was started with
        // Move after the layout reply.
        this.MyLoaderManager.ComeBack();
    }

    /* ------------------------------------------------------------------------------------------ */
    // WebViewを動作させる.
    private void _ClickWebView(string url, int page) {
        /* Webページビューを開く */
        if (HelpPagePopup.isHelpPage("EventLoto")) {
            // When an "EventLoto" help page exists, it opens with a key built from My1GachaID, for
            // example "EventLoto1203". The url and page arguments are not used in this branch. In
            // both branches, VoiceStop then pauses auto-advance.
            HelpPagePopup helpPopup = HelpPagePopup.Instance.GetComponent<HelpPagePopup>();

            helpPopup.Open(HelpPagePopup.GetHelpPageFile("EventLoto"), string.Format("EventLoto{0}", this.My1GachaID));
        } else {
            // The popup object is stored so that BackAction can close it and the link receiver can
            // reach it.
            this.MyWebViewObject = Global.CreateWebViewObject();
            this.MyWebViewObject.GetComponent<WebViewPopup>().Opening(
                new WebViewPopup.InitialState()
                .Set("詳細", url.StartsWith("http") ? url : string.Format("{0}{1}", dataContainer.InfoURL, url), () => {
                    this.MyWebViewObject = null;
                    this.VoicePlay();
                })
                .SetURLParameter(string.Format("&page={0}", page))
                .SetReceiver((link) => {
                    // Links from the page go to MainMenu.ChangeMenu, and the popup closes only
                    // when that call returns true.
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);

                    if (MainMenu.GetInstance().ChangeMenu(link, LotoMenu.GetInstance())) {
                        this.MyWebViewObject.GetComponent<WebViewPopup>().Close();
                    }
                })
                .SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.9f), 60, 0))
                .SetFullModeAction(new WebViewPopup.InitialState.FullModeAction(
                    () => {
                        // Full mode hides the main menu root, and leaving full mode shows it
                        // again. The close button is sized at 90 percent of the screen width.
                        Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false);
                    },
                    () => {
                        Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true);
                    }
                ))
            );
        }

        /* ボイスを停止状態へ */
        this.VoiceStop();
    }

    /* ----------------------------------------------- */
    public void Start() {
        // The page templates stay inactive. Clones are activated when _Load adds them.
        Global.SetActiveCompletion(this.MyUnitPage, false);
        Global.SetActiveCompletion(this.MyBannerPage, false);
    }

    public void Update() {
        // Only the WAIT state does any work, and only when pages exist.
        switch (this.MyState) {
        case STATE.WAIT:    // ロード完了.
            {
                /*
                 * ページ番号の更新.
                 */
                if (this.MyPageObject.Count > 0) {
                    // Auto-advance needs all of these at once: the voice flag set, a valid index,
                    // the first presentation seen, the page not playing, the delay elapsed and no
                    // scroll in progress. For example, after Attention at 100.0, Next can come no
                    // earlier than 105.0.
                    if (this.MyVoicePlayFlg && 0 <= this.MyPageIndex && this.MyPageIndex < MyPageObject.Count && this.MyFirstVoicePlaying
                        && !this.MyPageObject[this.MyPageIndex].GetComponent<RareGachaPageBase>().isPlaying
                        && this.MyVoicePlayTime <= Time.realtimeSinceStartup
                        && !this.MyScrollControl    // スクロール停止中は動かさない.
                    ) {
                        /* 演出が終わっていたら自動で横スクロール. */
                        this.Next();
                    }

                    // When the centered page changes, whether by Next, an arrow or a drag, the old
                    // page's presentation is stopped. The new page is then started, the delay
                    // timer is reset and the pager is updated.
                    if (this.MyPageIndex != this.MyNodeListBase.GetCenterIndex()) {
                        /*
                         * 前の画像の演出を止める.
                         */
                        if (0 <= this.MyPageIndex && this.MyPageIndex < this.MyPageObject.Count) {
                            this.MyPageObject[this.MyPageIndex].GetComponent<RareGachaPageBase>().Ignore();
                        }

                        /*
                         * ページ番号を設定.
                         */
                        this.MyPageIndex = this.MyNodeListBase.GetCenterIndex();

                        if (0 <= this.MyPageIndex && this.MyPageIndex < this.MyPageObject.Count) {
                            /*
                             * 演出の再生.
                             */
                            this.MyPageObject[this.MyPageIndex].GetComponent<RareGachaPageBase>().Attention();

                            /* 演出再生までの時間. */
                            this.MyVoicePlayTime = Time.realtimeSinceStartup + VOICE_PLAY_TIME;

                            /*
                             * ページの表示.
                             */
                            this.MyPageManager.NowPage(this.MyPageIndex);
                        }

                    } else if (this.MyPageIndex == -1) {
                        /*
                         * 起動直後にはページとして選択していないので演出を.
                         */
                        this.MyNodeListBase.Jump(0);
                        // Reached only when both the stored index and the center index are -1. It
                        // jumps the node list to the first page and selects it.
                        this.MyPageIndex = 0;

                        if (0 <= this.MyPageIndex && this.MyPageIndex < this.MyPageObject.Count) {
                            /*
                             * 演出の再生.
                             */
                            this.MyPageObject[this.MyPageIndex].GetComponent<RareGachaPageBase>().Attention();

                            /* 演出再生までの時間 */
                            this.MyVoicePlayTime = Time.realtimeSinceStartup + VOICE_PLAY_TIME;

                            /*
                             * ページの表示.
                             */
                            this.MyPageManager.NowPage(this.MyPageIndex);
                        }

                    }

                    // Until the selected page is seen playing, Attention is called again each
                    // frame and the timer and pager are refreshed. Once the page is playing, the
                    // flag is set and auto-advance becomes possible.
                    if (!this.MyFirstVoicePlaying && 0 <= this.MyPageIndex && this.MyPageIndex < this.MyPageObject.Count) {
                        /*
                         * 最初だけは演出が終わるまで待つ.
                         */
                        if (this.MyPageObject[this.MyPageIndex].GetComponent<RareGachaPageBase>().isPlaying) {
                            this.MyFirstVoicePlaying = true;
                        } else {
                            this.MyPageObject[this.MyPageIndex].GetComponent<RareGachaPageBase>().Attention();

                            /* 演出再生までの時間 */
                            this.MyVoicePlayTime = Time.realtimeSinceStartup + VOICE_PLAY_TIME;

                            /*
                             * ページの表示.
                             */
                            this.MyPageManager.NowPage(this.MyPageIndex);
                        }
                    }
                }
            }
            break;
        }
    }
}
