/*
 * Turns battle touch input into unit selection, drag-to-move orders, skill-menu opening and
 * end-of-battle scene changes. Each frame, Update first checks whether the game is paused, running
 * a skill or in a tutorial; if so, it only handles the forced tutorial skill menu or, through
 * SkillTapMode, taps on the skill menu. Otherwise it calls CheckQuestResult, which may move
 * eTouchState to an end or finish state, and then dispatches on that state. In the slide state,
 * SlideMode converts screen touches to map coordinates relative to the main panel and clamps them
 * with OutFrameHitCheck, which writes its result to mCheckFramePos. It then picks the touched unit
 * with CheckTouchUnit and, on release, either opens the skill menu or issues a target point. The
 * selection fields and the arrow, arrow bar and selected sprite are shared across frames, and
 * Start must run before anything else because it creates them.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TouchManager : MonoBehaviour
{

    /// <summary>
    /// States of the touch state machine that Update switches on. INIT waits for the battle to
    /// start, SLIDE handles normal play input, END handles the tap after a result, and FINISH waits
    /// a timed delay before the clear presentation. Each of the four mode-specific *_END states
    /// waits for the end connection and then shows a result screen.
    /// </summary>
    public enum eTOUCH_STATE
    {
        eSTATE_INIT = 0,
        eSTATE_SLIDE,
        eSTATE_END,
        eSTATE_FINISH,
        eSTATE_GVG_END,
        eSTATE_RAID_END,
        eSTATE_MAT_END,
        eSTATE_DUEL_END,
    };

    /// <summary>
    /// Limit for mTapCount, which grows by mCalcDeltaSpeed on every held frame. At a deltaTime of
    /// 0.033 in normal speed each frame adds 1.0, so a press held for 5 frames stops counting as a
    /// tap and becomes a drag.
    /// </summary>
    public const float TAP_COUNT_MAX = 5.00f;
    /// <summary>
    /// Compared against CollisionUtil.FastDistance between the press point and the current finger
    /// point; going past it also turns a press into a drag, both in SlideMode and in SkillTapMode.
    /// </summary>
    public const float KEEP_DIST_MAX = 1024f;
    /// <summary>
    /// Radius of the touch circle in EBG_TouchCheck, multiplied by GetGameScale; a scale of 1 gives
    /// a 96-unit circle for enemy and boss locking.
    /// </summary>
    public const float TOUCH_HIT_RADIUS = 96f;

    /// <summary>
    /// Halved and scaled in CheckTouchUnit and CheckTouchSkillUnit, so at game scale 1 the touch
    /// circle for picking player units has radius 96.
    /// </summary>
    const float TOUCH_UNIT_RADIUS = 192f;

    /// <summary>
    /// Margins passed to OutFrameHitCheck. The full size is used for press points and unit
    /// positions, and the half size is used for the arrow's end point, so the arrow tip may sit
    /// closer to the frame edge.
    /// </summary>
    const float TOUCH_LIMIT_SIZE = 32f;
    const float TOUCH_LIMIT_HALF_SIZE = 16f;

    const float MAGIC_HIT_SIZE = 64f;

    /// <summary>
    /// FinishMode measures from mFinishWaitTime: at 1 second it turns quick mode off, and at 2
    /// seconds it switches to END and starts the clear presentation.
    /// </summary>
    const float FINISH_WAIT_TIME = 2f;
    const float FINISH_WAIT_HALF_TIME = 1f;

    /// <summary>
    /// Assigned from outside before Start runs; Start dereferences it immediately, as it does
    /// mSkillRangeObj and the common data prefabs.
    /// </summary>
    [HideInInspector]
    public BattleManager_Script mBattleManager;

    /// <summary>
    /// Activated to open the skill menu; the tutorial branch of Update also uses its active state
    /// to decide whether the forced skill menu still has to be opened.
    /// </summary>
    [HideInInspector]
    public GameObject mSkillMenuObj;
    [HideInInspector]
    public GameObject mSkillRangeObj;

    /// <summary>
    /// Camera used to raycast touch points; a press that hits any collider along this ray is
    /// treated as a press on UI and ignored by SlideMode and SkillTapMode.
    /// </summary>
    [HideInInspector]
    public Camera mUiCamera;

    /// <summary>
    /// Main panel whose localPosition is subtracted from centred, scaled touch coordinates to get
    /// map coordinates; the arrow, bar and selected sprite are parented to it so their positions
    /// are in the same map space.
    /// </summary>
    Transform tPanelMain;

    SelectedSpirte_Script mSelectedSprite;

    GameObject mArrowObj;
    GameObject mArrowBarObj;
    Arrow mArrow;
    ArrowBar mArrowBar;
    SkillRange mSkillRange;

    /// <summary>
    /// Frame bounds recomputed on every OutFrameHitCheck call; the left and right x values move
    /// with the panel's x offset, while the y values stay fixed.
    /// </summary>
    Vector2 mScreenLimitLU;
    Vector2 mScreenLimitRD;
    /// <summary>
    /// Four probe points (top, down, left, right) around the checked position, indexed by
    /// eCHECK_POS_TYPE.
    /// </summary>
    Vector2[] mCheckPos;
    /// <summary>
    /// Output of OutFrameHitCheck; every caller reads it right after the call, so the next call
    /// overwrites it.
    /// </summary>
    Vector2 mCheckFramePos;

    // 回復の入力範囲
    const float REC_BASE_Y = 6.0f;
    const float REC_W_VAL = 170f;
    const float REC_H_VAL = 110f;
    /// <summary>
    /// Extent of the ellipse that CollisionUtil.EllipsPointHit tests around the first general's x
    /// position at height REC_BASE_Y, used to detect a release in the recovery area.
    /// </summary>
    Vector2 mRecoverTouchRange;

    /// <summary>
    /// Unit IDs in this group use -1 for none. mSkillSelectUnitID is the candidate tapped while the
    /// skill menu is open, and mSelectUnitID is the player unit being pressed or dragged.
    /// mMaxSkillUnitID is the nearest touched unit that passes the skill-limit check.
    /// </summary>
    int mSkillSelectUnitID;
    int mMaxSkillUnitID;
    int mSelectUnitID;
    /// <summary>
    /// Written by EBG_TouchCheck with the nearest touched enemy and boss, and read by
    /// SetSelectUnitTargetPoint.
    /// </summary>
    int mLockEnemyID;
    int mLockBossID;
    Vector3 vTouchPos;
    Ray lRay;

    float mFinishWaitTime;
    /// <summary>
    /// Frame delta normalised so that a deltaTime of 0.033 gives 1.0 in normal speed; quick mode
    /// divides by 0.066 instead, so the same delta gives 0.5.
    /// </summary>
    float mCalcDeltaSpeed;
    float mTapCount;
    float mTapSkillCount;

    /// <summary>
    /// Press point centred on the screen and scaled, before the panel offset is removed.
    /// </summary>
    float mKeepPosX;
    float mKeepPosY;
    float mKeepSkillPosX;
    float mKeepSkillPosY;

    float mScreenHalfWidth;
    float mScreenHalfHeight;

    /// <summary>
    /// Vertical offset from the selected unit's army parameters, cached on the first drag frame and
    /// added to the sprite and arrow positions on later frames.
    /// </summary>
    float mUnitOffsetY;

    /// <summary>
    /// Press point in map coordinates after clamping; the drag distance in SlideMode is measured
    /// from here.
    /// </summary>
    float mUnitKeepPosX;
    float mUnitKeepPosY;
    float mUnitKeepSkillPosX;
    float mUnitKeepSkillPosY;

    /// <summary>
    /// True while a press that began on a player unit is still being handled; it gates drag
    /// handling and the actions taken on release.
    /// </summary>
    bool mUnitKeepFlag;

    /// <summary>
    /// Set once the player taps, or after the wait count, during game over in GvG, raid, matchless,
    /// arena or tower mode; after that CheckQuestResult runs that mode's exit path.
    /// </summary>
    bool mGvGGameOverTapFlag;

    /// <summary>
    /// True from the press until the hold exceeds the time or distance limit; if it is still true
    /// on release, the press is treated as a tap.
    /// </summary>
    bool mTapFlag;
    bool mTapSkillFlag;

    /// <summary>
    /// One-shot guards for the end flow. mEndFlag marks the end tap or end connection as handled,
    /// and mResultVisible stops the result or level-up object from being shown twice.
    /// mClearEffectFlag is set when the clear presentation starts and stops CheckQuestResult from
    /// entering its result branch again.
    /// </summary>
    bool mEndFlag;
    bool mResultVisible;
    bool mClearEffectFlag;

    /// <summary>
    /// Counts Update calls after the game-over scene effect has ended; reaching 30 releases the
    /// wait without a tap.
    /// </summary>
    int mGameOverWaitCount;

    eTOUCH_STATE eTouchState;


    void Start()
    {

        // Start resolves everything that later methods dereference without checks: the panel,
        // skill range, selected sprite, arrow and arrow bar.
        tPanelMain = mBattleManager.GetPanelMainTransform();

        mSkillRange = mSkillRangeObj.GetComponent<SkillRange>();

        // Assigning transform.parent keeps the world transform, so the local scale is reset to 1
        // after reparenting to the panel.
        GameObject selectedSpriteObj = Instantiate(mBattleManager.mBattleRoot.mCommonDataObj[(int)eCOMMON_DATA.eCDATA_SELECTED_SPIRTE]);
        selectedSpriteObj.transform.parent = mBattleManager.GetPanelMainTransform();
        selectedSpriteObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        mSelectedSprite = selectedSpriteObj.transform.GetComponent<SelectedSpirte_Script>();
        mSelectedSprite.FirstInit(mBattleManager, tPanelMain);

        // Screen half sizes are read once here, and every touch conversion centres coordinates
        // with these cached values.
        mScreenHalfWidth = Screen.width * 0.5f;
        mScreenHalfHeight = Screen.height * 0.5f;

        mScreenLimitLU = new Vector2();
        mScreenLimitRD = new Vector2();

        // Sized to eCPOS_MAX so each eCHECK_POS_TYPE slot that OutFrameHitCheck writes exists.
        mCheckPos = new Vector2[(int)eCHECK_POS_TYPE.eCPOS_MAX];

        mCheckFramePos = new Vector2();

        mRecoverTouchRange = new Vector2(REC_W_VAL, REC_H_VAL);

        // -1 marks no unit for every ID field; code paths check for it before indexing units.
        mSkillSelectUnitID = -1;
        mMaxSkillUnitID = -1;
        mSelectUnitID = -1;
        mLockEnemyID = -1;
        mLockBossID = -1;
        vTouchPos = new Vector3();
        mFinishWaitTime = 0;
        mCalcDeltaSpeed = 0;
        mTapCount = 0;
        mTapSkillCount = 0;

        mTapFlag = false;
        mTapSkillFlag = false;

        mEndFlag = false;
        mResultVisible = false;
        mClearEffectFlag = false;

        eTouchState = eTOUCH_STATE.eSTATE_INIT;

        // The arrow and bar are cloned from common data and parented to the main panel like the
        // selected sprite, then given their own local z and scale.
        mArrowObj = Instantiate(mBattleManager.mBattleRoot.mCommonDataObj[(int)eCOMMON_DATA.eCDATA_ARROW_ANIM]);
        mArrowBarObj = Instantiate(mBattleManager.mBattleRoot.mCommonDataObj[(int)eCOMMON_DATA.eCDATA_ARROWBAR_ANIM]);
        mArrowObj.transform.parent = tPanelMain;
        mArrowBarObj.transform.parent = tPanelMain;
        
        mArrow = mArrowObj.transform.GetComponent<Arrow>();
        mArrowBar = mArrowBarObj.transform.GetComponent<ArrowBar>();

        mArrow.transform.localPosition = new Vector3(0, 0, 975.0f);
        mArrow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        mArrowBar.transform.localPosition = new Vector3(0, 0, 980.0f);
        mArrowBar.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        // Both stay hidden until a drag starts in SlideMode or SetDrawArrow is called.
        mArrow.SetActive(false);
        mArrowBar.SetActive(false);

        mUnitOffsetY = 0;

        mUnitKeepPosX = 0;
        mUnitKeepPosY = 0;
        mUnitKeepSkillPosX = 0;
        mUnitKeepSkillPosY = 0;

        mUnitKeepFlag = false;

        mGvGGameOverTapFlag = false;
        mGameOverWaitCount = 0;
    }

    void Update()
    {
        // Paused, skill-running or tutorial frames never reach the state machine below, so result
        // checks and slide input wait until these flags clear.
        if (mBattleManager.GetGamePauseFlag() || mBattleManager.GetGameSkillFlag() || mBattleManager.IsTutorialFlag()){
            // In the tutorial, while the skill menu is closed and a forced skill ID is set whose
            // skill-limit check passes, the menu is opened for that unit the same way a tap in
            // SlideMode opens it, pausing the game. Once the menu object is active, later frames
            // skip this.
            if (mBattleManager.IsTutorialFlag()){
                if (!mSkillMenuObj.activeSelf){
                    int nForceID = mBattleManager.GetForceSkillID();
                    if (nForceID >= 0 && mBattleManager.IsBattleSkillLimit(nForceID)){
                        mBattleManager.GetPlayerUnit(nForceID).TutorialSetSelect(true);
                        mBattleManager.SetGamePauseFlag(true);
                        mBattleManager.SetGameSkillMenuFlag(true);
                        mBattleManager.SetCardSkillID(nForceID);
                        mSkillMenuObj.SetActive(true);
                        mSkillRange.SetSkillRange(mBattleManager.mBattleRoot.mPlayerSkillParam[nForceID].paramRangeType,
                                                    mBattleManager.mBattleRoot.mPlayerSkillParam[nForceID].paramHitType,
                                                    mBattleManager.GetPlayerUnit(nForceID).GetNowVec(),
                                                    mBattleManager.GetPlayerUnit(nForceID).GetNowPosition(),
                                                    true, nForceID,
                                                    mBattleManager.mBattleRoot.mPlayerSkillParam[nForceID].paramRangeWid,
                                                    mBattleManager.mBattleRoot.mPlayerSkillParam[nForceID].paramRangeHei,
                                                    mBattleManager.GetPlayerUnit(nForceID).GetArmyParam().paramSummonEffOffsetY, true);
                    }
                }
            }
            else{

                // Recomputed here because SkillTapMode uses mCalcDeltaSpeed for its hold count;
                // for example, a deltaTime of 0.066 gives 2.0 in normal speed and 1.0 in quick
                // mode.
                if (!mBattleManager.GetGameQuickFlag())
                {
                    mCalcDeltaSpeed = Time.deltaTime / 0.033f;
                }
                else
                {
                    mCalcDeltaSpeed = Time.deltaTime / 0.066f;
                }

                // Taps on the open skill menu are handled only in this paused branch, because
                // opening the menu sets the pause flag.
                if (mBattleManager.GetGameSkillMenuFlag())
                {
                    SkillTapMode();
                }

                // In arena or tower mode, once a skill starts with auto skill on while a unit
                // press is held, the held selection is dropped and the arrow and sprite hidden. A
                // dead unit is not deselected, but its ID is cleared either way.
                if (mBattleManager.GetArenaModeFlag() || mBattleManager.GetTowerModeFlag())
                {
                    if (mBattleManager.GetGameStartFlag() && mBattleManager.GetGameSkillFlag() && mBattleManager.IsSkillAutoFlag() && mUnitKeepFlag)
                    {
                        if (!mBattleManager.GetPlayerUnit(mSelectUnitID).IsDeath())
                        {
                            mBattleManager.GetPlayerUnit(mSelectUnitID).SetSelect(false);
                        }
                        mSelectUnitID = -1;
                        mUnitKeepFlag = false;
                        mSelectedSprite.SetActive(false, false);
                        mArrow.SetActive(false);
                        mArrowBar.SetActive(false);
                    }
                }
            }

            return;
        }

        if (!mBattleManager.GetGameQuickFlag())
        {
            mCalcDeltaSpeed = Time.deltaTime / 0.033f;
        }
        else
        {
            mCalcDeltaSpeed = Time.deltaTime / 0.066f;
        }

        // While the continue flag is set, any selection is cleared first so no arrow stays visible
        // over the game-over flow. Only the four mode end states keep dispatching after
        // CheckQuestResult; every other state stops for this frame.
        if (mBattleManager.GetContinueFlag())
        {
            if (mSelectUnitID != -1)
            {
                mUnitKeepFlag = false;
                mTapFlag = false;
                mTapCount = 0;

                mArrow.SetActive(false);
                mArrowBar.SetActive(false);

                mSelectedSprite.SetActive(false, false);

                mBattleManager.GetPlayerUnit(mSelectUnitID).SetSelect(false);
                mSelectUnitID = -1;
                mMaxSkillUnitID = -1;
            }

            CheckQuestResult();

            if(eTouchState != eTOUCH_STATE.eSTATE_GVG_END && eTouchState != eTOUCH_STATE.eSTATE_RAID_END && eTouchState != eTOUCH_STATE.eSTATE_MAT_END && eTouchState != eTOUCH_STATE.eSTATE_DUEL_END) return;
        }
        else
        {
            CheckQuestResult();
        }

        switch (eTouchState)
        {
            case eTOUCH_STATE.eSTATE_INIT:
                // IsTouchStartScene may consume the starting touch; SlideMode only starts handling
                // presses from the next frame.
                if (IsTouchStartScene())
                {
                    eTouchState = eTOUCH_STATE.eSTATE_SLIDE;
                }
                break;

            case eTOUCH_STATE.eSTATE_SLIDE:
                SlideMode();
                break;

            case eTOUCH_STATE.eSTATE_END:
                TouchEndScene();
                break;

            case eTOUCH_STATE.eSTATE_FINISH:
                FinishMode();
                break;

            case eTOUCH_STATE.eSTATE_GVG_END:
                TouchEndGvGScene();
                break;

            case eTOUCH_STATE.eSTATE_RAID_END:
                TouchEndRaidScene();
                break;

            case eTOUCH_STATE.eSTATE_MAT_END:
                TouchEndMatScene();
                break;

            case eTOUCH_STATE.eSTATE_DUEL_END:
                TouchEndDuelScene();
                break;
        }

    }

    /// <summary>
    /// Handles pointer 0 in three exclusive branches checked in order: press, release, then hold. A
    /// press may start a unit grab, a hold may turn into a drag that moves the unit, and a release
    /// either taps the unit or issues an order.
    /// </summary>
    private void SlideMode()
    {
        if (BattleInput.GetTouchDown(0))
        {
            vTouchPos.x = BattleInput.GetPositionX(0);
            vTouchPos.y = BattleInput.GetPositionY(0);
            vTouchPos.z = 0f;
            // If the UI camera's ray hits any collider, the press is left to the UI and none of
            // the selection state changes.
            lRay = mUiCamera.ScreenPointToRay(vTouchPos);
            RaycastHit lHit;
            if (Physics.Raycast(lRay.origin, lRay.direction, out lHit, Mathf.Infinity))
            {
                return;
            }
            mTapFlag = true;
            mTapCount = 0;

            // Screen to map conversion: centre on the screen, scale by scaleCal, then subtract the
            // panel offset. For example, with a width of 1280, touch x 1000, scaleCal 0.5 and
            // panel x -100, the result is (1000-640)*0.5 = 180, then 180+100 = 280.
            mKeepPosX = (BattleInput.GetPositionX(0) - mScreenHalfWidth) * mBattleManager.scaleCal();
            mKeepPosY = (BattleInput.GetPositionY(0) - mScreenHalfHeight) * mBattleManager.scaleCal();

            mUnitKeepFlag = false;

            mUnitKeepPosX = mKeepPosX - tPanelMain.localPosition.x;
            mUnitKeepPosY = mKeepPosY - tPanelMain.localPosition.y;

            OutFrameHitCheck(new Vector2(mUnitKeepPosX, mUnitKeepPosY), TOUCH_LIMIT_SIZE);

            mUnitKeepPosX = mCheckFramePos.x;
            mUnitKeepPosY = mCheckFramePos.y;

            // CheckTouchUnit rewrites mSelectUnitID and mMaxSkillUnitID for every press, including
            // a press that hits nothing.
            if (CheckTouchUnit(mUnitKeepPosX, mUnitKeepPosY))
            {
                mUnitKeepFlag = true;
            }

        }
        else if (BattleInput.GetTouchUp(0))
        {
            // mTapFlag is still true only if the hold never passed TAP_COUNT_MAX or KEEP_DIST_MAX,
            // so this branch is a tap.
            if (mTapFlag)
            {
                mTapFlag = false;
                mTapCount = 0;

                if (mSelectUnitID != -1)
                {
                    // If the tapped unit cannot use its skill now, it is deselected, and the press
                    // falls back to mMaxSkillUnitID. The fallback is used only if the press
                    // started on a unit and that fallback unit is alive, passes the limit check
                    // and is in select-skill state; without a fallback, no menu opens.
                    if (!mBattleManager.IsBattleSkillLimit(mSelectUnitID) || !mBattleManager.GetPlayerUnit(mSelectUnitID).IsSelectSkillState())
                    {
                        bool bKeepKeepFlag = mUnitKeepFlag;
                        mUnitKeepFlag = false;

                        mBattleManager.GetPlayerUnit(mSelectUnitID).SetSelect(false);
                        if (bKeepKeepFlag && mMaxSkillUnitID != -1 && !mBattleManager.GetPlayerUnit(mMaxSkillUnitID).IsDeath()
                            && mBattleManager.IsBattleSkillLimit(mMaxSkillUnitID) && mBattleManager.GetPlayerUnit(mMaxSkillUnitID).IsSelectSkillState())
                        {
                            mUnitKeepFlag = true;
                            mBattleManager.GetPlayerUnit(mMaxSkillUnitID).SetSelect(false);
                            mSelectUnitID = mMaxSkillUnitID;
                        }
                    }
                }

                if (mUnitKeepFlag)
                {
                    if (!mBattleManager.GetPlayerUnit(mSelectUnitID).IsDeath())
                    {
                        // The skill menu opens only once the battle time reaches 1; an earlier tap
                        // just deselects the unit.
                        if (mBattleManager.mTimeManager.GetFloatTime() >= 1f)
                        {
                            if (!mBattleManager.GetPlayerUnit(mSelectUnitID).IsSelect())
                            {
                                mBattleManager.GetPlayerUnit(mSelectUnitID).SetSelect(true);
                                mBattleManager.GetPlayerUnit(mSelectUnitID).SetForceSelectIcon();
                            }
                            mUnitKeepFlag = false;
                            // Opening the menu sets the pause and skill-menu flags, so from the
                            // next frame Update takes the paused branch and routes taps to
                            // SkillTapMode.
                            mBattleManager.SetGamePauseFlag(true);
                            mBattleManager.SetGameSkillMenuFlag(true);
                            mBattleManager.SetCardSkillID(mSelectUnitID);
                            mSkillMenuObj.SetActive(true);
                            mSkillRange.SetSkillRange(mBattleManager.mBattleRoot.mPlayerSkillParam[mSelectUnitID].paramRangeType,
                                                        mBattleManager.mBattleRoot.mPlayerSkillParam[mSelectUnitID].paramHitType,
                                                        mBattleManager.GetPlayerUnit(mSelectUnitID).GetNowVec(),
                                                        mBattleManager.GetPlayerUnit(mSelectUnitID).GetNowPosition(),
                                                        true, mSelectUnitID,
                                                        mBattleManager.mBattleRoot.mPlayerSkillParam[mSelectUnitID].paramRangeWid,
                                                        mBattleManager.mBattleRoot.mPlayerSkillParam[mSelectUnitID].paramRangeHei,
                                                        mBattleManager.GetPlayerUnit(mSelectUnitID).GetArmyParam().paramSummonEffOffsetY, true);
                        }
                        else
                        {
                            mUnitKeepFlag = false;
                            mBattleManager.GetPlayerUnit(mSelectUnitID).SetSelect(false);
                        }
                    }
                    else
                    {
                        mUnitKeepFlag = false;
                        mBattleManager.GetPlayerUnit(mSelectUnitID).SetSelect(false);
                    }
                }
            }
            else
            {
                // A release after a drag: if the press began on a unit, the clamped release point
                // decides between a recovery order and a target point.
                if (mUnitKeepFlag)
                {
                    float fMapPosX = (BattleInput.GetPositionX(0) - mScreenHalfWidth) * mBattleManager.scaleCal() - tPanelMain.localPosition.x;
                    float fMapPosY = (BattleInput.GetPositionY(0) - mScreenHalfHeight) * mBattleManager.scaleCal() - tPanelMain.localPosition.y;

                    OutFrameHitCheck(new Vector2(fMapPosX, fMapPosY), TOUCH_LIMIT_SIZE);

                    fMapPosX = mCheckFramePos.x;
                    fMapPosY = mCheckFramePos.y;

                    // EBG_TouchCheck returns true only for a release in the recovery ellipse with
                    // no enemy or boss under the finger, outside arena and tower, while the unit
                    // is below max HP. In manual mode even that case only sets a target point.
                    if (EBG_TouchCheck(fMapPosX, fMapPosY, mBattleManager.GetPlayerUnit(mSelectUnitID).IsMaxHp()))
                    {
                        if (mBattleManager.GetGameManuaFlag())
                        {
                            SetSelectUnitTargetPoint(fMapPosX, fMapPosY);
                        }
                        else
                        {
                            mBattleManager.GetPlayerUnit(mSelectUnitID).SetSelect(false);
                            mBattleManager.GetPlayerUnit(mSelectUnitID).SetRecoveryMode(fMapPosX, fMapPosY);
                        }
                    }
                    else
                    {
                        // No recovery hit: the target point is set using the lock IDs that
                        // EBG_TouchCheck has just written.
                        SetSelectUnitTargetPoint(fMapPosX, fMapPosY);
                    }

                    // Every drag ends here by hiding the arrow, bar and sprite, whatever order was
                    // issued.
                    mUnitKeepFlag = false;
                    mSelectedSprite.SetActive(false, false);
                    mArrow.SetActive(false);
                    mArrowBar.SetActive(false);
                }
            }
        }
        else if (BattleInput.GetTouch(0))
        {
            // The hold count grows every held frame, even when no unit was pressed, and is reset
            // on the next press or release.
            mTapCount += mCalcDeltaSpeed;
            if (mUnitKeepFlag)
            {
                float fMapPosX = (BattleInput.GetPositionX(0) - mScreenHalfWidth) * mBattleManager.scaleCal() - tPanelMain.localPosition.x;
                float fMapPosY = (BattleInput.GetPositionY(0) - mScreenHalfHeight) * mBattleManager.scaleCal() - tPanelMain.localPosition.y;

                float fCalcMapPosX = fMapPosX;
                float fCalcMapPosY = fMapPosY;

                // Pushes the move point out of other units. For each other player unit that is in
                // battle and not a GvG unit, if the dragged unit's hit circle placed at the point
                // overlaps it, the point moves away from it by the sum of both radii. For example,
                // with radii 20 and 30 and the point 10 to the right of a unit, the point moves to
                // 10+50 = 60 right of it.
                if (mSelectUnitID >= 0)
                {
                    Vector2 fCalcMapPos = new Vector2(fMapPosX, fMapPosY);
                    float fObjRadius = mBattleManager.GetPlayerUnit(mSelectUnitID).GetObjHitRange();
                    for (int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++)
                    {
                        int nTargetID = mBattleManager.GetPlayerHitEnableID(i);
                        if (nTargetID != mSelectUnitID)
                        {
                            if (mBattleManager.GetPlayerUnit(nTargetID).IsBattle() && !mBattleManager.GetPlayerUnit(nTargetID).GetGvGUnitFlag())
                            {
                                float distance = 0f;
                                float fHitRange = mBattleManager.GetPlayerUnit(nTargetID).GetObjHitRange();
                                Vector2 MapPos = mBattleManager.GetPlayerUnit(nTargetID).GetNowPosition();
                                if(CollisionUtil.FastCircleCircleIntersect (fCalcMapPos, fObjRadius, MapPos, fHitRange, out distance))
                                {
                                    Vector2 v2Dir = new Vector2(fCalcMapPos.x - MapPos.x, fCalcMapPos.y - MapPos.y);
                                    // If the point sits exactly on the other unit, Normalize gives
                                    // a zero vector and the point does not move.
                                    v2Dir.Normalize();

                                    // Later units are tested against the point as already pushed
                                    // by earlier ones.
                                    fCalcMapPos = fCalcMapPos + v2Dir * (fObjRadius + fHitRange);

                                    fCalcMapPosX = fCalcMapPos.x;
                                    fCalcMapPosY = fCalcMapPos.y;
                                }
                            }
                            else
                            {
                                fCalcMapPosX = fCalcMapPos.x;
                                fCalcMapPosY = fCalcMapPos.y;
                            }
                        }

                    }

                    Vector2 fVTouchPos = new Vector2(mUnitKeepPosX, mUnitKeepPosY);
                    Vector2 CollectPos = mBattleManager.GetPlayerUnit(mSelectUnitID).GetNowPosition();

                    Vector2 fVTapPos = new Vector2(fMapPosX, fMapPosY);

                    float fTapDistance = CollisionUtil.FastDistance(fVTouchPos, fVTapPos);
                    // A drag starts when the finger moves past KEEP_DIST_MAX from the press point,
                    // when the hold reaches TAP_COUNT_MAX, or on any frame after that, since
                    // mTapFlag is already false.
                    if ( fTapDistance > KEEP_DIST_MAX || mTapCount >= TAP_COUNT_MAX || !mTapFlag)
                    {
                        // On the first drag frame, clearing mTapFlag keeps the release from being
                        // treated as a tap, and the offset is cached and the sprite shown. Later
                        // frames only move the sprite.
                        if (mTapFlag)
                        {
                            mTapFlag = false;

                            mUnitOffsetY = mBattleManager.GetPlayerUnit(mSelectUnitID).GetArmyParam().paramSummonEffOffsetY;

                            mSelectedSprite.SetPos(CollectPos.x, CollectPos.y + mUnitOffsetY);
                            mSelectedSprite.SetActive(true, true);
                        }
                        else
                        {
                            mSelectedSprite.SetPos(CollectPos.x, CollectPos.y + mUnitOffsetY);
                        }

                        // The unit end is clamped with the full margin and the finger end with the
                        // half margin, then both are raised by the offset so the arrow runs from
                        // the marker to the finger.
                        OutFrameHitCheck(CollectPos, TOUCH_LIMIT_SIZE);

                        CollectPos = mCheckFramePos;

                        OutFrameHitCheck(fVTapPos, TOUCH_LIMIT_HALF_SIZE);

                        fVTapPos = mCheckFramePos;

                        CollectPos.y += mUnitOffsetY;
                        fVTapPos.y += mUnitOffsetY;

                        if (!mBattleManager.GetPlayerUnit(mSelectUnitID).IsSelect()){
                            mBattleManager.GetPlayerUnit(mSelectUnitID).SetSelect(true);
                        }

                        mArrow.SetActive(true);
                        mArrowBar.SetActive(true);

                        mArrow.SetStartEnd(CollectPos, fVTapPos);
                        mArrowBar.SetStartEnd(CollectPos, fVTapPos);

                        // The move order uses the pushed point from the loop above, not the finger
                        // point shown by the arrow, and each drag frame cancels any recovery in
                        // progress.
                        mBattleManager.GetPlayerUnit(mSelectUnitID).SelectMovePos(fCalcMapPosX, fCalcMapPosY);
                        mBattleManager.GetPlayerUnit(mSelectUnitID).SetRecoveryCancel();
                    }
                }

                // If the unit died while being held, or no unit is selected, all selection and tap
                // state is reset and the visuals hidden.
                if (mSelectUnitID == -1 || mBattleManager.GetPlayerUnit(mSelectUnitID).IsDeath())
                {
                    mSelectUnitID = -1;
                    mMaxSkillUnitID = -1;
                    mUnitKeepFlag = false;

                    mTapFlag = false;
                    mTapCount = 0;

                    mArrow.SetActive(false);
                    mArrowBar.SetActive(false);

                    mSelectedSprite.SetActive(false, false);
                }
            }

        }
    }

    /// <summary>
    /// Hides the sprite and sets the unit's select point only if the unit is alive and still
    /// selected. Both results of IsSelectObject lead to SetSelectPoint; IsSelectObject receives the
    /// lock IDs that EBG_TouchCheck wrote for this release.
    /// </summary>
    private void SetSelectUnitTargetPoint(float fMapPosX, float fMapPosY)
    {
        bool bUnitTargetingIntentionFlag = false;
        bool bKeepTargetFlag = false;

        mSelectedSprite.SetActive(false, false);

        if (!mBattleManager.GetPlayerUnit(mSelectUnitID).IsDeath() && mBattleManager.GetPlayerUnit(mSelectUnitID).IsSelect())
        {
            if (mBattleManager.GetPlayerUnit(mSelectUnitID).IsSelectObject(mLockEnemyID, mLockBossID))
            {
                bUnitTargetingIntentionFlag = true;
            }
            else
            {
                bKeepTargetFlag = true;
            }
        }

        if (bUnitTargetingIntentionFlag || bKeepTargetFlag)
        {
            mBattleManager.GetPlayerUnit(mSelectUnitID).SetSelectPoint(fMapPosX, fMapPosY);
        }
    }

    /// <summary>
    /// Decides when input handling starts. In normal modes, after start initialisation ends, the
    /// first touch sets the game start flag itself. In arena and tower the start flag comes from
    /// elsewhere, and on start every player unit gets mSkillRange.
    /// </summary>
    bool IsTouchStartScene()
    {
        bool bStart = false;

        if (!mBattleManager.GetArenaModeFlag() && !mBattleManager.GetTowerModeFlag())
        {
            if (mBattleManager.IsGameStartInitEnd()) {
                if (BattleInput.GetTouchDown(0))
                {
                    mBattleManager.SetGameStartFlag(true);
                    bStart = true;
                }
            }

        }
        else
        {
            if (mBattleManager.GetGameStartFlag())
            {
                // Runs on the single frame the state leaves INIT, so each unit receives the range
                // object once.
                for (int i = 0; i < mBattleManager.GetPlayerCount(); i++)
                {
                    mBattleManager.GetPlayerUnit(i).SetSkillRange(mSkillRange);
                }
                bStart = true;
            }
        }

        return bStart;

    }

    /// <summary>
    /// Handles the tap after a result. It acts only once the clear effect has started, and only
    /// once because of mEndFlag. On success, it hides the clear visuals, sends the clear order only
    /// in plain quest mode, and unloads unused assets in every mode. On failure, it leaves through
    /// BattleEndScene once the end connection is done.
    /// </summary>
    private void TouchEndScene()
    {
        if (BattleInput.GetTouchDown(0) && !mEndFlag && mClearEffectFlag)
        {
            mEndFlag = true;
            if (mBattleManager.GetQuestResultType() == eRESULT_TYPE.eSUCCESS)
            {
                mBattleManager.GetGameSceneEffect().SetActive(false);
                mBattleManager.GetClearBackObj().SetActive(false);

                if (!mBattleManager.GetGvGModeFlag() && !mBattleManager.GetSubjugationFlag() && !mBattleManager.GetMatchlessModeFlag() && !mBattleManager.GetArenaModeFlag() && !mBattleManager.GetTowerModeFlag())
                {
                    Resources.UnloadUnusedAssets();
                    mBattleManager.SetClearOrder();
                }
                else if (mBattleManager.GetGvGModeFlag())
                {
                    Resources.UnloadUnusedAssets();
                }
                else if (mBattleManager.GetSubjugationFlag())
                {
                    Resources.UnloadUnusedAssets();
                }
                else if (mBattleManager.GetMatchlessModeFlag())
                {
                    Resources.UnloadUnusedAssets();
                }
                else if (mBattleManager.GetArenaModeFlag())
                {
                    Resources.UnloadUnusedAssets();
                }
                else if (mBattleManager.GetTowerModeFlag())
                {
                    Resources.UnloadUnusedAssets();
                }
            }
            else
            {
                if (mBattleManager.IsEndClearConnect())
                {
                    GameObject.Destroy(mBattleManager.mBattleRoot.gameObject);
                    Resources.UnloadUnusedAssets();
                    // The next scene after BattleEndScene depends on StoryEndFlag: MyPage when it
                    // is false (also clearing StoryStartFlag), and Story otherwise.
                    if (BattleData.StoryEndFlag == false)
                    {
                        BattleData.StoryStartFlag = false;
                        BattleData.NextSceneName = "MyPage";
                        SceneManager.LoadScene("BattleEndScene");
                    }
                    else
                    {
                        BattleData.NextSceneName = "Story";
                        SceneManager.LoadScene("BattleEndScene");
                    }
                }
            }

        }
        else if (mEndFlag && mBattleManager.GetQuestResultType() == eRESULT_TYPE.eSUCCESS && !mResultVisible)
        {
            if (!mBattleManager.GetGvGModeFlag() && !mBattleManager.GetMatchlessModeFlag() && !mBattleManager.GetArenaModeFlag() && !mBattleManager.GetTowerModeFlag())
            {
                if (mBattleManager.IsEndClearConnect())
                {
                    mBattleManager.GetUnitLevelUpObj().SetActive(true);
                    mResultVisible = true;
                }
            }
            else
            {
                if (mBattleManager.IsEndClearConnect())
                {
                    if (mBattleManager.GetArenaModeFlag() && dataContainer.IsSparring)
                    {
                        if (mBattleManager.CheckAddWaitAlpha())
                        {
                            GameObject.Destroy(mBattleManager.mBattleRoot.gameObject);
                            Resources.UnloadUnusedAssets();
                            BattleData.StoryStartFlag = false;
                            BattleData.StoryEndFlag = false;
                            BattleData.NextSceneName = "MyPage";
                            SceneManager.LoadScene("BattleEndScene");
                        }
                    }
                    else
                    {
                        mBattleManager.GetResultObj().SetActive(true);
                        mResultVisible = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Worked timeline: if mFinishWaitTime is 10.0, Time.time 11.2 turns quick mode off, and 12.0
    /// switches to END with the clear effect, win animation and audio. Time.time is scaled time, so
    /// the wait follows the current time scale.
    /// </summary>
    private void FinishMode()
    {

        float fTerm = Time.time - mFinishWaitTime;
        if (fTerm >= FINISH_WAIT_TIME)
        {
            eTouchState = eTOUCH_STATE.eSTATE_END;

            mBattleManager.GetGameSceneEffect().SetActive(true);
            mBattleManager.GetClearBackObj().SetActive(true);

            mBattleManager.GetGeneralUnit(0).SetWinAnim();
            mBattleManager.GetGameSceneEffect().DrawClear();

            mBattleManager.GetAudioManager().PlayBgm(2);
            mBattleManager.GetAudioManager().PlaySe(17);
        }
        else if (fTerm >= FINISH_WAIT_HALF_TIME)
        {
            mBattleManager.SetGameQuickFlag(false);
        }
    }

    /// <summary>
    /// Runs on every unpaused frame. Once a result exists and the clear effect has not started,
    /// this branch forces END, stops the timer and sends each mode's clear order once, guarded by
    /// its connect-order check. The game-over branch below is reached only while the result type is
    /// eNON or after the clear effect has started.
    /// </summary>
    private void CheckQuestResult()
    {

        if (mBattleManager.GetQuestResultType() != eRESULT_TYPE.eNON && !mClearEffectFlag)
        {
            eTouchState = eTOUCH_STATE.eSTATE_END;
            mBattleManager.GetTimerManager().TimerStop();
            if (mBattleManager.GetSubjugationFlag())
            {
                if (mBattleManager.GetQuestResultType() == eRESULT_TYPE.eSUCCESS)
                {
                    if (!mBattleManager.IsRaidConnectOrder())
                    {
                        mBattleManager.SetRaidClear(true);
                        mBattleManager.SetRaidClearOrder();
                    }
                }
            }
            else if (mBattleManager.GetGvGModeFlag())
            {
                if (mBattleManager.GetQuestResultType() == eRESULT_TYPE.eSUCCESS)
                {
                    if (!mBattleManager.IsGvGConnectOrder())
                    {
                        mBattleManager.SetGvGDamage(-1);
                        mBattleManager.SetGvGClear(true);
                        mBattleManager.SetGvGClearOrder(false);
                    }
                }
            }
            else if (mBattleManager.GetMatchlessModeFlag())
            {
                if (mBattleManager.GetQuestResultType() == eRESULT_TYPE.eSUCCESS)
                {
                    if (!mBattleManager.IsMatchlessConnectOrder())
                    {
                        mBattleManager.SetMatchlessClear(true);
                        mBattleManager.SetMatchlessClearOrder();
                    }
                }
            }
            else if (mBattleManager.GetArenaModeFlag())
            {
                if (mBattleManager.GetQuestResultType() == eRESULT_TYPE.eSUCCESS)
                {
                    if (!mBattleManager.IsDuelConnectOrder())
                    {
                        mBattleManager.SetDuelClear(true);
                        mBattleManager.SetDuelClearOrder();
                    }
                }
            }
            else if (mBattleManager.GetTowerModeFlag())
            {
                if (mBattleManager.GetQuestResultType() == eRESULT_TYPE.eSUCCESS)
                {
                    // Tower mode uses the same IsDuelConnectOrder guard as arena before sending
                    // its own clear order.
                    if (!mBattleManager.IsDuelConnectOrder()){
                        dataContainer.IsTowerWin = true;
                        mBattleManager.SetTowerClear(true);
                        mBattleManager.SetTowerClearOrder();
                    }
                }
            }
            // The clear presentation starts once, on success after the boss end. Goal end or
            // finish-boss end shows it at once; otherwise FINISH records the time and changes the
            // time scale, and FinishMode shows it 2 seconds later.
            if (mBattleManager.GetQuestResultType() == eRESULT_TYPE.eSUCCESS && mBattleManager.GetBossEnd() && !mClearEffectFlag)
            {
                mClearEffectFlag = true;
                if (mBattleManager.IsGoalEnd() || mBattleManager.IsFinishBossEnd())
                {
                    mBattleManager.SetGameQuickFlag(false);
                    mBattleManager.GetGameSceneEffect().SetActive(true);
                    mBattleManager.GetClearBackObj().SetActive(true);
                    mBattleManager.GetGameSceneEffect().DrawClear();
                    mBattleManager.GetGeneralUnit(0).SetWinAnim();

                    mBattleManager.GetAudioManager().PlayBgm(2);
                    mBattleManager.GetAudioManager().PlaySe(17);
                }
                else
                {
                    mFinishWaitTime = Time.time;
                    mBattleManager.SetFinishEndTimeScale();
                    eTouchState = eTOUCH_STATE.eSTATE_FINISH;
                }

            }
        }
        else if (mBattleManager.GetContinueFlag() && mBattleManager.GetGameSceneEffect().IsEndFlag())
        {
            if (!mBattleManager.GetGameOverInitFlag())
            {
                mBattleManager.SetGameOverInitFlag(true);
                if (!mBattleManager.GetGvGModeFlag() && !mBattleManager.GetSubjugationFlag() && !mBattleManager.GetMatchlessModeFlag() && !mBattleManager.GetArenaModeFlag() && !mBattleManager.GetTowerModeFlag())
                {
                    mBattleManager.GetGameSceneEffect().SetActive(false);
                    mBattleManager.GetAudioManager().PlayVoice(6);
                    mBattleManager.GetContinueObj().SetActive(true);
                }
            }
            else if (mBattleManager.GetGvGModeFlag() || mBattleManager.GetSubjugationFlag() || mBattleManager.GetMatchlessModeFlag() || mBattleManager.GetArenaModeFlag() || mBattleManager.GetTowerModeFlag())
            {
                if (mGvGGameOverTapFlag)
                {
                    if (mBattleManager.GetGvGModeFlag())
                    {
                        // A positive GvG damage result goes through GVG_END and a result screen;
                        // otherwise the battle root is destroyed after CheckAddWaitAlpha returns
                        // true and the game leaves for MyPage. Raid damage and matchless kills
                        // below follow the same pattern.
                        if (mBattleManager.GetGvGDamage() > 0)
                        {
                            eTouchState = eTOUCH_STATE.eSTATE_GVG_END;
                        }
                        else
                        {
                            if (mBattleManager.CheckAddWaitAlpha())
                            {
                                GameObject.Destroy(mBattleManager.mBattleRoot.gameObject);
                                Resources.UnloadUnusedAssets();
                                BattleData.StoryStartFlag = false;
                                BattleData.StoryEndFlag = false;
                                BattleData.NextSceneName = "MyPage";
                                SceneManager.LoadScene("BattleEndScene");
                            }
                        }
                    }
                    else if (mBattleManager.GetSubjugationFlag())
                    {
                        if (mBattleManager.GetRaidDamage() > 0)
                        {
                            eTouchState = eTOUCH_STATE.eSTATE_RAID_END;
                        }
                        else
                        {
                            if (mBattleManager.CheckAddWaitAlpha())
                            {
                                GameObject.Destroy(mBattleManager.mBattleRoot.gameObject);
                                Resources.UnloadUnusedAssets();
                                BattleData.StoryStartFlag = false;
                                BattleData.StoryEndFlag = false;
                                BattleData.NextSceneName = "MyPage";
                                SceneManager.LoadScene("BattleEndScene");
                            }
                        }
                    }
                    else if (mBattleManager.GetMatchlessModeFlag())
                    {
                        if (mBattleManager.GetMatKill() > 0 || mBattleManager.GetMatRKill() > 0)
                        {
                            eTouchState = eTOUCH_STATE.eSTATE_MAT_END;
                        }
                        else
                        {
                            if (mBattleManager.CheckAddWaitAlpha())
                            {
                                GameObject.Destroy(mBattleManager.mBattleRoot.gameObject);
                                Resources.UnloadUnusedAssets();
                                BattleData.StoryStartFlag = false;
                                BattleData.StoryEndFlag = false;
                                BattleData.NextSceneName = "MyPage";
                                SceneManager.LoadScene("BattleEndScene");
                            }
                        }
                    }
                    else if (mBattleManager.GetArenaModeFlag())
                    {
                        // In arena and tower, success goes to DUEL_END; otherwise, once the end
                        // connection is done, non-sparring battles are marked as game over and
                        // show the result screen, while sparring leaves for MyPage.
                        if (mBattleManager.GetQuestResultType() == eRESULT_TYPE.eSUCCESS)
                        {
                            eTouchState = eTOUCH_STATE.eSTATE_DUEL_END;
                        } else if(mBattleManager.IsEndClearConnect()) {
                            if (dataContainer.IsSparring)
                            {
                                if (mBattleManager.CheckAddWaitAlpha())
                                {
                                    GameObject.Destroy(mBattleManager.mBattleRoot.gameObject);
                                    Resources.UnloadUnusedAssets();
                                    BattleData.StoryStartFlag = false;
                                    BattleData.StoryEndFlag = false;
                                    BattleData.NextSceneName = "MyPage";
                                    SceneManager.LoadScene("BattleEndScene");
                                }
                            }
                            else
                            {
                                mBattleManager.GetGameSceneEffect().SetActive(false);
                                mBattleManager.SetBattleGameOver();
                                mBattleManager.GetResultObj().SetActive(true);
                                mResultVisible = true;
                            }
                        }
                    }
                    else if (mBattleManager.GetTowerModeFlag())
                    {
                        if (mBattleManager.GetQuestResultType() == eRESULT_TYPE.eSUCCESS)
                        {
                            eTouchState = eTOUCH_STATE.eSTATE_DUEL_END;
                        }
                        else if (mBattleManager.IsEndClearConnect())
                        {
                            mBattleManager.GetGameSceneEffect().SetActive(false);
                            mBattleManager.SetBattleGameOver();
                            mBattleManager.GetResultObj().SetActive(true);
                            mResultVisible = true;
                        }
                    }
                }
                else
                {
                    // Until the exit is released, a tap hides the effect and releases it at once.
                    if (BattleInput.GetTouchDown(0))
                    {
                        mBattleManager.GetGameSceneEffect().SetActive(false);
                        mGvGGameOverTapFlag = true;
                    }
                    else if (mBattleManager.GetGameSceneEffect().IsEndFlag())
                    {
                        // Without a tap, 30 frames after the effect ends, the exit is released. If
                        // the mode recorded damage or kills, it also waits for the end connection
                        // so the result has data.
                        mGameOverWaitCount++;
                        if (mGameOverWaitCount >= 30)
                        {
                            if (mBattleManager.GetGvGDamage() > 0 || mBattleManager.GetRaidDamage() > 0 || mBattleManager.GetMatKill() > 0 || mBattleManager.GetMatRKill() > 0)
                            {
                                if (mBattleManager.IsEndClearConnect())
                                {
                                    mGvGGameOverTapFlag = true;
                                }
                            }
                            else
                            {
                                mGvGGameOverTapFlag = true;
                            }
                        }
                    }
                }
            }
        }
    }

    public void SetActive(bool set)
    {
        gameObject.SetActive(set);
    }

    /// <summary>
    /// Scans the first GetPlayerCount units and returns true at the first one that is alive and
    /// selected.
    /// </summary>
    private bool IsSelectedUnitCheck()
    {
        for (int i = 0; i < mBattleManager.GetPlayerCount(); i++)
        {
            if (!mBattleManager.GetPlayerUnit(i).IsDeath() && mBattleManager.GetPlayerUnit(i).IsSelect())
            {

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Same scan as IsSelectedUnitCheck: true if any living player unit is selected.
    /// </summary>
    private bool IsSelectModeUnitCheck()
    {
        for (int i = 0; i < mBattleManager.GetPlayerCount(); i++)
        {
            if (!mBattleManager.GetPlayerUnit(i).IsDeath() && mBattleManager.GetPlayerUnit(i).IsSelect())
            {

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Finds what a release point touches. Both lock IDs are reset, then the nearest enemy and the
    /// nearest boss whose hit circles overlap a touch circle of 96 times the game scale are locked;
    /// ties keep the earlier entry. It returns true only for the recovery-area case, and callers
    /// read the lock result from the fields.
    /// </summary>
    private bool EBG_TouchCheck(float fTouchX, float fTouchY, bool bMaxHp)
    {
        mLockEnemyID = -1;
        mLockBossID = -1;

        float fCalcHit = TOUCH_HIT_RADIUS * mBattleManager.GetGameScale();
        Vector2 TouchPos = new Vector2(fTouchX, fTouchY);
        float fDistance = float.MaxValue;
        float distance = 0;
        for (int i = 0; i < mBattleManager.GetEnemyHitEnableCount();i++){
            int nBaseID = mBattleManager.GetEnemyHitEnableID(i);
            float fHitRange = mBattleManager.GetEnemyUnit(nBaseID).GetArmyParam().paramObjectHitRange;
            Vector2 MapPos = mBattleManager.GetEnemyUnit(nBaseID).GetNowPosition();
            if (CollisionUtil.FastCircleCircleIntersect(TouchPos, fCalcHit, MapPos, fHitRange,out distance))
            {
                if (distance < fDistance)
                {
                    fDistance = distance;
                    mLockEnemyID = nBaseID;
                }
            }
        }

        fDistance = float.MaxValue;
        distance = 0;
        for (int i = 0; i < mBattleManager.GetBossHitEnableCount();i++){
            int nBossID = mBattleManager.GetBossHitEnableID(i);
            // Bosses that do not move are skipped unless IsTouchPos reports them as touchable.
            if (mBattleManager.GetBossUnit(nBossID).IsNotMoveFlag() && !mBattleManager.GetBossUnit(nBossID).IsTouchPos()) continue;
            float fHitRange = mBattleManager.GetBossUnit(nBossID).GetBossParam().paramObjectHitRange;
            Vector2 MapPos = mBattleManager.GetBossUnit(nBossID).GetNowPosition();
            if (CollisionUtil.FastCircleCircleIntersect(TouchPos, fCalcHit, MapPos, fHitRange, out distance))
            {
                if (distance < fDistance)
                {
                    fDistance = distance;
                    mLockBossID = nBossID;
                }
            }
        }

        // The recovery area is tested only outside arena and tower, with nothing locked and the
        // unit below max HP. The ellipse is centred on the first general's x with y fixed at
        // REC_BASE_Y.
        if (!mBattleManager.GetArenaModeFlag() && !mBattleManager.GetTowerModeFlag() && mLockEnemyID == -1 && mLockBossID == -1 && !bMaxHp){
            Vector2 GPos = mBattleManager.GetGeneralUnit(0).GetNowPosition();
            GPos.y = REC_BASE_Y;
            if (CollisionUtil.EllipsPointHit(GPos,TouchPos,mRecoverTouchRange,0f))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Finds the player unit under a press. Units with ID 5 or more, and units that are paralysed,
    /// charmed or mineralised, are skipped. Of the units whose hit circles overlap the touch
    /// circle, the nearest becomes mSelectUnitID, and the nearest that passes IsBattleSkillLimit
    /// becomes mMaxSkillUnitID. It returns true when any unit was hit.
    /// </summary>
    private bool CheckTouchUnit(float fPosX, float fPosY)
    {
        mMaxSkillUnitID = -1;
        mSelectUnitID = -1;

        Vector2 MapPos = new Vector2(fPosX, fPosY);
        float fHitRadius = TOUCH_UNIT_RADIUS * mBattleManager.GetGameScale() * 0.5f;

        float fDistanceMin = float.MaxValue;
        float fMaxDistanceMin = float.MaxValue;
        for (int i = 0; i < mBattleManager.GetPlayerHitEnableCount();i++){
            int nPlayerID = mBattleManager.GetPlayerHitEnableID(i);
            if(nPlayerID >= 5 || mBattleManager.GetPlayerUnit(nPlayerID).IsAdditionalParam(eADDITIONAL_SKILL_TYPE.eSKILL_AC_PARALYSIS) 
                || mBattleManager.GetPlayerUnit(nPlayerID).CheckCharm() || mBattleManager.GetPlayerUnit(nPlayerID).CheckMineralization())
            {
                continue;
            }
            float fHitRange = mBattleManager.GetPlayerUnit(nPlayerID).GetArmyParam().paramObjectHitRange;
            Vector2 UnitMapPos = mBattleManager.GetPlayerUnit(nPlayerID).GetNowPosition();
            float distance = 0f;
            if(CollisionUtil.FastCircleCircleIntersect (MapPos, fHitRadius, UnitMapPos, fHitRange, out distance))
            {
                if (distance < fDistanceMin)
                {
                    fDistanceMin = distance;
                    mSelectUnitID = nPlayerID;
                }

                if(mBattleManager.IsBattleSkillLimit(nPlayerID) && distance < fMaxDistanceMin){
                    fMaxDistanceMin = distance;
                    mMaxSkillUnitID = nPlayerID;
                }
            }
        }

        if (mSelectUnitID != -1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Skill-menu version of CheckTouchUnit: only units with ID below 5 that pass the skill-limit
    /// check and are in select-skill state can become mSkillSelectUnitID, nearest first. It returns
    /// true when one is found.
    /// </summary>
    private bool CheckTouchSkillUnit(float fPosX, float fPosY)
    {
        mSkillSelectUnitID = -1;

        Vector2 MapPos = new Vector2(fPosX, fPosY);
        float fHitRadius = TOUCH_UNIT_RADIUS * mBattleManager.GetGameScale() * 0.5f;

        float fDistanceMin = float.MaxValue;
        for (int i = 0; i < mBattleManager.GetPlayerHitEnableCount();i++){
            int nPlayerID = mBattleManager.GetPlayerHitEnableID(i);
            if (nPlayerID < 5 && mBattleManager.IsBattleSkillLimit(nPlayerID) && mBattleManager.GetPlayerUnit(nPlayerID).IsSelectSkillState()){
                float fHitRange = mBattleManager.GetPlayerUnit(nPlayerID).GetArmyParam().paramObjectHitRange;
                Vector2 UnitMapPos = mBattleManager.GetPlayerUnit(nPlayerID).GetNowPosition();
                float distance = 0f;
                if (CollisionUtil.FastCircleCircleIntersect(MapPos, fHitRadius, UnitMapPos, fHitRange,out distance))
                {
                    if (distance < fDistanceMin)
                    {
                        fDistanceMin = distance;
                        mSkillSelectUnitID = nPlayerID;
                    }
                }
            }
        }

        if (mSkillSelectUnitID != -1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Clamps a map point so a square of half-size fSize around it stays inside the frame, writing
    /// the result to mCheckFramePos. For example, with fSize 32, panel x 0 and point x -400, the
    /// left probe -432 is past -413, so x moves by 19 to -381. Only one side per axis is corrected.
    /// The return value says whether the point moved.
    /// </summary>
    private bool OutFrameHitCheck(Vector2 vTouchPos, float fSize)
    {
        bool bOutSideFlag = false;

        mCheckFramePos = vTouchPos;

        // Subtracting the panel's x offset keeps the horizontal limits at the same screen position
        // as the panel scrolls.
        mScreenLimitLU.x = -413 - tPanelMain.localPosition.x;
        mScreenLimitLU.y = 230;
        mScreenLimitRD.x = 413 - tPanelMain.localPosition.x;
        mScreenLimitRD.y = -150;


        mCheckPos[(int)eCHECK_POS_TYPE.eCPOS_TOP].x = mCheckFramePos.x;
        mCheckPos[(int)eCHECK_POS_TYPE.eCPOS_TOP].y = mCheckFramePos.y + fSize;
        mCheckPos[(int)eCHECK_POS_TYPE.eCPOS_DOWN].x = mCheckFramePos.x;
        mCheckPos[(int)eCHECK_POS_TYPE.eCPOS_DOWN].y = mCheckFramePos.y - fSize;
        mCheckPos[(int)eCHECK_POS_TYPE.eCPOS_LEFT].x = mCheckFramePos.x - fSize;
        mCheckPos[(int)eCHECK_POS_TYPE.eCPOS_LEFT].y = mCheckFramePos.y;
        mCheckPos[(int)eCHECK_POS_TYPE.eCPOS_RIGHT].x = mCheckFramePos.x + fSize;
        mCheckPos[(int)eCHECK_POS_TYPE.eCPOS_RIGHT].y = mCheckFramePos.y;

        if (mScreenLimitLU.x > mCheckPos[(int)eCHECK_POS_TYPE.eCPOS_LEFT].x)
        {
            mCheckFramePos.x += (mScreenLimitLU.x - mCheckPos[(int)eCHECK_POS_TYPE.eCPOS_LEFT].x);
            bOutSideFlag = true;
        }
        else if (mScreenLimitRD.x < mCheckPos[(int)eCHECK_POS_TYPE.eCPOS_RIGHT].x)
        {
            mCheckFramePos.x -= (mCheckPos[(int)eCHECK_POS_TYPE.eCPOS_RIGHT].x - mScreenLimitRD.x);
            bOutSideFlag = true;
        }

        if (mScreenLimitLU.y < mCheckPos[(int)eCHECK_POS_TYPE.eCPOS_TOP].y)
        {
            mCheckFramePos.y -= (mCheckPos[(int)eCHECK_POS_TYPE.eCPOS_TOP].y - mScreenLimitLU.y);
            bOutSideFlag = true;
        }
        else if (mScreenLimitRD.y > mCheckPos[(int)eCHECK_POS_TYPE.eCPOS_DOWN].y)
        {
            mCheckFramePos.y += (mScreenLimitRD.y - mCheckPos[(int)eCHECK_POS_TYPE.eCPOS_DOWN].y);
            bOutSideFlag = true;
        }


        return bOutSideFlag;

    }

    /// <summary>
    /// Lets other code draw the selection arrow. The start point is used as given and the end is
    /// clamped with the half margin, then both are raised by fOffsetY. The sprite's SetActive is
    /// called only while it is inactive, so calls made every frame just move it.
    /// </summary>
    public void SetDrawArrow(Vector2 vStart, Vector2 vEnd, float fOffsetY)
    {

        OutFrameHitCheck(vEnd, TOUCH_LIMIT_HALF_SIZE);

        vEnd = mCheckFramePos;

        vStart.y += fOffsetY;
        vEnd.y += fOffsetY;

        mSelectedSprite.SetPos(vStart.x, vStart.y);
        if (!mSelectedSprite.gameObject.activeSelf)
        {
            mSelectedSprite.SetActive(true, true);
        }
        mArrow.SetActive(true);
        mArrowBar.SetActive(true);

        mArrow.SetStartEnd(vStart, vEnd);
        mArrowBar.SetStartEnd(vStart, vEnd);

    }

    /// <summary>
    /// Hides everything SetDrawArrow shows; it does not change any selection state.
    /// </summary>
    public void OffDrawArrow()
    {
        mArrow.SetActive(false);
        mArrowBar.SetActive(false);
        mSelectedSprite.SetActive(false, false);

    }


    /// <summary>
    /// Returns pointer 0's current position in map coordinates with the same conversion as
    /// SlideMode, without frame clamping.
    /// </summary>
    public Vector2 GetTouchPos()
    {
        Vector2 vResult = new Vector2();
        float fMapPosX = (BattleInput.GetPositionX(0) - mScreenHalfWidth) * mBattleManager.scaleCal() - tPanelMain.localPosition.x;
        float fMapPosY = (BattleInput.GetPositionY(0) - mScreenHalfHeight) * mBattleManager.scaleCal() - tPanelMain.localPosition.y;

        vResult.x = fMapPosX;
        vResult.y = fMapPosY;

        return vResult;
    }

    // スキル選択モード
    private void SkillTapMode()
    {
        // The candidate is cleared before the raycast, so a press on UI leaves no candidate.
        // Otherwise the press is converted and clamped, and a tap is armed only if
        // CheckTouchSkillUnit finds a unit that can use its skill.
        if (BattleInput.GetTouchDown(0))
        {
            vTouchPos.x = BattleInput.GetPositionX(0);
            vTouchPos.y = BattleInput.GetPositionY(0);
            vTouchPos.z = 0f;
            mSkillSelectUnitID = -1;
            lRay = mUiCamera.ScreenPointToRay(vTouchPos);
            RaycastHit lHit;
            if (Physics.Raycast(lRay.origin, lRay.direction, out lHit, Mathf.Infinity))
            {
                return;
            }
            mTapSkillFlag = false;
            mTapSkillCount = 0;

            mKeepSkillPosX = (BattleInput.GetPositionX(0) - mScreenHalfWidth) * mBattleManager.scaleCal();
            mKeepSkillPosY = (BattleInput.GetPositionY(0) - mScreenHalfHeight) * mBattleManager.scaleCal();

            mUnitKeepSkillPosX = mKeepSkillPosX - tPanelMain.localPosition.x;
            mUnitKeepSkillPosY = mKeepSkillPosY - tPanelMain.localPosition.y;

            OutFrameHitCheck(new Vector2(mUnitKeepSkillPosX, mUnitKeepSkillPosY), TOUCH_LIMIT_SIZE);

            mUnitKeepSkillPosX = mCheckFramePos.x;
            mUnitKeepSkillPosY = mCheckFramePos.y;

            if (CheckTouchSkillUnit(mUnitKeepSkillPosX, mUnitKeepSkillPosY))
            {
                mTapSkillFlag = true;
            }

        }
        else if (BattleInput.GetTouchUp(0))
        {
            // A release that is still a tap switches the menu to the candidate. The previous unit
            // is deselected, and if the candidate is alive it is selected and its skill range and
            // card ID are set. Tapping the unit already shown changes nothing.
            if (mTapSkillFlag)
            {
                mTapSkillFlag = false;
                mTapSkillCount = 0;
                if (mSelectUnitID != mSkillSelectUnitID)
                {

                    mBattleManager.GetPlayerUnit(mSelectUnitID).SetSelect(false);
                    mBattleManager.GetPlayerUnit(mSelectUnitID).TutorialSetSelect(false);
                    mSelectUnitID = mSkillSelectUnitID;
                    if (!mBattleManager.GetPlayerUnit(mSelectUnitID).IsDeath())
                    {
                        if (!mBattleManager.GetPlayerUnit(mSelectUnitID).IsSelect())
                        {
                            mBattleManager.GetPlayerUnit(mSelectUnitID).SetSelect(true);
                            mBattleManager.GetPlayerUnit(mSelectUnitID).SetForceSelectIcon();
                        }

                        mBattleManager.SetCardSkillID(mSelectUnitID);
                        mSkillRange.SetSkillRange(mBattleManager.mBattleRoot.mPlayerSkillParam[mSelectUnitID].paramRangeType,
                                                    mBattleManager.mBattleRoot.mPlayerSkillParam[mSelectUnitID].paramHitType,
                                                    mBattleManager.GetPlayerUnit(mSelectUnitID).GetNowVec(),
                                                    mBattleManager.GetPlayerUnit(mSelectUnitID).GetNowPosition(),
                                                    true, mSelectUnitID,
                                                    mBattleManager.mBattleRoot.mPlayerSkillParam[mSelectUnitID].paramRangeWid,
                                                    mBattleManager.mBattleRoot.mPlayerSkillParam[mSelectUnitID].paramRangeHei,
                                                    mBattleManager.GetPlayerUnit(mSelectUnitID).GetArmyParam().paramSummonEffOffsetY, true);
                    }
                }
            }
            else
            {
                mTapSkillFlag = false;
                mTapSkillCount = 0;
                mSkillSelectUnitID = -1;
            }

        }
        else if (BattleInput.GetTouch(0))
        {
            if (mTapSkillFlag)
            {
                // Once the hold passes KEEP_DIST_MAX or TAP_COUNT_MAX, mTapSkillFlag is cleared so
                // the release does nothing; a dead candidate also cancels the pending tap.
                mTapSkillCount += mCalcDeltaSpeed;
                float fMapPosX = (BattleInput.GetPositionX(0) - mScreenHalfWidth) * mBattleManager.scaleCal() - tPanelMain.localPosition.x;
                float fMapPosY = (BattleInput.GetPositionY(0) - mScreenHalfHeight) * mBattleManager.scaleCal() - tPanelMain.localPosition.y;
                if (mSkillSelectUnitID >= 0)
                {

                    Vector2 KeepVec = new Vector2(mUnitKeepSkillPosX, mUnitKeepSkillPosY);
                    Vector2 fVTouchPos = new Vector2(fMapPosX, fMapPosY);
                    float distance = CollisionUtil.FastDistance(KeepVec, fVTouchPos);
                    if (distance > KEEP_DIST_MAX || mTapSkillCount >= TAP_COUNT_MAX || !mTapSkillFlag)
                    {
                        if (mTapSkillFlag)
                        {
                            mTapSkillFlag = false;
                        }
                    }

                }

                if (mSkillSelectUnitID == -1 || mBattleManager.GetPlayerUnit(mSkillSelectUnitID).IsDeath())
                {

                    mSkillSelectUnitID = -1;
                    mTapSkillFlag = false;
                    mTapSkillCount = 0;

                }
            }

        }
    }

    /// <summary>
    /// Raid end: once the end connection is done, it runs once, hides the effects and shows the
    /// level-up object. The GvG, matchless and duel variants below show the result object instead.
    /// </summary>
    private void TouchEndRaidScene()
    {
        if (mBattleManager.IsEndClearConnect() && !mEndFlag)
        {
            mEndFlag = true;
            mBattleManager.GetGameSceneEffect().SetActive(false);
            mBattleManager.GetClearBackObj().SetActive(false);

            if (!mResultVisible)
            {
                mBattleManager.GetUnitLevelUpObj().SetActive(true);
                mResultVisible = true;
            }
        }
    }

    private void TouchEndGvGScene()
    {
        if (mBattleManager.IsEndClearConnect() && !mEndFlag)
        {
            mEndFlag = true;
            mBattleManager.GetGameSceneEffect().SetActive(false);
            mBattleManager.GetClearBackObj().SetActive(false);

            if (!mResultVisible)
            {
                mBattleManager.GetResultObj().SetActive(true);
                mResultVisible = true;
            }
        }
    }

    private void TouchEndMatScene()
    {
        if (mBattleManager.IsEndClearConnect() && !mEndFlag)
        {
            mEndFlag = true;
            mBattleManager.GetGameSceneEffect().SetActive(false);
            mBattleManager.GetClearBackObj().SetActive(false);

            if (!mResultVisible)
            {
                mBattleManager.GetResultObj().SetActive(true);
                mResultVisible = true;
            }
        }
    }

    private void TouchEndDuelScene()
    {
        if (mBattleManager.IsEndClearConnect() && !mEndFlag)
        {
            mEndFlag = true;
            mBattleManager.GetGameSceneEffect().SetActive(false);
            mBattleManager.GetClearBackObj().SetActive(false);
            if (!mResultVisible)
            {
                mBattleManager.GetResultObj().SetActive(true);
                mResultVisible = true;
            }
        }
    }

    /// <summary>
    /// Switches the open skill menu to unit nID in the same way as a tap release in SkillTapMode,
    /// first dropping any pending skill tap.
    /// </summary>
    public void ChangeSkillSelectUnit(int nID)
    {
        mTapSkillFlag = false;
        mTapSkillCount = 0;
        mSkillSelectUnitID = nID;
        if (mSelectUnitID != mSkillSelectUnitID)
        {

            mBattleManager.GetPlayerUnit(mSelectUnitID).SetSelect(false);
            mBattleManager.GetPlayerUnit(mSelectUnitID).TutorialSetSelect(false);
            mSelectUnitID = mSkillSelectUnitID;
            if (!mBattleManager.GetPlayerUnit(mSelectUnitID).IsDeath())
            {
                if (!mBattleManager.GetPlayerUnit(mSelectUnitID).IsSelect())
                {
                    mBattleManager.GetPlayerUnit(mSelectUnitID).SetSelect(true);
                    mBattleManager.GetPlayerUnit(mSelectUnitID).SetForceSelectIcon();
                }

                mBattleManager.SetCardSkillID(mSelectUnitID);
                mSkillRange.SetSkillRange(mBattleManager.mBattleRoot.mPlayerSkillParam[mSelectUnitID].paramRangeType,
                                            mBattleManager.mBattleRoot.mPlayerSkillParam[mSelectUnitID].paramHitType,
                                            mBattleManager.GetPlayerUnit(mSelectUnitID).GetNowVec(),
                                            mBattleManager.GetPlayerUnit(mSelectUnitID).GetNowPosition(),
                                            true, mSelectUnitID,
                                            mBattleManager.mBattleRoot.mPlayerSkillParam[mSelectUnitID].paramRangeWid,
                                            mBattleManager.mBattleRoot.mPlayerSkillParam[mSelectUnitID].paramRangeHei,
                                            mBattleManager.GetPlayerUnit(mSelectUnitID).GetArmyParam().paramSummonEffOffsetY, true);
            }
        }
    }

    /// <summary>
    /// Forwards to the skill range so it updates its display without a new SetSkillRange call.
    /// </summary>
    public void ForceRangeUpdate()
    {
        mSkillRange.SetForceUpdate();
    }
}
