/*
 * Shows a banner either as a loaded asset or as an atlas sprite, and enables the press-scale
 * effect only for banners that have a code.
 */
using UnityEngine;
using System;

public class HeroTrialQuestBanner : MonoBehaviour
{
  [SerializeField] AssetBundleLoadObject MyObjectLoader;
  [SerializeField] UISprite              MyBannerSprite;
  [SerializeField] UIButtonScale         MyUIButtonScale;
  
  public void Set(string name, string code)
  {
    // A name containing "/" is treated as an asset path for MyObjectLoader and anything else as a
    // sprite name; name must not be null.
    if (name.IndexOf("/") >= 0) 
    {
      if (MyObjectLoader.hasParent != null) { MyObjectLoader.hasParent.SetActive(true); }
      MyObjectLoader.gameObject.SetActive(true);
      MyObjectLoader.Load(name, null, false);
      
      MyBannerSprite.gameObject.SetActive(false);
    }
    else
    {
      if (MyObjectLoader.hasParent != null) { MyObjectLoader.hasParent.SetActive(false); }
      MyObjectLoader.gameObject.SetActive(false);
      
      MyBannerSprite.gameObject.SetActive(true);
      MyBannerSprite.spriteName = name;
    }
    
    if(string.IsNullOrEmpty(code) == false)
    {
      MyUIButtonScale.enabled = true;
    }
    else
    {
      MyUIButtonScale.enabled = false;
    }
  }
  
}
