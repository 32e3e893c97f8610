/*
 * Drives one battle card, the slot chosen by mCardID, from the state held in BattleManager_Script.
 * Start builds the card from the battle root's data, or hides it for an empty slot. Then each
 * Update reruns the same checks in a fixed order: the gauges and tint, the cooldown overlay, the
 * level, cost and hp numbers, the press wobble and the arena lock. The tint is built up in mColor
 * and copied to the character widget once per frame. Releasing a press over the card summons its
 * unit or, if the unit is already summoned, tries to level it up.
 */
using UnityEngine;

public class PlayerCard : MonoBehaviour
{
  private const int BTN_MAX = 6;
  private const int LEVEL_DRAW_L = 10;
  private const int CHECK_VAL0 = 1000;
  private const int CHECK_VAL1 = 100;
  private const int CHECK_VAL2 = 10;
  private const float RED_COLOR_VAL = 0.5f;
  private const float ADD_COLOR_VAL = 0.025f;
  private const float RATE_RED_HP = 0.2f;
  public BattleManager_Script mBattleManager;
  public int mCardID;
  public ScoreManager mCardLvSocre;
  public ScoreManager mCardCostSocre;
  public ScoreManagerV2 mCardHp2Score;
  public CardSkillMax mCardSkillMax;
  public UISprite mBlackSprite;
  public UISprite mSkillSprite;
  public UISprite mFrameSprite;
  public UISprite mJobSprite;
  public UI2DSprite mChrSprite;
  public GameObject mCardChr;
  public GameObject mUiCameraObj;
  public GameObject mCardBlack;
  public GameObject mLifeFrameObj;
  public GameObject mLifeGaugeObj;
  public GameObject mSkillGaugeObj;
  public GameObject mNotSpObj;
  public GameObject mNotSummonObj;
  public GameObject mNoCardObj;
  public GameObject mCardLvObj;
  public GameObject mCardCostObj;
  public GameObject mCardJobObj;
  public GameObject mCardFrameObj;
  public GameObject mMaxObj;
  private Camera mUiCamera;
  private GameObject mElementWaveObj;
  private ParticleSystem mElementWaveParticle;
  private BoxCollider mBoxCollider;
  private Ray mBoxRay;
  private UIWidget mUiWidgetChr;
  /// <summary>
  /// Tint built up during CheckSelectActive and copied to the character widget at its end. Writes
  /// made elsewhere show only if that copy keeps them.
  /// </summary>
  private Color mColor;
  private Vector3 mLifeScale;
  private Vector3 mTouchPos;
  /// <summary>
  /// These last-shown values start at -1 so the first comparison always differs and the display is
  /// drawn.
  /// </summary>
  private int mCardLvVal;
  private int mCardCostVal;
  private int mCardHpVal;
  private int mLifeVal;
  private int mSkillVal;
  /// <summary>
  /// Green and blue level of the low-hp pulse, kept between 0.5 and 1.
  /// </summary>
  private float mCardRedVal;
  private bool mWaitFlag;
  /// <summary>
  /// True while the pulse climbs back from 0.5 toward 1.
  /// </summary>
  private bool mRedFlag;
  private bool mEnable;
  /// <summary>
  /// Makes the skill-full sound play once per fill. It is cleared whenever points drop below the
  /// maximum.
  /// </summary>
  private bool mMaxSeFlag;
  private bool mArenaActive;
  /// <summary>
  /// Frames left in the wobble that follows a successful summon.
  /// </summary>
  private int mReSizeCount;
  private bool mTutorialFlag;
  private bool mGvgBossFlag;
  /// <summary>
  /// Indexed by the element type cast to int, so it has five entries.
  /// </summary>
  private string[] FRAME_NAME_TBL = new string[5]{ "tx_cardframe_r", "tx_cardframe_b", "tx_cardframe_g", "tx_cardframe_y", "tx_cardframe_p" };
  /// <summary>
  /// Indexed by the army type cast to int, so it has six entries.
  /// </summary>
  private string[] JOB_NAME_TBL = new string[6]{ "tx_job_soldier", "tx_job_spear", "tx_job_bow", "tx_job_knight", "tx_job_magic", "tx_job_shield" };

