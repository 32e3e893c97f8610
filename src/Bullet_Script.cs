/*
 * Pooled projectile that flies from its shooter to a soldier, general, boss or fixed point and
 * applies damage on arrival. SetBulletFirstInit parks it hidden in standby, and SetBulletParam
 * supplies its motion and effect data. A SetTarget method then fires it through Shot, which clears
 * old targets, places it and shows it. FixedUpdate steps it toward GetTargetPos each physics tick.
 * Within reach, Hit damages the single target, or every opposing unit in range for a point shot,
 * then plays the end effect and SE and returns the bullet to standby through DeleteBullet.
 */
using UnityEngine;

///////////////////////////////////////////////////
// 射撃弾クラス
// ユニット（ボスは null）が発射し、目標（兵・武将・ボス・地点）まで飛んで
// 着弾時にダメージを与える。ユニットごとにプールされ、待機中は非表示。
///////////////////////////////////////////////////
public class Bullet_Script : MonoBehaviour
{
	private BattleManager_Script	mBattleManager;
	private UnitBase				mOwner;				// 発射したユニット（ボス弾は null）
	/// <summary>
	/// Motion, range, damage-rate and effect data read by Shot, FixedUpdate, Hit and CalcDamage; it
	/// must be set before the first shot.
	/// </summary>
	private sBulletParam			mParam;
	/// <summary>
	/// The shooter's army and element: mArmy goes to the target's avoid check, and mElement goes to
	/// that check and to the affinity shown on hits.
	/// </summary>
	private eARMY_TYPE				mArmy;
	private eELEMENT_TYPE			mElement;
	private GameObject				mClanObj;			// ギルドバトル援軍の弾の見た目
	private bool					mRotateSubEffect;	// 着弾エフェクトを弾の向きに回す
	private bool					mSpTrack;			// 特殊軌跡を使える弾か
	private bool					mSpTrackUse;		// 今回の発射で特殊軌跡を使うか

	/// <summary>
	/// True while the bullet sits hidden in the pool; IsStandby reports it so a free bullet can be
	/// picked, and FixedUpdate and CheckTargetChange do nothing while it is set.
	/// </summary>
	private bool					mStandby = true;
	/// <summary>
	/// Picks the sides: ePLAYER_OBJECT bullets hit enemy soldiers and bosses, and any other type
	/// hits player soldiers and generals.
	/// </summary>
	private eOBJECT_TYPE			mObjType;
	private int						mShooterID;
	private eCHOICE_TYPE			mTargetType;
	private int						mTargetID;			// -1 なら地点目標
	private UnitBase				mTargetUnit;
	private GeneralUnit				mTargetGeneral;
	private BossUnit				mTargetBoss;
	/// <summary>
	/// Point aimed at while mTargetID is -1, either given by SetTargetPosition or copied from a
	/// target that died.
	/// </summary>
	private Vector2					mTargetPos;
	private int						mAttack;
	/// <summary>
	/// Army type, as an int, that retargeting prefers; -1 means no preference.
	/// </summary>
	private int						mArmyTarget;
	/// <summary>
	/// SE number played on impact; a negative value plays nothing.
	/// </summary>
	private int						mSeNo;
	/// <summary>
	/// Passed to the soldier damage calls, and blocks the additional effect on soldiers; general
	/// and boss shots always pass false.
	/// </summary>
	private bool					mInvincible;
	/// <summary>
	/// Distance moved per FixedUpdate step; Shot resets it to paramMoveSpeed and each step adds the
	/// acceleration.
	/// </summary>
	private float					mSpeed;

	/// <summary>
	/// Extra effect handed to hit soldiers and bosses; eSKILL_NON turns it off. Shot and
	/// DeleteBullet leave it unchanged, so it carries over between shots of a pooled bullet until
	/// set again.
	/// </summary>
	private eADDITIONAL_SKILL_TYPE	mAdditionalType = eADDITIONAL_SKILL_TYPE.eSKILL_NON;
	private int						mAdditionalMax;
	private float					mAdditionalRate;

