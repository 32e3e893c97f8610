/*
 * Loads one asset bundle over WWW in a coroutine and then fills Object with one entry per
 * requested name, while callers poll isDone, isError and progress. Loads are throttled through the
 * manager's shared load list, keyed by m_Path. Load-only nodes then register their path in the
 * manager's unload list, which Update and OnDestroy remove entries from. Object is assigned only
 * after a successful load, so it is filled only at FINISH; on ERROR m_Error holds the request's
 * error text.
 */
using System.Collections;
using UnityEngine;

//------------------------------------------------------------------
// アセットバンドル１件の読み込みノード
// AssetBundleManager.Load が AddComponent し、Set で読み込みを始める。
// 同時読み込み数は manager の MyAssetBundleLoadLimit まで。
// loadOnly のバンドルは読み込み後 manager の解放リストに入り、
// 解放フラグが立った時にバンドルだけ解放する（取り出した Object は残る）。
//------------------------------------------------------------------
public class AssetBundleObjects : MonoBehaviour
{
	public enum NodeState
	{
		WAIT,
		LOADING,
		FINISH,
		ERROR,
	}

	public NodeState m_State = NodeState.WAIT;
	public string m_Path;
	public string m_Error;

	/// <summary>
	/// One entry per name given to Set, in the same order.
	/// </summary>
	public AssetBundleObject[] Object;

	private string[] mNames;
	private bool mLoadOnly;
	private WWW mWww;
	private AssetBundle mBundle;

	public bool isDone { get { return m_State == NodeState.FINISH; } }

	public bool isError { get { return m_State == NodeState.ERROR; } }

	public float progress { get { return isDone ? 1.0f : ( mWww != null ? mWww.progress : 0.0f ); } }

	public void Set( string url, string[] names, uint crc, bool loadOnly )
	{
		// crc is already part of the url's query (AssetBundleManager.Load).
		m_Path = url;
		mNames = names;
		mLoadOnly = loadOnly;
		m_State = NodeState.WAIT;
		// The fields are set before StartCoroutine because the coroutine runs up to its first
		// yield inside this call.
		StartCoroutine( LoadBundle() );
	}

	private IEnumerator LoadBundle()
	{
		AssetBundleManager manager = Global.assetBundleManager;
		// The check and the Add below run with no yield between them, so nodes resuming in the
		// same frame cannot pass the limit together.
		while( manager.MyAssetBundleLoadList.Count >= manager.MyAssetBundleLoadLimit )
		{
			yield return null;
		}
		manager.MyAssetBundleLoadList.Add( m_Path );
		m_State = NodeState.LOADING;

		using( mWww = new WWW( m_Path ) )
		{
			yield return mWww;
			// The slot is freed before the error check, so a failed load never keeps one.
			manager.MyAssetBundleLoadList.Remove( m_Path );
			if( !string.IsNullOrEmpty( mWww.error ) )
			{
				m_Error = mWww.error;
				m_State = NodeState.ERROR;
				yield break;
			}
			mBundle = mWww.assetBundle;
		}

		Object = new AssetBundleObject[mNames.Length];
		for( int i = 0; i < mNames.Length; i++ )
		{
			Object[i] = new AssetBundleObject( mBundle.LoadAsset( mNames[i], typeof(UnityEngine.Object) ) );
		}
		if( mLoadOnly )
		{
			manager.MyAssetBundleUnloadList.Add( m_Path );
		}
		m_State = NodeState.FINISH;
	}

	void Update()
	{
		AssetBundleManager manager = Global.assetBundleManager;
		if( mLoadOnly && mBundle != null && manager.MyAssetBundleUnloadFlg && manager.MyAssetBundleUnloadList.Contains( m_Path ) )
		{
			mBundle.Unload( false );
			mBundle = null;
			manager.MyAssetBundleUnloadList.Remove( m_Path );
			manager.MyAssetBundleUnloadCount++;
		}
	}

	void OnDestroy()
	{
		if( mBundle != null )
		{
			mBundle.Unload( false );
			mBundle = null;
		}
		Global.assetBundleManager.MyAssetBundleLoadList.Remove( m_Path );
		Global.assetBundleManager.MyAssetBundleUnloadList.Remove( m_Path );
	}
}
