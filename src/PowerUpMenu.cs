/*
 * Lets the player choose a target level for one card, shows the cost and the stats before and
 * after, and sends the level-up request. Initialize loads the card and wires the plus, minus and
 * confirm buttons. Every change of m_Level reruns UpdateLabel, UpdateButton and UpdateSprite in
 * that order, because UpdateLabel refreshes the cost and held money that UpdateButton reads.
 * Confine sends the request, stores the returned money, cards and decks, and plays PowerUpWindow;
 * while that window plays, Prev is blocked through m_pow_anim.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson.CalreTo;

public class PowerUpMenu : MenuBaseSingleton<PowerUpMenu> {
    [SerializeField]
    private List<UILabel> m_Labels = new List<UILabel>();

    [SerializeField]
    private List<OnClickCallAction> m_Actions = new List<OnClickCallAction>();

    [SerializeField]
    private List<ButtonCollider> m_Colliders = new List<ButtonCollider>();

    [SerializeField]
    private List<UISprite> m_Sprites = new List<UISprite>();

    [SerializeField]
    private LeaderCardImage m_LeaderCard;

    [SerializeField]
    private List<OnLongPress> m_LongPress;

    /// <summary>
    /// Card that Initialize looks up, so it has to be set before Initialize runs.
    /// </summary>
    public long UserCardId;

    /// <summary>
    /// Run by the status bar return button and by Prev; Prev calls it directly, so it must be set
    /// before the player can go back.
    /// </summary>
    public System.Action ReturnAction;

    public bool mission_tutorial_flg = true;

    private const int GaugeWidth = 344;
    private const int ExpTableMin = 100;
    /// <summary>
    /// Target level chosen on screen; it stays above the card's current level when the cap allows
    /// it, and always within max_level.
    /// </summary>
    private int m_Level; // レベル
    /// <summary>
    /// Money needed to reach m_Level from the card's current exp, recomputed by GetNeedMoney inside
    /// UpdateLabel.
    /// </summary>
    private int m_NextLevelUni;
    /// <summary>
    /// Player's money, copied from UserBase in UpdateLabel.
    /// </summary>
    private int m_HandUni;
    private int m_NextHp;
    private int m_NextAtk;
    private int m_NextDef;
    private int m_PrevHp;
    private int m_PrevAtk;
    private int m_PrevDef;
    private UserDetailCardContainer m_CardData;

    /// <summary>
    /// True while the level-up animation window is open; Prev refuses to leave while it is set.
    /// </summary>
    private bool m_pow_anim;

    // -------------- function
    public static PowerUpMenu GetInstance(){
		return MenuBaseSingleton<PowerUpMenu>.GetInstance("Prefabs/MyPage/Party/PowerUpMenu");
	}

    protected override void Awake() {
        base.Awake();
        gameObject.SetActive(false);
    }

    public override void Initialize() {
        m_CardData = dataContainer.getUserCardContainer(UserCardId);
        // With no card, or card_id -1, the image is hidden and no button actions are wired.
        if (m_CardData == null || m_CardData.card_id == -1)
        {
            m_LeaderCard.gameObject.SetActive(false);
            return;
        }

        m_LeaderCard.gameObject.SetActive(true);
        m_LeaderCard.Reload(Global.GetMImageUrl(m_CardData.card_id, m_CardData.upgrade_level));
        MiddleCard.attachEffect(m_CardData.card_id, m_CardData.upgrade_level);
        m_Labels[5].text = m_CardData.card_name;
        m_Labels[6].text = m_CardData.name_f;

        m_Level = m_CardData.level;
        // The screen starts one level above the current one when the cap allows it, so there is
        // something to confirm.
        if (m_Level < m_CardData.max_level) {
            m_Level++;
        }
        // Plus button: raises the target by one only if it is below max_level and the cost of the
        // current target is covered; otherwise a cancel sound plays.
        m_Actions[0].m_Action = () =>
        {
            if(m_Level < m_CardData.max_level && m_HandUni >= m_NextLevelUni)
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                m_Level++;
                UpdateLabel();
                UpdateButton();
                UpdateSprite();
            }
            else
            {
                CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            }
        };
        // A held plus button repeats the same step as a tap, but plays nothing when the step is
        // refused.
        m_LongPress[0].reAction = () =>
        {
            if (m_Level < m_CardData.max_level && m_HandUni >= m_NextLevelUni)
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                m_Level++;
                UpdateLabel();
                UpdateButton();
                UpdateSprite();
            }
        };

        // Minus never goes below current level + 1, so a confirm always has at least one level to
        // buy.
        m_Actions[1].m_Action = () =>
        {
            if (m_Level > (m_CardData.level + 1))
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                m_Level--;
                UpdateLabel();
                UpdateButton();
                UpdateSprite();
            }
            else
            {
                CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            }

        };
        m_LongPress[1].reAction = () =>
        {
            if (m_Level > (m_CardData.level+1))
            {
                CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
                m_Level--;
                UpdateLabel();
                UpdateButton();
                UpdateSprite();
            }
        };
        // Confirm button: Confine decides for itself whether a request is sent.
        m_Actions[2].m_Action = () =>
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            Confine();
        };

        UpdateLabel();
        UpdateButton();
        UpdateSprite();
    }

	public override bool IsInitializeEnd () {
		return true;
	}

    public override void Begin()
    {
        gameObject.SetActive(true);
        m_pow_anim = false;

		MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.PowerUp);

        MenuStatusBar.GetInstance().SetMoneyJuelBar_Return(() =>
        {
            if ( ReturnAction != null ) {
                ReturnAction();
            }
        });

        bool flag = MyPageTutorialData.Get(MyPageTutorialData.TutorialType.PartyTop);
        if (!flag) {
            MyPageTutorialManager.Forward(MyPageTutorialManager.Type.Party);
        }
    }

    /// <summary>
    /// The cost is the table's total exp for the target level minus the card's exp, with ExpTbl
    /// indexed by level - 1. For example, target 7, ExpTbl[6].total 900 and exp 400 give 500. It is
    /// zero when the target is not above the current level or lies past the table's end.
    /// </summary>
    private int GetNeedMoney(){
        int needMoney = 0;

        if (m_Level - 1 < dataContainer.ExpTbl.Length){
            if (m_Level > m_CardData.level){
                needMoney = dataContainer.ExpTbl[m_Level - 1].total - m_CardData.exp;
            }
        }

        return needMoney;
    }

    /// <summary>
    /// Returns without a request when the cost is zero or less, or when the target isn't above the
    /// current level.
    /// </summary>
    private void Confine(){
        Debug.Log("CompositionCard Start.\n");

        int money = GetNeedMoney();
        if (money <= 0){
            return;
        }

        int before_level = m_CardData.level;
        int after_level = m_Level;
        if (after_level <= before_level){
            return;
        }

        // Declared before it is assigned, so the lambda can hand itself to PopupError.GetHandler
        // as the action for the error case.
        System.Action composition_card = null;
        composition_card = () =>
        {
            WaitIcon.Go(0.8f);
            dataContainer.Cm.setTask(
                dataContainer.Con.CompositionCardEx(
                UserCardId.ToString(), money.ToString(), before_level, after_level,
                (CalreTo.LordeNo.CompositionCardExResponse compositionCardExRes) =>
                {
                    Debug.Log("CompositionCard Complete. \n");
                    WaitIcon.Stop();

                    if (compositionCardExRes.Rescode == 0){

                        // On success the server's money, card list and deck list replace the local
                        // copies before the card is looked up again, so the redraw reads the new
                        // level and exp.
                        dataContainer.UserBase.money = compositionCardExRes.Money;
                        dataContainer.UserCardList = compositionCardExRes.UserCardList.ToArray();
                        dataContainer.UserDeckList = compositionCardExRes.UserDeckList.ToArray();
                        dataContainer.UpdateUserDeck(dataContainer.UserDeckList);

                        m_CardData = dataContainer.getUserCardContainer(UserCardId);
                        if (m_CardData != null){
                            m_pow_anim = true;
                            mission_tutorial_flg = true;
                            // The completion callback runs after the animation. It clears both
                            // flags and moves the target one step further, capped by max_level,
                            // before redrawing.
                            PowerUpWindow.Open(m_CardData.card_id, () =>
                            {
                                m_pow_anim = false;
                                mission_tutorial_flg = false;
                                if (m_Level < m_CardData.max_level) {
                                    m_Level++;
                                }

                                UpdateLabel();
                                UpdateButton();
                                UpdateSprite();
                                m_LeaderCard.gameObject.SetActive(true);
                            });
                        }
                    }
                    else{
                        // Code 6 also clears every tutorial flag before the error message is
                        // shown.
                        if (compositionCardExRes.Rescode == 6){
                            MyPageTutorialData.AllTutorialClear();
                        }
                        string m = "Error Code " + compositionCardExRes.Rescode.ToString() + "：強化に失敗しました。";
                        new PopupMessage.Builder()
                            .setText(m)
                            .addButton(PopupButton.typeOk, null)
                            .open();
                    }

                    // finish runs after both the success and the failure result.
                    dataContainer.Cm.finish();

                }, PopupError.GetHandler(composition_card), () =>
                {
                },
                WaitIcon.Progress
            ));
        };

        composition_card();
    }
	
	public override bool IsBeginEnd () {
		return true;
	}
	
	public override void Terminate () {
	}
	
	public override bool IsTerminateEnd () {
		return true;
	}
	
	public override void End () {
        gameObject.SetActive(false);
	}

    /// <summary>
    /// Plus is enabled only when the current target's cost is covered and the target is below
    /// max_level. Minus is enabled only above level + 1. Confirm is enabled only when the target is
    /// above the current level and affordable, so a zero cost can't be confirmed.
    /// </summary>
    private void UpdateButton(){
        if (m_HandUni < m_NextLevelUni) {
            m_Colliders[0].Set(false);
        }
        else if (m_Level < m_CardData.max_level) {
            m_Colliders[0].Set(true);
        }
        else {
            m_Colliders[0].Set(false);
        }

        if (m_Level > (m_CardData.level + 1)) {
            m_Colliders[1].Set(true);
        }
        else {
            m_Colliders[1].Set(false);
        }

        //強化実装により必要経験値=0の時は強化できないように修正
        if (m_Level <= m_CardData.level) {
            m_Colliders[2].Set(false);
        }
        else if (m_HandUni < m_NextLevelUni) {
            m_Colliders[2].Set(false);
        }
        else {
            m_Colliders[2].Set(true);
        }
    }
    
    private void UpdateLabel(){
        // The labels keep their old text when the exp table is missing or shorter than
        // ExpTableMin.
        if (dataContainer.ExpTbl == null ||
            dataContainer.ExpTbl.Length < ExpTableMin) {
            return;
        }

        // Current-level stats fill labels 10 to 12 and target-level stats fill labels 7 to 9.
        var prev_parameter = MyPageData.GetAdjustCardParam(m_CardData.level, m_CardData);
        prev_parameter.TryGetValue("hp", out m_PrevHp);
        prev_parameter.TryGetValue("attack", out m_PrevAtk);
        prev_parameter.TryGetValue("defence", out m_PrevDef);

        var next_parameter = MyPageData.GetAdjustCardParam(m_Level, m_CardData);
        next_parameter.TryGetValue("hp", out m_NextHp);
        next_parameter.TryGetValue("attack", out m_NextAtk);
        next_parameter.TryGetValue("defence", out m_NextDef);

        m_NextLevelUni = GetNeedMoney();
        m_HandUni = dataContainer.UserBase.money;
        m_Labels[0].text = m_HandUni.ToString();
        m_Labels[1].text = m_NextLevelUni.ToString();
        // The cost label turns red when the held money doesn't cover it.
        if (m_NextLevelUni > m_HandUni)
        {
            m_Labels[1].color = Color.red;
        }
        else
        {
            m_Labels[1].color = new Color32(96, 232, 173, 255);
        }
        // This is the level difference, not exp: target 7 from level 5 shows 2.
        int add_exp = (m_Level - m_CardData.level);
        m_Labels[2].text = add_exp.ToString();
        m_Labels[3].text = m_Level.ToString();
        m_Labels[4].text = m_CardData.level.ToString();

        m_Labels[7].text = m_NextHp.ToString();
        m_Labels[8].text = m_NextAtk.ToString();
        m_Labels[9].text = m_NextDef.ToString();

        m_Labels[10].text = m_PrevHp.ToString();
        m_Labels[11].text = m_PrevAtk.ToString();
        m_Labels[12].text = m_PrevDef.ToString();

        // Exp from the target level to the one after it, taken from consecutive table totals:
        // ExpTbl[7].total 1200 and ExpTbl[6].total 900 give 300 for target 7. The label is hidden
        // at max_level, where there is no next level.
        int mgq = 0;
        if (m_Level > m_CardData.level
            && m_Level > 0 && m_Level < m_CardData.max_level)
        {
            mgq = dataContainer.ExpTbl[m_Level].total - dataContainer.ExpTbl[m_Level - 1].total;
            m_Labels[13].gameObject.SetActive(true);
            m_Labels[13].text = "次のレベルまで " + mgq.ToString();
        }
        else
        {
            m_Labels[13].gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Sets the element icon and the exp gauge. The gauge is full when the target is above the
    /// current level. At the current level it is scaled by exp over next_need_exp, and hidden when
    /// that difference is zero or the width would fall below the sprite's minWidth.
    /// </summary>
    private void UpdateSprite()
    {
        m_Sprites[0].spriteName = MyPageData.GetAreaElementIconName(m_CardData.elementType);

        if (m_Level - 1 < dataContainer.ExpTbl.Length 
            && m_CardData.level - 1 < dataContainer.ExpTbl.Length)
        {
            int next_need_exp = dataContainer.ExpTbl[m_Level - 1].total - dataContainer.ExpTbl[m_CardData.level - 1].total;
            if (m_Level == m_CardData.level)
            {
                if (next_need_exp > 0 )
                {
                    float w = (m_CardData.exp / (float)next_need_exp) * GaugeWidth;
                    if (w < m_Sprites[1].minWidth)
                    {
                        m_Sprites[1].gameObject.SetActive(false);
                    }
                    else
                    {
                        m_Sprites[1].gameObject.SetActive(true);
                        m_Sprites[1].width = (int)w;
                    }
                }
                else
                {
                    m_Sprites[1].gameObject.SetActive(false);
                }
            }
            else
            {
                m_Sprites[1].gameObject.SetActive(true);
                m_Sprites[1].width = GaugeWidth;
            }
        }
    }
	
	/// <summary>
	/// Leaving is refused while the level-up window plays.
	/// </summary>
	public override bool Prev () {
        if (m_pow_anim == false) {
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
            ReturnAction();
            return true;
        }

        return false;
	}


    /// <summary>
    /// Same step as the plus button, for callers outside the wired actions.
    /// </summary>
    public void plusOne()
    {
        if (m_Level < m_CardData.max_level && m_HandUni >= m_NextLevelUni)
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            m_Level++;
            UpdateLabel();
            UpdateButton();
            UpdateSprite();
        }
        else
        {
            CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
        }
    }

    /// <summary>
    /// Same as the confirm button.
    /// </summary>
    public void GoLevelUp()
    {
        CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
        Confine();
    }

}
