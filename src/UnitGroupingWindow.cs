/*
 * Popup for choosing a sort key, sort order and army/element filters. It is one weakly referenced
 * instance, loaded from a prefab when none is alive. Open and OpenZukan differ only in the key
 * list passed to _Open, which rewires every button to edit the caller's SortParam in place as it
 * is tapped; OK then hands that same object back. Close hides the window and drops the reference,
 * so the next open loads it again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/**
 *  ユニットの並び替え・絞り込みウィンドウ
 *  ユニット一覧（Open）と図鑑（OpenZukan）で並び替えの種類が違う。
 */
public class UnitGroupingWindow : PopupStackable
{
    /** シングルトンインスタンス */
    static WeakReference m_Instance = new WeakReference(null);

    /**
     *  パラメータ
     */
    public class SortParam
    {
        public MyPageData.FilterArmy    m_Army;     // 兵種フィルタ
        public MyPageData.FilterElement m_Element;  // 属性フィルタ
        public int                      m_Type;     // 並び替えの種類（MyPageData.SortType*）
        public int                      m_Mode;     // 並び順（MyPageData.ListSortUpper/ListSortDowner）
    }

    /** ユニット一覧の並び替え */
    static readonly int[]    UnitSortTypes = {
        MyPageData.SortTypeGetDate, MyPageData.SortTypeRare, MyPageData.SortTypeLevel, MyPageData.SortTypeHp, MyPageData.SortTypeAtk,
        MyPageData.SortTypeDef, MyPageData.SortTypeCri, MyPageData.SortTypeSpeed, MyPageData.SortTypeEvo, MyPageData.SortTypeSp,
    };
    /// <summary>
    /// Names pair with UnitSortTypes by index, so both arrays must keep the same order and length;
    /// the same holds for the Zukan pair.
    /// </summary>
    static readonly string[] UnitSortNames = { "入手順", "レアリティ", "レベル", "HP", "ATK", "DEF", "魔力", "速度", "覚醒", "SP" };

    /** 図鑑の並び替え（レアリティと新算出のステータス） */
    static readonly int[]    ZukanSortTypes = {
        MyPageData.SortTypeRare, MyPageData.SortTypeHpNew, MyPageData.SortTypeAtkNew, MyPageData.SortTypeDefNew, MyPageData.SortTypeCriNew, MyPageData.SortTypeSpeedNew,
    };
    static readonly string[] ZukanSortNames = { "レアリティ", "HP", "ATK", "DEF", "魔力", "速度" };

    /** ボタン順の兵種・属性 */
    static readonly MyPageData.FilterArmy[] ArmyFlags = {
        MyPageData.FilterArmy.Fencer, MyPageData.FilterArmy.Lancer, MyPageData.FilterArmy.Archer,
        MyPageData.FilterArmy.Trooper, MyPageData.FilterArmy.Sorcerer, MyPageData.FilterArmy.Berserker,
    };
    /// <summary>
    /// Button index i of m_ArmyButtons/m_ElementButtons and their sprite arrays maps to entry i of
    /// these flag arrays.
    /// </summary>
    static readonly MyPageData.FilterElement[] ElementFlags = {
        MyPageData.FilterElement.Fire, MyPageData.FilterElement.Water, MyPageData.FilterElement.Wind,
        MyPageData.FilterElement.Light, MyPageData.FilterElement.Darkness,
    };

    [SerializeField] OnClickCallAction   m_CloseButton;
    [SerializeField] OnClickCallAction   m_OKButton;
    [SerializeField] OnClickCallAction   m_ModeButton;
    [SerializeField] UILabel             m_ModeLabel;
    [SerializeField] Transform           m_SortPivot;
    [SerializeField] SortButtonNode      m_SortPrefab;
    [SerializeField] Transform           m_SortCursor;
    [SerializeField] OnClickCallAction[] m_ArmyButtons;
    [SerializeField] UISprite[]          m_ArmySprites;
    [SerializeField] OnClickCallAction[] m_ElementButtons;
    [SerializeField] UISprite[]          m_ElementSprites;

    /// <summary>
    /// Sort buttons are created once and reused across opens; a shorter key list just hides the
    /// extra ones.
    /// </summary>
    List<SortButtonNode> m_SortNodes = new List<SortButtonNode>();

    /** 開く（ユニット一覧） */
    public static UnitGroupingWindow Open(SortParam default_param, Action<SortParam> ok_button)
    {
        return GetWindow()._Open(default_param, ok_button, UnitSortTypes, UnitSortNames);
    }

    /** 開く（図鑑） */
    public static UnitGroupingWindow OpenZukan(SortParam default_param, Action<SortParam> ok_button)
    {
        return GetWindow()._Open(default_param, ok_button, ZukanSortTypes, ZukanSortNames);
    }

    /** 強制的に閉じる */
    public static void Close()
    {
        UnitGroupingWindow instance = (UnitGroupingWindow)m_Instance.Target;
        if (instance != null)
        {
            instance.close();
            // Clearing the reference makes the next open load a new window.
            m_Instance.Target = null;
        }
    }

