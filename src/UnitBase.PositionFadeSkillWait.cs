/*
 * Shared per-unit handling of position, facing, map bounds, alpha fades and the pause while a
 * skill plays. A skill puts units in skill wait, and per-frame checks return them to wait once the
 * battle manager's skill flag drops. Skill hits are stored first and applied only after the unit's
 * fade has ended. Fades are set up by count and step, then advanced one step per FadeUpdate call,
 * and mFadeEnd links the two halves: the stored damage waits on it.
 */
using UnityEngine;

//============================================================
//------------------------------------------------------------
//	ユニット基底スクリプト（位置・フェード・スキル待機）
//	PlayerUnit と EnemyUnit が共通で呼ぶ処理
//------------------------------------------------------------
//============================================================
public partial class UnitBase : MonoBehaviour, IArmyParam
{
	//現在位置情報取得
	public Vector2 GetNowPosition()
	{
		// Drops z, which carries draw order rather than map position.
		return new Vector2( transform.localPosition.x, transform.localPosition.y );
	}

	//ローカル位置情報取得
	public Vector3 GetTransPosition()
	{
		return transform.localPosition;
	}

	//現在位置情報セット
	public void SetNowPosition( Vector2 set )
	{
		// z is reset to 0 here, and CalcPriority runs after the move so draw order follows the new
		// spot.
		transform.localPosition = new Vector3( set.x, set.y, 0.0f );
		CalcPriority();
	}

	//現在角度取得
	public Vector2 GetNowVec()
	{
		return mPosVec;
	}

	//タイルマップ番号の取得
	public int GetMapNo()
	{
		return mTileMapNo;
	}

	//ユニットアニメ方向判定
	protected void CalcAnimPlane()
	{
		// Units with hit checks off keep their current facing whatever mPosVec says.
		if( mUnitHitEnable )
		{
			// A zero x vector counts as facing right; the sprite is mirrored by a 180 degree Y
			// turn only when the direction flips.
			if( mPosVec.x >= 0.0f )
			{//右向き
				if( !mAnimRightFlag )
				{
					transform.rotation = Quaternion.Euler( 0.0f, 0.0f, 0.0f );
					mAnimRightFlag = true;
				}
			}
			else
			{//左向き
				if( mAnimRightFlag )
				{
					transform.rotation = Quaternion.Euler( 0.0f, REVERSAL_ANGLE, 0.0f );
					mAnimRightFlag = false;
				}
			}
		}
	}

	//スキル終了後の座標判定：陣営の進行方向を向き直して描画順を取り直す
	public void ForceCalcInitPos()
	{
		// Faces the side's advance direction: +x for the player, -x otherwise.
		mPosVec = new Vector2( mPlayerFlag ? 1.0f : -1.0f, 0.0f );
		mPosPriority.x = transform.localPosition.x;
		mPosPriority.y = transform.localPosition.y;
		// z grows with height above the map's bottom limit, plus 300. For example, a bottom limit
		// of -200 and a y of 50 give 250 + 300 = 550.
		mPosPriority.z = -mMapLimitRD.y + transform.localPosition.y;
		mPosPriority.z += 300.0f;
		transform.localPosition = mPosPriority;
		mAnimRightFlag = ( mPosVec.x >= 0.0f );
		// The rotation is written directly rather than through CalcAnimPlane, so the turn happens
		// even when hit checks are off.
		transform.rotation = Quaternion.Euler( 0.0f, mAnimRightFlag ? 0.0f : REVERSAL_ANGLE, 0.0f );
	}

