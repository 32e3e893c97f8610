/*
 * Loads and shows a killer gacha screen. The instance keeps a start gacha ID from
 * GetInstance(gacha_id), with -1 meaning none. Initialize resolves a group from
 * dataContainer.LotoDatas and takes that group's type 11 and type 12 entries as the single and ten
 * IDs. It starts the asset bundle load if no prefab is held and then runs _Load on MainMenu. _Load
 * waits for the prefab, starts it up, reveals the screen and sets MyInited, which IsInitializeEnd
 * returns. Begin and End show and hide the screen, and Prev gives the prefab the first chance at
 * back.
 */
using UnityEngine;
using System.Collections;
using CalreTo.LordeNo;

/// <summary>
/// ガチャキラーズケール
/// </summary>
public class LotoMenuKiller2 : MenuBaseSingleton<LotoMenuKiller2>
{
	//アセットのスタート地点
	private const string ASSET_PATH = "Prefabs/MyPage/Loto/LotoMenuKiller2";
	
	//隠すオブジェクト
	[SerializeField]
	private GameObject MyHideObject;

	//ロードマネージャ
	[SerializeField]
	private LoaderManager MyLoaderManager;

	//プレハブのアセットバンドル
	[SerializeField]
	private AssetBundleLoadObject MyPrefabLoad;

	//リンク先のアトラス
	[SerializeField]
	private UIAtlas MyCommonAtlas;
	
	[SerializeField]
	private UIAtlas MyLotoAtlas;

	//担当しているガチャグループ
	private int MyStartGachaID;
	/// <summary>
	/// Group of the resolved entry, used in Begin for the top button key.
	/// </summary>
	private int MyGroupID;
	/// <summary>
	/// -1 when the group lacks an entry of type 11 or type 12; StartUp receives that -1 unchanged.
	/// </summary>
	private int My1GachaID;
	private int My10GachaID;

	//ガチャープレハブ
	private LotoKillerPrefab MyLotoKillerPrefab;

	//初期化終了フラグ
	private bool MyInited;

    /////////////////////////////////////////////////////
    // static methods
    /////////////////////////////////////////////////////
    public static LotoMenuKiller2 GetInstance()
	{
		// Passing -1 here means every parameterless call, including ChatMenu's voice handling,
		// clears the start ID.
		return GetInstance (-1);
    }

	public static LotoMenuKiller2 GetInstance(int gacha_id)
	{
		// The start ID is stored on the shared instance, so the most recent caller decides what
		// Initialize reads.
		LotoMenuKiller2 r = GetInstance (ASSET_PATH);;

		//スタート地点のガチャのID
		r.MyStartGachaID = gacha_id;

		return r;
    }

	/////////////////////////////////////////////////////
	// methods
	/////////////////////////////////////////////////////

	//★ギャルゲーの声を止める
	public void StopVoice()
	{
		// Null until _Load has fetched the component, so the calls before that are skipped.
		if (MyLotoKillerPrefab != null)
		{
			MyLotoKillerPrefab.VoiceStop();
		}
	}
	
	//★ギャルゲーの声を鳴らす
	public void PlayVoice()
	{
		if (MyLotoKillerPrefab != null)
		{
			MyLotoKillerPrefab.VoicePlay();
		}
	}

	//アセットのエラー
	private void CreateErrorAssetBundleWindow(AssetBundleLoadBase assetBundleLoad)
	{
		//アセットにリトライ登録
		Global.assetBundleManager.AddRetryList(assetBundleLoad);
		
		//リトライ要求
		Global.assetBundleManager.RetryWindow(assetBundleLoad, AssetBundleManager.GOTO_SCENE.HOME, () =>
		                                      {
		});
	}
	
	//初回か
	private void RunFirstGacha()
	{
		// The wait icon is shown and the card list cleared before the request is queued.
		WaitIcon.Go();
		
		dataContainer.UserCardList = null;
		dataContainer.Cm.setTask(dataContainer.Con.RunFirstGacha((RunFirstGachaResponse res) =>
		                                                         {
			dataContainer.Cm.finish();
			WaitIcon.Stop();
			
			// On result code 0 the gacha cards and deck are stored and the deck updated; any other
			// code opens the error popup.
			if (res.Rescode == 0)
			{
				{
					//ガチャカードリスト
					dataContainer.UserCardList = res.GachaCardList.ToArray();
					
					//デッキを更新
					dataContainer.UserDeckList = res.UserDeckList.ToArray();
					dataContainer.UpdateUserDeck(dataContainer.UserDeckList);
				}
			}
			else
			{
				PopupError.Open();
			}
		}, PopupError.GetHandler(()=>
		                         {
			// Called from the error handler, so a failed request can be retried by calling this
			// again.
			RunFirstGacha();
		})));
    }

