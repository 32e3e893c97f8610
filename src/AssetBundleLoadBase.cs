/*
 * Wraps one numbered load in a shared asset bundle manager for a MonoBehaviour. A Load overload
 * records the path, file list, error callback and cache flag, then _Load releases any earlier
 * number and requests a new one. Each frame, Update polls the manager's entry for that number. On
 * error it records the failure and calls the callback; on completion it runs the Create hook and
 * releases the entry. The status properties read the manager's entry while it returns one and fall
 * back to the local flags otherwise.
 */
using UnityEngine;
using System;

/// <summary>
/// アセットバンドルを読み込むアクセス部の作成
/// </summary>
public class AssetBundleLoadBase : MonoBehaviour
{
	/// <summary>
	/// 番号を使った参照用
	/// </summary>
	[SerializeField] protected int MyAssetBundleNo = -1;
	[SerializeField] protected string MyPath = string.Empty;
    [SerializeField] protected string[]  MyFiles;

    protected bool MyCache;
    protected bool MyLoadOnly;

	protected bool MyLoadError = false;
	protected bool MyLoadDone = false;

	/// <summary>
	/// Raises the error of the import.
	/// </summary>
	protected Action<AssetBundleLoadBase> MyErrorAction = null;

    /// <summary>
    /// Reads the manager's entry while Get returns one for the current number; otherwise it returns
    /// the flag that Update recorded.
    /// </summary>
    public bool isError
    {
        get { return  (hasAssetBundleObjects !=null)? hasAssetBundleObjects.isError : MyLoadError;}
    }

	public bool isDone
	{
		get { return  (hasAssetBundleObjects !=null)? hasAssetBundleObjects.isDone : MyLoadDone;}
	}
	public bool isLoadDone
	{
		get { return  MyLoadDone;}
	}

	/// <summary>
	/// Becomes true once loading has either failed or completed, so callers can poll it in a loop
	/// until the load settles.
	/// </summary>
	public bool isEnd
	{
		get { return isError || isDone;}
	}
	

    /// <summary>
    /// AssetBundleパス取得/設定
    /// </summary>
    public string hasPath { get { return MyPath; } set { MyPath = value; } }


	/// <summary>
	/// has the asset bundle objects.
	/// </summary>
    public AssetBundleObjects hasAssetBundleObjects { get { return Global.assetBundleManager.Get(MyAssetBundleNo); } }



	public virtual void Load( Action<AssetBundleLoadBase> act = null, bool cache = false)
	{
		MyFiles = null;
		MyErrorAction = act;
		MyCache = cache;
		_Load();
	}

    public virtual void Load(string path, Action<AssetBundleLoadBase> act = null, bool cache = false)
    {
        // Reloads only when nothing has been requested yet, the path changed, or the last load
        // failed; a repeated call with the same path is ignored.
        if (MyAssetBundleNo==-1 || MyPath != path || isError) {
            MyPath = path;
            MyFiles = null;
            MyErrorAction = act;
            MyCache = cache;
            _Load ();
        }
	}

    public virtual void Load(string path,string[] files, Action<AssetBundleLoadBase> act = null, bool cache = false )
    {
        // MyFiles != files compares array references, so a new array holding the same names still
        // triggers a reload.
        if (MyAssetBundleNo==-1 || MyPath != path  || MyFiles != files || isError) {
            MyPath = path;
            MyFiles = files;
            MyErrorAction = act;
            MyCache = cache;

            _Load ();
        }
    }


	/// <summary>
	/// Retry this instance.
	/// </summary>
    public virtual void Retry()
    {	
		_Load ();		
    }

	/// <summary>
	/// Load processing.
	/// </summary>
	protected virtual void _Load()
	{
		// The previous number is released before a new one is requested, and both flags are reset
		// so the new load does not report the old load's results.
		if (MyAssetBundleNo != -1) {
			Global.assetBundleManager.Unload (MyAssetBundleNo);
		}

		MyAssetBundleNo = Global.assetBundleManager.Load (MyPath, MyFiles, MyCache, MyLoadOnly);
		MyLoadError = false;
		MyLoadDone = false;
    }

    protected virtual void Create()
    {
		
    }

	/// <summary>
	/// Destroy it.
	/// </summary>
	protected virtual void OnDestroy ()
	{
		if (hasAssetBundleObjects != null) {
			Global.assetBundleManager.Unload (MyAssetBundleNo);
		}
	}
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
    protected virtual void Awake ()
	{
    }

	/// <summary>
	/// Update this instance.
	/// </summary>
	protected virtual void Update ()
	{
		if (hasAssetBundleObjects != null) {
			if (hasAssetBundleObjects.isError) {
				MyLoadError = true;
				MyLoadDone = false;
				if (MyErrorAction != null) {
					MyErrorAction ( this);
				}

				// A reload started from the callback clears MyLoadError and has already released the old bundle.
				if (MyLoadError) {
					Global.assetBundleManager.Unload (MyAssetBundleNo);
				}
			}else if (hasAssetBundleObjects.isDone) {
				// Create runs before the entry is released, so overrides can still read the loaded
				// objects through the current number.
				Create ();

				MyLoadError = false;
				MyLoadDone = true;

				Global.assetBundleManager.Unload(MyAssetBundleNo);
			
			}
		}
	}
}
