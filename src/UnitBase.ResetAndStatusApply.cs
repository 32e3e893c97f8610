/*
 * Resets a battle unit and applies status effects to it. ResetParam restores full HP, the player's
 * level-scaled attack and defense, the timers, the wait animation and the effect table, and hides
 * every effect object. ResetState resets only the timers, the target, the animation and the state.
 * SetAdditionalParam writes one entry into the parallel mAdditional arrays, which ResetParam
 * clears. It applies that effect's side effects, such as speed changes, icons, immediate poison
 * damage or a granted ExSkill, and then repositions the icons. The remaining members mostly
 * forward animation events from mUnitAnim, handle color and fade state, save and restore positions
 * for skill scenes, and instantiate element effect objects.
 */
using UnityEngine;

public partial class UnitBase : MonoBehaviour, IArmyParam
{

    /// <summary>
    /// Returns the stored skill push flag without changing it.
    /// </summary>
    public bool GetSkillDamagePushFlag()
    {
        return mSkillDamagePush;
    }

    /// <summary>
    /// Returns the stored skill push vector without changing it.
    /// </summary>
    public Vector2 GetSkillDamageVec()
    {
        return mSkillDamageVec;
    }

	//パラメータリセット.
	public void ResetParam()
	{

        //エフェクト初期化.
        mUnitIcon.SetActive(false);
        // Each effect object is optional, so each one is null-checked before it is hidden.
        // mUnitIcon is not checked and must always be assigned.
        if(mUnitSlow != null)
        {
            mUnitSlow.SetActive(false);
        }
        if(mUnitDark != null)
        {
            mUnitDark.SetActive(false);
        }
        if(mUnitBarrier != null)
        {
            mUnitBarrier.SetActive(false);
        }
        if (mUnitAtkUp != null)
        {
            mUnitAtkUp.SetActive(false);
        }
        if(mUnitAtkDown != null)
        {
            mUnitAtkDown.SetActive(false);
        }
        if(mUnitDefUp != null)
        {
            mUnitDefUp.SetActive(false);
        }
        if (mUnitDefDown != null)
        {
            mUnitDefDown.SetActive(false);
        }
        if (mUnitAtkSlow != null)
        {
            mUnitAtkSlow.SetActive(false);
        }
        if(mUnitCover != null)
        {
            mUnitCover.SetActive(false);
        }
        ClearIcon();

        // Both ExSkill object arrays may be null or contain null slots. Any slot that holds an
        // object is deactivated.
        if (mExSkillObject != null)
        {
            for (int i = 0; i < mExSkillObject.Length; i++)
            {
                if (mExSkillObject[i] != null)
                {
                    mExSkillObject[i].SetActive(false);
                }
            }
        }
        if (mExSkillObjectGvg != null)
        {
            for (int i = 0; i < mExSkillObjectGvg.Length; i++)
            {
                if (mExSkillObjectGvg[i] != null)
                {
                    mExSkillObjectGvg[i].SetActive(false);
                }
            }
        }

        //パラメータ.
        mArmyParamData.paramHp = mParamMaxHp;
		// Keeps the HP bar in step with the HP value that was just restored.
		mUnitHpBar.SetHp( mArmyParamData.paramHp );
		//ATTACK.
		mAttackStart = Time.time;
        // Restarting both timers at Time.time makes attack timing count from this reset.
        mBitAttackStart = Time.time;

        //弓用ターゲット初期化.
        BitTargetReset();

        //待機アニメ再生.
        mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);
		//状態.
		mUnitState = eUNIT_STATE.eSTATE_WAIT;
        
