/*
 * Opens the army gacha menu for one group. Initialize picks a loto data entry, either from the
 * start id or the first regular-stone entry, and takes its group. It then looks up that group's
 * single and ten-draw ids and starts loading the group's prefab unless one is already held. A
 * coroutine waits for the load, passes the ids and atlases to LotoArmyPrefab, and waits until
 * isWait before showing the content and setting MyInited, which IsInitializeEnd reports. Begin
 * activates the object and highlights the group's top button; End hides both.
 */
using System.Collections;
using UnityEngine;

using CalreTo;

/// <summary>
/// ガチャメニュー 押された UI 表示
/// </summary>
public class LotoMenuArmy2 : MenuBaseSingleton<LotoMenuArmy2>
{
    private const string ASSET_PATH = "Prefabs/MyPage/Loto/LotoMenuArmy2";

    [SerializeField]
    private GameObject MyHideObject;
    [SerializeField]
    private LoaderManager MyLoaderManager;
    [SerializeField]
    private AssetBundleLoadObject MyPrefabLoad;
    [SerializeField]
    private UIAtlas MyCommonAtlas;
    [SerializeField]
    private UIAtlas MyLotoAtlas;

    /// <summary>
    /// 開始時の召喚ID
    /// </summary>
    private int MyStartGachaID;
    /// <summary>
    /// 召喚ボタンのグループID
    /// </summary>
    private int MyGroupID;
    /// <summary>
    /// 単発召喚ID
    /// </summary>
    private int My1GachaID;
    /// <summary>
    /// 10連召喚ID
    /// </summary>
    private int My10GachaID;

    /// <summary>
    /// 召喚プレハブスクリプト
    /// </summary>
    private LotoArmyPrefab MyLotoArmyPrefab;
    /// <summary>
    /// 初期化したか
    /// </summary>
    private bool MyInited;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public LotoMenuArmy2() : base()
    {
    }

    /// <summary>
    /// インスタンスの取得
    /// </summary>
    public static LotoMenuArmy2 GetInstance()
    {
        return GetInstance(-1);
    }

    /// <summary>
    /// インスタンスの取得
    /// </summary>
    public static LotoMenuArmy2 GetInstance(int gacha_id)
    {
        LotoMenuArmy2 t = MenuBaseSingleton<LotoMenuArmy2>.GetInstance(ASSET_PATH);
        // This is always overwritten, so GetInstance() with no id resets an earlier start id to
        // -1, and Initialize then falls back to the first regular-stone entry.
        t.MyStartGachaID = gacha_id;
        return t;
    }

    /// <summary>
    /// アトラスを持っているか
    /// </summary>
    public UIAtlas hasAtlas
    {
        get
        {
            // This stays null until _Load has taken the component from the loaded prefab, so
            // callers before that get no atlas.
            if (MyLotoArmyPrefab != null)
            {
                return MyLotoArmyPrefab.hasAtlas;
            }

            return null;
        }
    }

