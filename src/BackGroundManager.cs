/*
 * Keeps one scene-wide background controller reachable through static methods. At start,
 * background prefabs are loaded one after another into four slot objects listed in the inspector,
 * and SetBG then shows only the slot at a given index. Separately, LoadSetBGAssetBundle loads an
 * extra background off screen, IsLoadSetBGAssetBundle reports when it has arrived, and
 * EnableBGAssetBundle swaps it in while hiding the slots. m_PrevId links the two paths: showing
 * the loaded background resets it so that the next SetBG is not skipped.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 背景管理
/// </summary>
public class BackGroundManager : MonoBehaviour
{
	/// <summary>
	/// 自身
	/// </summary>
	private static BackGroundManager _implemented;

	/// <summary>
	/// 背景ID（MyObjectListの並び：0 マイページ、1 ギルド、2 召喚、3 決闘）の画面側の名前
	/// </summary>
	public static class BG
	{
		public const int MYPAGE_COMMON = 0;
		public const int SHOP_MENU = 2;
	}
	public static class BGType
	{
		public const int DUEL = 3;
	}
	public static class BackgroundType
	{
		public const int MyPage_Quest = 0;
	}
	public static class BgLabelType
	{
		public const int MyRoom = 0;
	}

	/// <summary>
	/// 利用するためのListInterface.
	/// 影響を受けるのは インスペクターで調整する
	/// </summary>
	[SerializeField] private List<GameObject> MyObjectList = new List<GameObject>();

	/// <summary>
	/// 変更前のID値保持.
	/// </summary>
	private int m_PrevId = -1;

    /// <summary>
    /// 現在の背景GameObject
    /// </summary>
    private GameObject m_BGObj = null;
    /// <summary>
    /// 次回表示する背景GameObject
    /// </summary>
    private GameObject m_NextBGObj = null;
    /// <summary>
    /// 背景のロード中の状態を表すbool値
    /// </summary>
    private bool m_IsBGLoad = false;

	/// <summary>
	/// AssetBundle読み込み用
	/// </summary>
	private AssetBundleObjects m_AtlasAssetBundle = null;

	/// <summary>
	/// Awake
	/// </summary>
	private void Awake ()
	{
		// A second instance removes only this component and keeps the first one as the instance
		// the static methods use.
		if (_implemented) {
			Destroy (this);
			return;
		}

		_implemented = this;
		m_PrevId = -1;
	}

	/// <summary>
	/// Destroy this instance.
	/// </summary>
	private void OnDestroy ()
	{
		// Cleared only when this is the registered instance, so destroying a rejected duplicate
		// leaves the first one in place.
		if (_implemented == this) {
			_implemented = null;
		}
	}




	/// <summary>
	/// Start
	/// </summary>
	private void Start ()
	{
		StartCoroutine (LoadBG ());
	}

	private AssetBundleLoadObject MyCommonBGLoader = null;
	private AssetBundleLoadObject MyGuildBGLoader = null;
	private AssetBundleLoadObject MyLotoBGLoader = null;
	private AssetBundleLoadObject MyDuelBGLoader = null;

	private IEnumerator LoadBG ()
	{
		// Each loader is added once and awaited before the next one starts, so the four bundles
		// load one at a time into slots 0 to 3 of MyObjectList; the coroutine needs at least four
		// entries there.
		if (MyCommonBGLoader == null) {
			MyCommonBGLoader = gameObject.AddComponent<AssetBundleLoadObject> ();
			MyCommonBGLoader.hasParent = MyObjectList [0];
			MyCommonBGLoader.Load ("BackGround/asset_c_bg0");
			do {
				yield return null;
			} while (!MyCommonBGLoader.isEnd);
		}

		if (MyGuildBGLoader == null) {
			MyGuildBGLoader = gameObject.AddComponent<AssetBundleLoadObject> ();
			MyGuildBGLoader.hasParent = MyObjectList [1];
			MyGuildBGLoader.Load ("BackGround/asset_g_bg0");
			do {
				yield return null;
			} while (!MyGuildBGLoader.isEnd);
		}
		if (MyLotoBGLoader == null) {
			MyLotoBGLoader = gameObject.AddComponent<AssetBundleLoadObject> ();
			MyLotoBGLoader.hasParent = MyObjectList [2];
			MyLotoBGLoader.Load ("BackGround/asset_l_bg0");
			do {
				yield return null;
			} while (!MyLotoBGLoader.isEnd);
		}
		if (MyDuelBGLoader == null) {
			MyDuelBGLoader = gameObject.AddComponent<AssetBundleLoadObject> ();
			MyDuelBGLoader.hasParent = MyObjectList [3];
			MyDuelBGLoader.Load ("BackGround/asset_d_bg0");
			do {
				yield return null;
			} while (!MyDuelBGLoader.isEnd);
		}
	}


    /// <summary>
    /// 背景AssetBundleの読み込み
    /// </summary>
    private void LoadBGAssetBundle(string path)
	{
        AssetBundleLoadAuto alb = UnityEngine.Object.Instantiate(
            Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto"));


		//読み込み完了
		Action<UnityEngine.Object> loaded_act = (UnityEngine.Object asset) =>
		{
            // The == null check on this uses Unity's overloaded comparison, which is true after
            // this component has been destroyed, so a late callback does nothing.
            if(this == null|| this.gameObject == null) { return; }
			//import完了
			m_AtlasAssetBundle = null;

            GameObject load = (GameObject)UnityEngine.Object.Instantiate(asset);
            // Set even when instantiation gives null, so the flag means the load finished, not
            // that a background is waiting.
            m_IsBGLoad = true;

            if(load != null)
            {
                m_NextBGObj = load;
                m_NextBGObj.transform.parent = this.transform;
                m_NextBGObj.transform.localScale = Vector3.one;
                m_NextBGObj.transform.localPosition = Vector3.zero;
                // Kept inactive under this object until EnableBGAssetBundle swaps it in.
                m_NextBGObj.SetActive(false);

            }

		};

		//エラーを受け取る
		Action error_act = () =>
		{
            if(this.gameObject != null)
            {
                WaitIcon.Stop();
                // The retry starts the same path again from scratch, creating a fresh loader.
                PopupError.Open(m_AtlasAssetBundle,
                () =>
                {
                    //全リトライ
                    LoadBGAssetBundle(path);
                });
                m_AtlasAssetBundle = null;
            }
        };

        // Cleared before the load starts so that IsLoadSetBGAssetBundle reports false until the
        // loaded callback runs.
        m_IsBGLoad = false;
        m_AtlasAssetBundle = alb.LoadStart(path, loaded_act, error_act, false);
    }



    /// <summary>
    /// オブジェクトロード状態の取得
    /// </summary>
    private bool _IsLoadSetBGAssetBundle()
    {
        return m_IsBGLoad;
    }


    /// <summary>
    /// ロードした背景を設定
    /// </summary>
    private void _EnableBGAssetBundle()
    {
        // All slots are hidden first. A waiting background then replaces and destroys the current
        // one; if no new object arrived, the current one is shown again.
        _Disable();

        if(m_NextBGObj != null)
        {
            if(m_BGObj != null)
            {
                Destroy(m_BGObj);
                m_BGObj = null;
            }

            m_BGObj = m_NextBGObj;
            m_NextBGObj = null;
        }

        if(m_BGObj != null)
        {
            m_BGObj.SetActive(true);
            // Reset so that a later SetBG with the id last shown still runs instead of returning
            // early.
            m_PrevId = -1;
        }
    }

	/// <summary>
	/// Set the specified id.
	/// </summary>
	/// <param name="id">Identifier.</param>
	private void _SetBG (int id)
    {
	    // The loaded background is hidden on every call, even when the id is out of range or
	    // unchanged.
	    if(m_BGObj != null)
        {
            Global.SetActiveCompletion(m_BGObj, false);
		}
	
		//idが大きいの場合は処理しない
		if (id >= MyObjectList.Count) {
			return;
		}

        // For example, after SetBG(2), another SetBG(2) only hides the loaded background and
        // leaves slot 2 as it is.
        if (m_PrevId == id) { return; }
			
        m_PrevId = id;
        _Enable();
	}

	private void _Enable ()
	{
		//差分のもの無効にしていく
		foreach (GameObject obj in MyObjectList) {
			// Comparison is by object reference, so only entries that are the same object as the
			// slot at m_PrevId become active.
			if (obj == MyObjectList [m_PrevId]) {
                Global.SetActiveCompletion(obj, true);
			} else {
                Global.SetActiveCompletion(obj, false);
			}
		}
		if (m_BGObj != null) {
			m_BGObj.SetActive (false);
		}
	}

    private void _Disable()
    {
        //差分のもの無効にしていく
        foreach (GameObject obj in MyObjectList) {
            Global.SetActiveCompletion(obj, false);
        }

        if(m_BGObj != null)
        {
            m_BGObj.SetActive(false);
        }
    }


    /// <summary>
    /// 指定IDの背景を表示
    /// </summary>
    /// <param name="id"></param>
	public static void SetBG (int id)
	{
		_implemented._SetBG (id);
	}

    public static void LoadSetBGAssetBundle(string path)
    {
        _implemented.LoadBGAssetBundle(path);
    }
    public static bool IsLoadSetBGAssetBundle()
    {
        return _implemented._IsLoadSetBGAssetBundle();
    }
    public static void EnableBGAssetBundle()
    {
        _implemented._EnableBGAssetBundle();
    }

    public static void EnableBG()
    {
        _implemented._Enable();
    }

	public static void DisableBG ()
    {
        _implemented._Disable();
	}

	public static int GetPrevID ()
	{
		return _implemented.m_PrevId;
	}

	public static bool isLoaded {
		get {
			return _implemented._isLoaded;
		}
	}

	/// <summary>
	/// Reads all four loaders, so it depends on LoadBG having created every one of them.
	/// </summary>
	public bool _isLoaded {
		get {
			return MyCommonBGLoader.isEnd &&
			MyGuildBGLoader.isEnd
			&& MyLotoBGLoader.isEnd
			&& MyDuelBGLoader.isEnd;
		}
	}
    public static GameObject GetGBObject()
    {
        return _implemented.m_BGObj;
    }
}
