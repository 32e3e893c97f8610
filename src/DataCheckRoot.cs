/*
 * Runs the data check before entering the game. It first fetches the download URL list and
 * rebuilds AssetBundleData.BundleHashTbl from its url/crc pairs. Next it fetches
 * DownloadAssets.txt, whose asset paths a coroutine hands to AssetBundleLoadOnly components,
 * throttled by the asset bundle manager's load limit. Update polls those loaders, destroying each
 * one that finishes and counting it, until the count reaches the number of assets. It then starts
 * loading either MyPage or Tutorial and lets that scene activate. Request errors re-run the same
 * request through PopupError handlers.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using CalreTo.LordeNo;
using System.Security.Cryptography;
using LitJson.CalreTo;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class DownloadAssetsContainer
{
	public _Assets[] Assets;
	public class _Assets
	{
		public string Path;
	}

}

public class DataCheckRoot : MonoBehaviour
{

    /// <summary>
    /// eSTATE_NUM is only a count of states; the MAIN and ASSET_WAIT states idle until a request
    /// callback moves the machine on.
    /// </summary>
    private enum eCHECK_STATE
    {
        eSTATE_INIT,            // 初期化

        eSTATE_MAIN,

        eSTATE_ASSET,
		eSTATE_ASSET_WAIT,
		eSTATE_ASSET_LOAD,
		eSTATE_END,
		eSTATE_END_WAIT,

		eSTATE_NUM
	}

	DownloadAssetsContainer MyDownloadAssetsContainer;
	/// <summary>
	/// Counts finished loaders; compared against the number of listed assets to decide when loading
	/// is complete.
	/// </summary>
	int MyLoadingCount;
	eCHECK_STATE MyState;

	LinkedList<AssetBundleLoadOnly> MyAssetBundleLoadOnlyList = new LinkedList<AssetBundleLoadOnly>();

	void SetListOrder() {
        dataContainer.Cm.setTask(
        dataContainer.Con.GetDownloadUrlListEx(
            dataContainer.ClientVer,
            dataContainer.ResourceVer,
            dataContainer.Devicetype,
            delegate( GetDownloadUrlListExResponse GetDownloadUrlListRes )
            {
	            dataContainer.Cm.finish();
                // Cleared first so the table holds only the latest list, including after a retried
                // request.
                AssetBundleData.BundleHashTbl.Clear();
	            foreach ( UrlContainer urlc in GetDownloadUrlListRes.UrlList ) {
					// uint.Parse throws if a crc value is not a plain unsigned decimal number.
					AssetBundleData.BundleHashTbl.Add( urlc.url, uint.Parse( urlc.crc ) );
				}
	            MyState = eCHECK_STATE.eSTATE_ASSET;
            },
            PopupError.GetHandler( () => SetListOrder() )
            )
        );
	}
	
	void GetLayoutXml() {
        dataContainer.Cm.setTask(
        	dataContainer.Con.GetLayoutXml(
        	"DownloadAssets.txt",
	        delegate (CalreTo.LordeNo.GetLayoutXmlResponse res) 
	        {
	            dataContainer.Cm.finish();
	            if ( res.Rescode == 0 ) {
					MyDownloadAssetsContainer = LitJson.JsonMapper.ToObject<System.Collections.Generic.List<DownloadAssetsContainer>>( res.XmlData ).First();
					// StartCoroutine runs _Loading up to its first yield at once, so with a
					// non-empty asset list at least one loader is already listed when the state
					// changes below.
					StartCoroutine( _Loading() );
	            }
	            // Also set when Rescode is non-zero; with no loaders listed, the next update goes
	            // straight to END.
	            MyState = eCHECK_STATE.eSTATE_ASSET_LOAD;
	        },
            PopupError.GetHandler( () => GetLayoutXml() )
            )
        );
	}
	
    IEnumerator _Loading() {
		foreach( var url in MyDownloadAssetsContainer.Assets ) {
			AssetBundleLoadOnly loader =  gameObject.AddComponent<AssetBundleLoadOnly>();
			loader.Load( url.Path );
			MyAssetBundleLoadOnlyList.AddLast( loader );
			// Waits before starting the next loader while the manager's active loads are at or
			// above its limit.
			while( Global.assetBundleManager.hasLoadList >= Global.assetBundleManager.MyAssetBundleLoadLimit ) {
				yield return null;
			}
		}
    }
	
    void Awake()
    {
        MyState = eCHECK_STATE.eSTATE_INIT;
        // Reset to 1 so the loading wait and any time-based scene effects run at normal speed.
        Time.timeScale = 1f;
    }
	
    void Start()
    {
        LoadingIcon.Instance.ON();
        FadeManager.Instance.Wait( false );
    }
    void Update ()
    {
        dataContainer.Cm.update();

        switch( MyState )
        {
            case eCHECK_STATE.eSTATE_INIT:
                MyState    = eCHECK_STATE.eSTATE_MAIN;
                SetListOrder();
                break;
            case eCHECK_STATE.eSTATE_MAIN:
                break;
            case eCHECK_STATE.eSTATE_ASSET:
				MyState = eCHECK_STATE.eSTATE_ASSET_WAIT;
				GetLayoutXml();
                break;
            case eCHECK_STATE.eSTATE_ASSET_WAIT:
            	break;
            case eCHECK_STATE.eSTATE_ASSET_LOAD:
				if( MyAssetBundleLoadOnlyList.First != null ) {
					LinkedListNode<AssetBundleLoadOnly> node = MyAssetBundleLoadOnlyList.First;
					do{
						// The next node is saved before Remove, because removing a node detaches
						// it from the list.
						LinkedListNode<AssetBundleLoadOnly> next = node.Next;
						if( node.Value.isEnd ) {
							++MyLoadingCount;
							Destroy( node.Value );
							MyAssetBundleLoadOnlyList.Remove( node );
						}
						node = next;
					}while( node != null );
					
					// For example, with 5 listed assets the state moves to END on the update where
					// the fifth finished loader is counted.
					if( MyLoadingCount >= MyDownloadAssetsContainer.Assets.Length ) {
						MyState = eCHECK_STATE.eSTATE_END;
					}
				}
				else {
	            	MyState = eCHECK_STATE.eSTATE_END;
				}
            	break;
            	
			case eCHECK_STATE.eSTATE_END:
			{
				// With no tutorial phase set the player goes to MyPage; otherwise the Tutorial
				// scene loads.
				if( Global.Get_TutorialPhase() == Global.TUTORIAL_STATE.NONE ) {
					MyPageData.m_LastPage = MyPageData.LastPage.Non;
					SceneController.LoadSceneAsync( "MyPage", false );
				}
				else {
					SceneController.LoadSceneAsync( "Tutorial", false );
				}
				Global.firstDataCheck = true;
				// Activation is enabled right after starting the load, so the new scene replaces
				// this one as soon as it is ready.
				SceneController.SetActivation( true );
				MyState = eCHECK_STATE.eSTATE_END_WAIT;
            	break;
            }
            case eCHECK_STATE.eSTATE_END_WAIT:
			{
            	break;
            }
        }
    }
}