	//==============================
	// 初期化
	//==============================
	public void SetBulletFirstInit( UnitBase cOwner, BattleManager_Script cBattleManager )
	{
		// A null owner marks a boss bullet, for which CalcDamage skips element and army rates and
		// criticals. The object stays hidden until Shot activates it.
		mOwner = cOwner;
		mBattleManager = cBattleManager;
		mStandby = true;
		gameObject.SetActive( false );
	}

	public void SetBulletParam( sBulletParam sParamData, eARMY_TYPE setArmy, eELEMENT_TYPE setElement )
	{
		mParam = sParamData;
		mArmy = setArmy;
		mElement = setElement;
	}

	public void SetClanBulletParam( sBulletParam sParamData, eARMY_TYPE setArmy, eELEMENT_TYPE setElement, GameObject cObj )
	{
		SetBulletParam( sParamData, setArmy, setElement );
		// The clan object is shown and hidden together with the bullet by Shot and DeleteBullet.
		mClanObj = cObj;
	}

	public void SetRotateSubEffect( bool bSet )
	{
		mRotateSubEffect = bSet;
	}

	public void SetSpTrackParticle()
	{
		// Marks the bullet as able to use the sub track effect; SetSpTrackUse chooses per shot
		// whether it does.
		mSpTrack = true;
	}

	public void SetSpTrackUse( bool set )
	{
		mSpTrackUse = set;
	}

	public void SetAdditionalParam( eADDITIONAL_SKILL_TYPE eAdditional, int nMax, float fRate )
	{
		mAdditionalType = eAdditional;
		mAdditionalMax = nMax;
		mAdditionalRate = fRate;
	}

	public bool IsStandby()
	{
		return mStandby;
	}

	public void DeleteBullet()
	{
		// Target references are cleared so a pooled bullet holds no unit; the next shot sets every
		// flight field again.
		mStandby = true;
		mTargetUnit = null;
		mTargetGeneral = null;
		mTargetBoss = null;
		if( mClanObj != null )
		{
			mClanObj.SetActive( false );
		}
		gameObject.SetActive( false );
	}

	//==============================
	// 発射
	//==============================
	public void SetTargetEnemy( EnemyUnit cTarget, eOBJECT_TYPE eType, int nID, float fX, float fY, float fAngle, int nAtk, int nArmyTarget, int nSe, bool bInvincible = false )
	{
		// Shot clears all target references, so each SetTarget method assigns its target after
		// calling it; swapping the order would lose the target.
		Shot( eType, nID, fX, fY, fAngle, nAtk, nArmyTarget, nSe, bInvincible );
		mTargetType = eCHOICE_TYPE.eSOLDIER;
		mTargetUnit = cTarget;
		mTargetID = cTarget.GetID();
	}

	public void SetTargetPlayer( PlayerUnit cTarget, eOBJECT_TYPE eType, int nID, float fX, float fY, float fAngle, int nAtk, int nArmyTarget, int nSe, bool bInvincible = false )
	{
		Shot( eType, nID, fX, fY, fAngle, nAtk, nArmyTarget, nSe, bInvincible );
		mTargetType = eCHOICE_TYPE.eSOLDIER;
		mTargetUnit = cTarget;
		mTargetID = cTarget.GetID();
	}

	public void SetTargetGeneral( GeneralUnit cTarget, eOBJECT_TYPE eType, int nID, float fX, float fY, float fAngle, int nAtk, int nArmyTarget, int nSe )
	{
		Shot( eType, nID, fX, fY, fAngle, nAtk, nArmyTarget, nSe, false );
		mTargetType = eCHOICE_TYPE.eGENERAL;
		mTargetGeneral = cTarget;
		mTargetID = cTarget.GetID();
	}

	public void SetTargetBoss( BossUnit cTarget, eOBJECT_TYPE eType, int nID, float fX, float fY, float fAngle, int nAtk, int nArmyTarget, int nSe )
	{
		Shot( eType, nID, fX, fY, fAngle, nAtk, nArmyTarget, nSe, false );
		mTargetType = eCHOICE_TYPE.eBOSS;
		mTargetBoss = cTarget;
		mTargetID = cTarget.GetID();
	}

