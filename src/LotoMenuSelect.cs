/*
 * Opens the select lottery page. Initialize resolves a lineup group, either from the gacha id
 * stored by GetInstance or from the first Select entry, finds the group's Select and SelectSU10
 * ids, and starts a prefab load when none is held. It then starts _Load on MainMenu. _Load waits
 * for the loaded object, starts its LotoSelectPrefab with the ids and four atlases, and waits for
 * isWait. It then sets the title plate and status bar, shows the page and sets MyInited. Prev
 * defers the back press to the prefab first.
 */
using UnityEngine;
using System.Collections;
using CalreTo.LordeNo;


/*========================================================================================*/
// セレクトガチャメニュー
//========================================================================================
public class LotoMenuSelect : MenuBaseSingleton<LotoMenuSelect>
{
	private const string ASSET_PATH = "Prefabs/MyPage/Loto/LotoMenuSelect";

	[SerializeField]
	private GameObject MyHideObject;

	[SerializeField]
	private LoaderManager MyLoaderManager = null;

	[SerializeField]
	private AssetBundleLoadObject MyPrefabLoad = null;

	/// <summary>
	/// These three inspector atlases, plus LotoMenu's Loto_Bundle_Common atlas, are passed to
	/// StartUp in this order.
	/// </summary>
	[SerializeField]
	private UIAtlas MyCommonAtlas;
	[SerializeField]
	private UIAtlas MyCommon2Atlas;
	[SerializeField]
	private UIAtlas MyLotoAtlas;

	/*========================================================================================*/




	private int MyStartGachaID = -1;
	private int MyGroupID;
	private int My1GachaID;
	private int My10GachaID;
	private LotoSelectPrefab MyLotoSelectPrefab = null;




	private bool MyInited = true;


	//=========================================================================================
	public static LotoMenuSelect GetInstance()
	{
		return GetInstance(-1);
	}

