/*
 * Pools prefab instances, keyed by the prefab's instance ID. instantinate returns an inactive
 * instance of original, taken from the pool or newly cloned and tagged with its source prefab's
 * ID. A previous instance passed as recycleObject is returned as is when it came from the same
 * prefab; otherwise it is pooled under its own prefab, or destroyed when it has no tag. recycle
 * pools an instance the same way, and clear destroys everything in the pools.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PrefabCache {
	/// <summary>
	/// Marker added to every clone. It records which prefab the clone came from, so the clone can
	/// be pooled under that prefab.
	/// </summary>
	private class Tag : MonoBehaviour {
		public int mParentInstanceID;
	}
	
	/// <summary>
	/// Pooled, inactive instances for each source prefab's instance ID.
	/// </summary>
	private Dictionary<int, Queue<MonoBehaviour>> mCache = new Dictionary<int, Queue<MonoBehaviour>>();
	
	/// <summary>
	/// プレハブをキャッシュしてインスタンスを作成する
	///
	/// プレハブをとインスタンスIDをもとに再利用可能なインスタンスを管理する
	/// <param name="original">プレハブ。</param>
	/// <param name="recycleObject">プレハブのインスタンス。</param>
	/// </summary>
	public MonoBehaviour instantinate(MonoBehaviour original, MonoBehaviour recycleObject = null) {
		Queue<MonoBehaviour> queue;
		if (recycleObject != null) {
			Tag tag = recycleObject.gameObject.GetComponent<Tag>();
			if (tag != null) {
				// Same source prefab: nothing is pooled, and the object keeps its current active
				// state.
				if (tag.mParentInstanceID == original.GetInstanceID()) {
					return recycleObject;
				}
				if (!mCache.TryGetValue(tag.mParentInstanceID, out queue)) {
					queue = new Queue<MonoBehaviour>();
					mCache.Add(tag.mParentInstanceID, queue);
				}
				queue.Enqueue(recycleObject);
				recycleObject.gameObject.SetActive(false);
			} else {
				// An object without a Tag was not created here and can't be matched to a prefab,
				// so it is destroyed.
				GameObject.Destroy(recycleObject.gameObject);
			}
		}
		
		// Pooled instances come out inactive, because they were deactivated when queued.
		if (mCache.TryGetValue(original.GetInstanceID(), out queue) && 0 < queue.Count) {
			return queue.Dequeue();
		}
		
		MonoBehaviour clone = GameObject.Instantiate(original);
		// New clones are also returned inactive. TableView.LateUpdate, for one, parents and
		// activates any cell it receives inactive.
		clone.gameObject.SetActive(false);
		
		Tag createTag = clone.gameObject.AddComponent<Tag>();
		createTag.mParentInstanceID = original.GetInstanceID();
		return clone;
	}
	
	/// <summary>
	/// 再利用可能なインスタンスを管理する
	/// <param name="recycleObject">プレハブのインスタンス。</param>
	/// </summary>
	public void recycle(MonoBehaviour recycleObject) {
		// A null argument is ignored.
		if (recycleObject != null) {
			Tag tag = recycleObject.gameObject.GetComponent<Tag>();
			if (tag != null) {
				Queue<MonoBehaviour> queue;
				if (!mCache.TryGetValue(tag.mParentInstanceID, out queue)) {
					queue = new Queue<MonoBehaviour>();
					mCache.Add(tag.mParentInstanceID, queue);
				}
				queue.Enqueue(recycleObject);
				recycleObject.gameObject.SetActive(false);
			} else {
				GameObject.Destroy(recycleObject.gameObject);
			}
		}
	}
	
	/// <summary>
	/// キャッシュをクリアする
	/// </summary>
	public void clear() {
		// Destroys only pooled instances; instances handed out and not recycled are left alone.
		foreach (KeyValuePair<int, Queue<MonoBehaviour>> pair in mCache) {
			foreach (MonoBehaviour cache in pair.Value) {
				GameObject.Destroy(cache.gameObject);
			}
		}
		mCache.Clear();
	}
}
