/*
 * Menu for one summon box. Initialize resolves a summon group from dataContainer.LotoDatas and
 * stores that group's type 38 and type 39 IDs. It then starts loading the matching box prefab.
 * _Load runs on MainMenu and waits for the prefab. It starts the prefab's LotoBoxPrefab with the
 * atlases and waits until it is ready. Then it shows the hidden UI and sets MyInited, which
 * IsInitializeEnd reports. GetInstance must set MyStartGachaID before Initialize reads it.
 */
using System.Collections.Generic;
using CalreTo.LordeNo;
using LitJson;
using UnityEngine;

/// <summary>
/// ロト召喚UIメニュー
/// </summary>
public class LotoMenuBox : MenuBaseSingleton<LotoMenuBox>
{
    private const string ASSET_PATH = "Prefabs/MyPage/Loto/LotoMenuBox";

    /// <summary>BOX使用中は隠しておくオブジェクト</summary>
    [SerializeField]
    private GameObject MyHideObject;

    /// <summary>
    /// Move is called before the box loads, and ComeBack is called once the box is ready.
    /// </summary>
    [SerializeField]
    private LoaderManager MyLoaderManager;

    /// <summary>BOXを取得するローダー</summary>
    [SerializeField]
    private AssetBundleLoadObject MyPrefabLoad;

    /// <summary>共通アトラス</summary>
    [SerializeField] private UIAtlas MyCommonAtlas;
    /// <summary>共通アトラス2</summary>
    [SerializeField] private UIAtlas MyCommon2Atlas;
    /// <summary>ロト用アトラス（Common以外は、後でAssetBundleにして取得）</summary>
    [SerializeField] private UIAtlas MyLotoAtlas;

    /// <summary>表示させる召喚のID</summary>
    int MyStartGachaID;
    /// <summary>召喚グループID</summary>
    int MyGroupID;
    /// <summary>１回召喚の召喚ID</summary>
    int My1GachaID;
    /// <summary>１０回召喚の召喚ID</summary>
    int My10GachaID;

    /// <summary>使用している召喚BOX</summary>
    LotoBoxPrefab MyLotoSelectPrefab;    // 使っているボックスのスクリプト
    /// <summary>このメニューの初期化完了</summary>
    bool MyInited;

    /// <summary>
    /// メニュー生成.
    /// </summary>
    public static LotoMenuBox GetInstance()
    {
        return GetInstance(-1);
    }

    /// <summary>
    /// メニュー生成.
    /// 引数に使う召喚IDを指定
    /// </summary>
    public static LotoMenuBox GetInstance(int gacha_id)
    {
        LotoMenuBox lotoMenuBox = MenuBaseSingleton<LotoMenuBox>.GetInstance(ASSET_PATH);
        // Set after the instance is fetched, so each call decides the summon used by the next
        // Initialize; -1 selects the first type 38 entry.
        lotoMenuBox.MyStartGachaID = gacha_id;
        return lotoMenuBox;
    }

    /// <summary>
    /// AssetBundleの取得エラー時のウィンドウ生成
    /// </summary>
    /// <param name="assetBundleLoad"></param>
    private void CreateErrorAssetBundleWindow(AssetBundleLoadBase assetBundleLoad)
    {
        // The failed load is queued for retry before the retry window opens; the window gets HOME
        // as its scene target and an empty callback.
        Global.assetBundleManager.AddRetryList(assetBundleLoad);
        Global.assetBundleManager.RetryWindow(assetBundleLoad, AssetBundleManager.GOTO_SCENE.HOME, delegate { });
    }

    /// <summary>
    /// サーバーに召喚データを送信
    /// </summary>
    private void RunFirstGacha()
    {
        WaitIcon.Go(0.8f);

        // ０から始める時は必ずnullになっていないとダメなので、クリアしておく
        dataContainer.UserCardList = null;

        // The callback stops the wait icon before it checks Rescode. On success it stores the card
        // and deck lists and applies the deck; otherwise an error popup opens.
        // PopupError.GetHandler receives RunFirstGacha itself, so a communication error can rerun
        // the whole request.
        var task = dataContainer.Con.RunFirstGacha(delegate(RunFirstGachaResponse res)
        {
            dataContainer.Cm.finish();
            WaitIcon.Stop();
            if (res.Rescode == 0)
            {
                // データを登録
                dataContainer.UserCardList = res.GachaCardList.ToArray();
                dataContainer.UserDeckList = res.UserDeckList.ToArray();
                dataContainer.UpdateUserDeck(dataContainer.UserDeckList);
            }
            else
            {
                PopupError.Open(null, null);
            }
        }
        , PopupError.GetHandler(RunFirstGacha), null, null);
        // The returned task is registered with Cm, and the callback calls Cm.finish first.
        dataContainer.Cm.setTask(task);
    }

