/*
 * Moves a battle unit each step and settles its contacts. It separates the unit from nearby units
 * and generals by circle-overlap tests, steers it along waypoints or toward a locked target,
 * pushes it out of hole outlines, and decides whether a fight goes on. The methods share the
 * unit's state: mUnitState, the three target IDs (unit, general, boss), the lock flags, the
 * heading mPosVec and mCheckHit. MoveHitCheck sets mCheckHit when the unit has run into a hole
 * edge. EnemyHitCheck (in its non-player branch) and GeneralHitCheck read it and skip unit
 * separation for that pass. MoveHitCheck then restarts path setup through PeakMoveTargetSetting,
 * which calls PeakMove, and MoveToTarget hands waypoint travel to PointMoveTarget. The step length
 * is built the same way everywhere: GetGvgMoveUp on the base speed, then GetExSkillMove, times
 * mExAuraSpeed.
 */
using UnityEngine;
using System.Collections;

public partial class UnitBase : MonoBehaviour, IArmyParam
{
    /// <summary>
    /// Separates this unit from overlapping units in the hit-map blocks listed in mCheckBlock. A
    /// player unit overlapping an enemy ahead of it engages that enemy and stops. A player unit
    /// overlapping an enemy behind it, and any non-player unit overlapping another enemy-list unit,
    /// is nudged away instead.
    /// </summary>
    protected void EnemyHitCheck()
    {
        // The step length is worked out before the hit-enable check, and it caps every nudge
        // below. For example, if both adjustments return 2 unchanged and mExAuraSpeed is 1.5, no
        // single shift in this method exceeds 3.
        float fMoveSub = GetGvgMoveUp( mArmyParamData.paramMoveSpeed );							// ＧＶＧ用の速度加減値調整
        fMoveSub = GetExSkillMove( fMoveSub );													// 移動速度上昇値調整

        if ( mUnitHitEnable == false )															// ユニットヒット不可フラグ
        {
            return;																				//   抜ける
        }

        // i counts applied shifts across every block and neighbour in this call. The test is i >
        // 5, so the method returns right after the sixth shift.
        int i = 0;

        bool bCollisionCheck = false;

        //----------------------------------------------------
        // 衝突チェックフラグ
        //----------------------------------------------------
        if ( mPlayerFlag == true )																// プレイヤーの場合
        {
            // A player unit already in battle is never separated here, so a fighting unit stays in
            // place against its opponent.
            if ( mUnitState != eUNIT_STATE.eSTATE_BATTLE )										//   戦闘状態状態ではない
            {
                bCollisionCheck = true;															//     衝突チェックする
            }
        }
        else																					// プレイヤーじゃない場合
        {
            // mCheckHit is true when MoveHitCheck has just pushed the unit off a hole edge;
            // skipping separation then keeps that wall correction from being undone in the same
            // pass.
            if ( mCheckHit == false )															//   当り判定処理フラグがない場合
            {
                if ( mUnitState != eUNIT_STATE.eSTATE_BATTLE )									//   戦闘状態状態ではない
                {
                    if ( mUnitState != eUNIT_STATE.eSTATE_PUSH_BACK )							//   ノックバック状態ではない
                    {
                        bCollisionCheck = true;													//     衝突チェックする
                    }
                }
            }
        }

        //----------------------------------------------------
        // 効果別発動フラグ
        //----------------------------------------------------

        // ほだされ　中止フラグ  結束は効果無効
        if ( mAdditionalTypeFlag[ ( int )eADDITIONAL_TYPE.eADDITIONAL_COMPLACENCE ] == true ||
             mAdditionalTypeFlag[ ( int )eADDITIONAL_TYPE.eADDITIONAL_UNITY ] == true )
        {
            // Either flag overrides every state check above, so the unit overlaps freely while it
            // is set.
            bCollisionCheck = false;
        }

        //----------------------------------------------------
        // 衝突チェック
        //----------------------------------------------------
        if ( bCollisionCheck == true )															// 衝突チェックするフラグ
        {
            if ( mPlayerFlag == true )															// プレイヤー(味方)
            {
                // vPos is read once and is not refreshed after the shifts in this branch, so every
                // test in this pass measures from the starting position.
                Vector2 vPos = GetNowPosition();												//   自身の現在ポジションを取得

                for ( int j = 0; j < MAX_CHECK_BLOCK; j++ )
                {
                    // A -1 entry in mCheckBlock marks an unused slot rather than a block number.
                    if ( mCheckBlock[ j ] == -1 )												//   自身のブロック番号
                    {
                        continue;																//   このブロックは飛ばす
                    }


                    for ( int k = 0; k < mBattleManager.GetEnemyHitMapCount( mCheckBlock[ j ] ); k++ )
                    {
                        //----------------------------------------------------
                        //今近くにあるブロック内にいるユニットと衝突判定する
                        //----------------------------------------------------
                        int EnemyID = mBattleManager.GetEnemyHitMapID( mCheckBlock[ j ], k );	// 近くにあるブロック内の敵のＩＤを取得する

                        // Ground player units ignore aerial enemies entirely: no engagement and no
                        // separation.
                        if ( mBattleManager.GetEnemyUnit( EnemyID ).GetArmyType() == eARMY_TYPE.eAERIAL )				//   空兵の場合
					    {
						    continue;
					    }

                        Vector2 vTargetPos = mBattleManager.GetEnemyUnit( EnemyID ).GetNowPosition();			//     近くにいる敵のＰＯＳを取得

                        float fCollSub = 0.0f;

                        // On overlap, the out value fCollSub is used further down: its square root
                        // plus one becomes the nudge length.
                        if ( CollisionUtil.FastCircleCircleIntersect( vPos,
                                                                      mArmyParamData.paramObjectHitRange,
                                                                      vTargetPos,
                                                                      mBattleManager.GetEnemyUnit( EnemyID ).GetObjHitRange(),
                                                                      out fCollSub ) == true )  // 衝突しているかチェック
                        {
                            // 敵が衝突している場合

                            Vector2 dir = new Vector2( 0.0f, 0.0f );
                            // dir points from the enemy toward this unit, so adding it moves the
                            // unit away from the enemy.
                            dir.x = vPos.x - vTargetPos.x;
                            dir.y = vPos.y - vTargetPos.y;

                            dir.Normalize();													// 衝突している敵のＰＯＳを使って、敵のいる方向を取得　取得したベクトルを正規化

                            // The dot product of dir with the heading is negative when the enemy
                            // lies on the side the unit is facing. For example, heading (1,0) with
                            // the enemy at +x gives dir (-1,0) and a dot of -1, so the unit
                            // engages.
                            float fInnerVal = Vector2.Dot( dir, mPosVec );

                            //----------------------------------------------------
                            // 衝突しているユニットを後ろにもどす
                            //----------------------------------------------------
                            if ( fInnerVal < 0 )												// 前向きのベクトルだったら
                            {
                                // Engaging sets a soldier target and clears the general and boss
                                // IDs. Returning at once means no other neighbour is examined in
                                // this call.
                                mTargetType = eCHOICE_TYPE.eSOLDIER;							// 兵隊のユニット	or 大将軍

                                mUnitState = eUNIT_STATE.eSTATE_BATTLE;							// プレイヤーを戦闘ステータスに切り替える

                                mTargetUnitID	 = EnemyID;
                                mTargetGeneralID = -1;
                                mTargetBossID	 = -1;

                                mTargetPeak = false;

                                mLockTarget = true;												// ターゲットをロック

                                return;
                            }
                            else																// 今回と後ろ向きだったら(衝突しているポジションに向かって移動する)
                            {
                                // Enemies with either avoid AI type are never pushed against; an
                                // overlap with one from behind leaves the unit where it is.
                                if ( mBattleManager.GetEnemyUnit( EnemyID ).GetEnemyAIType() != eSPECIAL_ENEMY_TYPE.eAVOID_TYPE &&
                                     mBattleManager.GetEnemyUnit( EnemyID ).GetEnemyAIType() != eSPECIAL_ENEMY_TYPE.eAVOIDEX_TYPE )
                                {
                                    // For example, fCollSub 4 gives a shift of 2 + 1 = 3. With a
                                    // step length of 2 and mExAuraSpeed 1, the cap cuts it to 2.
                                    float	fMoveValue = Mathf.Sqrt( fCollSub ) + 1;			// 移動限界を少し広がるために+1する

                                    if ( fMoveValue > fMoveSub * mExAuraSpeed )					// 必要な移動値　最大移動値よりも超えたら
                                    {
                                        fMoveValue = fMoveSub * mExAuraSpeed;					// 最大移動値を設定
                                    }

                                    // dir was normalised above, so scaling it by fMoveValue makes
                                    // the shift exactly fMoveValue long.
                                    dir *= fMoveValue;

                                    Vector3 vTmpMove = new Vector3( dir.x, dir.y, 0.0f );

                                    // Only the transform moves; vPos keeps its old value for the
                                    // remaining neighbour tests.
                                    transform.localPosition += vTmpMove;

                                    i++;

                                    if ( i > 5 )												// 微調整回数５以上になったら
                                    {
                                        return;													//   処理終了
                                    }

                                }			// avoidでないなら
                            }			// 衝突ポジションを進む
                        }			// 当り判定ある場合
                    }			// 近くのブロック内にいる敵の数分処理する
                }			// 近くのブロック処理
            }
            else																				// 味方がやられるのを防ぐ
            {
                // Non-player branch: spreads enemy-list units apart so they do not stack on one
                // another.
                Vector2 vPos = GetNowPosition();												// 自分自身の現在位置を取得

                bool bAvoidFlag = false;

                // This unit looks up its own entry in the enemy list by mUnitID to learn whether
                // it is aerial. Aerial units then separate only from aerial units, and ground
                // units only from ground units.
                if ( mBattleManager.GetEnemyUnit( mUnitID ).GetArmyType() == eARMY_TYPE.eAERIAL )				// 航空兵種だったなら
                {
                    bAvoidFlag = true;
                }

                for ( int j = 0; j < MAX_CHECK_BLOCK; j++ )										// 最大MAX_CHECK_BLOCK回ループする
                {
                    if ( mCheckBlock[ j ] == -1 )												// 自身のブロック番号が-1だったら
                    {
                        continue;																//   このブロックは飛ばす
                    }


                    for ( int k = 0; k < mBattleManager.GetEnemyHitMapCount( mCheckBlock[ j ] ); k++ )	// 自身のブロック番号の中に含まれている敵と排斥処理
                    {
                        int EnemyID = mBattleManager.GetEnemyHitMapID( mCheckBlock[ j ], k );

                        // Its own ID appears in the same hit map, so it is skipped to avoid
                        // pushing against itself.
                        if ( EnemyID != mUnitID )
                        {
                            if ( bAvoidFlag == true )
                            {
                                if ( mBattleManager.GetEnemyUnit( EnemyID ).GetArmyType() != eARMY_TYPE.eAERIAL )
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                if ( mBattleManager.GetEnemyUnit( EnemyID ).GetArmyType() == eARMY_TYPE.eAERIAL )
                                {
                                    continue;
                                }
                            }

                            // Outside arena mode, a ranged unit that is already fighting is passed
                            // over, so it is not shoved out of its firing spot.
                            if ( mArenaMode == false )											// アリーナモードじゃない場合
                            {
                                if ( mBattleManager.GetEnemyUnit( EnemyID ).IsBattle() == true )	// 戦闘中のユニットで
                                {
                                    if ( mBattleManager.GetEnemyUnit( EnemyID ).GetAttackType() == eATTACK_TYPE.eLONG_ATTACK )				//   遠距離だった場合
                                    {
                                        continue;												//     スルー
                                    }
                                }
                            }

                            Vector2 vTargetPos = mBattleManager.GetEnemyUnit( EnemyID ).GetNowPosition();			// ターゲットのポジションを取得


                            float fCollSub = 0.0f;

                            //----------------------------------------------------
                            // ターゲットの敵と味方と衝突判定
                            //----------------------------------------------------
                            if ( CollisionUtil.FastCircleCircleIntersect( vPos,
                                                                          mArmyParamData.paramObjectHitRange,
                                                                          vTargetPos,
                                                                          mBattleManager.GetEnemyUnit( EnemyID ).GetObjHitRange(),
                                                                          out fCollSub ) == true )	// 衝突しているユニットがあったら
                            {

                                Vector2 dir = new Vector2( 0.0f, 0.0f );						// ベクトル
                                dir.x = vPos.x - vTargetPos.x;
                                dir.y = vPos.y - vTargetPos.y;

                                dir.Normalize();
                                // The push length is fixed at 0.75 of a step, whatever the overlap
                                // depth. For example, a step of 2 with mExAuraSpeed 1 always
                                // pushes 1.5.
                                dir *= fMoveSub * mExAuraSpeed * 0.75f;

                                // Unlike the player branch, vPos is advanced here, so later
                                // neighbours are tested against the moved position.
                                vPos += dir;

                                Vector3 vTmpMove = new Vector3( dir.x, dir.y, 0.0f );

                                transform.localPosition += vTmpMove;

                                i++;

                                if ( i > 5 )													// 微調整回数５以上になったら
                                {
                                    return;														//   処理終了
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Snaps a unit that overlaps a hit-enabled general onto that general's rim. A non-player unit
    /// also locks onto the general as its battle target; a player unit is only repositioned.
    /// </summary>
    protected void GeneralHitCheck()
    {
        if ( mUnitHitEnable == false )															// ユニットヒット不可フラグ
        {
            return;																				//   抜ける
        }

        // Under the unity flag, generals are ignored completely: no snapping and no targeting.
        if ( mAdditionalTypeFlag[ ( int )eADDITIONAL_TYPE.eADDITIONAL_UNITY ] == true )			// 結束フラグ
        {
            return;																				//   大将軍無視
        }

        // 衝突チェック
        if ( mCheckHit						== false	&&
             mUnitState						!= eUNIT_STATE.eSTATE_BATTLE	&&
             mUnitState						!= eUNIT_STATE.eSTATE_PUSH_BACK )
        {
            Vector2 vPos = GetNowPosition();

            // The loop index selects from the battle manager's list of hit-enabled generals.
            // NormalID indexes GetGeneralUnit, while the stored target uses that general's own
            // GetID().
            for ( int j = 0; j < mBattleManager.GetGeneralHitEnableCount(); j++ )				// 大将軍の衝突判定可能な数
            {
                int	NormalID		= mBattleManager.GetGeneralHitEnableID( j );				// 取得

                Vector2	vTargetPos	= mBattleManager.GetGeneralUnit( NormalID ).GetNowPosition();

                float	fObjRange	= mBattleManager.GetGeneralUnit( NormalID ).GetObjHitRange();
                float	fCollSub	= 0.0f;

                Vector2 dir = new Vector2( 0.0f, 0.0f );

                if ( CollisionUtil.FastCircleCircleIntersect( vPos,
                                                              mArmyParamData.paramObjectHitRange,
                                                              vTargetPos,
                                                              fObjRange,
                                                              out fCollSub ) == true )			// ここは　大将軍と衝突しているかチェック
                {

                    dir.x = vPos.x - vTargetPos.x;
                    dir.y = vPos.y - vTargetPos.y;

                    dir.Normalize();
                    // The unit is placed exactly at the sum of both hit ranges from the general's
                    // centre, along the line toward the unit. For example, radii 1 and 3 put it 4
                    // away.
                    dir *= mArmyParamData.paramObjectHitRange + fObjRange;						// 角度と射程距離で今のポジションを計算

                    // The new position has z set to 0. Because vPos is not updated, a unit
                    // overlapping several generals ends up placed by the last one in the list.
                    Vector3 vTmpMove = new Vector3( dir.x + vTargetPos.x, dir.y + vTargetPos.y, 0.0f );	// 目標ポジションを出す

                    transform.localPosition = vTmpMove;											// 目標ポジションからずらして表示

                    if ( mPlayerFlag == false )													// プレイヤーじゃないなら
                    {
                        mTargetUnitID		= -1;
                        mTargetGeneralID	= mBattleManager.GetGeneralUnit( NormalID ).GetID();
                        mTargetBossID		= -1;

                        mTargetType			= eCHOICE_TYPE.eGENERAL;						// 大将軍のターゲットとして 

                        mUnitState			= eUNIT_STATE.eSTATE_BATTLE;					// ユニットのステータスを戦闘状態に切り替える

                        // BattleTarget adds mBlockObjRange to the general's hit range, so this
                        // widens the distance at which the unit still counts as touching the
                        // general.
                        mBlockObjRange		= BLOCK_LINE_DIST;								// 大将軍と接触していて止まっている時のブロック上での移動檻をセット
                        mLockTarget			= true;											// ターゲットロック

                    }
                }
            }
        }
    }

    //----------------------------------------------------
    // ノックバック中かどうか
    //----------------------------------------------------
    public void SetPush( Vector2 vPos, float fPow, bool bPush = false )
    {
        // Starts a knockback away from vPos. mPushVec points from the source to this unit, and
        // mPosVec faces back toward the source. If vPos equals the unit's position, Unity's
        // Normalize leaves mPushVec at zero.
        mContinuePush = bPush;

        mPushVec.x = transform.localPosition.x - vPos.x;
        mPushVec.y = transform.localPosition.y - vPos.y;

        mPushVec.Normalize();

        mPosVec = -mPushVec;

        mPushSpeed  = fPow;
        // mPushSub is the push power divided by KNOCK_BACK_UNIT_VAL. For example, with a
        // KNOCK_BACK_UNIT_VAL of 5, fPow 10 gives 2.
        mPushSub    = mPushSpeed / KNOCK_BACK_UNIT_VAL;

        // Every lock, target, order and impediment ID is cleared, so after the knockback the unit
        // has to choose a new target.
        mLockTarget			= false;															// ロックオン解除
        mLockTouchTarget    = false;
        mPeakMoveFlag		= false;															// 道の移動フラグを解除
        mTargetPeak			= false;															// ポイントターゲットを解除

        mTargetUnitID		= -1;																// ターゲット情報を解除
        mTargetGeneralID	= -1;
        mTargetBossID		= -1;

        mTargetOrderUnitID		= -1;															// ターゲットオーダーを外す
        mTargetOrderGeneralID	= -1;
        mTargetOrderBossID		= -1;

        mImpedimentUnitID		= -1;															// 妨害者を外す
        mImpedimentGeneralID	= -1;
        mImpedimentBossID		= -1;

        // A dead unit keeps its death state and plays no damage animation, but its targets are
        // still cleared above.
        if ( mUnitState != eUNIT_STATE.eSTATE_DEATH )											// 死亡時以外
        {
            mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_DAMAGE01, mPosVec );					//   やられた時のアニメーションにしてやられたエフェクトを出す
            mUnitState = eUNIT_STATE.eSTATE_PUSH_BACK;											//   状態をやられた状態に切り替え
        }
    }
    /// <summary>
    /// Reports whether the unit is currently being knocked back.
    /// </summary>
    public bool IsPushBackState()
    {
        bool bFlag = false;

        if ( mUnitState == eUNIT_STATE.eSTATE_PUSH_BACK )										// ノックバック状態を切りかえる
        {
            bFlag = true;
        }

        return bFlag;
    }

    /// <summary>
    /// Switches the unit to waypoint travel. It resets the bridge, peak and move-value picks to -1
    /// and clears impediments before PeakMove chooses a route.
    /// </summary>
    protected void PeakMoveTargetSetting()
    {
        mTargetPeak = true;																		// 道ターゲットを有効に

        mBridgeNo = -1;																			// 最短距離にある道情報を初期化
        mPeakNo = -1;
        mPeakMoveVal = -1;

        mImpedimentUnitID	= -1;																// 妨害者を抹消
        mImpedimentGeneralID = -1;
        mImpedimentBossID	= -1;

        // If ForceBattleCheck(false) returns true, PeakMove is not called, and the unit keeps
        // mTargetPeak set with no route chosen.
        if ( ForceBattleCheck( false ) == false )												// 強制戦闘フラグチェック
        {
            PeakMove();																			// 道の移動を開始
        }
    }

    /// <summary>
    /// Takes one step toward the current goal. Before the end of the route (mEndPeak false), the
    /// goal is the stored point mPosPointX/Y. After it, the goal is the live target, tried in the
    /// order unit, general, boss, and each living target's position is copied into the stored
    /// point.
    /// </summary>
    protected void PointMoveTarget()
    {
        Vector2 tmpPoint = new Vector2();

        float fTargetRange = 0.0f;

        if ( mEndPeak == false )																// 終着点まで移動していない
        {
            tmpPoint.x = mPosPointX;															// ポイントを目標にする
            tmpPoint.y = mPosPointY;
        }
        else																					// 終着点まで移動していて、目標へ向かう
        {
            bool bFlag = false;

            // A unit target ID refers to the enemy list for a player unit and to the player list
            // for a CPU unit.
            if ( mTargetUnitID >= 0 )															// 目標が存在する
            {
                if ( mPlayerFlag == true )														// 味方
                {
                    if ( mBattleManager.GetEnemyUnit( mTargetUnitID ).IsDeath() == false )		// 目標が生存しているかチェック
                    {
                        tmpPoint = mBattleManager.GetEnemyUnit( mTargetUnitID ).GetNowPosition();	// 目標のポジションを取得

                        mPosPointX = tmpPoint.x;															// 座標を更新
                        mPosPointY = tmpPoint.y;

                        fTargetRange = mBattleManager.GetEnemyUnit( mTargetUnitID ).GetObjHitRange();

                        bFlag = true;
                    }
                }
                else																			// 敵
                {
                    if ( mBattleManager.GetPlayerUnit( mTargetUnitID ).IsDeath() == false )		// 目標が生存しているかチェック
                    {
                        tmpPoint = mBattleManager.GetPlayerUnit( mTargetUnitID ).GetNowPosition();	// 目標のポジションを取得

                        mPosPointX = tmpPoint.x;															// 座標を更新
                        mPosPointY = tmpPoint.y;

                        fTargetRange = mBattleManager.GetPlayerUnit( mTargetUnitID ).GetObjHitRange();

                        bFlag = true;
                    }
                }
            }

            // The general is tried only when there is no unit target or that unit is dead; the
            // boss is tried only after that.
            if ( bFlag == false )
            {
                if ( mTargetGeneralID >= 0 )													// 目標が存在する
                {
                    if ( mBattleManager.GetGeneralUnit( mTargetGeneralID ).IsDeath() == false )	// 目標が生存しているかチェック
                    {
                        tmpPoint = mBattleManager.GetGeneralUnit( mTargetGeneralID ).GetNowPosition();	// 目標のポジションを取得

                        mPosPointX = tmpPoint.x;															// 座標を更新
                        mPosPointY = tmpPoint.y;

                        fTargetRange = mBattleManager.GetGeneralUnit( mTargetGeneralID ).GetObjHitRange();

                        bFlag = true;
                    }
                }
            }

            if ( bFlag == false )
            {
                if ( mTargetBossID >= 0 )														// 目標が存在する
                {
                    if ( mBattleManager.GetBossUnit( mTargetBossID ).IsDeath() == false )		// 目標が生存しているかチェック
                    {
                        tmpPoint = mBattleManager.GetBossUnit( mTargetBossID ).GetNowPosition();		// 目標のポジションを取得

                        mPosPointX = tmpPoint.x;															// 座標を更新
                        mPosPointY = tmpPoint.y;

                        fTargetRange = mBattleManager.GetBossUnit( mTargetBossID ).GetObjHitRange();

                        bFlag = true;
                    }
                }
            }

            // With no living target left, waypoint mode is dropped and the unit does not move this
            // step.
            if ( bFlag == false )																// 目標が居なくなったら
            {
                mTargetPeak = false;															// ターゲット状態解除
                return;																			// 抜ける
            }

        }

        // z is saved so the snap onto a waypoint further down keeps the unit's depth.
        float	z = transform.localPosition.z;

        // If the unit already stands on the point, the zero vector stays zero after Normalize, and
        // the step below moves nothing.
        mPosVec.x = mPosPointX - transform.localPosition.x;
        mPosVec.y = mPosPointY - transform.localPosition.y;

        mPosVec.Normalize();

        //----------------------------------------------------
        // 向いている方向へ移動値を移動
        //----------------------------------------------------
        float fTargetVal = 0.0f;

        float fMoveSpeed    = 1.0f;													// 移動速度

        // Rush multiplies the step by move_rate; otherwise the factor is 1.
        if ( mIsRush == true )															// 一時発動
        {
            fMoveSpeed = dataContainer.TrooperParam.move_rate;	// 移動速度
        }

        //----------------------------------------------------
        // ＧＶＧ用の速度加減値調整
        //----------------------------------------------------
        float fMoveSub = GetGvgMoveUp( mArmyParamData.paramMoveSpeed );

        //----------------------------------------------------
        // 移動速度上昇値調整
        //----------------------------------------------------
        fMoveSub = GetExSkillMove( fMoveSub );

        // For example, a step of 2, mExAuraSpeed 1.5 and no rush give a move of 3 along the
        // heading.
        float	fMove = fMoveSub * mExAuraSpeed * fMoveSpeed;									// 移動値

        Vector3 vTmpMove = new Vector3( mPosVec.x * fMove, mPosVec.y * fMove, 0 );

        transform.localPosition += vTmpMove;

        // mRushTime accumulates the distance covered, not elapsed time.
        mRushTime += Mathf.Sqrt( vTmpMove.x * vTmpMove.x + vTmpMove.y * vTmpMove.y );

        //----------------------------------------------------
        // ポイント衝突判定
        //----------------------------------------------------
        Vector2 tmpMyPoint = new Vector2( transform.localPosition.x, transform.localPosition.y );

        // While following waypoints, the arrival radius is one step's length and fTargetRange
        // stays 0, so a point counts as reached once the unit is within roughly one step of it. At
        // the route's end, the unit's attack range and the target's hit range are used instead.
        float fHitRange = fMoveSub * mExAuraSpeed * fMoveSpeed;

        if ( mEndPeak == true )															// 終着点の場合
        {
            fHitRange = mArmyParamData.paramAttackRange;								//   攻撃射程に合わせて補正
        }

        if ( CollisionUtil.FastCircleCircleIntersect( tmpMyPoint,
                                                      fHitRange,
                                                      tmpPoint,
                                                      fTargetRange,
                                                      out fTargetVal ) == true )		// 衝突しているかチェック
        {
            // On arrival at an intermediate point, the unit snaps exactly onto it and PeakMove
            // picks the next one. At the final point, waypoint mode ends. If neither flag is set,
            // arrival changes nothing.
            if ( mNextPeak == true )													// 次のポイントに進む場合
            {
                transform.localPosition = new Vector3( mPosPointX, mPosPointY, z );		// ポイントからずらして表示

                PeakMove();
            }
            else if ( mEndPeak == true )												// 終着点の場合
            {
                mTargetPeak = false;													// ターゲット行動状態を解除
            }
        }
    }

    //----------------------------------------------------
    // 壁衝突判定
    //----------------------------------------------------
    protected void MoveHitCheck()
    {
        // Keeps the unit out of hole obstacles. A broad test against bounding circles comes first,
        // then a test against the edges of each hit hole's outline. Edges the unit is moving into
        // push it back out, and afterwards the path logic is restarted.
        bool bPush = false;

        if ( mUnitState == eUNIT_STATE.eSTATE_PUSH_BACK )										// ノックバック中
        {
            return;
        }

        //----------------------------------------------------
        // １つ前のポジションを取得
        //----------------------------------------------------
        Vector2 vBeforePos  = new Vector2( mBeforePosX, mBeforePosY );

        //----------------------------------------------------
        // 現在のポジションを取得
        //----------------------------------------------------
        Vector2 vPos = new Vector2( transform.localPosition.x, transform.localPosition.y );

        //----------------------------------------------------
        // 移動量がほぼ０だったら処理を行わない
        //----------------------------------------------------
        float fDist = Vector2.Distance( vBeforePos, vPos );

        // Movement shorter than 0.1 since the last recorded position (mBeforePosX/Y) skips the
        // whole check and leaves mCheckHit as it was.
        if ( fDist < 0.1f )																		// チェック
        {
            return;																				// 抜ける
        }

        // mCheckHit is reset here and set again only if an edge is found that the unit is moving
        // into.
        mCheckHit = false;

        // Each circle entry is a list of radius, x and y. The point entry at the same index holds
        // the hole's vertices as comma-separated strings, with fields 1 and 2 as the position and
        // fields 3 and 4 as the edge normal.
        ArrayList   listPoint   = mBattleManager.GetListPoint();								// 点取得
        ArrayList   listCircle  = mBattleManager.GetListCircle();								// 丸取得

        //----------------------------------------------------
        // 進んだ移動ベクトルを計算
        //----------------------------------------------------
        Vector2 advanceMoveVec = new Vector2( vPos.x - vBeforePos.x, vPos.y - vBeforePos.y );	// 目標ポジションと自身の前フレームポジションを使って進んだ移動ベクトルを出す
        advanceMoveVec.Normalize();

        //----------------------------------------------------
        // ハジかれる衝突判定
        //----------------------------------------------------
        float fLimt = mArmyParamData.paramObjectHitRange;										// 円の当たり判定サイズ

        // Broad phase: collects the indices of hole circles that overlap the unit's circle.
        int[] iHitCircleIndex = new int[ listCircle.Count ];
        int   iHitCount = 0;

        for ( int i = 0; i < listCircle.Count; i++ )
        {
            ArrayList tmpCircle = ( ArrayList )listCircle[ i ];

            Vector2 holePos = new Vector2( ( float )tmpCircle[ 1 ], ( float )tmpCircle[ 2 ] );
            float fCollSub = 0.0f;

            if ( CollisionUtil.FastCircleCircleIntersect( vPos, fLimt, holePos, ( float )tmpCircle[ 0 ], out fCollSub ) == true )	// 穴があるかチェック
            {
                iHitCircleIndex[ iHitCount ] = i;

                iHitCount++;
            }
        }

        if ( iHitCount == 0 )
        {
            return;
        }

        // The narrow phase keeps at most two edges, along with their endpoints and normals.
        Vector2[] veclCross     = new Vector2[ 2 ];
        Vector2[] vecFirstPos   = new Vector2[ 2 ];
        Vector2[] vecSecondPos  = new Vector2[ 2 ];
        int j = 0;

        for ( int i = 0; i < iHitCount; i++ )
        {
            ArrayList tmpPoint = ( ArrayList )listPoint[ iHitCircleIndex[ i ] ];

            for ( int k = 0; k < tmpPoint.Count; k++ )
            {
                string[] tmp = tmpPoint[ k ].ToString().Split( ',' );
                // The modulo joins the last vertex back to the first, which closes the outline.
                string[] tmp2 = tmpPoint[ ( k + 1 ) % tmpPoint.Count ].ToString().Split( ',' );

                Vector2 tmpPos      = new Vector2( float.Parse( tmp[ 1 ] ), float.Parse( tmp[ 2 ] ) );						// 線分の始点を取得
                Vector2 tmpSecondPos = new Vector2( float.Parse( tmp2[ 1 ] ), float.Parse( tmp2[ 2 ] ) );					// 線分の終点を取得

                if ( CollisionUtil.LineCircleIntersect( tmpPos, tmpSecondPos, vPos, fLimt ) == true )						// 線分が丸に衝突しているかチェック
                {
                    vecFirstPos[ j ]  = tmpPos;
                    vecSecondPos[ j ] = tmpSecondPos;

                    veclCross[ j ].x  = float.Parse( tmp[ 3 ] );															// 垂直ベクトルを取得
                    veclCross[ j ].y  = float.Parse( tmp[ 4 ] );

                    // An edge is kept only if the unit is moving against its normal. For example,
                    // normal (0,1) while moving (0,-1) gives -1 and the edge is kept; moving (0,1)
                    // gives +1 and the edge is ignored.
                    float fInnerVal = Vector2.Dot( veclCross[ j ], advanceMoveVec );										// 垂直ベクトルと移動ベクトル内積をとる　前ベクトルだったら

                    if ( fInnerVal < 0 )																					// 前向きベクトルかどうか
                    {
                        j++;																								// 前向きだったら

                        // Once two facing edges are found, both the edge loop and the hole loop
                        // stop.
                        if ( j == 2 )																						// ２つ線分と衝突してたら
                        {
                            break;																							//   抜ける
                        }
                    }
                }
            }

            if ( j == 2 )
            {
                break;
            }
        }

        // Overlapping a hole circle without moving into any edge leaves the position untouched.
        if ( j == 0 )
        {
            return;
        }

        mCheckHit = true;

        int iHit = 0;
        for ( int i = 0; i < j; i++ )
        {
            // 交点の計算
            Vector2 vPosInter = new Vector2();

            // vPos is refreshed because the previous edge may already have moved the unit.
            vPos.x = transform.localPosition.x;
            vPos.y = transform.localPosition.y;

            // 線分の先の座標
            Vector2 vecFirstPos_Target = new Vector2();
            // The probe runs from the unit's centre a distance fLimt against the edge normal. If
            // it crosses the edge, the crossing point plus normal times fLimt leaves the unit
            // exactly one radius off the edge. For example, edge y=0 with normal (0,1), fLimt 1
            // and the unit at (5,0.4) puts the unit at (5,1).
            vecFirstPos_Target = veclCross[ i ];
            vecFirstPos_Target *= -fLimt;
            vecFirstPos_Target.x += transform.localPosition.x;
            vecFirstPos_Target.y += transform.localPosition.y;

            // 線分と線分の交差判定
            if ( CollisionUtil.LineLineIntersect( vPos, vecFirstPos_Target, vecFirstPos[ i ], vecSecondPos[ i ], out vPosInter ) == true )	// 線分と線分が交差しているかチェック
            {
                vPosInter.x += veclCross[ i ].x * fLimt;
                vPosInter.y += veclCross[ i ].y * fLimt;

                Vector3 vTmpMove = new Vector3( vPosInter.x, vPosInter.y, 0 );

                transform.localPosition = vTmpMove;

                iHit++;

                bPush = true;
            }
        }

        Vector2 holeCross = new Vector2( 0, 0 );
        // Fallback when no probe crossed an edge: the unit is pushed away from the closest
        // recorded edge endpoint.
        if ( iHit == 0 )
        {
            float fSaveLength = float.MaxValue;
            Vector2 closePos = new Vector2();

            for ( int i = 0; i < j; i++ )
            {
                float fDistance1 = CollisionUtil.FastDistance( vPos, vecFirstPos[ i ] );		// 交差したときのポイント終点と始点のどちらが近いか
                float fDistance2 = CollisionUtil.FastDistance( vPos, vecSecondPos[ i ] );

                if ( fSaveLength > fDistance1 )													// 終点と始点で近い点を記録する
                {
                    fSaveLength = fDistance1;
                    closePos = vecFirstPos[ i ];
                }

                if ( fSaveLength > fDistance2 )													// 終点と始点で近い点を記録する
                {
                    fSaveLength = fDistance2;
                    closePos = vecSecondPos[ i ];
                }

                holeCross += veclCross[ i ];													// 接触した穴の垂直ベクトルを足す
            }

            // With one edge, the push runs from the closest endpoint toward the unit. With two
            // edges, it runs along their summed normals; for example, (0,1) and (1,0) give roughly
            // (0.707,0.707).
            if ( j < 2 )																		// 未だ未確定の場合は衝突地点→座標方向に進む
            {
                holeCross.x = vPos.x - closePos.x;
                holeCross.y = vPos.y - closePos.y;

                holeCross.Normalize();
            }
            else																				// 確定してる場合は、垂直ベクトルを使う
            {
                holeCross.Normalize();
            }

            // The push length is the radius minus the distance to that endpoint. For example, a
            // radius of 1 and a distance of 0.3 push the unit 0.7.
            float fRange = fLimt - Vector2.Distance( vPos, closePos );							// 既にめり込んでる距離分奥に押し出します

            holeCross *= fRange;

            Vector3 vTmpMove = new Vector3( holeCross.x, holeCross.y, 0 );

            transform.localPosition += vTmpMove;

            bPush = true;
        }

        //------------------------------------------
        // ユニット衝突判定
        //------------------------------------------
        if( mUnitState == eUNIT_STATE.eSTATE_MOVE &&											// 移動中であり
            mTargetPeak == false )																// ターゲットピースではない
        {
            PeakMoveTargetSetting();
        }
        else if ( bPush == true )																// それでも押し出された時は
        {
            if ( mPeakMoveFlag == true )														// ピース移動中
            {
                PeakMoveSetting();																//   ピース処理を再度行う
            }
            else if ( mTargetPeak == true )														// ピース目的地まで行く時
            {
                PeakMoveTargetSetting();														//   ピース処理を再度行う
            }
        }
    }

    //----------------------------------------------------
    // 決められた位置に移動
    //
    // ret -1 目標を見失う
    // ret  0 まだ目標まで移動中
    // ret  1 目標の1射程範囲まで移動した
    //----------------------------------------------------
    protected int MoveToTarget()
    {
        // Any other animation must finish before the run animation starts. Until then the method
        // returns 0 without moving.
        if ( mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_MOVE )							// 移動中じゃないなら
        {
            if ( mUnitAnim.IsAnimEnd() == true )												// アニメーション最後まで終わったなら
            {
                mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_MOVE, mPosVec );					//   走り与えてやる
            }
            else																				// 移動アニメーションへ移行途中だったら
            {
                return 0;																		//   抜ける
            }
        }

        //----------------------------------------------------
        // ゲームループ中に目標が消えたときの対策
        //----------------------------------------------------
        if ( mTargetUnitID		== -1 &&
             mTargetGeneralID	== -1 &&
             mTargetBossID		== -1 )
        {
            // With no target of any kind, the locks and waypoint mode are dropped and -1 tells the
            // caller the target is gone.
            mLockTarget			= false;
            mLockTouchTarget	= false;
            mTargetPeak			= false;

            return -1;
        }

        //----------------------------------------------------
        // ターゲットが死亡していたら
        //----------------------------------------------------
        if ( mTargetUnitID >= 0 )																// 味方
        {
            if ( mPlayerFlag == true )
            {
                if ( mBattleManager.GetEnemyUnit( mTargetUnitID ).IsDeath() == true )
                {
                    mPeakMoveFlag	= false;												// ピース移動状態を切る
                    mTargetPeak		= false;
                    mNextPeak		= false;
                    mEndPeak		= false;

                    mLockTarget		= false;												// ロックオン解除
                    mLockTouchTarget = false;

                    mTargetUnitID	= -1;													// 各ＩＤを初期化
                    mTargetGeneralID = -1;
                    mTargetBossID	= -1;

                    return -1;
                }
            }
            else
            {
                if ( mBattleManager.GetPlayerUnit( mTargetUnitID ).IsDeath() == true )
                {
                    mPeakMoveFlag	= false;												// ピース移動状態を切る
                    mTargetPeak		= false;
                    mNextPeak		= false;
                    mEndPeak		= false;

                    mLockTarget		= false;												// ロックオン解除
                    mLockTouchTarget = false;
                    mTargetPeak		= false;

                    mTargetUnitID	= -1;													// 各ＩＤを初期化
                    mTargetGeneralID = -1;
                    mTargetBossID	= -1;

                    return -1;
                }
            }
        }
        else if ( mTargetGeneralID >= 0 )														// 大将軍
        {
            if ( mBattleManager.GetGeneralUnit( mTargetGeneralID ).IsDeath() == true )
            {
                mPeakMoveFlag	= false;														// ピース移動状態を切る
                mTargetPeak		= false;
                mNextPeak		= false;
                mEndPeak		= false;

                mLockTarget		= false;														// ロックオン解除
                mLockTouchTarget = false;

                mTargetUnitID	= -1;															// 各ＩＤを初期化
                mTargetGeneralID = -1;
                mTargetBossID	= -1;

                return -1;
            }
        }
        else if ( mTargetBossID >= 0 )															// ボス
        {
            if ( mBattleManager.GetBossUnit( mTargetBossID ).IsDeath() == true )
            {
                mPeakMoveFlag	= false;														// ピース移動状態を切る
                mTargetPeak		= false;
                mNextPeak		= false;
                mEndPeak		= false;

                mLockTarget		= false;														// ロックオン解除
                mLockTouchTarget = false;
                mTargetPeak		= false;

                mTargetUnitID	= -1;															// 各ＩＤを初期化
                mTargetGeneralID = -1;
                mTargetBossID	= -1;

                return -1;
            }
        }

        //----------------------------------------------------
        // ターゲットへの移動処理
        //----------------------------------------------------
        if ( mTargetPeak == true )																// ポイント移動系
        {
            // Waypoint travel runs through PointMoveTarget and always reports 0, even when that
            // call finishes the route.
            PointMoveTarget();

            return 0;
        }

        //----------------------------------------------------
        // ターゲットへの移動処理
        //----------------------------------------------------
        Vector2 tmpMyPoint = new Vector2( transform.localPosition.x, transform.localPosition.y );	// 自分自身の現在ポジションを取得

        Vector2 tmpPoint = new Vector2();
        float fTargetRange = 0.0f;

        if ( mTargetUnitID >= 0 )																// 味方
        {
            if ( mPlayerFlag == true )
            {
                tmpPoint = mBattleManager.GetEnemyUnit( mTargetUnitID ).GetNowPosition();		// 目標のポジションを取得
                fTargetRange = mBattleManager.GetEnemyUnit( mTargetUnitID ).GetObjHitRange();	// 目標射程
            }
            else
            {
                tmpPoint = mBattleManager.GetPlayerUnit( mTargetUnitID ).GetNowPosition();		// 目標のポジションを取得
                fTargetRange = mBattleManager.GetPlayerUnit( mTargetUnitID ).GetObjHitRange();	// 目標射程
            }
        }
        else if ( mTargetGeneralID >= 0 )														// 大将軍
        {
            tmpPoint = mBattleManager.GetGeneralUnit( mTargetGeneralID ).GetNowPosition();		// 目標のポジションを取得
            fTargetRange = mBattleManager.GetGeneralUnit( mTargetGeneralID ).GetObjHitRange();	// 目標射程
        }
        else if ( mTargetBossID >= 0 )															// ボス
        {
            tmpPoint = mBattleManager.GetBossUnit( mTargetBossID ).GetNowPosition();			// 目標のポジションを取得
            fTargetRange = mBattleManager.GetBossUnit( mTargetBossID ).GetObjHitRange();		// 目標射程
        }

        float fTargetVal = 0.0f;

        // The heading is updated before the range test, so the unit faces its target even when it
        // returns 1 without moving.
        mPosVec = ( tmpPoint - tmpMyPoint );													// 衝突判定をとる前に目標へ向けて移動ベクトルを作る
        mPosVec.Normalize();

        // Arrival uses mParamAttackRangeStart, while BattleTarget judges leaving with
        // paramAttackRange. The range for engaging and the range for staying can therefore differ.
        if ( CollisionUtil.FastCircleCircleIntersect( tmpMyPoint,
                                                      mParamAttackRangeStart,
                                                      tmpPoint,
                                                      fTargetRange,
                                                      out fTargetVal ) == true )				// 衝突しているかチェック
        {
            return 1;
        }

        Vector2 vMove = mPosVec;

        float fMoveSpeed = 1.0f;
        if ( mIsRush == true )																	// 一時発動
        {
            fMoveSpeed = dataContainer.TrooperParam.move_rate;		// 移動速度
        }

        //----------------------------------------------------
        // ＧＶＧ用の速度加減値調整
        //----------------------------------------------------
        float fMoveSub = GetGvgMoveUp( mArmyParamData.paramMoveSpeed );

        //----------------------------------------------------
        // 移動速度上昇値調整
        //----------------------------------------------------
        fMoveSub = GetExSkillMove( fMoveSub );

        // Same step formula as PointMoveTarget: adjusted speed times mExAuraSpeed times the rush
        // factor.
        vMove *= fMoveSub * mExAuraSpeed * fMoveSpeed;

        transform.localPosition += new Vector3( vMove.x, vMove.y, 0 );

        mRushTime += Mathf.Sqrt( vMove.x * vMove.x + vMove.y * vMove.y );

        return 0;
    }

    //----------------------------------------------------
    // バトルタイプ
    //----------------------------------------------------
    protected bool BattleTarget()
    {
        // Runs one step of an ongoing fight and returns false once this unit stops fighting its
        // target. On entry it marks the touch lock and restores the full object hit range.
        bool bRet = true;

        mLockTouchTarget = true;

        mArmyParamData.paramObjectHitRange = mParamMaxObjectHitRange;

        if ( mTargetUnitID == -1 &&																// 味方
             mTargetGeneralID == -1 &&																// 大将軍
             mTargetBossID == -1 )																	// ボス
        {
            // With no target, the fight ends only when the animation has finished or is in the
            // normal state. Otherwise it runs on with a zero position and zero HP.
            if ( mUnitAnim.IsAnimEnd() == true ||												// アニメーションが最後まで再生終了しているか
                 mUnitAnim.GetAnimState() == eANIMATION_STATE.eSTATE_NORMAL )					// アニメーションが存在しない場合
            {
                mArmyParamData.paramObjectHitRange = mParamMaxObjectHitRange;					// ゲームパラメータ調整フラグオフ

                mLockTarget			= false;													// ロックオンフラグをオフに
                mLockTouchTarget	= false;

                return false;
            }
        }

        //----------------------------------------------------
        // ターゲットのステータスを取得
        //----------------------------------------------------
        Vector2 tmpMyPoint = new Vector2( transform.localPosition.x, transform.localPosition.y );	// 自分自身の現在ポジションを取得

        Vector2 vTargetPos = new Vector2();
        float fObjectSub = 0.0f;
        int iTargetHp = 0;
        bool bDeathFlag = false;

        bool bPeakMove = false;

        // Target position, hit range, HP and death are gathered according to mTargetType. A
        // negative ID leaves the zero defaults in place.
        if ( mTargetType == eCHOICE_TYPE.eSOLDIER )												// 兵隊を攻撃する場合
        {
            if ( mTargetUnitID >= 0 )															// 味方の場合
            {
                if ( mPlayerFlag == true )														// 自分がプレイヤーの場合
                {
                    vTargetPos		= mBattleManager.GetEnemyUnit( mTargetUnitID ).GetNowPosition();// ターゲットのポジション情報を取得
                    fObjectSub		= mBattleManager.GetEnemyUnit( mTargetUnitID ).GetObjHitRange();
                    iTargetHp		= mBattleManager.GetEnemyUnit( mTargetUnitID ).GetHp();
                    bDeathFlag		= mBattleManager.GetEnemyUnit( mTargetUnitID ).IsDeath();

                    // A ranged player unit whose soldier target dies mid-attack searches for the
                    // nearest enemy through its own player-list entry. On success, the target data
                    // is read again below.
                    if ( bDeathFlag == true &&													// 目的のユニットが死亡で距離攻撃
                         mArmyParamData.paramAttackType == eATTACK_TYPE.eLONG_ATTACK &&
                         mUnitAnim.GetAnimState() == eANIMATION_STATE.eSTATE_ATTACK )
                    {
                        if( mBattleManager.GetPlayerUnit( mUnitID ).SearchClosestEnemy(true) == true )		// 近くの敵を探す
                        {
                            bPeakMove = true;
                        }
                    }
                }
                else																			// CPUの場合
                {
                    vTargetPos		= mBattleManager.GetPlayerUnit( mTargetUnitID ).GetNowPosition();// ターゲットのポジション情報を取得
                    fObjectSub		= mBattleManager.GetPlayerUnit( mTargetUnitID ).GetObjHitRange();
                    iTargetHp		= mBattleManager.GetPlayerUnit( mTargetUnitID ).GetHp();
                    bDeathFlag		= mBattleManager.GetPlayerUnit( mTargetUnitID ).IsDeath();
                }
            }
        }
        else if ( mTargetType == eCHOICE_TYPE.eGENERAL )										// 大将軍を攻撃する場合
        {
            if ( mTargetGeneralID >= 0 )														// 大将軍の場合
            {
                vTargetPos = mBattleManager.GetGeneralUnit( mTargetGeneralID ).GetNowPosition();// ターゲットのポジション情報を取得
                fObjectSub = mBattleManager.GetGeneralUnit( mTargetGeneralID ).GetObjHitRange();
                // The extra margin set by GeneralHitCheck keeps a unit stopped at a general
                // counted as in range.
                fObjectSub += mBlockObjRange;													// 衝突射程に檻分を足す

                iTargetHp = mBattleManager.GetGeneralUnit( mTargetGeneralID ).GetHp();
                bDeathFlag = mBattleManager.GetGeneralUnit( mTargetGeneralID ).IsDeath();
            }
        }
        else if ( mTargetType == eCHOICE_TYPE.eBOSS )											// ボスを攻撃する場合
        {
            if ( mTargetBossID >= 0 )															// ボスユニットだった場合
            {
                vTargetPos = mBattleManager.GetBossUnit( mTargetBossID ).GetNowPosition();		// ターゲットのポジション情報を取得
                fObjectSub = mBattleManager.GetBossUnit( mTargetBossID ).GetObjHitRange();

                iTargetHp = mBattleManager.GetBossUnit( mTargetBossID ).GetHp();
                bDeathFlag = mBattleManager.GetBossUnit( mTargetBossID ).IsDeath();

                if ( mPlayerFlag == true &&														// 目的のユニットが死亡で距離攻撃
                     bDeathFlag == true &&
                     mArmyParamData.paramAttackType == eATTACK_TYPE.eLONG_ATTACK &&
                     mUnitAnim.GetAnimState() == eANIMATION_STATE.eSTATE_ATTACK )
                {
                    if( mBattleManager.GetPlayerUnit( mUnitID ).SearchClosestBoss(true) == true )		// 近くのボスを探す
                    {
                        bPeakMove = true;
                    }
                }
            }
        }

        // Only soldier and boss targets can be replaced above, so only those two are read again.
        // The soldier read uses the enemy list because only player units search for a new one.
        if ( bPeakMove == true )																// 新しいターゲットの情報を取り直す
        {
            if ( mTargetType == eCHOICE_TYPE.eSOLDIER )											// 兵隊を攻撃する場合
            {
                if ( mTargetUnitID >= 0 )														// 味方の場合
                {
                    vTargetPos		= mBattleManager.GetEnemyUnit( mTargetUnitID ).GetNowPosition();// ターゲットのポジション情報を取得
                    fObjectSub		= mBattleManager.GetEnemyUnit( mTargetUnitID ).GetObjHitRange();
                    iTargetHp		= mBattleManager.GetEnemyUnit( mTargetUnitID ).GetHp();
                    bDeathFlag		= mBattleManager.GetEnemyUnit( mTargetUnitID ).IsDeath();
                }
            }
            else if ( mTargetType == eCHOICE_TYPE.eBOSS )										// ボスを攻撃する場合
            {
                if ( mTargetBossID >= 0 )														// ボスユニットだった場合
                {
                    vTargetPos = mBattleManager.GetBossUnit( mTargetBossID ).GetNowPosition();		// ターゲットのポジション情報を取得
                    fObjectSub = mBattleManager.GetBossUnit( mTargetBossID ).GetObjHitRange();

                    iTargetHp = mBattleManager.GetBossUnit( mTargetBossID ).GetHp();
                    bDeathFlag = mBattleManager.GetBossUnit( mTargetBossID ).IsDeath();
                }
            }
        }

        //----------------------------------------------------
        // 自身のユニットの攻撃タイプ別処理
        //----------------------------------------------------
        switch ( mArmyParamData.paramAttackType )
        {
            // 近距離攻撃
        case eATTACK_TYPE.eSHORT_ATTACK:
            // Short-range units fight through BattleTypeShortDistance with the gathered target
            // data.
            BattleTypeShortDistance( tmpMyPoint, vTargetPos, iTargetHp, fObjectSub, bDeathFlag );
            break;

            // 遠距離攻撃
        case eATTACK_TYPE.eLONG_ATTACK:
            BattleTypeLongDistance( tmpMyPoint, vTargetPos, iTargetHp, fObjectSub, bDeathFlag );
            break;

            // 特殊攻撃レンジ
        case eATTACK_TYPE.eSPECIAL_ATTACK:
            // Special-range units use close combat against soldiers and ranged combat against
            // generals and bosses.
            if ( mTargetType == eCHOICE_TYPE.eSOLDIER )											// 雑魚の場合は近距離
            {
                BattleTypeShortDistance( tmpMyPoint, vTargetPos, iTargetHp, fObjectSub, bDeathFlag );
            }
            else																			// それ以外は、遠距離
            {
                BattleTypeLongDistance( tmpMyPoint, vTargetPos, iTargetHp, fObjectSub, bDeathFlag );
            }
            break;
        }

        //----------------------------------------------------
        // 今追従してるターゲットを未だ狙ってるか
        //----------------------------------------------------
        float fTargetVal = 0.0f;

        // The fight is left when the target's HP is 0 or below, or when the unit's attack range no
        // longer reaches the target's hit range.
        if ( iTargetHp <= 0 ||																	// 体力が無い
             CollisionUtil.FastCircleCircleIntersect( tmpMyPoint,
                                                      mArmyParamData.paramAttackRange,
                                                      vTargetPos,
                                                      fObjectSub,
                                                      out fTargetVal ) == false )				// 衝突射程距離と攻撃射程距離
        {
            // A unit in the middle of an attack animation keeps its target until the swing ends.
            if ( mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_ATTACK )					// 攻撃中はスルー
            {
                if ( bDeathFlag == false )														// 死んでない
                {
                    if ( mPlayerFlag == true ||													// 自分がプレイヤーかチェック
                         mRaidFlag == true ||													// レイド戦かどうか
                         mArenaMode == true )													// アリーナモードかどうか
                    {
                        // Player units, and any unit in raid or arena mode, keep their target IDs
                        // and go back to moving, so they chase the target that slipped out of
                        // range.
                        mUnitState = eUNIT_STATE.eSTATE_MOVE;									// 移動状態に切り替える
                        ForceBattleCheck( false );												// 強制戦闘フラグチェック
                    }
                    else																		// CPUの場合
                    {
                        // Other CPU units give up a target that is still alive but out of range,
                        // and return false.
                        mTargetUnitID			= -1;											// 目標のＩＤを解除
                        mTargetGeneralID		= -1;
                        mTargetBossID			= -1;

                        mLockTarget				= false;										// ロックオンモードを解除
                        mLockTouchTarget		= false;										// 味方がロックオンしている状態を解除

                        mPlayerLockFlag			= false;										// 目的完了

                        mArmyParamData.paramObjectHitRange = mParamMaxObjectHitRange;			// 衝突範囲を戻す

                        bRet = false;
                    }
                }
                else	 																		// 目標が死んでいる場合
                {
                    // A dead target is released for every unit, and the method returns false.
                    mTargetUnitID			= -1;												// 目標のＩＤを解除
                    mTargetGeneralID		= -1;
                    mTargetBossID			= -1;

                    mLockTarget				= false;											// ロックオンモードを解除
                    mLockTouchTarget		= false;											// 味方がロックオンしている状態を解除

                    mPlayerLockFlag			= false;											// 目的完了

                    mArmyParamData.paramObjectHitRange = mParamMaxObjectHitRange;				// 衝突範囲を戻す

                    bRet = false;

                }
            }
        }

        // true means the unit still holds its target for the next step.
        return bRet;
    }

}
