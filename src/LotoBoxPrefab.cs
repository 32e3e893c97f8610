/*
 * Drives a select-box gacha screen, where the player fills up to five unit slots and then draws.
 * StartUp gives the sprites their atlases and the labels their font, hides the content and starts
 * _Load on MainMenu. _Load fetches things one after another by polling fields that the request
 * callbacks fill: the layout setup, the assets, the lineup and the box unit list. It then sets
 * MyState to WAIT, and every button handler requires that state. MySelectUnitList,
 * isAlreadyUnitList and isLimitUnitList are read index by index as one slot each, and
 * RenewMySelect redraws the slots from them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;
using System.Collections;

public class LotoBoxPrefab : MonoBehaviour
{
    [SerializeField]
    private int MyR6SelectValue = 4;
    /// <summary>
    /// Caps how many slots RenewMySelect draws. MySelectFaceIcons and limitIcon are indexed up to
    /// this bound, so they need as many entries as the slots drawn.
    /// </summary>
    private const int MaxUnitListCount = 5;
    [SerializeField]
    private GameObject MyHideObject;
    [SerializeField]
    private LoaderManager MyLoaderManager;
    [SerializeField]
    private UISprite[] MyCommonSprites;
    [SerializeField]
    private UISprite[] MyCommon2Sprites;
    [SerializeField]
    private UISprite[] MyLotoSprites;
    [SerializeField]
    private UISprite[] MyLotoCommonSprites;
    [SerializeField]
    private UILabel[] MyLabels;
    [SerializeField]
    private GameObject MyLimitFrameObject;
    [SerializeField]
    private UILabel MyLimitLabel;
    [SerializeField]
    private AssetBundleLoadAtlas MySelectAtlasLoad;
    [SerializeField]
    private AssetBundleLoadObject MySelectBGLoad;
    [SerializeField]
    private FaceIconBase_v2[] MySelectFaceIcons;
    [SerializeField]
    private BoxGachaSelectWindow MySelectGachaSelectWindow;
    [SerializeField]
    private Transform MyLockPanelTransform;
    [SerializeField]
    private GameObject MyEmptyUnitParent;
    [SerializeField]
    private GameObject MyLockIconParent;
    [SerializeField]
    private UIWidget MyLockIconWidget;

    [SerializeField]
    private AtlasNumber currentUnitValue;
    [SerializeField]
    private AtlasNumber maxUnitValue;
    [SerializeField]
    private UISprite[] boxGachaSprites;
    [SerializeField]
    private GameObject[] limitIcon;

	/// <summary>
	/// Server flags, one per slot of MySelectUnitList. A value of 1 marks a unit already drawn from
	/// the box, which is drawn greyed out. GetPrizeNum counts any nonzero entry.
	/// </summary>
	private List<int> isAlreadyUnitList; 
	/// <summary>
	/// Server flags, one per slot of MySelectUnitList. A value of 1 shows that slot's limit icon.
	/// Only BoxGachaGetUnitList assigns this list.
	/// </summary>
	private List<int> isLimitUnitList; 


    public int hasR6SelectValue { get { return MyR6SelectValue; } }
    /// <summary>
    /// STARTUP is the field's default before _Load runs. CONNECT waits for the layout setup, LOAD
    /// is set by that request's callback, and WAIT enables input.
    /// </summary>
    public enum STATE
    {
        STARTUP,
        CONNECT,
        LOAD,
        WAIT,
    }

    /// <summary>
    /// Holds the limit label's original text as a format template on first use, so a later load
    /// formats the template rather than text that was already formatted.
    /// </summary>
    private string MyBufferLimitLabel = string.Empty;

    /// <summary>
    /// Placeholder clones made for null slots. RenewMySelect destroys them before each redraw.
    /// </summary>
    private List<GameObject> MyEmptyUnitList = new List<GameObject>();

    /// <summary>
    /// Card IDs taken from the setup's LockID entries. A slot whose card_id is in this list gets a
    /// lock icon.
    /// </summary>
    private List<int> MyLockIDList = new List<int>();

    private List<GameObject> MyLockIconList = new List<GameObject>();

    /// <summary>
    /// Also requires a non-null atlas, so a load that finishes without an atlas keeps _Load
    /// waiting.
    /// </summary>
    public bool isAssetLoad { get { return MySelectAtlasLoad.isEnd && MySelectAtlasLoad.hasAtlas != null && MySelectBGLoad.isEnd; } }
    public bool isWait { get { return MyState == STATE.WAIT; } }

    private STATE MyState;
    private BoxGachaContainer MySelectGachaContainer;
    private int My1GachaID;
    private int My10GachaID;
    public int has1GachaID { get { return My1GachaID; } }
    private GameObject MyWebViewObject;
    private LitJson.CalreTo.GachaListContainer MyGachaContainer;
    private List<LitJson.CalreTo.GachaDetailCardContainer> MyLineupList;
    private List<LitJson.CalreTo.MasterCardContainer> MySelectUnitList;
    public List<LitJson.CalreTo.MasterCardContainer> hasSelectList { get { return MySelectUnitList; } set { MySelectUnitList = value; } }
    private List<LitJson.CalreTo.GachaDetailCardContainer> MySelectLineupList;
    public List<LitJson.CalreTo.GachaDetailCardContainer> hasSelectLineupList { get { return MySelectLineupList; } set { MySelectLineupList = value; } }
    public List<LitJson.CalreTo.GachaDetailCardContainer> hasLineupList { get { return MyLineupList; } }
    public List<int> hasLockIDList { get { return MyLockIDList; } }

	/// <summary>
	/// Null entries in the sprite and label arrays are skipped. The coroutine is started on
	/// MainMenu's instance rather than on this component.
	/// </summary>
	public void StartUp(int gacha1, int gacha10, UIAtlas commonAtlas, UIAtlas common2Atlas, UIAtlas lotoAtlas, UIAtlas lotoCommonAtlas)
    {
        My1GachaID = gacha1;
        My10GachaID = gacha10;
        
        Debug.Log(" gacha id in lotoBoxPrefab " + My1GachaID + " " + My10GachaID);

        foreach (UISprite sprite in MyCommonSprites)
        {
            if(sprite == null)
            {
                continue;
            }
            sprite.atlas = commonAtlas;
            // Only sprites at exactly unit scale are resized to their pixel size, so sprites
            // scaled in the scene keep their size.
            if(sprite.transform.localScale == Vector3.one)
            {
                sprite.MakePixelPerfect();
            }
        }

        foreach (UISprite sprite in MyCommon2Sprites)
        {
            if (sprite == null)
            {
                continue;
            }
            sprite.atlas = common2Atlas;
            if (sprite.transform.localScale == Vector3.one)
            {
                sprite.MakePixelPerfect();
            }
        }

        foreach (UISprite sprite in MyLotoSprites)
        {
            if (sprite == null)
            {
                continue;
            }
            sprite.atlas = lotoAtlas;
            if (sprite.transform.localScale == Vector3.one)
            {
                sprite.MakePixelPerfect();
            }
        }

        foreach (UISprite sprite in MyLotoCommonSprites)
        {
            if (sprite == null)
            {
                continue;
            }
            sprite.atlas = lotoCommonAtlas;
            if (sprite.transform.localScale == Vector3.one)
            {
                sprite.MakePixelPerfect();
            }
        }

        foreach (UILabel label in MyLabels)
        {
            if (label == null)
            {
                continue;
            }
            label.trueTypeFont = ResourceRetention_Font.Instance.Resource;
        }

        // The content stays hidden until _Load finishes and shows it again.
        Global.SetActiveCompletion(MyHideObject, false);
        MainMenu.GetInstance().StartCoroutine(_Load());
    }

    /// <summary>
    /// Gets a code string per button. Every case does nothing unless MyState is WAIT, and unknown
    /// codes fall through to default.
    /// </summary>
    public void PressCall_Click(string code)
    {
        Debug.Log("with code " + code + " " + MyState);
        switch(code)
        {
            case "SelectUnitAreaButton":
                if(MyState == STATE.WAIT)
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    OpenBoxWindow();
                }
                break;
            case "UnitChangeButton":
                if (MyState == STATE.WAIT)
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    OpenBoxWindow();
                }
                break;
            case "Select1Button":
                if (MyState == STATE.WAIT)
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    // CheckAllSelect fails when any slot is null. The player then gets a popup
                    // saying the units are not set, and no request is made.
                    if (CheckAllSelect())
                    {
                        
                        // Array.Find returns null when no entry has this ID, and that null is
                        // passed on.
                        var container = Array.Find(dataContainer.GachaList, x => x.gacha_id == this.My1GachaID);
                        _ClickGachaButton(container, 1);
                    }
                    else
                    {
                        new PopupMessage.Builder()
                            .setText("排出ユニットが未設定です。\r\n排出されるユニットを設定してください。")
                            .addButton(PopupButton.typeOk, null)
                            .open();
                    }
                }
                break;
            case "Select10Button": 
                if (MyState == STATE.WAIT)
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    if (CheckAllSelect())
                    {
                        
                        // Same flow as Select1Button, except that the entry is looked up by
                        // My10GachaID.
                        var container = Array.Find(dataContainer.GachaList, x => x.gacha_id == this.My10GachaID);
                        _ClickGachaButton(container, 1);
                    }
                    else
                    {
                        new PopupMessage.Builder()
                            .setText("排出ユニットが未設定です。\r\n排出されるユニットを設定してください。")
                            .addButton(PopupButton.typeOk, null)
                            .open();
                    }
                    
                }
				break;
            case "ProductListButton":
                if(MyState == STATE.WAIT)
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    MyPageTransControl.Instance.Trans("LotoProductListMenuID", this.My1GachaID);
                }
                break;
            case "InfoWebViewButton":
                if(MyState == STATE.WAIT)
                {
                    CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                    // Uses the help URL and page from the setup that _Load fetched.
                    _ClickWebView(MySelectGachaContainer.HelpURL, MySelectGachaContainer.HelpPage);
                }
                break;
            default: 
                break;
        }
        
    }

    /// <summary>
    /// Opens the given URL at page 0, under the same WAIT gate as the buttons.
    /// </summary>
    public void PressCall_ClickWebView(string url)
    {
        if(MyState == STATE.WAIT)
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            _ClickWebView(url, 0);
        }
    }

    public void _ReturnAction()
    {
        MyPageTransControl.Instance.Back();
    }

    /// <summary>
    /// Returns true while the screen is still loading, and also when it closes an open web view. It
    /// returns false only in WAIT with no web view open.
    /// </summary>
    public bool BackAction()
    {
        if(MyState != STATE.WAIT)
        {
            return true;
        }
        if(MyWebViewObject != null)
        {
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            MyWebViewObject.GetComponent<WebViewPopup>().Close();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Destroys the clones from the last redraw, then rebuilds every slot. Example: four units, one
    /// flagged as drawn, gives a max of 4 and a current of 4 - 1 = 3.
    /// </summary>
    public void RenewMySelect()
    {
        foreach (var gameobject in MyEmptyUnitList)
            UnityEngine.Object.Destroy(gameobject);
        MyEmptyUnitList.Clear();

        foreach (var gameobject in MyLockIconList)
            UnityEngine.Object.Destroy(gameobject);
        MyLockIconList.Clear();


        maxUnitValue.m_Value = MySelectUnitList.Count;
        currentUnitValue.m_Value = maxUnitValue.m_Value - GetPrizeNum();


        for (int i = 0; i < MySelectUnitList.Count; i++ )
        {
            // Units past the fifth slot are not drawn.
            if (i >= MaxUnitListCount)
                break;
            
            if(MySelectUnitList[i] != null)
            {
                //set face icon
                Debug.Log(MySelectUnitList.Count);

                Global.SetActiveCompletion(MySelectFaceIcons[i].gameObject, true);
                Debug.Log(MySelectUnitList[i].card_id);
                MySelectFaceIcons[i].Set(MySelectUnitList[i]);
                //check grey already
                if(isAlreadyUnitList[i] == 1)
                {
                    // A drawn unit is tinted to 30% grey.
                    MySelectFaceIcons[i].SetTintColor(new Color(0.3f, 0.3f, 0.3f));
                }
                //check limit icon
                if(isLimitUnitList[i] == 1)
                {
                    // The limit icon follows the unit: grey when the unit is already drawn, white
                    // otherwise.
                    Global.SetActiveCompletion(this.limitIcon[i], true);
                    if (isAlreadyUnitList[i] == 1)
                    {
                        this.limitIcon[i].GetComponent<UISprite>().color = new Color(0.3f, 0.3f, 0.3f);
                    }
                    else
                    {
                        this.limitIcon[i].GetComponent<UISprite>().color = new Color(1f, 1f, 1f);

                    }
                }
                else
                {
                    Global.SetActiveCompletion(this.limitIcon[i], false);
                }
                //check lock
                if (MyLockIDList.Contains(MySelectUnitList[i].card_id))
                {
                    // The lock icon is cloned at the face icon's local position.
                    _CreateLockIcon(MySelectFaceIcons[i].transform);
                }
            }
            else
            {
                // A null slot hides both icons and shows an empty-slot placeholder instead.
                Global.SetActiveCompletion(this.limitIcon[i], false);
                Global.SetActiveCompletion(MySelectFaceIcons[i].gameObject, false);
                _CreateEmptyUnit(MySelectFaceIcons[i].transform);
            }

        }
    }

    /// <summary>
    /// Counts nonzero flags, so any nonzero value counts as drawn. IsAlreadyUnit, by contrast,
    /// checks for exactly 1.
    /// </summary>
    public int GetPrizeNum()
    {
        var count = 0;
        for (int i = 0; i < isAlreadyUnitList.Count; i++)
        {
            if (isAlreadyUnitList[i] != 0)
            {
                count++;
            }
        }
        return count; 
    }

    /// <summary>
    /// An index outside isAlreadyUnitList throws.
    /// </summary>
    public bool IsAlreadyUnit(int index)
    {
        if (isAlreadyUnitList[index] == 1)
        {
            return true;
        }
        return false;
    }

    public bool IsLimtyUnit(int index)
    {
        if (isLimitUnitList[index] == 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// MySelectUnitList is null while the request runs. If the result code is nonzero, the saved
    /// list is put back. On success, the units and drawn flags are replaced, the slots are redrawn
    /// and the select window is refreshed.
    /// </summary>
    public void ResetGachaList()
    {
        var previousUnitList = MySelectUnitList;
        MySelectUnitList = null;
        dataContainer.Cm.setTask(
            dataContainer.Con.BoxGachaReset(
            My1GachaID,
            new Action<CalreTo.LordeNo.BoxGachaResetResponse>(
                res =>
                {
                    dataContainer.Cm.finish();
                    //action
                    if(res.Rescode == 0)
                    {
                        Debug.Log("boxgachalist " + res.BoxCardList);
                        Debug.Log("boxgachalistFlag " + res.BoxCardListFlag);
                        MySelectUnitList = res.BoxCardList;
                        isAlreadyUnitList = res.BoxCardListFlag;
                        RenewMySelect();
                        MySelectGachaSelectWindow.ListUpdate();
                    }
                    else
                    {
                        MySelectUnitList = previousUnitList;
                        PopupError.Open();
                    }
                }),
            PopupError.GetHandler(BoxGachaGetUnitList)
            ));
    }

    private void GetSelectGachaInfo()
    {
        dataContainer.Cm.setTask(
            dataContainer.Con.GetLayoutXml(
            "Loto/SelectGacha.txt",
            new Action<CalreTo.LordeNo.GetLayoutXmlResponse>(
                res =>
                {
                    dataContainer.Cm.finish();
                    Debug.Log("resss code " + res.Rescode);
                    switch (res.Rescode)
                    {
                        case 0:
                            // XmlData is parsed as a JSON list of BoxGachaContainer. The entry
                            // whose KeyID matches My1GachaID is used, and if none matches, the
                            // entry with KeyID -1 is used.
                            MySelectGachaContainer =
                                JsonMapper.ToObject<List<BoxGachaContainer>>(res.XmlData)
                                    .Find(x => x.KeyID == My1GachaID);
                            if(MySelectGachaContainer == null)
                            {
                                MySelectGachaContainer =
                                    JsonMapper.ToObject<List<BoxGachaContainer>>(res.XmlData)
                                        .Find(x => x.KeyID == -1);
                            }
                            if(MySelectGachaContainer == null)
                            {
                                // With no entry found, an error popup opens and MyState stays
                                // CONNECT.
                                PopupError.Open();
                            }
                            break;
                        default: 
                            PopupError.Open();
                            break; 
                    }
                    // Set only when a setup was found, which ends the CONNECT wait in _Load.
                    if (res.Rescode == 0 && MySelectGachaContainer != null)
                    {
                        MyState = STATE.LOAD;
                    }
                }),
            PopupError.GetHandler(GetSelectGachaInfo)
            ));
    }

    /// <summary>
    /// MyLineupList is set to null to mark the request as pending, and _Load polls it. The response
    /// is also copied into dataContainer as an array.
    /// </summary>
    private void GetGachaLineup()
    {
        MyLineupList = null;
        dataContainer.Cm.setTask(
            dataContainer.Con.GetGachaLineup(
            My1GachaID,
            new Action<CalreTo.LordeNo.GetGachaLineupResponse>(
                res =>
                {
                    dataContainer.Cm.finish();
                    MyLineupList = res.GachaList;
                    dataContainer.GachaUnitParamContainer = res.GachaList.ToArray();
                }),
            PopupError.GetHandler(GetGachaLineup)
            ));
    }

    /// <summary>
    /// MySelectUnitList is null while pending. On result code 0, the three per-slot lists are
    /// assigned together and the slots are redrawn. Otherwise a popup opens and the list stays
    /// null, so _Load keeps waiting.
    /// </summary>
    private void BoxGachaGetUnitList()
    {
        MySelectUnitList = null;
        dataContainer.Cm.setTask(
            dataContainer.Con.BoxGachaGetUnitList(
            My1GachaID,
            new Action<CalreTo.LordeNo.BoxGachaGetUnitListResponse>(
                res =>
                {
                    dataContainer.Cm.finish();
                    //action
                    if(res.Rescode == 0)
                    {
                        Debug.Log("boxgachalist " + res.BoxCardList);
                        Debug.Log("boxgachalistFlag " + res.BoxCardListFlag);
						Debug.Log("box_card_list_limited  " + res.BoxCardListLimited); 
                        MySelectUnitList = res.BoxCardList;
                        isAlreadyUnitList = res.BoxCardListFlag;
						isLimitUnitList = res.BoxCardListLimited; 
                        RenewMySelect();
                    }
                    else
                    {
                        PopupError.Open();
                    }
                }),
            PopupError.GetHandler(BoxGachaGetUnitList)
            ));
    }
    private void GetSelectGachaLineup()
    {
        dataContainer.Cm.setTask(
            dataContainer.Con.GetSelectGachaLineup(
            My1GachaID,
            new Action<CalreTo.LordeNo.GetSelectGachaLineupResponse>(
                res =>
                {
                    dataContainer.Cm.finish();
                    MySelectLineupList = res.GachaList;
                }),
            PopupError.GetHandler(GetSelectGachaLineup)
            ));
    }
    
    private void CreateErrorAssetBundleWindow(AssetBundleLoadBase assetBundleLoad)
    {

        Global.assetBundleManager.AddRetryList(assetBundleLoad);
        Global.assetBundleManager.RetryWindow(assetBundleLoad, AssetBundleManager.GOTO_SCENE.HOME, () => { });
    }

    /// <summary>
    /// Hands the container to LotoMenu with two callbacks: one runs the gacha with the same amount,
    /// the other moves to ShopMenu.
    /// </summary>
    private void _ClickGachaButton( LitJson.CalreTo.GachaListContainer container, int amount)
    {
        LotoMenu.GetInstance().ClickGachaButton
        (
            container,
            () => RunGacha(container, amount),
            () => MyPageTransControl.Instance.Trans("ShopMenu", null)
        );
    }

    private void _ReturnActionGachaListRenew()
    {
        MyPageTransControl.Instance.Back();
    }

    /// <summary>
    /// retryAct goes back through _ClickGachaButton with the same container and amount. nextAction
    /// builds the animation info only when CommonRunGacha invokes it, so GetRarest reads
    /// GachaResultList at that moment and not when RunGacha is called.
    /// </summary>
    private void RunGacha( LitJson.CalreTo.GachaListContainer container, int amount)
    {
        var retryAct = new Action(() => { _ClickGachaButton(container, amount); });
        var nextAction = new Func<object>(() =>
            {
                var info = new MyPageTransControl.LOTO_ANIM_INFO(
                () => MyPageTransControl.Instance.Back(),
                LotoMenuResultList.ResultType.Select,
                LotoAnimMenu.LOTO_STONE.Rare,
                dataContainer.GetRarest(dataContainer.GachaResultList),
                retryAct);
                return info;
            }
        );

        CommonRunGacha.Set(container, amount, nextAction, null);
    }

    /// <summary>
    /// Runs its steps in order, polling once per frame between them. The lock IDs, asset paths and
    /// limit flag all read MySelectGachaContainer, so the setup must arrive first.
    /// </summary>
    IEnumerator _Load()
    {
        MyState = STATE.CONNECT;
        GetSelectGachaInfo();
        do
        {
            yield return null;
        }
        while (MyState == STATE.CONNECT);

        MyLockIDList.Clear();
        for(int i = 0; i < MySelectGachaContainer.LockID.Length; i++)
        {
            MyLockIDList.Add(MySelectGachaContainer.LockID[i].UnitID);
        }

        // The loader stays up during the asset, lineup and unit list loads, and ComeBack at the
        // end takes it down.
        MyLoaderManager.Move();
        MySelectAtlasLoad.Load(MySelectGachaContainer.AtlasPath);
        MySelectBGLoad.Load(MySelectGachaContainer.BGPath);
        while(!isAssetLoad)
        {
            yield return null;
        }
        Global.SetActiveCompletion(MySelectBGLoad.TargetObject, true);

        GetGachaLineup();
        while (MyLineupList == null)
        {
            yield return null;
        }
        // Keeps the gacha list entry whose dates feed the limit label. It is null when no entry
        // has My1GachaID.
        MyGachaContainer = Array.Find(dataContainer.GachaList, x => x.gacha_id == My1GachaID);


        MySelectUnitList = null;
        BoxGachaGetUnitList(); 
        while (MySelectUnitList == null)
        {
            yield return null;
        }

        MySelectLineupList = null;
        MyLockIconWidget.depth = 30;
        // Input is enabled here, before the limit label is set and the content is shown.
        MyState = STATE.WAIT;

        if(MySelectGachaContainer.LimitShow)
        {
            Global.SetActiveCompletion(MyLimitFrameObject, true);
            if(MyBufferLimitLabel == string.Empty)
            {
                MyBufferLimitLabel = MyLimitLabel.text;
            }
            var start = Global.STime2CTime(MyGachaContainer.start_date_ut);
            var end = Global.STime2CTime(MyGachaContainer.end_date_ut);
            // Template arguments 0 to 7 are: start month, day and weekday, then end month, day and
            // weekday, then end hour and minute.
            MyLimitLabel.text = string.Format(MyBufferLimitLabel,
                start.Month, start.Day, Global.GetDayOfWeekJP(start),
                end.Month, end.Day, Global.GetDayOfWeekJP(end),
                end.Hour, end.Minute);
        }
        else
        {
            Global.SetActiveCompletion(MyLimitFrameObject, false);
        }

        Global.SetActiveCompletion(MyHideObject, true);
        MyLoaderManager.ComeBack();
    }

    /// <summary>
    /// When a "SelectLoto" help page exists, it opens under the key "SelectLoto" plus My1GachaID,
    /// and url and page are not used. Otherwise a web view opens. A URL not starting with "http"
    /// gets dataContainer.InfoURL prepended, and the page is appended, so "a.html" at page 2 loads
    /// InfoURL + "a.html" with "&amp;page=2".
    /// </summary>
    private void _ClickWebView(string url, int page)
    {
        if(HelpPagePopup.isHelpPage("SelectLoto"))
        {
            var h = HelpPagePopup.Instance.GetComponent<HelpPagePopup>();
            h.Open(HelpPagePopup.GetHelpPageFile("SelectLoto"), string.Format("SelectLoto{0}", My1GachaID));
        }
        else
        {
            MyWebViewObject = Global.CreateWebViewObject();

            // The close callback clears MyWebViewObject, which lets BackAction see that the view
            // is gone. A link closes the view only when ChangeMenu returns true. The full-mode
            // actions hide MainMenu's root first and show it again later.
            MyWebViewObject.GetComponent<WebViewPopup>()
                .Opening
                (
                    new WebViewPopup.InitialState()
                        .Set("詳細", url.StartsWith("http") ? url : string.Format("{0}{1}", dataContainer.InfoURL, url),
                        () => { MyWebViewObject = null; })
                        .SetURLParameter(string.Format("&page={0}", page))
                        .SetReceiver(link =>
                        {
                            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                            if (MainMenu.GetInstance().ChangeMenu(link, LotoMenu.GetInstance()))
                                MyWebViewObject.GetComponent<WebViewPopup>().Close();
                        })
                        .SetFullMode(new WebViewPopup.InitialState.CloseButtonInfo((int)(Screen.width * 0.9f), 60))
                        .SetFullModeAction(
                            new WebViewPopup.InitialState.FullModeAction(
                                () =>
                                { Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, false); },
                                () =>
                                { Global.SetActiveCompletion(MainMenu.GetInstance().hasRoot, true); }
                            )
                        )
                );
        }
    }

    /// <summary>
    /// Clones the inactive template under the lock panel at the target's local position and
    /// activates the clone. The clone is kept in MyLockIconList so the next RenewMySelect destroys
    /// it.
    /// </summary>
    private void _CreateLockIcon(Transform to)
    {
        var lockIcon = GameObject.Instantiate(MyLockIconParent);
        lockIcon.transform.SetParent(MyLockPanelTransform);
        lockIcon.transform.localPosition = to.localPosition;
        lockIcon.transform.localScale = Vector3.one;
        lockIcon.SetActive(true);
        MyLockIconList.Add(lockIcon);
    }

    /// <summary>
    /// Works like _CreateLockIcon, but uses the empty-slot template and MyEmptyUnitList.
    /// </summary>
    private void _CreateEmptyUnit(Transform to)
    {
        var emptyUnit = GameObject.Instantiate(MyEmptyUnitParent);
        emptyUnit.transform.SetParent(MyLockPanelTransform);
        emptyUnit.transform.localPosition = to.localPosition;
        emptyUnit.transform.localScale = Vector3.one;
        emptyUnit.SetActive(true);
        MyEmptyUnitList.Add(emptyUnit);
    }

    private void OpenBoxWindow()
    {
        MySelectGachaSelectWindow.gameObject.SetActive(true);
        // The window is activated before Set hands it this screen.
        MySelectGachaSelectWindow.Set(this);
    }

    /// <summary>
    /// Returns true for an empty list, since no slot is null.
    /// </summary>
    private bool CheckAllSelect()
    {
        for(int i=0; i < MySelectUnitList.Count; i++)
        {
            if(MySelectUnitList[i] == null)
            {
                return false;
            }
        }
        return true;
    }

    void Awake()
    {
        // The templates are hidden, so only their clones appear. Each clone is activated when it
        // is made.
        MySelectGachaSelectWindow.gameObject.SetActive(false);
        MyEmptyUnitParent.SetActive(false);
        MyLockIconParent.SetActive(false);
    }
    // Update is called once per frame
    public void Update()
    {
        // No state does any work here. State changes happen in _Load and in the request callbacks.
        switch(MyState)
        {
            case STATE.STARTUP:
                break;
            case STATE.CONNECT:
                break;
            case STATE.LOAD:
                break;
            case STATE.WAIT:
                break;
        }
    }
}
