/*
 * Shows a popup with one unit's base and evolved card data on two panels, one visible at a time.
 * TutorialSelectUnit.GetCardEvoInfo calls Set, which fills both panels and starts on the base one.
 * InfoChangeButton flips MySelectInfo and runs a two-step iTween fade through OnChangeFade and
 * OnFrameAlpha to show the other panel. SelectButton sends the base card id back through
 * TutorialSelectUnit.UnitSelect, and OK, Back and Select all deactivate the window.
 */
using LitJson.CalreTo;
using UnityEngine;

public class TutorialSelectUnitInfoWindow : PopupBase
{
    [SerializeField]
    Transform MyUnitCardParent = null;
    [SerializeField]
    Transform MyUnitEvoCardParent = null;
    [SerializeField]
    UISprite MyUnitElementFrame = null;
    [SerializeField]
    UILabel MyUnitSubName = null;
    [SerializeField]
    UILabel MyUnitCardName = null;
    [SerializeField]
    UILabel MyUnitLeaderSkillName = null;
    [SerializeField]
    UILabel MyUnitLeaderSkillInfo = null;
    [SerializeField]
    UILabel MyUnitUnitSkillName = null;
    [SerializeField]
    UILabel MyUnitUnitSkillInfo = null;
    [SerializeField]
    UILabel MyUnitEvoLeaderSkillName = null;
    [SerializeField]
    UILabel MyUnitEvoLeaderSkillInfo = null;
    [SerializeField]
    UILabel MyUnitEvoUnitSkillName = null;
    [SerializeField]
    UILabel MyUnitEvoUnitSkillInfo = null;
    [SerializeField]
    GameObject MyOKObject = null;
    [SerializeField]
    GameObject MySelectObject = null;
    /// <summary>
    /// Indexed by INFO: entry 0 is the base panel and entry 1 the evolution panel, so at least two
    /// entries are needed.
    /// </summary>
    [SerializeField]
    UIPanel[] m_FadePanels;
    [SerializeField]
    iTween.EaseType m_FadeIn;
    [SerializeField]
    iTween.EaseType m_FadeOut = iTween.EaseType.easeOutQuad;
    [SerializeField]
    float m_FadeOutSecond = 0.05f;
    [SerializeField]
    float m_FadeInSecond = 0.15f;

    /// <summary>
    /// The panel currently shown or being faded. OnFrameAlpha writes its alpha, and OnChangeFade
    /// swaps it.
    /// </summary>
    private UIPanel m_TargetPanel;
    private INFO MySelectInfo = INFO.BASE;
    private TutorialSelectUnit MyTutorialSelectUnit = null;
    private MasterCardContainer MyBaseContainer = null;
    private MasterCardContainer MyEvoContainer = null;
    private bool MySelectFlg = false;
    /// <summary>
    /// Both cards are created on the first Set and reused by later calls, which only call Set on
    /// them again.
    /// </summary>
    private MasterCardSmall MyMasterCardSmall = null;
    private MasterCardSmall MyEvoMasterCardSmall = null;

    public enum INFO
    {
        BASE,
        EVO
    }

    public int hasDepth
    {
        set
        {
            Global.UIWidgetDepth_Start(transform, value);
        }
    }

    #region Function
    /// <summary>
    /// Resets every panel to inactive at alpha 0, then shows the base panel at full alpha, so a
    /// reopened window always starts on the base view. When select is true the select button is
    /// shown; when false, the OK button is shown.
    /// </summary>
    public void Set(TutorialSelectUnit selectWindow, MasterCardContainer baseUnit, MasterCardContainer evoUnit, bool select)
    {
        appear();

        MyTutorialSelectUnit = selectWindow;
        MyBaseContainer = baseUnit;
        MyEvoContainer = evoUnit;
        MySelectFlg = select;

        if (MyMasterCardSmall == null)
        {
            MyMasterCardSmall = MasterCardSmall.GetInstance(MyUnitCardParent);
        }

        if (MyEvoMasterCardSmall == null)
        {
            MyEvoMasterCardSmall = MasterCardSmall.GetInstance(MyUnitEvoCardParent);
        }

        // ウィンドウのパネルをOFFにしてアルファを0にする
        foreach (UIPanel panel in m_FadePanels)
        {
            Global.SetActiveCompletion(panel.gameObject, false);
            panel.alpha = 0.0f;
        }

        // 基本情報を表示
        MySelectInfo = INFO.BASE;
        m_TargetPanel = m_FadePanels[(int)MySelectInfo];
        Global.SetActiveCompletion(m_TargetPanel.gameObject, true);
        m_TargetPanel.alpha = 1.0f;


        #region 基本情報
        MyMasterCardSmall.Set(MyBaseContainer);
        MyMasterCardSmall.hasSortingOrder = 4;

        // elementType values 0 to 4 pick the name frame sprite. Any other value leaves the sprite
        // from the previous Set.
        switch (MyBaseContainer.elementType)
        {
            case 0:
                MyUnitElementFrame.spriteName = "tx_tuto_name_base_r";
                break;
            case 1:
                MyUnitElementFrame.spriteName = "tx_tuto_name_base_b";
                break;
            case 2:
                MyUnitElementFrame.spriteName = "tx_tuto_name_base_g";
                break;
            case 3:
                MyUnitElementFrame.spriteName = "tx_tuto_name_base_y";
                break;
            case 4:
                MyUnitElementFrame.spriteName = "tx_tuto_name_base_p";
                break;
            default:
                break;
        }

        MyUnitSubName.text = MyBaseContainer.name_f;
        MyUnitCardName.text = MyBaseContainer.card_name;
        MyUnitLeaderSkillName.text = MyBaseContainer.leader_skill_name;
        MyUnitLeaderSkillInfo.text = MyBaseContainer.leader_skill_summary;
        MyUnitUnitSkillName.text = MyBaseContainer.skill_name;
        MyUnitUnitSkillInfo.text = MyBaseContainer.skill_summary;

        #endregion

        #region 進化情報
        MyEvoMasterCardSmall.Set(MyEvoContainer);
        MyEvoMasterCardSmall.hasDepth = 20;
        MyEvoMasterCardSmall.hasSortingOrder = 5;

        MyUnitEvoLeaderSkillName.text = MyEvoContainer.leader_skill_name;
        MyUnitEvoLeaderSkillInfo.text = MyEvoContainer.leader_skill_summary;
        MyUnitEvoUnitSkillName.text = MyEvoContainer.skill_name;
        MyUnitEvoUnitSkillInfo.text = MyEvoContainer.skill_summary;
        #endregion


        if (MySelectFlg == false)
        {
            Global.SetActiveCompletion(MyOKObject, true);
            Global.SetActiveCompletion(MySelectObject, false);
        }
        else
        {
            Global.SetActiveCompletion(MyOKObject, false);
            Global.SetActiveCompletion(MySelectObject, true);
        }
    }
    #endregion