    /// <summary>
    /// リトライウィンドウ作成
    /// </summary>
    private void CreateErrorAssetBundleWindow(AssetBundleLoadBase assetBundleLoad)
    {
        Global.assetBundleManager.AddRetryList(assetBundleLoad);
        // Passes the home scene as the destination and an empty callback.
        Global.assetBundleManager.RetryWindow(assetBundleLoad, AssetBundleManager.GOTO_SCENE.HOME, delegate()
        {
        });
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();

        MyInited = false;

        // The content stays visible only when a prefab kept from an earlier Initialize is already
        // ready; otherwise it is hidden until _Load finishes.
        if (MyLotoArmyPrefab == null || !MyLotoArmyPrefab.isWait)
        {
            MyHideObject.SetActive(false);
        }

        // 召喚情報  開始時の召喚IDから始める
        LotoMenuDataContainers.LotoData lotoData = null;
        // With no start id, the menu opens on the group of the first regular-stone gacha. If none
        // exists, an error is shown.
        if (MyStartGachaID != -1)
        {
            // For an unknown start id, this logs the id, opens an error popup and returns before
            // the coroutine starts, so MyInited stays false.
            lotoData = dataContainer.LotoDatas.Find(x => x.id == MyStartGachaID);
            if (lotoData == null)
            {
                Debug.Log(string.Format("召喚情報に{0}がない", MyStartGachaID));
                PopupError.Open();
                return;
            }
        }
        else
        {
            // 単発から始める
            lotoData = dataContainer.LotoDatas.Find(x => x.type == (int)Def.ItemType.ITEM_TYPE_REGULAR_STONE);
            if (lotoData == null)
            {
                PopupError.Open();
                return;
            }
        }

        // メニューのグループID
        MyGroupID = lotoData.groupId;

        // 単発召喚ID
        lotoData = dataContainer.LotoDatas.Find(x => x.groupId == MyGroupID && x.type == (int)Def.ItemType.ITEM_TYPE_REGULAR_STONE);
        // -1 marks a missing entry, and My10GachaID below works the same way. Example: a group
        // with only a ten-draw entry gives My1GachaID -1 and a real My10GachaID.
        My1GachaID = -1;
        if (lotoData != null)
        {
            My1GachaID = lotoData.id;
        }

        // 10連召喚ID
        lotoData = dataContainer.LotoDatas.Find(x => x.groupId == MyGroupID && x.type == (int)Def.ItemType.ITEM_TYPE_TENMATU_STONE);
        My10GachaID = -1;
        if (lotoData != null)
        {
            My10GachaID = lotoData.id;
        }

        // Move here is paired with ComeBack at the end of _Load.
        MyLoaderManager.Move();

        // A prefab kept from an earlier Initialize is reused without a new load; _Load still calls
        // StartUp on it with the current ids.
        if (MyLotoArmyPrefab == null)
        {
            // プレハブ情報
            LotoMenuDataContainers.LotoPrefab lotoPrefab = dataContainer.LotoPrefabs.Find(x => x.id == My1GachaID || x.id == My10GachaID);
            // The prefab entry may match either id, and the first entry in LotoPrefabs that
            // matches wins.
            if (lotoPrefab != null)
            {
                MyPrefabLoad.Load(lotoPrefab.path, CreateErrorAssetBundleWindow);
            }
            else
            {
                // 取得エラー
                MyPrefabLoad.Load(CreateErrorAssetBundleWindow);
            }
        }

        // The coroutine runs on MainMenu because Awake deactivates this object until Begin, and
        // Unity cannot start a coroutine on an inactive GameObject.
        MainMenu.GetInstance().StartCoroutine(_Load());
    }

    /// <summary>
    /// 読み込み待ち
    /// </summary>
    private IEnumerator _Load()
    {
        // 読み込み待ち
        do
        {
            // Polls once per frame until the loader holds an object; with a reused prefab the loop
            // exits after one frame.
            yield return null;
        }
        while (MyPrefabLoad.hasObject == null);

        MyLotoArmyPrefab = MyPrefabLoad.hasObject.GetComponent<LotoArmyPrefab>();
        // Either id may be -1 here; the third atlas comes from LotoMenu under the key
        // "Loto_Bundle_Common".
        MyLotoArmyPrefab.StartUp(My1GachaID, My10GachaID, MyCommonAtlas, MyLotoAtlas, LotoMenu.GetInstance().GetLotoAtlas("Loto_Bundle_Common"));

        do
        {
            yield return null;
        }
        while (!MyLotoArmyPrefab.isWait);

        yield return null;

        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Loto);
        MenuStatusBar.GetInstance().SetPointBarShop(delegate()
        {
            MyPageTransControl.Instance.Trans("ShopMenu");
        });

        MyHideObject.SetActive(true);
        MyLoaderManager.ComeBack();
        // This is set last, so IsInitializeEnd turns true only after the content is shown and the
        // loader has come back.
        MyInited = true;
    }

    /// <summary>
    /// 初期化しているか
    /// </summary>
    public override bool IsInitializeEnd()
    {
        return MyInited;
    }

    /// <summary>
    /// 開始
    /// </summary>
    public override void Begin()
    {
        gameObject.SetActive(true);
        // The button key is "Army" plus the group id; for example, group 3 gives "Army3".
        LotoMenu.GetInstance().GetTopParts().SetActiveButton("Army" + MyGroupID);
    }

    /// <summary>
    /// 終了
    /// </summary>
    public override void Terminate()
    {
        base.Terminate();
    }

    /// <summary>
    /// 終わり
    /// </summary>
    public override void End()
    {
        base.End();
        LotoMenu.GetInstance().GetTopParts().gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 戻る
    /// </summary>
    public override bool Prev()
    {
        // Returns false, leaving back input unhandled, while IsOpenAlretMessageWindow reports an
        // open window.
        if (LotoMenu.GetInstance().IsOpenAlretMessageWindow())
        {
            return false;
        }

        CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
        MyPageTransControl.Instance.Back();
        return true;
    }

    /// <summary>
    /// 開始前
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        gameObject.SetActive(false);
    }
}