	//バレット用オフセット計算（アニメイベント値を符号と X/Y に分解）
	protected void CalcBulletOffset( int val, out float offsetX, out float offsetY )
	{
		offsetX = 0.0f;
		offsetY = 0.0f;
		// A value of 0 means no offset at all.
		if( val == 0 )
		{
			return;
		}
		// The event value packs an X field and a Y field, each with a sign part. A sign part above
		// ANIM_EVENT_PN makes that axis negative.
		int vNo = val / ANIM_EVENT_X_CHECK;
		int nVal = val % ANIM_EVENT_X_VAL;
		int nNo = nVal / ANIM_EVENT_Y_CHECK;
		int oX = ( val % ANIM_EVENT_X_CHECK ) / ANIM_EVENT_X_VAL;
		int oY = nVal % ANIM_EVENT_Y_CHECK;

		if( vNo > ANIM_EVENT_PN )
		{
			oX *= -1;
		}
		if( nNo > ANIM_EVENT_PN )
		{
			oY *= -1;
		}
		offsetX = oX;
		offsetY = oY;

		//左向きならオフセットも反転
		if( mPosVec.x < 0.0f )
		{
			offsetX = offsetX * -1.0f;
		}
	}

	//画面外ヒット判定：当たり円がマップ外に出たら押し戻す
	protected bool OutFrameHitCheck()
	{
		if( !mUnitHitEnable )
		{
			return false;
		}

		bool bHit = false;
		// The hit radius: the unit's centre is kept at least this far inside each limit.
		float fRange = mArmyParamData.paramObjectHitRange;
		Vector3 vPos = transform.localPosition;

		// Each axis is clamped on its own, so a corner pushes both x and y back in one call. Only
		// one side per axis is tested. Example: LU.x -500, range 20, x -490 gives -500 > -510, so
		// x becomes -480.
		if( mMapLimitLU.x > ( vPos.x - fRange ) )
		{
			vPos.x = mMapLimitLU.x + fRange;
			bHit = true;
		}
		else if( mMapLimitRD.x < ( vPos.x + fRange ) )
		{
			vPos.x = mMapLimitRD.x - fRange;
			bHit = true;
		}

		// Map y grows upward, so the upper-left limit holds the largest y.
		if( mMapLimitLU.y < ( vPos.y + fRange ) )
		{
			vPos.y = mMapLimitLU.y - fRange;
			bHit = true;
		}
		else if( mMapLimitRD.y > ( vPos.y - fRange ) )
		{
			vPos.y = mMapLimitRD.y + fRange;
			bHit = true;
		}

		if( bHit )
		{
			// The position is written only on a hit. z is kept, since vPos started from
			// localPosition.
			transform.localPosition = vPos;
		}
		return bHit;
	}

	//指定箇所がマップ外ならtrue
	protected bool CheckLimitMapPos( float posX, float posY )
	{
		// Tests the bare point with no hit radius, so a point exactly on a limit counts as inside.
		if( mMapLimitLU.x > posX )
			return true;
		if( mMapLimitRD.x < posX )
			return true;
		if( mMapLimitLU.y < posY )
			return true;
		if( mMapLimitRD.y > posY )
			return true;

		return false;
	}

	//立っているタイルの属性チェック
	protected void CheckUnitMapAttr()
	{
		// mTileMapNo is -1 while the unit stands outside the map; the last attribute is kept.
		if( mTileMapNo >= 0 )
		{
			mUnitMapAttr = mBattleManager.GetUnitMapAttribute( mTileMapNo );
		}
	}

	//フェード処理
	protected void FadeUpdate()
	{
		if( !mFadeEnd )
		{
			// One step per call. The final step snaps alpha to its end value (DEFAULT_SCALE for a
			// fade in, 0 for a fade out), so summed float steps can't leave it slightly off.
			if( mFadeCount > 0 )
			{
				mFadeCount -= 1;
				if( mFadeCount == 0 )
				{
					if( mFadeInAlpha )
					{
						mChangeAlpha = DEFAULT_SCALE;
					}
					else if( mFadeOutAlpha )
					{
						mChangeAlpha = 0.0f;
					}
					mFadeEnd = true;
				}
				else
				{
					mChangeAlpha += mAddAlpha;
				}
				// Only the alpha of mFadeColor changes, and the whole colour is then assigned to
				// the renderer.
				mFadeColor.a = mChangeAlpha;
				mSpRenderer.color = mFadeColor;
			}
		}
		else if( mFadeInAlpha && mColorCount > 0 )
		{
			mColorCount -= 1;
			if( mColorCount == 0 )
			{
				mSpRenderer.color = mColor;
			}
			else
			{
				mChangeColor += mSubColor;
				mSpRenderer.color = mChangeColor;
			}
		}
	}

