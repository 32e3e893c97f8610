/*
 * Loads asset bundles by path, hands back integer handles, and frees a bundle once no handle
 * points at it. Load builds the full URL from the server prefix, the path and an optional crc
 * query, and _Load creates one AssetBundleObjects component per distinct URL on this GameObject.
 * Each component sits in either the normal dictionary or the FIFO cache dictionary, never both.
 * Unload drops a handle and queues the URL when it was the last reference; LateUpdate later
 * destroys queued components once they reach FINISH or ERROR. Failed loads can be queued, offered
 * to the user through RetryWindow and re-run by Retry.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AssetBundleManager : MonoBehaviour
{
	//--------------------------------------------------------------------------------------------------
	//フィールド
	//--------------------------------------------------------------------------------------------------
	public enum GOTO_SCENE
	{
		TITLE=0,
		HOME=1,
	}
	/// <summary>
	/// LateUpdate sets this when loads are idle with unloads pending, or when pending unloads reach
	/// MyAssetBundleLoadLimit outside battle scenes, and clears it once MyAssetBundleUnloadList is
	/// empty.
	/// </summary>
	public bool          MyAssetBundleUnloadFlg;
	/// <summary>
	/// This class only reads this counter, in LateUpdate, to pace garbage collection during
	/// download scenes.
	/// </summary>
	public int           MyAssetBundleUnloadCount;
	/// <summary>
	/// Value of MyAssetBundleUnloadCount at the last forced collection, so the next one fires
	/// MyAssetBundleLoadLimit unloads later.
	/// </summary>
	[SerializeField]
	private int          MyAssetBundleGCTiming;
	
	/// <summary>
	/// This class only reads the counts of these two lists; it never adds to or removes from them.
	/// </summary>
	public    List<string>                  MyAssetBundleLoadList      = new List<string>();
	public    List<string>                  MyAssetBundleUnloadList    = new List<string>();
	
	/// <summary>
	/// Next handle to hand out; it only increases, so handles are never reused while this manager
	/// lives.
	/// </summary>
	[SerializeField]
	private   int                           MyAssetBundleCount         = 0;
	/// <summary>
	/// Once more than this many bundles are cached, the oldest cached URLs are moved into the
	/// normal dictionary.
	/// </summary>
	private   const int                     MyAssetBundleCacheMaxValue = 32;
	/// <summary>
	/// Awake overwrites this with 2 or 5 depending on device memory.
	/// </summary>
	public    int                           MyAssetBundleLoadLimit     = 1;
	/// <summary>
	/// Handle to full URL; several handles may share one URL, and counting them is how Unload
	/// decides whether a bundle is still referenced.
	/// </summary>
	[SerializeField]
	private   Dictionary<int, string>       MyAssetBundlePathDictionary     = new Dictionary<int, string>();
	private   Dictionary<string, AssetBundleObjects> MyAssetBundleObjectsDictionary  = new Dictionary<string, AssetBundleObjects>();
	/// <summary>
	/// URLs waiting for LateUpdate to destroy their component; Unload never adds the same URL
	/// twice.
	/// </summary>
	private   LinkedList<string>            MyAssetBundleObjectsDestroyList = new LinkedList<string>();
	
	private   Dictionary<string, AssetBundleObjects> MyAssetBundleCacheDictionary  = new Dictionary<string, AssetBundleObjects>();
	/// <summary>
	/// Insertion order of the cache dictionary's keys, oldest first, used to pick which entry
	/// leaves the cache.
	/// </summary>
	private   List<string>                  MyAssetBundleCacheList     = new List<string>();
	
	private LinkedList<AssetBundleLoadBase> MyAssetBundleRetryList       = new LinkedList<AssetBundleLoadBase>();

	/// <summary>
	/// Update compares the active scene name against this to detect a scene change.
	/// </summary>
	private string MyBeforeSceneName = string.Empty;   // 現在シーンを記録しておくための変数

	//--------------------------------------------------------------------------------------------------
	//プロパティ
	//--------------------------------------------------------------------------------------------------
	public int hasLoadList
	{
		// Returns a count, not a bool; zero means no loads are listed.
		get
		{
			return MyAssetBundleLoadList.Count;
		}
	}	
	
	//--------------------------------------------------------------------------------------------------
	//public
	//--------------------------------------------------------------------------------------------------
	
	//------------------------------------------------------------------
	//アセットバンドルをキャッシュから削除します。
	//------------------------------------------------------------------	
	public void CacheRelease()
	{
		// Cached entries become ordinary entries; they are not queued for destruction here. Add
		// cannot collide because _Load never puts a URL into both dictionaries.
		if(MyAssetBundleCacheDictionary.Count > 0)
		{
			foreach(KeyValuePair<string, AssetBundleObjects> item in MyAssetBundleCacheDictionary)
			{
				MyAssetBundleObjectsDictionary.Add(item.Key, item.Value);
			}
			
			MyAssetBundleCacheDictionary.Clear();
			MyAssetBundleCacheList.Clear();
		}
	}

	//------------------------------------------------------------------
	public void Release()
	{
	}
	
	//------------------------------------------------------------------
	//指定アセットバンドルをアンロードします。
	//======================================
	//no = Loadの戻り値
	//======================================		
	public void Unload(int no)
	{
		// An unknown or already unloaded handle is ignored, so calling Unload twice with one
		// handle is harmless.
		if(MyAssetBundlePathDictionary.ContainsKey(no) == false)
		{
			return;
		}
		
		string url = MyAssetBundlePathDictionary[no];
		
		MyAssetBundlePathDictionary.Remove(no);

		//同じ物を参照していなければアンロード予約をします。
		if(MyAssetBundlePathDictionary.ContainsValue(url) == false && MyAssetBundleObjectsDestroyList.Contains(url) == false)
		{
			MyAssetBundleObjectsDestroyList.AddLast(url);
		}

	}

	//------------------------------------------------------------------
	//指定アセットバンドルを取得します。
	//=========================================
	//no = Loadの戻り値
	//=========================================
	public AssetBundleObjects Get(int no)
	{
		//念のため
		if(MyAssetBundlePathDictionary.ContainsKey(no) == false)
		{
			// Returns null for an unknown handle, or when the URL is in neither dictionary.
			return null;
		}
		
		string url = MyAssetBundlePathDictionary[no];
		 
		AssetBundleObjects result = null;
		// The normal dictionary is checked first; a URL is never in both, so order only affects
		// lookup cost.
		if(MyAssetBundleObjectsDictionary.ContainsKey(url))
		{
			result = MyAssetBundleObjectsDictionary[url];
		}
		else if(MyAssetBundleCacheDictionary.ContainsKey(url))
		{
			result = MyAssetBundleCacheDictionary[url];
		}
		
		return result;
	}


	//------------------------------------------------------------------
	//アセットバンドルを読み込みます。	
	//例 Load("enemy/gobukon")
	// --> アセットバンドル名:"gobukon" 
	//------------------------------------------------------------------
	/// <summary>
	/// アセットバンドルを読み込みます。
	/// </summary>
	/// <returns>登録番号</returns>
	/// <param name="url">tax.jsonに記載されているアセットのパス名</param>
	/// <param name="names">Namesは外部からアクセスがあるパッケージ（prefabのGameObject名とは違います）名です。null時は自動作成されます。</param>
	/// <param name="cache">クライアント上にキャッシュしておくかいなかを指定します。</param>
	/// <param name="loadOnly">load完了後にすぐ解放させるかを指定します。</param>
	public int Load(string url, string[] names = null, bool cache=false, bool loadOnly=false)
	{
		uint crc = 0;
		
		string url_path = url;
		url_path = url_path.Replace(dataContainer.serverUrl, string.Empty);
		url_path = url_path.Replace(".unity3d", string.Empty);

		//C#連想配列バグったら不味いので判定入れときます。
		if(AssetBundleData.BundleHashTbl.ContainsKey(url))
		{
			crc = (uint)AssetBundleData.BundleHashTbl[url]; 
			
			url = dataContainer.serverUrl + url + ".unity3d" + "?crc=" + crc.ToString();
		}
		else
		{
			url = dataContainer.serverUrl + url + ".unity3d"; 
		}
		// The full URL, crc query included, is the dictionary key, so the same path with a
		// different crc counts as a different bundle.
		return _Load(url, names, crc, cache, loadOnly);
	}

	//------------------------------------------------------------------
	//リトライします。
	//------------------------------------------------------------------
	public void AddRetryList(AssetBundleLoadBase assetBundleLoad)
	{
		MyAssetBundleRetryList.AddLast(assetBundleLoad);
	}

	//------------------------------------------------------------------
	//リトライかメニュー画面へ戻るのかを表示します。
	//*Awake()から呼び出してください*
	//------------------------------------------------------------------
	public void RetryWindow(AssetBundleLoadBase assetBundleLoad, AssetBundleManager.GOTO_SCENE gotoScene, Action act)
	{
		//ポップアップが出ていなければ出します。
		if(PopupBase.PopupBaseTotal()==0)
		{
			
			//リトライ
			Action _retry = ()=>
			{
				Retry(act);
			};
			
			//ホームへ
			Action _goHome   = ()=>
			{
				string sceneName=string.Empty;
				string buttonMessage=string.Empty;
				// An unlisted value leaves sceneName and the message empty.
				switch(gotoScene)
				{
				case GOTO_SCENE.TITLE:
					sceneName="Title";
					buttonMessage="タイトルへ戻ります。";
					break;
				case GOTO_SCENE.HOME:
					sceneName="MyPage";
					buttonMessage="ホームへ戻ります。";
					break;
				default:
			
					break;
				}
				
				//シーン移動
				Action _loadLevel = ()=>
				{
					SceneManager.LoadScene(sceneName);
				};

				// The user first sees where they are being sent; only the OK button loads the
				// scene.
				new PopupMessage.Builder().
						setText(buttonMessage).
							addButton(PopupButton.typeOk, (PopupMessage x)=>
							{
								x.close();	//ポップアップを閉じて
								_loadLevel();//レベル画面へ
							}).
								setErrorPop(true).
									open();
			};
			
			string errorMsg = "通信に失敗しました。" + Global.getErrorCauseString(assetBundleLoad.hasAssetBundleObjects) + "\nリトライしますか？"; 
			
			// 詳細理由に「AssetBundle with the same files is already loaded」が含まれる場合は
			// LoadFromCacheOrDownload() ではまず通信に失敗します.
			// その場合はリトライしても解決できず度重なるエラーを生じて結局進行不能に陥るため,
			// エラーメッセージとそれに関する「ホームに戻るボタン」のみを表示します. 
			if (Global.getErrorCauseString(assetBundleLoad.hasAssetBundleObjects).Contains("AssetBundle with the same files is already loaded")) {
				errorMsg = "通信に失敗しました。" + Global.getErrorCauseString(assetBundleLoad.hasAssetBundleObjects) + "\nタイトルに戻ります。";
				
				new PopupMessage.Builder().
						setText(errorMsg).
							addButton(PopupButton.typeOk, (PopupMessage x)=>
							{
								x.close();	// ポップアップを閉じて
								_goHome();	// ホーム画面へ
							}).
								setErrorPop(true).			// NOTE: setErrorPop()は「背景タッチで閉じない」指定になる
									open();
				return;
			}
			
			//ポップアップのオープン
			new PopupMessage.Builder().
				setText(errorMsg).
					addButton(PopupButton.typeNo, (PopupMessage x)=>
					{
						x.close();	//ポップアップを閉じて
						_goHome();	//ホーム画面へ
					}).
						addButton(PopupButton.typeYes, (PopupMessage x)=>
						{
							x.close();	//ポップアップを閉じて
							_retry();	//リトライをします。
						}).
							setErrorPop(true).
								open();
		}
	}
	
	//------------------------------------------------------------------
	//リトライをします。
	//------------------------------------------------------------------
	public void Retry(Action act)
	{
		
		// act only runs when something was queued, so calling Retry on an empty list does nothing
		// at all.
		if(MyAssetBundleRetryList.Count > 0)
		{
			LinkedListNode<AssetBundleLoadBase> retryNode = MyAssetBundleRetryList.First;
			
			while(retryNode != null)
			{
				// The next node is saved before removal because Remove detaches the current node
				// from the chain.
				LinkedListNode<AssetBundleLoadBase> next = retryNode.Next;
				
				retryNode.Value.Retry();
				MyAssetBundleRetryList.Remove(retryNode);
				
				retryNode = next;
			}
			
			// Anything still in the list after the walk is dropped as well.
			MyAssetBundleRetryList.Clear();
			
			act();
		}
	}//****************End Method****************
	
	//--------------------------------------------------------------------------------------------------
	//private
	//--------------------------------------------------------------------------------------------------
	private int _Load(string url, string[] names, uint crc, bool cache, bool loadOnly)
	{
		//nameが未指定の場合、自動作成する
		if((names == null) || (names[0] == null))
		{
			names    = new string[1];
			names[0] = Path.GetFileNameWithoutExtension(url);
		}
		
		//既に確保済みのAssetBundleならば中断してインデックス番号を返す
		if(MyAssetBundleObjectsDictionary.ContainsKey(url))
		{
			//なにもしない
		}
		else if(MyAssetBundleCacheDictionary.ContainsKey(url))
		{
			//なにもしない
		}
		//キャッシュがOFFならばDictionaryに登録する
		else if(cache == false)
		{
			// Components live on this manager's GameObject, so they survive scene loads along with
			// it.
			AssetBundleObjects assetBundleObject = gameObject.AddComponent<AssetBundleObjects>();
			assetBundleObject.Set(url, names, crc, loadOnly);
			MyAssetBundleObjectsDictionary.Add(url, assetBundleObject);
		}
		//キャッシュがONならばキャッシュリストに登録する
		else
		{
			AssetBundleObjects assetBundleObject = gameObject.AddComponent<AssetBundleObjects>();
			assetBundleObject.Set(url, names, crc, loadOnly);
			MyAssetBundleCacheDictionary.Add(url, assetBundleObject);
			
			//キャッシュリストはFIFO
			MyAssetBundleCacheList.Add(url);
			
			// Example: the 33rd cached URL pushes the oldest cached URL into the normal
			// dictionary; if Unload had already queued it, LateUpdate can now destroy it.
			while(MyAssetBundleCacheMaxValue < MyAssetBundleCacheDictionary.Count)
			{
				string firstUrl = MyAssetBundleCacheList.First();
				
				MyAssetBundleObjectsDictionary.Add(firstUrl, MyAssetBundleCacheDictionary[firstUrl]);
				MyAssetBundleCacheDictionary.Remove(firstUrl);
				MyAssetBundleCacheList.Remove(firstUrl);
			}
		}
		
		//AssetBundleの管理番号取得
		int result = MyAssetBundleCount;
		
		//Pathを登録し、管理番号を+1しておく
		MyAssetBundlePathDictionary.Add(MyAssetBundleCount, url);
		MyAssetBundleCount++;
		
		//Loadしていない場合
		if(Get(result).isError)
		{
			Get(result).Set(url, names, crc, loadOnly);
		}
		
		return result;
	}//****************End Method****************

	//--------------------------------------------------------------------------------------------------
	//Unityから実行
	//--------------------------------------------------------------------------------------------------
	void Awake() 
	{
		// Only the first instance is kept; later copies destroy their whole GameObject.
		if(Global.assetBundleManager != null)
		{
			Destroy(gameObject);
			return;
		}
		
		Global.assetBundleManager = this;
		DontDestroyOnLoad(this);

		Application.backgroundLoadingPriority = ThreadPriority.High;
		
		//端末のメモリ量によって設定変更する
		if(SystemInfo.systemMemorySize <= 512)
		{
			MyAssetBundleLoadLimit = 2;
		}
		else
		{
			MyAssetBundleLoadLimit = 5;
		}

		MyBeforeSceneName = SceneManager.GetActiveScene().name;
	}	
	
	void Update()
	{
		// Retries queued in one scene are discarded once another scene becomes active.
		if(SceneManager.GetActiveScene().name != MyBeforeSceneName)
		{
			MyAssetBundleRetryList.Clear();
			
			MyBeforeSceneName = SceneManager.GetActiveScene().name;
		}
	}

	void LateUpdate()
	{
		// The clear runs before the set, so with loads idle and unloads still pending the flag
		// ends the frame true.
		if(MyAssetBundleUnloadFlg == true && MyAssetBundleUnloadList.Count==0)
		{
			MyAssetBundleUnloadFlg = false;
		}
		if(MyAssetBundleLoadList.Count==0 && MyAssetBundleUnloadList.Count!=0)
		{
			MyAssetBundleUnloadFlg = true;
		}

		// In BattleLoad and Battle the limit check and the download collections are skipped.
		if(SceneManager.GetActiveScene().name != "BattleLoad")
		{
			if(SceneManager.GetActiveScene().name != "Battle")
			{
				if(MyAssetBundleUnloadList.Count >= MyAssetBundleLoadLimit)
				{
					MyAssetBundleUnloadFlg = true;
				}
			
				//ここでGCしないと一瞬カクッとしてしまう
				if(SceneManager.GetActiveScene().name=="FirstDownload" || SceneManager.GetActiveScene().name=="FullDownload")
				{
					//メモリが足りなくならないようにloadLimit単位で分割してGC処理する
					if(MyAssetBundleUnloadCount - MyAssetBundleGCTiming  >= MyAssetBundleLoadLimit)
					{
						MyAssetBundleGCTiming = MyAssetBundleUnloadCount;
						Global.GarbageCollection(true, false);
					}
				}
			}
		}

		
		//LateUpdateでUnloadカウントを回す
		if(MyAssetBundleObjectsDestroyList.Count>0)
		{
			for(LinkedListNode<string> node = MyAssetBundleObjectsDestroyList.First;node!=null;)
			{
				LinkedListNode<string> next = node.Next;
				
				string path = node.Value;
				
				// A URL that a later Load mapped again is kept alive and leaves the queue.
				if(MyAssetBundlePathDictionary.ContainsValue(path) == true)
				{
					MyAssetBundleObjectsDestroyList.Remove(node);
				}
				else if(MyAssetBundleObjectsDictionary.ContainsKey(path))
				{
					//アンロードする
					if(MyAssetBundleObjectsDictionary[path].m_State == AssetBundleObjects.NodeState.FINISH || MyAssetBundleObjectsDictionary[path].m_State == AssetBundleObjects.NodeState.ERROR)
					{
						Destroy(MyAssetBundleObjectsDictionary[path]);
						
						MyAssetBundleObjectsDictionary.Remove(path);
						
						MyAssetBundleObjectsDestroyList.Remove(node);
					}
				}
				else if(MyAssetBundleCacheDictionary.ContainsKey(path))
				{
					//アンロード解除
				}
				else
				{
					// A URL in neither dictionary is logged and dropped so it is not checked
					// again.
					Debug.LogError("行方不明 : " + path);
					MyAssetBundleObjectsDestroyList.Remove(node);
				}
				
				node = next;
			}
		}
	}//****************End Method****************

}
