/*
 * Popup where the player turns unit filters for army type, element and rarity on and off. Open
 * reuses one weakly referenced window or loads the prefab, then _Open binds the close and OK
 * handlers, paints every toggle from the incoming SortParam and binds one toggle handler per
 * filter button. Every handler captures that same SortParam and flips bits in it directly, so OK
 * hands back the very object the caller passed in. Buttons and sprites are found through two
 * dictionaries filled in Awake and looked up by fixed string keys.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/**
 *  ユニットソート・フィルタウィンドウ
 */
public class UnitFilterWindow : PopupStackable
{
    /** シングルトンインスタンス */
    static WeakReference m_Instance = new WeakReference(null);

    /**
     *  パラメータ
     */
    public class SortParam
    {
        /// <summary>
        /// Each field is a flag mask with one bit per button. A button shows on when its bit is
        /// set, and an all-clear mask shows every button off.
        /// </summary>
        public MyPageData.FilterArmy    m_Army;
        public MyPageData.FilterElement m_Element;
        public MyPageData.FilterRarity  m_Rarity;
    }

    /* Button Tables. */
    private Dictionary<string,OnClickCallAction> m_Clicks;
    /// <summary>
    /// Both dictionaries are filled in Awake and indexed by literal keys below. A key that is
    /// absent makes the Dictionary indexer throw KeyNotFoundException when that button is set up or
    /// toggled.
    /// </summary>
    private Dictionary<string,UISprite>          m_Sprites;

    /** 開く */
    public static UnitFilterWindow Open(SortParam default_param, Action<SortParam> ok_button)
    {
        // The instance is held only through a WeakReference. If it has been collected or cleared
        // by Close, a new one is loaded from the prefab path and remembered.
        UnitFilterWindow instance = (UnitFilterWindow)m_Instance.Target;
        if (instance == null)
        {
            instance = PopupBase.load<UnitFilterWindow>("Prefabs/Frontmost/UnitFilterWindow");
            m_Instance.Target = instance;
        }

        // Opening again on an existing instance re-runs _Open, which replaces every button's
        // m_Action, so handlers bound to an earlier SortParam and callback stop firing.
        return instance._Open(default_param, ok_button);
    }

    /** 強制的に閉じる */
    public static void Close()
    {
        // Clearing the reference here makes the next Open load a fresh prefab. Calling the
        // instance close() directly leaves the reference set, so the same window is reused.
        UnitFilterWindow instance = (UnitFilterWindow)m_Instance.Target;
        if (instance != null)
        {
            instance.close();
            m_Instance.Target = null;
        }
    }

    /** 開く */
    UnitFilterWindow _Open(SortParam default_param, Action<SortParam> ok_button)
    {
        // The window is activated first because Awake deactivated it, then the appear animation
        // starts with no completion callback.
        gameObject.SetActive(true);
        appear(null);

        /* 各ボタンのアクションを記録 */
        m_Clicks["CloseButton"].m_Action = delegate() { // 閉じる
            // Cancelling closes without invoking ok_button. Any toggles pressed before this have
            // already changed the caller's SortParam in place.
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            close();
        };

        // OK passes default_param, the object the toggles have been editing, not a copy. The
        // handler does not close the window, so closing is left to the callback or to Close. A
        // null callback only plays the sound.
        m_Clicks["OKButton"].m_Action = delegate() { // フィルタを適用
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            if (ok_button != null) ok_button(default_param);
        };

        // Sprites are painted from the starting masks before the toggle handlers are bound.
        // Afterwards each click keeps its own sprite in step, so no repaint of the whole panel is
        // needed.
        SetActiveArmy    (default_param.m_Army);
        SetActiveElement (default_param.m_Element);
        SetActiveRarity  (default_param.m_Rarity);

        /* フィルタの設定 */
        SetArmyFilter(default_param);
        // Each of these binds closures over the same default_param reference, so army, element and
        // rarity changes all accumulate in that single object.
        SetElementFilter(default_param);
        SetRarityFilter(default_param);

        // Returning this lets the static Open hand the caller the live window.
        return this;
    }