  private void Start()
  {
    this.mUiCamera = this.mUiCameraObj.GetComponent<Camera>();
    this.mLifeFrameObj.SetActive(false);
    this.mLifeGaugeObj.SetActive(false);
    this.mSkillGaugeObj.SetActive(false);
    this.mNotSpObj.SetActive(false);
    this.mNotSummonObj.SetActive(false);
    this.mCardLvObj.SetActive(false);
    this.mCardLvSocre.OffVisible();
    this.mCardHp2Score.OffVisible();
    this.mBoxCollider = this.GetComponent<BoxCollider>();
    this.mUiWidgetChr = this.mCardChr.GetComponent<UIWidget>();
    this.mColor = new Color(1f, 1f, 1f, 1f);
    this.mLifeScale = new Vector3(1f, 1f, 1f);
    this.mTouchPos = new Vector3();
    // Clones the optional element-wave effect as a hidden child at the card's origin. It plays
    // later, when the skill gauge fills.
    if (this.mBattleManager.mBattleRoot.mElementWaveObj[this.mCardID] != null)
    {
      this.mElementWaveObj = Object.Instantiate<GameObject>(this.mBattleManager.mBattleRoot.mElementWaveObj[this.mCardID]);
      this.mElementWaveParticle = this.mElementWaveObj.GetComponent<ParticleSystem>();
      this.mElementWaveObj.transform.parent = this.transform;
      this.mElementWaveObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
      this.mElementWaveObj.transform.localScale = new Vector3(1f, 1f, 1f);
      this.mElementWaveObj.SetActive(false);
    }
    this.mCardLvVal = -1;
    this.mCardCostVal = -1;
    this.mCardHpVal = -1;
    this.mCardRedVal = 1f;
    this.mLifeVal = -1;
    this.mSkillVal = -1;
    this.mWaitFlag = false;
    this.mRedFlag = false;
    this.mMaxSeFlag = false;
    this.mCardSkillMax.SetActive(false);
    // A paramID of -1 or less marks an empty slot. That slot keeps mEnable false, so Update does
    // nothing for it and its collider stays off.
    if (this.mBattleManager.mBattleRoot.mPlayerArmyParam[this.mCardID].paramID > -1)
    {
      this.mNoCardObj.SetActive(false);
      this.SetChr(this.mBattleManager.mBattleRoot.mPlayerSprite[this.mCardID]);
      this.SetArmyType(this.mBattleManager.GetPlayerUnit(this.mCardID).GetArmyType());
      this.mCardSkillMax.SetArmyType(this.mBattleManager.GetPlayerUnit(this.mCardID).GetArmyType());
      this.SetElementType(this.mBattleManager.GetPlayerUnit(this.mCardID).GetElementType());
      this.CheckParamUpdate();
      this.mEnable = true;
    }
    else
    {
      this.mCardCostSocre.OffVisible();
      this.mCardCostObj.SetActive(false);
      this.mCardJobObj.SetActive(false);
      this.mCardFrameObj.SetActive(false);
      this.mBoxCollider.enabled = false;
      this.mEnable = false;
    }
    this.mCardBlack.SetActive(false);
    // Reports this card to the manager as initialised.
    this.mBattleManager.SetCardInitEnd(this.mCardID);
    this.SetArenaMode();
    // Read last, so the CheckParamUpdate call above still sees this flag as false.
    this.mGvgBossFlag = this.mBattleManager.GetGvgBossModeFlag();
  }

  private void Update()
  {
    // Run order matters. CheckSelectActive sets the collider and tint first, and CheckParamUpdate
    // and SetArenaMode can then change the collider in the same frame.
    if (!this.mEnable)
      return;
    this.CheckSelectActive();
    this.CalcWaitTime();
    this.CheckParamUpdate();
    this.CheckResize();
    this.SetArenaMode();
  }

