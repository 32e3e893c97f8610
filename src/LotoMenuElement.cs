/*
 * Opens the element lottery page. Initialize picks a lineup group, from the requested gacha id or
 * else the first Element entry, resolves the group's Element and ElementSU10 ids, starts the
 * prefab load if none is held, and starts _Load. _Load waits for the prefab, calls StartUp, and
 * waits for isWait. It then sets the title plate and status bar, reveals MyHideObject, and finally
 * sets MyInited for IsInitializeEnd.
 */
using UnityEngine;
using System.Collections;


/*========================================================================================*/
// エレメントガチャメニュー
//========================================================================================
public class LotoMenuElement : MenuBaseSingleton<LotoMenuElement>
{
	private const string ASSET_PATH = "Prefabs/MyPage/Loto/LotoMenuElement";

	[SerializeField]
	private GameObject MyHideObject;

	[SerializeField]
	private LoaderManager MyLoaderManager = null;

	[SerializeField]
	private AssetBundleLoadObject MyPrefabLoad = null;

	/*========================================================================================*/




	private int MyStartGachaID = -1;
	/// <summary>
	/// Group of the opened lineup; Begin uses it to pick the top-parts button.
	/// </summary>
	private int MyGroupID;
	private int My1GachaID;
	/// <summary>
	/// -1 when the group has no ElementSU10 entry; StartUp receives it as is.
	/// </summary>
	private int My10GachaID;
	private LotoElementPrefab MyLotoElementPrefab = null;




	private bool MyInited = true;


	//=========================================================================================
	public static LotoMenuElement GetInstance()
	{
		return GetInstance(-1);
	}

	public static LotoMenuElement GetInstance(int gacha_id)
	{
		LotoMenuElement me = GetInstance(ASSET_PATH);
		me.MyStartGachaID = gacha_id;
		return me;
	}


	//UIAtlasの参照を返す
	public UIAtlas hasAtlas {
		// Null until _Load has taken the prefab component, so callers must handle a missing atlas.
		get {
			if (MyLotoElementPrefab != null) {
				return MyLotoElementPrefab.hasAtlas;
			}
			return null;
		}
	}
	//=========================================================================================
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

		// Leaves the content visible only when a prefab is held and already reports isWait true.
		if(MyLotoElementPrefab == null || MyLotoElementPrefab.isWait == false){
			MyHideObject.SetActive(false);
		}
		
		
		//開くラインナップの情報を取得
		LotoMenuDataContainers.LotoData data = null;
		// A requested id that is not in LotoDatas shows an error popup and stops before any load
		// starts.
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
				return x.type == (int)CalreTo.LordeNo.GachaType.Element;
			});
			if (data == null) {
				PopupError.Open();
				return;
			}
		}
		MyGroupID = data.groupId;
		// Searching again by group means a start id of either type yields both ids; e.g. group 4
		// gives the first Element and the first ElementSU10 entries with groupId 4.
		data = dataContainer.LotoDatas.Find((LotoMenuDataContainers.LotoData x) => {
			return (x.groupId == MyGroupID) && (x.type == (int)CalreTo.LordeNo.GachaType.Element);
		});
		My1GachaID = -1;
		if (data != null) {
			My1GachaID = data.id;
		}
		data = dataContainer.LotoDatas.Find((LotoMenuDataContainers.LotoData x) => {
			return (x.groupId == MyGroupID) && (x.type == (int)CalreTo.LordeNo.GachaType.ElementSU10);
		});
		My10GachaID = -1;
		if (data != null) {
			My10GachaID = data.id;
		}
		
		
		
		
		// Paired with ComeBack at the end of _Load.
		MyLoaderManager.Move();
		
		
		//アセットロード
		if(MyLotoElementPrefab == null){
			//ロードするラインナップのIDを設定
			LotoMenuDataContainers.LotoPrefab lotoPrefab = dataContainer.LotoPrefabs.Find((LotoMenuDataContainers.LotoPrefab x) => {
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

	/// <summary>
	/// Runs on MainMenu, because Awake makes this object inactive and Unity cannot start a
	/// coroutine on an inactive object.
	/// </summary>
	private IEnumerator _Load()
	{
		do {
			yield return null;
		} while (MyPrefabLoad.hasObject == null);
		
		
		//AssetBundle読み込みしたので準備
		MyLotoElementPrefab = MyPrefabLoad.hasObject.GetComponent<LotoElementPrefab>();
		MyLotoElementPrefab.StartUp(My1GachaID, My10GachaID);
		
		//準備ができるまで
		do {
			yield return null;
		} while (MyLotoElementPrefab.isWait == false);
		
		// Waits one extra frame after isWait turns true before setting up the frame.
		yield return null;
		
		//メニューフレーム
		//タイトルプレート
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Loto);

		//ステータスバー
		MenuStatusBar.GetInstance().SetPointBarShop(delegate {
			MyPageTransControl.Instance.Trans("ShopMenu");
		});
		
		
		//準備できたので見せる
		MyHideObject.SetActive(true);
		MyLoaderManager.ComeBack();
		
		// Set last, so IsInitializeEnd is true only once the page is visible.
		MyInited = true;
	}

	public override bool IsInitializeEnd()
	{
		return MyInited;
	}

	public override void Begin()
	{
		gameObject.SetActive(true);

		//トップツール開始
		LotoMenu.GetInstance().GetTopParts().SetActiveButton("Element"+MyGroupID.ToString());
		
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
	/// Returns false to ignore the back press while the alert window is open; otherwise it plays
	/// the cancel sound, goes back and returns true.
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
