/*
 * Duel screen manager, made from its prefab on the first GetInstance. Initialization counts as
 * done only after Initialize sets MyLoaded and the base also reports done. Begin fades in only
 * while a fade is active.
 */
using UnityEngine;

public class DuelMenu : MenuBaseManagerSingleton<DuelMenu>
{
  private bool MyLoaded;

  public static DuelMenu GetInstance()
  {
        return MenuBaseManagerSingleton<DuelMenu>.GetInstance("Prefabs/MyPage/Manager/DuelManager");
  }

  public override void Initialize()
  {
    MyLoaded = true;
    base.Initialize();
  }

  public override bool IsInitializeEnd()
  {
    if (!this.MyLoaded || !base.IsInitializeEnd())
      return false;
    return true;
  }

  protected override void Awake()
  {
    base.Awake();
  }

  public override void Begin()
  {
    if (FadeManager.Instance.isActive)
        FadeManager.Instance.FadeIn(0.4f);
    
    base.Begin();
  }
}