	public void SetTargetPosition( eOBJECT_TYPE eType, int nID, float fTargetX, float fTargetY, float fX, float fY, float fAngle, int nAtk, int nArmyTarget, int nSe, bool bInvincible )
	{
		Shot( eType, nID, fX, fY, fAngle, nAtk, nArmyTarget, nSe, bInvincible );
		// mTargetType is left as it was; with mTargetID at -1 no code path reads it.
		mTargetID = -1;
		mTargetPos = new Vector2( fTargetX, fTargetY );
	}

	private void Shot( eOBJECT_TYPE eType, int nID, float fX, float fY, float fAngle, int nAtk, int nArmyTarget, int nSe, bool bInvincible )
	{
		mStandby = false;
		mObjType = eType;
		mShooterID = nID;
		mAttack = nAtk;
		mArmyTarget = nArmyTarget;
		mSeNo = nSe;
		mInvincible = bInvincible;
		// Each shot restarts at the base speed, dropping the acceleration of the previous flight.
		mSpeed = mParam.paramMoveSpeed;
		mTargetUnit = null;
		mTargetGeneral = null;
		mTargetBoss = null;
		// Only x and y come from the shooter; the current z is kept.
		transform.localPosition = new Vector3( fX, fY, transform.localPosition.z );
		transform.localEulerAngles = new Vector3( 0.0f, 0.0f, fAngle );
		gameObject.SetActive( true );
		if( mClanObj != null )
		{
			mClanObj.SetActive( true );
		}
		if( mParam.paramStartEffectID >= 0 )
		{
			mBattleManager.GetEffectManager().OneShotBulletParticle( mParam.paramStartEffectID, fX, fY );
		}
	}

	//==============================
	// 目標
	//==============================
	// 発射時に目標が倒れていたら、近くの別の目標へ向け直す（いなければ地点へ）
	public void CheckTargetChange()
	{
		// Acts only on a flying bullet whose unit target is dead or missing; point shots and
		// living targets are left alone.
		if( mStandby || mTargetID < 0 || !IsTargetDead() )
		{
			return;
		}
		// Read before the target fields change, so the bullet can fly on to this spot when no
		// other target is left.
		Vector2 vNow = GetTargetPos();
		eCHOICE_TYPE eType;
		int nTargetID;
		// The current type and ID are passed so the dead target itself cannot be chosen again.
		CalcNearTarget( mObjType == eOBJECT_TYPE.ePLAYER_OBJECT, mTargetType, mTargetID, mArmyTarget, out eType, out nTargetID );
		if( nTargetID < 0 )
		{
			mTargetID = -1;
			mTargetPos = vNow;
			return;
		}
		mTargetType = eType;
		mTargetID = nTargetID;
		mTargetUnit = null;
		mTargetGeneral = null;
		mTargetBoss = null;
		switch( eType )
		{
		case eCHOICE_TYPE.eSOLDIER:
			// The soldier comes from the side opposite the shooter, matching the list
			// CalcNearTarget searched.
			mTargetUnit = mObjType == eOBJECT_TYPE.ePLAYER_OBJECT ? (UnitBase)mBattleManager.GetEnemyUnit( nTargetID ) : mBattleManager.GetPlayerUnit( nTargetID );
			break;
		case eCHOICE_TYPE.eGENERAL:
			mTargetGeneral = mBattleManager.GetGeneralUnit( nTargetID );
			break;
		case eCHOICE_TYPE.eBOSS:
			mTargetBoss = mBattleManager.GetBossUnit( nTargetID );
			break;
		}
	}

