/*
 * Drives a unit's special melee actions in battle: the cavalry rush, the lancer counter, UR aura
 * effects, avoidance rolls, queued damage popups and retargeting of twin-shot bullets. A rush
 * starts in SetRushAttack, which spawns the hit effect on the target and calls SetAttack.
 * SetAttack tweens the unit halfway toward the target, and iTween's name-based callbacks chain it
 * to BackAttack and then CompliteAttack. For a counter, CheckLancerCounter on the attacker calls
 * SetLancerCounter on a lancer target. That method computes the counter damage, applies it to the
 * attacker, and then calls SetLancerCounterEffect on both units.
 */
using UnityEngine;
using System.Collections;

/*----------------------------------------------------------------------------*/
/*| Unitのベースクラス
//----------------------------------------------------------------------------*/
public partial class UnitBase : MonoBehaviour, IArmyParam
{
	/*!
		@brief 騎兵突撃カウントアップ処理
	*/
	private void SetRushAttack()
	{
		// IsRushStatus only passes once mRushTime exceeds move_time, so zeroing it here restarts
		// that wait before the next rush can begin.
		mRushTime			= 0.0f;
		mRushStopTime		= 0;
		
		// The moving effect is optional, so it is hidden only when one exists.
		if( mRushMoveEffect != null )
		{
			mRushMoveEffect.SetActive( false );
		}
		mUnitAnim.OnEventA( 0 );						//移動中断
		
		// The hit effect is chosen by the trooper parameter's attack_effect and is placed on the
		// target below.
		mRushEffect	= mBattleManager.GetEffectManager().GeBullettParticle( dataContainer.TrooperParam.attack_effect );
		
		// The true argument includes inactive children, so every sound in the effect gets the
		// current SE volume before SetActive(true) enables it.
		AudioSource[] audios = mRushEffect.GetComponentsInChildren<AudioSource>(true);
		foreach( AudioSource src in audios )
		{
			src.volume = CommonAudio.GetSeVolume();
		}
						
		// Reparenting to the unit's parent puts the effect's localPosition in the same space as
		// this unit's own localPosition.
		mRushEffect.transform.parent = this.transform.parent;
		// Soldier targets are looked up on the opposing side's list; generals and bosses are
		// looked up by their own IDs. Any other target type leaves the effect at the position the
		// effect manager gave it.
		switch( mTargetType )
		{
		case eCHOICE_TYPE.eSOLDIER:
			if( mPlayerFlag )
			{
				mRushEffect.transform.localPosition = mBattleManager.GetEnemyUnit( mTargetUnitID ).GetNowPosition();
			}
			else
			{
				mRushEffect.transform.localPosition = mBattleManager.GetPlayerUnit( mTargetUnitID ).GetNowPosition();
			}
			break;
		case eCHOICE_TYPE.eGENERAL:
			mRushEffect.transform.localPosition = mBattleManager.GetGeneralUnit( mTargetGeneralID ).GetNowPosition();
			break;
		case eCHOICE_TYPE.eBOSS:
			mRushEffect.transform.localPosition = mBattleManager.GetBossUnit( mTargetBossID ).GetNowPosition();
			break;
		}

		mRushEffect.transform.localScale		= Vector3.one;
		mRushEffect.SetActive( true );

		// Right-facing directions mirror the effect by REVERSAL_ANGLE around Y and left-facing
		// ones clear the rotation. Any other direction keeps the effect's existing rotation.
		switch( mUnitAnim.GetAnimDir() )
		{
		case eUNIT_ANIM_DIR.eDIR_R:
		case eUNIT_ANIM_DIR.eDIR_RU:
			mRushEffect.transform.localEulerAngles	= new Vector3( 0.0f, REVERSAL_ANGLE, 0.0f );
			break;
		case eUNIT_ANIM_DIR.eDIR_L:
		case eUNIT_ANIM_DIR.eDIR_LU:
			mRushEffect.transform.localEulerAngles	= new Vector3( 0.0f, 0.0f, 0.0f );
			break;
		}

		// SetAttack only starts the tween, so this method returns before the lunge has moved the
		// unit.
		SetAttack();
	}
	/*!
		@brief 突撃中かどうか
		@retval true ユニットを移動可能
		@retval false ユニットを移動しない
	*/
	protected bool IsRushStatus()
	{
		// Player units may rush in any mode. Both branches require the unit to be alive, to have
		// an attack range under 100 and the knight type, to have active == 1 and move_time below
		// mRushTime, and to have mRushAttack below count. For example, with count 3 the rush stops
		// once mRushAttack reaches 3.
		if( mPlayerFlag )
		{
			return( (mUnitState != eUNIT_STATE.eSTATE_DEATH) &&
					(mArmyParamData.paramAttackRange < 100.0f) &&
					(GetArmyType() == eARMY_TYPE.eKNIGHT) &&
					(dataContainer.TrooperParam.active == 1) &&
					(dataContainer.TrooperParam.move_time < mRushTime) &&
					(mRushAttack < dataContainer.TrooperParam.count) );
		}
		else
		{
			// Non-player units are checked for arena, tower or GvG mode first; outside those modes
			// the result is false whatever the trooper parameters are.
			if( (mUnitState != eUNIT_STATE.eSTATE_DEATH) &&
				(mArmyParamData.paramAttackRange < 100.0f) &&
				(mBattleManager.GetArenaModeFlag() || mBattleManager.GetTowerModeFlag() || mBattleManager.GetGvGModeFlag()) )
			{
				return( (GetArmyType() == eARMY_TYPE.eKNIGHT) &&
						(dataContainer.TrooperParam.active == 1) &&
						(dataContainer.TrooperParam.move_time < mRushTime) &&
						(mRushAttack < dataContainer.TrooperParam.count) );
			}
			else
			{
				return false;
			}
		}
	}
	/*!
		@brief 騎兵突撃アタック
	*/
	private void SetAttack()
	{
		// The start point must be saved before the tween moves the transform, because BackAttack
		// returns the unit to it.
		mRushOriginPos	= this.transform.localPosition;

		Vector3 endPos;
		// In the default case endPos is zero, so an unknown target type makes the unit lunge
		// halfway toward the local origin.
		switch( mTargetType )
		{
		case eCHOICE_TYPE.eSOLDIER:
			if( mPlayerFlag )
			{
				endPos	= mBattleManager.GetEnemyUnit( mTargetUnitID ).GetNowPosition();
			}
			else
			{
				endPos	= mBattleManager.GetPlayerUnit( mTargetUnitID ).GetNowPosition();
			}
			break;
		case eCHOICE_TYPE.eGENERAL:
			endPos	= mBattleManager.GetGeneralUnit( mTargetGeneralID ).GetNowPosition();
			break;
		case eCHOICE_TYPE.eBOSS:
			endPos	= mBattleManager.GetBossUnit( mTargetBossID ).GetNowPosition();
			break;
		default:
			endPos = Vector3.zero;
			break;
		}

		// The tween stops at the midpoint, not at the target. Example: the unit is at (100,0) and
		// the target at (300,40). Then (200,40)/2 = (100,20), and adding (100,0) gives a stop
		// point of (200,20).
		Vector3 middlePos	= ( endPos - this.transform.localPosition ) / 2.0f;
		middlePos	+= this.transform.localPosition;

		// Only x and y are tweened, so z is unchanged. "islocal" makes iTween drive localPosition,
		// matching the coordinates above. Each leg lasts anim_time, so the round trip takes twice
		// anim_time.
		Hashtable args = new Hashtable();
		args.Add( "x",				middlePos.x );
		args.Add( "y",				middlePos.y );
		args.Add( "islocal",		true );
		args.Add( "time",			dataContainer.TrooperParam.anim_time );
		args.Add( "easetype",		iTween.EaseType.linear );
		// iTween reaches BackAttack by name through Unity messaging on this gameObject. That is
		// how the private method gets called, and renaming it would silently end the chain here.
		args.Add( "oncomplete",		"BackAttack" );
		iTween.MoveTo( this.gameObject, args );
	}
	/*!
		@brief 騎兵突撃戻り
	*/
	private void BackAttack()
	{
		// The return leg uses the same duration and linear easing as the outward leg and ends
		// exactly at the saved mRushOriginPos.
		Hashtable args = new Hashtable();
		args.Add( "x",				mRushOriginPos.x );
		args.Add( "y",				mRushOriginPos.y );
		args.Add( "islocal",		true );
		args.Add( "time",			dataContainer.TrooperParam.anim_time );
		args.Add( "easetype",		iTween.EaseType.linear );
		// This string must match the method name below for the callback to resolve.
		args.Add( "oncomplete",		"CompliteAttack" );
		iTween.MoveTo( this.gameObject, args );
	}
	/*!
		@brief 騎兵突撃終了
	*/
	private void CompliteAttack()
	{
	}

