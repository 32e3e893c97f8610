/*
 * Stages one player unit's skill as a state machine that advances once per frame. It zooms to the
 * caster, darkens the backdrop, and plays the aura and the character cut-in. It then runs the
 * skill animation, whose events apply damage, recovery or additional effects, and finally restores
 * camera, UI, units and timer. The caller sets per-card cut-in data, calls SetSkillStartParam
 * (which precomputes per-target damage), then any SetSkillAdditionalParam calls, then
 * SetSkillStart, and ticks Update until IsSkillProductionFlag turns false. When skipping, every
 * hit lands at once; skills with a BGM SE duck the BGM meanwhile.
 */
using System;
using UnityEngine;

public class SkillProductionManager
{
	/// <summary>
	/// Current stage, which Update dispatches on. SetSkillStart enters eSTATE_MOVE_INIT and
	/// CameraEndUpdate returns to eSTATE_INIT, where Update only runs the BGM step.
	/// </summary>
	private SkillProductionManager.eSKILL_STATE mSkillState;

	/// <summary>
	/// Drives the BGM ramp in SkillBgmUpdate. It stays eSTATE_NON unless the caster has a skill BGM
	/// SE and the skill is not skipped.
	/// </summary>
	private SkillProductionManager.eSKILL_BGM_STATE mSkillBgmState;

	public BattleManager_Script mBattleManager;

	public CameraMain_Script mCameraMain;

	public MoveCamera_Script mMoveCamera;

	public GameObject mUIRoot;

	public GameObject mChrCutInCamera;

	public CutInChrManager mCutInChrManager;

	public GameObject mFinishCutInCamera;

	public CutInFinishManager mCutInFinishManager;

	/// <summary>
	/// Backdrop overlay, located by the scene name "SkillBack" in Init. CameraStartUpdate shows it
	/// black and fades it; once the effect starts it moves toward mSkillBackAlpha.
	/// </summary>
	private SkillBack mSkillBack;

	/// <summary>
	/// Full-screen overlay located as "SkillFront". Its black or white fades bracket each
	/// transition, and several stages wait for IsFadeEnd before advancing.
	/// </summary>
	private SkillBack mSkillFront;

	private GameObject mSkillParticleObject;

	private Vector2 mSkillPos = default(Vector2);

	/// <summary>
	/// Local position of the caster's skill enemy transform, captured at the first enemy-trans
	/// event. Later frames move in-range targets by their offset from it.
	/// </summary>
	private Vector3 mBaseEnemyTransPos = default(Vector3);

	/// <summary>
	/// Last value written to Time.timeScale during the effect. The -1 start makes the first
	/// positive time event always differ by more than 0.01, so it is applied.
	/// </summary>
	private float mSkillTimeScale = -1f;

	/// <summary>
	/// Skill id passed to GetSkillParticle when the effect stage spawns the main particle.
	/// </summary>
	private int mSkillMainID = -1;

	/// <summary>
	/// Id for OneShotSkillParticle, which spawns at every in-range unit on each hit; -1 turns those
	/// particles off.
	/// </summary>
	private int mSkillUnitID = -1;

	/// <summary>
	/// Backdrop opacity to move toward when the effect starts, compared with 0.8 (the level
	/// CameraStartUpdate fades to). Arena and tower modes force it to 1.
	/// </summary>
	private float mSkillBackAlpha = 1f;

	/// <summary>
	/// Index of the casting player unit, used with GetPlayerUnit and to index the per-card sprite,
	/// parameter and name tables.
	/// </summary>
	private int mUseUnitID = -1;

	/// <summary>
	/// Hits applied so far; each hit event adds one. Reaching mSkillAtkCountMax marks the finish
	/// hit and triggers the additional effects.
	/// </summary>
	private int mSkillAtkCount;

	private int mSkillAtkCountMax;

	/// <summary>
	/// Set at the caster animation's first enemy-trans event. From then on, CheckSkillAnimParam
	/// moves in-range targets every frame.
	/// </summary>
	private bool mEnemyTransFlag;

	/// <summary>
	/// True from SetSkillStart until CameraEndUpdate finishes; the caller reads it through
	/// IsSkillProductionFlag.
	/// </summary>
	private bool mSkillProductionFlag;

	/// <summary>
	/// Taken from the battle manager in SetSkillStart. It selects the animated path or the path
	/// where SkillSkipUpdate resolves every hit at once.
	/// </summary>
	private bool mSkillSkipFlag;

	/// <summary>
	/// True when the caster has a skill BGM SE. mSkillBgmSeID holds that SE number and
	/// mSkillBgmSeUseID the playback handle captured when it plays.
	/// </summary>
	private bool mSkillBgmSeFlag;

	private int mSkillBgmSeID = -1;

	private int mSkillBgmSeUseID = -1;

	/// <summary>
	/// Volume change per frame for the BGM ramp: one sixth of the saved BGM volume, or 1 when that
	/// volume is 0.1 or less, so the drop finishes in one step.
	/// </summary>
	private float mSkillBgmSubVal;

	/// <summary>
	/// Latch so the finish cut-in plays at most once per skill.
	/// </summary>
	private bool mFinishCutInFlag;

	/// <summary>
	/// Set when the closing front fade starts. SkillEffectUpdate and SkillSkipUpdate wait for this
	/// flag plus the end of the fade before tearing down.
	/// </summary>
	private bool mFinishFadeFlag;

	/// <summary>
	/// Latch so SetSkillDamage goes to the targets only on the first hit event.
	/// </summary>
	private bool mSkillAnimHit;

	/// <summary>
	/// Set by a damage event from the animation, or by reaching the last hit of a multi-hit skill.
	/// It makes the current hit use the finish table and is cleared after every hit.
	/// </summary>
	private bool mSkillAnimDamage;

	/// <summary>
	/// True once the camera follows the caster's animated skill transform, so SetStartSkillTrans is
	/// not issued again.
	/// </summary>
	private bool mSkillAnimCamera;

	/// <summary>
	/// Element per card id, written by SetCutInCharSkillImage; card ids must be 0 to 4.
	/// </summary>
	private int[] mElementType = new int[5];

	/// <summary>
	/// Skill name per card id; SetSkillStart hands the caster's entry to the character cut-in.
	/// </summary>
	private string[] mSkillName = new string[5];

	/// <summary>
	/// Per-hit base damage for player targets, indexed by hit-enable id and filled by
	/// CalcSkillDamage; each finish table holds twice its normal table. Ids must stay below 25 for
	/// players, 100 for enemies and 10 for bosses.
	/// </summary>
	private int[] mSkillPlayerNormalDamage = new int[25];

	private int[] mSkillPlayerFinishDamage = new int[25];

	private int[] mSkillEnemyNormalDamage = new int[100];

	private int[] mSkillEnemyFinishDamage = new int[100];

	private int[] mSkillBossNormalDamage = new int[10];

	private int[] mSkillBossFinishDamage = new int[10];

	/// <summary>
	/// Heal per hit. When the skill is not additional-only, a nonzero value selects the recovery
	/// path instead of damage.
	/// </summary>
	private int mSkillRecoveryHp;

	/// <summary>
	/// First of three additional-effect slots (type, max, rate). SetSkillStartParam resets all
	/// three to eSKILL_NON, and slot 1 decides whether SetSkillAdditionalFinish does anything.
	/// </summary>
	private eADDITIONAL_SKILL_TYPE mInitAdditionalType1 = eADDITIONAL_SKILL_TYPE.eSKILL_NON;

	private int mInitAdditionalMax1;

	private float mInitAdditionalRate1;

	private eADDITIONAL_SKILL_TYPE mInitAdditionalType2 = eADDITIONAL_SKILL_TYPE.eSKILL_NON;

	private int mInitAdditionalMax2;

	private float mInitAdditionalRate2;

	private eADDITIONAL_SKILL_TYPE mInitAdditionalType3 = eADDITIONAL_SKILL_TYPE.eSKILL_NON;

	private int mInitAdditionalMax3;

	private float mInitAdditionalRate3;

	/// <summary>
	/// True when neither the damage rate nor the recovery rate exceeds 0.1. Hit events then only
	/// count toward applying the additional effects.
	/// </summary>
	private bool mAdditionalOnly;

	private const int DAMAGE_DRAW_VAL_WAIT = 20;

	private const int DAMAGE_DRAW_END_WAIT = 40;

	private const int MULTI_HIT_VAL = 2;

	private const float FIRST_CUTIN_BACK_ALPHA = 0.8f;

	private const float CHECK_ENABLE_VAL = 0.1f;

	private const float SKIL_BGM_CANGE_VAL = 6f;

	/// <summary>
	/// Registers both cut-in effects for a card from mElementLineObj and mElementKonaObj, then
	/// stores the card's element and skill name. It must run for the caster before SetSkillStart
	/// reads the name.
	/// </summary>
	public void SetCutInCharSkillImage(int nCardID, int nElement, string sName)
	{
		this.mCutInFinishManager.SetCutInEffect(nCardID, this.mBattleManager.mBattleRoot.mElementLineObj[nCardID]);
		this.mCutInChrManager.SetCutInEffect(nCardID, this.mBattleManager.mBattleRoot.mElementKonaObj[nCardID]);
		this.mElementType[nCardID] = nElement;
		this.mSkillName[nCardID] = sName;
	}

	/// <summary>
	/// Records the caster, skill ids and backdrop alpha, clears the additional slots, and picks the
	/// skill kind. Call it before SetSkillAdditionalParam1..3, since it erases them, and before
	/// SetSkillStart. nMaxAttack is the hit count and must be at least 1 on the damage path, where
	/// it is a divisor.
	/// </summary>
	public void SetSkillStartParam(float fPosX, float fPosY, int nUseUnitID, int nSkillMainID, int nSkillUnitID, float fAlpha = 1f, int nMaxAttack = 1, float fDamageRate = 1f, float fRecoveryRate = 0f)
	{
		this.mInitAdditionalType1 = eADDITIONAL_SKILL_TYPE.eSKILL_NON;
		this.mInitAdditionalMax1 = 0;
		this.mInitAdditionalRate1 = 0f;
		this.mInitAdditionalType2 = eADDITIONAL_SKILL_TYPE.eSKILL_NON;
		this.mInitAdditionalMax2 = 0;
		this.mInitAdditionalRate2 = 0f;
		this.mInitAdditionalType3 = eADDITIONAL_SKILL_TYPE.eSKILL_NON;
		this.mInitAdditionalMax3 = 0;
		this.mInitAdditionalRate3 = 0f;
		this.mSkillPos.x = fPosX;
		this.mSkillPos.y = fPosY;
		this.mUseUnitID = nUseUnitID;
		this.mSkillMainID = nSkillMainID;
		this.mSkillUnitID = nSkillUnitID;
		this.mSkillBackAlpha = fAlpha;
		if (this.mBattleManager.GetArenaModeFlag() || this.mBattleManager.GetTowerModeFlag())
		{
			this.mSkillBackAlpha = 1f;
		}
		this.mSkillRecoveryHp = 0;
		this.mAdditionalOnly = false;
		// Rates of 0.1 or less count as absent. For example, (0.05, 0.5) takes the recovery branch
		// and (0, 0) makes the skill additional-only.
		if (fDamageRate > 0.1f)
		{
			this.CalcSkillDamage(nMaxAttack, fDamageRate);
		}
		else if (fRecoveryRate > 0.1f)
		{
			// Heal per hit is attack times rate, truncated: attack 1000 at rate 0.3 gives 300.
			float recoveryHp = this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetAttack() * fRecoveryRate;
			// During an arena duel event, the caster's attack is divided before the rate is
			// applied, but only if its element matches an event element. Up element with value 10:
			// 1100 / 1.1 = 1000. Down element with value 80: 800 / 0.8 = 1000. Either result times
			// rate 0.3 gives 300.
			if (this.mBattleManager.GetArenaModeFlag() && dataContainer.DuelEvent.is_event)
			{
				if (dataContainer.DuelEvent.up_element_type == (int)this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetElementType())
				{
					recoveryHp = this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetAttack() / (1f + dataContainer.DuelEvent.up_element_value * 0.01f) * fRecoveryRate;
				}
				else if (dataContainer.DuelEvent.down_element_type == (int)this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetElementType())
				{
					recoveryHp = this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetAttack() / (dataContainer.DuelEvent.down_element_value * 0.01f) * fRecoveryRate;
				}
			}
			this.mSkillRecoveryHp = (int)recoveryHp;
		}
		else
		{
			this.mAdditionalOnly = true;
		}
		// The counter is also reset here for the recovery and additional-only kinds, which never
		// reach CalcSkillDamage.
		this.mSkillAtkCount = 0;
		this.mSkillAtkCountMax = nMaxAttack;
	}

