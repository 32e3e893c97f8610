/*
 * Caches Unity objects by key and keeps at most CacheCapacity entries. When full, the entry added
 * earliest is evicted; reading an entry does not change that order.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityObject = UnityEngine.Object;

public class ResourceCacheManager : MonoBehaviour {

	public int CacheCapacity;
	public int m_ResourceCount;

	/// <summary>
	/// The parameterless constructor sets the capacity to 50.
	/// </summary>
	public ResourceCacheManager()
		:
		this(50)
	{}

	Dictionary<string, UnityObject> m_ResourceCache =
		new Dictionary<string, UnityObject>();

	LinkedList<string> m_KeyList =
		new LinkedList<string>();
	
	public ResourceCacheManager(int capacity)
	{
		CacheCapacity = capacity;
	}

	#region 取得/比較
	public void Add(string key, UnityObject obj)
	{
		// A duplicate key keeps the existing object and its place in the eviction order.
		if (m_ResourceCache.ContainsKey(key))
		{
			Debug.Log ("Already exists key = " + key);
			return;
		}

		m_KeyList.AddLast(key);
		m_ResourceCache.Add(key, obj);

		// With capacity 50 and 51 keys, eraseCount is 1, so the oldest key is removed.
		int eraseCount = m_KeyList.Count - CacheCapacity;

		for(int i =0 ; i < eraseCount ; ++i)
		{
			m_ResourceCache.Remove(m_KeyList.First.Value);
			m_KeyList.RemoveFirst();
		}
	}

	public UnityObject Get(string key)
	{
		// A missing key throws KeyNotFoundException; use TryGetValue when the key may be absent.
		return m_ResourceCache[key];
	}

	public bool ContainsKey(string key)
	{
		return m_ResourceCache.ContainsKey(key);
	}

	public bool TryGetValue(string key , out UnityObject obj)
	{
		return m_ResourceCache.TryGetValue(key, out obj);
	}
	#endregion

	void Update()
	{

	}

	void OnDestroy()
	{
		Debug.Log(gameObject.name + " destoryed");
		// Only the references are dropped; the cached objects themselves are not destroyed here.
		m_ResourceCache.Clear();
		m_KeyList.Clear();
	}
}