    public override void Initialize()
    {
        Debug.Log("init");
        base.Initialize();
        Debug.Log("init2");
        // Cleared here so IsInitializeEnd reports false until _Load finishes; the early returns
        // below leave it false.
        MyInited = false;

        // BOXの準備ができていないときは隠しておく
        if (MyLotoSelectPrefab == null || MyLotoSelectPrefab.isWait == false)
        {
            // The UI stays visible only when a box from an earlier run exists and already has
            // isWait true.
            MyHideObject.SetActive(false);
        }

        // 引数の召喚IDから召喚情報を取得する
        LotoMenuDataContainers.LotoData lotoData = null;
        if (MyStartGachaID != -1)
        {
            // Find returns the first matching entry or null; null opens an error popup and returns
            // before any loading starts.
            lotoData = dataContainer.LotoDatas.Find(delegate(LotoMenuDataContainers.LotoData x) { return x.id == MyStartGachaID; });
            if (lotoData == null)
            {
                Debug.Log(string.Format("召喚情報に{0}がない", MyStartGachaID));
                PopupError.Open(null, null);
                return;
            }
        }
        else
        {
            // With no start ID the first type 38 entry is used; if there is none, an error leads to
            // the title.
            lotoData = dataContainer.LotoDatas.Find(delegate(LotoMenuDataContainers.LotoData x) { return x.type == 38; });
            if (lotoData == null)
            {
                PopupError.Open(null, null);
                return;
            }
        }

        // 召喚に紐づいているグループIDを取得する
        MyGroupID = lotoData.groupId;
        Debug.Log("loto datas " + dataContainer.LotoDatas[0].groupId + " " + dataContainer.LotoDatas[0].type + " " + MyGroupID);

        // グループに属している召喚の中から１回召喚、１０回召喚のIDを取得
        lotoData = dataContainer.LotoDatas.Find(delegate(LotoMenuDataContainers.LotoData x) { return x.groupId == MyGroupID && x.type == 38; });
        Debug.Log("loto data" + (lotoData != null ? lotoData.id.ToString() : "null"));
        My1GachaID = -1;
        if (lotoData != null)
        {
            My1GachaID = lotoData.id;
        }
        lotoData = dataContainer.LotoDatas.Find(delegate(LotoMenuDataContainers.LotoData x) { return x.groupId == MyGroupID && x.type == 39; });
        My10GachaID = -1;
        if (lotoData != null)
        {
            My10GachaID = lotoData.id;
        }
        Debug.Log("init3");

        // 指定された召喚のBOXを出す。
        MyLoaderManager.Move();
        LotoMenuDataContainers.LotoPrefab lotoPrefab = null;

        // BOX生成済みなら実行しない
        if (MyLotoSelectPrefab == null)
        {
            Debug.Log("init4 " + My1GachaID);
            // The first prefab entry whose id equals either summon ID supplies the bundle path.
            lotoPrefab = dataContainer.LotoPrefabs.Find(delegate(LotoMenuDataContainers.LotoPrefab x)
            {
                return x.id == My1GachaID || x.id == My10GachaID;
            });

            // 召喚キットBOX取得
            if (lotoPrefab != null)
            {
                Debug.Log("init5 " + lotoPrefab);
                MyPrefabLoad.Load(lotoPrefab.path, CreateErrorAssetBundleWindow, false);
                Debug.Log("init6");
            }
            else
            {
                Debug.Log("init7");
                // With no matching prefab entry, the loader starts without a path.
                MyPrefabLoad.Load(CreateErrorAssetBundleWindow, false);
                Debug.Log("init8");
            }
        }

        // コルーチンがDestroyされるとゲームが停止したままになるので
        // MainMenuのインスタンスから呼び出し直してください
        MainMenu.GetInstance().StartCoroutine(_Load());
    }

    /// <summary>BOXのロード完了を待って起動する</summary>
    private System.Collections.IEnumerator _Load()
    {
        // Polls once per frame until the loader exposes its loaded object.
        do
        {
            yield return null;
        } while (MyPrefabLoad.hasObject == null);

        // The loaded object must carry a LotoBoxPrefab. StartUp receives both summon IDs, the
        // three serialized atlases and LotoMenu's common loto atlas.
        MyLotoSelectPrefab = MyPrefabLoad.hasObject.GetComponent<LotoBoxPrefab>();
        Debug.Log("init4 " + MyPrefabLoad.hasObject);
        MyLotoSelectPrefab.StartUp(My1GachaID, My10GachaID, MyCommonAtlas, MyCommon2Atlas, MyLotoAtlas, LotoMenu.GetInstance().GetLotoAtlas("Loto_Bundle_Common"));
        Debug.Log("init4");
        // Waits for the box to report isWait, then one more frame before the UI is revealed.
        do
        {
            yield return null;
        } while (MyLotoSelectPrefab.isWait == false);
        yield return null;

        //TitlePlateをボックスに合わせる
        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Loto);

        // shopメニューにいく
        MenuStatusBar.GetInstance().SetPointBarShop( () => { MyPageTransControl.Instance.Trans("ShopMenu", null); });
        // Shows the UI hidden in Initialize, undoes the loader state set by Move, and marks
        // initialization done, in that order.
        MyHideObject.SetActive(true);
        MyLoaderManager.ComeBack();
        MyInited = true;
    }

    public override bool IsInitializeEnd() 
    {
        return MyInited;
    }

    public override void Begin() 
    {
        gameObject.SetActive(true);

        // どのタブかをセットしておく
        LotoMenu.GetInstance().GetTopParts().SetActiveButton("Box" + MyGroupID);
    }

    public override void Terminate()
    {
        base.Terminate();
    }
    public override void End()
    {
        base.End();
        // The tab bar owned by LotoMenu is hidden along with this menu.
        LotoMenu.GetInstance().GetTopParts().gameObject.SetActive(false);
        gameObject.SetActive(false);
    }
    public override bool Prev()
    {
        // While LotoMenu's alert window is open, the back press is reported as not handled.
        if (LotoMenu.GetInstance().IsOpenAlretMessageWindow())
        {
            return false;
        }

        // ボックス側で戻る処理をしたときは戻らない
        if (MyLotoSelectPrefab != null && MyLotoSelectPrefab.BackAction())
        {
        }
        else
        {
            // Runs when there is no box or its BackAction returns false; true is returned either
            // way.
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            MyPageTransControl.Instance.Back();
        }
        return true;
    }

    protected override void Awake()
    {
        base.Awake();
        // The menu starts inactive, and Begin activates it.
        gameObject.SetActive(false);
    }
}