	/// <summary>
	/// Starts the production behind a black front fade, sets up the character cut-in, records the
	/// combo and stops the battle timer. It resets every per-skill latch so nothing carries over
	/// from the previous skill, then fades out uninvolved units. Init must have run first.
	/// </summary>
	public void SetSkillStart()
	{
		this.mSkillSkipFlag = this.mBattleManager.GetSkillSkipFlag();
		this.mSkillFront.gameObject.SetActive(true);
		this.mSkillFront.SetBlack();
		this.mSkillFront.SetFadeOut(0.1f, 1f);
		this.mSkillProductionFlag = true;
		this.mCutInChrManager.SetCutInID(this.mUseUnitID);
		this.mCutInChrManager.SetChrSprite(this.mBattleManager.mBattleRoot.mCutInChrSprite[this.mUseUnitID]);
		this.mCutInChrManager.SetNameSprite(this.mBattleManager.mBattleRoot.mElementNameSprite[this.mUseUnitID]);
		this.mCutInChrManager.SetSkillName(this.mSkillName[this.mUseUnitID]);
		this.mBattleManager.SetSkillCombo(this.mUseUnitID);
		// The chain number shown is the combo count after SetSkillCombo minus two; a count of 3
		// shows 1.
		this.mCutInChrManager.SetChainNo(this.mBattleManager.GetSkillComboCount() - 2);
		this.mBattleManager.GetTimerManager().TimerStop();
		this.mSkillState = SkillProductionManager.eSKILL_STATE.eSTATE_MOVE_INIT;
		this.mSkillTimeScale = -1f;
		this.mEnemyTransFlag = false;
		this.mFinishCutInFlag = false;
		this.mFinishFadeFlag = false;
		this.mSkillAnimHit = false;
		this.mSkillAnimDamage = false;
		this.mSkillAnimCamera = false;
		this.mSkillBgmSeFlag = false;
		this.mSkillBgmSeID = -1;
		this.mSkillBgmSeUseID = -1;
		this.mSkillBgmState = SkillProductionManager.eSKILL_BGM_STATE.eSTATE_NON;
		// The BGM ramp is armed only on the animated path, so skipped skills never change volumes.
		if (!this.mSkillSkipFlag)
		{
			this.mSkillBgmSeFlag = this.mBattleManager.GetPlayerUnit(this.mUseUnitID).IsSkillBgmSe();
			if (this.mSkillBgmSeFlag)
			{
				this.mSkillBgmSeID = this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetSkillBgmSeID();
				this.mSkillBgmState = SkillProductionManager.eSKILL_BGM_STATE.eSTATE_BGM_OFF;
				// Example: a BGM volume of 0.6 gives a step of 0.1, so the music reaches 0 after
				// about six frames. A volume of 0.05 uses step 1 and drops at once.
				if (MyPageData.m_BGMVolume > 0.1f)
				{
					this.mSkillBgmSubVal = MyPageData.m_BGMVolume / 6f;
				}
				else
				{
					this.mSkillBgmSubVal = 1f;
				}
			}
		}
		// Players outside the skill range fade out, except the caster. Every enabled player also
		// loses its target icon, resets its skip parameters and is told whether this skill is
		// skipped.
		for (int i = 0; i < this.mBattleManager.GetPlayerHitEnableCount(); i++)
		{
			int playerHitEnableID = this.mBattleManager.GetPlayerHitEnableID(i);
			if (!this.mBattleManager.GetPlayerUnit(playerHitEnableID).IsSkillRangeFlag() && this.mUseUnitID != playerHitEnableID)
			{
				this.mBattleManager.GetPlayerUnit(playerHitEnableID).SetFadeOut();
			}
			this.mBattleManager.GetPlayerUnit(playerHitEnableID).SetSkillTargetIcon(false);
			this.mBattleManager.GetPlayerUnit(playerHitEnableID).SkillSkipParamReset();
			this.mBattleManager.GetPlayerUnit(playerHitEnableID).SetLateSkipFlag(this.mSkillSkipFlag);
		}
		for (int j = 0; j < this.mBattleManager.GetEnemyHitEnableCount(); j++)
		{
			int enemyHitEnableID = this.mBattleManager.GetEnemyHitEnableID(j);
			if (!this.mBattleManager.GetEnemyUnit(enemyHitEnableID).IsSkillRangeFlag())
			{
				if (this.mUseUnitID != enemyHitEnableID)
				{
					this.mBattleManager.GetEnemyUnit(enemyHitEnableID).SetFadeOut();
				}
				else
				{
					this.mBattleManager.GetEnemyUnit(enemyHitEnableID).SetFadeOut();
				}
			}
			this.mBattleManager.GetEnemyUnit(enemyHitEnableID).SetSkillTargetIcon(false);
			this.mBattleManager.GetEnemyUnit(enemyHitEnableID).SkillSkipParamReset();
			this.mBattleManager.GetEnemyUnit(enemyHitEnableID).SetLateSkipFlag(this.mSkillSkipFlag);
		}
		// Screen-enabled enemies get the same handling as hit-enabled enemies.
		for (int k = 0; k < this.mBattleManager.GetEnemyScreenEnableCount(); k++)
		{
			int enemyScreenEnableID = this.mBattleManager.GetEnemyScreenEnableID(k);
			if (!this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).IsSkillRangeFlag())
			{
				if (this.mUseUnitID != enemyScreenEnableID)
				{
					this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).SetFadeOut();
				}
				else
				{
					this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).SetFadeOut();
				}
			}
			this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).SetSkillTargetIcon(false);
			this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).SkillSkipParamReset();
			this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).SetLateSkipFlag(this.mSkillSkipFlag);
		}
		// Every living general fades out whatever the range; none of the damage or heal code here
		// targets generals.
		for (int l = 0; l < this.mBattleManager.GetGeneralCount(); l++)
		{
			if (this.mBattleManager.GetGeneralUnit(l).GetHp() > 0)
			{
				this.mBattleManager.GetGeneralUnit(l).SetFadeOut();
			}
		}
		for (int m = 0; m < this.mBattleManager.GetBossHitEnableCount(); m++)
		{
			int bossHitEnableID = this.mBattleManager.GetBossHitEnableID(m);
			if (!this.mBattleManager.GetBossUnit(bossHitEnableID).IsSkillRangeFlag())
			{
				this.mBattleManager.GetBossUnit(bossHitEnableID).SetFadeOut();
			}
			this.mBattleManager.GetBossUnit(bossHitEnableID).SetSkillTargetIcon(false);
			this.mBattleManager.GetBossUnit(bossHitEnableID).SkillSkipParamReset();
			this.mBattleManager.GetBossUnit(bossHitEnableID).SetLateSkipFlag(this.mSkillSkipFlag);
		}
	}

	public bool IsSkillProductionFlag()
	{
		return this.mSkillProductionFlag;
	}

	/// <summary>
	/// Finds both overlays by scene name and hides them. Must run before SetSkillStart, which
	/// activates mSkillFront.
	/// </summary>
	public void Init()
	{
		this.mSkillBack = GameObject.Find("SkillBack").transform.GetComponent<SkillBack>();
		this.mSkillFront = GameObject.Find("SkillFront").transform.GetComponent<SkillBack>();
		this.mSkillBack.gameObject.SetActive(false);
		this.mSkillFront.gameObject.SetActive(false);
	}

	/// <summary>
	/// Called every frame. Animated order: MOVE_INIT, MOVE_END, CAMERA_START, UNIT_AURA, CUTIN_CHR,
	/// SKILL_EFFECT, CAMERA_END, then INIT. Skipped order: CAMERA_START, CUTIN_CHR, SKILL_SKIP,
	/// CAMERA_END. The BGM step runs after the stage in every state.
	/// </summary>
	public void Update()
	{
		switch (this.mSkillState)
		{
		case SkillProductionManager.eSKILL_STATE.eSTATE_MOVE_INIT:
			this.MoveInitUpdate();
			break;
		case SkillProductionManager.eSKILL_STATE.eSTATE_MOVE_END:
			this.MoveEndUpdate();
			break;
		case SkillProductionManager.eSKILL_STATE.eSTATE_CUTIN_CHR:
			this.CutInChrUpdate();
			break;
		case SkillProductionManager.eSKILL_STATE.eSTATE_CAMERA_START:
			this.CameraStartUpdate();
			break;
		case SkillProductionManager.eSKILL_STATE.eSTATE_UNIT_AURA:
			this.UnitAuraUpdate();
			// Animation SEs are checked during both the aura and the effect; hit events are
			// handled only during the effect.
			this.CheckSkillAnimSe();
			break;
		case SkillProductionManager.eSKILL_STATE.eSTATE_SKILL_EFFECT:
			this.SkillEffectUpdate();
			this.CheckSkillAnimSe();
			this.CheckSkillAnimParam();
			break;
		case SkillProductionManager.eSKILL_STATE.eSTATE_CAMERA_END:
			this.CameraEndUpdate();
			break;
		case SkillProductionManager.eSKILL_STATE.eSTATE_SKILL_SKIP:
			this.SkillSkipUpdate();
			break;
		}
		this.SkillBgmUpdate();
	}

	/// <summary>
	/// Waits for the black front fade to end. It then moves the caster to its skill position,
	/// aligns the background Y with it, and places in-range enemies and bosses relative to the
	/// caster's skill Z. Finally it hides the UI and starts the camera zoom (factor 2) and the move
	/// toward the caster.
	/// </summary>
	private void MoveInitUpdate()
	{
		if (!this.mSkillFront.IsFadeEnd())
		{
			return;
		}
		this.mBattleManager.GetPlayerUnit(this.mUseUnitID).SetMoveStartSkillPos();
		Vector2 nowPosition = this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetNowPosition();
		this.mBattleManager.GetBaseScrollMap().SetMoveBgPosY(nowPosition.y);
		float skillBaseZ = this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetSkillBaseZ();
		for (int i = 0; i < this.mBattleManager.GetEnemyHitEnableCount(); i++)
		{
			int enemyHitEnableID = this.mBattleManager.GetEnemyHitEnableID(i);
			if (this.mBattleManager.GetEnemyUnit(enemyHitEnableID).IsSkillRangeFlag())
			{
				this.mBattleManager.GetEnemyUnit(enemyHitEnableID).StartSkillPosInit(skillBaseZ);
			}
		}
		for (int j = 0; j < this.mBattleManager.GetEnemyScreenEnableCount(); j++)
		{
			int enemyScreenEnableID = this.mBattleManager.GetEnemyScreenEnableID(j);
			if (this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).IsSkillRangeFlag())
			{
				this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).StartSkillPosInit(skillBaseZ);
			}
		}
		for (int k = 0; k < this.mBattleManager.GetBossHitEnableCount(); k++)
		{
			int bossHitEnableID = this.mBattleManager.GetBossHitEnableID(k);
			if (this.mBattleManager.GetBossUnit(bossHitEnableID).IsSkillRangeFlag())
			{
				this.mBattleManager.GetBossUnit(bossHitEnableID).StartSkillPosInit(skillBaseZ);
			}
			// Every enabled boss gets SkillAnimInitEnd, whether in range or not.
			this.mBattleManager.GetBossUnit(bossHitEnableID).SkillAnimInitEnd();
		}
		this.mUIRoot.SetActive(false);
		this.mCameraMain.SetSkillFlag(true);
		this.mMoveCamera.SetSkillFlag(true);
		this.mCameraMain.SetSkillStart(2f);
		this.mMoveCamera.SetSkillStart(this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetNowPosition());
		this.mSkillState = SkillProductionManager.eSKILL_STATE.eSTATE_MOVE_END;
	}

	/// <summary>
	/// Advances both camera moves every frame. Once both the zoom and the move report done, it
	/// fades the front overlay away and goes to CAMERA_START.
	/// </summary>
	private void MoveEndUpdate()
	{
		this.mCameraMain.SkillUpdate();
		this.mMoveCamera.SkillUpdate();
		if (!this.mCameraMain.IsSkillScaleFlag() && !this.mMoveCamera.IsSkillMoveFlag())
		{
			this.mSkillFront.SetFadeIn(0.1f, 0f);
			this.mSkillState = SkillProductionManager.eSKILL_STATE.eSTATE_CAMERA_START;
		}
	}

	/// <summary>
	/// Waits until the character cut-in has ended or signals the skill start. Animated path:
	/// adjusts the backdrop, spawns the skill particle at the caster, ends the aura, starts the
	/// attack animation and enters SKILL_EFFECT. Skip path: starts a white front fade and goes to
	/// SKILL_SKIP.
	/// </summary>
	private void CutInChrUpdate()
	{
		// The animation may ask for the camera while the cut-in is still playing. Latching here
		// keeps the camera from being attached a second time later.
		if (!this.mSkillAnimCamera && this.mBattleManager.GetPlayerUnit(this.mUseUnitID).IsAnimCamera())
		{
			this.mCameraMain.SetStartSkillTrans(this.mBattleManager.GetSkillAnimTrans(this.mUseUnitID));
			this.mMoveCamera.SetStartSkillTrans(this.mBattleManager.GetSkillAnimTrans(this.mUseUnitID));
			this.mSkillAnimCamera = true;
		}
		if (!this.mCutInChrManager.IsEnd() && !this.mCutInChrManager.IsSkillStart())
		{
			return;
		}
		if (!this.mSkillSkipFlag)
		{
			// A value equal to 0.8 leaves the backdrop where CameraStartUpdate put it. A value of
			// 1.0 darkens it further; 0.5 lightens it.
			if (this.mSkillBackAlpha > 0.8f)
			{
				this.mSkillBack.SetMidstreamFadeOut(0.1f, this.mSkillBackAlpha);
			}
			else if (this.mSkillBackAlpha < 0.8f)
			{
				this.mSkillBack.SetMidstreamFadeIn(0.1f, this.mSkillBackAlpha);
			}
			this.mSkillParticleObject = this.mBattleManager.GetEffectManager().GetSkillParticle(this.mSkillMainID);
			// Parented under the battle panel so its local position can take the caster's
			// transform position. The scale is reset to 1 after reparenting.
			this.mSkillParticleObject.transform.parent = this.mBattleManager.GetPanelMainTransform();
			this.mSkillParticleObject.transform.localScale = new Vector3(1f, 1f, 1f);
			// Rarity type below 4 uses the plain aura and the doppel calls. Type 4 or higher uses
			// the SSR aura calls and no doppel.
			if (4 > (int)this.mBattleManager.mBattleRoot.mPlayerArmyParam[this.mUseUnitID].paramRarityType)
			{
				this.mBattleManager.GetPlayerUnit(this.mUseUnitID).AuraEnd();
			}
			else
			{
				this.mBattleManager.GetPlayerUnit(this.mUseUnitID).SSRAuraEnd();
			}
			this.mSkillParticleObject.transform.localPosition = this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetTransPosition();
			this.mSkillParticleObject.SetActive(true);
			this.mBattleManager.GetPlayerUnit(this.mUseUnitID).SetSkillAtkAnim();
			if (4 > (int)this.mBattleManager.mBattleRoot.mPlayerArmyParam[this.mUseUnitID].paramRarityType)
			{
				this.mBattleManager.GetPlayerUnit(this.mUseUnitID).DoppelStart();
			}
			// Fallback for animations that never asked for the camera: attach it now, at the start
			// of the effect.
			if (!this.mSkillAnimCamera)
			{
				this.mCameraMain.SetStartSkillTrans(this.mBattleManager.GetSkillAnimTrans(this.mUseUnitID));
				this.mMoveCamera.SetStartSkillTrans(this.mBattleManager.GetSkillAnimTrans(this.mUseUnitID));
			}
			this.mSkillState = SkillProductionManager.eSKILL_STATE.eSTATE_SKILL_EFFECT;
		}
		else
		{
			this.mSkillFront.SetWhite();
			this.mSkillFront.gameObject.SetActive(true);
			this.mSkillFront.SetFadeOut(0.2f, 1f);
			// Marks the closing fade, so SkillSkipUpdate proceeds once it finishes.
			this.mFinishFadeFlag = true;
			this.mSkillState = SkillProductionManager.eSKILL_STATE.eSTATE_SKILL_SKIP;
		}
	}

	/// <summary>
	/// Waits for the camera to settle, shows the black backdrop, then branches. Animated path: wait
	/// pose, backdrop fade to 0.8 (step 0.025 instead of 0.05 for rarity 4 or higher; instant black
	/// in arena and tower), SE 19, then UNIT_AURA. Skip path: voice, cut-in and SE 12 start at
	/// once.
	/// </summary>
	private void CameraStartUpdate()
	{
		this.mCameraMain.SkillUpdate();
		this.mMoveCamera.SkillUpdate();
		if (this.mCameraMain.IsSkillScaleFlag() || this.mMoveCamera.IsSkillMoveFlag())
		{
			return;
		}
		if (this.mBattleManager.GetPlayerUnit(this.mUseUnitID).IsAnimCamera())
		{
			this.mCameraMain.SetStartSkillTrans(this.mBattleManager.GetSkillAnimTrans(this.mUseUnitID));
			this.mMoveCamera.SetStartSkillTrans(this.mBattleManager.GetSkillAnimTrans(this.mUseUnitID));
			this.mSkillAnimCamera = true;
		}
		this.mSkillBack.gameObject.SetActive(true);
		this.mSkillBack.SetBlack();
		if (!this.mSkillSkipFlag)
		{
			if (4 > (int)this.mBattleManager.mBattleRoot.mPlayerArmyParam[this.mUseUnitID].paramRarityType)
			{
				this.mBattleManager.GetPlayerUnit(this.mUseUnitID).SetSkillWaitAnim();
				if (this.mBattleManager.GetArenaModeFlag() || this.mBattleManager.GetTowerModeFlag())
				{
					this.mSkillBack.SetForceBlackOut();
				}
				else
				{
					this.mSkillBack.SetFadeOut(0.05f, 0.8f);
				}
			}
			else
			{
				this.mBattleManager.GetPlayerUnit(this.mUseUnitID).SSRAuraStart();
				this.mBattleManager.GetPlayerUnit(this.mUseUnitID).SetSkillWaitAnim();
				if (this.mBattleManager.GetArenaModeFlag() || this.mBattleManager.GetTowerModeFlag())
				{
					this.mSkillBack.SetForceBlackOut();
				}
				else
				{
					this.mSkillBack.SetFadeOut(0.025f, 0.8f);
				}
			}
			this.mSkillState = SkillProductionManager.eSKILL_STATE.eSTATE_UNIT_AURA;
			this.mBattleManager.GetAudioManager().PlaySe(19);
		}
		else
		{
			// Marking the camera as attached keeps CutInChrUpdate from targeting the animated
			// transform on the skip path.
			this.mSkillAnimCamera = true;
			if (this.mBattleManager.GetArenaModeFlag() || this.mBattleManager.GetTowerModeFlag())
			{
				this.mSkillBack.SetForceBlackOut();
			}
			else
			{
				this.mSkillBack.SetFadeOut(0.1f, 0.8f);
			}
			this.mBattleManager.GetAudioManager().PlayVoice(this.mUseUnitID);
			this.mCutInChrManager.SetCutInPlayInit(this.mBattleManager.mBattleRoot.mPlayerSkillParam[this.mUseUnitID].paramCutinType);
			this.mChrCutInCamera.SetActive(true);
			this.mCutInChrManager.Play();
			this.mSkillState = SkillProductionManager.eSKILL_STATE.eSTATE_CUTIN_CHR;
			this.mBattleManager.GetAudioManager().PlaySe(12);
		}
	}

	/// <summary>
	/// Rarity below 4 moves on at once; rarity 4 or higher waits for the aura animation or its
	/// normal time to end. Both cases also wait for the backdrop fade. Then it plays the voice and
	/// starts the character cut-in with the skill's cut-in type.
	/// </summary>
	private void UnitAuraUpdate()
	{
		bool isAuraEnd = false;
		if (4 > (int)this.mBattleManager.mBattleRoot.mPlayerArmyParam[this.mUseUnitID].paramRarityType)
		{
			isAuraEnd = true;
		}
		else
		{
			isAuraEnd = this.mBattleManager.GetPlayerUnit(this.mUseUnitID).IsAnimEnd();
			if (!isAuraEnd)
			{
				isAuraEnd = this.mBattleManager.GetPlayerUnit(this.mUseUnitID).IsAnimNormalTimeEnd();
			}
		}
		if (!this.mSkillAnimCamera && this.mBattleManager.GetPlayerUnit(this.mUseUnitID).IsAnimCamera())
		{
			this.mCameraMain.SetStartSkillTrans(this.mBattleManager.GetSkillAnimTrans(this.mUseUnitID));
			this.mMoveCamera.SetStartSkillTrans(this.mBattleManager.GetSkillAnimTrans(this.mUseUnitID));
			this.mSkillAnimCamera = true;
		}
		if (!isAuraEnd || !this.mSkillBack.IsFadeEnd())
		{
			return;
		}
		this.mBattleManager.GetAudioManager().PlayVoice(this.mUseUnitID);
		this.mCutInChrManager.SetCutInPlayInit(this.mBattleManager.mBattleRoot.mPlayerSkillParam[this.mUseUnitID].paramCutinType);
		this.mChrCutInCamera.SetActive(true);
		this.mCutInChrManager.Play();
		this.mSkillState = SkillProductionManager.eSKILL_STATE.eSTATE_CUTIN_CHR;
		this.mBattleManager.GetAudioManager().PlaySe(12);
	}

	/// <summary>
	/// Holds the effect stage until CheckSkillAnimParam has started a closing fade and that fade
	/// has finished. Then it returns camera and caster to their pre-skill state, resets the time
	/// scale, ends the doppel for low rarity and goes to CAMERA_END.
	/// </summary>
	private void SkillEffectUpdate()
	{
		this.mCameraMain.SkillUpdate();
		this.mMoveCamera.SkillUpdate();
		if (!this.mFinishFadeFlag || !this.mSkillFront.IsFadeEnd())
		{
			return;
		}
		this.mCameraMain.SetEndSkillTrans();
		this.mMoveCamera.SetEndSkillTrans();
		this.mCameraMain.SetSkillEnd();
		this.mMoveCamera.SetSkillEnd();
		this.mBattleManager.GetPlayerUnit(this.mUseUnitID).SetForceWaitAnim();
		this.mBattleManager.GetPlayerUnit(this.mUseUnitID).SetBeforeSkillPos();
		this.mBattleManager.GetBaseScrollMap().SetBaseBgPosY();
		// Undoes any slow motion from time events; quick mode runs at double speed.
		if (!this.mBattleManager.GetGameQuickFlag())
		{
			Time.timeScale = 1f;
		}
		else
		{
			Time.timeScale = 2f;
		}
		if (4 > (int)this.mBattleManager.mBattleRoot.mPlayerArmyParam[this.mUseUnitID].paramRarityType)
		{
			this.mBattleManager.GetPlayerUnit(this.mUseUnitID).DoppelEnd();
		}
		this.mSkillState = SkillProductionManager.eSKILL_STATE.eSTATE_CAMERA_END;
	}

	/// <summary>
	/// Waits for the camera to return, then undoes what SetSkillStart changed. It clears the
	/// production flag, fades both overlays in, restores the UI and the battle flags, restarts the
	/// timer outside tutorials and returns every unit to its base fade.
	/// </summary>
	private void CameraEndUpdate()
	{
		this.mCameraMain.SkillUpdate();
		this.mMoveCamera.SkillUpdate();
		if (this.mCameraMain.IsSkillScaleFlag() || this.mMoveCamera.IsSkillMoveFlag())
		{
			return;
		}
		this.mBattleManager.GetPlayerUnit(this.mUseUnitID).SetBeforeSkillPos();
		this.mBattleManager.GetBaseScrollMap().SetBaseBgPosY();
		// The particle and the BGM ramp exist only on the animated path. Skipped skills never
		// create the particle, and their BGM state never leaves eSTATE_NON.
		if (!this.mSkillSkipFlag)
		{
			UnityEngine.Object.Destroy(this.mSkillParticleObject);
			this.SkillBgmEnd();
		}
		this.mCameraMain.SetSkillFlag(false);
		this.mMoveCamera.SetSkillFlag(false);
		this.mSkillState = SkillProductionManager.eSKILL_STATE.eSTATE_INIT;
		this.mSkillProductionFlag = false;
		this.mUIRoot.SetActive(true);
		this.mSkillBack.SetFadeIn(0.1f, 0f);
		this.mSkillFront.SetFadeIn(0.1f, 0f);
		this.mBattleManager.SetGameSkillFlag(false);
		this.mBattleManager.SetExSkillEffectActive(true);
		// Tutorial battles keep the timer stopped and clear every player's tutorial selection
		// instead.
		if (!this.mBattleManager.IsTutorialFlag())
		{
			this.mBattleManager.GetTimerManager().TimerStart();
		}
		if (this.mBattleManager.IsTutorialFlag())
		{
			for (int i = 0; i < this.mBattleManager.GetPlayerCount(); i++)
			{
				this.mBattleManager.GetPlayerUnit(i).TutorialSetSelect(false);
			}
		}
		for (int j = 0; j < this.mBattleManager.GetPlayerHitEnableCount(); j++)
		{
			int playerHitEnableID = this.mBattleManager.GetPlayerHitEnableID(j);
			this.mBattleManager.GetPlayerUnit(playerHitEnableID).SetSelect(false);
			this.mBattleManager.GetPlayerUnit(playerHitEnableID).SetBaseFade();
		}
		for (int k = 0; k < this.mBattleManager.GetEnemyHitEnableCount(); k++)
		{
			int enemyHitEnableID = this.mBattleManager.GetEnemyHitEnableID(k);
			this.mBattleManager.GetEnemyUnit(enemyHitEnableID).SetBaseFade();
		}
		for (int l = 0; l < this.mBattleManager.GetEnemyScreenEnableCount(); l++)
		{
			int enemyScreenEnableID = this.mBattleManager.GetEnemyScreenEnableID(l);
			this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).SetBaseFade();
		}
		for (int m = 0; m < this.mBattleManager.GetGeneralCount(); m++)
		{
			this.mBattleManager.GetGeneralUnit(m).SetBaseFade();
		}
		for (int n = 0; n < this.mBattleManager.GetBossHitEnableCount(); n++)
		{
			int bossHitEnableID = this.mBattleManager.GetBossHitEnableID(n);
			this.mBattleManager.GetBossUnit(bossHitEnableID).SetBaseFade();
		}
		// Asks Unity to unload assets that are no longer referenced now that the production is
		// over.
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Reacts to the caster animation's per-frame events in a fixed order: enemy movement, damage
	/// latch, hit effect, time scale, first-hit reaction, closing fade, finish cut-in. The damage
	/// latch comes before the hit effect, so a damage event in the same frame as a hit makes that
	/// hit the finish hit.
	/// </summary>
	private void CheckSkillAnimParam()
	{
		if (!this.mEnemyTransFlag)
		{
			if (this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetEventEnemyTrans())
			{
				this.mEnemyTransFlag = true;
				this.mBaseEnemyTransPos = this.mBattleManager.GetSkillEnemyTrans(this.mUseUnitID).localPosition;
			}
		}
		else
		{
			// Targets follow the skill enemy transform: base (10, 5) and current (14, 2) give an
			// offset of (4, -3).
			Vector2 subPos = new Vector2(this.mBattleManager.GetSkillEnemyTrans(this.mUseUnitID).localPosition.x - this.mBaseEnemyTransPos.x, this.mBattleManager.GetSkillEnemyTrans(this.mUseUnitID).localPosition.y - this.mBaseEnemyTransPos.y);
			for (int i = 0; i < this.mBattleManager.GetEnemyHitEnableCount(); i++)
			{
				int enemyHitEnableID = this.mBattleManager.GetEnemyHitEnableID(i);
				if (this.mBattleManager.GetEnemyUnit(enemyHitEnableID).IsSkillRangeFlag())
				{
					this.mBattleManager.GetEnemyUnit(enemyHitEnableID).UpdateSkillPosAnim(subPos);
				}
			}
			for (int j = 0; j < this.mBattleManager.GetEnemyScreenEnableCount(); j++)
			{
				int enemyScreenEnableID = this.mBattleManager.GetEnemyScreenEnableID(j);
				if (this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).IsSkillRangeFlag())
				{
					this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).UpdateSkillPosAnim(subPos);
				}
			}
			for (int k = 0; k < this.mBattleManager.GetBossHitEnableCount(); k++)
			{
				int bossHitEnableID = this.mBattleManager.GetBossHitEnableID(k);
				if (this.mBattleManager.GetBossUnit(bossHitEnableID).IsSkillRangeFlag())
				{
					this.mBattleManager.GetBossUnit(bossHitEnableID).UpdateSkillPosAnim(subPos);
				}
			}
		}
		if (!this.mSkillAnimDamage && this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetEventDamage())
		{
			this.mSkillAnimDamage = true;
			this.mBattleManager.GetPlayerUnit(this.mUseUnitID).OffEventDamage();
		}
		// Each hit-effect event is one hit: damage, recovery, or just a count toward the
		// additional effects. One-shot particles then spawn at each in-range unit. The event is
		// cleared so the next frame does not repeat it.
		if (this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetEventHitEffect())
		{
			if (!this.mAdditionalOnly)
			{
				if (this.mSkillRecoveryHp == 0)
				{
					this.SkillDamageValEffect();
				}
				else
				{
					this.SkillRecoveryValEffect();
				}
			}
			else
			{
				this.mSkillAtkCount++;
				// Additional-only skills apply their effects on the last hit, or earlier on a
				// damage event; with a max of 3 and no damage event, that is the third hit event.
				if (this.mSkillAtkCount == this.mSkillAtkCountMax || this.mSkillAnimDamage)
				{
					this.SetSkillAdditionalFinish();
				}
				this.mSkillAnimDamage = false;
			}
			if (this.mSkillUnitID != -1)
			{
				for (int i = 0; i < this.mBattleManager.GetPlayerHitEnableCount(); i++)
				{
					int playerHitEnableID = this.mBattleManager.GetPlayerHitEnableID(i);
					if (this.mBattleManager.GetPlayerUnit(playerHitEnableID).IsSkillRangeFlag())
					{
						this.mBattleManager.GetEffectManager().OneShotSkillParticle(this.mSkillUnitID, this.mBattleManager.GetPlayerUnit(playerHitEnableID).GetTransPosition());
					}
				}
				for (int j = 0; j < this.mBattleManager.GetEnemyHitEnableCount(); j++)
				{
					int enemyHitEnableID = this.mBattleManager.GetEnemyHitEnableID(j);
					if (this.mBattleManager.GetEnemyUnit(enemyHitEnableID).IsSkillRangeFlag())
					{
						this.mBattleManager.GetEffectManager().OneShotSkillParticle(this.mSkillUnitID, this.mBattleManager.GetEnemyUnit(enemyHitEnableID).GetTransPosition());
					}
				}
				for (int k = 0; k < this.mBattleManager.GetEnemyScreenEnableCount(); k++)
				{
					int enemyScreenEnableID = this.mBattleManager.GetEnemyScreenEnableID(k);
					if (this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).IsSkillRangeFlag())
					{
						this.mBattleManager.GetEffectManager().OneShotSkillParticle(this.mSkillUnitID, this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).GetTransPosition());
					}
				}
				for (int l = 0; l < this.mBattleManager.GetBossHitEnableCount(); l++)
				{
					int bossHitEnableID = this.mBattleManager.GetBossHitEnableID(l);
					if (this.mBattleManager.GetBossUnit(bossHitEnableID).IsSkillRangeFlag())
					{
						this.mBattleManager.GetEffectManager().OneShotSkillParticle(this.mSkillUnitID, this.mBattleManager.GetBossUnit(bossHitEnableID).GetTransPosition());
					}
				}
			}
			this.mBattleManager.GetPlayerUnit(this.mUseUnitID).SetEventHitEffectOff();
		}
		// Time events scale game speed by their value, doubled in quick mode: an event of 0.5
		// gives 0.5, or 1.0 in quick mode. Time.timeScale is written only when the value moves by
		// more than 0.01 from the last one.
		if (this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetTimeEvent() > 0f)
		{
			if (!this.mBattleManager.GetGameQuickFlag())
			{
				float timeScale = 1f * this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetTimeEvent();
				if (Math.Abs(this.mSkillTimeScale - timeScale) > 0.01f)
				{
					this.mSkillTimeScale = timeScale;
					Time.timeScale = this.mSkillTimeScale;
				}
			}
			else
			{
				float quickTimeScale = 2f * this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetTimeEvent();
				if (Math.Abs(this.mSkillTimeScale - quickTimeScale) > 0.01f)
				{
					this.mSkillTimeScale = quickTimeScale;
					Time.timeScale = this.mSkillTimeScale;
				}
			}
		}
		// On the first hit event only, living in-range enemies and bosses get SetSkillDamage.
		// Enemies are also told whether the caster is a wizard; bosses are not.
		if (!this.mSkillAnimHit && this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetEventHit())
		{
			bool isWizardCaster = false;
			if (this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetArmyType() == eARMY_TYPE.eWIZARD)
			{
				isWizardCaster = true;
			}
			for (int m = 0; m < this.mBattleManager.GetEnemyHitEnableCount(); m++)
			{
				int enemyHitEnableID2 = this.mBattleManager.GetEnemyHitEnableID(m);
				if (this.mBattleManager.GetEnemyUnit(enemyHitEnableID2).IsSkillRangeFlag() && this.mBattleManager.GetEnemyUnit(enemyHitEnableID2).GetHp() > 0)
				{
					this.mBattleManager.GetEnemyUnit(enemyHitEnableID2).SetSkillDamage(isWizardCaster);
				}
			}
			for (int n = 0; n < this.mBattleManager.GetEnemyScreenEnableCount(); n++)
			{
				int enemyScreenEnableID2 = this.mBattleManager.GetEnemyScreenEnableID(n);
				if (this.mBattleManager.GetEnemyUnit(enemyScreenEnableID2).IsSkillRangeFlag() && this.mBattleManager.GetEnemyUnit(enemyScreenEnableID2).GetHp() > 0)
				{
					this.mBattleManager.GetEnemyUnit(enemyScreenEnableID2).SetSkillDamage(isWizardCaster);
				}
			}
			for (int l = 0; l < this.mBattleManager.GetBossHitEnableCount(); l++)
			{
				int bossHitEnableID2 = this.mBattleManager.GetBossHitEnableID(l);
				if (this.mBattleManager.GetBossUnit(bossHitEnableID2).IsSkillRangeFlag() && this.mBattleManager.GetBossUnit(bossHitEnableID2).GetHp() > 0)
				{
					this.mBattleManager.GetBossUnit(bossHitEnableID2).SetSkillDamage();
				}
			}
			this.mSkillAnimHit = true;
		}
		// The first of these to occur starts the closing fade: a black event (black), a white
		// event (white), or the end of the attack animation's normal time (white).
		// SkillEffectUpdate waits for it, and with a skill BGM SE it also starts bringing the BGM
		// back.
		if (!this.mFinishFadeFlag)
		{
			if (this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetEventBlack())
			{
				this.mSkillFront.SetBlack();
				this.mSkillFront.gameObject.SetActive(true);
				this.mSkillFront.SetFadeOut(0.1f, 1f);
				this.mFinishFadeFlag = true;
				if (this.mSkillBgmSeFlag)
				{
					this.mSkillBgmState = SkillProductionManager.eSKILL_BGM_STATE.eSTATE_BGM_ON;
				}
			}
			else if (this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetEventWhite())
			{
				this.mSkillFront.SetWhite();
				this.mSkillFront.gameObject.SetActive(true);
				this.mSkillFront.SetFadeOut(0.1f, 1f);
				this.mFinishFadeFlag = true;
				if (this.mSkillBgmSeFlag)
				{
					this.mSkillBgmState = SkillProductionManager.eSKILL_BGM_STATE.eSTATE_BGM_ON;
				}
			}
			else if (this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetAnimState() == eANIMATION_STATE.eSTATE_SKILL_ATK && this.mBattleManager.GetPlayerUnit(this.mUseUnitID).IsAnimNormalTimeEnd())
			{
				this.mSkillFront.SetWhite();
				this.mSkillFront.gameObject.SetActive(true);
				this.mSkillFront.SetFadeOut(0.1f, 1f);
				this.mFinishFadeFlag = true;
				if (this.mSkillBgmSeFlag)
				{
					this.mSkillBgmState = SkillProductionManager.eSKILL_BGM_STATE.eSTATE_BGM_ON;
				}
			}
		}
		// On the finish event, plays the finish cut-in once with the caster's finish sprite and
		// type, together with SE 35.
		if (!this.mFinishCutInFlag && this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetEventFinish())
		{
			this.mFinishCutInFlag = true;
			this.mCutInFinishManager.SetFinishSprite(this.mBattleManager.mBattleRoot.mCutInFinishSprite[this.mUseUnitID]);
			this.mCutInFinishManager.SetCutInPlayInit(this.mBattleManager.mBattleRoot.mPlayerSkillParam[this.mUseUnitID].paramFinishType);
			this.mFinishCutInCamera.SetActive(true);
			this.mCutInFinishManager.Play(this.mUseUnitID);
			this.mBattleManager.GetAudioManager().PlaySe(35);
		}
	}

	/// <summary>
	/// Finds the animation's SE number in mSkillSeList and plays the matching index on the skill
	/// audio manager; negative or unlisted numbers play nothing. When it is the skill BGM SE, the
	/// handle is kept and its volume set to the saved BGM volume, so SkillBgmUpdate can fade it
	/// later.
	/// </summary>
	private void CheckSkillAnimSe()
	{
		int animSeNo = this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetAnimSeNo();
		if (animSeNo >= 0)
		{
			int seIndex = -1;
			for (int i = 0; i < this.mBattleManager.mBattleRoot.mSkillSeList.Length; i++)
			{
				if (this.mBattleManager.mBattleRoot.mSkillSeList[i] == animSeNo)
				{
					seIndex = i;
					break;
				}
			}
			if (seIndex >= 0)
			{
				int seUseID = this.mBattleManager.GetSkillAudioManager().PlaySe(seIndex);
				if (this.mSkillBgmSeFlag && animSeNo == this.mSkillBgmSeID)
				{
					Debug.Log(seUseID.ToString());
					this.mSkillBgmSeUseID = seUseID;
					this.mBattleManager.GetSkillAudioManager().SetSeVolume(MyPageData.m_BGMVolume, this.mSkillBgmSeUseID);
				}
			}
		}
	}

	/// <summary>
	/// Applies one hit to every living in-range target. Damage is the table value (finish table on
	/// the finish hit) plus GetRandom(attack/64, attack/32), times the combo rate (and, for
	/// enemies, their skill damage rate), truncated. Killer casters multiply by the killer rate and
	/// report affinity 3. Additional attack and defense values (for enemies also AI-type defense)
	/// are added, with a floor of 1.
	/// </summary>
	private void SkillDamageValEffect()
	{
		int attack = this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetAttack();
		int damage = 0;
		bool isCritical = false;
		if (this.mBattleManager.GetPlayerUnit(this.mUseUnitID).IsAbilityCritical())
		{
			isCritical = true;
		}
		// The last hit of a skill with two or more hits is the finish hit. A one-hit skill uses
		// the finish table only through a damage event.
		this.mSkillAtkCount++;
		if (this.mSkillAtkCount == this.mSkillAtkCountMax && this.mSkillAtkCountMax > 1)
		{
			this.mSkillAnimDamage = true;
		}
		for (int i = 0; i < this.mBattleManager.GetPlayerHitEnableCount(); i++)
		{
			int playerHitEnableID = this.mBattleManager.GetPlayerHitEnableID(i);
			if (this.mBattleManager.GetPlayerUnit(playerHitEnableID).IsSkillRangeFlag() && this.mBattleManager.GetPlayerUnit(playerHitEnableID).GetHp() > 0)
			{
				int elementAffinityVal = this.mBattleManager.GetElementAffinityVal(this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetElementType(), this.mBattleManager.GetPlayerUnit(playerHitEnableID).GetElementType());
				if (!this.mSkillAnimDamage)
				{
					// With attack 1000 the random bounds are 15 and 31 after integer division. A
					// normal value of 93 plus a roll of 20, at combo rate 1.2, gives 113 × 1.2 =
					// 135.6, truncated to 135.
					damage = this.mSkillPlayerNormalDamage[playerHitEnableID] + this.mBattleManager.GetRandom(attack / 64, attack / 32);
				}
				else
				{
					damage = this.mSkillPlayerFinishDamage[playerHitEnableID] + this.mBattleManager.GetRandom(attack / 64, attack / 32);
				}
				float scaledDamage = damage;
				scaledDamage *= this.mBattleManager.GetSkillComboRate();
				damage = (int)scaledDamage;
				if (this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetKillerUnitFlag())
				{
					// Killer hits report affinity 3 in place of the element result.
					elementAffinityVal = 3;
					damage = (int)(damage * this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetKillerRate());
				}
				int calcAdditionalAtkVal = this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetCalcAdditionalAtkVal(damage);
				int calcAdditionalDefVal = this.mBattleManager.GetPlayerUnit(playerHitEnableID).GetCalcAdditionalDefVal(damage);
				damage += calcAdditionalAtkVal;
				damage += calcAdditionalDefVal;
				if (damage <= 0)
				{
					damage = 1;
				}
				// Player targets record attacker id -1; enemy and boss targets record the caster's
				// id.
				this.mBattleManager.GetPlayerUnit(playerHitEnableID).SetAtkUnitID(-1);
				this.mBattleManager.GetPlayerUnit(playerHitEnableID).SetDamageVal(damage, isCritical, elementAffinityVal, true, false, true, true);
				this.mBattleManager.GetPlayerUnit(playerHitEnableID).SetSkillAddDamageVal(this.mBattleManager.GetPlayerUnit(this.mUseUnitID), damage, isCritical, elementAffinityVal);
				// If the finish hit comes before the counter reaches the maximum, every hit still
				// remaining after the current one is queued at normal damage.
				if (this.mSkillAnimDamage && this.mSkillAtkCount != this.mSkillAtkCountMax)
				{
					for (int j = this.mSkillAtkCount; j < this.mSkillAtkCountMax; j++)
					{
						int remainingDamage = this.mSkillPlayerNormalDamage[playerHitEnableID] + this.mBattleManager.GetRandom(attack / 64, attack / 32);
						float scaledRemainingDamage = remainingDamage;
						scaledRemainingDamage *= this.mBattleManager.GetSkillComboRate();
						remainingDamage = (int)scaledRemainingDamage;
						if (this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetKillerUnitFlag())
						{
							remainingDamage = (int)(remainingDamage * this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetKillerRate());
						}
						int calcAdditionalAtkVal2 = this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetCalcAdditionalAtkVal(remainingDamage);
						int calcAdditionalDefVal2 = this.mBattleManager.GetPlayerUnit(playerHitEnableID).GetCalcAdditionalDefVal(remainingDamage);
						remainingDamage += calcAdditionalAtkVal2;
						remainingDamage += calcAdditionalDefVal2;
						if (remainingDamage <= 0)
						{
							remainingDamage = 1;
						}
						this.mBattleManager.GetPlayerUnit(playerHitEnableID).SetSkillAddDamageVal(this.mBattleManager.GetPlayerUnit(this.mUseUnitID), remainingDamage, isCritical, elementAffinityVal);
					}
				}
			}
		}
		for (int k = 0; k < this.mBattleManager.GetEnemyHitEnableCount(); k++)
		{
			int enemyHitEnableID = this.mBattleManager.GetEnemyHitEnableID(k);
			if (this.mBattleManager.GetEnemyUnit(enemyHitEnableID).IsSkillRangeFlag() && this.mBattleManager.GetEnemyUnit(enemyHitEnableID).GetHp() > 0)
			{
				int elementAffinityVal = this.mBattleManager.GetElementAffinityVal(this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetElementType(), this.mBattleManager.GetEnemyUnit(enemyHitEnableID).GetElementType());
				if (!this.mSkillAnimDamage)
				{
					damage = this.mSkillEnemyNormalDamage[enemyHitEnableID] + this.mBattleManager.GetRandom(attack / 64, attack / 32);
				}
				else
				{
					damage = this.mSkillEnemyFinishDamage[enemyHitEnableID] + this.mBattleManager.GetRandom(attack / 64, attack / 32);
				}
				float scaledDamage = damage;
				scaledDamage *= this.mBattleManager.GetSkillComboRate();
				scaledDamage *= this.mBattleManager.GetEnemyUnit(enemyHitEnableID).GetSkillDamageRate();
				damage = (int)scaledDamage;
				if (this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetKillerUnitFlag())
				{
					elementAffinityVal = 3;
					damage = (int)(damage * this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetKillerRate());
				}
				int calcAdditionalAtkVal3 = this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetCalcAdditionalAtkVal(damage);
				int calcAdditionalDefVal3 = this.mBattleManager.GetEnemyUnit(enemyHitEnableID).GetCalcAdditionalDefVal(damage);
				damage += calcAdditionalAtkVal3;
				damage += calcAdditionalDefVal3;
				int calcAITypeDefVal = this.mBattleManager.GetEnemyUnit(enemyHitEnableID).GetCalcAITypeDefVal(damage, this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetArmyType());
				damage += calcAITypeDefVal;
				if (damage <= 0)
				{
					damage = 1;
				}
				this.mBattleManager.GetEnemyUnit(enemyHitEnableID).SetAtkUnitID(this.mUseUnitID);
				this.mBattleManager.GetEnemyUnit(enemyHitEnableID).SetDamageVal(damage, isCritical, elementAffinityVal, true, false, true, true);
				this.mBattleManager.GetEnemyUnit(enemyHitEnableID).SetSkillAddDamageVal(this.mBattleManager.GetPlayerUnit(this.mUseUnitID), damage, isCritical, elementAffinityVal);
				if (this.mSkillAnimDamage && this.mSkillAtkCount != this.mSkillAtkCountMax)
				{
					for (int l = this.mSkillAtkCount; l < this.mSkillAtkCountMax; l++)
					{
						int remainingDamage = this.mSkillEnemyNormalDamage[enemyHitEnableID] + this.mBattleManager.GetRandom(attack / 64, attack / 32);
						float scaledRemainingDamage = remainingDamage;
						scaledRemainingDamage *= this.mBattleManager.GetSkillComboRate();
						remainingDamage = (int)scaledRemainingDamage;
						if (this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetKillerUnitFlag())
						{
							remainingDamage = (int)(remainingDamage * this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetKillerRate());
						}
						int calcAdditionalAtkVal4 = this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetCalcAdditionalAtkVal(remainingDamage);
						int calcAdditionalDefVal4 = this.mBattleManager.GetEnemyUnit(enemyHitEnableID).GetCalcAdditionalDefVal(remainingDamage);
						remainingDamage += calcAdditionalAtkVal4;
						remainingDamage += calcAdditionalDefVal4;
						int calcAITypeDefVal2 = this.mBattleManager.GetEnemyUnit(enemyHitEnableID).GetCalcAITypeDefVal(remainingDamage, this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetArmyType());
						remainingDamage += calcAITypeDefVal2;
						if (remainingDamage <= 0)
						{
							remainingDamage = 1;
						}
						this.mBattleManager.GetEnemyUnit(enemyHitEnableID).SetSkillAddDamageVal(this.mBattleManager.GetPlayerUnit(this.mUseUnitID), remainingDamage, isCritical, elementAffinityVal);
					}
				}
			}
		}
		for (int m = 0; m < this.mBattleManager.GetEnemyScreenEnableCount(); m++)
		{
			int enemyScreenEnableID = this.mBattleManager.GetEnemyScreenEnableID(m);
			if (this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).IsSkillRangeFlag() && this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).GetHp() > 0)
			{
				int elementAffinityVal = this.mBattleManager.GetElementAffinityVal(this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetElementType(), this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).GetElementType());
				if (!this.mSkillAnimDamage)
				{
					damage = this.mSkillEnemyNormalDamage[enemyScreenEnableID] + this.mBattleManager.GetRandom(attack / 64, attack / 32);
				}
				else
				{
					damage = this.mSkillEnemyFinishDamage[enemyScreenEnableID] + this.mBattleManager.GetRandom(attack / 64, attack / 32);
				}
				float scaledDamage = damage;
				scaledDamage *= this.mBattleManager.GetSkillComboRate();
				scaledDamage *= this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).GetSkillDamageRate();
				damage = (int)scaledDamage;
				if (this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetKillerUnitFlag())
				{
					elementAffinityVal = 3;
					damage = (int)(damage * this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetKillerRate());
				}
				int calcAdditionalAtkVal5 = this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetCalcAdditionalAtkVal(damage);
				int calcAdditionalDefVal5 = this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).GetCalcAdditionalDefVal(damage);
				damage += calcAdditionalAtkVal5;
				damage += calcAdditionalDefVal5;
				int calcAITypeDefVal3 = this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).GetCalcAITypeDefVal(damage, this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetArmyType());
				damage += calcAITypeDefVal3;
				if (damage <= 0)
				{
					damage = 1;
				}
				this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).SetAtkUnitID(this.mUseUnitID);
				this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).SetDamageVal(damage, isCritical, elementAffinityVal, true, false, true, true);
				this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).SetSkillAddDamageVal(this.mBattleManager.GetPlayerUnit(this.mUseUnitID), damage, isCritical, elementAffinityVal);
				if (this.mSkillAnimDamage && this.mSkillAtkCount != this.mSkillAtkCountMax)
				{
					for (int n = this.mSkillAtkCount; n < this.mSkillAtkCountMax; n++)
					{
						int remainingDamage = this.mSkillEnemyNormalDamage[enemyScreenEnableID] + this.mBattleManager.GetRandom(attack / 64, attack / 32);
						float scaledRemainingDamage = remainingDamage;
						scaledRemainingDamage *= this.mBattleManager.GetSkillComboRate();
						remainingDamage = (int)scaledRemainingDamage;
						if (this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetKillerUnitFlag())
						{
							remainingDamage = (int)(remainingDamage * this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetKillerRate());
						}
						int calcAdditionalAtkVal6 = this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetCalcAdditionalAtkVal(remainingDamage);
						int calcAdditionalDefVal6 = this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).GetCalcAdditionalDefVal(remainingDamage);
						remainingDamage += calcAdditionalAtkVal6;
						remainingDamage += calcAdditionalDefVal6;
						int calcAITypeDefVal4 = this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).GetCalcAITypeDefVal(remainingDamage, this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetArmyType());
						remainingDamage += calcAITypeDefVal4;
						if (remainingDamage <= 0)
						{
							remainingDamage = 1;
						}
						this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).SetSkillAddDamageVal(this.mBattleManager.GetPlayerUnit(this.mUseUnitID), remainingDamage, isCritical, elementAffinityVal);
					}
				}
			}
		}
		for (int bossIndex = 0; bossIndex < this.mBattleManager.GetBossHitEnableCount(); bossIndex++)
		{
			int bossHitEnableID = this.mBattleManager.GetBossHitEnableID(bossIndex);
			// Bosses skip the skill damage rate and the defensive adjustments, and get one
			// argument fewer in SetDamageVal.
			if (this.mBattleManager.GetBossUnit(bossHitEnableID).IsSkillRangeFlag() && this.mBattleManager.GetBossUnit(bossHitEnableID).GetHp() > 0)
			{
				int elementAffinityVal = this.mBattleManager.GetElementAffinityVal(this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetElementType(), this.mBattleManager.GetBossUnit(bossHitEnableID).GetElementType());
				if (!this.mSkillAnimDamage)
				{
					damage = this.mSkillBossNormalDamage[bossHitEnableID] + this.mBattleManager.GetRandom(attack / 64, attack / 32);
				}
				else
				{
					damage = this.mSkillBossFinishDamage[bossHitEnableID] + this.mBattleManager.GetRandom(attack / 64, attack / 32);
				}
				float scaledDamage = damage;
				scaledDamage *= this.mBattleManager.GetSkillComboRate();
				damage = (int)scaledDamage;
				if (this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetKillerUnitFlag())
				{
					elementAffinityVal = 3;
					damage = (int)(damage * this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetKillerRate());
				}
				int calcAdditionalAtkVal7 = this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetCalcAdditionalAtkVal(damage);
				damage += calcAdditionalAtkVal7;
				if (damage <= 0)
				{
					damage = 1;
				}
				this.mBattleManager.GetBossUnit(bossHitEnableID).SetAtkUnitID(this.mUseUnitID);
				this.mBattleManager.GetBossUnit(bossHitEnableID).SetDamageVal(damage, isCritical, elementAffinityVal, true, false, true);
				this.mBattleManager.GetBossUnit(bossHitEnableID).SetSkillAddDamageVal(this.mBattleManager.GetPlayerUnit(this.mUseUnitID), damage, isCritical, elementAffinityVal);
				if (this.mSkillAnimDamage && this.mSkillAtkCount != this.mSkillAtkCountMax)
				{
					for (int hitIndex = this.mSkillAtkCount; hitIndex < this.mSkillAtkCountMax; hitIndex++)
					{
						int remainingDamage = this.mSkillBossNormalDamage[bossHitEnableID] + this.mBattleManager.GetRandom(attack / 64, attack / 32);
						float scaledRemainingDamage = remainingDamage;
						scaledRemainingDamage *= this.mBattleManager.GetSkillComboRate();
						remainingDamage = (int)scaledRemainingDamage;
						if (this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetKillerUnitFlag())
						{
							remainingDamage = (int)(remainingDamage * this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetKillerRate());
						}
						int calcAdditionalAtkVal8 = this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetCalcAdditionalAtkVal(remainingDamage);
						remainingDamage += calcAdditionalAtkVal8;
						if (remainingDamage <= 0)
						{
							remainingDamage = 1;
						}
						this.mBattleManager.GetBossUnit(bossHitEnableID).SetSkillAddDamageVal(this.mBattleManager.GetPlayerUnit(this.mUseUnitID), remainingDamage, isCritical, elementAffinityVal);
					}
				}
			}
		}
		// The additional effects apply after the last hit or an early finish hit. The latch is
		// then cleared, so the next hit starts as a normal hit.
		if (this.mSkillAtkCount == this.mSkillAtkCountMax || this.mSkillAnimDamage)
		{
			this.SetSkillAdditionalFinish();
		}
		this.mSkillAnimDamage = false;
	}

	/// <summary>
	/// Heals every living in-range player and enemy, but not bosses, by mSkillRecoveryHp on each
	/// hit event. Additional effects apply on the last hit or on a damage event.
	/// </summary>
	private void SkillRecoveryValEffect()
	{
		this.mSkillAtkCount++;
		for (int i = 0; i < this.mBattleManager.GetPlayerHitEnableCount(); i++)
		{
			int playerHitEnableID = this.mBattleManager.GetPlayerHitEnableID(i);
			if (this.mBattleManager.GetPlayerUnit(playerHitEnableID).IsSkillRangeFlag() && this.mBattleManager.GetPlayerUnit(playerHitEnableID).GetHp() > 0)
			{
				this.mBattleManager.GetPlayerUnit(playerHitEnableID).SkillRecoveryHp(this.mSkillRecoveryHp, true);
			}
		}
		for (int j = 0; j < this.mBattleManager.GetEnemyHitEnableCount(); j++)
		{
			int enemyHitEnableID = this.mBattleManager.GetEnemyHitEnableID(j);
			if (this.mBattleManager.GetEnemyUnit(enemyHitEnableID).IsSkillRangeFlag() && this.mBattleManager.GetEnemyUnit(enemyHitEnableID).GetHp() > 0)
			{
				this.mBattleManager.GetEnemyUnit(enemyHitEnableID).SkillRecoveryHp(this.mSkillRecoveryHp, true);
			}
		}
		for (int k = 0; k < this.mBattleManager.GetEnemyScreenEnableCount(); k++)
		{
			int enemyScreenEnableID = this.mBattleManager.GetEnemyScreenEnableID(k);
			if (this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).IsSkillRangeFlag() && this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).GetHp() > 0)
			{
				this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).SkillRecoveryHp(this.mSkillRecoveryHp, true);
			}
		}
		if (this.mSkillAtkCount == this.mSkillAtkCountMax || this.mSkillAnimDamage)
		{
			this.SetSkillAdditionalFinish();
		}
		this.mSkillAnimDamage = false;
	}

	/// <summary>
	/// Precomputes per-target base damage once per skill. It computes skillAttack × element value ×
	/// army value × 0.1, then subtracts defense × 0.05 unless the caster has the critical ability.
	/// The result is truncated with a floor of 1 and divided by the hit count; the finish value is
	/// twice that. Example: attack 1000, rate 2, element 1.5, army 1, defense 400, 3 hits gives 300
	/// − 20 = 280, normal 93, finish 186.
	/// </summary>
	private void CalcSkillDamage(int nAtkCount, float fAtkRate)
	{
		float scaledAttack = this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetAttack();
		scaledAttack *= fAtkRate;
		int skillAttack = (int)scaledAttack;
		this.mSkillAtkCount = 0;
		this.mSkillAtkCountMax = nAtkCount;
		for (int i = 0; i < this.mBattleManager.GetPlayerHitEnableCount(); i++)
		{
			int playerHitEnableID = this.mBattleManager.GetPlayerHitEnableID(i);
			if (this.mBattleManager.GetPlayerUnit(playerHitEnableID).IsSkillRangeFlag())
			{
				float elementVal = this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetElementVal(this.mBattleManager.GetPlayerUnit(playerHitEnableID).GetElementType());
				float armyVal = this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetArmyVal(this.mBattleManager.GetPlayerUnit(playerHitEnableID).GetArmyType());
				float baseDamage = skillAttack * elementVal * armyVal * 0.1f;
				float defenseCut = this.mBattleManager.GetPlayerUnit(playerHitEnableID).GetDefense() * 0.05f;
				if (this.mBattleManager.GetPlayerUnit(this.mUseUnitID).IsAbilityCritical())
				{
					defenseCut = 0f;
				}
				int totalDamage = (int)(baseDamage - defenseCut);
				if (totalDamage <= 0)
				{
					totalDamage = 1;
				}
				this.mSkillPlayerNormalDamage[playerHitEnableID] = totalDamage;
				// Integer division drops the remainder: 280 over 3 hits leaves 93 each, 279 in
				// total. A total of 1 over 2 hits gives 0, and only the random term and the later
				// floor of 1 lift it.
				this.mSkillPlayerNormalDamage[playerHitEnableID] /= nAtkCount;
				this.mSkillPlayerFinishDamage[playerHitEnableID] = this.mSkillPlayerNormalDamage[playerHitEnableID] + this.mSkillPlayerNormalDamage[playerHitEnableID];
			}
		}
		for (int j = 0; j < this.mBattleManager.GetEnemyHitEnableCount(); j++)
		{
			int enemyHitEnableID = this.mBattleManager.GetEnemyHitEnableID(j);
			if (this.mBattleManager.GetEnemyUnit(enemyHitEnableID).IsSkillRangeFlag())
			{
				float elementVal2 = this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetElementVal(this.mBattleManager.GetEnemyUnit(enemyHitEnableID).GetElementType());
				float armyVal2 = this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetArmyVal(this.mBattleManager.GetEnemyUnit(enemyHitEnableID).GetArmyType());
				float baseDamage = skillAttack * elementVal2 * armyVal2 * 0.1f;
				float defenseCut = this.mBattleManager.GetEnemyUnit(enemyHitEnableID).GetDefense() * 0.05f;
				if (this.mBattleManager.GetPlayerUnit(this.mUseUnitID).IsAbilityCritical())
				{
					defenseCut = 0f;
				}
				int totalDamage = (int)(baseDamage - defenseCut);
				if (totalDamage <= 0)
				{
					totalDamage = 1;
				}
				this.mSkillEnemyNormalDamage[enemyHitEnableID] = totalDamage;
				this.mSkillEnemyNormalDamage[enemyHitEnableID] /= nAtkCount;
				this.mSkillEnemyFinishDamage[enemyHitEnableID] = this.mSkillEnemyNormalDamage[enemyHitEnableID] + this.mSkillEnemyNormalDamage[enemyHitEnableID];
			}
		}
		for (int k = 0; k < this.mBattleManager.GetEnemyScreenEnableCount(); k++)
		{
			int enemyScreenEnableID = this.mBattleManager.GetEnemyScreenEnableID(k);
			if (this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).IsSkillRangeFlag())
			{
				float elementVal3 = this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetElementVal(this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).GetElementType());
				float armyVal3 = this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetArmyVal(this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).GetArmyType());
				float baseDamage = skillAttack * elementVal3 * armyVal3 * 0.1f;
				float defenseCut = this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).GetDefense() * 0.05f;
				if (this.mBattleManager.GetPlayerUnit(this.mUseUnitID).IsAbilityCritical())
				{
					defenseCut = 0f;
				}
				int totalDamage = (int)(baseDamage - defenseCut);
				if (totalDamage <= 0)
				{
					totalDamage = 1;
				}
				this.mSkillEnemyNormalDamage[enemyScreenEnableID] = totalDamage;
				this.mSkillEnemyNormalDamage[enemyScreenEnableID] /= nAtkCount;
				this.mSkillEnemyFinishDamage[enemyScreenEnableID] = this.mSkillEnemyNormalDamage[enemyScreenEnableID] + this.mSkillEnemyNormalDamage[enemyScreenEnableID];
			}
		}
		for (int l = 0; l < this.mBattleManager.GetBossHitEnableCount(); l++)
		{
			int bossHitEnableID = this.mBattleManager.GetBossHitEnableID(l);
			if (this.mBattleManager.GetBossUnit(bossHitEnableID).IsSkillRangeFlag())
			{
				float elementVal4 = this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetElementVal(this.mBattleManager.GetBossUnit(bossHitEnableID).GetElementType());
				float armyVal4 = this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetArmyVal(this.mBattleManager.GetBossUnit(bossHitEnableID).GetArmyType());
				float baseDamage = skillAttack * elementVal4 * armyVal4 * 0.1f;
				float defenseCut = this.mBattleManager.GetBossUnit(bossHitEnableID).GetDefense() * 0.05f;
				if (this.mBattleManager.GetPlayerUnit(this.mUseUnitID).IsAbilityCritical())
				{
					defenseCut = 0f;
				}
				int totalDamage = (int)(baseDamage - defenseCut);
				if (totalDamage <= 0)
				{
					totalDamage = 1;
				}
				this.mSkillBossNormalDamage[bossHitEnableID] = totalDamage;
				this.mSkillBossNormalDamage[bossHitEnableID] /= nAtkCount;
				this.mSkillBossFinishDamage[bossHitEnableID] = this.mSkillBossNormalDamage[bossHitEnableID] + this.mSkillBossNormalDamage[bossHitEnableID];
			}
		}
	}

	/// <summary>
	/// Fills additional slot 1; call it after SetSkillStartParam, which clears all three slots.
	/// nTime is stored as the slot's max; slots 2 and 3 below work the same way.
	/// </summary>
	public void SetSkillAdditionalParam1(eADDITIONAL_SKILL_TYPE eType, float fRate, int nTime)
	{
		this.mInitAdditionalType1 = eType;
		this.mInitAdditionalMax1 = nTime;
		this.mInitAdditionalRate1 = fRate;
	}

	public void SetSkillAdditionalParam2(eADDITIONAL_SKILL_TYPE eType, float fRate, int nTime)
	{
		this.mInitAdditionalType2 = eType;
		this.mInitAdditionalMax2 = nTime;
		this.mInitAdditionalRate2 = fRate;
	}

	public void SetSkillAdditionalParam3(eADDITIONAL_SKILL_TYPE eType, float fRate, int nTime)
	{
		this.mInitAdditionalType3 = eType;
		this.mInitAdditionalMax3 = nTime;
		this.mInitAdditionalRate3 = fRate;
	}

	/// <summary>
	/// Applies all three additional slots to every living in-range player and enemy, but not
	/// bosses, passing the caster's attack and id. Does nothing when slot 1 is empty, even if slots
	/// 2 or 3 are set; empty later slots are still passed as eSKILL_NON.
	/// </summary>
	private void SetSkillAdditionalFinish()
	{
		if (this.mInitAdditionalType1 == eADDITIONAL_SKILL_TYPE.eSKILL_NON)
		{
			return;
		}
		int attack = this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetAttack();
		for (int i = 0; i < this.mBattleManager.GetPlayerHitEnableCount(); i++)
		{
			int playerHitEnableID = this.mBattleManager.GetPlayerHitEnableID(i);
			if (this.mBattleManager.GetPlayerUnit(playerHitEnableID).IsSkillRangeFlag() && this.mBattleManager.GetPlayerUnit(playerHitEnableID).GetHp() > 0)
			{
				this.mBattleManager.GetPlayerUnit(playerHitEnableID).SetAdditionalParam(this.mInitAdditionalType1, this.mInitAdditionalMax1, this.mInitAdditionalRate1, -1, attack, this.mUseUnitID, false, true);
				this.mBattleManager.GetPlayerUnit(playerHitEnableID).SetAdditionalParam(this.mInitAdditionalType2, this.mInitAdditionalMax2, this.mInitAdditionalRate2, -1, attack, this.mUseUnitID, false, true);
				this.mBattleManager.GetPlayerUnit(playerHitEnableID).SetAdditionalParam(this.mInitAdditionalType3, this.mInitAdditionalMax3, this.mInitAdditionalRate3, -1, attack, this.mUseUnitID, false, true);
			}
		}
		for (int j = 0; j < this.mBattleManager.GetEnemyHitEnableCount(); j++)
		{
			int enemyHitEnableID = this.mBattleManager.GetEnemyHitEnableID(j);
			if (this.mBattleManager.GetEnemyUnit(enemyHitEnableID).IsSkillRangeFlag() && this.mBattleManager.GetEnemyUnit(enemyHitEnableID).GetHp() > 0)
			{
				this.mBattleManager.GetEnemyUnit(enemyHitEnableID).SetAdditionalParam(this.mInitAdditionalType1, this.mInitAdditionalMax1, this.mInitAdditionalRate1, -1, attack, this.mUseUnitID, false, true);
				this.mBattleManager.GetEnemyUnit(enemyHitEnableID).SetAdditionalParam(this.mInitAdditionalType2, this.mInitAdditionalMax2, this.mInitAdditionalRate2, -1, attack, this.mUseUnitID, false, true);
				this.mBattleManager.GetEnemyUnit(enemyHitEnableID).SetAdditionalParam(this.mInitAdditionalType3, this.mInitAdditionalMax3, this.mInitAdditionalRate3, -1, attack, this.mUseUnitID, false, true);
			}
		}
		for (int k = 0; k < this.mBattleManager.GetEnemyScreenEnableCount(); k++)
		{
			int enemyScreenEnableID = this.mBattleManager.GetEnemyScreenEnableID(k);
			if (this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).IsSkillRangeFlag() && this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).GetHp() > 0)
			{
				this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).SetAdditionalParam(this.mInitAdditionalType1, this.mInitAdditionalMax1, this.mInitAdditionalRate1, -1, attack, this.mUseUnitID, false, true);
				this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).SetAdditionalParam(this.mInitAdditionalType2, this.mInitAdditionalMax2, this.mInitAdditionalRate2, -1, attack, this.mUseUnitID, false, true);
				this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).SetAdditionalParam(this.mInitAdditionalType3, this.mInitAdditionalMax3, this.mInitAdditionalRate3, -1, attack, this.mUseUnitID, false, true);
			}
		}
	}

	/// <summary>
	/// Skip-path counterpart of SkillDamageValEffect. It runs the same formula for all
	/// mSkillAtkCountMax hits in one call, using the finish table only on the final hit of a
	/// multi-hit skill: 3 hits give normal, normal, finish. Hits go only through
	/// SetSkillAddDamageVal, then the additional effects apply once.
	/// </summary>
	private void SkillDamageAll()
	{
		int attack = this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetAttack();
		int damage = 0;
		bool isCritical = false;
		if (this.mBattleManager.GetPlayerUnit(this.mUseUnitID).IsAbilityCritical())
		{
			isCritical = true;
		}
		bool isFinishHit = false;
		for (int i = 0; i < this.mSkillAtkCountMax; i++)
		{
			if (i == this.mSkillAtkCountMax - 1 && this.mSkillAtkCountMax > 1)
			{
				isFinishHit = true;
			}
			for (int j = 0; j < this.mBattleManager.GetPlayerHitEnableCount(); j++)
			{
				int playerHitEnableID = this.mBattleManager.GetPlayerHitEnableID(j);
				if (this.mBattleManager.GetPlayerUnit(playerHitEnableID).IsSkillRangeFlag() && this.mBattleManager.GetPlayerUnit(playerHitEnableID).GetHp() > 0)
				{
					int elementAffinityVal = this.mBattleManager.GetElementAffinityVal(this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetElementType(), this.mBattleManager.GetPlayerUnit(playerHitEnableID).GetElementType());
					if (!isFinishHit)
					{
						damage = this.mSkillPlayerNormalDamage[playerHitEnableID] + this.mBattleManager.GetRandom(attack / 64, attack / 32);
					}
					else
					{
						damage = this.mSkillPlayerFinishDamage[playerHitEnableID] + this.mBattleManager.GetRandom(attack / 64, attack / 32);
					}
					float scaledDamage = damage;
					scaledDamage *= this.mBattleManager.GetSkillComboRate();
					damage = (int)scaledDamage;
					if (this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetKillerUnitFlag())
					{
						elementAffinityVal = 3;
						damage = (int)(damage * this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetKillerRate());
					}
					int calcAdditionalAtkVal = this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetCalcAdditionalAtkVal(damage);
					int calcAdditionalDefVal = this.mBattleManager.GetPlayerUnit(playerHitEnableID).GetCalcAdditionalDefVal(damage);
					damage += calcAdditionalAtkVal;
					damage += calcAdditionalDefVal;
					if (damage <= 0)
					{
						damage = 1;
					}
					this.mBattleManager.GetPlayerUnit(playerHitEnableID).SetAtkUnitID(-1);
					this.mBattleManager.GetPlayerUnit(playerHitEnableID).SetSkillAddDamageVal(this.mBattleManager.GetPlayerUnit(this.mUseUnitID), damage, isCritical, elementAffinityVal);
				}
			}
			for (int k = 0; k < this.mBattleManager.GetEnemyHitEnableCount(); k++)
			{
				int enemyHitEnableID = this.mBattleManager.GetEnemyHitEnableID(k);
				if (this.mBattleManager.GetEnemyUnit(enemyHitEnableID).IsSkillRangeFlag() && this.mBattleManager.GetEnemyUnit(enemyHitEnableID).GetHp() > 0)
				{
					int elementAffinityVal = this.mBattleManager.GetElementAffinityVal(this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetElementType(), this.mBattleManager.GetEnemyUnit(enemyHitEnableID).GetElementType());
					if (!isFinishHit)
					{
						damage = this.mSkillEnemyNormalDamage[enemyHitEnableID] + this.mBattleManager.GetRandom(attack / 64, attack / 32);
					}
					else
					{
						damage = this.mSkillEnemyFinishDamage[enemyHitEnableID] + this.mBattleManager.GetRandom(attack / 64, attack / 32);
					}
					float scaledDamage = damage;
					scaledDamage *= this.mBattleManager.GetSkillComboRate();
					scaledDamage *= this.mBattleManager.GetEnemyUnit(enemyHitEnableID).GetSkillDamageRate();
					damage = (int)scaledDamage;
					if (this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetKillerUnitFlag())
					{
						elementAffinityVal = 3;
						damage = (int)(damage * this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetKillerRate());
					}
					int calcAdditionalAtkVal2 = this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetCalcAdditionalAtkVal(damage);
					int calcAdditionalDefVal2 = this.mBattleManager.GetEnemyUnit(enemyHitEnableID).GetCalcAdditionalDefVal(damage);
					damage += calcAdditionalAtkVal2;
					damage += calcAdditionalDefVal2;
					int calcAITypeDefVal = this.mBattleManager.GetEnemyUnit(enemyHitEnableID).GetCalcAITypeDefVal(damage, this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetArmyType());
					damage += calcAITypeDefVal;
					if (damage <= 0)
					{
						damage = 1;
					}
					this.mBattleManager.GetEnemyUnit(enemyHitEnableID).SetAtkUnitID(this.mUseUnitID);
					this.mBattleManager.GetEnemyUnit(enemyHitEnableID).SetSkillAddDamageVal(this.mBattleManager.GetPlayerUnit(this.mUseUnitID), damage, isCritical, elementAffinityVal);
				}
			}
			for (int l = 0; l < this.mBattleManager.GetEnemyScreenEnableCount(); l++)
			{
				int enemyScreenEnableID = this.mBattleManager.GetEnemyScreenEnableID(l);
				if (this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).IsSkillRangeFlag() && this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).GetHp() > 0)
				{
					int elementAffinityVal = this.mBattleManager.GetElementAffinityVal(this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetElementType(), this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).GetElementType());
					if (!isFinishHit)
					{
						damage = this.mSkillEnemyNormalDamage[enemyScreenEnableID] + this.mBattleManager.GetRandom(attack / 64, attack / 32);
					}
					else
					{
						damage = this.mSkillEnemyFinishDamage[enemyScreenEnableID] + this.mBattleManager.GetRandom(attack / 64, attack / 32);
					}
					float scaledDamage = damage;
					scaledDamage *= this.mBattleManager.GetSkillComboRate();
					scaledDamage *= this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).GetSkillDamageRate();
					damage = (int)scaledDamage;
					if (this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetKillerUnitFlag())
					{
						elementAffinityVal = 3;
						damage = (int)(damage * this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetKillerRate());
					}
					int calcAdditionalAtkVal3 = this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetCalcAdditionalAtkVal(damage);
					int calcAdditionalDefVal3 = this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).GetCalcAdditionalDefVal(damage);
					damage += calcAdditionalAtkVal3;
					damage += calcAdditionalDefVal3;
					int calcAITypeDefVal2 = this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).GetCalcAITypeDefVal(damage, this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetArmyType());
					damage += calcAITypeDefVal2;
					if (damage <= 0)
					{
						damage = 1;
					}
					this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).SetAtkUnitID(this.mUseUnitID);
					this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).SetSkillAddDamageVal(this.mBattleManager.GetPlayerUnit(this.mUseUnitID), damage, isCritical, elementAffinityVal);
				}
			}
			for (int m = 0; m < this.mBattleManager.GetBossHitEnableCount(); m++)
			{
				int bossHitEnableID = this.mBattleManager.GetBossHitEnableID(m);
				if (this.mBattleManager.GetBossUnit(bossHitEnableID).IsSkillRangeFlag() && this.mBattleManager.GetBossUnit(bossHitEnableID).GetHp() > 0)
				{
					int elementAffinityVal = this.mBattleManager.GetElementAffinityVal(this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetElementType(), this.mBattleManager.GetBossUnit(bossHitEnableID).GetElementType());
					if (!isFinishHit)
					{
						damage = this.mSkillBossNormalDamage[bossHitEnableID] + this.mBattleManager.GetRandom(attack / 64, attack / 32);
					}
					else
					{
						damage = this.mSkillBossFinishDamage[bossHitEnableID] + this.mBattleManager.GetRandom(attack / 64, attack / 32);
					}
					float scaledDamage = damage;
					scaledDamage *= this.mBattleManager.GetSkillComboRate();
					damage = (int)scaledDamage;
					if (this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetKillerUnitFlag())
					{
						elementAffinityVal = 3;
						damage = (int)(damage * this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetKillerRate());
					}
					int calcAdditionalAtkVal4 = this.mBattleManager.GetPlayerUnit(this.mUseUnitID).GetCalcAdditionalAtkVal(damage);
					damage += calcAdditionalAtkVal4;
					if (damage <= 0)
					{
						damage = 1;
					}
					this.mBattleManager.GetBossUnit(bossHitEnableID).SetAtkUnitID(this.mUseUnitID);
					this.mBattleManager.GetBossUnit(bossHitEnableID).SetSkillAddDamageVal(this.mBattleManager.GetPlayerUnit(this.mUseUnitID), damage, isCritical, elementAffinityVal);
				}
			}
		}
		this.SetSkillAdditionalFinish();
	}

	/// <summary>
	/// Skip-path heal: applies mSkillRecoveryHp once per hit to living in-range players and
	/// enemies, passing false where the per-event path passes true, then applies the additional
	/// effects.
	/// </summary>
	private void SkillRecoveryAll()
	{
		for (int i = 0; i < this.mSkillAtkCountMax; i++)
		{
			for (int j = 0; j < this.mBattleManager.GetPlayerHitEnableCount(); j++)
			{
				int playerHitEnableID = this.mBattleManager.GetPlayerHitEnableID(j);
				if (this.mBattleManager.GetPlayerUnit(playerHitEnableID).IsSkillRangeFlag() && this.mBattleManager.GetPlayerUnit(playerHitEnableID).GetHp() > 0)
				{
					this.mBattleManager.GetPlayerUnit(playerHitEnableID).SkillRecoveryHp(this.mSkillRecoveryHp, false);
				}
			}
			for (int k = 0; k < this.mBattleManager.GetEnemyHitEnableCount(); k++)
			{
				int enemyHitEnableID = this.mBattleManager.GetEnemyHitEnableID(k);
				if (this.mBattleManager.GetEnemyUnit(enemyHitEnableID).IsSkillRangeFlag() && this.mBattleManager.GetEnemyUnit(enemyHitEnableID).GetHp() > 0)
				{
					this.mBattleManager.GetEnemyUnit(enemyHitEnableID).SkillRecoveryHp(this.mSkillRecoveryHp, false);
				}
			}
			for (int l = 0; l < this.mBattleManager.GetEnemyScreenEnableCount(); l++)
			{
				int enemyScreenEnableID = this.mBattleManager.GetEnemyScreenEnableID(l);
				if (this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).IsSkillRangeFlag() && this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).GetHp() > 0)
				{
					this.mBattleManager.GetEnemyUnit(enemyScreenEnableID).SkillRecoveryHp(this.mSkillRecoveryHp, false);
				}
			}
		}
		this.SetSkillAdditionalFinish();
	}

	/// <summary>
	/// Waits for the white front fade started in CutInChrUpdate, then restores camera, caster and
	/// time scale as SkillEffectUpdate does. It then resolves the whole skill at once by kind and
	/// moves to CAMERA_END.
	/// </summary>
	private void SkillSkipUpdate()
	{
		if (!this.mFinishFadeFlag || !this.mSkillFront.IsFadeEnd())
		{
			return;
		}
		this.mCameraMain.SetEndSkillTrans();
		this.mMoveCamera.SetEndSkillTrans();
		this.mCameraMain.SetSkillEnd();
		this.mMoveCamera.SetSkillEnd();
		this.mBattleManager.GetPlayerUnit(this.mUseUnitID).SetForceWaitAnim();
		this.mBattleManager.GetPlayerUnit(this.mUseUnitID).SetBeforeSkillPos();
		this.mBattleManager.GetBaseScrollMap().SetBaseBgPosY();
		if (!this.mBattleManager.GetGameQuickFlag())
		{
			Time.timeScale = 1f;
		}
		else
		{
			Time.timeScale = 2f;
		}
		// The kind is chosen as in the per-hit path: additional-only, damage when the heal is 0,
		// otherwise recovery.
		if (!this.mAdditionalOnly)
		{
			if (this.mSkillRecoveryHp == 0)
			{
				this.SkillDamageAll();
			}
			else
			{
				this.SkillRecoveryAll();
			}
		}
		else
		{
			this.SetSkillAdditionalFinish();
		}
		this.mSkillState = SkillProductionManager.eSKILL_STATE.eSTATE_CAMERA_END;
	}

	/// <summary>
	/// Runs every frame. BGM_OFF lowers the BGM by the step until it would go below 0, then holds 0
	/// in MAIN. BGM_ON raises the BGM and lowers the skill SE by the same step. Once the BGM passes
	/// the saved volume it is capped, the SE is stopped and its volume restored to the saved SE
	/// volume.
	/// </summary>
	private void SkillBgmUpdate()
	{
		switch (this.mSkillBgmState)
		{
		case SkillProductionManager.eSKILL_BGM_STATE.eSTATE_BGM_OFF:
		{
			float bgmVolume = this.mBattleManager.GetAudioManager().GetBgmVolume();
			bgmVolume -= this.mSkillBgmSubVal;
			if (bgmVolume < 0f)
			{
				bgmVolume = 0f;
				this.mBattleManager.GetAudioManager().SetBgmVolume(bgmVolume);
				this.mSkillBgmState = SkillProductionManager.eSKILL_BGM_STATE.eSTATE_MAIN;
			}
			else
			{
				this.mBattleManager.GetAudioManager().SetBgmVolume(bgmVolume);
			}
			break;
		}
		case SkillProductionManager.eSKILL_BGM_STATE.eSTATE_BGM_ON:
		{
			float bgmVolume = this.mBattleManager.GetAudioManager().GetBgmVolume();
			float seVolume = this.mBattleManager.GetSkillAudioManager().GetSeVolume(this.mSkillBgmSeUseID);
			bgmVolume += this.mSkillBgmSubVal;
			seVolume -= this.mSkillBgmSubVal;
			// The SE volume stops at 0 while the BGM may still be rising.
			if (seVolume < 0f)
			{
				seVolume = 0f;
			}
			if (bgmVolume > MyPageData.m_BGMVolume)
			{
				bgmVolume = MyPageData.m_BGMVolume;
				this.mBattleManager.GetAudioManager().SetBgmVolume(bgmVolume);
				this.mBattleManager.GetSkillAudioManager().StopSe(this.mSkillBgmSeUseID);
				this.mBattleManager.GetSkillAudioManager().SetSeVolume(MyPageData.m_SEVolume, this.mSkillBgmSeUseID);
				this.mSkillBgmState = SkillProductionManager.eSKILL_BGM_STATE.eSTATE_NON;
			}
			else
			{
				this.mBattleManager.GetAudioManager().SetBgmVolume(bgmVolume);
				this.mBattleManager.GetSkillAudioManager().SetSeVolume(seVolume, this.mSkillBgmSeUseID);
			}
			break;
		}
		}
	}

	/// <summary>
	/// Forces the ramp's end state if CameraEndUpdate arrives before the ramp has finished, so the
	/// BGM does not stay lowered.
	/// </summary>
	private void SkillBgmEnd()
	{
		if (this.mSkillBgmState != SkillProductionManager.eSKILL_BGM_STATE.eSTATE_NON)
		{
			this.mBattleManager.GetAudioManager().SetBgmVolume(MyPageData.m_BGMVolume);
			this.mBattleManager.GetSkillAudioManager().StopSe(this.mSkillBgmSeUseID);
			this.mBattleManager.GetSkillAudioManager().SetSeVolume(MyPageData.m_SEVolume, this.mSkillBgmSeUseID);
			this.mSkillBgmState = SkillProductionManager.eSKILL_BGM_STATE.eSTATE_NON;
		}
	}

	/// <summary>
	/// NON is idle, BGM_OFF fades the music down, MAIN holds it at 0 during the skill, and BGM_ON
	/// fades it back up.
	/// </summary>
	private enum eSKILL_BGM_STATE
	{
		eSTATE_NON,
		eSTATE_BGM_OFF,
		eSTATE_MAIN,
		eSTATE_BGM_ON
	}

	/// <summary>
	/// INIT is idle between skills. The declaration order differs from the run order: CUTIN_CHR
	/// runs after CAMERA_START and UNIT_AURA, and SKILL_SKIP takes the place of SKILL_EFFECT when
	/// skipping.
	/// </summary>
	private enum eSKILL_STATE
	{
		eSTATE_INIT,
		eSTATE_MOVE_INIT,
		eSTATE_MOVE_END,
		eSTATE_CUTIN_CHR,
		eSTATE_CAMERA_START,
		eSTATE_UNIT_AURA,
		eSTATE_SKILL_EFFECT,
		eSTATE_CAMERA_END,
		eSTATE_SKILL_SKIP
	}
}
