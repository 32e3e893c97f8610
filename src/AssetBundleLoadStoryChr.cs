/*
 * Hosts one StoryChr instantiated from the first asset of bundle MyAssetBundleNo under this
 * object, replacing any earlier copy, and keeps its face number applied.
 */
using UnityEngine;


public class AssetBundleLoadStoryChr : AssetBundleLoadBase
{
	private StoryChr	MyStoryChr  = null;
	private int			MyFaceNo	= 0;
	
	public AssetBundleLoadStoryChr()
	{
	}

	public StoryChr hasStoryChr
	{
		get{ return MyStoryChr; }
	}
	
	public int hasFaceNo
	{
		set{ 
			// A face number set before Create runs is stored here and applied when the character
			// is instantiated.
			MyFaceNo = value; 
			if (MyStoryChr != null)
			{
				MyStoryChr.SetActive(MyFaceNo);
			}
		}
	}

	protected override void Create()
	{
		GameObject obj = Global.assetBundleManager.Get(MyAssetBundleNo).Object[0].asset as GameObject;

		if (MyStoryChr != null)
		{
			GameObject.Destroy(MyStoryChr.gameObject);
		}
		GameObject	copy = GameObject.Instantiate(obj);
		copy.transform.parent		 = this.gameObject.transform;
		copy.transform.localPosition = Vector3.zero;
		copy.transform.localScale	 = Vector3.one;
		copy.SetActive(true);
		
		MyStoryChr = copy.GetComponent<StoryChr>();
		MyStoryChr.SetActive(MyFaceNo);
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (MyStoryChr != null)
		{
			GameObject.Destroy(MyStoryChr.gameObject);
			MyStoryChr = null;
		}
	}
}