	/*!
		@brief 槍兵カウンターチェック
	*/
	private bool CheckLancerCounter()
	{
		//-----------------------------------------------
		// カウンターの条件
		// (1) 槍兵のカウンターが活性化している
		// (2) アリーナモード、タワーモード、GvGモードのいずれかである
		// (3) カウンター判定持ち ：防御系スキル発動して無い ※守護シールドは別判定。
		// (4) 攻撃対象のキャラがイタマエ以外といマイティヴォイス以外の魅了がかかっているとき禁止>>カウンターは得意技ではケアされていないためここでケアする。
		// (6) カウンターパラメーター判定
		//-----------------------------------------------
		if( dataContainer.LancerParam.active == 0 )				//(1)
		{
			// Each early return below leaves counterFlag unset and applies no slow.
			return false;
		}
		if( !mBattleManager.GetArenaModeFlag()
		 && !mBattleManager.GetTowerModeFlag()
		 && !mBattleManager.GetGvGModeFlag() )					//(2)
		{
			return false;
		}
		if( mAdditionalTypeFlag[6] )							//(3)
		{
			return false;
		}

		//-----------------------------------------------
		// 攻撃対象が各スキルを持っている場合はカウンターを受けない。
		//-----------------------------------------------
		if( mTargetType == eCHOICE_TYPE.eSOLDIER )				//(4)
		{
			if( mPlayerFlag )
			{
				if( mBattleManager.GetEnemyUnit( mTargetUnitID ).mAdditionalTypeFlag[8]
				 || mBattleManager.GetEnemyUnit( mTargetUnitID ).CheckCharm()
				 || mBattleManager.GetEnemyUnit( mTargetUnitID ).CheckMineralization() )
				{
					return false;
				}
			}
			else
			{
				if( mBattleManager.GetPlayerUnit( mTargetUnitID ).mAdditionalTypeFlag[8]
				 || mBattleManager.GetPlayerUnit( mTargetUnitID ).CheckCharm()
				 || mBattleManager.GetPlayerUnit( mTargetUnitID ).CheckMineralization() )
				{
					return false;
				}
			}
		}
		// counterFlag becomes true only for a soldier lancer target, so general or boss targets
		// always produce false.
		bool counterFlag = false;

		// (6)の処理
		bool isRush = mIsRush;
		if( mIsRush )
		{
			isRush = true;
		}

		if( mTargetType == eCHOICE_TYPE.eSOLDIER )
		{
			if( mPlayerFlag )
			{
				// A player attacker also needs the target's AI type to differ from eAVOIDEX_TYPE;
				// the enemy branch has no such check. In both branches the counter answers only a
				// rushing attack.
				if( ( mBattleManager.GetEnemyUnit( mTargetUnitID ).GetEnemyAIType() != eSPECIAL_ENEMY_TYPE.eAVOIDEX_TYPE ) &&
					(mBattleManager.GetEnemyUnit( mTargetUnitID ).GetArmyType() == eARMY_TYPE.eLANCER &&
					isRush) )
				{
					// The counter damage is computed by the target itself, which receives this
					// unit's ID as the one to hit back.
					mBattleManager.GetEnemyUnit( mTargetUnitID ).SetLancerCounter( GetID(), mIsRush );
					counterFlag			= true;
				}
			}
			else
			{
				if( (mBattleManager.GetPlayerUnit( mTargetUnitID ).GetArmyType() == eARMY_TYPE.eLANCER &&
					isRush) )
				{
					mBattleManager.GetPlayerUnit( mTargetUnitID ).SetLancerCounter( GetID(), mIsRush );
					counterFlag			= true;
				}
			}
		}

		// The slow needs a counter, a nonzero slow_active and mIsCounter still false. Once
		// mIsCounter is set, later counters skip this block while it stays true; the slow itself
		// is applied only during a rush.
		if( counterFlag == true &&							//(6)
			dataContainer.LancerParam.slow_active != 0 &&
			mIsCounter == false
			)
		{
			mIsCounter = true;
			if( mIsRush )
			{
				SetAdditionalParam( eADDITIONAL_SKILL_TYPE.eSKILL_AC_SLOW , dataContainer.LancerParam.slow_time, dataContainer.LancerParam.slow_rate );	// スローパラメータセット
			}
		}
		
		return counterFlag;
	}