	//フェードアウト処理セット
	public void SetFadeOut()
	{
		mFadeCount = 10;
		mChangeAlpha = DEFAULT_SCALE;
		// Ten steps of a tenth of mAlpha each; for example, mAlpha 1 gives -0.1 per call. The
		// start value is DEFAULT_SCALE, while the step is sized from mAlpha.
		mAddAlpha = -( mAlpha / mFadeCount );
		mFadeOutAlpha = true;
		mFadeInAlpha = false;
		mFadeEnd = false;
	}

	//フェードイン処理セット
	public void SetFadeIn()
	{
		mFadeCount = 10;
		mChangeAlpha = 0.0f;
		mAddAlpha = ( mAlpha / mFadeCount );
		mFadeOutAlpha = false;
		mFadeInAlpha = true;
		mFadeEnd = false;
	}

	//基本フェードを戻す（フェードアウト後のみフェードイン）
	public void SetBaseFade()
	{
		// A unit already fading in, or faded in, is not restarted; only one left after SetFadeOut
		// is brought back.
		if( !mFadeInAlpha )
		{
			SetFadeIn();
		}
	}

	//スキル状態セット処理。bScreen は画面内にいるか（味方は false）
	public void SetSkillWait( bool bScreen )
	{
		// Only living units not already in a skill or death state. A repeat call does nothing,
		// which is why SetForceSkillWait clears the state first.
		if(    mArmyParamData.paramHp > 0
			&& mUnitState != eUNIT_STATE.eSTATE_SKILL_WAIT
			&& mUnitState != eUNIT_STATE.eSTATE_SKILL_DAMAGE
			&& mUnitState != eUNIT_STATE.eSTATE_DEATH )
		{
			mUnitState = eUNIT_STATE.eSTATE_SKILL_WAIT;
			mUnitIcon.SetActive( false );
			// A unit that used the skill plays its wait animation facing mSkillVec; for the others
			// the animation is stopped.
			if( !mSkillUseFlag )
			{
				mUnitAnim.Stop( false );
			}
			else
			{
				mPosVec = mSkillVec;
				mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_WAIT, mPosVec );
			}
			// Clears any tint left by the colour fade.
			mSpRenderer.color = mColor;
			mUnitHpBar.SetActive( false );

			// Units out of play and out of view are faded out for the skill.
			if( !mUnitHitEnable && !bScreen )
			{
				mUnitAnim.Play( false );
				mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_WAIT, mPosVec );
				SetFadeOut();
			}
		}
	}

	//スキル開始時に、前のスキルの待機・被弾中でも待機に入れ直す
	public void SetForceSkillWait( bool bScreen )
	{
		if( mUnitState == eUNIT_STATE.eSTATE_SKILL_WAIT || mUnitState == eUNIT_STATE.eSTATE_SKILL_DAMAGE )
		{
			// Without this reset, SetSkillWait would skip units still held by the previous skill.
			mUnitState = eUNIT_STATE.eSTATE_WAIT;
		}
		SetSkillWait( bScreen );
	}

	//スキル終了時の判定
	protected void CheckSkillWait()
	{
		// A cleared skill flag on the battle manager marks the skill as over.
		if( !mBattleManager.GetGameSkillFlag() )
		{
			mUnitAnim.Play( false );
			// Units holding stored skill hits go to damage wait, where CheckSkillWaitDamage
			// applies the hits once the fade ends.
			if( mSkillWaitDamageEnable )
			{
				mUnitState = eUNIT_STATE.eSTATE_SKILL_DAMAGE_WAIT;
			}
			else
			{
				mUnitState = eUNIT_STATE.eSTATE_WAIT;
				mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_WAIT, mPosVec );
			}
			mSkillUseFlag = false;
			mUnitHpBar.SetActive( true );
			// Brings back units that were faded out for the skill.
			SetBaseFade();
		}
		else
		{
			//スキル中はアニメ終了後に待機アニメへ戻す
			if( mSkillUseFlag && mUnitAnim.IsAnimEnd() && mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_WAIT )
			{
				mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_WAIT, mPosVec );
			}
		}
	}

	//スキルダメージ状態セット（魔法の被弾はバーサーカーのみ別アニメ）
	public void SetSkillDamage( bool magic = false )
	{
		mUnitAnim.Play( false );
		if( magic && mArmyParamData.paramArmyType == eARMY_TYPE.eBERSERKER )
		{
			mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_DAMAGE02, mPosVec );
		}
		else
		{
			mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_DAMAGE01, mPosVec );
		}
		mUnitState = eUNIT_STATE.eSTATE_SKILL_DAMAGE;
	}

	//スキルによるダメージ処理（揺れ・押し出し）
	protected void CheckSkillDamage()
	{
		if( !mBattleManager.GetGameSkillFlag() )
		{
			if( mSkillWaitDamageEnable )
			{
				mUnitState = eUNIT_STATE.eSTATE_SKILL_DAMAGE_WAIT;
			}
			else
			{
				mUnitState = eUNIT_STATE.eSTATE_WAIT;
				mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_WAIT, mPosVec );
			}
			SetBaseFade();
			mSkillDamageShake = false;
			mSkillDamagePush = false;
			mUnitHpBar.SetActive( true );
			return;
		}
		else if( mSkillDamageShake )
		{
			Vector3 vPos = transform.localPosition;
			// Jitters x around mDamageBasePosX by SKILL_DAMAGE_SHAKE_POW each call until
			// mSkillDamageShakeTime passes, then snaps to the base position.
			if( vPos.x > mDamageBasePosX )
			{
				vPos.x -= SKILL_DAMAGE_SHAKE_POW;
			}
			else
			{
				vPos.x += SKILL_DAMAGE_SHAKE_POW;
			}
			if( mSkillDamageShakeTime < Time.time )
			{
				vPos.x = mDamageBasePosX;
				vPos.y = mDamageBasePosY;
				mSkillDamageShake = false;
			}
			transform.localPosition = vPos;
		}
		else if( mSkillDamagePush )
		{
			// Speed falls by SKILL_DAMAGE_PUSH_SPEED before each move, so the push slows down.
			// Because the shake branch is tested first, the push starts only after the shake ends.
			mSkillDamagePushSpeed -= SKILL_DAMAGE_PUSH_SPEED;
			if( mSkillDamagePushSpeed <= 0.0f )
			{
				mSkillDamagePush = false;
			}
			else
			{
				Vector3 vPos = transform.localPosition;
				vPos.x += mSkillDamageVec.x * mSkillDamagePushSpeed;
				vPos.y += mSkillDamageVec.y * mSkillDamagePushSpeed;
				transform.localPosition = vPos;
			}
		}
	}

	//溜めたスキルダメージを与える
	private void ApplySkillWaitDamage()
	{
		mSkillWaitDamageEnable = false;
		for( int i = 0; i < mSkillAttackerList.Count; i++ )
		{
			// Each stored hit goes through SetDamage with its own attacker.
			SetDamage( mSkillAttackerList[i].Attacker, mSkillAttackerList[i].Damage, true, false, false, false, true, true );
		}
		mSkillAttackerList.Clear();
		// With the late-draw skip set, the summed multi-hit damage is shown here as one number.
		if( mLateDrawSkipFlag )
		{
			// For example, hits of 120 and 80 show one 200. It is critical if any hit was, and it
			// uses the last hit's element.
			SetDamageVal( mLateDrawDamageVal, mSkillWaitCritical, mSkillWaitElement, true, false, true, true );
		}
		// Totals are reset so the next skill starts from zero.
		mLateDrawSkipFlag = false;
		mLateDrawDamageVal = 0;
		mSkillWaitCritical = false;
	}

	//スキルダメージ時の遅延：フェード終了後に溜めたダメージを与える
	protected void CheckSkillWaitDamage()
	{
		if( mFadeEnd && mSkillWaitDamageEnable )
		{
			ApplySkillWaitDamage();
			if( mArmyParamData.paramHp > 0 )
			{
				mUnitState = eUNIT_STATE.eSTATE_WAIT;
				mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_WAIT, mPosVec );
			}
			else
			{
				// A unit killed by the stored hits is flagged with mAtkUnitSkill instead of
				// returning to wait.
				mAtkUnitSkill = true;
			}
		}
		else if( !mSkillWaitDamageEnable )
		{
			// With nothing stored, the unit goes straight back to wait.
			mUnitState = eUNIT_STATE.eSTATE_WAIT;
		}
	}

	//スキルダメージ時の遅延（押し返しなどで待機から外れた場合）
	protected void CheckForceSkillWaitDamage()
	{
		// Covers units that left damage wait before their stored hits were applied. The skill must
		// be over and the fade ended.
		if( mSkillWaitDamageEnable && mFadeEnd && mUnitState != eUNIT_STATE.eSTATE_SKILL_DAMAGE_WAIT
			&& !mBattleManager.GetGameSkillFlag() )
		{
			ApplySkillWaitDamage();
			if( mArmyParamData.paramHp <= 0 )
			{
				mAtkUnitSkill = true;
			}
		}
	}

	//麻痺中は被弾アニメのまま、解けたら待機へ
	protected void CheckParalysisWait()
	{
		if( mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_PARALYSIS] )
		{
			if( mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_DAMAGE01 )
			{
				mUnitAnim.PlayAnim( eANIMATION_STATE.eSTATE_DAMAGE01, mPosVec );
			}
		}
		else
		{
			mUnitState = eUNIT_STATE.eSTATE_WAIT;
		}
	}

	/// <summary>
	/// Shows a damage number. A miss, or this unit's own darkness, shows MISS instead (heals
	/// excepted). Damage to the enemy side counts for the battle's largest-damage record. bSkill
	/// tells skill damage (SetDamage's last argument) from poison and recoil; both draw alike.
	/// </summary>
	public void SetDamageVal( int set, bool critical = false, int nVal = 0, bool bUpdate = false, bool miss = false, bool bRand = true, bool bSkill = false )
	{
		// Dead units show nothing.
		if( mUnitState == eUNIT_STATE.eSTATE_DEATH )
		{
			return;
		}
		if( miss || mAdditionalTypeFlag[(int)eADDITIONAL_SKILL_TYPE.eSKILL_AC_DARKNESS] )
		{
			// Heals are never turned into MISS.
			if( nVal != BattleAffinityVal.AFFINITY_HEAL )
			{
				nVal = BattleAffinityVal.AFFINITY_MISS;
				critical = false;
				set = 0;
			}
		}
		if( bUpdate )
		{
			mUnitDamage.SetPosition( transform.localPosition.x, transform.localPosition.y + mArmyParamData.paramIconOffset );
		}
		mUnitDamage.SetDamage( set, critical, nVal, bRand );

		// ダメージ計測（回復は除く）
		if( !mPlayerFlag && nVal != BattleAffinityVal.AFFINITY_HEAL )
		{
			// The record takes the shown value, so a MISS records 0.
			mBattleManager.SetRecordMaxDamage( set );
		}
	}

	//スキルダメージ情報を値を取得せずセットのみ(即値で更新しない複数ヒット対応)
	public void SetSkillAddDamageVal( UnitBase attacker, int set, bool critical = false, int nVal = 0 )
	{
		// Only stores the hit; nothing is dealt or shown until ApplySkillWaitDamage. Critical is
		// ORed over the hits, and the element is the last one given. Example: 120 then 80 leaves
		// mLateDrawDamageVal at 200.
		mSkillAttackerList.Add( new SkillAttakerDamage( attacker, set ) );
		mSkillWaitDamageEnable = true;
		mSkillWaitCritical |= critical;
		mSkillWaitElement = nVal;
		mLateDrawDamageVal += set;
	}
}