    static UnitGroupingWindow GetWindow()
    {
        UnitGroupingWindow instance = (UnitGroupingWindow)m_Instance.Target;
        if (instance == null)
        {
            // Loaded only when the weak reference has no live target, as on first use or after
            // Close.
            instance = PopupBase.load<UnitGroupingWindow>("Prefabs/Frontmost/UnitGroupingWindow");
            m_Instance.Target = instance;
        }
        return instance;
    }

    /** 開く：ボタンの操作は default_param を書き換え、OKで呼び出し元に返す */
    UnitGroupingWindow _Open(SortParam default_param, Action<SortParam> ok_button, int[] sort_types, string[] sort_names)
    {
        // Awake hides the window on load, so it must be activated here before the appear
        // animation.
        gameObject.SetActive(true);
        appear(null);

        // Every handler is reassigned on each open, replacing the one captured by the earlier
        // open.
        m_CloseButton.m_Action = delegate() {
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            close();
        };
        m_OKButton.m_Action = delegate() {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            // OK does not close the window; that is left to the callback or to Close.
            if (ok_button != null) ok_button(default_param);
        };

        /* 並び替えの種類：足りない分だけボタンを作る */
        for (int i = m_SortNodes.Count; i < sort_types.Length; i++)
        {
            SortButtonNode node = GameObject.Instantiate(m_SortPrefab);
            node.transform.parent = m_SortPivot;
            node.transform.localScale = Vector3.one;
            // ボタンは２列で並べる
            node.transform.localPosition = new Vector3((i % 2) * 230, (i / 2) * -80, 0);
            m_SortNodes.Add(node);
        }
        for (int i = 0; i < m_SortNodes.Count; i++)
        {
            m_SortNodes[i].gameObject.SetActive(i < sort_types.Length);
            if (i >= sort_types.Length) continue;

            // Copied into locals so each delegate keeps its own key and node; the loop variable i
            // is shared by all iterations.
            int type = sort_types[i];
            SortButtonNode node = m_SortNodes[i];
            m_SortNodes[i].Set(sort_names[i], delegate() {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                default_param.m_Type = type;
                SetCursor(node);
            });
            // If m_Type is in neither list, no node matches and the cursor is not moved.
            if (type == default_param.m_Type) SetCursor(node);
        }

        /* 並び順 */
        SetModeLabel(default_param.m_Mode);
        m_ModeButton.m_Action = delegate() {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            // Any mode other than ListSortDowner becomes ListSortDowner on the first tap.
            default_param.m_Mode = (default_param.m_Mode == MyPageData.ListSortDowner) ? MyPageData.ListSortUpper : MyPageData.ListSortDowner;
            SetModeLabel(default_param.m_Mode);
        };

        /* 兵種フィルタ：押すたびにビットを反転 */
        for (int i = 0; i < m_ArmyButtons.Length && i < ArmyFlags.Length; i++)
        {
            MyPageData.FilterArmy flag = ArmyFlags[i];
            UISprite sprite = m_ArmySprites[i];
            // On only when every bit of this flag is set.
            sprite.spriteName = ((default_param.m_Army & flag) == flag) ? "tx_c_btn_on" : "tx_c_btn_off";
            m_ArmyButtons[i].m_Action = delegate() {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                // XOR toggles just this flag; for example, Fencer|Archer with Archer tapped leaves
                // Fencer.
                default_param.m_Army = default_param.m_Army ^ flag;
                sprite.spriteName = ((default_param.m_Army & flag) == flag) ? "tx_c_btn_on" : "tx_c_btn_off";
            };
        }

        /* 属性フィルタ */
        for (int i = 0; i < m_ElementButtons.Length && i < ElementFlags.Length; i++)
        {
            MyPageData.FilterElement flag = ElementFlags[i];
            UISprite sprite = m_ElementSprites[i];
            sprite.spriteName = ((default_param.m_Element & flag) == flag) ? "tx_c_btn_on" : "tx_c_btn_off";
            m_ElementButtons[i].m_Action = delegate() {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                default_param.m_Element = default_param.m_Element ^ flag;
                sprite.spriteName = ((default_param.m_Element & flag) == flag) ? "tx_c_btn_on" : "tx_c_btn_off";
            };
        }

        return this;
    }

    /** 選択中の並び替えに枠を合わせる */
    void SetCursor(SortButtonNode node)
    {
        // The cursor is reparented under the button, so it follows that button.
        m_SortCursor.parent = node.transform;
        m_SortCursor.localPosition = Vector3.zero;
        m_SortCursor.localScale = Vector3.one;
    }

    void SetModeLabel(int mode)
    {
        // Any mode but ListSortDowner is labelled ascending.
        m_ModeLabel.text = (mode == MyPageData.ListSortDowner) ? "高い順" : "低い順";
    }

    void Awake()
    {
        // _Open で表示する
        gameObject.SetActive(false);
    }

    /** Androidの戻るキーで閉じる */
    void Update()
    {
        // Escape closes only on Android and in the editors, and not while the wait icon is moving.
        // This close leaves the weak reference set.
        if (Application.platform != RuntimePlatform.Android
            && Application.platform != RuntimePlatform.WindowsEditor
            && Application.platform != RuntimePlatform.OSXEditor)
        {
            return;
        }
        if (WaitIcon.IsMoving())
        {
            return;
        }
        if (Input.GetKeyUp(KeyCode.Escape) == false)
        {
            return;
        }
        close();
    }
}