	/*!
		@brief 槍兵カウンターエフェクト処理
		@param _damage	ダメージ時エフェクトか
		@param _id		敵IDもしくはプレイヤーID
	*/
	public void SetLancerCounterEffect( bool _damage , int _id = 0, bool _effect = false)
	{
		// SetLancerCounter calls this with _damage true on the countered unit, and with _damage
		// false on the countering lancer itself.
		if( _damage )		//ダメージを受けた時の処理
		{
			// When _effect is true (the caller passes CheckExSkill(30)), the hit effect is
			// skipped, but the stall, damage animation and re-counter guard below still apply.
			if( _effect == false )
			{
				mCounterEffect	= mBattleManager.GetEffectManager().GeBullettParticle( dataContainer.LancerParam.attack_effect );
				
				AudioSource[] audios = mCounterEffect.GetComponentsInChildren<AudioSource>(true);
				foreach( AudioSource src in audios )
				{
					src.volume = CommonAudio.GetSeVolume();
				}

				mCounterEffect.transform.parent = this.transform.parent;
				mCounterEffect.transform.localScale = Vector3.one;				
				mCounterEffect.transform.localPosition	= GetNowPosition();
				switch( mUnitAnim.GetAnimDir() )
				{
				case eUNIT_ANIM_DIR.eDIR_R:
				case eUNIT_ANIM_DIR.eDIR_RU:
					mCounterEffect.transform.localEulerAngles	= new Vector3( 0.0f, REVERSAL_ANGLE, 0.0f );
					break;
				case eUNIT_ANIM_DIR.eDIR_L:
				case eUNIT_ANIM_DIR.eDIR_LU:
					mCounterEffect.transform.localEulerAngles	= new Vector3( 0.0f, 0.0f, 0.0f );
					break;
				}
				mCounterEffect.SetActive( true );
			}

			// This pushes the next attack back by stop_time. Example: at Time.time 10 with
			// stop_time 1.5, attacks resume at 11.5.
			mAttackStart	= Time.time + dataContainer.LancerParam.stop_time;
			mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_DAMAGE01, mPosVec );
			SetAdditionalParam( eADDITIONAL_SKILL_TYPE.eSKILL_AC_COUNTERDAMAGE , dataContainer.LancerParam.counter_wait_time );	// 再カウンター防止時間のセット
		}
		else				//攻撃中の処理
		{
			//スキル：カウンター攻撃阻害を所持状態かどうか
			bool haveExSkillDeclineCounterATK = CheckExSkill( 30 );

			// When the MAX_CHECK_BLOCK flag is set, the target and state are not updated, so the
			// facing below is computed from the existing mTargetUnitID.
			if( mAdditionalTypeFlag[MAX_CHECK_BLOCK] == false )
			{
				mTargetUnitID		= _id;
				mUnitState			= eUNIT_STATE.eSTATE_COUNTER_ATK;
				SetAdditionalParam( eADDITIONAL_SKILL_TYPE.eSKILL_AC_COUNTERATK , dataContainer.LancerParam.counter_wait_time );		// 再カウンター防止時間のセット

				//カウンター攻撃阻害を持ってない時だけ
				if( haveExSkillDeclineCounterATK == false )
				{
					// The counter lunge reuses the rush tween chain: halfway toward the current
					// target, then back.
					SetAttack();
				}
			}

			if( mPlayerFlag == true )
			{
				// This is the normalized direction from this unit to its target, which the
				// animation uses to choose its facing.
				mPosVec				= mBattleManager.GetEnemyUnit( mTargetUnitID ).GetNowPosition() - GetNowPosition();
			}
			else
			{
				mPosVec				= mBattleManager.GetPlayerUnit( mTargetUnitID ).GetNowPosition() - GetNowPosition();
			}

			mPosVec.Normalize();

			//カウンター攻撃阻害の所持状態でアニメを切り替え
			if( haveExSkillDeclineCounterATK )
			{
				mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_COUNTER, mPosVec );
			}
			else
			{
				mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_ATTACK, mPosVec );
			}
		}
	}

	/*!
		@brief 槍兵カウンターセット
	*/
	public void SetLancerCounter( int _id, bool _rush )
	{
		// Resetting mAttackStart to now ties this unit's attack timing to the moment of the
		// counter.
		mAttackStart	= Time.time;
		bool criticalFlag = false;
		
		// mAbilityCritical forces a critical hit. Otherwise a roll below paramCritical is
		// critical, so a paramCritical of 0 never crits.
		if( !mAbilityCritical ) 
		{
			int critical	= mBattleManager.GetRandom( 0, 100 );
			if( mArmyParamData.paramCritical > critical )
			{
				criticalFlag = true;
			}
		}
		else
		{
			criticalFlag = true;
		}
		
		if( mPlayerFlag == true )
		{
			// The player branch reads its own attack through the manager using mUnitID, then
			// applies the UR and GvG attack bonuses before the damage formula.
			int attackPoint			= mBattleManager.GetPlayerUnit( mUnitID ).GetExAttack();	// 攻撃力取得
			int elementVal			= mBattleManager.GetElementAffinityVal( mArmyParamData.paramElementType, mBattleManager.GetEnemyUnit( _id ).GetElementType() );	// 属性増減値取得
			float elementParam		= mParamElementVal[(int)mBattleManager.GetEnemyUnit( _id ).GetElementType()];
			float armyParam			= mParamArmyVal[(int)mBattleManager.GetEnemyUnit( _id ).GetArmyType()];

			// 攻撃時付加価値計算
			attackPoint				= mBattleManager.GetPlayerUnit( mUnitID ).GetExSkillAttack( attackPoint );			// UR能力補正
			attackPoint				= mBattleManager.GetPlayerUnit( mUnitID ).GetGvgAttackUp( attackPoint );			// GVGプレーヤの攻撃力アップ

			// Example: attack 1000, elementParam 1.2 and armyParam 1.5 give 180. A defense of 2000
			// gives 100, so dmg is 80; the random bonus of 1000/64 = 15 up to 1000/32 = 31
			// (integer division) is added later.
			float damage				= attackPoint * elementParam * armyParam * 0.1f;

			float enemyDefPoint			= 0.0f;
			// A critical hit ignores base defense, but the skill and GvG defense adjustments still
			// run on the zero value.
			if( criticalFlag == false )
			{
				enemyDefPoint			= mBattleManager.GetEnemyUnit( _id ).GetExDefense() * 0.05f;
			}

			enemyDefPoint				= mBattleManager.GetEnemyUnit( _id ).GetExSkillDefense( enemyDefPoint );			// UR能力補正
			enemyDefPoint				= mBattleManager.GetEnemyUnit( _id ).GetGvgDeffenseUp( enemyDefPoint );				// GVGプレーヤの防御力アップ

			int dmg	= (int)( damage - enemyDefPoint );

			// This floors the result at 1 before the random bonus, so a fully blocked counter
			// still deals at least 1 plus that bonus.
			if( dmg <= 0 )
			{
				dmg	= 1;
			}
			
			dmg					+= mBattleManager.GetRandom( attackPoint / 64, attackPoint / 32 );

			// Only the player branch has this step. A killer unit sends elementVal 3 to
			// SetDamageVal and scales dmg by mKillerRateVal.
			if( mKillerUnitFlag == true )
			{
				elementVal	= 3;
				dmg			= (int)(dmg * mKillerRateVal);
			}

			//-----------------------------------------------
			// 付加効果計算
			//-----------------------------------------------
			int selfAdditionalVal = GetCalcAdditionalAtkVal( dmg );		// 攻撃側
			int enemyAdditionalVal = mBattleManager.GetEnemyUnit( _id ).GetCalcAdditionalDefVal( dmg );		// 防御側
		
			// Additive modifiers from both sides come first. Then the target's AI-type correction
			// and its ex-skill decline are added as fractions of the running dmg.
			dmg	+= selfAdditionalVal + enemyAdditionalVal;
			dmg += mBattleManager.GetEnemyUnit( _id ).GetCalcAITypeDefVal( dmg , mArmyParamData.paramArmyType );			// AIタイプによっての防御補正
			dmg += (int)(dmg * mBattleManager.GetEnemyUnit( _id ).GetExSkillDecline( this ));
			
			// Modifiers can drive dmg negative, so it is floored at 1 again before the rate
			// functions.
			if( dmg <= 0 )
			{
				dmg	= 1;
			}
			
			dmg				= GetExSkillDamageRate( dmg );
			bool avoidDamageFlag = false;

			dmg				= GetEnemyExSkillDamageRate( dmg , ref avoidDamageFlag );

			// An avoided hit reports elementVal -1 and drops the critical flag, which also skips
			// the GvG critical bonus below.
			if( avoidDamageFlag == true )
			{
				elementVal			= -1;
				criticalFlag		= false;
			}

			if( criticalFlag == true )
			{
				dmg					= GetGvgCriticalDamageUp( dmg );
			}

			// The result is truncated to int, and no floor follows. Example: 150 × 0.8 gives 120,
			// but 1 × 0.5 gives 0.
			dmg						= ( int )( dmg * dataContainer.LancerParam.damage_rate );			// 槍兵ダメージ補正

			dmg = ExSkillAreaDamageUp( dmg );
			dmg = mBattleManager.GetEnemyUnit( _id ).ExSkillAreaDefenseUp( dmg );
			dmg = mBattleManager.GetEnemyUnit( _id ).GetGvgBarrier( dmg );
			
			// The target records this unit as its attacker, takes the damage, shows the popup and
			// records this unit as its closest player. Last, it plays its countered effect,
			// passing the ex skill 30 result as _effect.
			mBattleManager.GetEnemyUnit( _id ).SetAtkUnitID( mUnitID );						// 攻撃側のUnitIDを格納
			mBattleManager.GetEnemyUnit( _id ).SetDamage( this , dmg, true );     	
			mBattleManager.GetEnemyUnit( _id ).SetDamageVal( dmg, criticalFlag, elementVal, false, false, true );
			mBattleManager.GetEnemyUnit( _id ).SetClosestPlayer( mUnitID );
			bool skillEffect = false;
			if( CheckExSkill( 30 ) ) skillEffect = true;
			mBattleManager.GetEnemyUnit( _id ).SetLancerCounterEffect( true , 0, skillEffect );
		}
		else
		{
			// The enemy branch mirrors the player branch with a few differences. It has no killer
			// scaling, AI-type correction or ex-skill decline, and it adds the player's
			// GvgBossDamageUp before the lancer rate. It also does not set a closest player on the
			// target.
			int attackPoint					= mBattleManager.GetEnemyUnit( mUnitID ).GetExAttack();	// 攻撃力取得
			int elementVal					= mBattleManager.GetElementAffinityVal( mArmyParamData.paramElementType, mBattleManager.GetPlayerUnit( _id ).GetElementType() );	// 属性増減値取得
			float elementParam				= mParamElementVal[(int)mBattleManager.GetPlayerUnit( _id ).GetElementType()];
			float armyParam					= mParamArmyVal[(int)mBattleManager.GetPlayerUnit( _id ).GetArmyType()];

			// 攻撃時付加価値計算
			attackPoint						= mBattleManager.GetEnemyUnit( mUnitID ).GetExSkillAttack( attackPoint );				// UR能力補正
			attackPoint						= mBattleManager.GetEnemyUnit( mUnitID ).GetGvgAttackUp( attackPoint );					// GVGエネミーの攻撃力アップ
			
			float damage					= attackPoint * elementParam * armyParam * 0.1f;
			
			float playerDefPoint			= 0.0f;
			if( criticalFlag == false )
			{
				playerDefPoint				= mBattleManager.GetPlayerUnit( _id ).GetExDefense() * 0.05f;
			}

			playerDefPoint					= mBattleManager.GetPlayerUnit( _id ).GetExSkillDefense( playerDefPoint );		// UR能力補正
			playerDefPoint					= mBattleManager.GetPlayerUnit( _id ).GetGvgDeffenseUp( playerDefPoint );			// GVGエネミーの防御力アップ

			int dmg	= (int)( damage - playerDefPoint );

			if( dmg <= 0 )
			{
				dmg	= 1;
			}
			
			dmg					+= mBattleManager.GetRandom( attackPoint / 64, attackPoint / 32 );	// 攻撃力*(1/64 ～ 1/32)文ランダム

			//-----------------------------------------------
			// 付加効果計算
			//-----------------------------------------------
			int selfAdditionalVal = GetCalcAdditionalAtkVal( dmg );		// 攻撃側
			int enemyAdditionalVal = mBattleManager.GetPlayerUnit( _id ).GetCalcAdditionalDefVal( dmg );		// 防御側
			dmg	+= selfAdditionalVal + enemyAdditionalVal;
			
			if( dmg <= 0 )
			{
				dmg	= 1;
			}
			
			dmg				= GetExSkillDamageRate( dmg );

			bool avoidDamageFlag = false;

			dmg				= GetEnemyExSkillDamageRate( dmg , ref avoidDamageFlag );

			if( avoidDamageFlag == true )
			{
				elementVal			= -1;
				criticalFlag		= false;
			}

			if( criticalFlag == true )
			{
				dmg					= GetGvgCriticalDamageUp( dmg );
			}
			
			dmg					= mBattleManager.GetPlayerUnit( _id ).GvgBossDamageUp( dmg );

			//　槍兵ダメージ補正
			dmg					= ( int )( dmg * dataContainer.LancerParam.damage_rate );

			dmg = ExSkillAreaDamageUp( dmg );
			dmg = mBattleManager.GetPlayerUnit( _id ).ExSkillAreaDefenseUp( dmg );
			dmg = mBattleManager.GetPlayerUnit( _id ).GetGvgBarrier( dmg );


			mBattleManager.GetPlayerUnit( _id ).SetAtkUnitID( mUnitID );					// 攻撃側のUnitIDを格納
			mBattleManager.GetPlayerUnit( _id ).SetDamage( this , dmg, true );
			mBattleManager.GetPlayerUnit( _id ).SetDamageVal( dmg, criticalFlag, elementVal, false, false, true );
			bool skillEffect = false;
			if( CheckExSkill( 30 ) ) skillEffect = true;
			mBattleManager.GetPlayerUnit( _id ).SetLancerCounterEffect( true , 0, skillEffect );
		}

		// Once the damage is applied, this unit plays its own counter animation and lunge toward
		// _id.
		SetLancerCounterEffect( false , _id );
	}

	/*!
		@brief 当たり判定のframe処理
	*/
	public bool IsScreenFrameHitCheck()
	{
		// The screen edge is the negated panel x, and the check uses a 400 margin. A player unit
		// hits when its left edge is past the edge minus 400; an enemy unit hits when its right
		// edge is past the edge plus 400. Example: a panel x of -1000 gives 1000; a player unit at
		// 550 with range 50 has a left edge of 500, which is below 600, so the check is true.
		bool returnValue		= false;											// 返却値

		float screenPosXMax		= -tPanelMain.localPosition.x;						// 画面座標のx座標最大値

		if( mPlayerFlag == true )
		{
			float unitPosMin	= base.transform.localPosition.x - mArmyParamData.paramObjectHitRange;	// ユニットのx座標最小値

			if( (screenPosXMax - 400.0f) > unitPosMin )
			{
				returnValue	= true;
			}
		}
		else
		{
			float unitPosMax	= base.transform.localPosition.x + mArmyParamData.paramObjectHitRange;	// ユニットのx座標最大値

			if( (screenPosXMax + 400.0f) < unitPosMax )
			{
				returnValue = true;
			}
		}

		return returnValue;
	}
	
	/*!
	 @brief UR覚醒ブースト再生
	*/
	public void SetUrAura()
	{
		// With the cut-effect flag set, no aura is built, and the reference is dropped only when
		// the component exists without aura objects.
		if( MyPageData.m_CutEffect != false )
		{
			if( mUnitUrAura != null && mUnitUrAura.aura_obj == null )
			{
				mUnitUrAura	= null;
			}
		}
		else
		{
			mUnitUrAura		= mChildrenObject.GetComponent<UnitUrAura>();

			// Only UR units get an aura. The two objects are clones of children 0 and 1 of the
			// aura source for the unit's element.
			if( mArmyParamData.paramRarityType == eRARITY_TYPE.eUR )
			{
				if( mUnitUrAura == null )
				{
					mUnitUrAura	= mChildrenObject.AddComponent<UnitUrAura>();
				}

				if( mUnitUrAura.aura_obj == null )
				{
					mUnitUrAura.aura_obj		= new GameObject[2];

					mUnitUrAura.draw_aura		= true;

					for( int i = 0; i < 2; i++ )
					{
						mUnitUrAura.aura_obj[i]	= GameObject.Instantiate( mBattleManager.mBattleRoot.mAuraEffectObj[(int)mArmyParamData.paramElementType].transform.GetChild(i).gameObject );

						//取出し記号名をクリア
						mUnitUrAura.aura_obj[i].name = mUnitUrAura.aura_obj[i].name.Replace( "(Clone)", string.Empty );

						mUnitUrAura.aura_obj[i].SetActive( true );
			
						// Parenting to mChildrenObject with unit scale and zero offset makes the
						// aura follow the unit's body.
						mUnitUrAura.aura_obj[i].transform.parent = mChildrenObject.transform;
						mUnitUrAura.aura_obj[i].transform.localScale = Vector3.one;
						mUnitUrAura.aura_obj[i].transform.localPosition = Vector3.zero;
					}
				}
				else
				{
					// If aura objects already exist, two new clones go into slots 0 and 1 and the
					// old objects move after them. Each call grows the array by 2; for example,
					// length 2 becomes 4.
					GameObject[] tmpAragrog	= new GameObject[ mUnitUrAura.aura_obj.Length + 2 ];

					for( int i = 0; i < 2; i++ )
					{
						tmpAragrog[i]	= GameObject.Instantiate( mBattleManager.mBattleRoot.mAuraEffectObj[(int)mArmyParamData.paramElementType].transform.GetChild(i).gameObject );

						//取出し記号名をクリア
						tmpAragrog[i].name = tmpAragrog[i].name.Replace( "(Clone)", string.Empty );

						tmpAragrog[i].SetActive( true );

						tmpAragrog[i].transform.parent = mChildrenObject.transform;
						tmpAragrog[i].transform.localScale = Vector3.one;
						tmpAragrog[i].transform.localPosition = Vector3.zero;
					}

					for( int i = 0; i < mUnitUrAura.aura_obj.Length; i++ )
					{
						tmpAragrog[i+2 ]			= mUnitUrAura.aura_obj[i];
					}

					mUnitUrAura.aura_obj	= tmpAragrog;

					mUnitUrAura.draw_aura	= true;
				}
			}
		}
	}

	/*!
	 @brief UR覚醒ブーストフラグチェック
	*/
	public void CheckUrAura()
	{
		// draw_aura is recomputed on every call. It is true unless the game-skill flag is set, the
		// unit is dead, or its object is inactive.
		if( mUnitUrAura != null )
		{
			mUnitUrAura.draw_aura	= true;

			if( mBattleManager.GetGameSkillFlag()
			 || mUnitState == eUNIT_STATE.eSTATE_DEATH
			 || gameObject.activeSelf == false )
			{
				mUnitUrAura.draw_aura	= false;
			}
		}
	}

	/*!
		@brief 回避チェック
	*/
	public bool CheckAvoidAttack( eARMY_TYPE eType , eELEMENT_TYPE eElement )
	{
		bool returnValue = false;
	
		// Granted ex skills 7 or 32 turn avoidance off completely.
		if( CheckGrantExSkill(7) || CheckGrantExSkill(32) )
		{
			return false;
		}

		// There are two independent rolls, and each one avoids when the roll is below its
		// percentage. The army-type roll comes first, and the element roll runs only if it fails.
		// A value of 0 skips that roll.
		if( mParamAvoidVal[(int)eType] > 0 )
		{
			if( mBattleManager.GetRandom( 0 , 100 ) < mParamAvoidVal[(int)eType] )					// アビリティ
			{
				returnValue = true;
			}
		}
	
		if( returnValue == false )
		{
			if( mParamAvoidElementVal[(int)eElement] > 0 )
			{
				if( mBattleManager.GetRandom( 0 , 100 ) < mParamAvoidElementVal[(int)eElement] )	// 属性
				{
					returnValue = true;
				}
			}
		}

		return returnValue;
	}

	/*!
	 @brief 弾消去
	*/
	public void DeleteBullet()
	{
		// Dead units keep their bullets. Otherwise the ring index restarts at 0 and all mBulletMax
		// slots are cleared.
		if( mUnitState != eUNIT_STATE.eSTATE_DEATH )
		{
			mBulletCount = 0;

			for( int i = 0 ; i < mBulletMax ; i++ )
			{
				mUnitBullet[i].DeleteBullet();
			}
		}
	}
	
	
	/*!
		@brief 仲間救助セット
	*/
	public void SetRescue()
	{
		mRescue	= true;
	}

	/*----------------------------------------------------------------*/
	/*
	 @brief	被ダメージ時のふきだしを同時に受けた時の登録処理
	*/
	public void SetMultiDamageVal( int _damage, bool _critical, int _type = 0, bool _update = false, bool _miss = false )
	{
		// Each queued popup adds 8 to the countdown, so popups are shown 8 calls of
		// ManageMultiDamageView apart.
		mMultiData.Add( new MultiBulletInfo( _damage, _critical, _type, _update, _miss ) );
		mMultiDamageViewCount += 8;
	}
	/*----------------------------------------------------------------*/

	/*----------------------------------------------------------------*/
	/*
	 @brief	被ダメージ時のふきだしを同時に受けた時の制御処理
	*/
	private void ManageMultiDamageView()
	{
		if( mMultiDamageViewCount <= 0 )
		{
			return;
		}

		// The front entry is shown whenever the countdown is a multiple of 8. Example: two entries
		// give 16, so the first shows at 16 and the second at 8, then 8 more calls bring the count
		// to 0. An entry added at 13 makes 21, and the next popup shows at 16.
		if( mMultiDamageViewCount%8 == 0 )
		{
			SetDamageVal( mMultiData[0].DamageData, mMultiData[0].Critical, mMultiData[0].DamageType, mMultiData[0].Update, mMultiData[0].Miss );
			mMultiData.RemoveAt(0);
		}

		mMultiDamageViewCount--;
	}
	/*----------------------------------------------------------------*/

	/*----------------------------------------------------------------*/
	/*
	 @brief	複数攻撃されているの時のBullet取得処理くを行う
	 @param[in]	fOffsetX	X方向のズレ
	 @param[in]	fOffsetY	y方向のズレ
	 @param[in]	fBulletAngle	弾の飛ぶ角度
	 @param[in]	nDamage		ダメージ
	 @param[in]	nBreakSe	壊れた時のSEのEnum
	 @param[in]	bSingle		単体か範囲か
	*/
	private void CheckSubTargetBullet( float fOffsetX , float fOffsetY, float fBulletAngle , int nDamage, int nBreakSe, bool bSingle )
	{
		//ひま通常の弾か
		if( mArmyParamData.paramDamageType == eDAMAGE_TYPE.eTWIN_SHOT_DAMAGE ||
			mArmyParamData.paramDamageType == eDAMAGE_TYPE.eTWIN_MULTI_DAMAGE )
		{
			//ひま弾が単発の時
			if( mUnitBullet[mBulletCount].IsStandby() == true )
			{
				// Nothing happens unless the damage type is one of the two twin types and the
				// current slot is on standby. In that case mBulletCount does not advance.
				int nTargetID = -1;
				eCHOICE_TYPE eType;
				Vector2	vPos;

				if( mTargetType == eCHOICE_TYPE.eSOLDIER )
				{
					if( mPlayerFlag )		//プレイヤー
					{
						// CalcNearTarget picks the nearest target and returns its type and ID.
						// Single shots track that unit, while area shots fly to its current
						// position.
						mUnitBullet[mBulletCount].CalcNearTarget( mPlayerFlag, mTargetType, mTargetUnitID, ExSkillArmyTarget(), out eType,out nTargetID);
						if( eType == eCHOICE_TYPE.eSOLDIER )
						{
							if( bSingle )		//単体
							{
								mUnitBullet[mBulletCount].SetTargetEnemy( mBattleManager.GetEnemyUnit(nTargetID), eOBJECT_TYPE.ePLAYER_OBJECT, GetID(), transform.localPosition.x + fOffsetX, transform.localPosition.y + fOffsetY, fBulletAngle, nDamage,ExSkillArmyTarget(),nBreakSe );
							}
							else
							{
								vPos = mBattleManager.GetEnemyUnit(nTargetID).GetNowPosition();
								mUnitBullet[mBulletCount].SetTargetPosition( eOBJECT_TYPE.ePLAYER_OBJECT, GetID(), vPos.x, vPos.y, transform.localPosition.x + fOffsetX, transform.localPosition.y + fOffsetY, fBulletAngle, nDamage, ExSkillArmyTarget(), nBreakSe , false );
							}

						}
						else if( eType == eCHOICE_TYPE.eBOSS )
						{
							if( bSingle )		//単体
							{
								mUnitBullet[mBulletCount].SetTargetBoss( mBattleManager.GetBossUnit(nTargetID), eOBJECT_TYPE.ePLAYER_OBJECT, GetID(), transform.localPosition.x + fOffsetX, transform.localPosition.y + fOffsetY, fBulletAngle, nDamage,ExSkillArmyTarget(),nBreakSe );
							}
							else
							{
								vPos = mBattleManager.GetBossUnit(nTargetID).GetNowPosition();
								mUnitBullet[mBulletCount].SetTargetPosition( eOBJECT_TYPE.ePLAYER_OBJECT, GetID(), vPos.x, vPos.y, transform.localPosition.x + fOffsetX, transform.localPosition.y + fOffsetY, fBulletAngle, nDamage, ExSkillArmyTarget(), nBreakSe , false );
							}
						}

						mUnitBullet[mBulletCount].SetAdditionalParam( mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate );
						// mBulletCount is a ring index. For example, with mBulletMax 4 a count of
						// 3 wraps to 0.
						mBulletCount++;
						mBulletCount %= mBulletMax;

					}
					else					//エネミー
					{
						mUnitBullet[mBulletCount].CalcNearTarget( mPlayerFlag, mTargetType, mTargetUnitID, ExSkillArmyTarget(), out eType, out nTargetID);
						if( eType == eCHOICE_TYPE.eSOLDIER )
						{
							if( bSingle )		//単体
							{
								mUnitBullet[mBulletCount].SetTargetPlayer( mBattleManager.GetPlayerUnit(nTargetID), eOBJECT_TYPE.eENEMY_OBJECT, GetID() , transform.localPosition.x + fOffsetX, transform.localPosition.y + fOffsetY, fBulletAngle, nDamage,ExSkillArmyTarget(), nBreakSe );
							}
							else				//範囲
							{
								vPos = mBattleManager.GetPlayerUnit(nTargetID).GetNowPosition();
								mUnitBullet[mBulletCount].SetTargetPosition( eOBJECT_TYPE.eENEMY_OBJECT, GetID(), vPos.x, vPos.y, transform.localPosition.x + fOffsetX, transform.localPosition.y + fOffsetY, fBulletAngle, nDamage, ExSkillArmyTarget(), nBreakSe , false );
							}
							// For enemy units, the additional effect is set only on soldier
							// targets; general targets get none.
							mUnitBullet[mBulletCount].SetAdditionalParam( mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate );
						}
						else if( eType == eCHOICE_TYPE.eGENERAL )
						{
							if( bSingle )			 //単体
							{
								mUnitBullet[mBulletCount].SetTargetGeneral( mBattleManager.GetGeneralUnit(nTargetID), eOBJECT_TYPE.eENEMY_OBJECT, GetID(), transform.localPosition.x + fOffsetX, transform.localPosition.y + fOffsetY, fBulletAngle, nDamage,ExSkillArmyTarget(), nBreakSe );
							}
							else					//範囲
							{
								vPos = mBattleManager.GetGeneralUnit(nTargetID).GetNowPosition();
								mUnitBullet[mBulletCount].SetTargetPosition( eOBJECT_TYPE.eENEMY_OBJECT, GetID(), vPos.x, vPos.y, transform.localPosition.x + fOffsetX, transform.localPosition.y + fOffsetY, fBulletAngle, nDamage, ExSkillArmyTarget(), nBreakSe , false );
							}
						}

						mBulletCount++;
						mBulletCount %= mBulletMax;
					}
				}
				else if( mTargetType == eCHOICE_TYPE.eGENERAL )
				{
					// A general target is handled only for non-player units. Any other combination
					// fires nothing and leaves the index unchanged.
					if( !mPlayerFlag )
					{
						mUnitBullet[mBulletCount].CalcNearTarget( mPlayerFlag, mTargetType, mTargetGeneralID, ExSkillArmyTarget(), out eType, out nTargetID);
						if( eType == eCHOICE_TYPE.eSOLDIER )
						{
							if( bSingle )	//単体
							{
								mUnitBullet[mBulletCount].SetTargetPlayer( mBattleManager.GetPlayerUnit(nTargetID), eOBJECT_TYPE.eENEMY_OBJECT, GetID(), transform.localPosition.x + fOffsetX, transform.localPosition.y + fOffsetY, fBulletAngle, nDamage,ExSkillArmyTarget(), nBreakSe );
							}
							else
							{
								vPos = mBattleManager.GetPlayerUnit(nTargetID).GetNowPosition();
								mUnitBullet[mBulletCount].SetTargetPosition( eOBJECT_TYPE.eENEMY_OBJECT, GetID(), vPos.x, vPos.y, transform.localPosition.x + fOffsetX, transform.localPosition.y + fOffsetY, fBulletAngle, nDamage, ExSkillArmyTarget(), nBreakSe , false );
							}

							mUnitBullet[mBulletCount].SetAdditionalParam( mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate );
						}
						else if( eType == eCHOICE_TYPE.eGENERAL )
						{
							if( bSingle )			//単体
							{
								mUnitBullet[mBulletCount].SetTargetGeneral( mBattleManager.GetGeneralUnit(nTargetID), eOBJECT_TYPE.eENEMY_OBJECT, GetID(), transform.localPosition.x + fOffsetX, transform.localPosition.y + fOffsetY, fBulletAngle, nDamage, ExSkillArmyTarget(), nBreakSe );
							}
							else
							{
								vPos = mBattleManager.GetGeneralUnit(nTargetID).GetNowPosition();
								mUnitBullet[mBulletCount].SetTargetPosition( eOBJECT_TYPE.eENEMY_OBJECT, GetID(),vPos.x, vPos.y, transform.localPosition.x + fOffsetX, transform.localPosition.y + fOffsetY, fBulletAngle, nDamage, ExSkillArmyTarget(), nBreakSe , false );
							}
						}

						mBulletCount++;
						mBulletCount %= mBulletMax;
					}
				}
				else if( mTargetType == eCHOICE_TYPE.eBOSS)
				{
					// A boss target is handled only for player units, and its bullet always gets
					// the additional effect before the index advances.
					if( mPlayerFlag )
					{
						mUnitBullet[mBulletCount].CalcNearTarget( mPlayerFlag, mTargetType, mTargetBossID, ExSkillArmyTarget(), out eType, out nTargetID);
						if( eType == eCHOICE_TYPE.eSOLDIER )
						{
							if( bSingle )	//単体
							{
								mUnitBullet[mBulletCount].SetTargetEnemy( mBattleManager.GetEnemyUnit(nTargetID), eOBJECT_TYPE.ePLAYER_OBJECT, GetID(), transform.localPosition.x + fOffsetX, transform.localPosition.y + fOffsetY, fBulletAngle, nDamage, ExSkillArmyTarget(), nBreakSe , false );
							}
							else
							{
								vPos = mBattleManager.GetEnemyUnit(nTargetID).GetNowPosition();
								mUnitBullet[mBulletCount].SetTargetPosition( eOBJECT_TYPE.ePLAYER_OBJECT, GetID(), vPos.x, vPos.y, transform.localPosition.x + fOffsetX, transform.localPosition.y + fOffsetY, fBulletAngle, nDamage, ExSkillArmyTarget(), nBreakSe , false );
							}
						}
						else if( eType == eCHOICE_TYPE.eBOSS )
						{
							if( bSingle )	//単体
							{
								mUnitBullet[mBulletCount].SetTargetBoss( mBattleManager.GetBossUnit(nTargetID), eOBJECT_TYPE.ePLAYER_OBJECT, GetID(), transform.localPosition.x + fOffsetX, transform.localPosition.y + fOffsetY, fBulletAngle, nDamage, ExSkillArmyTarget(), nBreakSe );
							}
							else
							{
								vPos = mBattleManager.GetBossUnit(nTargetID).GetNowPosition();
								mUnitBullet[mBulletCount].SetTargetPosition( eOBJECT_TYPE.ePLAYER_OBJECT, GetID(), vPos.x, vPos.y, transform.localPosition.x + fOffsetX, transform.localPosition.y + fOffsetY, fBulletAngle, nDamage, ExSkillArmyTarget(), nBreakSe , false );
							}
						}
						mUnitBullet[mBulletCount].SetAdditionalParam( mInitAdditionalType, mInitAdditionalMax, mInitAdditionalRate );					
						mBulletCount++;
						mBulletCount %= mBulletMax;
					}
				}				


			}
		}
	}
	/*----------------------------------------------------------------*/
}
