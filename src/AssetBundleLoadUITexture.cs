/*
 * Copies the texture of the first object in a loaded asset bundle onto the serialized UITexture.
 * It takes the texture from the object's UITexture component or, failing that, from its
 * SpriteRenderer's sprite. When MySnap is on, it resizes the target to the texture's pixel size.
 */
using UnityEngine;

/// <summary>
/// UITextureにアセットバンドルを貼り付けるクラス<para/>
/// iPad、Android対応<para/>
/// 一つのオブジェクトに同じスクリプトを複数つけると挙動が不安定になる
/// </summary>
public class AssetBundleLoadUITexture : AssetBundleLoadBase {
	/// <summary>
	/// 貼り付けるテクスチャ
	/// </summary>
	[SerializeField] UITexture MyTexure;

	/// <summary>
	/// 貼り付けるテクスチャの大きさをアセットバンドルに合わせるかどうか。
	/// trueで合わせる。falseで合わせない。
	/// </summary>
	[SerializeField] bool MySnap = true;

	/// <summary>
	/// 貼り付けた結果にクリックイベントをつけることができる
	/// </summary>
	public GameObject TargetObject
	{
		get
		{
			return MyTexure.gameObject;
		}
	}

	protected override void Create ()
	{
		GameObject loadObject = (GameObject)Global.assetBundleManager.Get(MyAssetBundleNo).Object[0].asset;
		UITexture loadTexture = loadObject.GetComponent<UITexture>();
		if (loadTexture == null)
		{
			SpriteRenderer loadSprite = loadObject.GetComponent<SpriteRenderer>();
			if (loadSprite == null)
			{
				// With neither component present, the target keeps its previous texture and size.
				return;
			}
			MyTexure.mainTexture = loadSprite.sprite.texture;
		}
		else
		{
			MyTexure.mainTexture = loadTexture.mainTexture;
		}

		if (MySnap)
		{
			MyTexure.SetDimensions(MyTexure.mainTexture.width, MyTexure.mainTexture.height);
		}

		// Marks the widget so NGUI rebuilds it with the new texture and dimensions.
		MyTexure.SetDirty();
	}
}
