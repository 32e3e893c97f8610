using UnityEngine;
using System.Collections.Generic;

public class AssetBundleCache {

	public AssetBundleCache(int cacheLimit){
		// キャッシュの制限値は指定値はちょっと大目（指定分キャッシュに残ることを保証）
		this.cacheLimit= cacheLimit;
	}

	// キャッシュの制限値は指定値はちょっと大目（指定分キャッシュに残ることを保証）
	public int cacheLimit {
		get;
		set;
	}

	// キャッシュ管理リスト
	private LinkedList<KeyValuePair<string, AssetBundleObjects>> mLinkedList = 
		new LinkedList<KeyValuePair<string, AssetBundleObjects>>();
	// 高速アクセス用辞書
	private Dictionary<string, LinkedListNode<KeyValuePair<string, AssetBundleObjects>>> mDictionary = 
		new Dictionary<string, LinkedListNode<KeyValuePair<string, AssetBundleObjects>>>();
	// The manager's handle of each entry, unloaded when the entry is evicted.
	private Dictionary<string, int> mHandles = new Dictionary<string, int>();
	
	public AssetBundleObjects LoadAsyncCrc(string url, string[] names){
		LinkedListNode<KeyValuePair<string, AssetBundleObjects>> tNode = null;
		if( mDictionary.TryGetValue(url, out tNode) ){
			// 指定された URL はキャッシュに存在する

			if (!tNode.Value.Value.isError) {
				// Moving a hit to the tail keeps the head as the least recently used entry.
				if (tNode != mLinkedList.Last) {
					// キャッシュに有ったので、リストを最後に並びかえる
					mLinkedList.Remove(tNode);
					mLinkedList.AddLast(tNode);
				}
				return tNode.Value.Value;
			} else {
				// An errored entry is dropped here and loaded again below.
				mLinkedList.Remove(tNode);
				mDictionary.Remove(url);
			}

		}

		// キャッシュに無かったぞ
		// キャッシュサイズをチェックして、古いものはキャッシュから消す
		while( cacheLimit <= mLinkedList.Count ){
			// Evicts the oldest first and unloads its bundle; with a limit of 3 and 3 entries, one
			// goes before adding.
			Global.assetBundleManager.Unload( mHandles[ mLinkedList.First.Value.Key ] );
			mDictionary.Remove( mLinkedList.First.Value.Key );
			mLinkedList.RemoveFirst();
		}

		var index = Global.assetBundleManager.Load (url, names, false, false);
		mHandles[ url ] = index;

		var bundleObjects = Global.assetBundleManager.Get (index);

		// The url is absent by now, so Add never meets a duplicate key.
		mDictionary.Add( url, mLinkedList.AddLast( new KeyValuePair<string, AssetBundleObjects>(url, bundleObjects) ) );

		return bundleObjects;
	}

	public void Clear(){
		mLinkedList.Clear();
		mDictionary.Clear();
	}
}