    /** 兵種フィルタ処理の登録 */
    void SetArmyFilter(SortParam start_param)
    {
        /* ボタンのActionを作成 */
        m_Clicks["FencerButton"].m_Action = delegate() { // 剣士ボタン
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            // XOR flips only the Fencer bit and leaves the others alone. For example,
            // Fencer|Archer ^ Fencer gives Archer, and pressing again gives Fencer|Archer back.
            start_param.m_Army = start_param.m_Army ^ MyPageData.FilterArmy.Fencer;
            // The sprite is chosen from the bit after the flip, so the image always shows the new
            // state rather than the state before the click.
            if ((start_param.m_Army & MyPageData.FilterArmy.Fencer) == MyPageData.FilterArmy.Fencer)
            {
                m_Sprites["FencerButtonImage"].spriteName = "tx_c_btn_on";      /* 選択ON */
            }
            else
            {
                m_Sprites["FencerButtonImage"].spriteName = "tx_c_btn_off";     /* 選択OFF */
            }
        };

        // Trooper, Archer, Sorcerer, Berserker and Lancer repeat the Fencer pattern. Each flips
        // only its own bit and updates only its own image key.
        m_Clicks["TrooperButton"].m_Action = delegate() { // 戦士ボタン
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            start_param.m_Army = start_param.m_Army ^ MyPageData.FilterArmy.Trooper;
            if ((start_param.m_Army & MyPageData.FilterArmy.Trooper) == MyPageData.FilterArmy.Trooper)
            {
                m_Sprites["TrooperButtonImage"].spriteName = "tx_c_btn_on";     /* 選択ON */
            }
            else
            {
                m_Sprites["TrooperButtonImage"].spriteName = "tx_c_btn_off";    /* 選択OFF */
            }
        };

        m_Clicks["ArcherButton"].m_Action = delegate() { // 弓兵ボタン
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            start_param.m_Army = start_param.m_Army ^ MyPageData.FilterArmy.Archer;
            if ((start_param.m_Army & MyPageData.FilterArmy.Archer) == MyPageData.FilterArmy.Archer)
            {
                m_Sprites["ArcherButtonImage"].spriteName = "tx_c_btn_on";      /* 選択ON */
            }
            else
            {
                m_Sprites["ArcherButtonImage"].spriteName = "tx_c_btn_off";     /* 選択OFF */
            }
        };

        m_Clicks["SorcererButton"].m_Action = delegate() { // 魔法士ボタン
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            start_param.m_Army = start_param.m_Army ^ MyPageData.FilterArmy.Sorcerer;
            if ((start_param.m_Army & MyPageData.FilterArmy.Sorcerer) == MyPageData.FilterArmy.Sorcerer)
            {
                m_Sprites["SorcererButtonImage"].spriteName = "tx_c_btn_on";    /* 選択ON */
            }
            else
            {
                m_Sprites["SorcererButtonImage"].spriteName = "tx_c_btn_off";   /* 選択OFF */
            }
        };

        m_Clicks["BerserkerButton"].m_Action = delegate() { // 狂戦士ボタン
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            start_param.m_Army = start_param.m_Army ^ MyPageData.FilterArmy.Berserker;
            if ((start_param.m_Army & MyPageData.FilterArmy.Berserker) == MyPageData.FilterArmy.Berserker)
            {
                m_Sprites["BerserkerButtonImage"].spriteName = "tx_c_btn_on";   /* 選択ON */
            }
            else
            {
                m_Sprites["BerserkerButtonImage"].spriteName = "tx_c_btn_off";  /* 選択OFF */
            }
        };

        // Each button key and its image key must name the same flag. Pairing LancerButton with a
        // different image would leave the displayed state out of step with the mask.
        m_Clicks["LancerButton"].m_Action = delegate() { // 盾役ボタン
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            start_param.m_Army = start_param.m_Army ^ MyPageData.FilterArmy.Lancer;
            if ((start_param.m_Army & MyPageData.FilterArmy.Lancer) == MyPageData.FilterArmy.Lancer)
            {
                m_Sprites["LancerButtonImage"].spriteName = "tx_c_btn_on";      /* 選択ON */
            }
            else
            {
                m_Sprites["LancerButtonImage"].spriteName = "tx_c_btn_off";     /* 選択OFF */
            }
        };
    }

