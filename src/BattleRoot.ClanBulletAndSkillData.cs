/*
 * Copies bullet and skill parameters for each battle slot from the dataContainer lists into
 * BattleRoot's parameter arrays, and logs the copied values. The clan and help bullet setters both
 * fill mClanBulletParam from different source lists, and both are gated on
 * mClanArmyParam[nIndex].paramBulletID, so that ID must already be set before either is called.
 * The player and enemy skill setters divide any positive skill cost by a running counter and write
 * the reduced cost back into the source card. They also raise the shared mUseUnit* flags whenever
 * one of a skill's three additional effects is one of seven listed status types. Track, sub-track
 * and end effect IDs above -1 are passed to SetAddBulletID.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Ionic.Zip;
using UnityEngine.UI;
using UnityEngine.Analytics;

public partial class BattleRoot : MonoBehaviour
{
  /// <summary>
  /// Fills mClanBulletParam[nIndex] from ClanMemberCardList[nIndex]. When the slot has no bullet,
  /// nothing is written or logged, and whatever the slot held before is left in place.
  /// </summary>
  private void SetClanBulletData(int nIndex)
  {
    // A bullet ID of -1 or lower means the slot has no bullet, so the whole copy is skipped.
    if(mClanArmyParam[nIndex].paramBulletID > -1)
    {
      // The raw number from the card is cast straight to eBULLET_ROTATE_TYPE without a range
      // check, so a value with no named member is kept as that number.
      mClanBulletParam[nIndex].paramBulletRotateType  = (eBULLET_ROTATE_TYPE)dataContainer.ClanMemberCardList[nIndex].blBulletRotateType;
      mClanBulletParam[nIndex].paramStartAnimIndex    = dataContainer.ClanMemberCardList[nIndex].blStartAnimIndex;
      mClanBulletParam[nIndex].paramObjectHitRange    = dataContainer.ClanMemberCardList[nIndex].blObjectHitRange;
      mClanBulletParam[nIndex].paramDamageRange       = dataContainer.ClanMemberCardList[nIndex].blDamageRange;
      mClanBulletParam[nIndex].paramMoveSpeed         = dataContainer.ClanMemberCardList[nIndex].blMoveSpeed;
      mClanBulletParam[nIndex].paramMoveSpeedAcceleration = dataContainer.ClanMemberCardList[nIndex].blMoveSpeedAcceleration;
      mClanBulletParam[nIndex].paramMoveMaxSpeed      = dataContainer.ClanMemberCardList[nIndex].blMoveMaxSpeed;
      mClanBulletParam[nIndex].paramEffectOffsetX     = dataContainer.ClanMemberCardList[nIndex].blEffectOffsetX;
      mClanBulletParam[nIndex].paramEffectOffsetY     = dataContainer.ClanMemberCardList[nIndex].blEffectOffsetY;
      mClanBulletParam[nIndex].paramDamageRate        = dataContainer.ClanMemberCardList[nIndex].blDamageRate;
      mClanBulletParam[nIndex].paramStartEffectID     = dataContainer.ClanMemberCardList[nIndex].blStartEffectID;
      mClanBulletParam[nIndex].paramTrackEffectID     = dataContainer.ClanMemberCardList[nIndex].blTrackEffectID;
      mClanBulletParam[nIndex].paramSubTrackEffectID  = dataContainer.ClanMemberCardList[nIndex].blSubTrackEffectID;
      mClanBulletParam[nIndex].paramEndEffectID       = dataContainer.ClanMemberCardList[nIndex].blEndEffectID;
      mClanBulletParam[nIndex].paramRicochetCount     = dataContainer.ClanMemberCardList[nIndex].blRicochetCount;
      mClanBulletParam[nIndex].paramMultiDamageCount  = dataContainer.ClanMemberCardList[nIndex].blMultiDamageCount;

      //終点で戻る弾か
      mClanBulletParam[nIndex].paramEndReturn = false;
      // The card stores this as a number: any nonzero value turns it on, so both 1 and 2 give
      // true, and only 0 leaves the false set just above.
      if(dataContainer.ClanMemberCardList[nIndex].blEndReturn != 0)  mClanBulletParam[nIndex].paramEndReturn = true;

      // -1 marks an unused effect, so only IDs above -1 are passed on. Only the track, sub-track
      // and end effect IDs are registered here; the start effect ID is copied into the slot but is
      // not passed to SetAddBulletID.
      if (mClanBulletParam[nIndex].paramTrackEffectID > -1)
      {
          SetAddBulletID(mClanBulletParam[nIndex].paramTrackEffectID);
      }
      if(mClanBulletParam[nIndex].paramSubTrackEffectID > -1)
      {
          SetAddBulletID(mClanBulletParam[nIndex].paramSubTrackEffectID);
      }
      if(mClanBulletParam[nIndex].paramEndEffectID > -1)
      {
          SetAddBulletID(mClanBulletParam[nIndex].paramEndEffectID);
      }
      //弾チェック用ログ
      UnityEngine.Debug.Log("=====================CLANBullet=========================");
      // The logs print the stored values after the casts and the bool conversion, not the raw card
      // fields.
      UnityEngine.Debug.Log("id " + nIndex);
      UnityEngine.Debug.Log("bullet_id " + mClanArmyParam[nIndex].paramBulletID);
      UnityEngine.Debug.Log("rotate_type " + mClanBulletParam[nIndex].paramBulletRotateType);
      UnityEngine.Debug.Log("start_anim " + mClanBulletParam[nIndex].paramStartAnimIndex);
      UnityEngine.Debug.Log("objehit " + mClanBulletParam[nIndex].paramObjectHitRange);
      UnityEngine.Debug.Log("damagerenge " + mClanBulletParam[nIndex].paramDamageRange);
      UnityEngine.Debug.Log("move_speed " + mClanBulletParam[nIndex].paramMoveSpeed);
      UnityEngine.Debug.Log("move_speed_a " + mClanBulletParam[nIndex].paramMoveSpeedAcceleration);
      UnityEngine.Debug.Log("move_max " + mClanBulletParam[nIndex].paramMoveMaxSpeed);
      UnityEngine.Debug.Log("eff_ofs_x " + mClanBulletParam[nIndex].paramEffectOffsetX);
      UnityEngine.Debug.Log("eff_ofs_y " + mClanBulletParam[nIndex].paramEffectOffsetY);
      UnityEngine.Debug.Log("damage_rate " + mClanBulletParam[nIndex].paramDamageRate);
      UnityEngine.Debug.Log("start_eff " + mClanBulletParam[nIndex].paramStartEffectID);
      UnityEngine.Debug.Log("track_eff " + mClanBulletParam[nIndex].paramTrackEffectID);
      UnityEngine.Debug.Log("sub_eff " + mClanBulletParam[nIndex].paramSubTrackEffectID);
      UnityEngine.Debug.Log("end_eff " + mClanBulletParam[nIndex].paramEndEffectID);
      UnityEngine.Debug.Log("ricochet_c " + mClanBulletParam[nIndex].paramRicochetCount);
      UnityEngine.Debug.Log("multi_damage_c " + mClanBulletParam[nIndex].paramMultiDamageCount);
      UnityEngine.Debug.Log("end_return " + mClanBulletParam[nIndex].paramEndReturn);
      UnityEngine.Debug.Log("======================Bullet========================");
    }
  }

  /// <summary>
  /// Same steps as SetClanBulletData, but reads from MusouHelpMemberList[nIndex]. It writes into
  /// the same mClanBulletParam array and checks the same mClanArmyParam gate, so calling both
  /// setters with one index leaves whichever ran last.
  /// </summary>
  private void SetHelpBulletData(int nIndex)
  {
    if(mClanArmyParam[nIndex].paramBulletID > -1)
    {
      mClanBulletParam[nIndex].paramBulletRotateType  = (eBULLET_ROTATE_TYPE)dataContainer.MusouHelpMemberList[nIndex].blBulletRotateType;
      mClanBulletParam[nIndex].paramStartAnimIndex    = dataContainer.MusouHelpMemberList[nIndex].blStartAnimIndex;
      mClanBulletParam[nIndex].paramObjectHitRange    = dataContainer.MusouHelpMemberList[nIndex].blObjectHitRange;
      mClanBulletParam[nIndex].paramDamageRange       = dataContainer.MusouHelpMemberList[nIndex].blDamageRange;
      mClanBulletParam[nIndex].paramMoveSpeed         = dataContainer.MusouHelpMemberList[nIndex].blMoveSpeed;
      mClanBulletParam[nIndex].paramMoveSpeedAcceleration = dataContainer.MusouHelpMemberList[nIndex].blMoveSpeedAcceleration;
      mClanBulletParam[nIndex].paramMoveMaxSpeed      = dataContainer.MusouHelpMemberList[nIndex].blMoveMaxSpeed;
      mClanBulletParam[nIndex].paramEffectOffsetX     = dataContainer.MusouHelpMemberList[nIndex].blEffectOffsetX;
      mClanBulletParam[nIndex].paramEffectOffsetY     = dataContainer.MusouHelpMemberList[nIndex].blEffectOffsetY;
      mClanBulletParam[nIndex].paramDamageRate        = dataContainer.MusouHelpMemberList[nIndex].blDamageRate;
      mClanBulletParam[nIndex].paramStartEffectID     = dataContainer.MusouHelpMemberList[nIndex].blStartEffectID;
      mClanBulletParam[nIndex].paramTrackEffectID     = dataContainer.MusouHelpMemberList[nIndex].blTrackEffectID;
      mClanBulletParam[nIndex].paramSubTrackEffectID  = dataContainer.MusouHelpMemberList[nIndex].blSubTrackEffectID;
      mClanBulletParam[nIndex].paramEndEffectID       = dataContainer.MusouHelpMemberList[nIndex].blEndEffectID;
      mClanBulletParam[nIndex].paramRicochetCount     = dataContainer.MusouHelpMemberList[nIndex].blRicochetCount;
      mClanBulletParam[nIndex].paramMultiDamageCount  = dataContainer.MusouHelpMemberList[nIndex].blMultiDamageCount;

      //終点で戻る弾か
      mClanBulletParam[nIndex].paramEndReturn = false;
      // As in the clan version: any nonzero value becomes true.
      if(dataContainer.MusouHelpMemberList[nIndex].blEndReturn != 0)  mClanBulletParam[nIndex].paramEndReturn = true;

      // Same rule as the clan bullets: only IDs above -1 go to SetAddBulletID, and the start
      // effect ID is not among them.
      if (mClanBulletParam[nIndex].paramTrackEffectID > -1)
      {
          SetAddBulletID(mClanBulletParam[nIndex].paramTrackEffectID);
      }
      if(mClanBulletParam[nIndex].paramSubTrackEffectID > -1)
      {
          SetAddBulletID(mClanBulletParam[nIndex].paramSubTrackEffectID);
      }
      if(mClanBulletParam[nIndex].paramEndEffectID > -1)
      {
          SetAddBulletID(mClanBulletParam[nIndex].paramEndEffectID);
      }
      //弾チェック用ログ
      UnityEngine.Debug.Log("=====================HelpBullet=========================");
      // Only the header differs from the clan log, and it is the only way to tell the two sources
      // apart in the output.
      UnityEngine.Debug.Log("id " + nIndex);
      UnityEngine.Debug.Log("bullet_id " + mClanArmyParam[nIndex].paramBulletID);
      UnityEngine.Debug.Log("rotate_type " + mClanBulletParam[nIndex].paramBulletRotateType);
      UnityEngine.Debug.Log("start_anim " + mClanBulletParam[nIndex].paramStartAnimIndex);
      UnityEngine.Debug.Log("objehit " + mClanBulletParam[nIndex].paramObjectHitRange);
      UnityEngine.Debug.Log("damagerenge " + mClanBulletParam[nIndex].paramDamageRange);
      UnityEngine.Debug.Log("move_speed " + mClanBulletParam[nIndex].paramMoveSpeed);
      UnityEngine.Debug.Log("move_speed_a " + mClanBulletParam[nIndex].paramMoveSpeedAcceleration);
      UnityEngine.Debug.Log("move_max " + mClanBulletParam[nIndex].paramMoveMaxSpeed);
      UnityEngine.Debug.Log("eff_ofs_x " + mClanBulletParam[nIndex].paramEffectOffsetX);
      UnityEngine.Debug.Log("eff_ofs_y " + mClanBulletParam[nIndex].paramEffectOffsetY);
      UnityEngine.Debug.Log("damage_rate " + mClanBulletParam[nIndex].paramDamageRate);
      UnityEngine.Debug.Log("start_eff " + mClanBulletParam[nIndex].paramStartEffectID);
      UnityEngine.Debug.Log("track_eff " + mClanBulletParam[nIndex].paramTrackEffectID);
      UnityEngine.Debug.Log("sub_eff " + mClanBulletParam[nIndex].paramSubTrackEffectID);
      UnityEngine.Debug.Log("end_eff " + mClanBulletParam[nIndex].paramEndEffectID);
      UnityEngine.Debug.Log("ricochet_c " + mClanBulletParam[nIndex].paramRicochetCount);
      UnityEngine.Debug.Log("multi_damage_c " + mClanBulletParam[nIndex].paramMultiDamageCount);
      UnityEngine.Debug.Log("end_return " + mClanBulletParam[nIndex].paramEndReturn);
      UnityEngine.Debug.Log("======================Bullet========================");
    }
  }

  /// <summary>
  /// プレイヤースキルパラメータの設定
  /// </summary>
  /// <param name="nIndex">パーティメンバーのインデックス</param>
  /// <param name="nDataIndex">スキルデータのインデックス</param>
  private void SetPlayerSkillData(int nIndex, int nDataIndex)
  {
    //パラメータ取得
    UnityEngine.Debug.Log("==========LastParamLeaderSkill========");
    // The cost is logged before the division below; that division changes the card itself, so this
    // is the last point where the original value can be seen.
    UnityEngine.Debug.Log("baseSkillCost = " + dataContainer.QuestCardList[nIndex].skill_cost.ToString());
    UnityEngine.Debug.Log("======================================");

    //スキルコスト計算
    if(dataContainer.QuestCardList[nIndex].skill_cost > 0)
    {
      // The counter goes up only for cards whose cost is positive, so the divisor depends on how
      // many costed cards were handled before this one. If mCalcSkillCost is 1 after the
      // increment, a cost of 30 stays 30; for the next costed card it is 2, and 30 becomes 15.
      mCalcSkillCost++;
      // The cost is moved into a float so the division keeps its fraction until the cast below;
      // the cast then drops it toward zero, so 25 / 2 = 12.5 is stored as 12.
      float fCost = dataContainer.QuestCardList[nIndex].skill_cost;
      fCost = fCost / mCalcSkillCost;

      // The reduced cost replaces the value on the card. Calling this again for the same card
      // divides the already reduced cost once more.
      dataContainer.QuestCardList[nIndex].skill_cost = (int)fCost;
    }

    //パラメータ取得
    UnityEngine.Debug.Log("==========LastParamLeaderSkill========");
    UnityEngine.Debug.Log("lastSkillCost = " + dataContainer.QuestCardList[nIndex].skill_cost.ToString());
    UnityEngine.Debug.Log("======================================");

    // The source card is read at nIndex and the result is written at nDataIndex, so the two
    // indices may differ.
    mPlayerSkillParam[nDataIndex].paramSkillName = dataContainer.QuestCardList[nIndex].skill_name;
    mPlayerSkillParam[nDataIndex].paramSkillSummary = dataContainer.QuestCardList[nIndex].skill_summary;
    mPlayerSkillParam[nDataIndex].paramDamageRate = dataContainer.QuestCardList[nIndex].damage_rate;
    mPlayerSkillParam[nDataIndex].paramRecoveryRate = dataContainer.QuestCardList[nIndex].recovery_rate;
    mPlayerSkillParam[nDataIndex].paramAtkCount = dataContainer.QuestCardList[nIndex].atk_count;
    mPlayerSkillParam[nDataIndex].paramHitType = (eHIT_TYPE)dataContainer.QuestCardList[nIndex].eff_type;
    mPlayerSkillParam[nDataIndex].paramRangeType = (eRANGE_TYPE)dataContainer.QuestCardList[nIndex].range_type;
    // This reads the cost after it was written back above, so paramCost gets the divided value and
    // not the original one.
    mPlayerSkillParam[nDataIndex].paramCost = dataContainer.QuestCardList[nIndex].skill_cost;
    mPlayerSkillParam[nDataIndex].paramCutinType = dataContainer.QuestCardList[nIndex].cutin_type;
    mPlayerSkillParam[nDataIndex].paramFinishType = dataContainer.QuestCardList[nIndex].finish_type;
    mPlayerSkillParam[nDataIndex].paramRangeWid = dataContainer.QuestCardList[nIndex].rangeWid;
    mPlayerSkillParam[nDataIndex].paramRangeHei = dataContainer.QuestCardList[nIndex].rangeHei;
    mPlayerSkillParam[nDataIndex].paramEffectID = dataContainer.QuestCardList[nIndex].eff_id;
    mPlayerSkillParam[nDataIndex].paramEffectSubID = dataContainer.QuestCardList[nIndex].eff_sub_id;
    mPlayerSkillParam[nDataIndex].paramEffectUnitID = dataContainer.QuestCardList[nIndex].eff_unit_id;
    mPlayerSkillParam[nDataIndex].paramEffectUnitSubID = dataContainer.QuestCardList[nIndex].eff_unit_sub_id;
    mPlayerSkillParam[nDataIndex].paramEffectAlpha = dataContainer.QuestCardList[nIndex].eff_alpha;

    mPlayerSkillParam[nDataIndex].paramAdditionalType1 = (eADDITIONAL_SKILL_TYPE)dataContainer.QuestCardList[nIndex].additional_type1;
    mPlayerSkillParam[nDataIndex].paramAdditionalRate1 = dataContainer.QuestCardList[nIndex].additional_rate1;
    // The card's maximum is multiplied by 30 to give the stored count; for example,
    // additional_max1 = 5 gives paramTimeCount1 = 150. Slots 2 and 3 below use the same factor.
    mPlayerSkillParam[nDataIndex].paramTimeCount1 = dataContainer.QuestCardList[nIndex].additional_max1 * 30;

    mPlayerSkillParam[nDataIndex].paramAdditionalType2 = (eADDITIONAL_SKILL_TYPE)dataContainer.QuestCardList[nIndex].additional_type2;
    mPlayerSkillParam[nDataIndex].paramAdditionalRate2 = dataContainer.QuestCardList[nIndex].additional_rate2;
    mPlayerSkillParam[nDataIndex].paramTimeCount2 = dataContainer.QuestCardList[nIndex].additional_max2 * 30;

    mPlayerSkillParam[nDataIndex].paramAdditionalType3 = (eADDITIONAL_SKILL_TYPE)dataContainer.QuestCardList[nIndex].additional_type3;
    mPlayerSkillParam[nDataIndex].paramAdditionalRate3 = dataContainer.QuestCardList[nIndex].additional_rate3;
    mPlayerSkillParam[nDataIndex].paramTimeCount3 = dataContainer.QuestCardList[nIndex].additional_max3 * 30;

    // One target element is shared by all three additional effects.
    mPlayerSkillParam[nDataIndex].paramTargetElement = dataContainer.QuestCardList[nIndex].additional_element;

    //状態異常があるかチェック
    foreach (eADDITIONAL_SKILL_TYPE type in new eADDITIONAL_SKILL_TYPE[] {
      mPlayerSkillParam[nDataIndex].paramAdditionalType1,
      mPlayerSkillParam[nDataIndex].paramAdditionalType2,
      mPlayerSkillParam[nDataIndex].paramAdditionalType3,
    })
    {
      // Each listed type only sets its flag to true; nothing here clears a flag, and types not
      // listed are ignored. These flags are shared with SetEnemySkillData, so a flag stays set if
      // any player or enemy skill uses that type.
      switch(type)
      {
      case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKUP: mUseUnitAtkUp = true; break;
      case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN: mUseUnitAtkDown = true; break;
      case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFUP: mUseUnitDefUp = true; break;
      case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN: mUseUnitDefDown = true; break;
      case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ALLBARRIER: mUseUnitBarrier = true; break;
      case eADDITIONAL_SKILL_TYPE.eSKILL_AC_SLOW: mUseUnitSlow = true; break;
      case eADDITIONAL_SKILL_TYPE.eSKILL_AC_DARKNESS: mUseUnitDark = true; break;
      }
    }

    //スキルチェック用ログ
    UnityEngine.Debug.Log("====================Skill==========================");
    // The logged id is nDataIndex, the destination slot, not the card index nIndex.
    UnityEngine.Debug.Log("id " + nDataIndex);
    UnityEngine.Debug.Log("name " + mPlayerSkillParam[nDataIndex].paramSkillName);
    UnityEngine.Debug.Log("d_rate " + mPlayerSkillParam[nDataIndex].paramDamageRate);
    UnityEngine.Debug.Log("r_rate " + mPlayerSkillParam[nDataIndex].paramRecoveryRate);
    UnityEngine.Debug.Log("atk_count " + mPlayerSkillParam[nDataIndex].paramAtkCount);
    UnityEngine.Debug.Log("hit_type " + mPlayerSkillParam[nDataIndex].paramRangeType);
    UnityEngine.Debug.Log("range_type " + mPlayerSkillParam[nDataIndex].paramRangeType);
    UnityEngine.Debug.Log("cost " + mPlayerSkillParam[nDataIndex].paramCost);
    UnityEngine.Debug.Log("cutin_type " + mPlayerSkillParam[nDataIndex].paramCutinType);
    UnityEngine.Debug.Log("finisy_type " + mPlayerSkillParam[nDataIndex].paramFinishType);
    UnityEngine.Debug.Log("wid " + mPlayerSkillParam[nDataIndex].paramRangeWid);
    UnityEngine.Debug.Log("hei " + mPlayerSkillParam[nDataIndex].paramRangeHei);
    UnityEngine.Debug.Log("eff_id " + mPlayerSkillParam[nDataIndex].paramEffectID);
    UnityEngine.Debug.Log("eff_sid " + mPlayerSkillParam[nDataIndex].paramEffectSubID);
    UnityEngine.Debug.Log("eff_unit_id " + mPlayerSkillParam[nDataIndex].paramEffectUnitID);
    UnityEngine.Debug.Log("eff_unit_sid " + mPlayerSkillParam[nDataIndex].paramEffectUnitSubID);
    UnityEngine.Debug.Log("eff_alpha " + mPlayerSkillParam[nDataIndex].paramEffectAlpha);
    UnityEngine.Debug.Log("add_type1" + mPlayerSkillParam[nDataIndex].paramAdditionalType1);
    UnityEngine.Debug.Log("add_rate1" + mPlayerSkillParam[nDataIndex].paramAdditionalRate1);
    UnityEngine.Debug.Log("add_max1" + mPlayerSkillParam[nDataIndex].paramTimeCount1);
    UnityEngine.Debug.Log("add_type2" + mPlayerSkillParam[nDataIndex].paramAdditionalType2);
    UnityEngine.Debug.Log("add_rate2" + mPlayerSkillParam[nDataIndex].paramAdditionalRate2);
    UnityEngine.Debug.Log("add_max2" + mPlayerSkillParam[nDataIndex].paramTimeCount2);
    UnityEngine.Debug.Log("add_type3" + mPlayerSkillParam[nDataIndex].paramAdditionalType3);
    UnityEngine.Debug.Log("add_rate3" + mPlayerSkillParam[nDataIndex].paramAdditionalRate3);
    UnityEngine.Debug.Log("add_max3" + mPlayerSkillParam[nDataIndex].paramTimeCount3);
    UnityEngine.Debug.Log("add_element" + mPlayerSkillParam[nDataIndex].paramTargetElement);
    UnityEngine.Debug.Log("======================Skill========================");
  }

  /// <summary>
  /// Fills mEnemySkillParam[nIndex] from QuestEnemyList[nIndex]; unlike the player version, the
  /// same index is used for both the source and the destination.
  /// </summary>
  private void SetEnemySkillData(int nIndex)
  {
    //スキルコスト計算
    if(dataContainer.QuestEnemyList[nIndex].skill_cost > 0)
    {
      // Enemy costs use their own counter, mGvGEnemyCalcSkillCost, separate from the player one,
      // but the rule is the same: it goes up only for positive costs, and the divided, truncated
      // value is written back to the enemy entry.
      mGvGEnemyCalcSkillCost++;
      float fCost = dataContainer.QuestEnemyList[nIndex].skill_cost;
      fCost = fCost / mGvGEnemyCalcSkillCost;
      dataContainer.QuestEnemyList[nIndex].skill_cost = (int)fCost;
    }

    //パラメータ取得
    mEnemySkillParam[nIndex].paramSkillName = dataContainer.QuestEnemyList[nIndex].skill_name;
    // The enemy entry supplies no summary, so the summary is set to empty.
    mEnemySkillParam[nIndex].paramSkillSummary = string.Empty;
    mEnemySkillParam[nIndex].paramDamageRate = dataContainer.QuestEnemyList[nIndex].damage_rate;
    mEnemySkillParam[nIndex].paramRecoveryRate = dataContainer.QuestEnemyList[nIndex].recovery_rate;
    mEnemySkillParam[nIndex].paramAtkCount = dataContainer.QuestEnemyList[nIndex].atk_count;
    mEnemySkillParam[nIndex].paramHitType = (eHIT_TYPE)dataContainer.QuestEnemyList[nIndex].eff_type;
    mEnemySkillParam[nIndex].paramRangeType = (eRANGE_TYPE)dataContainer.QuestEnemyList[nIndex].range_type;
    // The hit target is swapped: eTYPE_ENEMY becomes eTYPE_PLAYER, and eTYPE_PLAYER becomes
    // eTYPE_ENEMY. The else-if keeps a value swapped in the first branch from being swapped back.
    // Any other hit type is left as it is.
    if(mEnemySkillParam[nIndex].paramHitType == eHIT_TYPE.eTYPE_ENEMY)
    {
      mEnemySkillParam[nIndex].paramHitType = eHIT_TYPE.eTYPE_PLAYER;
    }
    else if(mEnemySkillParam[nIndex].paramHitType == eHIT_TYPE.eTYPE_PLAYER)
    {
      mEnemySkillParam[nIndex].paramHitType = eHIT_TYPE.eTYPE_ENEMY;
    }
    // Like the player version, this stores the cost after the division above.
    mEnemySkillParam[nIndex].paramCost = dataContainer.QuestEnemyList[nIndex].skill_cost;
    mEnemySkillParam[nIndex].paramCutinType = dataContainer.QuestEnemyList[nIndex].cutin_type;
    mEnemySkillParam[nIndex].paramFinishType = dataContainer.QuestEnemyList[nIndex].finish_type;
    mEnemySkillParam[nIndex].paramRangeWid = dataContainer.QuestEnemyList[nIndex].rangeWid;
    mEnemySkillParam[nIndex].paramRangeHei = dataContainer.QuestEnemyList[nIndex].rangeHei;
    mEnemySkillParam[nIndex].paramEffectID = dataContainer.QuestEnemyList[nIndex].eff_id;
    mEnemySkillParam[nIndex].paramEffectSubID = dataContainer.QuestEnemyList[nIndex].eff_sub_id;
    mEnemySkillParam[nIndex].paramEffectUnitID = dataContainer.QuestEnemyList[nIndex].eff_unit_id;
    mEnemySkillParam[nIndex].paramEffectUnitSubID = dataContainer.QuestEnemyList[nIndex].eff_unit_sub_id;
    mEnemySkillParam[nIndex].paramEffectAlpha = dataContainer.QuestEnemyList[nIndex].eff_alpha;

    mEnemySkillParam[nIndex].paramAdditionalType1 = (eADDITIONAL_SKILL_TYPE)dataContainer.QuestEnemyList[nIndex].additional_type1;
    mEnemySkillParam[nIndex].paramAdditionalRate1 = dataContainer.QuestEnemyList[nIndex].additional_rate1;
    // The same factor of 30 as the player skills: additional_max1 = 4 gives 120.
    mEnemySkillParam[nIndex].paramTimeCount1 = dataContainer.QuestEnemyList[nIndex].additional_max1 * 30;

    mEnemySkillParam[nIndex].paramAdditionalType2 = (eADDITIONAL_SKILL_TYPE)dataContainer.QuestEnemyList[nIndex].additional_type2;
    mEnemySkillParam[nIndex].paramAdditionalRate2 = dataContainer.QuestEnemyList[nIndex].additional_rate2;
    mEnemySkillParam[nIndex].paramTimeCount2 = dataContainer.QuestEnemyList[nIndex].additional_max2 * 30;

    mEnemySkillParam[nIndex].paramAdditionalType3 = (eADDITIONAL_SKILL_TYPE)dataContainer.QuestEnemyList[nIndex].additional_type3;
    mEnemySkillParam[nIndex].paramAdditionalRate3 = dataContainer.QuestEnemyList[nIndex].additional_rate3;
    mEnemySkillParam[nIndex].paramTimeCount3 = dataContainer.QuestEnemyList[nIndex].additional_max3 * 30;

    mEnemySkillParam[nIndex].paramTargetElement = dataContainer.QuestEnemyList[nIndex].additional_element;

    //状態異常があるかチェック
    foreach (eADDITIONAL_SKILL_TYPE type in new eADDITIONAL_SKILL_TYPE[] {
      mEnemySkillParam[nIndex].paramAdditionalType1,
      mEnemySkillParam[nIndex].paramAdditionalType2,
      mEnemySkillParam[nIndex].paramAdditionalType3,
    })
    {
      // Raises the same shared mUseUnit* flags as the player skills, and likewise never clears
      // them.
      switch(type)
      {
      case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKUP: mUseUnitAtkUp = true; break;
      case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ATKDOWN: mUseUnitAtkDown = true; break;
      case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFUP: mUseUnitDefUp = true; break;
      case eADDITIONAL_SKILL_TYPE.eSKILL_ST_DEFDOWN: mUseUnitDefDown = true; break;
      case eADDITIONAL_SKILL_TYPE.eSKILL_ST_ALLBARRIER: mUseUnitBarrier = true; break;
      case eADDITIONAL_SKILL_TYPE.eSKILL_AC_SLOW: mUseUnitSlow = true; break;
      case eADDITIONAL_SKILL_TYPE.eSKILL_AC_DARKNESS: mUseUnitDark = true; break;
      }
    }
  }
}
