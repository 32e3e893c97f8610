/*
 * Opens the beginner lottery page. Initialize picks a lineup group from dataContainer.LotoDatas,
 * takes that group's single and ten-draw gacha ids, starts an asset bundle prefab load, and hands
 * off to the _Load coroutine. _Load waits for the prefab, starts it up and waits until it is
 * ready, then shows the page and sets MyInited, which IsInitializeEnd reports. GetInstance must
 * store the start id before Initialize runs.
 */
using UnityEngine;
using System.Collections;

public class LotoMenuBeginnerSU : MenuBaseSingleton<LotoMenuBeginnerSU>
{
	private const string ASSET_PATH = "Prefabs/MyPage/Loto/LotoMenuBeginnerSU";

	[SerializeField]
	private GameObject MyHideObject;

	[SerializeField]
	private LoaderManager MyLoaderManager = null;

	[SerializeField]
	private AssetBundleLoadObject MyPrefabLoad = null;

	/// <summary>
	/// -1 means no lineup was requested, so Initialize takes the first BeginnerSU entry instead.
	/// </summary>
	private int MyStartGachaID = -1;
	private int MyGroupID;
	private int My1GachaID;
	private int My10GachaID;
	private LotoBeginnerSUPrefab MyLotoBeginnerSUPrefab = null;
	private bool MyInited = true;

	public static LotoMenuBeginnerSU GetInstance()
	{
		return GetInstance(-1);
	}

	/// <summary>
	/// Each call overwrites the start id on the shared instance, so the latest call decides what
	/// the next Initialize opens.
	/// </summary>
	public static LotoMenuBeginnerSU GetInstance(int gacha_id)
	{
		LotoMenuBeginnerSU me = GetInstance(ASSET_PATH);
		me.MyStartGachaID = gacha_id;
		return me;
	}

	private void CreateErrorAssetBundleWindow(AssetBundleLoadBase assetBundleLoad)
	{
		//リトライリストに追加する
		Global.assetBundleManager.AddRetryList(assetBundleLoad);

		Global.assetBundleManager.RetryWindow(assetBundleLoad, AssetBundleManager.GOTO_SCENE.HOME, () =>
			{
			});
	}

	public override void Initialize()
	{
		base.Initialize();
		MyInited = false;

		// Content is left visible only when a prefab is already held and its isWait is true.
		if(MyLotoBeginnerSUPrefab == null || MyLotoBeginnerSUPrefab.isWait == false){
			MyHideObject.SetActive(false);
		}
		
		
		//開くラインナップの情報を取得
		LotoMenuDataContainers.LotoData data = null;
		if (MyStartGachaID != -1) {
			data = dataContainer.LotoDatas.Find((LotoMenuDataContainers.LotoData x) => {
				return x.id == MyStartGachaID;
			});
			if (data == null) {
				Debug.Log(string.Format("召喚情報に{0}がない", MyStartGachaID));
				PopupError.Open();
				return;
			}
		} else {
			data = dataContainer.LotoDatas.Find((LotoMenuDataContainers.LotoData x) => {
				return x.type == (int)CalreTo.LordeNo.GachaType.BeginnerSU;
			});
			if (data == null) {
				PopupError.Open();
				return;
			}
		}
		// Any entry of the group can be the start point: start id 5 in group 3 resolves to the
		// first BeginnerSU and first BeginnerSU_SU10 entries of group 3, and a type with no entry
		// keeps -1.
		MyGroupID = data.groupId;
		data = dataContainer.LotoDatas.Find((LotoMenuDataContainers.LotoData x) => {
			return (x.groupId == MyGroupID) && (x.type == (int)CalreTo.LordeNo.GachaType.BeginnerSU);
		});
		My1GachaID = -1;
		if (data != null) {
			My1GachaID = data.id;
		}
		data = dataContainer.LotoDatas.Find((LotoMenuDataContainers.LotoData x) => {
			return (x.groupId == MyGroupID) && (x.type == (int)CalreTo.LordeNo.GachaType.BeginnerSU_SU10);
		});
		My10GachaID = -1;
		if (data != null) {
			My10GachaID = data.id;
		}
		
		
		
		
		MyLoaderManager.Move();
		
		
		//アセットロード
		if(MyLotoBeginnerSUPrefab == null){
			//ロードするラインナップのIDを設定
			LotoMenuDataContainers.LotoPrefab lotoPrefab = dataContainer.LotoPrefabs.Find((LotoMenuDataContainers.LotoPrefab x) => {
				// The first prefab entry matching either id wins; with none, the loader is called
				// without a path. When a prefab is already held, no load starts, but _Load still
				// runs.
				return ((x.id == My1GachaID) || (x.id == My10GachaID));
			});
			if(lotoPrefab != null){
				MyPrefabLoad.Load(lotoPrefab.path, CreateErrorAssetBundleWindow);
			}else{
				MyPrefabLoad.Load(CreateErrorAssetBundleWindow);
			}
		}
		
		
		
		//見せるものの準備
		MainMenu.GetInstance().StartCoroutine(_Load());
	}

	private IEnumerator _Load()
	{
		do {
			yield return null;
		} while (MyPrefabLoad.hasObject == null);
		
		
		//AssetBundle読み込みしたので準備
		MyLotoBeginnerSUPrefab = MyPrefabLoad.hasObject.GetComponent<LotoBeginnerSUPrefab>();
		MyLotoBeginnerSUPrefab.StartUp(My1GachaID, My10GachaID);
		
		//準備ができるまで
		do {
			yield return null;
		} while (MyLotoBeginnerSUPrefab.isWait == false);
		
		yield return null;
		
		//メニューフレーム
		//タイトルプレート
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Loto);
		MenuStatusBar.GetInstance().SetPointBarShop(delegate {
			MyPageTransControl.Instance.Trans("ShopMenu");
		});
		
		
		//準備できたので見せる
		if(MyPageTutorialData.Get(MyPageTutorialData.TutorialType.GachaTop) == false){
			MyPageTutorialManager.Forward(MyPageTutorialManager.Type.Gacha);
		}
		MyHideObject.SetActive(true);
		MyLoaderManager.ComeBack();
		
		// Set last, so IsInitializeEnd turns true only after the page is shown and the loader has
		// returned.
		MyInited = true;
	}

	public override bool IsInitializeEnd()
	{
		return MyInited;
	}

	/// <summary>
	/// Activates the page and highlights the top-parts button named by the prefix plus the group
	/// id, e.g. BeginnerSU3 for group 3.
	/// </summary>
	public override void Begin()
	{
		gameObject.SetActive(true);

		//トップツール開始
		LotoMenu.GetInstance().GetTopParts().SetActiveButton("BeginnerSU" + MyGroupID.ToString());
	}

	public override void Terminate()
	{
		base.Terminate();
	}

	public override void End()
	{
		base.End();
		
		LotoMenu.GetInstance().GetTopParts().gameObject.SetActive(false);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Returns false, ignoring the back press, while LotoMenu's alert window is open.
	/// </summary>
	public override bool Prev()
	{
		//戻るメッセージ出してるときは無効にする
		if( LotoMenu.GetInstance().IsOpenAlretMessageWindow() ){
			return false;
		}
		
		CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
		MyPageTransControl.Instance.Back();
		return true;
	}

	protected override void Awake()
	{
		base.Awake();
		gameObject.SetActive(false);
	}

}