  private void CheckSelectActive()
  {
    // This only gates the skill-full sound and effect. The gauges update during skill, pause and
    // result states too.
    bool inputEnabled = true;
    if (this.mBattleManager.GetGameSkillFlag() || this.mBattleManager.GetGamePauseFlag() || this.mBattleManager.GetContinueFlag() || this.mBattleManager.GetQuestResultType() != eRESULT_TYPE.eNO_RESULT)
      inputEnabled = false;
    int hp = this.mBattleManager.GetPlayerUnit(this.mCardID).GetHp();
    int maxHp = this.mBattleManager.GetPlayerUnit(this.mCardID).GetMaxHp();
    int skillPointAtStart = this.mBattleManager.GetBattleSkillPoint(this.mCardID);
    int skillPointMax = this.mBattleManager.GetBattleSkillPointMax(this.mCardID);
    bool isDead = this.mBattleManager.GetPlayerUnit(this.mCardID).IsDeath();
    UnitBase.eUNIT_STATE unitState = this.mBattleManager.GetPlayerUnit(this.mCardID).GetUnitState();
    // At game end the card freezes: nothing is updated and the tint is not applied.
    if (unitState == UnitBase.eUNIT_STATE.eSTATE_GAME_END)
      return;
    // In the tutorial, an hp of 0 or less counts as dead even when IsDeath says otherwise.
    if (this.mBattleManager.IsTutorialFlag() && hp <= 0)
      isDead = true;
    float hpRate = 0.0f;
    float skillRate = 0.0f;
    if (skillPointAtStart != (double) skillPointMax)
      this.mMaxSeFlag = false;
    if (!isDead)
    {
      // For example, hp 30 of 200 gives 0.15, which is below the 0.2 that starts the red pulse
      // below.
      hpRate = hp / (float) maxHp;
      if ((double) hpRate < 0.0)
        hpRate = 0.0f;
      // Zero or negative points leave the fill at 0.
      if (skillPointAtStart > 0)
        skillRate = skillPointAtStart / (float) skillPointMax;
      // Read before the gauges are forced on, so a card returning from the hidden state redraws
      // its gauges even when the values are unchanged.
      bool activeSelf = this.mLifeFrameObj.activeSelf;
      this.mLifeFrameObj.SetActive(true);
      this.mLifeGaugeObj.SetActive(true);
      this.mSkillGaugeObj.SetActive(true);
      this.mCardLvObj.SetActive(true);
      this.mCardLvSocre.CalcVisible();
      this.mCardHp2Score.CalcVisible();
      this.mArenaActive = true;
      if (this.mLifeVal != hp || !activeSelf)
      {
        this.mLifeVal = hp;
        this.mLifeScale.x = hpRate;
        this.mLifeGaugeObj.transform.localScale = this.mLifeScale;
      }
      if (this.mSkillVal != skillPointAtStart || !activeSelf)
      {
        this.mSkillVal = skillPointAtStart;
        this.mSkillSprite.fillAmount = skillRate;
      }
      if (skillPointAtStart == skillPointMax && inputEnabled)
      {
        // In normal mode the sound plays once per fill. In arena or tower mode it also waits for
        // the game start flag.
        if (!this.mBattleManager.GetArenaModeFlag() && !this.mBattleManager.GetTowerModeFlag())
        {
          if (!this.mMaxSeFlag)
          {
            this.mMaxSeFlag = true;
            this.mBattleManager.GetAudioManager().PlaySe(27);
          }
        }
        else if (this.mBattleManager.GetGameStartFlag() && !this.mMaxSeFlag)
        {
          this.mMaxSeFlag = true;
          this.mBattleManager.GetAudioManager().PlaySe(27);
        }
        // With no wave effect, the max indicator shows at once. Otherwise the wave plays first,
        // and when its particle time is within 0.001 of the duration it is hidden and the
        // indicator shown. While the wave is off and the indicator is on, nothing changes.
        if (this.mElementWaveObj == null)
        {
          if (!this.mCardSkillMax.IsActive())
            this.mCardSkillMax.SetActive(true);
        }
        else if (!this.mElementWaveObj.activeSelf && !this.mCardSkillMax.IsActive())
        {
          this.mElementWaveObj.SetActive(true);
        }
        else if (this.mElementWaveObj.activeSelf && this.mElementWaveParticle.time >= this.mElementWaveParticle.main.duration - 0.001f)
        {
          this.mElementWaveObj.SetActive(false);
          this.mCardSkillMax.SetActive(true);
        }
      }
      else
      {
        if (this.mElementWaveObj != null && this.mElementWaveObj.activeSelf)
          this.mElementWaveObj.SetActive(false);
        if (this.mCardSkillMax.IsActive())
          this.mCardSkillMax.SetActive(false);
      }
    }
    else
    {
      // Storing these values now makes the gauges redraw if the unit comes back, because
      // activeSelf will be false.
      this.mLifeVal = hp;
      this.mSkillVal = skillPointAtStart;
      this.mLifeFrameObj.SetActive(false);
      this.mLifeGaugeObj.SetActive(false);
      this.mSkillGaugeObj.SetActive(false);
      this.mCardLvObj.SetActive(false);
      if (this.mElementWaveObj != null)
        this.mElementWaveObj.SetActive(false);
      this.mCardSkillMax.SetActive(false);
      this.mCardLvSocre.OffVisible();
      this.mCardHp2Score.OffVisible();
    }
    if (!this.mBattleManager.GetArenaModeFlag() && !this.mBattleManager.GetTowerModeFlag())
    {
      // The card is affordable when its cost does not exceed the current cost count. Otherwise it
      // is greyed to 0.5 and the pulse resets.
      if (this.mBattleManager.GetArmyCost(this.mCardID) <= (double) this.mBattleManager.GetCostCount())
      {
        this.mNotSpObj.SetActive(false);
        if (!isDead)
        {
          // At 0.025 per frame, each half of the pulse takes 20 frames: from 1 down to 0.5, then
          // back up, then repeating while hp stays under 0.2. Red stays at 1, so the card flashes
          // red. At 0.2 or above the level only rises back to 1.
          if ((double) hpRate >= 0.200000002980232)
          {
            this.mCardRedVal += 0.025f;
            if (this.mCardRedVal >= 1.0)
            {
              this.mCardRedVal = 1f;
              this.mRedFlag = false;
            }
          }
          else if (!this.mRedFlag)
          {
            this.mCardRedVal -= 0.025f;
            if (this.mCardRedVal <= 0.5)
            {
              this.mCardRedVal = 0.5f;
              this.mRedFlag = true;
            }
          }
          else
          {
            this.mCardRedVal += 0.025f;
            if (this.mCardRedVal >= 1.0)
            {
              this.mCardRedVal = 1f;
              this.mRedFlag = false;
            }
          }
          this.mColor.r = 1f;
          this.mColor.g = this.mCardRedVal;
          this.mColor.b = this.mCardRedVal;
        }
        else
        {
          // A dead unit's card fades from any red tint toward white and drops its gauges.
          this.mLifeVal = 0;
          this.mLifeFrameObj.SetActive(false);
          this.mLifeGaugeObj.SetActive(false);
          this.mSkillGaugeObj.SetActive(false);
          this.mCardLvObj.SetActive(false);
          this.mCardLvSocre.OffVisible();
          this.mCardHp2Score.OffVisible();
          this.mCardRedVal += 0.025f;
          if (this.mCardRedVal >= 1.0)
            this.mCardRedVal = 1f;
          this.mColor.r = this.mCardRedVal;
          this.mColor.g = this.mCardRedVal;
          this.mColor.b = this.mCardRedVal;
          this.mRedFlag = false;
        }
      }
      else
      {
        this.mNotSpObj.SetActive(true);
        this.mColor.r = 0.5f;
        this.mColor.g = 0.5f;
        this.mColor.b = 0.5f;
        this.mCardRedVal = 1f;
        this.mRedFlag = false;
      }
      // The tutorial locks and greys the card. The GvG boss flag then disables the collider in
      // either case.
      if (this.mTutorialFlag)
      {
        this.mBoxCollider.enabled = false;
        this.mColor.r = 0.5f;
        this.mColor.g = 0.5f;
        this.mColor.b = 0.5f;
      }
      else
        this.mBoxCollider.enabled = true;
      if (this.mGvgBossFlag)
        this.mBoxCollider.enabled = false;
    }
    else if (this.mArenaActive && hp <= 0)
    {
      this.mNotSummonObj.SetActive(true);
      this.mColor.r = 0.5f;
      this.mColor.g = 0.5f;
      this.mColor.b = 0.5f;
    }
    // Applies in every mode. It disables and greys the card when the unit reports ex skill 21,
    // CheckGrantExSkill(21) is false and hp is 0 or less.
    if (this.mBattleManager.GetPlayerUnit(this.mCardID).CheckExSkill(21) && !this.mBattleManager.GetPlayerUnit(this.mCardID).CheckGrantExSkill(21) && hp <= 0)
    {
      this.mNotSummonObj.SetActive(true);
      this.mBoxCollider.enabled = false;
      this.mColor.r = 0.5f;
      this.mColor.g = 0.5f;
      this.mColor.b = 0.5f;
    }
    this.mUiWidgetChr.color = this.mColor;
  }