	/// <summary>
	/// Finds the living opposing target nearest to this bullet, other than nTargetID of eNowType.
	/// Units of the army nArmyTarget (when not -1) come first. nTargetID is -1 when none is left.
	/// </summary>
	public void CalcNearTarget( bool bPlayer, eCHOICE_TYPE eNowType, int nNowID, int nArmyTarget, out eCHOICE_TYPE eType, out int nTargetID )
	{
		eType = eCHOICE_TYPE.eSOLDIER;
		nTargetID = -1;
		Vector2 vPos = new Vector2( transform.localPosition.x, transform.localPosition.y );
		// fBest and bBestArmy hold the current best. A soldier of the preferred army beats any
		// other soldier whatever the distance, and within the same group the nearer one wins.
		float fBest = float.MaxValue;
		bool bBestArmy = false;

		int nCount = bPlayer ? mBattleManager.GetEnemyHitEnableCount() : mBattleManager.GetPlayerHitEnableCount();
		for( int i = 0; i < nCount; i++ )
		{
			int nID = bPlayer ? mBattleManager.GetEnemyHitEnableID( i ) : mBattleManager.GetPlayerHitEnableID( i );
			UnitBase cUnit = bPlayer ? (UnitBase)mBattleManager.GetEnemyUnit( nID ) : mBattleManager.GetPlayerUnit( nID );
			// The current target is skipped by ID only when it is a soldier, since IDs are
			// compared within one kind; dead soldiers are skipped too.
			if( ( eNowType == eCHOICE_TYPE.eSOLDIER && nID == nNowID ) || cUnit.IsDeath() )
			{
				continue;
			}
			bool bArmy = nArmyTarget != -1 && (int)cUnit.GetArmyType() == nArmyTarget;
			float fDist = ( cUnit.GetNowPosition() - vPos ).magnitude;
			// Example with nArmyTarget 2: soldier A of army 2 at distance 50 and soldier B of army
			// 1 at 10 gives A; had both been army 1, B at 10 would win.
			if( ( bArmy && !bBestArmy ) || ( bArmy == bBestArmy && fDist < fBest ) )
			{
				fBest = fDist;
				bBestArmy = bArmy;
				eType = eCHOICE_TYPE.eSOLDIER;
				nTargetID = nID;
			}
		}
		// A soldier of the preferred army ends the search, so generals and bosses compete only
		// when none of that army lives.
		if( bBestArmy )
		{
			return;
		}

		// Player bullets then look at bosses and others at generals. One replaces the soldier only
		// when strictly nearer, for example a boss at 25 over a soldier at 30.
		nCount = bPlayer ? mBattleManager.GetBossHitEnableCount() : mBattleManager.GetGeneralHitEnableCount();
		for( int i = 0; i < nCount; i++ )
		{
			int nID = bPlayer ? mBattleManager.GetBossHitEnableID( i ) : mBattleManager.GetGeneralHitEnableID( i );
			eCHOICE_TYPE eKind = bPlayer ? eCHOICE_TYPE.eBOSS : eCHOICE_TYPE.eGENERAL;
			if( eNowType == eKind && nID == nNowID )
			{
				continue;
			}
			bool bDead = bPlayer ? mBattleManager.GetBossUnit( nID ).IsDeath() : mBattleManager.GetGeneralUnit( nID ).IsDeath();
			if( bDead )
			{
				continue;
			}
			Vector2 vTarget = bPlayer ? mBattleManager.GetBossUnit( nID ).GetNowPosition() : mBattleManager.GetGeneralUnit( nID ).GetNowPosition();
			float fDist = ( vTarget - vPos ).magnitude;
			if( fDist < fBest )
			{
				fBest = fDist;
				eType = eKind;
				nTargetID = nID;
			}
		}
	}

	/// <summary>
	/// A null reference counts as dead; soldier targets fall under default.
	/// </summary>
	private bool IsTargetDead()
	{
		switch( mTargetType )
		{
		case eCHOICE_TYPE.eGENERAL:
			return mTargetGeneral == null || mTargetGeneral.IsDeath();
		case eCHOICE_TYPE.eBOSS:
			return mTargetBoss == null || mTargetBoss.IsDeath();
		default:
			return mTargetUnit == null || mTargetUnit.IsDeath();
		}
	}

	/// <summary>
	/// A unit target gives its current position, so the bullet homes on a moving target; a point
	/// target gives the stored point.
	/// </summary>
	private Vector2 GetTargetPos()
	{
		if( mTargetID >= 0 )
		{
			switch( mTargetType )
			{
			case eCHOICE_TYPE.eGENERAL:
				return mTargetGeneral.GetNowPosition();
			case eCHOICE_TYPE.eBOSS:
				return mTargetBoss.GetNowPosition();
			default:
				return mTargetUnit.GetNowPosition();
			}
		}
		return mTargetPos;
	}