    /** 兵種フィルタの表示設定 */
    void SetActiveArmy(MyPageData.FilterArmy army)
    {
        // Each flag is tested on its own, so a mask of Fencer|Lancer lights exactly those two
        // buttons and turns the other four off.
        bool fencer  = ((army & MyPageData.FilterArmy.Fencer)  == MyPageData.FilterArmy.Fencer);
        m_Sprites["FencerButtonImage"].spriteName  = (fencer)  ? "tx_c_btn_on" : "tx_c_btn_off";

        bool trooper = ((army & MyPageData.FilterArmy.Trooper) == MyPageData.FilterArmy.Trooper);
        m_Sprites["TrooperButtonImage"].spriteName = (trooper) ? "tx_c_btn_on" : "tx_c_btn_off";

        bool archer  = ((army & MyPageData.FilterArmy.Archer)  == MyPageData.FilterArmy.Archer);
        m_Sprites["ArcherButtonImage"].spriteName  = (archer)  ? "tx_c_btn_on" : "tx_c_btn_off";

        bool sorcere = ((army & MyPageData.FilterArmy.Sorcerer) == MyPageData.FilterArmy.Sorcerer);
        m_Sprites["SorcererButtonImage"].spriteName = (sorcere) ? "tx_c_btn_on" : "tx_c_btn_off";

        bool berserk = ((army & MyPageData.FilterArmy.Berserker) == MyPageData.FilterArmy.Berserker);
        m_Sprites["BerserkerButtonImage"].spriteName = (berserk) ? "tx_c_btn_on" : "tx_c_btn_off";

        bool lancer  = ((army & MyPageData.FilterArmy.Lancer) == MyPageData.FilterArmy.Lancer);
        m_Sprites["LancerButtonImage"].spriteName  = (lancer) ? "tx_c_btn_on" : "tx_c_btn_off";
    }

    /** 属性フィルタ処理の登録 */
    void SetElementFilter(SortParam start_param)
    {
        /* ボタンのActionを作成 */
        m_Clicks["FireButton"].m_Action = delegate() { // 火ボタン
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            // The same flip-then-show pattern as the army buttons, applied to m_Element. For
            // example, Fire|Water ^ Fire leaves Water.
            start_param.m_Element = start_param.m_Element ^ MyPageData.FilterElement.Fire;
            if ((start_param.m_Element & MyPageData.FilterElement.Fire) == MyPageData.FilterElement.Fire)
            {
                m_Sprites["FireButtonImage"].spriteName = "tx_c_btn_on";        /* 選択ON */
            }
            else
            {
                m_Sprites["FireButtonImage"].spriteName = "tx_c_btn_off";       /* 選択OFF */
            }
        };

        // Wind, Light, Water and Darkness repeat the Fire handler with their own flag and image
        // key.
        m_Clicks["WindButton"].m_Action = delegate() { // 風ボタン
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            start_param.m_Element = start_param.m_Element ^ MyPageData.FilterElement.Wind;
            if ((start_param.m_Element & MyPageData.FilterElement.Wind) == MyPageData.FilterElement.Wind)
            {
                m_Sprites["WindButtonImage"].spriteName = "tx_c_btn_on";        /* 選択ON */
            }
            else
            {
                m_Sprites["WindButtonImage"].spriteName = "tx_c_btn_off";       /* 選択OFF */
            }
        };

        m_Clicks["LightButton"].m_Action = delegate() { // 光ボタン
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            start_param.m_Element = start_param.m_Element ^ MyPageData.FilterElement.Light;
            if ((start_param.m_Element & MyPageData.FilterElement.Light) == MyPageData.FilterElement.Light)
            {
                m_Sprites["LightButtonImage"].spriteName = "tx_c_btn_on";       /* 選択ON */
            }
            else
            {
                m_Sprites["LightButtonImage"].spriteName = "tx_c_btn_off";      /* 選択OFF */
            }
        };

        m_Clicks["WaterButton"].m_Action = delegate() { // 水ボタン
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            start_param.m_Element = start_param.m_Element ^ MyPageData.FilterElement.Water;
            if ((start_param.m_Element & MyPageData.FilterElement.Water) == MyPageData.FilterElement.Water)
            {
                m_Sprites["WaterButtonImage"].spriteName = "tx_c_btn_on";       /* 選択ON */
            }
            else
            {
                m_Sprites["WaterButtonImage"].spriteName = "tx_c_btn_off";      /* 選択OFF */
            }
        };

        m_Clicks["DarknessButton"].m_Action = delegate() { // 闇ボタン
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            start_param.m_Element = start_param.m_Element ^ MyPageData.FilterElement.Darkness;
            if ((start_param.m_Element & MyPageData.FilterElement.Darkness) == MyPageData.FilterElement.Darkness)
            {
                m_Sprites["DarknessButtonImage"].spriteName = "tx_c_btn_on";    /* 選択ON */
            }
            else
            {
                m_Sprites["DarknessButtonImage"].spriteName = "tx_c_btn_off";   /* 選択OFF */
            }
        };
    }