  /// <summary>
  /// The cooldown overlay is used only outside arena and tower modes. Above a wait of 0.01 it is
  /// shown once and its fill follows GetArmyRate every frame. It is hidden once when the wait ends.
  /// </summary>
  private void CalcWaitTime()
  {
    if (this.mBattleManager.GetArenaModeFlag() || this.mBattleManager.GetTowerModeFlag())
      return;
    if ((double) this.mBattleManager.GetArmyWait(this.mCardID) > 0.00999999977648258)
    {
      if (!this.mWaitFlag)
      {
        this.mCardBlack.SetActive(true);
        this.mWaitFlag = true;
      }
      this.mBlackSprite.fillAmount = this.mBattleManager.GetArmyRate(this.mCardID);
    }
    else
    {
      if (!this.mWaitFlag)
        return;
      this.mCardBlack.SetActive(false);
      this.mWaitFlag = false;
    }
  }

  private void OnPress(bool pressed)
  {
    // Acts only on release (pressed false), and only if the touch is still over this card and no
    // tutorial, continue, skill, skill menu or result state is active.
    if (this.mBattleManager.IsTutorialFlag() || this.mBattleManager.GetContinueFlag() || (this.mBattleManager.GetGameSkillMenuFlag() || this.mBattleManager.GetGameSkillFlag()) || (!this.mBattleManager.IsGameStartInitEnd() || this.mBattleManager.GetQuestResultType() != eRESULT_TYPE.eNO_RESULT || (pressed || !this.CheckOnButton())))
      return;
    if (!this.mBattleManager.IsSummonUnit(this.mCardID))
    {
      // The first summon starts the battle timer.
      if (!this.mBattleManager.GetTimerManager().IsStartFlag())
        this.mBattleManager.GetTimerManager().TimerStart();
      this.mBattleManager.GameStartTime();
      this.mBattleManager.SetSelectCard(this.mCardID);
      // The x position is the negated panel x minus 250, so a panel at x 100 summons at -350. y is
      // always 28. A failed summon plays sound 25.
      if (!this.mBattleManager.SummonUnit((float) (-(double) this.mBattleManager.GetPanelMainTransform().localPosition.x - 250.0), 28f))
      {
        this.mBattleManager.GetAudioManager().PlaySe(25);
      }
      else
      {
        // An even count makes CheckResize give five alternating frames before restoring the scale.
        this.mReSizeCount = 6;
        if (!this.mGvgBossFlag)
          return;
        this.mBoxCollider.enabled = false;
        this.mColor.r = 0.5f;
        this.mColor.g = 0.5f;
        this.mColor.b = 0.5f;
      }
    }
    else if (this.mBattleManager.SetUnitLevelUp(this.mCardID))
    {
      this.mBattleManager.GetAudioManager().PlaySe(10);
      this.mBattleManager.GetEffectManager().OneShotUIParticle(3, this.transform.localPosition.x, this.transform.localPosition.y, false);
    }
    else
      this.mBattleManager.GetAudioManager().PlaySe(25);
  }