        // Only player units get the level bonus. For example, max attack 100, a rate of 0.05 and
        // card level 5 give 100*0.05*4 = 20, so attack becomes 120. At level 1 the factor is 0 and
        // the bonus is 0.
        if(mPlayerFlag == true)
        {
            float fAtk = mParamMaxAttack;
            float fDef = mParamMaxDefense;

            fAtk *= mLevelUpParamRate;
            fDef *= mLevelUpParamRate;

            //レベル加算.
            fAtk *= (mBattleManager.GetBattleCardLv(mUnitID) - 1);
            fDef *= (mBattleManager.GetBattleCardLv(mUnitID) - 1);

            // A card level below 1 would make the bonus negative. The clamp keeps stats from
            // falling under their max values.
            if(fAtk < 0)
            {
                fAtk = 0;
            }

            if(fDef <0)
            {
                fDef = 0;
            }

            // The fractional bonus is truncated toward zero by the int cast, so 20.9 adds 20.
            mArmyParamData.paramAttack = mParamMaxAttack + (int)fAtk;
            mArmyParamData.paramDefense = mParamMaxDefense + (int)fDef;
            mArmyParamData.paramAttackSpeed = mParamMaxAtkSpeed;
            mArmyParamData.paramMoveSpeed = mParamMaxMoveSpeed;
        }
        else
        {
            mArmyParamData.paramAttack = mParamMaxAttack;
            mArmyParamData.paramDefense = mParamMaxDefense;
            mArmyParamData.paramAttackSpeed = mParamMaxAtkSpeed;
            mArmyParamData.paramMoveSpeed = mParamMaxMoveSpeed;
        }


