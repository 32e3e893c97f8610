/*
 * A menu manager singleton for the party screen, created from a prefab path. Initialization waits
 * until the connection manager reports that it is complete; only then does it run the base
 * initialization and load the card list. IsInitializeEnd both polls for readiness and retries the
 * start while nothing has begun, and it reports done only when the base menu and the card list
 * have both finished.
 */
using UnityEngine;

public class PartyMenu : MenuBaseManagerSingleton<PartyMenu>
{
    private enum LoadState
    {
        NON,
        REQUEST,
        FINISH
    }

    private LoadState m_LoadState;

    public static new PartyMenu GetInstance()
    {
        return MenuBaseManagerSingleton<PartyMenu>.GetInstance("Prefabs/MyPage/Manager/PartyManager");
    }


    /// <summary>
    /// Checks whether the given menu is among the child menus by walking the linked list from first
    /// to last.
    /// </summary>
    public bool IsCurrentMenu(MenuBase check_menu)
    {
        for (var t = m_ChildMenuList.First; t != null; t = t.Next)
        {
            if (t.Value == check_menu)
            {
                return true;
            }
        }
        return false;
    }

    void InitLoad()
    {
        // 今あるデータでInitializeを行う
        if (dataContainer.Cm.isConnectComplete())
        {
            m_LoadState = LoadState.REQUEST;
            base.Initialize();
            m_CardList.Load();
        }
    }

    public override void Initialize()
    {
        InitLoad();
    }

    public override bool IsInitializeEnd()
    {
        if (m_LoadState == LoadState.NON)
        {
            InitLoad();
            return false;
        }
        if (!base.IsInitializeEnd())
        {
            return false;
        }

        if (!m_CardList.IsLoadEnd())
        {
            return false;
        }

        // FINISH is set only after the base menu and the card list have both finished loading.
        m_LoadState = LoadState.FINISH;

        return true;
    }

    public override void Terminate()
    {
        base.Terminate();
        // The card list is hidden after the base teardown runs.
        m_CardList.gameObject.SetActive(false);
    }

    public override void End()
    {
        base.End();
    }

    protected override void Awake()
    {
        base.Awake();
    }

    public override void Begin()
    {
        // Fades in only when the fade manager is active.
        if (FadeManager.Instance.isActive)
        {
            FadeManager.Instance.FadeIn(0.4f);
        }
        base.Begin();
    }

    [SerializeField] CardList m_CardList;
}