  /// <summary>
  /// Casts a ray from the UI camera through touch 0 and tests it against this card's collider only,
  /// so overlapping cards do not block each other.
  /// </summary>
  private bool CheckOnButton()
  {
    this.mTouchPos.x = BattleInput.GetPositionX(0);
    this.mTouchPos.y = BattleInput.GetPositionY(0);
    this.mTouchPos.z = 0.0f;
    this.mBoxRay = this.mUiCamera.ScreenPointToRay(this.mTouchPos);
    RaycastHit hitInfo;
    if (this.mBoxCollider.Raycast(this.mBoxRay, out hitInfo, float.PositiveInfinity))
      return true;
    return false;
  }

  /// <summary>
  /// Each value is pushed to its score widget only when it changes.
  /// </summary>
  private void CheckParamUpdate()
  {
    int battleCardLv = this.mBattleManager.GetBattleCardLv(this.mCardID);
    if (this.mCardLvVal != battleCardLv)
    {
      this.mCardLvVal = battleCardLv;
      // From level 30, the max marker replaces the number.
      if (this.mCardLvVal < 30)
      {
        this.mCardLvSocre.SetScore(this.mCardLvVal);
        this.mMaxObj.SetActive(false);
      }
      else
      {
        this.mCardLvSocre.OffVisible();
        this.mMaxObj.SetActive(true);
      }
    }
    int battleCardCost = this.mBattleManager.GetBattleCardCost(this.mCardID);
    if (this.mCardCostVal != battleCardCost)
    {
      this.mCardCostVal = battleCardCost;
      this.mCardCostSocre.SetScore(this.mCardCostVal);
    }
    int hp = this.mBattleManager.GetPlayerUnit(this.mCardID).GetHp();
    // Negative hp is shown as 0.
    if (hp < 0)
      hp = 0;
    if (this.mCardHpVal != hp)
    {
      this.mCardHpVal = hp;
      this.mCardHp2Score.SetScore(this.mCardHpVal);
    }
    // The rest runs only with the GvG boss flag set and hp at 0 or less. Because it runs after
    // CheckSelectActive, it re-enables the collider that CheckSelectActive turned off in the same
    // frame.
    if (!this.mGvgBossFlag || hp > 0 || !this.mGvgBossFlag)
      return;
    this.mBoxCollider.enabled = true;
    this.mColor.r = 1f;
    this.mColor.g = 1f;
    this.mColor.b = 1f;
  }

