/*
 * Loads one asset bundle through Global.assetBundleManager and delivers its first asset to a
 * callback. GetInstance clones a prefab from Resources, and LoadStart records the load handle and
 * the callbacks. Update then polls the handle each frame and runs the error or complete action. It
 * destroys the object once the load has ended. LoadStartDefaultRetry wraps the error action in a
 * popup whose confirm starts a fresh instance with the same arguments.
 */
using UnityEngine;
using System;

public class AssetBundleLoadAuto : MonoBehaviour
{
	public const string PrefabPath = "Prefabs/System/AssetBundleLoadAuto";

//ロードしているアセットバンドル
		int m_LoadAssetBundleNo;
		AssetBundleObjects m_LoadAssetBundle = null;
		/// <summary>
		/// Set by LoadStart and cleared by destroy_action, so each callback runs at most once.
		/// </summary>
		Action<UnityEngine.Object> m_CompleteAction = null;
		Action m_ErrorAction = null;
		
		public static AssetBundleLoadAuto GetInstance(Transform parent = null)
		{
			AssetBundleLoadAuto instance = Resources.Load<AssetBundleLoadAuto>(PrefabPath);
			
			//生成したオブジェクトの親を設定する
			AssetBundleLoadAuto obj = Instantiate(instance);
			if(parent != null){
				// The clone is re-parented, then reset to the parent's origin at unit scale.
				obj.transform.parent = parent;
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localScale = Vector3.one;
			}
			
			return obj;
		}
		 
//ロードを開始する
		public AssetBundleObjects LoadStart(string path,
			Action<UnityEngine.Object> complete_action = null,
			Action error_action = null,
			bool cache = false
		) {
			//アセットバンドルのロードを開始する
			m_LoadAssetBundleNo = Global.assetBundleManager.Load(path, null, cache, false);
			// Update polls this handle; while it is null, Update returns early every frame.
			m_LoadAssetBundle   = Global.assetBundleManager.Get(m_LoadAssetBundleNo);
			//完了とエラー時のアクションを覚えておく
			m_CompleteAction    = complete_action;
			m_ErrorAction       = error_action;
			
			return m_LoadAssetBundle ;
		}
//エラー時に何度でもLoadし直す
		public AssetBundleObjects LoadStartDefaultRetry(string path, Action<UnityEngine.Object> complete_action = null, bool cache = false, bool wait_icon = true)
		{
			Action _error_action = () => {
			Transform parent = transform.parent;
			// The parent is read before this object is destroyed, so each retry instance lands in
			// the same place. Retries can repeat without limit.
			PopupError.Open(m_LoadAssetBundle, () => {
				//アセットバンドルのロードを開始する(永遠にロードすることもある)
				GetInstance(parent).LoadStartDefaultRetry(path, complete_action, cache, true);

			});
				//アセットバンドルのロード情報消去（リトライする為ここで消す）
				m_LoadAssetBundle = null;
			};
			
			return LoadStart(path, complete_action, _error_action, cache);

		}
//破棄イベント
		void OnDestroy() 
		{
			//=====ロードしたアセットバンドルをアンロードする
			if(m_LoadAssetBundle != null){
				// The success and error paths clear the handle before Destroy, so this unload runs
				// only when the object is destroyed another way mid-load.
				Global.assetBundleManager.Unload(m_LoadAssetBundleNo);
			}
		}
		
//更新イベント
		void Update() 
		{
			Action destroy_action = () =>
			{
				//参照しているアセットバンドルの消去
				m_LoadAssetBundle = null;
				m_CompleteAction  = null;
				m_ErrorAction     = null;
				
				//自分を消去する
				Destroy(gameObject);
			};
			//まだ取得できていない
			if(m_LoadAssetBundle == null){
				return ;
			}
			
			//エラーがある
			if(m_LoadAssetBundle.isError){
				//エラーイベントが存在する
				if(m_ErrorAction != null){
					// Errors are checked before isDone, so a failed load never reaches the
					// complete action.
					m_ErrorAction();
				}
				
				//自分を消去する
				destroy_action();
				return ;
			}
			
			//ロード完了していない
			if(!m_LoadAssetBundle.isDone){
				return ;
			}
//これ以降はロードしたアセットバンドル内にある1ファイルのみとして取り扱います

			//成功時のイベントが存在する
			if(m_CompleteAction != null){
				// Only the first entry of Object is delivered, and at least one entry is assumed.
				m_CompleteAction(m_LoadAssetBundle.Object[0].asset);
				
				//ロード完了したアセットバンドルをアンロードする
				Global.assetBundleManager.Unload(m_LoadAssetBundleNo);
			}
			
			//自分を消去する
			destroy_action();
		}
}
