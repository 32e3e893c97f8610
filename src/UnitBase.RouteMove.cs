/*
 * Drives a battle unit's movement and contact states: status-effect waits, the reset after
 * continue selection, routing around obstacle polygon outlines, per-call stepping, attack-range
 * entry and side-stepping of overlapping units. PeakMoveSetting clears targeting and calls
 * PeakMove, which writes the next waypoint into mPosPointX/Y and sets mNextPeak or mEndPeak.
 * PointMove steps toward that waypoint on each call and, on arrival, either calls PeakMove again
 * for the next outline vertex or calls PeakMoveEnd to return to waiting. HitEnableCheck sets
 * mUnitHitEnable, which ForceBattleCheck and PlayerHitCheck both read first. The methods share the
 * unit's state fields rather than passing values.
 */
using System;
using System.Collections;
using UnityEngine;

public partial class UnitBase : MonoBehaviour, IArmyParam {

	//魅了中のステータス
	protected void CheckCharmWait()
	{
		// Only the first granted charm entry is examined; with none granted the unit drops
		// straight back to waiting.
		UnitBase.ExSkill[] _rEx_Skill = GetGrantExSkill(ServerConst.EXSKILL_TYPE_ENCHANT_CHARM);
		if (_rEx_Skill != null && 0 < _rEx_Skill.Length)
		{
            // While either scaled threshold, mArg3 or mArg4 times EX_SKILL_TIME_RATE, is still
            // above mTime, the unit keeps its current state and only the wait clip is enforced;
            // once both are at or below mTime the charm wait ends.
            if (_rEx_Skill[0].mArg3 * EX_SKILL_TIME_RATE > _rEx_Skill[0].mTime ||
                _rEx_Skill[0].mArg4 * EX_SKILL_TIME_RATE > _rEx_Skill[0].mTime)
            {
                //魅了の開始時間
                //アニメーションの更新
                if(mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_WAIT){
                    // Restarting the clip only when it differs avoids resetting the wait animation
                    // on every call.
                    mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);
                }
                return;
            }
            else
            {
                //魅了終了時間
                mUnitState = eUNIT_STATE.eSTATE_WAIT;
                return;
            }
		}
        mUnitState = eUNIT_STATE.eSTATE_WAIT;
    }

    //石化中でアニメーションをストップする状態でなければ呼ぶ関数
    protected void CheckMineralizationWait()
    {
        UnitBase.ExSkill[] _rEx_Skill = GetGrantExSkill(ServerConst.EXSKILL_TYPE_MINERALIZATION);
        if (_rEx_Skill != null && 0 < _rEx_Skill.Length)
        {
            // Same pattern as the charm check, but with the single threshold mArg2 times
            // EX_SKILL_TIME_RATE.
            if (_rEx_Skill[0].mArg2 * EX_SKILL_TIME_RATE > _rEx_Skill[0].mTime)
            {
                //石化の開始時間
                //アニメーションの更新
                if (mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_WAIT)
                {
                    mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);
                    // Stop is reached only on the call that switches the clip to wait.
                    mUnitAnim.Stop(true);
                }
                return;
            }
            else
            {
                //石化終了時間
                mUnitState = eUNIT_STATE.eSTATE_WAIT;
                return;
            }
        }
        mUnitState = eUNIT_STATE.eSTATE_WAIT;
    }

    //反撃不能中にアニメーションを設定しなおさなければならないときに呼ぶ関数
    protected void CheckCounterWait()
    {
        //鎧化発動中の場合は鎧になっているアニメーションを再生する
        if(mAdditionalTypeFlag[(int)UnitBase.eAdditionalEffectID.HP_BUFFER01]){
            if(mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_DAMAGE01){    //!< 鎧になっている時に出るモーションで固定
                mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_DAMAGE01,mPosVec);    //!< 鎧になっている時に出るモーションで固定
            }
        }
        else
        {
            // Without the HP_BUFFER01 flag nothing holds the unit, so it returns to waiting at
            // once.
            mUnitState = eUNIT_STATE.eSTATE_WAIT;
        }
        return;
    }

	//選出後のコントロール
	public void ContinueSelectWait()
	{
		// Dead units are left untouched, so the continue state never overwrites a death state.
		if (mUnitState != eUNIT_STATE.eSTATE_DEATH)
		{
			mUnitState = eUNIT_STATE.eSTATE_CONTINUE;
			mUnitIcon.SetActive(false);
			
			// Targeting and routing fields are cleared so the next PeakMove plans a fresh route;
			// -1 marks no polygon, no vertex and no direction.
			mLockTarget = false;
			mLockTouchTarget = false;
			mBridgeNo = -1;
			mPeakNo = -1;
			mPeakMoveVal = -1;
			mPeakMoveFlag = false;
			mTargetPeak = false;
			mNextPeak = false;
			mEndPeak = false;
			// Both attack timestamps restart from the current time.
			mAttackStart = Time.time;
			mBitAttackStart = Time.time;
			
			BitTargetReset();
		}
	}
	
	public void ContinueWaitUpdate()
	{
		// Once a non-wait clip reports its end, the unit falls back to the wait clip.
		if (mUnitAnim.IsAnimEnd() && mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_WAIT)
		{
			mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_WAIT, mPosVec);
		}
	}
	
	protected void PeakMoveSetting()
	{
		// All target and impediment IDs become -1 and mTargetPeak is cleared, so PeakMove below
		// takes the order-move branch toward mPosInstantiateX/Y unless the unit is
		// counter-attacking.
		mLockTarget = false;
		mLockTouchTarget = false;
		mTargetPeak = false;
		mBridgeNo = -1;
		mPeakNo = -1;
		mPeakMoveVal = -1;
		mTargetUnitID = -1;
		mTargetGeneralID = -1;
		mTargetBossID = -1;
		mImpedimentUnitID = -1;
		mImpedimentGeneralID = -1;
		mImpedimentBossID = -1;
		PeakMove();
	}
	
	protected void PeakMoveEnd()
	{
		// With both flags false, an arrival in PointMove triggers neither a snap nor a re-plan.
		mNextPeak = false;
		mEndPeak = false;
		mPeakMoveFlag = false;
		mUnitState = eUNIT_STATE.eSTATE_WAIT;
		mBridgeNo = -1;
		mPeakNo = -1;
		mPeakMoveVal = -1;
	}
	
	/// <summary>
	/// Chooses the next waypoint. If the straight line to the destination is clear of obstacle
	/// polygons, the destination becomes the final waypoint (mEndPeak). Otherwise it takes the
	/// blocking polygon crossed nearest the unit and walks its vertex ring in the shorter
	/// direction, one vertex per call, re-testing the straight line on each call.
	/// </summary>
	private void PeakMove(){
		// A counter-attacking unit keeps its state and waypoint unchanged.
		if (mUnitState == eUNIT_STATE.eSTATE_COUNTER_ATK) {
			return;
		}
		// Without a unit target, the destination is the order point mPosInstantiateX/Y and the
		// unit enters order-move state.
		if (!mTargetPeak)
		{
			mPeakMoveFlag = true;
			mUnitState = eUNIT_STATE.eSTATE_ORDER_MOVE;
		}
		
		Vector2 pVec = new Vector2(transform.localPosition.x, transform.localPosition.y);
		Vector2 tVec = new Vector2(mPosInstantiateX, mPosInstantiateY);
		
		if (mTargetPeak)
		{
			// Targets are tried in the order unit, general, boss, and the first living one
			// supplies the destination; player units look up enemy units and enemy units look up
			// player units by mTargetUnitID.
			bool target = false;
			if (mTargetUnitID >= 0)
			{
				if (mPlayerFlag)
				{
					if (!mBattleManager.GetEnemyUnit(mTargetUnitID).IsDeath())
					{
						tVec = mBattleManager.GetEnemyUnit(mTargetUnitID).GetNowPosition();
						target = true;
					}
				}
				else
				{
					if (!mBattleManager.GetPlayerUnit(mTargetUnitID).IsDeath())
					{
						tVec = mBattleManager.GetPlayerUnit(mTargetUnitID).GetNowPosition();
						target = true;
					}
				}
			}
			if (!target && mTargetGeneralID >= 0)
			{
				if (!mBattleManager.GetGeneralUnit(mTargetGeneralID).IsDeath())
				{
					tVec = mBattleManager.GetGeneralUnit(mTargetGeneralID).GetNowPosition();
					target = true;
				}
			}
			if (!target && mTargetBossID >= 0)
			{
				if (!mBattleManager.GetBossUnit(mTargetBossID).IsDeath())
				{
					tVec = mBattleManager.GetBossUnit(mTargetBossID).GetNowPosition();
					target = true;
				}
			}
			// With no living target the route is marked finished without moving the waypoint, so
			// the next arrival in PointMove ends the move.
			if (!target)
			{
				mNextPeak = false;
				mEndPeak = true;
				return;
			}
		}
		
		ArrayList list = mBattleManager.GetListPoint();
		ArrayList listPeak = mBattleManager.GetListPointPeak();
		ArrayList listCircle = mBattleManager.GetListCircle();
		// Each listCircle entry holds a radius at index 0 and a centre at 1 and 2, bounding the
		// polygon at the same index in the point list; only polygons whose circle the
		// unit-to-destination line crosses are examined further.
		int[] listHitCircleIndex = new int[listCircle.Count];		//	現在地からターゲットまで直線が通る岳IDリスト	
		int hitCount = 0;
		
		for (int i = 0; i < listCircle.Count; i++ )
		{
			ArrayList ipCircle = (ArrayList)listCircle[i];
			Vector2 cVec = new Vector2( ((float)ipCircle[1]), ((float)ipCircle[2]) );
			if (CollisionUtil.LineCircleIntersect(pVec, tVec, cVec, ((float)ipCircle[0])))
			{
				listHitCircleIndex[hitCount] = i;
				hitCount++;
			}
		}
		
		//注文状態で衝突が無いということは移動先に障害物がないので、そこに移動
		if (hitCount == 0)
		{

			// A clear path to an order point still checks whether the point lies within
			// paramObjectHitRange of obstacle edges.
			if (!mTargetPeak)
			{
				bool causion = false;			//	警戒状態かを確認するパラメーター
				float distance = 0;				//	対象
				float hitX = 0;					//	X方向のAF値
				float hitY = 0;					//	Y方向のAF値
				
				for (int i = 0; i < listCircle.Count; i++ )
				{
					ArrayList ipCircle = (ArrayList)listCircle[i];
					Vector2 cVec = new Vector2( ((float)ipCircle[1]), ((float)ipCircle[2]) );
					
					
					if (CollisionUtil.FastCircleCircleIntersect(tVec, mArmyParamData.paramObjectHitRange, cVec, ((float)ipCircle[0]), out distance))
					{		//警戒状態？
						ArrayList ipLine  = (ArrayList)list[i];
						for (int j = 0; j < ipLine.Count; j++)
						{
							// Point entries are comma-separated strings: fields 1 and 2 are a
							// vertex, and fields 3 and 4 are added to hitX and hitY when the edge
							// starting there touches the destination circle. The modulo index
							// joins the last vertex back to the first.
							string[] ipData = (ipLine[j]).ToString().Split(new char[]{','});
							string[] ipDataNext = (ipLine[(j + 1) % ipLine.Count]).ToString().Split(new char[]{','});
							Vector2 edgeVec0 = new Vector2(  float.Parse(ipData[1]), float.Parse(ipData[2]));
							Vector2 edgeVec1 = new Vector2(  float.Parse(ipDataNext[1]), float.Parse(ipDataNext[2]));
							if (CollisionUtil.LineCircleIntersect(edgeVec0, edgeVec1, tVec, mArmyParamData.paramObjectHitRange))
							{
								causion = true;
								hitX += float.Parse(ipData[3]);
								hitY += float.Parse(ipData[4]);
							}
						}
					}
				}
				
				if (!causion)
				{
					
					mPosPointX = mPosInstantiateX;
					mPosPointY = mPosInstantiateY;
				}
				else
				{
					// The sum is normalised and scaled to the hit range, e.g. sums (3,4) with
					// range 10 shift the point by (6,8). The shifted point is also written back to
					// the order point so later calls aim at it; a zero sum normalises to zero in
					// Unity and leaves the point in place.
					Vector2 caucionVec = new Vector2( hitX, hitY);
					caucionVec.Normalize();
					caucionVec *= mArmyParamData.paramObjectHitRange;
					mPosPointX = mPosInstantiateX + caucionVec.x;
					mPosPointY = mPosInstantiateY + caucionVec.y;
					
					mPosInstantiateX = mPosPointX;
					mPosInstantiateY = mPosPointY;
				}		//	警戒状態
			}
			else
			{
				// A unit target is used as-is, so the unit heads straight for its current
				// position.
				mPosPointX = tVec.x;
				mPosPointY = tVec.y;
			}		//!mTargetPeak
			
			// mEndPeak makes this the last leg, so PointMove ends the move on arrival without
			// snapping.
			mNextPeak = false;
			mEndPeak = true;
			return;
		}
		
		Vector2 target2 = new Vector2(0, 0);
		// Per crossed circle, hitPosBlockS keeps the polygon crossing nearest the unit and
		// hitPosBlockT the one nearest the destination, the entry and exit points; distances start
		// at float.MaxValue so the first crossing replaces them.
		Vector2[] hitPosBlockS = new Vector2[hitCount];			//	自分の現在地と衝突している(*)地点
		Vector2[] hitPosBlockT = new Vector2[hitCount];			//	ターゲットの地点と衝突している(*)地点
													//	ここで言う(*)とは、移動地点からみた最も近い衝突地点
		float[] targetDistanceS = new float[hitCount];			//	移動地点からみた自分の地点までの距離	
		float[] targetDistanceT = new float[hitCount];			//	移動地点からみたターゲットの地点までの距離	
		bool hitFlag = false;
		
		// These arrays keep the polygon index and the slot in the per-hit arrays, only for circles
		// whose polygon edges the line actually crosses.
		int[] arrChangeBlock = new int[hitCount];
		int[] arrChangeHit = new int[hitCount];
		int countChangeHit = 0;
		
		//注文状態で衝突がある場合、移動先までの衝突地点を求めておく
		for (int i = 0; i < hitCount; i++ )
		{
			ArrayList ipLine = (ArrayList)list[listHitCircleIndex[i]];
			
			targetDistanceS[i] = float.MaxValue;
			targetDistanceT[i] = float.MaxValue;
			bool targetBlockFlag = false;
			for (int j = 0; j < ipLine.Count; j++)
			{
				
				string[] ipData0 = (ipLine[j]).ToString().Split(new char[]{','});
				string[] ipData1 = (ipLine[(j + 1) % ipLine.Count]).ToString().Split(new char[]{','});
				
				Vector2 lineVec0 = new Vector2(  float.Parse(ipData0[1]), float.Parse(ipData0[2]));
				Vector2 lineVec1 = new Vector2(  float.Parse(ipData1[1]), float.Parse(ipData1[2]));
				
				if (CollisionUtil.LineLineIntersect(pVec, tVec, lineVec0, lineVec1 ,out target2))
				{
					
					float tempD = CollisionUtil.FastDistance(pVec, target2);
					float tempTargetD = CollisionUtil.FastDistance(tVec, target2);
					
					
					if (targetDistanceS[i] > tempD)
					{
						targetDistanceS[i] = tempD;
						hitPosBlockS[i] = target2;
					}
					
					if (targetDistanceT[i] > tempTargetD)
					{
						targetDistanceT[i] = tempTargetD;
						hitPosBlockT[i] = target2;
					}
					
					
					hitFlag = true;
					targetBlockFlag = true;
					
				}
			}
			if (targetBlockFlag)
			{
				arrChangeBlock[countChangeHit] = listHitCircleIndex[i];
				arrChangeHit[countChangeHit] = i;
				countChangeHit++;
			}
		}
		
		//衝突がないということは移動先の障害物がないので、そこに移動
		if (!hitFlag)
		{

			// The bounding circle was crossed but no polygon edge was, so the path counts as
			// clear; here the order-point edge test covers only the crossed circles.
			if (!mTargetPeak)
			{
				bool causion = false;			//	警戒状態かを確認するパラメーター
				float hitX = 0;					//	X方向のAF値
				float hitY = 0;					//	Y方向のAF値
				
				for (int i = 0; i < hitCount; i++)
				{
					ArrayList ipLine  = (ArrayList)list[listHitCircleIndex[i]];
					for (int j = 0; j < ipLine.Count; j++)
					{
						string[] ipData0 = (ipLine[j]).ToString().Split(new char[]{','});
						string[] ipData1 = (ipLine[(j + 1) % ipLine.Count]).ToString().Split(new char[]{','});
						
						Vector2 lineVec0 = new Vector2(  float.Parse(ipData0[1]), float.Parse(ipData0[2]));
						Vector2 lineVec1 = new Vector2(  float.Parse(ipData1[1]), float.Parse(ipData1[2]));
						
						if (CollisionUtil.LineCircleIntersect(lineVec0, lineVec1, tVec, mArmyParamData.paramObjectHitRange))
						{
						
							causion = true;
							hitX += float.Parse(ipData0[3]);
							hitY += float.Parse(ipData0[4]);
						}
					}
				}
				
				if (!causion)
				{
					mPosPointX = mPosInstantiateX;
					mPosPointY = mPosInstantiateY;
				}
				else
				{
					Vector2 caucionVec = new Vector2( hitX, hitY);
					caucionVec.Normalize();
					caucionVec *= mArmyParamData.paramObjectHitRange;
					mPosPointX = mPosInstantiateX + caucionVec.x;
					mPosPointY = mPosInstantiateY + caucionVec.y;
					
					mPosInstantiateX = mPosPointX;
					mPosInstantiateY = mPosPointY;
				}		//	警戒状態
			}
			else
			{
				mPosPointX = tVec.x;
				mPosPointY = tVec.y;
			}			//!mTargetPeak
			
			mNextPeak = false;
			mEndPeak = true;
			return;
		}
		
		
		bool peakChange = false;
		float diff = float.MaxValue;
		int peakTemp = 0;
		Vector2 tempHit = new Vector2(0f, 0f);
		Vector2 tempAttack = new Vector2(0f, 0f);
		
		// The blocking polygon whose entry point is nearest the unit is the one to route around;
		// hitFlag guarantees at least one candidate, so peakTemp is assigned here.
		for (int i = 0; i < countChangeHit; i++)
		{
			if (diff > targetDistanceS[arrChangeHit[i]])
			{
				peakTemp = arrChangeBlock[i];
				diff = targetDistanceS[arrChangeHit[i]];
				tempHit = hitPosBlockS[arrChangeHit[i]];
				tempAttack = hitPosBlockT[arrChangeHit[i]];
			}
		}
		
		// mBridgeNo remembers the polygon being circled: a different polygon means planning again,
		// the same one means advancing one vertex.
		if (peakTemp != mBridgeNo)
		{
			mBridgeNo = peakTemp;
			peakChange = true;
		}
		
		// listPeak holds, per polygon, the vertex ring walked around it, with fields 1 and 2 of
		// each string giving a vertex.
		ArrayList ipPeak = (ArrayList)listPeak[peakTemp];
		
		if (peakChange)
		{
			Vector2[] listHitPos = new Vector2[ipPeak.Count];
			float[] targetDistance = new float[ipPeak.Count];
			float targetHitPos = float.MaxValue;
			float targetAttackPos = float.MaxValue;
			int targetPeakNo = 0;
			int targetPeakNo2 = 0;
			// The start vertex is nearest the entry point and the end vertex nearest the exit
			// point; vertices for which CheckLimitMapPos returns true are skipped and get
			// float.MaxValue, so the fallback below skips them too.
			for (int i = 0; i < ipPeak.Count; i++)
			{
				
				string[] ipData = (ipPeak[i]).ToString().Split(new char[]{','});
				Vector2 vp0 = new Vector2(  float.Parse(ipData[1]), float.Parse(ipData[2]));
				listHitPos[i] = vp0;
				
				float tmp0 = CollisionUtil.FastDistance(tempHit, vp0);
				float tmp2 = CollisionUtil.FastDistance(tempAttack, vp0);
				targetDistance[i] = tmp0;
				
				if (!CheckLimitMapPos(vp0.x, vp0.y))
				{
					if (targetHitPos > tmp0)
					{
						targetHitPos = tmp0;
						targetPeakNo = i;
					}
					if (targetAttackPos > tmp2)
					{
						targetAttackPos = tmp2;
						targetPeakNo2 = i;
					}
				}
				else
				{
					targetDistance[i] = float.MaxValue;
				}
			}
			
			// If the line from the unit to the start vertex itself crosses an edge of any blocking
			// polygon, the next-nearest vertex to the entry point replaces it; the replacement is
			// not tested again.
			bool newObstacle = false;
			for (int i = 0; i < hitCount; i++)
			{
				ArrayList ipLine  = (ArrayList)list[listHitCircleIndex[i]];
				
				Vector2 target3 = new Vector2(0, 0);
				
				for (int j = 0; j < ipLine.Count; j++)
				{
					string[] ipData0 = (ipLine[j]).ToString().Split(new char[]{','});
					string[] ipData1 = (ipLine[(j + 1) % ipLine.Count]).ToString().Split(new char[]{','});
					
					Vector2 lineVec0 = new Vector2(  float.Parse(ipData0[1]), float.Parse(ipData0[2]));
					Vector2 lineVec1 = new Vector2(  float.Parse(ipData1[1]), float.Parse(ipData1[2]));
					
					if (CollisionUtil.LineLineIntersect(pVec, listHitPos[targetPeakNo], lineVec0, lineVec1 , out target3))
					{
						newObstacle = true;
						break;
					}
				}
				if (newObstacle)
				{
					break;
				}
			}
			
			if (newObstacle)		//現在地から次の嶺へ向かう直線に且面が衝突した場合、距離をリセット
			{
				int save = targetPeakNo;
				targetHitPos = float.MaxValue;
				
				for (int i = 0; i < ipPeak.Count; i++)
				{
					if (save != i)
					{
						if (targetHitPos > targetDistance[i])
						{
							targetHitPos = targetDistance[i];
							targetPeakNo = i;
						}
					}
				}
			}
			
			
			//各嶺の距離をちエック
			if (targetPeakNo == targetPeakNo2)
			{
				// When start and end coincide, the end is chosen again as the vertex nearest the
				// destination itself, without the CheckLimitMapPos filter.
				targetAttackPos = float.MaxValue;
				for (int i = 0; i < ipPeak.Count; i++)
				{
					float tmp2 = CollisionUtil.FastDistance(tVec, listHitPos[i]);
					if (targetAttackPos > tmp2)
					{
						targetAttackPos = tmp2;
						targetPeakNo2 = i;
					}
				}
			}
			
			// Walks the ring from start to end both ways, nowDistance by decreasing index and
			// diffDistance by increasing index, adding edge lengths until each side reaches the
			// end; with four vertices, start 0 and end 2, the walks are 0-3-2 and 0-1-2. The loop
			// runs at most the vertex count.
			float nowDistance = CollisionUtil.FastDistance(pVec, listHitPos[targetPeakNo]);
			float diffDistance = nowDistance;
			int diffTemp1 = targetPeakNo;
			int diffTemp2 = targetPeakNo;
			
			for (int i = 0; i < ipPeak.Count; i++)
			{
				if (diffTemp1 != targetPeakNo2)
				{
					int tempA = diffTemp1 - 1;
					if (tempA < 0)
					{
						tempA = ipPeak.Count - 1;
					}
					
					// A flagged vertex on the decreasing walk forces 1 against 0, choosing the
					// increasing direction; the matching check on the other walk forces the
					// opposite.
					if (CheckLimitMapPos(listHitPos[diffTemp1].x, listHitPos[diffTemp1].y))
					{
						nowDistance = 1;
						diffDistance = 0;
						break;
					}
					
					nowDistance += CollisionUtil.FastDistance(listHitPos[diffTemp1], listHitPos[tempA]);
					diffTemp1 = tempA;
				}
				
				
				if (diffTemp2 != targetPeakNo2)
				{
					int tempA = diffTemp2 + 1;
					tempA = tempA % ipPeak.Count;
					
					if (CheckLimitMapPos(listHitPos[diffTemp2].x, listHitPos[diffTemp2].y))
					{
						nowDistance = 0;
						diffDistance = 1;
						break;
					}
					
					diffDistance += CollisionUtil.FastDistance(listHitPos[diffTemp2], listHitPos[tempA]);
					diffTemp2 = tempA;
				}
			}
			
			mPeakNo = targetPeakNo;
			
			// The shorter walk sets mPeakMoveVal: -1 steps through decreasing indices and 1
			// through increasing ones; ties go to increasing.
			if (nowDistance < diffDistance)
			{
				mPeakMoveVal = -1;
			}
			else
			{
				mPeakMoveVal = 1;
			}
			
			mPosPointX = listHitPos[mPeakNo].x;
			mPosPointY = listHitPos[mPeakNo].y;
			
			// More vertices follow, so PointMove snaps onto this vertex and calls PeakMove again
			// on arrival.
			mNextPeak = true;
			mEndPeak = false;
		}
		else
		{
			
			// Same polygon as the last call: step one vertex with wraparound, e.g. with five
			// vertices index 4 plus 1 becomes 0 and index 0 minus 1 becomes 4. There is no
			// end-vertex check; the route ends once the straight line clears.
			if (mPeakMoveVal > 0)
			{
				mPeakNo++;
				mPeakNo = mPeakNo % ipPeak.Count;
			}
			else
			{
				mPeakNo--;
				if (mPeakNo < 0)
				{
					mPeakNo = ipPeak.Count - 1;
				}
				
			}
			
			string[] ipData0 = (ipPeak[mPeakNo]).ToString().Split(new char[]{','});
			Vector2 vp0 = new Vector2(  float.Parse(ipData0[1]), float.Parse(ipData0[2]));
			
			mPosPointX = vp0.x;
			mPosPointY = vp0.y;
			
			mNextPeak = true;
			mEndPeak = false;
		}
	}
	
	protected void PointMove()
	{
		if (mUnitAnim.GetAnimState() != eANIMATION_STATE.eSTATE_MOVE)
		{
			mUnitAnim.PlayAnim(eANIMATION_STATE.eSTATE_MOVE, mPosVec);
		}
		
		Vector2 vPos = new Vector2(mPosPointX, mPosPointY);
		
		float tempZ = transform.localPosition.z;
		
		// The direction is recomputed on each call from the current position, so a changed
		// waypoint is followed at once; mPosVec is also passed to PlayAnim and used by
		// PlayerHitCheck.
		mPosVec.x = (mPosPointX - transform.localPosition.x);
		mPosVec.y = (mPosPointY - transform.localPosition.y);
		mPosVec.Normalize();

		float distance = 0;
		float rate = 1;
        if (mIsRush)
        {
            rate = dataContainer.TrooperParam.move_rate;
        }

		// Step length is the base speed passed through GetGvgMoveUp and GetExSkillMove, scaled by
		// mExAuraSpeed and, while rushing, by move_rate.
		float moveSpeed = GetGvgMoveUp(mArmyParamData.paramMoveSpeed);
		
		moveSpeed = GetExSkillMove(moveSpeed);

		float calcMoveSpeed = moveSpeed * mExAuraSpeed * rate;
		
		Vector3 posVec3 = new Vector3(mPosVec.x * calcMoveSpeed, mPosVec.y * calcMoveSpeed, 0);

		// The step's z is 0, so the unit keeps its depth.
		transform.localPosition += posVec3;
		
		Vector2 nowPos = new Vector2(transform.localPosition.x, transform.localPosition.y);

        // mRushTime accumulates the length of each step taken.
        mRushTime += Mathf.Sqrt(posVec3.x * posVec3.x + posVec3.y * posVec3.y);            

        // Arrival means the waypoint lies within one step length of the new position.
        if (CollisionUtil.FastCircleCircleIntersect(nowPos, moveSpeed * mExAuraSpeed * rate, vPos, 0, out distance))
		{
			
			if (!mEndPeak)
			{
				// Intermediate waypoints are snapped onto exactly, keeping z; the final leg is not
				// snapped.
				transform.localPosition = new Vector3(mPosPointX, mPosPointY, tempZ);
			}
			
			if (mNextPeak)
			{
				PeakMove();
			}
			else if (mEndPeak)
			{
				PeakMoveEnd();
			}
		}
	}

	protected bool ForceBattleCheck(bool bUpdateVec = false)
	{
		if (!mUnitHitEnable)
		{
			return false;
		}
		
		// For enemy units, the panel's x offset plus the unit's x plus its hit range must stay
		// within 400 in absolute value for the check to run.
		if (!mPlayerFlag)
		{
			//世界地図上にGVG用出撃ユニットが反映されない不具合
			if (400f < Math.Abs(tPanelMain.localPosition.x + transform.localPosition.x + mArmyParamData.paramObjectHitRange))
			{
				return false;
			}
		}
		
		if (mUnitState == eUNIT_STATE.eSTATE_COUNTER_ATK)
		{
			return false;	
		}
		
		
		Vector2 pVec = new Vector2(transform.localPosition.x, transform.localPosition.y);
		Vector2 tVec = new Vector2();
		float enemeyRangeStart = 0;
		
		// mTargetType chooses which ID is used, and any type other than soldier or general is
		// treated as a boss; an unset ID or a dead target returns false without changing state.
		if (mTargetType == eCHOICE_TYPE.eSOLDIER)
		{
			if (mTargetUnitID >= 0)
			{
				if (mPlayerFlag)
				{
					if (!mBattleManager.GetEnemyUnit(mTargetUnitID).IsDeath())
					{
						tVec = mBattleManager.GetEnemyUnit(mTargetUnitID).GetNowPosition();
						enemeyRangeStart = mBattleManager.GetEnemyUnit(mTargetUnitID).GetObjHitRange();
					}
					else
					{
						return false;
					}
				}
				else
				{
					if (!mBattleManager.GetPlayerUnit(mTargetUnitID).IsDeath())
					{
						tVec = mBattleManager.GetPlayerUnit(mTargetUnitID).GetNowPosition();
						enemeyRangeStart = mBattleManager.GetPlayerUnit(mTargetUnitID).GetObjHitRange();
					}
					else
					{
						return false;
					}
				}
			}
			else
			{
				return false;	
			}
		} 
		else if (mTargetType == eCHOICE_TYPE.eGENERAL)
		{
			if (mTargetGeneralID >= 0)
			{
				if (!mBattleManager.GetGeneralUnit(mTargetGeneralID).IsDeath())
				{
					tVec = mBattleManager.GetGeneralUnit(mTargetGeneralID).GetNowPosition();
					enemeyRangeStart = mBattleManager.GetGeneralUnit(mTargetGeneralID).GetObjHitRange();
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;	
			}
		}
		else
		{
			if (mTargetBossID >= 0)
			{
				if (!mBattleManager.GetBossUnit(mTargetBossID).IsDeath())
				{
					tVec = mBattleManager.GetBossUnit(mTargetBossID).GetNowPosition();
					enemeyRangeStart = mBattleManager.GetBossUnit(mTargetBossID).GetObjHitRange();
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;	
			}
		}
		
		float distance = 0;
		// Both attack-type branches apply the same range test and the same effects.
		if (mArmyParamData.paramAttackType == eATTACK_TYPE.eCONTINUOUS)
		{
			if (CollisionUtil.FastCircleCircleIntersect(pVec, mParamAttackRangeStart, tVec, enemeyRangeStart, out distance))
			{
				// Entering battle drops outline routing and locks the target.
				mUnitState = eUNIT_STATE.eSTATE_BATTLE;
				mTargetPeak = false;
				mLockTarget = true;
				if (bUpdateVec)
				{
					mPosVec = tVec - pVec ;
					mPosVec.Normalize();
				}
				return true;
			}
		}else
		{
			if (CollisionUtil.FastCircleCircleIntersect(pVec, mParamAttackRangeStart, tVec, enemeyRangeStart, out distance))
			{
				mUnitState = eUNIT_STATE.eSTATE_BATTLE;
				mTargetPeak = false;
				mLockTarget = true;
				
				if (bUpdateVec)
				{
					mPosVec = tVec - pVec ;
					mPosVec.Normalize();
				}
				return true;
			}
		}
		return false;
	}


	/// <summary>
	/// The setters store the impediment IDs as given; PeakMoveSetting resets them to -1.
	/// </summary>
	public void SetImpedimentUnitID(int set){
		mImpedimentUnitID = set;
	}

	
	public void SetImpedimentGeneralID(int set){
		mImpedimentGeneralID = set;
		
	}	
	
	public void SetImpedimentBossID(int set){
		mImpedimentBossID = set;
	}
	
	protected void HitEnableCheck()
	{
		// The unit is hittable only while its x offset from the panel is under 400 in absolute
		// value and it is alive; otherwise the hit and skill range flags are both cleared.
		float distanceX = Math.Abs(tPanelMain.localPosition.x + transform.localPosition.x);
		
		if (distanceX < 400)
		{
			mUnitHitEnable = true;
			
			//GVG用死んでいる
			if (mUnitState == eUNIT_STATE.eSTATE_DEATH)
			{
				mUnitHitEnable = false;
				mSkillRange = false;
			}
		}
		else
		{
			mUnitHitEnable = false;
			mSkillRange = false;
		}
	}
	
	
	/// <summary>
	/// Resolves overlaps with player units found in the hit map blocks listed in mCheckBlock.
	/// Player units slide sideways out of each other; enemy units either take the overlapped player
	/// unit as a battle target or, with an avoid AI type, slide past it.
	/// </summary>
	protected void PlayerHitCheck()
	{
		// Move speed is computed before the early return because it caps each sideways push.
		float moveSpeed = GetGvgMoveUp(mArmyParamData.paramMoveSpeed);
		
		moveSpeed = GetExSkillMove(moveSpeed);
		
		if (!mUnitHitEnable)
		{
			return;
		}
		
		int reflectCount = 0;
		bool hitCheck = false;
		
		if (mPlayerFlag)
		{
			// Player units skip separation while in battle, pushed back, ordered to move, in
			// recovery selection or with mCheckHit set; enemy units skip it only in battle, and
			// the avoid flags below switch it off for either.
			if (!mCheckHit && !mRecoverySelect && mUnitState != eUNIT_STATE.eSTATE_BATTLE && mUnitState != eUNIT_STATE.eSTATE_PUSH_BACK && mUnitState != eUNIT_STATE.eSTATE_ORDER_MOVE)
			{
				hitCheck = true;
			}
		}
		else
		{
			if (mUnitState != eUNIT_STATE.eSTATE_BATTLE)
			{
				hitCheck = true;
			}
		}
		
		//敵のAI回避ジェネラルの障害物回避
		if (mAdditionalTypeFlag[(int)(eAdditionalEffectID.AVOID)] ||  mAdditionalTypeFlag[(int)(eAdditionalEffectID.AVOIDEX)])
		{
			hitCheck = false;
		}
		
		if (hitCheck)
		{
			if (mPlayerFlag)
			{
				if (mPlayerHitEnable && !mPriorityHit)
				{
					Vector3 posVec3 = new Vector3(0, 0, 0);

					// vec1 is mPosVec rotated 90 degrees counterclockwise by the rotation matrix
					// and vec2 is its opposite, giving the two sideways directions relative to the
					// heading.
					float distance = Mathf.PI / 2;
					Vector2 vec1 = new Vector2();
					Vector2 vec2 = new Vector2(); 
					
					vec1.x = (mPosVec.x * Mathf.Cos(distance) - mPosVec.y * Mathf.Sin(distance));
					vec1.y = (mPosVec.x * Mathf.Sin(distance) + mPosVec.y * Mathf.Cos(distance));
					
					vec2.x = -vec1.x;
					vec2.y = -vec1.y;
					
					Vector2 nowPos2 = GetNowPosition();
					
					// Unused mCheckBlock slots hold -1; each used slot names a block whose unit
					// IDs are checked.
					for (int i = 0; i < MAX_CHECK_BLOCK; i++) {
                        if (mCheckBlock[i] == -1)
						{
							continue;
						}
						
						for (int j = 0; j < mBattleManager.GetPlayerHitMapCount(mCheckBlock[i]); j++)
						{
							int tUnitID = mBattleManager.GetPlayerHitMapID(mCheckBlock[i], j);
							
							
							// Only other player units that are hit-enabled, not priority-hit, not
							// order-moving and not in recovery selection push this one, and only
							// when both are GvG units or neither is.
							if (tUnitID != mUnitID &&
							    
							    mBattleManager.GetPlayerUnit(tUnitID).GetPlayerHitEnable() &&
							    !mBattleManager.GetPlayerUnit(tUnitID).GetPriorityHit() &&
							    !mBattleManager.GetPlayerUnit(tUnitID).IsOrderMove() &&
							    !mBattleManager.GetPlayerUnit(tUnitID).IsRecoverySelect())
								
							{
								
								if  (mGvGUnitFlag && mBattleManager.GetPlayerUnit(tUnitID).GetGvGUnitFlag() ||
								     !mGvGUnitFlag && !mBattleManager.GetPlayerUnit(tUnitID).GetGvGUnitFlag())
								{
									
									Vector2 tPos = mBattleManager.GetPlayerUnit(tUnitID).GetNowPosition();
									
									float distanceTemp = 0;
									if (CollisionUtil.FastCircleCircleIntersect(nowPos2, mArmyParamData.paramObjectHitRange, tPos, mBattleManager.GetPlayerUnit(tUnitID).GetObjHitRange(), out distanceTemp))
									{
										
										// Overlap depth is the sum of the radii minus the centre
										// distance, plus 1, capped at one step; the out distance
										// is squared, hence the root. With radii 10 and 8 at
										// distance 15 the push is 4, or 2 if the step is 2.
										float diff = mArmyParamData.paramObjectHitRange + mBattleManager.GetPlayerUnit(tUnitID).GetObjHitRange() - Mathf.Sqrt(distanceTemp);
										diff = diff+1;
										
										if (diff > moveSpeed * mExAuraSpeed)
										{
											diff = moveSpeed * mExAuraSpeed;
											
										}
										
										
										Vector2 tempVec = new Vector2(0f, 0f);
										tempVec.x = nowPos2.x - tPos.x;
										tempVec.y = nowPos2.y - tPos.y;
										
										
										tempVec.Normalize();
										
										// The push follows whichever sideways direction is closer
										// to the away-from-other direction, so the unit slides
										// around rather than backing off.
										float angle1 = Vector2.Angle(tempVec, vec1);
										float angle2 = Vector2.Angle(tempVec, vec2);
										
										if (angle1 < angle2)
										{
											nowPos2 += vec1 * diff;
											
										}
										else
										{
											nowPos2 += vec2 * diff;
										}
										
										reflectCount++;
										
										// After more than five pushes the position is committed
										// and remaining overlaps are ignored for this call.
										if (reflectCount > 5)
										{
											posVec3.x = nowPos2.x;
											posVec3.y = nowPos2.y;
											transform.localPosition = posVec3;
											return;
										}
									}
								}
							}
						}
					}
					// The position is written even without overlaps, and z becomes 0 because
					// posVec3 starts at zero.
					posVec3.x = nowPos2.x;
					posVec3.y = nowPos2.y;
					transform.localPosition = posVec3;
				}
			}
			else
			{
				
				bool reflect1 = false;
				bool reflect2 = false;
				int reflectCount2 = 0;
				float distance2 = 0;
				Vector3 posVec3 = new Vector3(0, 0, 0);
				Vector2 vec1 = new Vector2();
				Vector2 vec2 = new Vector2();
				
				//等人唯一の空中ユニットの障害物回避
				
				if (mBattleManager.GetEnemyUnit(mUnitID).GetArmyType() == eARMY_TYPE.eAERIAL)
				{
					reflect1 = true;
				}
				//敵のAI回避ジェネラルの障害物回避
				if (mBattleManager.GetEnemyUnit(mUnitID).GetEnemyAIType() == eSPECIAL_ENEMY_TYPE.eAVOID_TYPE ||
				    mBattleManager.GetEnemyUnit(mUnitID).GetEnemyAIType() == eSPECIAL_ENEMY_TYPE.eAVOIDEX_TYPE )
				{
					
					// Avoid-type enemies slide sideways like player units, and their move speed is
					// restored to mParamMaxMoveSpeed on every call, undoing the zeroing further
					// below.
					reflect2 = true;
					distance2 = Mathf.PI / 2;
					
					vec1.x = (mPosVec.x * Mathf.Cos(distance2) - mPosVec.y * Mathf.Sin(distance2));
					vec1.y = (mPosVec.x * Mathf.Sin(distance2) + mPosVec.y * Mathf.Cos(distance2));
					
					vec2.x = -vec1.x;
					vec2.y = -vec1.y;
					
					mArmyParamData.paramMoveSpeed = mParamMaxMoveSpeed;
					
				}
				
				
				Vector2 nowPos2 = GetNowPosition();
				
				for (int i = 0; i < MAX_CHECK_BLOCK; i++)
				{
					if (mCheckBlock[i] == -1)
					{
						continue;
					}
					
					// Enemy units are checked only against player units in the listed blocks.
					for (int j = 0; j < mBattleManager.GetPlayerHitMapCount(mCheckBlock[i]); j++)
					{
						int tUnitID = mBattleManager.GetPlayerHitMapID(mCheckBlock[i], j);
						
						//OR/AND対応 第１陣目の反射ユニットじゃなかったら警戒なし
						if (reflect1)
						{
							if (mBattleManager.GetPlayerUnit(tUnitID).GetArmyType() != eARMY_TYPE.eARCHER &&
							    mBattleManager.GetPlayerUnit(tUnitID).GetArmyType() != eARMY_TYPE.eWIZARD)
							{
								continue;
							}
						}
						
						Vector2 tPos = mBattleManager.GetPlayerUnit(tUnitID).GetNowPosition();
						float distanceTemp = 0;
						if (CollisionUtil.FastCircleCircleIntersect(nowPos2, mArmyParamData.paramObjectHitRange, tPos, mBattleManager.GetPlayerUnit(tUnitID).GetObjHitRange(), out distanceTemp))
						{
							
							// Without avoid behaviour, the first overlapping player unit becomes
							// the soldier target and the enemy enters battle at once.
							if (!reflect2)
							{
								mTargetType = eCHOICE_TYPE.eSOLDIER;
								mUnitState = eUNIT_STATE.eSTATE_BATTLE;
								mTargetUnitID = tUnitID;
								mTargetGeneralID = -1;
								mTargetBossID = -1;
								mTargetPeak = false;
								mLockTarget = true;
								return;
								
							}
							else
							{
								
								float diff = mArmyParamData.paramObjectHitRange + mBattleManager.GetPlayerUnit(tUnitID).GetObjHitRange() - Mathf.Sqrt(distanceTemp);
								diff = diff+1;
								
								if (diff > moveSpeed * mExAuraSpeed)
								{
									diff = moveSpeed * mExAuraSpeed;
									
								}
								
								
								Vector2 tempVec = new Vector2(0f, 0f);
								tempVec.x = nowPos2.x - tPos.x;
								tempVec.y = nowPos2.y - tPos.y;
								
								
								tempVec.Normalize();
								
								float angle1 = Vector2.Angle(tempVec, vec1);
								float angle2 = Vector2.Angle(tempVec, vec2);
								
								if (angle1 < angle2)
								{
									nowPos2 += vec1 * diff;
									
								}
								else
								{
									nowPos2 += vec2 * diff;
								}
								
								
								// A negative dot product means the other unit lies ahead of the
								// heading; after two such pushes in one call the position is
								// committed and paramMoveSpeed is set to 0 until the next call
								// restores it.
								float dot = Vector2.Dot(tempVec, mPosVec);
								if (dot < 0)
								{
									reflectCount2++;
								}
								
								if (reflectCount2 >= 2)
								{
									posVec3.x = nowPos2.x;
									posVec3.y = nowPos2.y;
									transform.localPosition = posVec3;
									mArmyParamData.paramMoveSpeed = 0;
									return;
								}
							}
						}
					}
				}
				
				// Only avoid-type enemies commit the slid position, since nothing else moves
				// nowPos2 here.
				if (reflect2)
				{
					posVec3.x = nowPos2.x;
					posVec3.y = nowPos2.y;
					transform.localPosition = posVec3;
				}
				
			}
		}
	}
}
