/*
 * Turns a completed bundle load into a live GameObject. Create instantiates the first loaded asset
 * as a prefab and replaces any earlier instance. It places the instance under the chosen parent,
 * or else under this component's own object, at local origin with unit scale.
 */
using UnityEngine;


public class AssetBundleLoadObject : AssetBundleLoadBase
{
	/// <summary>
	/// The parent.
	/// </summary>
	[SerializeField] private GameObject MyParent =  null;

	/// <summary>
	/// 生成したオブジェクト
	/// </summary>
	private GameObject MyObject = null;

	public GameObject hasObject{ get { return MyObject; } }
	public GameObject TargetObject {
		get {
			return MyParent;
		}
	}
	public GameObject hasParent { 
		get { return MyParent;} 
		// Setting a parent after the instance exists re-parents it at once, so the parent and the
		// instance stay in step.
		set { 
			MyParent = value;
			if(MyObject != null) {
				MyObject.transform.parent = MyParent.transform;
			}
		} 
	}

	override protected void Create () {
		GameObject prefab = (GameObject)Global.assetBundleManager.Get (MyAssetBundleNo).Object [0].asset;
		if (prefab == null) {
			return;
		}

		//既存のオブジェクトを破棄
		if (MyObject != null) {
			Destroy(MyObject);
		}

		//ここでprefabを生成して
		MyObject = Instantiate(prefab);
		
		if (MyParent != null) {
			MyObject.transform.parent = MyParent.transform;
		} else {
			MyObject.transform.parent = gameObject.transform;
		}
		
		MyObject.transform.localPosition = Vector3.zero;
		MyObject.transform.localScale = Vector3.one;
		MyObject.SetActive (true);
	}

	override protected void OnDestroy () {
		base.OnDestroy ();

		Destroy (MyObject);
		MyObject = null;
	}
}
