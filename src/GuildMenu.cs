/*
 * Manager singleton for the guild menu, loaded from its prefab. Initialize sets MyLoaded before
 * the base initialize, and IsInitializeEnd waits for both. Begin fades in first if a fade is
 * active.
 */
using UnityEngine;

public class GuildMenu : MenuBaseManagerSingleton<GuildMenu> {
	public static GuildMenu GetInstance()
    {
		return MenuBaseManagerSingleton<GuildMenu>.GetInstance("Prefabs/MyPage/Manager/GuildManager");
	}

    bool MyLoaded;

    protected override void Awake()
    {
        base.Awake();
    }

    public override void Initialize()
    {
        MyLoaded = true;
        base.Initialize();
    }

    public override bool IsInitializeEnd()
    {
        if (MyLoaded == false)
            return false;

        // Initialization finishes only when both the local flag and the base check are true.
        if (base.IsInitializeEnd() == false)
            return false;
        return true;
    }

    public override void Begin()
    {
        if (FadeManager.Instance.isActive)
        {
            FadeManager.Instance.FadeIn(0.4f);
        }

        base.Begin();
    }
}