    #region BackKeyCallBack
    /// <summary>
    /// MySelectInfo is flipped before the fade starts because the FADE_IN step reads it to choose
    /// the next panel. SelectButton reports the base card's id, not the evolved one's, before
    /// hiding the window.
    /// </summary>
    public void PressCall_Click(string code)
    {
        switch (code)
        {
            case "InfoChangeButton":
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                switch (MySelectInfo)
                {
                    case INFO.BASE:
                        MySelectInfo = INFO.EVO;
                        break;
                    case INFO.EVO:
                        MySelectInfo = INFO.BASE;
                        break;
                }
                OnChangeFade("FADE_OUT");
                break;
            case "OKButton":
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                gameObject.SetActive(false);
                break;
            case "BackButton":
                CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
                gameObject.SetActive(false);
                break;
            case "SelectButton":
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                MyTutorialSelectUnit.UnitSelect(MyBaseContainer.card_id);
                gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// フェード時のアルファを決める
    /// </summary>
    void OnFrameAlpha(float alpha)
    {
        // Target of iTween's onupdate; receives each interpolated value of the ValueTo tween.
        m_TargetPanel.alpha = alpha;
    }

    /// <summary>
    /// FADE_OUT tweens the current panel from its present alpha to 0 over m_FadeOutSecond. Its
    /// oncomplete calls this method with "FADE_IN", which hides that panel, switches to the panel
    /// for MySelectInfo and tweens it to 1 over m_FadeInSecond. Starting from the present alpha
    /// lets an interrupted fade continue without a jump.
    /// </summary>
    void OnChangeFade(string state)
    {
        System.Collections.Hashtable args = new System.Collections.Hashtable();

        // iTweenを一旦破棄する
        iTween Tween = m_TargetPanel.gameObject.GetComponent<iTween>();
        // Removing a tween still running keeps two tweens from writing the panel's alpha at once,
        // for example when InfoChangeButton is tapped mid-fade.
        if (Tween != null)
        {
            Destroy(Tween);
        }

        switch (state)
        {
            case "FADE_OUT":    // フェードアウト開始
                args.Add("from", m_TargetPanel.alpha);
                args.Add("to", 0.0f);
                args.Add("time", m_FadeOutSecond);
                args.Add("easetype", m_FadeOut);
                args.Add("onupdate", "OnFrameAlpha");
                args.Add("onupdatetarget", gameObject);
                args.Add("oncomplete", "OnChangeFade");
                args.Add("oncompletetarget", gameObject);
                args.Add("oncompleteparams", "FADE_IN");
                iTween.ValueTo(m_TargetPanel.gameObject, args);
                break;
            case "FADE_IN":     // フェードイン準備
                Global.SetActiveCompletion(m_TargetPanel.gameObject, false);

                // フェードアウトしきったら表示パネルを変更
                m_TargetPanel = m_FadePanels[(int)MySelectInfo];

                // フェードイン開始
                Global.SetActiveCompletion(m_TargetPanel.gameObject, true);
                args.Add("from", m_TargetPanel.alpha);
                args.Add("to", 1.0f);
                args.Add("time", m_FadeInSecond);
                args.Add("easetype", m_FadeIn);
                args.Add("onupdate", "OnFrameAlpha");
                args.Add("onupdatetarget", gameObject);
                iTween.ValueTo(m_TargetPanel.gameObject, args);
                break;
            default:
                break;
        }
    }
    #endregion

    #region Unity Event
    /// <summary>
    /// After init, the window is moved under getErrorRoot() and placed at that parent's origin.
    /// </summary>
    public void Awake()
    {
        init();
        transform.parent = getErrorRoot();
        transform.localPosition = Vector3.zero;
    }
    #endregion
}
