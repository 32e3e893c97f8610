/*
 * Resolves one unit's attacks in battle. ShortMultiHit computes damage itself for every living
 * target whose hit circle overlaps the unit's multi-attack circle, while the bit and multi-short
 * routines hand the work to pooled bullets in mUnitBullet. That pool is used as a ring: each
 * launch writes to slot mBulletCount and then advances it modulo mBulletMax, and a launch happens
 * only when that slot reports standby. BitShotAttack copies the current target into the mBit
 * fields and arms mBitActive, BitShotUpdate then fires at a fixed interval until the target dies,
 * and BitTargetReset disarms it. AtkSePlay and ShortBitAtkSePlay pick the launch sound, and the
 * SetBulletEx methods attach a BulletAnimatorEx for damage types 21 to 24.
 */
using UnityEngine;

public partial class UnitBase : MonoBehaviour, IArmyParam
{
//----------------------------------------------------
// 近接攻撃+複数攻撃判定
//----------------------------------------------------
    void ShortMultiHit(eDAMAGE_TYPE eType)
    {

        // The critical roll is made once per call, so every target hit in this call shares one
        // result. With mAbilityCritical set the critical is forced; otherwise the roll from
        // GetRandom(0,100) must be below paramCritical, e.g. paramCritical 30 with a roll of 25 is
        // a critical, a roll of 30 is not.
        bool bCriticalFlag = false;
        if( !mAbilityCritical )
        {
            int nCritical = mBattleManager.GetRandom( 0, 100 ) ;
            if( mArmyParamData.paramCritical > nCritical )
            {
                bCriticalFlag = true ;
            }
        }
        else
        {
            bCriticalFlag = true;
        }

		// ダメージ処理
		float	fDistance = 0.0f;
        // Facing as a unit vector along x, (1,0) when mAnimRightFlag is set and (-1,0) otherwise;
        // only the half-range filter in each loop reads it.
        Vector2 vPos = GetNowPosition();
        Vector2 UnitRight = new Vector2(1.0f, 0.0f);
        if (!mAnimRightFlag)
        {
            UnitRight.x = -1.0f;
        }
        // A player unit strikes enemy soldiers and then bosses; a non-player unit strikes player
        // soldiers and then, outside arena mode, generals. Each loop walks only the IDs the battle
        // manager lists as hit-enabled.
        if( mPlayerFlag )
        {
			for( int i = 0; i < mBattleManager.GetEnemyHitEnableCount(); i++ ) {
				int	nTargetID = mBattleManager.GetEnemyHitEnableID( i );
				// Aerial and dead soldiers are skipped, so aerial soldiers are never hit by this
				// sweep; the boss and general loops skip only the dead.
				if( ( mBattleManager.GetEnemyUnit( nTargetID ).GetArmyType() == eARMY_TYPE.eAERIAL ) ||
					mBattleManager.GetEnemyUnit( nTargetID ).IsDeath() )
				{
					continue;
				}
				
                Vector2  vEnemyPos = mBattleManager.GetEnemyUnit( nTargetID ).GetNowPosition();
                // The target counts only if the circle of radius paramMultiAttackRange around this
                // unit overlaps the target's hit circle; fDistance is written by the call but not
                // read afterwards.
                if (CollisionUtil.FastCircleCircleIntersect (vPos, mArmyParamData.paramMultiAttackRange,
                                                     vEnemyPos, mBattleManager.GetEnemyUnit( nTargetID ).GetObjHitRange (), out fDistance))
                {
                    // For the half-range type the direction to the target is normalized and dotted
                    // with the facing: facing right (1,0) and a target offset of (-3,1) give a
                    // negative dot, so it is skipped; a target straight above gives 0 and stays
                    // in, since only values below zero are dropped.
                    if (eType == eDAMAGE_TYPE.eHALF_RANGE_DAMAGE)
                    {
                        vEnemyPos -= vPos;
                        vEnemyPos.Normalize();

                        if (Vector2.Dot(UnitRight, vEnemyPos) < 0.0f)
                        {
                            continue;
                        }
                    }
                }
                else
                {
                    continue;
                }

	            // An avoided attack skips all damage math and goes to the else branch at the end
	            // of this loop body.
	            if( !mBattleManager.GetEnemyUnit( nTargetID ).CheckAvoidAttack( mArmyParamData.paramArmyType, mArmyParamData.paramElementType ) ) {
	                // Attack starts from the attacker's Ex value and passes through the skill and
	                // Gvg hooks; the element and army multipliers come from this unit's tables
	                // indexed by the target's element and army type, so both enum values must stay
	                // within those arrays.
	                int		nAtk = mBattleManager.GetPlayerUnit( mUnitID ).GetExAttack();
	                int		nAffinity = mBattleManager.GetElementAffinityVal( mArmyParamData.paramElementType, mBattleManager.GetEnemyUnit( nTargetID ).GetElementType() );
	                float	fElementVal = mParamElementVal[ (int)mBattleManager.GetEnemyUnit( nTargetID ).GetElementType() ];
	                float	fArmyVal = mParamArmyVal[ (int)mBattleManager.GetEnemyUnit( nTargetID ).GetArmyType() ];
					nAtk = mBattleManager.GetPlayerUnit( mUnitID ).GetExSkillAttack( nAtk );
					nAtk = mBattleManager.GetPlayerUnit( mUnitID ).GetGvgAttackUp( nAtk );
	                // Worked example: nAtk 1000, element 1.0 and army 1.2 give fAtk 1000 * 1.0 *
	                // 1.2 * 0.1 = 120.
	                float	fAtk = nAtk * fElementVal * fArmyVal * 0.1f;

	                float	fNormalDef = 0.0f;
	                // Defense counts at 5 percent and only on a non-critical hit, so Ex defense
	                // 400 subtracts 20 and the 120 above becomes 100; on a critical the base is 0
	                // but still passes through the skill and Gvg defense hooks.
	                if( !bCriticalFlag ) {
	                    fNormalDef = mBattleManager.GetEnemyUnit( nTargetID ).GetExDefense() * 0.05f;
	                }
					fNormalDef = mBattleManager.GetEnemyUnit( nTargetID ).GetExSkillDefense( fNormalDef );
					fNormalDef = mBattleManager.GetEnemyUnit( nTargetID ).GetGvgDeffenseUp( fNormalDef );

	                int			nDamage = (int)(fAtk - fNormalDef);
	                // The floor of 1 keeps the random bonus below from being added to a zero or
	                // negative base.
	                if (nDamage <= 0)
	                {
	                    nDamage = 1;
	                }
                    // The random bonus scales with attack through integer division: nAtk 1000
                    // gives GetRandom(15, 31), and any nAtk from 0 to 31 gives GetRandom(0, 0).
                    nDamage += mBattleManager.GetRandom( nAtk/64, nAtk/32 );
	                // Killer units force affinity 3 for the damage display and scale damage by
	                // mKillerRateVal with truncation: 100 at rate 1.5 becomes 150, and 101 at rate
	                // 1.25 becomes 126.
	                if( mKillerUnitFlag ) {
	                    nAffinity = 3;
	                    nDamage = (int)(nDamage * mKillerRateVal);
	                }

					// Both additional values are computed from the same damage, so neither sees
					// the other's bonus.
					int		nAdditionalAtkVal = GetCalcAdditionalAtkVal( nDamage );
					int		nAdditionalDefVal = mBattleManager.GetEnemyUnit( nTargetID ).GetCalcAdditionalDefVal( nDamage );

					nDamage += nAdditionalAtkVal;
					nDamage += nAdditionalDefVal;

					// The AI-type defense adjustment is computed after both additional values are
					// added and receives this unit's army type.
					int		nAITypeDefVal = mBattleManager.GetEnemyUnit( nTargetID ).GetCalcAITypeDefVal( nDamage, mArmyParamData.paramArmyType );
					nDamage += nAITypeDefVal;

					// The decline rate is applied as a fraction of the current damage, so a rate
					// of -0.2 turns 100 into 80; the floor of 1 that follows keeps the later rate
					// hooks starting from a positive value.
					nDamage += (int)(nDamage * mBattleManager.GetEnemyUnit( nTargetID ).GetExSkillDecline( this ));
					if( nDamage <= 0 ) {
						nDamage = 1;
					}

					nDamage = GetExSkillDamageRate( nDamage );

					bool	bExTypeFlag = false;
					// When the enemy Ex-skill hook reports its special case, affinity becomes -1
					// and critical is cleared; because bCriticalFlag is shared across the loop,
					// the cleared flag also holds for every later target in this call, including
					// the boss loop.
					nDamage = GetEnemyExSkillDamageRate( nDamage, ref bExTypeFlag );
					if( bExTypeFlag ) {
						nAffinity = -1;
						bCriticalFlag = false;
					}
					
					// The Gvg critical bonus runs before the area damage, area defense and barrier
					// hooks, so those see the boosted value.
					if( bCriticalFlag ) {
						nDamage = GetGvgCriticalDamageUp( nDamage );
					}
					nDamage = ExSkillAreaDamageUp( nDamage );
					nDamage = mBattleManager.GetEnemyUnit( nTargetID ).ExSkillAreaDefenseUp( nDamage );
					nDamage = mBattleManager.GetEnemyUnit( nTargetID ).GetGvgBarrier( nDamage );

					// This branch differs from the other only in passing !bCriticalFlag instead of
					// false to one argument of SetDamage and one of SetDamageVal; the call order
					// of attacker ID, damage, display value, closest player and additional
					// parameters is the same in both.
					if( mBattleManager.GetEnemyUnit( nTargetID ).GetEnemyAIType() == eSPECIAL_ENEMY_TYPE.eAVOIDEX_TYPE ) {
						mBattleManager.GetEnemyUnit( nTargetID ).SetAtkUnitID( mUnitID );
		                mBattleManager.GetEnemyUnit( nTargetID ).SetDamage( this, nDamage, true, false, !bCriticalFlag, false, true );
		                mBattleManager.GetEnemyUnit( nTargetID ).SetDamageVal( nDamage, bCriticalFlag, nAffinity, false, !bCriticalFlag, true );
		                mBattleManager.GetEnemyUnit( nTargetID ).SetClosestPlayer( mUnitID );
						mBattleManager.GetEnemyUnit( nTargetID ).SetAdditionalParam( mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate, -1, nAtk );
					}
					else {
						mBattleManager.GetEnemyUnit( nTargetID ).SetAtkUnitID( mUnitID );
		                mBattleManager.GetEnemyUnit( nTargetID ).SetDamage( this, nDamage, true, false, false, false, true );
		                mBattleManager.GetEnemyUnit( nTargetID ).SetDamageVal( nDamage, bCriticalFlag, nAffinity, false, false, true );
		                mBattleManager.GetEnemyUnit( nTargetID ).SetClosestPlayer( mUnitID );
						mBattleManager.GetEnemyUnit( nTargetID ).SetAdditionalParam( mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate, -1, nAtk );
					}
				}
				else {
					// On an avoided attack only a zero value is recorded through SetDamageVal;
					// SetDamage is not called, yet the target still records the attacker and its
					// closest player.
					mBattleManager.GetEnemyUnit( nTargetID ).SetAtkUnitID( mUnitID );
					mBattleManager.GetEnemyUnit( nTargetID ).SetDamageVal( 0, false, 0, false, true, true );
					mBattleManager.GetEnemyUnit( nTargetID ).SetClosestPlayer( mUnitID );
				}
			}
			
			// Bosses follow a shorter pipeline than soldiers: no aerial skip, plain GetDefense
			// instead of the Ex defense, and none of the defense-side hooks (skill defense,
			// additional defense, AI type, decline, area defense, barrier) nor the Gvg critical
			// bonus.
			for( int i = 0; i < mBattleManager.GetBossHitEnableCount(); i++ ) {
				int	nTargetID = mBattleManager.GetBossHitEnableID( i );
				if( mBattleManager.GetBossUnit( nTargetID ).IsDeath() )
				{
					continue;
				}

                Vector2  vBossPos = mBattleManager.GetBossUnit( nTargetID ).GetNowPosition();
                if (CollisionUtil.FastCircleCircleIntersect (vPos, mArmyParamData.paramMultiAttackRange,
                                                             vBossPos, mBattleManager.GetBossUnit( nTargetID ).GetObjHitRange (), out fDistance))
                {
                    if (eType == eDAMAGE_TYPE.eHALF_RANGE_DAMAGE)
                    {
                        vBossPos -= vPos;
                        vBossPos.Normalize();

                        if (Vector2.Dot(UnitRight, vBossPos) < 0.0f)
                        {
                            continue;
                        }
                    }
                }
                else
                {
                    continue;
                }
				

	            if( !mBattleManager.GetBossUnit( nTargetID ).CheckAvoidAttack( mArmyParamData.paramArmyType, mArmyParamData.paramElementType ) ) {
	                int		nAtk = mBattleManager.GetPlayerUnit( mUnitID ).GetExAttack();
	                int		nAffinity = mBattleManager.GetElementAffinityVal( mArmyParamData.paramElementType, mBattleManager.GetBossUnit( nTargetID ).GetElementType() );
	                float	fElementVal = mParamElementVal[ (int)mBattleManager.GetBossUnit( nTargetID ).GetElementType() ];
	                float	fArmyVal = mParamArmyVal[ (int)mBattleManager.GetBossUnit( nTargetID ).GetArmyType() ];
					nAtk = mBattleManager.GetPlayerUnit( mUnitID ).GetExSkillAttack( nAtk );
					nAtk = mBattleManager.GetPlayerUnit( mUnitID ).GetGvgAttackUp( nAtk );
	                float	fAtk = nAtk * fElementVal * fArmyVal * 0.1f;

	                float	fNormalDef = 0.0f;
	                if( !bCriticalFlag ) {
	                    fNormalDef = mBattleManager.GetBossUnit( nTargetID ).GetDefense() * 0.05f;
	                }

	                int		nDamage = (int)(fAtk - fNormalDef);
	                if (nDamage <= 0)
	                {
	                    nDamage = 1;
	                }
                    nDamage += mBattleManager.GetRandom( nAtk/64, nAtk/32 );
	                // Same killer rule as in the soldier loop.
	                if( mPlayerFlag && mKillerUnitFlag ) {
	                    nAffinity = 3;
	                    nDamage = (int)(nDamage * mKillerRateVal);
	                }

					int		nAdditionalAtkVal = GetCalcAdditionalAtkVal( nDamage );

					nDamage += nAdditionalAtkVal;
					// The floor of 1 comes right after the attack-side additional value, since
					// this path has no decline step.
					if( nDamage <= 0 ) {
						nDamage = 1;
					}

					nDamage = GetExSkillDamageRate( nDamage );

					bool	bExTypeFlag = false;
					nDamage = GetEnemyExSkillDamageRate( nDamage, ref bExTypeFlag );
					if( bExTypeFlag ) {
						nAffinity = -1;
						bCriticalFlag = false;
					}

					nDamage = ExSkillAreaDamageUp( nDamage );

	                mBattleManager.GetBossUnit( nTargetID ).SetAtkUnitID( mUnitID );
	                // SetDamage receives only three arguments here, unlike the seven passed for
	                // soldiers.
	                mBattleManager.GetBossUnit( nTargetID ).SetDamage( this, nDamage, true );
	                mBattleManager.GetBossUnit( nTargetID ).SetDamageVal( nDamage, bCriticalFlag, nAffinity, false, false, true );
					mBattleManager.GetBossUnit( nTargetID ).SetAdditionalParam( mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate, -1, nAtk );
	            }
				else {
					mBattleManager.GetBossUnit( nTargetID ).SetAtkUnitID( mUnitID );
					mBattleManager.GetBossUnit( nTargetID ).SetDamageVal( 0, false, 0, false, true, true );
				}
			}
		}
        else
        {
			// Enemy-side sweep against player soldiers, with attack values read from the enemy
			// unit record; it has no killer step, and bExTypeFlag is filled in but changes neither
			// affinity nor critical here.
			for( int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++ ) {
				int	nTargetID = mBattleManager.GetPlayerHitEnableID( i );
				if( ( mBattleManager.GetPlayerUnit( nTargetID ).GetArmyType() == eARMY_TYPE.eAERIAL ) ||
					mBattleManager.GetPlayerUnit( nTargetID ).IsDeath() )
				{
					continue;
				}

                Vector2  vPlayerPos = mBattleManager.GetPlayerUnit( nTargetID ).GetNowPosition();
                if (CollisionUtil.FastCircleCircleIntersect (vPos, mArmyParamData.paramMultiAttackRange,
                                                             vPlayerPos, mBattleManager.GetPlayerUnit( nTargetID ).GetObjHitRange (), out fDistance))
                {
                    if (eType == eDAMAGE_TYPE.eHALF_RANGE_DAMAGE)
                    {
                        vPlayerPos -= vPos;
                        vPlayerPos.Normalize();

                        if (Vector2.Dot(UnitRight, vPlayerPos) < 0.0f)
                        {
                            continue;
                        }
                    }
                }
                else
                {
                    continue;
                }

	            if( !mBattleManager.GetPlayerUnit( nTargetID ).CheckAvoidAttack( mArmyParamData.paramArmyType, mArmyParamData.paramElementType ) ) {
	                // Attack is read through GetEnemyUnit(mUnitID), so mUnitID must be a valid
	                // enemy index when mPlayerFlag is false.
	                int		nAtk = mBattleManager.GetEnemyUnit( mUnitID ).GetExAttack();
	                int		nAffinity = mBattleManager.GetElementAffinityVal( mArmyParamData.paramElementType, mBattleManager.GetPlayerUnit( nTargetID ).GetElementType() );
	                float	fElementVal = mParamElementVal[ (int)mBattleManager.GetPlayerUnit( nTargetID ).GetElementType() ];
	                float	fArmyVal = mParamArmyVal[ (int)mBattleManager.GetPlayerUnit( nTargetID ).GetArmyType() ];
					nAtk = mBattleManager.GetEnemyUnit( mUnitID ).GetExSkillAttack( nAtk );
					nAtk = mBattleManager.GetEnemyUnit( mUnitID ).GetGvgAttackUp( nAtk );
	                float	fAtk = nAtk * fElementVal * fArmyVal * 0.1f;

	                float	fNormalDef = 0.0f;
	                if( !bCriticalFlag ) {
	                    fNormalDef = mBattleManager.GetPlayerUnit( nTargetID ).GetExDefense() * 0.05f;
	                }
					fNormalDef = mBattleManager.GetPlayerUnit( nTargetID ).GetExSkillDefense( fNormalDef );
					fNormalDef = mBattleManager.GetPlayerUnit( nTargetID ).GetGvgDeffenseUp( fNormalDef );

	                int		nDamage = (int)(fAtk - fNormalDef);
	                if (nDamage <= 0)
	                {
	                    nDamage = 1;
	                }
                    nDamage += mBattleManager.GetRandom( nAtk/64, nAtk/32 );

					int		nAdditionalAtkVal = GetCalcAdditionalAtkVal( nDamage );
					int		nAdditionalDefVal = mBattleManager.GetPlayerUnit( nTargetID ).GetCalcAdditionalDefVal( nDamage );

					nDamage += nAdditionalAtkVal;
					nDamage += nAdditionalDefVal;

					nDamage += (int)(nDamage * mBattleManager.GetPlayerUnit( nTargetID ).GetExSkillDecline( this ));
					if( nDamage <= 0 ) {
						nDamage = 1;
					}

					nDamage = GetExSkillDamageRate( nDamage );

					bool	bExTypeFlag = false;
					nDamage = GetEnemyExSkillDamageRate( nDamage, ref bExTypeFlag );

					if( bCriticalFlag ) {
						nDamage = GetGvgCriticalDamageUp( nDamage );
					}
					// GvgBossDamageUp on the player target sits between the Gvg critical bonus and
					// the area hooks, a step only this path has.
					nDamage = mBattleManager.GetPlayerUnit( nTargetID ).GvgBossDamageUp( nDamage );
					nDamage = ExSkillAreaDamageUp( nDamage );
					nDamage = mBattleManager.GetPlayerUnit( nTargetID ).ExSkillAreaDefenseUp( nDamage );
					nDamage = mBattleManager.GetPlayerUnit( nTargetID ).GetGvgBarrier( nDamage );

					// The attacker ID is set to -1 for player targets, where the player-side loops
					// pass this unit's ID.
					mBattleManager.GetPlayerUnit( nTargetID ).SetAtkUnitID( -1 );
	                mBattleManager.GetPlayerUnit( nTargetID ).SetDamage( this, nDamage, true, false, false, false, true );
	                mBattleManager.GetPlayerUnit( nTargetID ).SetDamageVal( nDamage, bCriticalFlag, nAffinity, false, false, true );
					mBattleManager.GetPlayerUnit( nTargetID ).SetAdditionalParam( mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate, -1, nAtk );
	            }
				else {
					mBattleManager.GetPlayerUnit( nTargetID ).SetAtkUnitID( -1 );
					mBattleManager.GetPlayerUnit( nTargetID ).SetDamageVal( 0, false, 0, false, true, true );
				}
			}
			
			// Generals are swept only outside arena mode.
			if( !mArenaMode ) {
				for( int i = 0; i < mBattleManager.GetGeneralHitEnableCount(); i++ ) {
					int	nTargetID = mBattleManager.GetGeneralHitEnableID( i );
					if( mBattleManager.GetGeneralUnit( nTargetID ).IsDeath() )
					{
						continue;
					}
					
	                Vector2  vGeneralPos = mBattleManager.GetGeneralUnit( nTargetID ).GetNowPosition();
	                if (CollisionUtil.FastCircleCircleIntersect (vPos, mArmyParamData.paramMultiAttackRange,
	                                                             vGeneralPos, mBattleManager.GetGeneralUnit( nTargetID ).GetObjHitRange (), out fDistance))
	                {
	                    if (eType == eDAMAGE_TYPE.eHALF_RANGE_DAMAGE)
	                    {
	                        vGeneralPos -= vPos;
	                        vGeneralPos.Normalize();

	                        if (Vector2.Dot(UnitRight, vGeneralPos) < 0.0f)
	                        {
	                            continue;
	                        }
	                    }
	                }
	                else
	                {
	                    continue;
	                }
					

	                // Generals take unscaled damage: multipliers are fixed at 1.0, no defense is
	                // subtracted, there is no avoid check, and the hit is shown as non-critical
	                // with affinity 0; nAtk 1000 gives a base of 100 before the random bonus.
	                int		nAtk = mBattleManager.GetEnemyUnit( mUnitID ).GetExAttack();
	                float	fElementVal = 1.0f;
	                float	fArmyVal = 1.0f;
					nAtk = mBattleManager.GetEnemyUnit( mUnitID ).GetExSkillAttack( nAtk );
					nAtk = mBattleManager.GetEnemyUnit( mUnitID ).GetGvgAttackUp( nAtk );
	                float	fAtk = nAtk * fElementVal * fArmyVal * 0.1f;

	                int		nDamage = (int)fAtk;
	                if (nDamage <= 0)
	                {
	                    nDamage = 1;
	                }
                    nDamage += mBattleManager.GetRandom( nAtk/64, nAtk/32 );

					int		nAdditionalAtkVal = GetCalcAdditionalAtkVal( nDamage );

					nDamage += nAdditionalAtkVal;
					if( nDamage <= 0 ) {
						nDamage = 1;
					}

					nDamage = GetExSkillDamageRate( nDamage );

					bool	bExTypeFlag = false;
					nDamage = GetEnemyExSkillDamageRate( nDamage, ref bExTypeFlag );

					nDamage = ExSkillAreaDamageUp( nDamage );

					mBattleManager.GetGeneralUnit( nTargetID ).SetDamage( this, nDamage, true );
	                mBattleManager.GetGeneralUnit( nTargetID ).SetDamageVal( nDamage, false, 0, true );
				}
			}
		}
	}

//----------------------------------------------------
// Bit攻撃
//----------------------------------------------------
	void BitShotAttack()
	{
		// Snapshots the current target, so later changes to mTargetType or the target IDs do not
		// redirect the bit volley; only the ID field matching the type is copied, and the other
		// two stay at -1.
		mBitTargetType = mTargetType;
		mBitTargetUnitID = -1;
		mBitTargetGeneralID = -1;
		mBitTargetBossID = -1;

		switch( mBitTargetType ) {
		case eCHOICE_TYPE.eSOLDIER:
			mBitTargetUnitID = mTargetUnitID;
			break;
		case eCHOICE_TYPE.eGENERAL:
			mBitTargetGeneralID = mTargetGeneralID;
			break;
		case eCHOICE_TYPE.eBOSS:
			mBitTargetBossID = mTargetBossID;
			break;
		}

		// The flag is set even when mTargetType matches none of the three cases; BitShotUpdate
		// then falls through its switch without firing until BitTargetReset clears it.
		mBitActive = true;
	}