        // Clears entries 0 to 22 of the effect arrays. A use unit of -1 marks an entry with no
        // recorded granter, and SetAdditionalParam uses the same default.
        for (int i = 0; i < 23; i++)
        {
            mAdditionalTypeFlag[i] = false;
            mAdditionalCount[i] = 0;
            mAdditionalCountMax[i] = 0;
            mAdditionalRate[i] = 0.0f;
            mAdditionalVal[i] = 0;
            mAdditionalUseUnit[i] = -1;
        }
    }

    //ステートリセット.
    public void ResetState()
    {
		// Unlike ResetParam, this leaves HP, stats, effect flags and effect objects as they are.
		// It only restarts the timers, the target, the animation and the state.
		mAttackStart = Time.time;
        mBitAttackStart = Time.time;

        //弓用ターゲット初期化.
        BitTargetReset();

        //待機アニメ再生.
        mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);
        //状態.
        mUnitState = eUNIT_STATE.eSTATE_WAIT;
    }

    //色保存.
    public void KeepColor()
    {
        // Pairs with ReturnColor. The color saved here is written back later, so a temporary tint
        // can be undone.
        mBaseColor = mSpRenderer.color;
    }

    //色戻し.
    public void ReturnColor()
    {
        mSpRenderer.color = mBaseColor;
    }

    /// <summary>
    /// SetGameEnd ends the battle for this unit.
    /// </summary>
    public void SetGameEnd()
    {
        //タイトルに戻るとき対策.
        if(mUnitAnim == null)
        {
            // A null animation component means the unit is being torn down, so no end-of-game
            // state is applied.
            return;
        }

        // The flag is set even for dead units. Only living units go on to have their bullets
        // removed and their state changed.
        mGameEndFlag = true;
        if (mUnitState != eUNIT_STATE.eSTATE_DEATH)
        {
            // Resets the live bullet count and deletes every pooled bullet slot up to mBulletMax.
            mBulletCount = 0;
            for (int i = 0; i < mBulletMax; i++)
            {
                mUnitBullet[i].DeleteBullet();
            }

            //休憩.
            mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);
            // A surviving player unit enters the game-end state. A surviving enemy is forced to 0
            // HP and the death state.
            if(mPlayerFlag == true)
            {
                mUnitState = eUNIT_STATE.eSTATE_GAME_END;
            }
            else
            {
                mArmyParamData.paramHp = 0;
                mUnitState = eUNIT_STATE.eSTATE_DEATH;
            }
        }
    }

    public void SetChildrenObject( GameObject cSet )
    {
        mChildrenObject = cSet;
    }

    /// <summary>
    /// Destroys the attached child object and drops the reference, so a later SetChildrenObject
    /// starts from null.
    /// </summary>
    public void DeleteChildrenObject()
    {
        Destroy(mChildrenObject);
        mChildrenObject = null;
    }


    //アニメ終了判定.
    public bool IsAnimEnd()
    {
        // This method and the event getters below pass mUnitAnim's state straight through. The Off
        // methods clear the matching event flag there.
        return mUnitAnim.IsAnimEnd();
    }

    public bool IsAnimNormalTimeEnd()
    {
        return mUnitAnim.IsAnimNormalTimeEnd();
    }

    public eANIMATION_STATE GetAnimState()
    {
        return mUnitAnim.GetAnimState();
    }

	public void SetStartSkillPos(Vector2 vPos)
	{
        // The target position keeps the unit's current z, so only x and y move. The current local
        // position is saved first so SetBeforeSkillPos can return to it.
        mStartSkillPos = new Vector3(vPos.x, vPos.y, transform.localPosition.z);
        mBeforeSkillPos = transform.localPosition;
    }

    //方角セット.
    public void SetMoveStartSkillPos()
    {
        // Player units face +x and enemy units face -x before they are placed at the skill start
        // position.
        if(mPlayerFlag)
        {
            mPosVec = new Vector2( 1.0f, 0.0f );
        }
        else
        {
            mPosVec = new Vector2( -1.0f, 0.0f );
        }
        
        transform.localPosition = mStartSkillPos;
        // Called after the move so the unit's priority matches its new position.
        CalcPriority();
    }

    public void SetBeforeSkillPos()
    {
        // Restores the position saved by SetStartSkillPos. It gives a stale position if
        // SetStartSkillPos has not run since the last move.
        transform.localPosition = mBeforeSkillPos;
    }

    public bool GetEventHitEffect()
    {
        return mUnitAnim.GetEventHitEffect();
    }

    public void SetEventHitEffectOff()
    {
        mUnitAnim.OffEventHitEffect();
    }

    public bool GetEventHit()
    {
        return mUnitAnim.GetEventHit();
    }

    public bool GetEventDamage()
    {
        return mUnitAnim.GetEventDamage();
    }

    public void OffEventDamage()
    {
       mUnitAnim.OffEventDamage();
    }

    public bool GetEventEnemyTrans()
    {
        return mUnitAnim.GetEventEnemyTrans();
    }

	public float GetTimeEvent()
	{
		return mUnitAnim.GetTimeEvent();
	}

    public bool GetEventFinish()
    {
        return mUnitAnim.GetEventFinish();
    }

    public bool GetEventBlack()
    {
        return mUnitAnim.GetEventBlack();
    }

    public bool GetEventWhite()
    {
        return mUnitAnim.GetEventWhite();
    }

    public void ColorReset()
    {
        // Returns every fade and color value to opaque white with no fade in progress. The
        // renderer is then set from mBaseColor, which overwrites any color kept by KeepColor.
        mFadeOutAlpha = false;
        mFadeInAlpha = true;
        mFadeEnd = true;
        mAlpha = 1.0f;
        mChangeAlpha = 1.0f;
        mAddAlpha = 0.0f;
        mFadeCount = 0;
        mFadeColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        mColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        mChangeColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        mSubColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        mBaseColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        mColorCount = 0;

        mSpRenderer.color = mBaseColor;
    }

    public void SetElementAura( int nID )
    {
        // The aura prefab is looked up by element id. A null slot means no aura is created and
        // mElementAuraObj is left unchanged.
        if(mBattleManager.mBattleRoot.mElementAuraObj[nID] != null)
        {
            mElementAuraObj = Instantiate(mBattleManager.mBattleRoot.mElementAuraObj[nID]);
            // The aura is parented to the unit, sits at z -1 in front of it, and starts hidden
            // until other code shows it.
            mElementAuraObj.transform.parent = transform;
            mElementAuraObj.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
            mElementAuraObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            mElementAuraObj.SetActive(false);
        }
    }

    //属性演出生成（味方用）.
    public void SetElementAtk(int nID)
    {
        //配列生成（1個は防御）.
        mElementAtk = new GameObject[2];

        // Each element owns two consecutive prefab slots. For example, element 3 uses slots 6 and
        // 7.
        int nIndex = nID * 2;
        // Each call allocates a new two-element mElementAtk array. The friendly, enemy and clan
        // variants differ only in which prefab array they read.
        for(int i=0; i<2; i++)
        {
            // Unlike the aura, these objects are parented to tPanelMain, not to the unit. They
            // start hidden with no rotation.
            mElementAtk[i] = Instantiate(mBattleManager.mBattleRoot.mElementAtkObj[nIndex + i]);
            mElementAtk[i].transform.parent = tPanelMain;
            mElementAtk[i].transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
            mElementAtk[i].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            mElementAtk[i].transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
            mElementAtk[i].SetActive(false);
        }
    }

    //属性演出生成（敵用）.
    public void SetElementEnemyAtk(int nID)
    {
        //配列生成（1個は防御）.
        mElementAtk = new GameObject[2];

        int nIndex = nID * 2;
        // Same layout as SetElementAtk, but it reads the enemy prefab array.
        for (int i = 0; i < 2; i++)
        {
            mElementAtk[i] = Instantiate(mBattleManager.mBattleRoot.mElementEnemyAtkObj[nIndex + i]);
            mElementAtk[i].transform.parent = tPanelMain;
            mElementAtk[i].transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
            mElementAtk[i].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            mElementAtk[i].transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
            mElementAtk[i].SetActive(false);
        }
    }


    //属性演出生成（クランバトル用）.
    public void SetElementClanAtk(int nID)
    {
        //配列生成（1個は防御）.
        mElementAtk = new GameObject[2];

        int nIndex = nID * 2;
        // Same layout as SetElementAtk, but it reads the clan battle prefab array.
        for (int i = 0; i < 2; i++)
        {
            mElementAtk[i] = Instantiate(mBattleManager.mBattleRoot.mElementClanAtkObj[nIndex + i]);
            mElementAtk[i].transform.parent = tPanelMain;
            mElementAtk[i].transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
            mElementAtk[i].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            mElementAtk[i].transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
            mElementAtk[i].SetActive(false);
        }
    }


    //カメラ演出用のアニメーションか.
    public bool IsAnimCamera()
    {
        bool bRet = false;
        // Reading the camera event also clears it. A raised event is reported as true once, and
        // later calls return false until the event is raised again.
        if (mUnitAnim.GetEventAnimCamera() == true)
        {
            mUnitAnim.OffEventAnimCamera();
            bRet = true;
        }

        return bRet;
    }

    //アニメ効果音.
    public int GetAnimSeNo()
    {
        int nSeNo = -1;
        // A negative value means no sound event is pending. A non-negative number is returned
        // once, because the event is cleared on read.
        nSeNo = mUnitAnim.GetEventSe();
        if (nSeNo >= 0)
        {
            mUnitAnim.OffEventSe();
        }

        return nSeNo;
    }

    //復讐者特攻HPセット.
    public void SetRevengeHp( int nQuestDif )
    {
        // Difficulty 1 uses REVENGE_NORMAL and difficulty 2 uses REVENGE_HARD, each multiplied by
        // max HP and truncated. Any other value leaves mParamRevengeHp unchanged.
        if(nQuestDif == 1)
        {
            float fParam = mParamMaxHp;
            fParam *= REVENGE_NORMAL;
            mParamRevengeHp = (int)fParam;
        }
        else if (nQuestDif == 2)
        {
            float fParam = mParamMaxHp;
            fParam *= REVENGE_HARD;
            mParamRevengeHp = (int)fParam;
        }
    }

    //イベントガチャ用アイテム.
    public void SetEventItemFlag(bool bSet)
    {
        mEventItemFlag = bSet;
    }

    //レイド用フラグ.
    public void SetRaidFlag(bool bSet)
    {
        mRaidFlag = bSet;
    }

    public bool GetRaidFlag()
    {
        return mRaidFlag;
    }

    //キラーユニットフラグ.
    public void SetKillerUnitFlag(bool bSet)
    {
        mKillerUnitFlag = bSet;
    }

    public bool GetKillerUnitFlag()
    {
        return mKillerUnitFlag;
    }
    //キラー効果の種族毎の係数.
    public void SetKillerRate(float fRate)
    {
        // Stores the per-race killer multiplier as given. No range check is done here.
        mKillerRateVal = fRate;
    }

    public float GetKillerRate()
    {
        return mKillerRateVal;
    }

    //追加効果をセット.
    public void SetAdditionalParam(eADDITIONAL_SKILL_TYPE eAdditional, int nMax, float fRate = 0.0f, int nPoisonID = -1, int nBaseAtkDamage = 0, int nUseUnit = -1, bool bNoChack = false, bool bIcon = true)
    {
        //効果なしの場合は何もしない.
        if(eAdditional == 0)
        {
            return;
        }

        //すでに死亡していたら付与しない.
        if(mUnitState == eUNIT_STATE.eSTATE_DEATH && bNoChack == false)
        {
            return;
        }

        // The enum value is used directly as the index into every mAdditional array.
        int nType = (int)eAdditional;


        //地形の場合はさらに以下の効果は入らない.
        if(mAdditionalTypeFlag[5] == true
            || mAdditionalTypeFlag[6] == true
            || mAdditionalTypeFlag[COLOR_DAMAGE_COUNT] == true)
        {
            if(nType == (int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN
                || nType == (int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN
                || nType == 7
                || nType == 8
                || nType == 9
                || nType == RANDOM_DAMAGE_RATE
                || nType == 11
                || nType == 13)
            {
                return;
            }
            
        }




        // Reapplying an active effect resets its count to 0 and replaces its max and rate, so the
        // duration restarts and does not stack.
        mAdditionalTypeFlag[nType] = true;
        mAdditionalCount[nType] = 0;
        mAdditionalCountMax[nType] = nMax;
        mAdditionalRate[nType] = fRate;

        //付与したユニット記録
        mAdditionalUseUnit[nType] = nUseUnit;

        switch(eAdditional)
        {
            // Each up effect clears the flag of its opposite down effect and removes that icon,
            // and each down effect does the same to its up effect. A unit therefore never holds an
            // up and a down effect for the same stat.
            case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKUP:
                mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN] = false;
                mAdditionalVal[nType] = 1;
                if(mUnitAtkUp != null)
                {
                    // Effect objects face the same way as the unit. They are unrotated when
                    // mAnimRightFlag is set and turned REVERSAL_ANGLE about y otherwise.
                    if(mAnimRightFlag == true)
                    {
                        mUnitAtkUp.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
                    }
                    else
                    {
                        mUnitAtkUp.transform.localEulerAngles = new Vector3(0.0f, REVERSAL_ANGLE, 0.0f);
                    }
                    // When bIcon is false, the effect still applies but no icon is added.
                    if(bIcon == true)
                    {
                        AddIcon(mUnitAtkUp, 0);
                    }
                }
                if(mUnitAtkDown != null)
                {
                    RemoveIcon(mUnitAtkDown, 0);
                }
                break;

            case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN:
                mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKUP] = false;
                mAdditionalVal[nType] = 1;
                if(mUnitAtkDown != null)
                {
                    if (mAnimRightFlag == true)
                    {
                        mUnitAtkDown.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
                    }
                    else
                    {
                        mUnitAtkDown.transform.localEulerAngles = new Vector3(0.0f, REVERSAL_ANGLE, 0.0f);
                    }
                    if (bIcon == true)
                    {
                        AddIcon(mUnitAtkDown, 0);
                    }
                }
                if(mUnitAtkUp != null)
                {
                    RemoveIcon(mUnitAtkUp, 0);
                }
                break;
            case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFUP:
                mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN] = false;
                mAdditionalVal[nType] = 1;
                if(mUnitDefUp != null)
                {
                    if (mAnimRightFlag == true)
                    {
                        mUnitDefUp.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
                    }
                    else
                    {
                        mUnitDefUp.transform.localEulerAngles = new Vector3(0.0f, REVERSAL_ANGLE, 0.0f);
                    }
                    if (bIcon == true)
                    {
                        AddIcon(mUnitDefUp, 0);
                    }
                }
                if(mUnitDefDown != null)
                {
                    RemoveIcon(mUnitDefDown, 0);
                }
                break;

            case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN:
                mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFUP] = false;
                mAdditionalVal[nType] = 1;
                if(mUnitDefDown != null)
                {
                    if (mAnimRightFlag == true)
                    {
                        mUnitDefDown.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
                    }
                    else
                    {
                        mUnitDefDown.transform.localEulerAngles = new Vector3(0.0f, REVERSAL_ANGLE, 0.0f);
                    }
                    if (bIcon == true)
                    {
                        AddIcon(mUnitDefDown, 0);
                    }
                }
                if(mUnitDefUp != null)
                {
                    RemoveIcon(mUnitDefUp, 0);
                }
                break;



            case eADDITIONAL_SKILL_TYPE.eSKILL_ST_PROTECT:
                // Speeds live in mArmyParamData. Clearing flags 9 and 14 alone would leave slowed
                // values in place, so the speeds are put back to max first.
                if(   mAdditionalTypeFlag[9] == true
                   || mAdditionalTypeFlag[14] == true)
                {
                    mArmyParamData.paramAttackSpeed = mParamMaxAtkSpeed;
                    mArmyParamData.paramMoveSpeed = mParamMaxMoveSpeed;
                }

                //全ての弱体効果を消す.
                mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN] = false;
                mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN] = false;
                mAdditionalTypeFlag[14] = false;
                mAdditionalTypeFlag[7] = false;
                mAdditionalTypeFlag[8] = false;
                mAdditionalTypeFlag[9] = false;
                mAdditionalTypeFlag[RANDOM_DAMAGE_RATE] = false;
                mAdditionalTypeFlag[11] = false;
                mAdditionalTypeFlag[13] = false;
                RecoverExSkill();

                break;

            case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ALLBARRIER:
                // Same cleanup as the protect case, and it also shows the barrier object facing
                // the unit's direction.
                if (mAdditionalTypeFlag[9] == true
                   || mAdditionalTypeFlag[14] == true)
                {
                    mArmyParamData.paramAttackSpeed = mParamMaxAtkSpeed;
                    mArmyParamData.paramMoveSpeed = mParamMaxMoveSpeed;
                }

                //全ての弱体効果を消す.
                mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN] = false;
                mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN] = false;
                mAdditionalTypeFlag[14] = false;
                mAdditionalTypeFlag[7] = false;
                mAdditionalTypeFlag[8] = false;
                mAdditionalTypeFlag[9] = false;
                mAdditionalTypeFlag[RANDOM_DAMAGE_RATE] = false;
                mAdditionalTypeFlag[11] = false;
                mAdditionalTypeFlag[13] = false;
                RecoverExSkill();

                if (mUnitBarrier != null)
                {
                    if (mAnimRightFlag == true)
                    {
                        mUnitBarrier.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
                    }
                    else
                    {
                        mUnitBarrier.transform.localEulerAngles = new Vector3(0.0f, REVERSAL_ANGLE, 0.0f);
                    }
                    mUnitBarrier.SetActive(true);
                }
                break;

            case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKSLOW:
                // The speed is derived from the max value, not the current one, so repeats do not
                // compound. For example, max 1.0 with rate 0.3 gives 1.3.
                float fSetValue = mParamMaxAtkSpeed + (mParamMaxAtkSpeed * mAdditionalRate[nType]);
                mArmyParamData.paramAttackSpeed = fSetValue;
                if(mUnitAtkSlow != null)
                {
                    if (mAnimRightFlag == true)
                    {
                        mUnitAtkSlow.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
                    }
                    else
                    {
                        mUnitAtkSlow.transform.localEulerAngles = new Vector3(0.0f, REVERSAL_ANGLE, 0.0f);
                    }
                    mUnitAtkSlow.SetActive(true);
                }
                break;


            case eADDITIONAL_SKILL_TYPE.eSKILL_AC_POISON:
                // Records who applied the poison so the damage is credited to that unit through
                // mAtkUnitID.
                mPoisonAtkUnitID = nPoisonID;
                //基礎ダメージと割合からダメージを計算する.
                float fValue = (mAdditionalRate[nType]) * (nBaseAtkDamage);

                //初回だけは即ダメージ.
                mAdditionalVal[nType] = (int)fValue;
                mAtkUnitID = mPoisonAtkUnitID;

                // The first tick lands at once. During a skill scene it goes through
                // SetSkillAddDamageVal, otherwise through SetDamage. SetDamageVal then runs in
                // both cases.
                if (mBattleManager.GetGameSkillFlag() == true)
                {
                    SetSkillAddDamageVal(this, mAdditionalVal[nType], false, 4);
                }
                else
                {
                    SetDamage(this, mAdditionalVal[nType], false, false, false, false, true, false);
                }

                SetDamageVal(mAdditionalVal[nType], false, 4, false, false, true, false);

                SetPoisonColor();
                break;

            case eADDITIONAL_SKILL_TYPE.eSKILL_AC_SLOW:
                // The same rate raises the attack speed value and lowers the move speed. For
                // example, rate 0.2 turns 1.5 and 2.0 into 1.8 and 1.6.
                float fAtkMinus = mParamMaxAtkSpeed * mAdditionalRate[nType];
                float fMoveMinus = mParamMaxMoveSpeed * mAdditionalRate[nType];

                mArmyParamData.paramAttackSpeed = mParamMaxAtkSpeed + fAtkMinus;
                mArmyParamData.paramMoveSpeed = mParamMaxMoveSpeed - fMoveMinus;
                if (mUnitSlow != null)
                {
                    if (mAnimRightFlag == true)
                    {
                        mUnitSlow.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
                    }
                    else
                    {
                        mUnitSlow.transform.localEulerAngles = new Vector3(0.0f, REVERSAL_ANGLE, 0.0f);
                    }
                    mUnitSlow.SetActive(true);
                }
                break;

            case eADDITIONAL_SKILL_TYPE.eSKILL_AC_DARKNESS:
                // Darkness only shows its object here. No stat changes in this method.
                if (mUnitDark != null)
                {
                    if (mAnimRightFlag == true)
                    {
                        mUnitDark.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
                    }
                    else
                    {
                        mUnitDark.transform.localEulerAngles = new Vector3(0.0f, REVERSAL_ANGLE, 0.0f);
                    }
                    mUnitDark.SetActive(true);
                }
                break;
            case eADDITIONAL_SKILL_TYPE.eSKILL_ST_PROTECTKEEP:
                // Unlike the protect case, speeds are restored only when flag 9 is set, and flag
                // 14 stays as it is.
                if(mAdditionalTypeFlag[9] == true)
                {
                    mArmyParamData.paramAttackSpeed = mParamMaxAtkSpeed;
                    mArmyParamData.paramMoveSpeed = mParamMaxMoveSpeed;
                }
                mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN] = false;
                mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN] = false;
                mAdditionalTypeFlag[7] = false;
                mAdditionalTypeFlag[8] = false;
                mAdditionalTypeFlag[9] = false;
                mAdditionalTypeFlag[RANDOM_DAMAGE_RATE] = false;
                mAdditionalTypeFlag[11] = false;
                mAdditionalTypeFlag[13] = false;
                RecoverExSkill();
                break;

            // The counter types only record their flag, count, max and rate above. Nothing else
            // happens here.
            case eADDITIONAL_SKILL_TYPE.eSKILL_AC_COUNTERDAMAGE:
                break;

            case eADDITIONAL_SKILL_TYPE.eSKILL_AC_COUNTERATK:
                break;

            case eADDITIONAL_SKILL_TYPE.eSKILL_ST_COVER:
                if(mUnitCover != null)
                {
                    if(mAnimRightFlag == true)
                    {
                        mUnitCover.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
                    }
                    else
                    {
                        mUnitCover.transform.localEulerAngles = new Vector3(0.0f, REVERSAL_ANGLE, 0.0f);
                    }
                    mUnitCover.SetActive(true);
                }
                break;

            case eADDITIONAL_SKILL_TYPE.eSKILL_ST_BARRIER_RED:
            case eADDITIONAL_SKILL_TYPE.eSKILL_ST_BARRIER_BLUE:
            case eADDITIONAL_SKILL_TYPE.eSKILL_ST_BARRIER_GREEN:
            case eADDITIONAL_SKILL_TYPE.eSKILL_ST_BARRIER_YELLOW:
            case eADDITIONAL_SKILL_TYPE.eSKILL_ST_BARRIER_PURPLE:
                {
                    // The colored barriers are turned into an ExSkill. nMax goes into Arg1, the
                    // rate times 100 goes into Arg2 (0.25 gives 25), and the type's offset from 18
                    // goes into Arg3.
                    ExSkill Ex26skill = new ExSkill();
                    Ex26skill.mSkill = 19;
                    Ex26skill.mArg1 = nMax;
                    Ex26skill.mArg2 = (int)(fRate * 100);
                    Ex26skill.mArg3 = (int)eAdditional - 18;//BARRIER_RED種別判別を利用
                    GrantExSkill(Ex26skill);
                    break;
                }
            default:
                break;
        }
        // Runs for every effect that passed the early returns, including those that added no icon,
        // so the icon layout is recomputed each time.
        AddIconCalcPos();
    }
}