	//==============================
	// 移動
	//==============================
	void FixedUpdate()
	{
		// While paused or during a skill the bullet freezes in place, with no movement, effect or
		// hit.
		if( mStandby || mBattleManager.GetGamePauseFlag() || mBattleManager.GetGameSkillFlag() )
		{
			return;
		}
		// A target that dies in flight leaves the bullet flying on to where it stood.
		if( mTargetID >= 0 && IsTargetDead() )
		{
			// The position is read before mTargetID becomes -1; in the other order GetTargetPos
			// would return the old stored point.
			mTargetPos = GetTargetPos();
			mTargetID = -1;
		}

		Vector2 vPos = new Vector2( transform.localPosition.x, transform.localPosition.y );
		Vector2 vDir = GetTargetPos() - vPos;
		float fDist = vDir.magnitude;
		// The reach is the larger of the step and the hit range, so a fast bullet cannot step past
		// its target: at speed 12, hit range 8 and distance 10 it hits now. A zero distance is
		// caught here too when speed or hit range is non-negative, keeping zero out of the
		// division below.
		if( fDist <= Mathf.Max( mSpeed, mParam.paramObjectHitRange ) )
		{
			Hit();
			return;
		}

		vDir /= fDist;
		vPos += vDir * mSpeed;
		transform.localPosition = new Vector3( vPos.x, vPos.y, transform.localPosition.z );
		if( mParam.paramBulletRotateType == eBULLET_ROTATE_TYPE.eMOVE_ROTATE )
		{
			// Only eMOVE_ROTATE bullets turn toward their heading; others keep the angle set at
			// launch.
			transform.localEulerAngles = new Vector3( 0.0f, 0.0f, Mathf.Atan2( vDir.y, vDir.x ) * Mathf.Rad2Deg );
		}
		if( mParam.paramTrackEffectID >= 0 )
		{
			// The sub track effect is used only when the bullet is marked for it, this shot
			// enabled it and a sub track ID is set.
			int nTrack = ( mSpTrack && mSpTrackUse && mParam.paramSubTrackEffectID >= 0 ) ? mParam.paramSubTrackEffectID : mParam.paramTrackEffectID;
			mBattleManager.GetEffectManager().OneShotBulletParticle( nTrack, vPos.x, vPos.y );
		}

		// Acceleration is added after moving, so the first step uses paramMoveSpeed; a max speed
		// of 0 or less means no cap. Speed 5, acceleration 2 and max 10 give steps of 5, 7, 9, 10,
		// 10.
		mSpeed += mParam.paramMoveSpeedAcceleration;
		if( mParam.paramMoveMaxSpeed > 0.0f && mSpeed > mParam.paramMoveMaxSpeed )
		{
			mSpeed = mParam.paramMoveMaxSpeed;
		}
	}

	//==============================
	// 着弾
	//==============================
	private void Hit()
	{
		// The target position is taken first; the end effect is drawn there plus the offset, not
		// at the bullet.
		Vector2 vPos = GetTargetPos();
		if( mTargetID >= 0 )
		{
			switch( mTargetType )
			{
			case eCHOICE_TYPE.eGENERAL:
				HitGeneral( mTargetGeneral );
				break;
			case eCHOICE_TYPE.eBOSS:
				HitBoss( mTargetBoss );
				break;
			default:
				HitUnit( mTargetUnit );
				break;
			}
		}
		else
		{
			// A point shot damages every opposing unit around the point.
			HitArea( vPos );
		}

		if( mParam.paramEndEffectID >= 0 )
		{
			float fX = vPos.x + mParam.paramEffectOffsetX;
			float fY = vPos.y + mParam.paramEffectOffsetY;
			if( mRotateSubEffect )
			{
				// The rotated variant uses the bullet's current z angle, which is its heading when
				// it rotates with movement.
				mBattleManager.GetEffectManager().OneShotBulletParticleEx( mParam.paramEndEffectID, fX, fY, transform.localEulerAngles.z );
			}
			else
			{
				mBattleManager.GetEffectManager().OneShotBulletParticle( mParam.paramEndEffectID, fX, fY );
			}
		}
		PlayEndSe();
		// DeleteBullet runs last, after the effects and SE have used the bullet's data.
		DeleteBullet();
	}