	/// <summary>
	/// Each call first ends the volley if the locked target has died, then fires at most one
	/// bullet, and only when the ring slot at mBulletCount is standby and at least mBitAttackSpeed
	/// seconds of Time.time have passed since the last shot; a busy slot delays the shot rather
	/// than trying another slot.
	/// </summary>
	protected void BitShotUpdate()
	{
		if( !mBitActive )
        {
			return;
		}
		
		switch( mBitTargetType ) {
		case eCHOICE_TYPE.eSOLDIER:
			// For soldier targets the side decides which list the stored ID refers to: enemies for
			// a player unit, players otherwise.
			if( mPlayerFlag ) {
				if( mBattleManager.GetEnemyUnit( mBitTargetUnitID ).IsDeath() ) {
					mBitTargetUnitID = -1;
					mBitActive = false;
					return;
				}
				
				
                // Timing example: with mBitAttackSpeed 0.5 and the last shot at 10.0, the next
                // shot can leave once Time.time reaches 10.5.
                if( mUnitBullet[ mBulletCount ].IsStandby() && ( Time.time - mBitAttackStart >= mBitAttackSpeed ) ) {
					int		nAtk = mBattleManager.GetPlayerUnit( mUnitID ).GetExAttack();
					int		nAtkSePlay = mArmyParamData.paramAtkEndSe;
					// nNoExAtk keeps the Ex attack before the skill and Gvg hooks, and that value
					// is what the bullet receives.
					int		nNoExAtk = nAtk;
					nAtk = mBattleManager.GetPlayerUnit( mUnitID ).GetExSkillAttack( nAtk );
					nAtk = mBattleManager.GetPlayerUnit( mUnitID ).GetGvgAttackUp( nAtk );
					
					// Long attacks play their launch sound now and leave the end-sound ID with the
					// bullet; short attacks play the end sound immediately, and the bullet gets -1
					// in place of its ID.
					if( mArmyParamData.paramAttackType == eATTACK_TYPE.eLONG_ATTACK ) {
						AtkSePlay();
					}
					else if( mArmyParamData.paramAttackType == eATTACK_TYPE.eSHORT_ATTACK ) {
						ShortBitAtkSePlay();
						nAtkSePlay = -1;
					}

	                Vector2  vEnemyPos = mBattleManager.GetEnemyUnit( mBitTargetUnitID ).GetNowPosition();
	                // The spawn point lies on a circle of radius hit range plus BIT_DIST around
	                // the target, at a random angle where 0 degrees points along +y; an angle of
	                // 90 with radius 2 puts the bullet 2 units to the right of the target.
	                float		fLength = mBattleManager.GetEnemyUnit( mBitTargetUnitID ).GetObjHitRange() + BIT_DIST;

	                float		fAngle = mBattleManager.GetRandom( 0, 360 );
	                vEnemyPos.x += Mathf.Sin( fAngle * Mathf.Deg2Rad ) * fLength;
	                vEnemyPos.y += Mathf.Cos( fAngle * Mathf.Deg2Rad ) * fLength;

					mUnitBullet[ mBulletCount ].SetTargetEnemy( mBattleManager.GetEnemyUnit( mBitTargetUnitID ), eOBJECT_TYPE.ePLAYER_OBJECT, GetID(), vEnemyPos.x, vEnemyPos.y, 0.0f, nNoExAtk, ExSkillArmyTarget(), nAtkSePlay );
            		mUnitBullet[ mBulletCount ].SetAdditionalParam( mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate );

					// Ring advance: with mBulletMax 4, slot 3 wraps back to 0.
					mBulletCount++;
					mBulletCount %= mBulletMax;
                    
                    // The interval timer restarts only after an actual launch.
                    mBitAttackStart = Time.time;
                }
            }
            else {
				if( mBattleManager.GetPlayerUnit( mBitTargetUnitID ).IsDeath() ) {
					mBitTargetUnitID = -1;
					mBitActive = false;
					return;
				}
				
			
                if( mUnitBullet[ mBulletCount ].IsStandby() && ( Time.time - mBitAttackStart >= mBitAttackSpeed ) ) {
					int		nAtk = mBattleManager.GetEnemyUnit( mUnitID ).GetExAttack();
					int		nAtkSePlay = mArmyParamData.paramAtkEndSe;
					int		nNoExAtk = nAtk;
					nAtk = mBattleManager.GetEnemyUnit( mUnitID ).GetExSkillAttack( nAtk );
					nAtk = mBattleManager.GetEnemyUnit( mUnitID ).GetGvgAttackUp( nAtk );

					if( mArmyParamData.paramAttackType == eATTACK_TYPE.eLONG_ATTACK ) {
						AtkSePlay();
					}
					else if( mArmyParamData.paramAttackType == eATTACK_TYPE.eSHORT_ATTACK ) {
						ShortBitAtkSePlay();
						nAtkSePlay = -1;
					}

	                Vector2  vPlayerPos = mBattleManager.GetPlayerUnit( mBitTargetUnitID ).GetNowPosition();
	                float		fLength = mBattleManager.GetPlayerUnit( mBitTargetUnitID ).GetObjHitRange() + BIT_DIST;

	                float		fAngle = mBattleManager.GetRandom( 0, 360 );
	                vPlayerPos.x += Mathf.Sin( fAngle * Mathf.Deg2Rad ) * fLength;
	                vPlayerPos.y += Mathf.Cos( fAngle * Mathf.Deg2Rad ) * fLength;

					mUnitBullet[ mBulletCount ].SetTargetPlayer( mBattleManager.GetPlayerUnit( mBitTargetUnitID ), eOBJECT_TYPE.eENEMY_OBJECT, GetID(), vPlayerPos.x, vPlayerPos.y, 0.0f, nNoExAtk, ExSkillArmyTarget(), nAtkSePlay );
            		mUnitBullet[ mBulletCount ].SetAdditionalParam( mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate );

					mBulletCount++;
					mBulletCount %= mBulletMax;
                    
                    mBitAttackStart = Time.time;
                }
            }
			break;
		case eCHOICE_TYPE.eGENERAL:
			if( mBattleManager.GetGeneralUnit( mBitTargetGeneralID ).IsDeath() ) {
				mBitTargetGeneralID = -1;
				mBitActive = false;
				return;
			}
			
			
            if( mUnitBullet[ mBulletCount ].IsStandby() && ( Time.time - mBitAttackStart >= mBitAttackSpeed ) ) {
				// The paramAttack start value is overwritten on both branches below.
				int		nAtk = mArmyParamData.paramAttack;

				if( mPlayerFlag ) {
					nAtk = mBattleManager.GetPlayerUnit( mUnitID ).GetExAttack();
					nAtk = mBattleManager.GetPlayerUnit( mUnitID ).GetExSkillAttack( nAtk );
					nAtk = mBattleManager.GetPlayerUnit( mUnitID ).GetGvgAttackUp( nAtk );
				}
				else {
					nAtk = mBattleManager.GetEnemyUnit( mUnitID ).GetExAttack();
					nAtk = mBattleManager.GetEnemyUnit( mUnitID ).GetExSkillAttack( nAtk );
					nAtk = mBattleManager.GetEnemyUnit( mUnitID ).GetGvgAttackUp( nAtk );
				}
				int		nAtkSePlay = mArmyParamData.paramAtkEndSe;
				// Unlike the soldier case, nNoExAtk here is taken after the skill and Gvg hooks
				// have been applied.
				int		nNoExAtk = nAtk;

				if( mArmyParamData.paramAttackType == eATTACK_TYPE.eLONG_ATTACK ) {
					AtkSePlay();
				}
				else if( mArmyParamData.paramAttackType == eATTACK_TYPE.eSHORT_ATTACK ) {
					ShortBitAtkSePlay();
					nAtkSePlay = -1;
				}

                Vector2  vGeneralPos = mBattleManager.GetGeneralUnit( mBitTargetGeneralID ).GetNowPosition();
                float		fLength = mBattleManager.GetGeneralUnit( mBitTargetGeneralID ).GetObjHitRange() + BIT_DIST;

                float		fAngle = mBattleManager.GetRandom( 0, 360 );
                vGeneralPos.x += Mathf.Sin( fAngle * Mathf.Deg2Rad ) * fLength;
                vGeneralPos.y += Mathf.Cos( fAngle * Mathf.Deg2Rad ) * fLength;
				// General bullets get no SetAdditionalParam call, unlike the soldier and boss
				// bullets.
				float	fRotate = 0.0f;

				mUnitBullet[ mBulletCount ].SetTargetGeneral( mBattleManager.GetGeneralUnit( mBitTargetGeneralID ), eOBJECT_TYPE.eENEMY_OBJECT, GetID(), vGeneralPos.x, vGeneralPos.y, fRotate, nNoExAtk, ExSkillArmyTarget(), nAtkSePlay );
				mBulletCount++;
				mBulletCount %= mBulletMax;
                    
                mBitAttackStart = Time.time;
            }
			break;
		case eCHOICE_TYPE.eBOSS:
			if( mBattleManager.GetBossUnit( mBitTargetBossID ).IsDeath() ) {
				mBitTargetBossID = -1;
				mBitActive = false;
				return;
			}
			
			
            if( mUnitBullet[ mBulletCount ].IsStandby() && ( Time.time - mBitAttackStart >= mBitAttackSpeed ) ) {
				int		nAtk = mArmyParamData.paramAttack;

				if( mPlayerFlag ) {
					nAtk = mBattleManager.GetPlayerUnit( mUnitID ).GetExAttack();
					nAtk = mBattleManager.GetPlayerUnit( mUnitID ).GetExSkillAttack( nAtk );
					nAtk = mBattleManager.GetPlayerUnit( mUnitID ).GetGvgAttackUp( nAtk );
				}
				else {
					nAtk = mBattleManager.GetEnemyUnit( mUnitID ).GetExAttack();
					nAtk = mBattleManager.GetEnemyUnit( mUnitID ).GetExSkillAttack( nAtk );
					nAtk = mBattleManager.GetEnemyUnit( mUnitID ).GetGvgAttackUp( nAtk );
				}
				int		nAtkSePlay = mArmyParamData.paramAtkEndSe;
				int		nNoExAtk = nAtk;

				if( mArmyParamData.paramAttackType == eATTACK_TYPE.eLONG_ATTACK ) {
					AtkSePlay();
				}
				else if( mArmyParamData.paramAttackType == eATTACK_TYPE.eSHORT_ATTACK ) {
					ShortBitAtkSePlay();
					nAtkSePlay = -1;
				}

                Vector2  vBossPos = mBattleManager.GetBossUnit( mBitTargetBossID ).GetNowPosition();
                float		fLength = mBattleManager.GetBossUnit( mBitTargetBossID ).GetObjHitRange() + BIT_DIST;

                float		fAngle = mBattleManager.GetRandom( 0, 360 );
                vBossPos.x += Mathf.Sin( fAngle * Mathf.Deg2Rad ) * fLength;
                vBossPos.y += Mathf.Cos( fAngle * Mathf.Deg2Rad ) * fLength;
				float	fRotate = 0.0f;

				mUnitBullet[ mBulletCount ].SetTargetBoss( mBattleManager.GetBossUnit( mBitTargetBossID ), eOBJECT_TYPE.ePLAYER_OBJECT, GetID(), vBossPos.x, vBossPos.y, fRotate, nNoExAtk, ExSkillArmyTarget(), nAtkSePlay );
            	mUnitBullet[ mBulletCount ].SetAdditionalParam( mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate );

				mBulletCount++;
				mBulletCount %= mBulletMax;
                    
                mBitAttackStart = Time.time;
            }
			break;
		}
	}
	