  /// <summary>
  /// A value outside the table's five entries throws IndexOutOfRangeException.
  /// </summary>
  public void SetElementType(eELEMENT_TYPE eType)
  {
    this.mFrameSprite.spriteName = this.FRAME_NAME_TBL[(int) eType];
    this.mFrameSprite.MakePixelPerfect();
  }

  public void SetArmyType(eARMY_TYPE eType)
  {
    this.mJobSprite.spriteName = this.JOB_NAME_TBL[(int) eType];
    this.mJobSprite.MakePixelPerfect();
  }

  public void SetChr(Sprite set)
  {
    this.mChrSprite.sprite2D = set;
    this.mChrSprite.MakePixelPerfect();
  }

  public void SetTutorialMode(bool flg)
  {
    this.mTutorialFlag = flg;
  }

  private void SetArenaMode()
  {
    // Arena and tower modes hide level and cost and disable presses on every frame.
    if (!this.mBattleManager.GetArenaModeFlag() && !this.mBattleManager.GetTowerModeFlag())
      return;
    this.mCardLvSocre.OffVisible();
    this.mCardCostSocre.OffVisible();
    this.mCardLvObj.SetActive(false);
    this.mCardCostObj.SetActive(false);
    this.mBoxCollider.enabled = false;
    // Card 4 is switched off entirely, and an inactive GameObject gets no further Update calls.
    if (this.mCardID != 4)
      return;
    this.mCardChr.SetActive(false);
    this.gameObject.SetActive(false);
  }

  /// <summary>
  /// The scale alternates between 0.999 (odd counts) and 1.001 (even counts) and returns to 1 at
  /// zero. From 6 the sequence is 0.999, 1.001, 0.999, 1.001, 0.999, then 1.
  /// </summary>
  private void CheckResize()
  {
    if (this.mReSizeCount <= 0)
      return;
    --this.mReSizeCount;
    if (this.mReSizeCount == 0)
      this.transform.localScale = new Vector3(1f, 1f, 1f);
    else if (this.mReSizeCount % 2 == 0)
      this.transform.localScale = new Vector3(1f, 1.001f, 1f);
    else
      this.transform.localScale = new Vector3(1f, 0.999f, 1f);
  }

  public void SetTutorialCardShine()
  {
    // mWaitFlag is left as it is, so CalcWaitTime will not reshow the overlay during the same
    // wait.
    this.mCardBlack.SetActive(false);
  }
}
