//==========================================================
// ゲーム内で使用するアイコンの基底クラス
//==========================================================

using UnityEngine;

public class ItemIconBase_v2 : MonoBehaviour
{
    /// <summary>
    /// Placeholder shown only by Set(-1) and hidden whenever an icon is created. Its UIWidget depth
    /// is copied to each new icon.
    /// </summary>
    [SerializeField]
    private GameObject MyHideObject;
    /// <summary>
    /// Holds at most one icon: each Set that builds an icon destroys the previous one first.
    /// </summary>
    ItemIconPrefab_v2 MyItemIconPrefab; // 複数のアイコンを持つ必要はないのでここだけpublicにしない

    // 複数アイコンを使用する場合にそのまとめられたアイコンをUIPanelで管理する必要があるので、
    // コードを汚くしてしまうけど、prefab作るのがめんどくて以下のように対応しました。
    public int hasDepth
    {
        // Write-only. The value goes to the current icon if there is one; otherwise it goes to the
        // placeholder's widget, and the next icon inherits that depth.
        set
        {
            if (MyItemIconPrefab != null)
            {
                MyItemIconPrefab.hasDepth = value;
            }
            else
            {
                MyHideObject.GetComponent<UIWidget>().depth = value;
            }
        }
    }
    #region 様々なデータから設定する方法
    public void Set()
    {
        _InstantiateItem();
        MyItemIconPrefab.Set();
    }
    public void Set(int contents_type, int item_id, int amount)
    {
        _InstantiateItem();
        MyItemIconPrefab.Set(contents_type,item_id,amount);
    }
    public void Set(int id)
    {
        // -1 shows the placeholder but does not destroy an icon already built, so that icon stays
        // alongside it.
        if( id == -1 )
        {
            MyHideObject.SetActive(true);
            return;
        }
        _InstantiateItem();
        MyItemIconPrefab.Set(id);
    }
    public void Set(LitJson.CalreTo.LoginStampContainer container)
    {
        _InstantiateItem();
        MyItemIconPrefab.Set(container);
    }
    public void Set(LitJson.CalreTo.PresentContainer container)
    {
        _InstantiateItem();
        MyItemIconPrefab.Set(container);
    }
    public void Set( LitJson.CalreTo.UserTrophyContainer container )
    {
        _InstantiateItem();
        MyItemIconPrefab.Set(container);
    }
    public void Set(LitJson.CalreTo.UserItemContainer container)
    {
        _InstantiateItem();
        MyItemIconPrefab.Set(container);
    }
    public void Set(LitJson.CalreTo.UserBadgeContainer container)
    {
        _InstantiateItem();
        MyItemIconPrefab.Set(container);
    }
    #endregion

    void _InstantiateItem()
    {
        _Destroy();
        MyHideObject.SetActive(false);
        MyItemIconPrefab = ItemIconPrefab_v2.GetInstance( base.gameObject.transform );
        // The new icon copies the placeholder's depth, so it draws at the depth set through
        // hasDepth or in the prefab.
        MyItemIconPrefab.hasDepth = MyHideObject.GetComponent<UIWidget>().depth;
    }
    void _Destroy()
    {
        // Does nothing when no icon exists; otherwise it destroys the icon's GameObject and clears
        // the reference.
        if( MyItemIconPrefab != null )
        {
            GameObject.Destroy( MyItemIconPrefab.gameObject );
            MyItemIconPrefab = null;
        }        
    }

#region アイコンが呼ばれる際に自動でコールされていてほしいので、監視型InspectorにMyItemIconPrefabが見えないようにしてある。

    void Awake()
    {
        // のちにアイコンをインスタンス化するので
        // あらかじめ見えないようにしておく
        MyHideObject.SetActive(false);
    }

    void OnDestroy()
    {
        // 事前に情報を取得して処理するのになぜここで破棄してるのか
        // 謎だけど、今まできちんとDestroyしてたので
        // 正常に動作すように念のため残しておく
        _Destroy();
    }
#endregion
}
