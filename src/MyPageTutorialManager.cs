/*
 * Runs at most one menu tutorial at a time, through a single scene instance reached from static
 * methods. Awake registers the first instance and hides its object. Set shows the manager, hides
 * every serialized tutorial menu, and starts the one chosen by Type with two callbacks. Finishing
 * hides the manager and calls the stored finalize action, while cancelling only clears the running
 * flag. Forward passes a step on to the chosen menu.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


#region MyPageTutorialManager
/// <summary>
/// マイページチュートリアル
/// </summary>
public class MyPageTutorialManager : MonoBehaviour
{
    #region プロパティ
    static private MyPageTutorialManager _implemented = null;

    [SerializeField]    private List< MyPageTutorialSuper > m_MenuList = new List< MyPageTutorialSuper >();
    #endregion

    #region メソッド
    private Action m_MenuFinalize;

    private bool m_IsRunTutorial;
    
    
    #endregion

    /// <summary>
    /// The static methods dereference _implemented directly, so they throw if called before Awake
    /// or after OnDestroy clears it.
    /// </summary>
    static public bool IsTutorial()
    {
        return _implemented.m_IsRunTutorial;
    }
    static public void Set( Type type, Action finalize = null )
    {
        _implemented._Set(type, finalize);
    }
    static public void Forward(Type type)
    {
        _implemented._Forward(type);
    }

    /// <summary>
    /// チュートリアルキャンセル
    /// </summary>
    void TutorialCancel()
    {
        m_IsRunTutorial = false;
    }

    /// <summary>
    /// チュートリアル終了時
    /// </summary>
    void TutorialFinalize()
    {
        gameObject.SetActive(false);
        m_IsRunTutorial = false;

        // チュートリアル終了を通知
        if (m_MenuFinalize != null) m_MenuFinalize();
    }

    void _Set( Type type, Action finalize )
    {
        // A request made while a tutorial is running is ignored, and its finalize action is not
        // stored.
        if (m_IsRunTutorial) return;
        m_IsRunTutorial = true;
        gameObject.SetActive(true);

        for( Int32 i=0; i < m_MenuList.Count; i ++ )
        {
            m_MenuList[i].gameObject.SetActive(false);
        }

        MyPageTutorialSuper menu_type_list = GetMenuList(type);
        if( menu_type_list != null )
        {
            m_MenuFinalize = finalize;
            menu_type_list.gameObject.SetActive(true);
            menu_type_list.Initilaize( TutorialFinalize , TutorialCancel );
        }
    }
    
    void _Forward(Type type)
    {
        MyPageTutorialSuper menu = GetMenuList(type);
        if( menu != null ) GetMenuList(type).Forward();
    }

    public enum Type
    {
        Guild,  // ギルド:とりあえずトップ
        Party,  // パーティ:トップ
        Gacha,  // ガチャ:トップ
        Chat , // メール
        GachaAction , // ガチャを回すボタン
        Quest , // クエスト
        Mission , // ミッション
        HelpButton , // ヘルプボタン
    }

    /// <summary>
    /// m_MenuList is indexed by the Type value, so the serialized list must hold eight entries in
    /// Type order. For example, Quest reads element 5. A value outside the enum falls back to
    /// element 0.
    /// </summary>
    MyPageTutorialSuper GetMenuList(Type type)
    {
        if (type == Type.Guild)
        {
            return m_MenuList[(Int32)Type.Guild];
        }
        else if (type == Type.Party)
        {
            return m_MenuList[(Int32)Type.Party];
        }
        else if (type == Type.Gacha)
        {
            return m_MenuList[(Int32)Type.Gacha];
        }
        else if (type == Type.Chat)
        {
            return m_MenuList[(Int32)Type.Chat];
        }
        else if (type == Type.GachaAction)
        {
            return m_MenuList[(Int32)Type.GachaAction];
        }
        else if (type == Type.Quest)
        {
            return m_MenuList[(Int32)Type.Quest];
        }
        else if (type == Type.Mission)
        {
            return m_MenuList[(Int32)Type.Mission];
        }
        else if (type == Type.HelpButton)
        {
            return m_MenuList[(Int32)Type.HelpButton];
        }

        // 無理やり代入しているので、ここには来ない
        return m_MenuList[(Int32)Type.Guild];
    }

    // Awake
    void Awake()
    {
        if (_implemented != null)
        {
            // Destroy(this) removes only this component, and the duplicate's GameObject stays in
            // place.
            Destroy(this);
            return;
        }
        _implemented = this;
        
        m_IsRunTutorial = false;

        // 見えないように
        gameObject.SetActive(false);
    }
    void OnDestroy()
    {
        if (_implemented == this) _implemented = null;
    }
}
#endregion