	/// <summary>
	/// Any id stored here is used by the next Initialize; -1 selects the first Select lineup.
	/// </summary>
	public static LotoMenuSelect GetInstance(int gacha_id)
	{
		LotoMenuSelect me = GetInstance(ASSET_PATH);
		me.MyStartGachaID = gacha_id;
		return me;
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

	//=========================================================================================
	private void RunFirstGacha()
	{
		WaitIcon.Go(0.8f);
		dataContainer.UserCardList = null;
		dataContainer.Cm.setTask(
			dataContainer.Con.RunFirstGacha(
			(RunFirstGachaResponse res)=>{
				dataContainer.Cm.finish();
				WaitIcon.Stop();

				if (res.Rescode == ResponseCode.SUCCESS) {
					dataContainer.UserCardList = res.GachaCardList.ToArray();
					dataContainer.UserDeckList = res.UserDeckList.ToArray();
					dataContainer.UpdateUserDeck(dataContainer.UserDeckList);
				} else {
					PopupError.Open();
				}
			},
			PopupError.GetHandler(RunFirstGacha)
		));
	}

	//=========================================================================================
	//初期化時だけに呼ばれる message
	// 普通は Awake(), Start() だけどオブジェクトがアクティブでない場合は表示されないのでこの関数を使ってください
	public override void Initialize()
	{
		base.Initialize();
		MyInited = false;

		// The page is hidden unless an already-held prefab reports isWait true.
		if(MyLotoSelectPrefab == null || MyLotoSelectPrefab.isWait == false){
			MyHideObject.SetActive(false);
		}
		
		
		//開くラインナップの情報を取得
		LotoMenuDataContainers.LotoData data = null;
		if (MyStartGachaID != -1) {
			data = dataContainer.LotoDatas.Find((LotoMenuDataContainers.LotoData x) => {
				return x.id == MyStartGachaID;
			});
			// A missing requested id is logged, opens an error popup, and stops with nothing
			// loaded.
			if (data == null) {
				Debug.Log(string.Format("召喚情報に{0}がない", MyStartGachaID));
				PopupError.Open();
				return;
			}
		} else {
			data = dataContainer.LotoDatas.Find((LotoMenuDataContainers.LotoData x) => {
				return x.type == (int)CalreTo.LordeNo.GachaType.Select;
			});
			// Also logs before the error popup when no Select entry exists at all.
			if (data == null) {
				Debug.Log("セレクト召喚情報がない");
				PopupError.Open();
				return;
			}
		}
		MyGroupID = data.groupId;
		// E.g. start id 9 in group 2: this finds the first Select entry of group 2, and the next
		// search finds the first SelectSU10 entry; either keeps -1 if absent.
		data = dataContainer.LotoDatas.Find((LotoMenuDataContainers.LotoData x) => {
			return (x.groupId == MyGroupID) && (x.type == (int)CalreTo.LordeNo.GachaType.Select);
		});
		My1GachaID = -1;
		if (data != null) {
			My1GachaID = data.id;
		}
		data = dataContainer.LotoDatas.Find((LotoMenuDataContainers.LotoData x) => {
			return (x.groupId == MyGroupID) && (x.type == (int)CalreTo.LordeNo.GachaType.SelectSU10);
		});
		My10GachaID = -1;
		if (data != null) {
			My10GachaID = data.id;
		}
		
		
		MyLoaderManager.Move();
		
		
		//アセットロード
		if(MyLotoSelectPrefab == null){
			//ロードするラインナップのIDを設定
			LotoMenuDataContainers.LotoPrefab lotoPrefab = dataContainer.LotoPrefabs.Find((LotoMenuDataContainers.LotoPrefab x) => {
				// The first prefab entry matching either id sets the path; with no match, the
				// loader is called without one.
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
	/// Runs on MainMenu because this object may still be inactive from Awake, and an inactive
	/// object cannot start coroutines.
	/// </summary>
	private IEnumerator _Load()
	{
		do {
			yield return null;
		} while (MyPrefabLoad.hasObject == null);
		
		
		//AssetBundle読み込みしたので準備
		MyLotoSelectPrefab = MyPrefabLoad.hasObject.GetComponent<LotoSelectPrefab>();
		MyLotoSelectPrefab.StartUp(My1GachaID, My10GachaID, MyCommonAtlas, MyCommon2Atlas, MyLotoAtlas, LotoMenu.GetInstance().GetLotoAtlas("Loto_Bundle_Common"));
		
		
		//準備ができるまで
		do {
			yield return null;
		} while (MyLotoSelectPrefab.isWait == false);
		
		yield return null;
		
		//メニューフレーム
		//タイトルプレート
		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Loto);

		//ステータスバー
		MenuStatusBar.GetInstance().SetMoneyJuelBar_Shop(delegate {
			MyPageTransControl.Instance.Trans("ShopMenu");
		});
		
		
		//準備できたので見せる
		MyHideObject.SetActive(true);
		MyLoaderManager.ComeBack();
		
		// Last step, so IsInitializeEnd reports true only after the page is shown.
		MyInited = true;
	}

	public override bool IsInitializeEnd()
	{
		return MyInited;
	}

	/// <summary>
	/// Activates the page and highlights the top-parts button named Select plus the group id, e.g.
	/// Select2.
	/// </summary>
	public override void Begin()
	{
		gameObject.SetActive(true);

		//トップツール開始
		LotoMenu.GetInstance().GetTopParts().SetActiveButton("Select" + MyGroupID.ToString());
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
	/// Returns false only while the alert window is open; otherwise it returns true. A prefab
	/// BackAction returning true consumes the press; with no prefab or a false result, the cancel
	/// sound plays and navigation goes back.
	/// </summary>
	public override bool Prev()
	{
		//戻るメッセージ出してるときは無効にする
		if( LotoMenu.GetInstance().IsOpenAlretMessageWindow() ){
			return false;
		}
		
		//前のページに戻れるかチェック
		//内部の処理がメニューの入場アニメーション中(前)か退場アニメーション中(後)に
		//バックボタンが押された場合だけ前のページに戻れる処理を行う
		if (MyLotoSelectPrefab != null && MyLotoSelectPrefab.BackAction() == true) {
			// 何もしない
		} else {
			CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
			MyPageTransControl.Instance.Back();
		}
		return true;
	}









	protected override void Awake()
	{
		base.Awake();
		gameObject.SetActive(false);
	}

}