	/// <summary>
	/// 召喚情報の取得
	/// </summary>
	public override void Initialize ()
	{
		// Clearing MyInited keeps IsInitializeEnd false until _Load finishes.
		base.Initialize();

		//初期化されていない
		MyInited = false;

		//プレハブが無いか、プレハブでWaitしていない時はオブジェクトを消しておく
		if (MyLotoKillerPrefab == null || !MyLotoKillerPrefab.isWait) 
		{
			//まだ表示させない
			MyHideObject.SetActive (false);
		}

		//召喚情報から絞り込み
		LotoMenuDataContainers.LotoData data = null;
		// An unknown start ID logs, opens the error popup and returns before any loading, leaving
		// MyInited false.
		if (MyStartGachaID != -1)
		{
			data = dataContainer.LotoDatas.Find(x => x.id == MyStartGachaID);
			if(data == null)
			{
				Debug.Log(string.Format("召喚情報に{0}がない", MyStartGachaID));
				PopupError.Open();
				return;
			}
		}
		else
		{
			// Without a start ID, the first type-11 entry picks the group; if none exists, an error
			// is shown.
			data = dataContainer.LotoDatas.Find(x => x.type == 11);
			if(data == null)
			{
				PopupError.Open();
				return;
			}
		}

		//絞ったデータを元に情報を集める
		MyGroupID = data.groupId;
		// Only the group comes from the start entry. For example, a type 12 start entry in group 3
		// still takes My1GachaID from the first type 11 entry of group 3.
		My1GachaID = -1;
		data = dataContainer.LotoDatas.Find(x => x.groupId == MyGroupID && x.type == 11);
		if (data != null)
		{
			My1GachaID = data.id;
		}
		My10GachaID = -1;
		data = dataContainer.LotoDatas.Find(x => x.groupId == MyGroupID && x.type == 12);
		if (data != null)
		{
			My10GachaID = data.id;
		}

		//アセットの読み込み先を召喚画面にする
		MyLoaderManager.Move();

		//プレハブが読み込まれていないか
		if (MyLotoKillerPrefab == null) 
		{
			//プレハブデータから選択したガチャIDを持つプレハブデータを読む
			//なければ、デフォルトのプレハブのパスを作る
			LotoMenuDataContainers.LotoPrefab prefab_data = dataContainer.LotoPrefabs.Find(x => x.id == My1GachaID || x.id == My10GachaID);
			// The path comes from the first prefab entry whose id matches either gacha ID;
			// otherwise Load runs without a path. A prefab that is already held skips loading, but
			// _Load still calls StartUp with the new IDs.
			if (prefab_data != null)
			{
				MyPrefabLoad.Load (prefab_data.path, CreateErrorAssetBundleWindow);
			}
			else
			{
				MyPrefabLoad.Load(CreateErrorAssetBundleWindow);
			}
		}

		// The object may be inactive here, since Begin is what activates it, and Unity cannot
		// start coroutines on inactive GameObjects, so MainMenu's instance runs it.
		MainMenu.GetInstance ().StartCoroutine (_Load ());
	}

	//一旦用
	private IEnumerator _Load()
	{
		// Yields at least one frame, then polls each frame until the bundle has produced an
		// object.
		do { yield return null; } while (MyPrefabLoad.hasObject == null);
		MyLotoKillerPrefab = MyPrefabLoad.hasObject.GetComponent<LotoKillerPrefab> ();
		MyLotoKillerPrefab.StartUp (My1GachaID, My10GachaID, MyCommonAtlas, MyLotoAtlas, LotoMenu.GetInstance ().GetLotoAtlas ("Loto_Bundle_Common"));

		//プレハブで初期化がはじめるまで待つ
		do { yield return null; } while(!MyLotoKillerPrefab.isWait);
		// After isWait turns true, one more frame passes before the screen is finished.
		yield return null;

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Loto);

		// The shop link, reveal, ComeBack and MyInited follow. ComeBack pairs with the Move in
		// Initialize, and MyInited is set last.
		MenuStatusBar.GetInstance ().SetPointBarShop(() =>
		                                             {
			//ショップ画面に移動
			MyPageTransControl.Instance.Trans("ShopMenu");
		});

		//戻ってきたので、オブジェクトを表示させる
		MyHideObject.SetActive (true);

		//ロード画面終了
		MyLoaderManager.ComeBack ();

		//初期化終了
		MyInited = true;
	}

	/// <summary>
	/// 初期化が終わっているか
	/// </summary>
	/// <returns></returns>
	public override bool IsInitializeEnd ()
	{
		return MyInited;
	}

	/// <summary>
	/// スタート地点
	/// </summary>
	public override void Begin ()
	{
		//表示OK
		gameObject.SetActive (true);

		// Key is the prefix plus the group, for example "Killer3" for group 3.
		LotoMenu.GetInstance ().GetTopParts ().SetActiveButton ("Killer" + MyGroupID);
	}

	public override void Terminate ()
	{
		base.Terminate ();
	}

	/// <summary>
	/// 終了
	/// </summary>
	public override void End()
	{
		base.End();

		//トップの非表示OK
		LotoMenu.GetInstance ().GetTopParts ().gameObject.SetActive (false);

		//非表示
		gameObject.SetActive (false);
	}

	/// <summary>
	/// 戻る
	/// </summary>
	public override bool Prev()
	{
		//ダイアログは何か出ていないか
		if (LotoMenu.GetInstance().IsOpenAlretMessageWindow())
		{
			// While a LotoMenu popup is open, back is refused. Otherwise the prefab's BackAction
			// runs first, and only if it returns false does the page go back with the cancel
			// sound.
			return false;
		}
		else if ((MyLotoKillerPrefab != null) && MyLotoKillerPrefab.BackAction())
		{
			//閉じる
			
		}
		else 
		{
			//号令音
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);

            //もとのページに戻す
            MyPageTransControl.Instance.Back();
        }

		return true;
	}
	
	/////////////////////////////////////////////////////
	// MonoBehavior methods
	/////////////////////////////////////////////////////
	
	// Use this for initialization
	protected override void Awake ()
	{
		// Starts hidden until Begin.
		base.Awake ();

		//最初は表示させておかず
        gameObject.SetActive(false);
	}
}