	// 地点着弾：着弾範囲にいる相手側すべてに当てる
	private void HitArea( Vector2 vPos )
	{
		// The damage radius falls back to the hit range when paramDamageRange is not positive.
		float fRange = mParam.paramDamageRange > 0.0f ? mParam.paramDamageRange : mParam.paramObjectHitRange;
		float fDist;
		bool bPlayer = mObjType == eOBJECT_TYPE.ePLAYER_OBJECT;

		int nCount = bPlayer ? mBattleManager.GetEnemyHitEnableCount() : mBattleManager.GetPlayerHitEnableCount();
		for( int i = 0; i < nCount; i++ )
		{
			int nID = bPlayer ? mBattleManager.GetEnemyHitEnableID( i ) : mBattleManager.GetPlayerHitEnableID( i );
			UnitBase cUnit = bPlayer ? (UnitBase)mBattleManager.GetEnemyUnit( nID ) : mBattleManager.GetPlayerUnit( nID );
			// A unit is hit when its hit circle overlaps the damage circle; dead units are
			// screened out in HitUnit.
			if( CollisionUtil.FastCircleCircleIntersect( vPos, fRange, cUnit.GetNowPosition(), cUnit.GetObjHitRange(), out fDist ) )
			{
				HitUnit( cUnit );
			}
		}
		if( bPlayer )
		{
			for( int i = 0; i < mBattleManager.GetBossHitEnableCount(); i++ )
			{
				BossUnit cBoss = mBattleManager.GetBossUnit( mBattleManager.GetBossHitEnableID( i ) );
				if( CollisionUtil.FastCircleCircleIntersect( vPos, fRange, cBoss.GetNowPosition(), cBoss.GetObjHitRange(), out fDist ) )
				{
					HitBoss( cBoss );
				}
			}
		}
		else
		{
			for( int i = 0; i < mBattleManager.GetGeneralHitEnableCount(); i++ )
			{
				GeneralUnit cGeneral = mBattleManager.GetGeneralUnit( mBattleManager.GetGeneralHitEnableID( i ) );
				if( CollisionUtil.FastCircleCircleIntersect( vPos, fRange, cGeneral.GetNowPosition(), cGeneral.GetObjHitRange(), out fDist ) )
				{
					HitGeneral( cGeneral );
				}
			}
		}
	}

	private void HitUnit( UnitBase cTarget )
	{
		if( cTarget == null || cTarget.IsDeath() )
		{
			return;
		}
		// An avoided shot shows a zero and does no damage and no additional effect.
		if( cTarget.CheckAvoidAttack( mArmy, mElement ) )
		{
			cTarget.SetDamageVal( 0, false, BattleAffinityVal.AFFINITY_NORMAL, true, true, true );
			return;
		}
		bool bCritical;
		int nDamage = CalcDamage( cTarget.GetDefense(), cTarget.GetElementType(), cTarget.GetArmyType(), out bCritical );
		// The target's additional defence value is added to the base damage, then the result is
		// floored to 1 again, so a soldier hit always does at least 1.
		nDamage += cTarget.GetCalcAdditionalDefVal( nDamage );
		if( nDamage <= 0 )
		{
			nDamage = 1;
		}
		int nAffinity = GetAffinity( cTarget.GetElementType() );
		cTarget.SetAtkUnitID( mShooterID );
		cTarget.SetDamage( mOwner, nDamage, true, false, mInvincible, false, true );
		cTarget.SetDamageVal( nDamage, bCritical, nAffinity, true, mInvincible, true );
		// Invincible shots carry no additional effect onto soldiers.
		if( mAdditionalType != eADDITIONAL_SKILL_TYPE.eSKILL_NON && !mInvincible )
		{
			cTarget.SetAdditionalParam( mAdditionalType, mAdditionalMax, mAdditionalRate, mShooterID, mAttack );
		}
	}