	/// <summary>
	/// Clears every bit target ID and disarms the volley; BitShotUpdate clears only the relevant ID
	/// when its target dies.
	/// </summary>
	void BitTargetReset()
	{
		mBitTargetUnitID = -1;
		mBitTargetGeneralID = -1;
		mBitTargetBossID = -1;
		mBitActive = false;
	}

	void AtkSePlay()
	{
		// With paramAtkSe at -1 the sound comes from the fixed table indexed by army type and
		// plays on the general audio manager, so the army type must index one of its eight
		// entries; otherwise the ID is searched for in the battle root's loaded attack-sound list
		// and the first matching slot index plays on the attack audio manager.
		if( mArmyParamData.paramAtkSe == -1 ) {
			int[]	LAND_SE_TABLE =			{ 
											0, 1, 2, 3, 5,		// GROUND
											4, 						// STEALTH
											0,						// 空に対して地上からの攻撃
											4						// 空からの攻撃
											};

			// 地上ユニットのランダム攻撃SE
			int	nAtkSe = LAND_SE_TABLE[ (int)mArmyParamData.paramArmyType ];
			mBattleManager.GetAudioManager().PlaySe( nAtkSe );
		}
		else {
			int		nSeID = mArmyParamData.paramAtkSe;
			// If the ID is not among the first GetAtkSeCountMax entries, no sound plays.
			for( int i = 0; i < mBattleManager.mBattleRoot.GetAtkSeCountMax(); i++ ) {
				if( mBattleManager.mBattleRoot.mLoadAtkSeList[ i ] == nSeID ) {
					mBattleManager.GetAtkSeAudioManager().PlaySe( i ); 
					break;
				}
			}
		}
	}

