/*
 * Loads a UIAtlas from an asset bundle and assigns it to a set of sprites. Create takes the first
 * asset of bundle MyAssetBundleNo, reads its UIAtlas and calls Set. Update and OnDestroy reach the
 * base only in play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AssetBundleLoadAtlas : AssetBundleLoadBase
{
  [SerializeField]
  private UIAtlas MyAtlas;
  [SerializeField]
  private UISprite[] MySprite;

  public UIAtlas hasAtlas
  {
    get
    {
      return this.MyAtlas;
    }
  }

  public void Set()
  {
    foreach (UISprite mySprite in this.MySprite)
    {
      if (!(mySprite == null))
      {
        mySprite.atlas = this.MyAtlas;
        // Only sprites at unit scale and of type 0 are made pixel perfect, so scaled sprites keep
        // their size.
        if (mySprite.transform.localScale == Vector3.one && mySprite.type == 0)
          mySprite.MakePixelPerfect();
      }
    }
  }

  protected override void Create()
  {
    GameObject atlasObject = (GameObject) Global.assetBundleManager.Get(this.MyAssetBundleNo).Object[0].asset;
    this.MyAtlas = atlasObject.GetComponent<UIAtlas>();
    this.Set();
  }

  protected override void Update()
  {
    if (!Application.isPlaying)
      return;
    base.Update();
  }

  protected override void OnDestroy()
  {
    if (!Application.isPlaying)
      return;
    base.OnDestroy();
  }
}