	private void HitGeneral( GeneralUnit cTarget )
	{
		if( cTarget == null || cTarget.IsDeath() )
		{
			return;
		}
		bool bCritical;
		// Generals get no element, so no element rate applies; they always show normal affinity
		// and receive no additional effect.
		int nDamage = CalcDamage( cTarget.GetDefense(), eELEMENT_TYPE.eNONE, mArmy, out bCritical );
		cTarget.SetDamage( mOwner, nDamage, true );
		cTarget.SetDamageVal( nDamage, bCritical, BattleAffinityVal.AFFINITY_NORMAL, true );
	}

	private void HitBoss( BossUnit cTarget )
	{
		if( cTarget == null || cTarget.IsDeath() )
		{
			return;
		}
		bool bCritical;
		int nDamage = CalcDamage( cTarget.GetDefense(), cTarget.GetElementType(), cTarget.GetArmyType(), out bCritical );
		cTarget.SetDamage( mOwner, nDamage, true );
		cTarget.SetDamageVal( nDamage, bCritical, GetAffinity( cTarget.GetElementType() ), true, false, true );
		// Bosses receive the additional effect whatever mInvincible is.
		if( mAdditionalType != eADDITIONAL_SKILL_TYPE.eSKILL_NON )
		{
			cTarget.SetAdditionalParam( mAdditionalType, mAdditionalMax, mAdditionalRate, mShooterID, mAttack );
		}
	}

	/// <summary>
	/// The battle's damage rule, as the melee hits compute it: attack x element rate x army rate x
	/// 0.1, minus defence x 0.05 unless the shot is critical, at least 1, plus a random attack/64 to
	/// attack/32. Boss bullets (no owner) use rates of 1 and no critical.
	/// </summary>
	private int CalcDamage( int nDefense, eELEMENT_TYPE eTargetElement, eARMY_TYPE eTargetArmy, out bool bCritical )
	{
		// Worked example: attack 1000 and paramDamageRate 0 give rate 1; element value 1.5 and
		// army value 1 give 1500; defence 800, not critical, gives 40; (int)(150 - 40) is 110,
		// then GetRandom(15, 31) is added, since 1000/64 and 1000/32 truncate to 15 and 31.
		float fRate = mParam.paramDamageRate > 0.0f ? mParam.paramDamageRate : 1.0f;
		float fAtk = mAttack * fRate;
		bCritical = false;
		if( mOwner != null )
		{
			if( eTargetElement != eELEMENT_TYPE.eNONE )
			{
				fAtk *= mOwner.GetElementVal( eTargetElement );
			}
			fAtk *= mOwner.GetArmyVal( eTargetArmy );
			// The shot is critical when paramCritical exceeds the GetRandom(0, 100) roll, and a
			// critical ignores defence.
			bCritical = mOwner.GetArmyParam().paramCritical > mBattleManager.GetRandom( 0, 100 );
		}
		float fDef = bCritical ? 0.0f : nDefense * 0.05f;
		// The cast truncates toward zero before the floor to 1.
		int nDamage = (int)( fAtk * 0.1f - fDef );
		if( nDamage <= 0 )
		{
			nDamage = 1;
		}
		nDamage += mBattleManager.GetRandom( mAttack / 64, mAttack / 32 );
		return nDamage;
	}

	private int GetAffinity( eELEMENT_TYPE eTargetElement )
	{
		// This affinity only goes to SetDamageVal; CalcDamage does not use it.
		return mBattleManager.GetElementAffinityVal( mElement, eTargetElement );
	}

	// 着弾SE（読み込み済みの攻撃SEリストから探す）
	private void PlayEndSe()
	{
		if( mSeNo < 0 )
		{
			return;
		}
		// The SE number is matched against the loaded attack SE list, and its index is what the
		// audio manager plays; the first match wins and no match plays nothing.
		for( int i = 0; i < mBattleManager.mBattleRoot.GetAtkSeCountMax(); i++ )
		{
			if( mBattleManager.mBattleRoot.mLoadAtkSeList[i] == mSeNo )
			{
				mBattleManager.GetAtkSeAudioManager().PlaySe( i );
				break;
			}
		}
	}
}