	void ShortBitAtkSePlay()
	{
		// Same selection as AtkSePlay, keyed on paramAtkEndSe instead of paramAtkSe.
		if( mArmyParamData.paramAtkEndSe == -1 ) {
			int[]	LAND_SE_TABLE =			{ 
											0, 1, 2, 3, 5,		// GROUND
											4, 						// STEALTH
											0,						// 空に対して地上からの攻撃
											4						// 空からの攻撃
											};

			// 地上ユニットのランダム攻撃SE
			int	nAtkSe = LAND_SE_TABLE[ (int)mArmyParamData.paramArmyType ];
			mBattleManager.GetAudioManager().PlaySe( nAtkSe );
		}
		else {
			int		nSeID = mArmyParamData.paramAtkEndSe;
			for( int i = 0; i < mBattleManager.mBattleRoot.GetAtkSeCountMax(); i++ ) {
				if( mBattleManager.mBattleRoot.mLoadAtkSeList[ i ] == nSeID ) {
					mBattleManager.GetAtkSeAudioManager().PlaySe( i ); 
					break;
				}
			}
		}
	}

//--------------------------------
// 近接攻撃+単体攻撃(攻撃範囲)
//--------------------------------
	void BattleTypeMultiShortDistance( int nValA)
	{
		// マルチ体攻撃
		// 近距離攻撃+複数体攻撃(上下統合版/前方1/2範囲攻撃)
		if( (int)mArmyParamData.paramDamageType >= 17 && (int)mArmyParamData.paramDamageType <= 20 ) {
			// A launch happens only when the current ring slot is standby and the
			// RANDOM_DAMAGE_RATE additional-type flag is off; otherwise this call does nothing and
			// the ring index stays put.
			if( mUnitBullet[mBulletCount].IsStandby() && !mAdditionalTypeFlag[ RANDOM_DAMAGE_RATE ] )
			{
				float	cAngle = 0.0f;
				float	cX = 0.0f;
				float	cY = 0.0f;

				// The spawn offset from transform.localPosition comes from
				// CalcBulletOffset(nValA), while the launch angle stays 0.
				CalcBulletOffset( nValA, out cX, out cY );

				int		nAtkSePlay = mArmyParamData.paramAtkEndSe;
				// paramAttack is overwritten by the side's Ex attack, and no skill or Gvg hooks
				// are applied before it goes to the bullet.
				int		nAtk = mArmyParamData.paramAttack;

				if( mPlayerFlag ) {
					nAtk = mBattleManager.GetPlayerUnit( mUnitID ).GetExAttack();
				}
				else {
					nAtk = mBattleManager.GetEnemyUnit( mUnitID ).GetExAttack();
				}

				// If mTargetType is none of the three, no bullet is set and the ring index does
				// not advance.
				if( mTargetType == eCHOICE_TYPE.eSOLDIER )
				{
					if( mPlayerFlag ) {
						mUnitBullet[ mBulletCount ].SetTargetEnemy( mBattleManager.GetEnemyUnit( mTargetUnitID ), eOBJECT_TYPE.ePLAYER_OBJECT, GetID(), transform.localPosition.x+cX, transform.localPosition.y+cY, cAngle, nAtk, ExSkillArmyTarget(), nAtkSePlay );
						mUnitBullet[ mBulletCount ].SetAdditionalParam( mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate );
					}
					else {
						mUnitBullet[ mBulletCount ].SetTargetPlayer( mBattleManager.GetPlayerUnit( mTargetUnitID ), eOBJECT_TYPE.eENEMY_OBJECT, GetID(), transform.localPosition.x+cX, transform.localPosition.y+cY, cAngle, nAtk, ExSkillArmyTarget(), nAtkSePlay );
						mUnitBullet[ mBulletCount ].SetAdditionalParam( mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate );
					}
					// CheckTargetChange runs only after the bullet has its target.
					mUnitBullet[ mBulletCount ].CheckTargetChange();

					mBulletCount++;
					mBulletCount %= mBulletMax;
				}
				else if( mTargetType == eCHOICE_TYPE.eGENERAL )
				{
					// General bullets get the side's object type but no additional parameters.
					if( mPlayerFlag ) {
						mUnitBullet[ mBulletCount ].SetTargetGeneral( mBattleManager.GetGeneralUnit( mTargetGeneralID ), eOBJECT_TYPE.ePLAYER_OBJECT, GetID(), transform.localPosition.x+cX, transform.localPosition.y+cY, cAngle, nAtk, ExSkillArmyTarget(), nAtkSePlay );
					}
					else {
						mUnitBullet[ mBulletCount ].SetTargetGeneral( mBattleManager.GetGeneralUnit( mTargetGeneralID ), eOBJECT_TYPE.eENEMY_OBJECT, GetID(), transform.localPosition.x+cX, transform.localPosition.y+cY, cAngle, nAtk, ExSkillArmyTarget(), nAtkSePlay );
					}
					mUnitBullet[ mBulletCount ].CheckTargetChange();

					mBulletCount++;
					mBulletCount %= mBulletMax;
				}
				else if( mTargetType == eCHOICE_TYPE.eBOSS )
				{
					if( mPlayerFlag ) {
						mUnitBullet[ mBulletCount ].SetTargetBoss( mBattleManager.GetBossUnit( mTargetBossID ), eOBJECT_TYPE.ePLAYER_OBJECT, GetID(), transform.localPosition.x+cX, transform.localPosition.y+cY, cAngle, nAtk, ExSkillArmyTarget(), nAtkSePlay );
						mUnitBullet[ mBulletCount ].SetAdditionalParam( mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate );
					}
					else {
						mUnitBullet[ mBulletCount ].SetTargetBoss( mBattleManager.GetBossUnit( mTargetBossID ), eOBJECT_TYPE.eENEMY_OBJECT, GetID(), transform.localPosition.x+cX, transform.localPosition.y+cY, cAngle, nAtk, ExSkillArmyTarget(), nAtkSePlay );
						mUnitBullet[ mBulletCount ].SetAdditionalParam( mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate );
					}
					mUnitBullet[ mBulletCount ].CheckTargetChange();

					mBulletCount++;
					mBulletCount %= mBulletMax;
				}
			}
		}
	}


