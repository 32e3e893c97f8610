/*
 * Keeps one instance holding a serialized Font reference: a later instance destroys its own
 * GameObject in Awake. OnDestroy clears the static slot only when it points to this object.
 */
using UnityEngine;

public class ResourceRetention_Font : MonoBehaviour
{


	static ResourceRetention_Font MyInstance = null;

	[SerializeField] Font MyResource;
	
	public static ResourceRetention_Font Instance {get {return MyInstance;}}
	
	// リソース参照
	public Font Resource{get{return MyResource;}}
	
	
	void Awake()
	{
		if( MyInstance != null ) {
			Destroy( gameObject );
			return;
		}
		MyInstance = this;
	}

	void OnDestroy()
	{
		MyResource = null;
		if( MyInstance == this ) {
			MyInstance = null;
		}
	}
}
