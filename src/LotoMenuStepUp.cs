/*
 * Opens the step-up gacha menu for one group. Initialize requires the start id to match a loto
 * data entry, takes its group, and looks up the STEPUP_1 and STEPUP_10 ids. It loads the prefab
 * once, and a coroutine waits for it, passes both ids to LotoStepUpPrefab, and waits for isWait
 * before showing the content and setting MyInited. Back input goes to the prefab first.
 */
using System.Collections;
using UnityEngine;

using CalreTo;

/// <summary>
/// ガチャメニュー 押された UI 表示
/// </summary>
public class LotoMenuStepUp : MenuBaseSingleton<LotoMenuStepUp>
{
    private const string ASSET_PATH = "Prefabs/MyPage/Loto/LotoMenuStepUp";

    [SerializeField]
    private GameObject MyHideObject;
    [SerializeField]
    private LoaderManager MyLoaderManager;
    [SerializeField]
    private AssetBundleLoadObject MyPrefabLoad;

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
    private LotoStepUpPrefab MyLotoStepUpPrefab;
    /// <summary>
    /// 初期化したか
    /// </summary>
    private bool MyInited;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public LotoMenuStepUp()
        : base()
    {
    }

    /// <summary>
    /// インスタンスの取得
    /// </summary>
    public static LotoMenuStepUp GetInstance()
    {
        return GetInstance(-1);
    }

    /// <summary>
    /// インスタンスの取得
    /// </summary>
    public static LotoMenuStepUp GetInstance(int gacha_id)
    {
        LotoMenuStepUp t = MenuBaseSingleton<LotoMenuStepUp>.GetInstance(ASSET_PATH);
        // A -1 keeps the id stored earlier, so GetInstance() reopens the last requested group.
        if (gacha_id != -1)
        {
            t.MyStartGachaID = gacha_id;
        }
        return t;
    }

    /// <summary>
    /// リトライウィンドウ作成
    /// </summary>
    private void CreateErrorAssetBundleWindow(AssetBundleLoadBase assetBundleLoad)
    {
        Global.assetBundleManager.AddRetryList(assetBundleLoad);
        Global.assetBundleManager.RetryWindow(assetBundleLoad, AssetBundleManager.GOTO_SCENE.HOME, delegate ()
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

        // The content stays visible only when a prefab from an earlier run is already ready.
        if (MyLotoStepUpPrefab == null || !MyLotoStepUpPrefab.isWait)
        {
            MyHideObject.SetActive(false);
        }

        // 召喚情報  開始時の召喚IDから始める
        LotoMenuDataContainers.LotoData lotoData = null;
        // There is no fallback entry. An unknown start id, including the field's default 0 if no
        // id was ever set, opens an error popup and returns before the coroutine, so
        // IsInitializeEnd stays false.
        lotoData = dataContainer.LotoDatas.Find(x => x.id == MyStartGachaID);
        if (lotoData == null)
        {
            PopupError.Open();
            return;
        }

        // メニューのグループID
        MyGroupID = lotoData.groupId;

        // 単発召喚ID
        lotoData = dataContainer.LotoDatas.Find(x => x.groupId == MyGroupID && x.type == (int)Def.ItemType.ITEM_TYPE_STEPUP_1);
        // -1 marks a missing step entry, and StartUp receives it unchanged; My10GachaID below
        // works the same way.
        My1GachaID = -1;
        if (lotoData != null)
        {
            My1GachaID = lotoData.id;
        }

        // 多量召喚ID
        lotoData = dataContainer.LotoDatas.Find(x => x.groupId == MyGroupID && x.type == (int)Def.ItemType.ITEM_TYPE_STEPUP_10);
        My10GachaID = -1;
        if (lotoData != null)
        {
            My10GachaID = lotoData.id;
        }

        MyLoaderManager.Move();

        // A prefab held from an earlier Initialize is reused; _Load still calls StartUp on it with
        // the current ids.
        if (MyLotoStepUpPrefab == null)
        {

            // プレハブ情報
            LotoMenuDataContainers.LotoPrefab lotoPrefab = dataContainer.LotoPrefabs.Find(x => x.id == My1GachaID || x.id == My10GachaID);
            // The entry may match either id. Without a match, Load runs with no path, and both
            // calls report failures to CreateErrorAssetBundleWindow.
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

        // Runs on MainMenu because this object is inactive from Awake until Begin, and an inactive
        // GameObject cannot start a coroutine.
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
            yield return null;
        }
        while (MyPrefabLoad.hasObject == null);

        MyLotoStepUpPrefab = MyPrefabLoad.hasObject.GetComponent<LotoStepUpPrefab>();
        // Only the two ids are passed here; no atlases are handed over.
        MyLotoStepUpPrefab.StartUp(My1GachaID, My10GachaID);

        do
        {
            yield return null;
        }
        while (!MyLotoStepUpPrefab.isWait);

        // Waits one more frame after isWait before the title plate, status bar and content are
        // set.
        yield return null;

        MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Loto);
        // Shows the money and juel bar with a shop button that moves to ShopMenu.
        MenuStatusBar.GetInstance().SetMoneyJuelBar_Shop(delegate()
        {
            MyPageTransControl.Instance.Trans("ShopMenu");
        });

        MyHideObject.SetActive(true);
        MyLoaderManager.ComeBack();
        // Set last, so IsInitializeEnd turns true only once everything is shown and the loader has
        // come back.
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
        // The button key is "StepUp" plus the group id; for example, group 4 gives "StepUp4".
        LotoMenu.GetInstance().GetTopParts().SetActiveButton("StepUp" + MyGroupID);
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
        if (LotoMenu.GetInstance().IsOpenAlretMessageWindow())
        {
            return false;
        }

        // The prefab gets the first chance at back input. If BackAction returns true, nothing else
        // happens; otherwise the cancel sound plays and the page goes back. In both cases true is
        // returned.
        if (MyLotoStepUpPrefab != null && MyLotoStepUpPrefab.BackAction())
        {
        }
        else
        {
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            MyPageTransControl.Instance.Back();
        }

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