	/// <summary>
	/// mBulletEx is cleared first, so units outside damage types 21 to 24 end up with none. Inside
	/// that range the animator is found on this object or its children through
	/// GetComponentInChildren, which returns null when there is none, and every slot from 0 to
	/// mBulletMax-1 gets SetSpTrackParticle, so mUnitBullet must hold at least mBulletMax bullets.
	/// </summary>
	public void SetBulletExParam()
	{
		mBulletEx = null;
		if( (int)mArmyParamData.paramDamageType >= 21 && (int)mArmyParamData.paramDamageType <= 24 ) {
			mBulletEx = this.transform.GetComponentInChildren<BulletAnimatorEx>();
			for( int i = 0; i < mBulletMax; i++ ) {
				mUnitBullet[ i ].SetSpTrackParticle();
			}
		}
	}

	/// <summary>
	/// Takes the animator from the given object alone and leaves the bullets untouched; together
	/// with SetBulletExParamOnly it splits SetBulletExParam into its two halves, with an outside
	/// object as the source. cSet must not be null when the damage type is in range.
	/// </summary>
	public void SetBulletExOnly( GameObject cSet )
	{
		mBulletEx = null;
		if( (int)mArmyParamData.paramDamageType >= 21 && (int)mArmyParamData.paramDamageType <= 24 ) {
			mBulletEx = cSet.transform.GetComponent<BulletAnimatorEx>();
		}
	}

	/// <summary>
	/// Bullet half only: mBulletEx is left as it is.
	/// </summary>
	public void SetBulletExParamOnly()
	{
		if( (int)mArmyParamData.paramDamageType >= 21 && (int)mArmyParamData.paramDamageType <= 24 ) {
			for( int i = 0; i < mBulletMax; i++ ) {
				mUnitBullet[ i ].SetSpTrackParticle();
			}
		}
	}
}