    /** 属性フィルタの表示設定 */
    void SetActiveElement(MyPageData.FilterElement element)
    {
        // Every element button is set explicitly to on or off, so leftover state from a previous
        // opening of the reused window is overwritten.
        bool fire = ((element & MyPageData.FilterElement.Fire) == MyPageData.FilterElement.Fire);
        m_Sprites["FireButtonImage"].spriteName = (fire) ? "tx_c_btn_on" : "tx_c_btn_off";

        bool wind = ((element & MyPageData.FilterElement.Wind) == MyPageData.FilterElement.Wind);
        m_Sprites["WindButtonImage"].spriteName = (wind) ? "tx_c_btn_on" : "tx_c_btn_off";

        bool light = ((element & MyPageData.FilterElement.Light) == MyPageData.FilterElement.Light);
        m_Sprites["LightButtonImage"].spriteName = (light) ? "tx_c_btn_on" : "tx_c_btn_off";

        bool water = ((element & MyPageData.FilterElement.Water) == MyPageData.FilterElement.Water);
        m_Sprites["WaterButtonImage"].spriteName = (water) ? "tx_c_btn_on" : "tx_c_btn_off";

        bool darkness = ((element & MyPageData.FilterElement.Darkness) == MyPageData.FilterElement.Darkness);
        m_Sprites["DarknessButtonImage"].spriteName = (darkness) ? "tx_c_btn_on" : "tx_c_btn_off";
    }

    /** レアリティフィルタ処理の登録 */
    void SetRarityFilter(SortParam start_param)
    {
        /* ボタンのActionを作成 */
        m_Clicks["Rarity7Button"].m_Action = delegate() { // UR
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            // Button keys are numbered from highest rarity down: Rarity7 is UR, 6 LR, 5 SSR, 4 SR,
            // 3 HR, 2 R and 1 N. The handler and the display code below must keep this same
            // pairing.
            start_param.m_Rarity = start_param.m_Rarity ^ MyPageData.FilterRarity.UR;
            if ((start_param.m_Rarity & MyPageData.FilterRarity.UR) == MyPageData.FilterRarity.UR)
            {
                m_Sprites["Rarity7ButtonImage"].spriteName = "tx_c_btn_on";     /* 選択ON */
            }
            else
            {
                m_Sprites["Rarity7ButtonImage"].spriteName = "tx_c_btn_off";    /* 選択OFF */
            }
        };

        m_Clicks["Rarity6Button"].m_Action = delegate() { // LR
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            start_param.m_Rarity = start_param.m_Rarity ^ MyPageData.FilterRarity.LR;
            if ((start_param.m_Rarity & MyPageData.FilterRarity.LR) == MyPageData.FilterRarity.LR)
            {
                m_Sprites["Rarity6ButtonImage"].spriteName = "tx_c_btn_on";     /* 選択ON */
            }
            else
            {
                m_Sprites["Rarity6ButtonImage"].spriteName = "tx_c_btn_off";    /* 選択OFF */
            }
        };

        m_Clicks["Rarity5Button"].m_Action = delegate() { // SSR
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            start_param.m_Rarity = start_param.m_Rarity ^ MyPageData.FilterRarity.SSR;
            if ((start_param.m_Rarity & MyPageData.FilterRarity.SSR) == MyPageData.FilterRarity.SSR)
            {
                m_Sprites["Rarity5ButtonImage"].spriteName = "tx_c_btn_on";     /* 選択ON */
            }
            else
            {
                m_Sprites["Rarity5ButtonImage"].spriteName = "tx_c_btn_off";    /* 選択OFF */
            }
        };

        m_Clicks["Rarity4Button"].m_Action = delegate() { // SR
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            start_param.m_Rarity = start_param.m_Rarity ^ MyPageData.FilterRarity.SR;
            if ((start_param.m_Rarity & MyPageData.FilterRarity.SR) == MyPageData.FilterRarity.SR)
            {
                m_Sprites["Rarity4ButtonImage"].spriteName = "tx_c_btn_on";     /* 選択ON */
            }
            else
            {
                m_Sprites["Rarity4ButtonImage"].spriteName = "tx_c_btn_off";    /* 選択OFF */
            }
        };

        m_Clicks["Rarity3Button"].m_Action = delegate() { // HR
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            start_param.m_Rarity = start_param.m_Rarity ^ MyPageData.FilterRarity.HR;
            if ((start_param.m_Rarity & MyPageData.FilterRarity.HR) == MyPageData.FilterRarity.HR)
            {
                m_Sprites["Rarity3ButtonImage"].spriteName = "tx_c_btn_on";     /* 選択ON */
            }
            else
            {
                m_Sprites["Rarity3ButtonImage"].spriteName = "tx_c_btn_off";    /* 選択OFF */
            }
        };

        m_Clicks["Rarity2Button"].m_Action = delegate() { // R
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            start_param.m_Rarity = start_param.m_Rarity ^ MyPageData.FilterRarity.R;
            if ((start_param.m_Rarity & MyPageData.FilterRarity.R) == MyPageData.FilterRarity.R)
            {
                m_Sprites["Rarity2ButtonImage"].spriteName = "tx_c_btn_on";     /* 選択ON */
            }
            else
            {
                m_Sprites["Rarity2ButtonImage"].spriteName = "tx_c_btn_off";    /* 選択OFF */
            }
        };

        m_Clicks["Rarity1Button"].m_Action = delegate() { // N
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            start_param.m_Rarity = start_param.m_Rarity ^ MyPageData.FilterRarity.N;
            if ((start_param.m_Rarity & MyPageData.FilterRarity.N) == MyPageData.FilterRarity.N)
            {
                m_Sprites["Rarity1ButtonImage"].spriteName = "tx_c_btn_on";     /* 選択ON */
            }
            else
            {
                m_Sprites["Rarity1ButtonImage"].spriteName = "tx_c_btn_off";    /* 選択OFF */
            }
        };
    }

    /** レアリティフィルタの表示設定 */
    void SetActiveRarity(MyPageData.FilterRarity rarity)
    {
        // This uses the same numbering as the handlers, so a mask containing only SSR lights
        // Rarity5ButtonImage and turns the other six off.
        bool ur  = ((rarity & MyPageData.FilterRarity.UR)  == MyPageData.FilterRarity.UR);
        m_Sprites["Rarity7ButtonImage"].spriteName = (ur)  ? "tx_c_btn_on" : "tx_c_btn_off";

        bool lur = ((rarity & MyPageData.FilterRarity.LR) == MyPageData.FilterRarity.LR);
        m_Sprites["Rarity6ButtonImage"].spriteName = (lur) ? "tx_c_btn_on" : "tx_c_btn_off";

        bool ssr = ((rarity & MyPageData.FilterRarity.SSR)  == MyPageData.FilterRarity.SSR);
        m_Sprites["Rarity5ButtonImage"].spriteName = (ssr) ? "tx_c_btn_on" : "tx_c_btn_off";

        bool sr  = ((rarity & MyPageData.FilterRarity.SR)  == MyPageData.FilterRarity.SR);
        m_Sprites["Rarity4ButtonImage"].spriteName = (sr)  ? "tx_c_btn_on" : "tx_c_btn_off";

        bool hr  = ((rarity & MyPageData.FilterRarity.HR)  == MyPageData.FilterRarity.HR);
        m_Sprites["Rarity3ButtonImage"].spriteName = (hr)  ? "tx_c_btn_on" : "tx_c_btn_off";

        bool r   = ((rarity & MyPageData.FilterRarity.R)   == MyPageData.FilterRarity.R);
        m_Sprites["Rarity2ButtonImage"].spriteName = (r)   ? "tx_c_btn_on" : "tx_c_btn_off";

        bool n   = ((rarity & MyPageData.FilterRarity.N)   == MyPageData.FilterRarity.N);
        m_Sprites["Rarity1ButtonImage"].spriteName = (n)   ? "tx_c_btn_on" : "tx_c_btn_off";
    }

    /** Awake() */
    void Awake()
    {
        /* Clickイベントを登録するのに使用 */
        m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(gameObject, false);

        /* Spriteを登録するのに使用 */
        m_Sprites = MyPageUtility.ListupComponent<UISprite>(gameObject, false);

        /* AwakeCloseで統一 */
        gameObject.SetActive(false);
    }

    /** バックキー処理 */
    void EscapeKeyAction()
    {
        // The back key is handled only on Android and in the Windows editor. On every other
        // platform this returns before reading input.
        if (Application.platform != RuntimePlatform.Android &&
            Application.platform != RuntimePlatform.WindowsEditor)
        {
            return;
        }

        // While the wait icon is moving the key is ignored, so the window cannot be closed during
        // that wait.
        if (WaitIcon.IsMoving())
        {
            return;
        }

        // GetKeyUp is true only on the frame the key is released, so holding Escape closes the
        // window once.
        if (!Input.GetKeyUp(KeyCode.Escape))
        {
            return;
        }

        // 閉じる処理のみ
        close();
    }

    /** update */
    void Update()
    {
        // Update polls the back key every frame while the window object is active.
        EscapeKeyAction();
    }

    public override void close()
    {
        // Only the base close runs here. The static weak reference is left as it was, so Open can
        // reuse this instance.
        base.close();
    }
}
