/*
 * Sends end-of-battle results and in-battle requests to the server for each quest mode (raid,
 * matchless, duel or sparring, tower), plus record, continue, friend and rescue requests, and
 * stores the replies on this manager and on the shared dataContainer. Each Set…Order method starts
 * the wait icon, sets mConnectWaitFlag, clears its own completion flag and queues one call through
 * dataContainer.Cm.setTask. On success the callback fills result fields, sets the completion flag,
 * clears mConnectWaitFlag, calls Cm.finish and stops the icon, so callers poll the Is… getters to
 * learn when a reply has arrived. A successful raid, matchless, duel or tower clear then calls
 * SetRecordOrder(false), so the record upload runs only after the clear has been accepted.
 * Transport failures go to CreateErrorWindow, which offers to rerun the same method or to leave
 * for the title through BattleEndScene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CalreTo.LordeNo;

public partial class BattleManager_Script: MonoBehaviour {
  /// <summary>
  /// Reports a raid clear with the seconds left, enemy counters 0-2, skill counts and raid damage.
  /// On rescode 0 it works out experience gauge rates for the user and for each deck card, then
  /// replaces user base, card and deck lists with the response. Any other rescode opens the battle
  /// result error window and leaves mConnectWaitFlag set.
  /// </summary>
  public void SetRaidClearOrder()
  {
    WaitIcon.Go();
    this.mConnectWaitFlag = true;
    this.mClearConnectFlag = false;
    this.mRaidConnectOrderFlag = true;
    // Remaining time is clamped at zero; for example timelimit 300 with 320 seconds elapsed gives
    // -20, which is sent as 0.
    int secondsLeft = dataContainer.QuestInfo.timelimit - this.mTimeManager.GetIntTime();
    if (secondsLeft <= 0) {
      secondsLeft = 0;
    }
    // Arguments after the values are the success callback, the transport error handler that
    // retries this same method, an empty callback and the progress callback of WaitIcon.
    dataContainer.Cm.setTask(dataContainer.Con.ClearRaidQuest(secondsLeft, this.mCountRecordEnemy[0], this.mCountRecordEnemy[1], this.mCountRecordEnemy[2], this.mCountSkillCrushingEnemy, this.mCountSkillCombo, this.mRaidDamage, ClearRaidQuestRes =>
    {
      if (ClearRaidQuestRes.Rescode == 0) {
        dataContainer.RaidRescode = ClearRaidQuestRes.RaidRescode;
        // The "before" values must be read from dataContainer.UserBase before SetUserBase further
        // down replaces it with the response.
        this.mBeforeUserExp = dataContainer.UserBase.exp;
        this.mAfterUserExp = ClearRaidQuestRes.UserBase[0].exp;
        this.mBeforUserLv = dataContainer.UserBase.rank;
        this.mAfterUserLv = ClearRaidQuestRes.UserBase[0].rank;
        this._RankEventCall();
        // UserExpTbl[rank - 1].total is where the current rank starts and UserExpTbl[rank].total
        // is where the next rank starts. For example, with totals 200 and 350 at rank 3 and exp
        // 260, the rate is 60 / 150 = 0.4. Rank must be at least 1, and the table must have an
        // entry at index rank.
        int beforeLevelStartExp = dataContainer.UserExpTbl[this.mBeforUserLv - 1].total;
        int beforeExpInLevel = this.mBeforeUserExp - beforeLevelStartExp;
        int beforeLevelExpSpan = dataContainer.UserExpTbl[this.mBeforUserLv].total - beforeLevelStartExp;
        // Experience at or below the rank's start gives an empty gauge and also avoids dividing by
        // a zero span.
        if (beforeExpInLevel > 0) {
          this.mBeforeUserGageRate = beforeExpInLevel / (float) beforeLevelExpSpan;
        } else {
          this.mBeforeUserGageRate = 0.0f;
        }
        int afterLevelStartExp = dataContainer.UserExpTbl[this.mAfterUserLv - 1].total;
        int afterExpInLevel = this.mAfterUserExp - afterLevelStartExp;
        int afterLevelExpSpan = dataContainer.UserExpTbl[this.mAfterUserLv].total - afterLevelStartExp;
        if (afterExpInLevel > 0) {
          this.mAfterUserGageRate = afterExpInLevel / (float) afterLevelExpSpan;
        } else {
          this.mAfterUserGageRate = 0.0f;
        }
        // At this point dataContainer.UserBase still holds the old rank, so the difference is the
        // number of ranks gained; for example 5 to 7 gives 2.
        this.mLevelUpVal = ClearRaidQuestRes.UserBase[0].rank - dataContainer.UserBase.rank;
        if (this.mLevelUpVal > 0) {
          this.mLevelUpFlag = true;
        }
        // The time bonus flag is only ever set here, never cleared, so it keeps any earlier value
        // when no bonus is paid.
        if (ClearRaidQuestRes.TimebonusMoney > 0 || ClearRaidQuestRes.TimebonusOrb > 0) {
          this.mTimeBonusFlag = true;
          this.mTimeBonusYuni = ClearRaidQuestRes.TimebonusMoney;
          this.mTimeBonusOrb = ClearRaidQuestRes.TimebonusOrb;
        }
        this.mBeforeUserBase = dataContainer.UserBase;
        // index advances only for occupied deck slots, while the m… arrays use the slot number.
        // For example, with slots 0 and 2 filled, slot 2 reads list entry 1. LvUpCardList and
        // QuestCardList must have one entry per occupied slot, in slot order.
        int index = 0;
        for (int slot = 0; slot < 4; ++slot) {
          if (dataContainer.GetUserDeckCard(dataContainer.QuestActiveDeckID, slot) != null) {
            this.mBeforeExp[slot] = ClearRaidQuestRes.LvUpCardList[index].prev_exp;
            this.mAfterExp[slot] = this.mBeforeExp[slot] + ClearRaidQuestRes.LvUpCardList[index].get_exp;
            this.mBeforeCardLv[slot] = dataContainer.QuestCardList[index].level;
            this.mAfterCardLv[slot] = ClearRaidQuestRes.LvUpCardList[index].after_lv;
            this.mCardMaxLv[slot] = dataContainer.QuestCardList[index].max_level;
            // An after_lv of 0 in the response is replaced by the card's level before the battle,
            // so the gauge lookup below never uses index -1.
            if (this.mAfterCardLv[slot] == 0) {
              this.mAfterCardLv[slot] = this.mBeforeCardLv[slot];
            }
            // Same gauge formula as for the user, but using the card experience table ExpTbl.
            int cardBeforeLevelStartExp = dataContainer.ExpTbl[this.mBeforeCardLv[slot] - 1].total;
            int cardBeforeExpInLevel = this.mBeforeExp[slot] - cardBeforeLevelStartExp;
            int cardBeforeLevelExpSpan = dataContainer.ExpTbl[this.mBeforeCardLv[slot]].total - cardBeforeLevelStartExp;
            if (cardBeforeExpInLevel > 0) {
              this.mBeforeGageRate[slot] = cardBeforeExpInLevel / (float) cardBeforeLevelExpSpan;
            } else {
              this.mBeforeGageRate[slot] = 0.0f;
            }
            int cardAfterLevelStartExp = dataContainer.ExpTbl[this.mAfterCardLv[slot] - 1].total;
            int cardAfterExpInLevel = this.mAfterExp[slot] - cardAfterLevelStartExp;
            int cardAfterLevelExpSpan = dataContainer.ExpTbl[this.mAfterCardLv[slot]].total - cardAfterLevelStartExp;
            if (cardAfterExpInLevel > 0) {
              this.mAfterGageRate[slot] = cardAfterExpInLevel / (float) cardAfterLevelExpSpan;
            } else {
              this.mAfterGageRate[slot] = 0.0f;
            }
            ++index;
          }
        }
        this.mBeforeFriendNum = ClearRaidQuestRes.LvUpUser[0].before_friend_max;
        this.mAfterFriendNum = ClearRaidQuestRes.LvUpUser[0].after_friend_max;
        // The user base, card list and deck list are replaced only after every before/after value
        // above has been taken from the old data.
        dataContainer.SetUserBase(ClearRaidQuestRes.UserBase[0]);
        dataContainer.UserCardList = ClearRaidQuestRes.UserCardList.ToArray();
        dataContainer.UserDeckList = ClearRaidQuestRes.UserDeckList.ToArray();
        dataContainer.UpdateUserDeck(dataContainer.UserDeckList);
        this.mClearConnectFlag = true;
        this.mConnectWaitFlag = false;
        dataContainer.Cm.finish();
        WaitIcon.Stop();
        // The record upload is chained here with bBlack false, so it uses the plain wait icon.
        this.SetRecordOrder(false);
      } else
        this.CreateErrorBattleResultWindow(this.mBattleRoot.gameObject, string.Empty);
    }, this.CreateErrorWindow(new System.Action(this.SetRaidClearOrder), this.mBattleRoot.gameObject), () => {}, WaitIcon.Progress));
  }

  /// <summary>
  /// Set to true by SetRaidClearOrder; nothing in this file resets it.
  /// </summary>
  public bool IsRaidConnectOrder() {
    return this.mRaidConnectOrderFlag;
  }

  /// <summary>
  /// Reports a matchless clear with the elapsed time, enemy counters, skill counts and the local
  /// kill counts. On rescode 0 the server's kill, rare and stage values overwrite the local
  /// counters, and the time bonus is cleared.
  /// </summary>
  public void SetMatchlessClearOrder() {
    WaitIcon.Go();
    this.mConnectWaitFlag = true;
    this.mClearConnectFlag = false;
    this.mMatchlessConnectOrderFlag = true;
    dataContainer.Cm.setTask(dataContainer.Con.ClearMusouQuest(this.mTimeManager.GetIntTime(), this.mCountRecordEnemy[0], this.mCountRecordEnemy[1], this.mCountRecordEnemy[2], this.mCountSkillCrushingEnemy, this.mCountSkillCombo, this.mMatKill, this.mMatRKill, ClearMusouQuestRes =>
    {
      if (ClearMusouQuestRes.Rescode == 0) {
        this.mTimeBonusFlag = false;
        this.mTimeBonusYuni = 0;
        this.mTimeBonusOrb = 0;
        this.mMatKill = ClearMusouQuestRes.KillCount;
        this.mMatRKill = ClearMusouQuestRes.RareBonus;
        this.mMatStage = ClearMusouQuestRes.StageBonus;
        // Total shown to the player; for example 40 kills + 5 rare bonus + 10 stage bonus = 55.
        this.mMatKillAll = this.mMatKill + this.mMatRKill + this.mMatStage;
        this.mBeforeUserBase = dataContainer.UserBase;
        dataContainer.SetUserBase(ClearMusouQuestRes.UserBase[0]);
        dataContainer.UserCardList = ClearMusouQuestRes.UserCardList.ToArray();
        dataContainer.UserDeckList = ClearMusouQuestRes.UserDeckList.ToArray();
        dataContainer.UpdateUserDeck(dataContainer.UserDeckList);
        this.mClearConnectFlag = true;
        this.mConnectWaitFlag = false;
        dataContainer.Cm.finish();
        WaitIcon.Stop();
        this.SetRecordOrder(false);
      } else
        this.CreateErrorBattleResultWindow(this.mBattleRoot.gameObject, string.Empty);
    }, this.CreateErrorWindow(new System.Action(this.SetMatchlessClearOrder), this.mBattleRoot.gameObject), () => {}, WaitIcon.Progress));
  }

  public bool IsMatchlessConnectOrder() {
    return this.mMatchlessConnectOrderFlag;
  }

  /// <summary>
  /// Builds the power total and the win flag, then sends either DuelClearQuest or
  /// SparringClearQuest depending on dataContainer.IsSparring. Both error handlers retry through
  /// this method, so a retry recomputes every array from the current units.
  /// </summary>
  public void SetDuelClearOrder() {
    WaitIcon.Go();
    this.mConnectWaitFlag = true;
    this.mClearConnectFlag = false;
    this.mDuelConnectOrderFlag = true;
    // totalBp is a power value summed over all four player units (max HP + attack + defense); win is
    // 1 only on a win. GetPlayerUnit must return a unit for every index 0-3 here.
    int totalBp = 0;
    int win = 0;
    for (int index = 0; index < 4; ++index) {
      totalBp += this.GetPlayerUnit(index).GetMaxHp();
      totalBp += this.mArmyParamData[index].paramAttack;
      totalBp += this.mArmyParamData[index].paramDefense;
    }
    // Every result other than eSUCCESS, such as a loss or a draw, sends win = 0.
    if (this.mBattleResult == eRESULT_TYPE.eSUCCESS)
      win = 1;
    if (!dataContainer.IsSparring) {
      // Per-card damage (playerDamage) and death flag (playerIsDead) are sent as strings, in the order of
      // DuelTopSelf.card_param rather than the order of the battle units. Slots that get no match
      // stay "0".
      string[] playerDamage = new string[4]
            {
              "0",
              "0",
              "0",
              "0"
            };
      string[] playerIsDead = new string[4]
            {
              "0",
              "0",
              "0",
              "0"
            };
      for (int unitIndex = 0; unitIndex < 4; ++unitIndex) {
        // Empty unit slots are skipped, so their card_param slots keep "0" for both damage and
        // death.
        if (!(this.mPlayerUnit[unitIndex] == null)) {
          int imageId = this.mPlayerUnit[unitIndex].GetImageID();
          // Image IDs (the cards' cardno) can be negative, so they are matched by absolute value against cardno.
          if (imageId < 0)
            imageId *= -1;
          for (int slot = 0; slot < dataContainer.DuelTopSelf.card_param.Length; ++slot) {
            // card_param must have no more than four entries, because slot writes into
            // four-element arrays.
            if (dataContainer.DuelTopSelf.card_param[slot] != null && dataContainer.DuelTopSelf.card_param[slot].card_param.card_id > 0) {
              // If two units share a cardno, the later unit overwrites the earlier unit's values
              // in that slot.
              if (dataContainer.DuelTopSelf.card_param[slot].card_param.cardno == imageId) {
                playerDamage[slot] = this.mPlayerUnit[unitIndex].mTotalDamage.ToString();
                playerIsDead[slot] = !this.mPlayerUnit[unitIndex].IsDeath() ? "0" : "1";
              }
            }
          }
        }
      }
      // Enemy damage (enemyDamage) and death flags (enemyIsDead) are placed in QuestEnemyList order; that
      // list must also have no more than four entries.
      string[] enemyDamage = new string[4]
            {
              "0",
              "0",
              "0",
              "0"
            };
      string[] enemyIsDead = new string[4]
            {
              "0",
              "0",
              "0",
              "0"
            };
      for (int unitIndex = 0; unitIndex < 4; ++unitIndex) {
        if (!(this.mEnemyUnit[unitIndex] == null)) {
          int imageId = this.mEnemyUnit[unitIndex].GetImageID();
          if (imageId < 0)
            imageId *= -1;
          for (int slot = 0; slot < dataContainer.QuestEnemyList.Length; ++slot) {
            if (dataContainer.QuestEnemyList[slot] != null && dataContainer.QuestEnemyList[slot].card_id > 0)
            {
              if (dataContainer.QuestEnemyList[slot].cardno == imageId) {
                enemyDamage[slot] = this.mEnemyUnit[unitIndex].mTotalDamage.ToString();
                enemyIsDead[slot] = !this.mEnemyUnit[unitIndex].IsDeath() ? "0" : "1";
              }
            }
          }
        }
      }
      // Death flags and damage are passed as parallel arrays, player first and then enemy, each
      // indexed by the list order described above.
      dataContainer.Cm.setTask(dataContainer.Con.DuelClearQuest(this.mTimeManager.GetIntTime(), win, totalBp, playerIsDead, enemyIsDead, playerDamage, enemyDamage, ClearDuelQuestRes =>
      {
        // DUEL_CLEAR_NONE is the success code; the rank results are copied both onto this manager
        // and onto dataContainer for later screens.
        if (ClearDuelQuestRes.Rescode == ServerConst.DUEL_CLEAR_NONE) {
          this.mDuelUpRank = ClearDuelQuestRes.DuelQuestResult[0].up_rank;
          this.mDuelCurrentRank = ClearDuelQuestRes.DuelQuestResult[0].current_rank;
          this.mDuelBestRank = ClearDuelQuestRes.DuelQuestResult[0].best_rank;
          this.mDuelNewRecord = ClearDuelQuestRes.DuelQuestResult[0].new_record;
          dataContainer.DuelNewRecord = ClearDuelQuestRes.DuelQuestResult[0].new_record;
          dataContainer.DuelGetReward = ClearDuelQuestRes.DuelQuestResult[0].get_reward;
          dataContainer.DuelReward = ClearDuelQuestRes.DuelQuestResult[0].reward;
          dataContainer.DuelRewardString = ClearDuelQuestRes.DuelQuestResult[0].reward_str;
          this.mClearConnectFlag = true;
          this.mConnectWaitFlag = false;
          this.mDuelEventPoint = ClearDuelQuestRes.DuelQuestResult[0].event_base_point;
          this.mDuelEventTimeBonus = ClearDuelQuestRes.DuelQuestResult[0].event_time_bonus;
          // The event points shown are the base points plus the time bonus; for example 100 + 20 =
          // 120.
          this.mDuelEventAllPoint = this.mDuelEventPoint + this.mDuelEventTimeBonus;
          this.mDuelEventTotalPoint = ClearDuelQuestRes.DuelQuestResult[0].event_total_point;
          dataContainer.Cm.finish();
          WaitIcon.Stop();
          this.SetRecordOrder(false);
        } else {
          // Each known failure code picks a fixed message, some of which include the code, and any
          // other code uses the final else. No flags are reset on this path, so mConnectWaitFlag
          // stays true.
          string _message = string.Empty;
          if (ClearDuelQuestRes.Rescode == ServerConst.DUEL_CLEAR_ERROR)
            _message = "エラー番号:" + ClearDuelQuestRes.Rescode.ToString() + "\n通信エラーが発生しました。";
          else if (ClearDuelQuestRes.Rescode == ServerConst.DUEL_CLEAR_CLOSE)
            _message = "現在デュエルは開催されていません。";
          else if (ClearDuelQuestRes.Rescode == ServerConst.DUEL_CLEAR_TIMEUP)
            _message = "長時間更新がありませんでしたので、このデュエルは無効になります。";
          else if (ClearDuelQuestRes.Rescode == ServerConst.DUEL_CLEAR_PARAM_ERROR_SELF)
            _message = "状況が更新されましたので、このデュエルは無効になります。";
          else if (ClearDuelQuestRes.Rescode == ServerConst.DUEL_CLEAR_PARAM_ERROR_ENEMY)
            _message = "状況が更新されましたので、このデュエルは無効になります。";
          else if (ClearDuelQuestRes.Rescode == ServerConst.DUEL_CLEAR_BAD_STATUS)
            _message = "エラー番号:" + ClearDuelQuestRes.Rescode.ToString() + "\n予期せぬエラーが発生しました。";
          else if (ClearDuelQuestRes.Rescode == ServerConst.DUEL_CLEAR_BAD_STATUS_TIME)
            _message = "エラー番号:" + ClearDuelQuestRes.Rescode.ToString() + "\n予期せぬエラーが発生しました。";
          else if (ClearDuelQuestRes.Rescode == ServerConst.DUEL_CLEAR_BAD_STATUS_BP)
            _message = "エラー番号:" + ClearDuelQuestRes.Rescode.ToString() + "\n予期せぬエラーが発生しました。";
          else if (ClearDuelQuestRes.Rescode == ServerConst.DUEL_CLEAR_FAILED_UPDATE_RANKING)
            _message = "エラー番号:" + ClearDuelQuestRes.Rescode.ToString() + "\n予期せぬエラーが発生しました。";
          else if (ClearDuelQuestRes.Rescode == ServerConst.DUEL_CLEAR_BUF_LOST)
            _message = "エラー番号:" + ClearDuelQuestRes.Rescode.ToString() + "\n予期せぬエラーが発生しました。";
          else
            _message = "エラー番号:" + ClearDuelQuestRes.Rescode.ToString() + "\n通信エラーが発生しました。";
          this.CreateErrorDuelResultWindow(_message, this.mBattleRoot.gameObject);
        }
      }, this.CreateErrorWindow(new System.Action(this.SetDuelClearOrder), this.mBattleRoot.gameObject), () => {}, WaitIcon.Progress));
    } else {
      // The sparring branch matches player units against SparringDeck by cardno alone, without the
      // card_id check used for duels. Only the damage arrays are filled and sent.
      string[] playerDamage = new string[4]
            {
              "0",
              "0",
              "0",
              "0"
            };
      string[] array2 = new string[4]
            {
              "0",
              "0",
              "0",
              "0"
            };
      for (int unitIndex = 0; unitIndex < 4; ++unitIndex)
      {
        if (!(this.mPlayerUnit[unitIndex] == null)) {
          int imageId = this.mPlayerUnit[unitIndex].GetImageID();
          if (imageId < 0)
            imageId *= -1;
          for (int slot = 0; slot < dataContainer.SparringDeck.Length; ++slot) {
            if (dataContainer.SparringDeck[slot] != null && dataContainer.SparringDeck[slot].card_param.cardno == imageId)
              playerDamage[slot] = this.mPlayerUnit[unitIndex].mTotalDamage.ToString();
          }
        }
      }
      string[] enemyDamage = new string[4]
            {
              "0",
              "0",
              "0",
              "0"
            };
      string[] array4 = new string[4]
            {
              "0",
              "0",
              "0",
              "0"
            };
      for (int unitIndex = 0; unitIndex < 4; ++unitIndex)
      {
        if (!(this.mEnemyUnit[unitIndex] == null)) {
          int imageId = this.mEnemyUnit[unitIndex].GetImageID();
          if (imageId < 0)
            imageId *= -1;
          for (int slot = 0; slot < dataContainer.QuestEnemyList.Length; ++slot) {
            if (dataContainer.QuestEnemyList[slot] != null && dataContainer.QuestEnemyList[slot].cardno == imageId)
              enemyDamage[slot] = this.mEnemyUnit[unitIndex].mTotalDamage.ToString();
          }
        }
      }
      dataContainer.Cm.setTask(dataContainer.Con.SparringClearQuest(this.mTimeManager.GetIntTime(), win, totalBp, playerDamage, enemyDamage, ClearDuelQuestRes =>
      {
        // On success it stores the same rank and reward fields as a duel, but sets no event point
        // fields.
        if (ClearDuelQuestRes.Rescode == ServerConst.SPARRING_CLEAR_NONE) {
          this.mDuelUpRank = ClearDuelQuestRes.DuelQuestResult[0].up_rank;
          this.mDuelCurrentRank = ClearDuelQuestRes.DuelQuestResult[0].current_rank;
          this.mDuelBestRank = ClearDuelQuestRes.DuelQuestResult[0].best_rank;
          this.mDuelNewRecord = ClearDuelQuestRes.DuelQuestResult[0].new_record;
          dataContainer.DuelNewRecord = ClearDuelQuestRes.DuelQuestResult[0].new_record;
          dataContainer.DuelGetReward = ClearDuelQuestRes.DuelQuestResult[0].get_reward;
          dataContainer.DuelReward = ClearDuelQuestRes.DuelQuestResult[0].reward;
          dataContainer.DuelRewardString = ClearDuelQuestRes.DuelQuestResult[0].reward_str;
          this.mClearConnectFlag = true;
          this.mConnectWaitFlag = false;
          dataContainer.Cm.finish();
          WaitIcon.Stop();
          this.SetRecordOrder(false);
        } else {
          string _message = string.Empty;
          if (ClearDuelQuestRes.Rescode == ServerConst.SPARRING_CLEAR_ERROR)
            _message = "エラー番号:" + ClearDuelQuestRes.Rescode.ToString() + "\n通信エラーが発生しました。";
          else if (ClearDuelQuestRes.Rescode == ServerConst.SPARRING_CLEAR_TIMEUP)
            _message = "長時間更新がありませんでしたので、このデュエルは無効になります。";
          else if (ClearDuelQuestRes.Rescode == ServerConst.SPARRING_CLEAR_BAD_STATUS)
            _message = "エラー番号:" + ClearDuelQuestRes.Rescode.ToString() + "\n予期せぬエラーが発生しました。";
          else if (ClearDuelQuestRes.Rescode == ServerConst.SPARRING_CLEAR_BAD_STATUS_BP)
            _message = "エラー番号:" + ClearDuelQuestRes.Rescode.ToString() + "\n予期せぬエラーが発生しました。";
          else if (ClearDuelQuestRes.Rescode == ServerConst.SPARRING_CLEAR_BUF_LOST)
            _message = "エラー番号:" + ClearDuelQuestRes.Rescode.ToString() + "\n予期せぬエラーが発生しました。";
          else
            _message = "エラー番号:" + ClearDuelQuestRes.Rescode.ToString() + "\n通信エラーが発生しました。";
          this.CreateErrorDuelResultWindow(_message, this.mBattleRoot.gameObject);
        }
      }, this.CreateErrorWindow(new System.Action(this.SetDuelClearOrder), this.mBattleRoot.gameObject), () => {}, WaitIcon.Progress));
    }
  }

  public bool IsDuelConnectOrder() {
    return this.mDuelConnectOrderFlag;
  }

  /// <summary>
  /// Reports a tower clear with the elapsed time, the win flag, the power total and each enemy's
  /// remaining HP. It sets mDuelConnectOrderFlag, so IsDuelConnectOrder also returns true after a
  /// tower clear.
  /// </summary>
  public void SetTowerClearOrder() {
    WaitIcon.Go();
    this.mConnectWaitFlag = true;
    this.mClearConnectFlag = false;
    this.mDuelConnectOrderFlag = true;
    int totalBp = 0;
    int win = 0;
    for (int index = 0; index < 4; ++index)
    {
      totalBp += this.GetPlayerUnit(index).GetMaxHp();
      totalBp += this.mArmyParamData[index].paramAttack;
      totalBp += this.mArmyParamData[index].paramDefense;
    }
    if (this.mBattleResult == eRESULT_TYPE.eSUCCESS)
      win = 1;
    // enemyHp holds each enemy's current HP (from GetHp, not total damage), in the order of
    // TowerEnemy.deck_list.
    string[] enemyHp = new string[4]
          {
            "0",
            "0",
            "0",
            "0"
          };
    for (int unitIndex = 0; unitIndex < 4; ++unitIndex) {
      if (!(this.mEnemyUnit[unitIndex] == null)) {
        int imageId = this.mEnemyUnit[unitIndex].GetImageID();
        if (imageId < 0)
          imageId *= -1;
        // deck_list must have at least four entries. Entries with a null card_param are skipped
        // and keep "0".
        for (int slot = 0; slot < 4; ++slot) {
          if (dataContainer.TowerEnemy.deck_list[slot].card_param != null && dataContainer.TowerEnemy.deck_list[slot].card_param.cardno == imageId)
            enemyHp[slot] = this.mEnemyUnit[unitIndex].GetHp().ToString();
        }
      }
    }
    dataContainer.Cm.setTask(dataContainer.Con.TowerClearQuest(this.mTimeManager.GetIntTime(), win, totalBp, enemyHp, ClearQuestRes =>
    {
      // On success only the flags are updated. Any nonzero rescode shows one generic message that
      // includes the code number.
      if (ClearQuestRes.Rescode == 0) {
        this.mClearConnectFlag = true;
        this.mConnectWaitFlag = false;
        dataContainer.Cm.finish();
        WaitIcon.Stop();
        this.SetRecordOrder(false);
      } else {
        string _message = string.Empty;
        _message = "エラー番号:" + ClearQuestRes.Rescode.ToString() + "\n通信エラーが発生しました。";
        this.CreateErrorDuelResultWindow(_message, this.mBattleRoot.gameObject);
      }
    }, this.CreateErrorWindow(new System.Action(this.SetTowerClearOrder), this.mBattleRoot.gameObject), () => {}, WaitIcon.Progress));
  }

  /// <summary>
  /// Uploads the battle's record counters and flags as 60 strings at fixed positions. bBlack true
  /// calls WaitIcon.Go(0.8f), which is the default. The clear orders pass false, which uses
  /// WaitIcon.Go() instead.
  /// </summary>
  public void SetRecordOrder(bool bBlack = true) {
    if (bBlack)
      WaitIcon.Go(0.8f);
    else
      WaitIcon.Go();
    this.mConnectWaitFlag = true;
    this.mRecordConnectFlag = false;
    // Layout: 0 crush count, 1 combo count, 2 finish-skill flag, 3 max damage, 4-6 inverted flags,
    // 10-19 enemy counters 0-9, 20-27 army flags, 30-35 element flags, 40-59 enemy counters 10-29.
    // Positions 7-9, 28-29 and 36-39 stay "0". mCountRecordEnemy needs at least 30 entries.
    string[] arr = new string[60];
    for (int index = 0; index < arr.Length; ++index)
      arr[index] = "0";
    arr[0] = this.mCountSkillCrushingEnemy.ToString();
    arr[1] = this.mCountSkillCombo.ToString();
    if (this.mRecordFinishSkill)
      arr[2] = "1";
    arr[3] = this.mRecordMaxDamage.ToString();
    // Positions 4-6 are "1" when the condition did not happen, that is, when no unit died, there
    // was no anima up and there was no sp up.
    if (!this.mRecordUnitDead)
      arr[4] = "1";
    if (!this.mRecordAnimaUp)
      arr[5] = "1";
    if (!this.mRecordSpUp)
      arr[6] = "1";
    arr[10] = this.mCountRecordEnemy[0].ToString();
    arr[11] = this.mCountRecordEnemy[1].ToString();
    arr[12] = this.mCountRecordEnemy[2].ToString();
    arr[13] = this.mCountRecordEnemy[3].ToString();
    arr[14] = this.mCountRecordEnemy[4].ToString();
    arr[15] = this.mCountRecordEnemy[5].ToString();
    arr[16] = this.mCountRecordEnemy[6].ToString();
    arr[17] = this.mCountRecordEnemy[7].ToString();
    arr[18] = this.mCountRecordEnemy[8].ToString();
    arr[19] = this.mCountRecordEnemy[9].ToString();
    // mRecordFinishArmy needs at least 8 entries and mRecordFinishElement at least 6; a false
    // entry leaves its position at "0".
    for (int index = 0; index < 8; ++index) {
      if (this.mRecordFinishArmy[index])
        arr[20 + index] = "1";
    }
    for (int index = 0; index < 6; ++index) {
      if (this.mRecordFinishElement[index])
        arr[30 + index] = "1";
    }
    arr[40] = this.mCountRecordEnemy[10].ToString();
    arr[41] = this.mCountRecordEnemy[11].ToString();
    arr[42] = this.mCountRecordEnemy[12].ToString();
    arr[43] = this.mCountRecordEnemy[13].ToString();
    arr[44] = this.mCountRecordEnemy[14].ToString();
    arr[45] = this.mCountRecordEnemy[15].ToString();
    arr[46] = this.mCountRecordEnemy[16].ToString();
    arr[47] = this.mCountRecordEnemy[17].ToString();
    arr[48] = this.mCountRecordEnemy[18].ToString();
    arr[49] = this.mCountRecordEnemy[19].ToString();
    arr[50] = this.mCountRecordEnemy[20].ToString();
    arr[51] = this.mCountRecordEnemy[21].ToString();
    arr[52] = this.mCountRecordEnemy[22].ToString();
    arr[53] = this.mCountRecordEnemy[23].ToString();
    arr[54] = this.mCountRecordEnemy[24].ToString();
    arr[55] = this.mCountRecordEnemy[25].ToString();
    arr[56] = this.mCountRecordEnemy[26].ToString();
    arr[57] = this.mCountRecordEnemy[27].ToString();
    arr[58] = this.mCountRecordEnemy[28].ToString();
    arr[59] = this.mCountRecordEnemy[29].ToString();
    // The retry closure captures bBlack, so a retry shows the same kind of wait icon as the first
    // attempt.
    System.Action action = new System.Action(()=>SetRecordOrder(bBlack));
    dataContainer.Cm.setTask(dataContainer.Con.SendQuestRecord(arr, RecordRes =>
    {
      if (RecordRes.Rescode == 0) {
        this.mRecordConnectFlag = true;
        this.mConnectWaitFlag = false;
        dataContainer.Cm.finish();
        WaitIcon.Stop();
      } else
        this.CreateErrorBattleResultWindow(this.mBattleRoot.gameObject, string.Empty);
    }, this.CreateErrorWindow(action, this.mBattleRoot.gameObject), () => {}, WaitIcon.Progress));
  }

  /// <summary>
  /// Asks the server to continue the current quest. Rescode 0 copies the new juel balance into
  /// UserBase. Rescode 2 sets mShopUse. Both count as a finished request, and any other code opens
  /// the battle result error window.
  /// </summary>
  public void SetContinueOrder() {
    this.mShopUse = false;
    WaitIcon.Go(0.8f);
    this.mConnectWaitFlag = true;
    this.mContinueConnectFlag = false;
    dataContainer.Cm.setTask(dataContainer.Con.ContinueQuest(dataContainer.QuestInfo.id, continueRes =>
    {
      if (continueRes.Rescode == 0) {
        dataContainer.UserBase.juel = continueRes.Juel;
        this.mShopUse = false;
        this.mContinueConnectFlag = true;
        this.mConnectWaitFlag = false;
        dataContainer.Cm.finish();
        WaitIcon.Stop();
      } else if (continueRes.Rescode == 2) {
        this.mShopUse = true;
        this.mContinueConnectFlag = true;
        this.mConnectWaitFlag = false;
        dataContainer.Cm.finish();
        WaitIcon.Stop();
      } else
        this.CreateErrorBattleResultWindow(this.mBattleRoot.gameObject, string.Empty);
    }, this.CreateErrorWindow(new System.Action(this.SetContinueOrder), this.mBattleRoot.gameObject), () => {}, WaitIcon.Progress));
  }

  public bool IsEndContinueConnect() {
    return this.mContinueConnectFlag;
  }

  /// <summary>
  /// Sends a friend request to the current support user. Its callback always marks the request
  /// finished, whatever the rescode.
  /// </summary>
  public void SetFriendOrder() {
    WaitIcon.Go(0.8f);
    this.mConnectWaitFlag = true;
    this.mFriendConnectFlag = false;
    string[] toUserIds = new string[1]
    {
      dataContainer.SupportUser.user_id.ToString()
    };
    dataContainer.Cm.setTask(dataContainer.Con.FriendRequest(toUserIds, friendRequestRes =>
    {
      this.mFriendConnectFlag = true;
      this.mConnectWaitFlag = false;
      // Rescodes 3, 4 and 9 map to FriendErrorDraw 0, 1 and 2. Every other code, 0 included,
      // passes -1.
      if (friendRequestRes.Rescode == 3)
        this.mFriendSelectObj.GetComponent<FriendSelect>().FriendErrorDraw(0);
      else if (friendRequestRes.Rescode == 4)
        this.mFriendSelectObj.GetComponent<FriendSelect>().FriendErrorDraw(1);
      else if (friendRequestRes.Rescode == 9)
        this.mFriendSelectObj.GetComponent<FriendSelect>().FriendErrorDraw(2);
      else
        this.mFriendSelectObj.GetComponent<FriendSelect>().FriendErrorDraw(-1);
      dataContainer.Cm.finish();
      WaitIcon.Stop();
    }, this.CreateErrorFriendWindow(new System.Action(this.SetFriendOrder), this.mBattleRoot.gameObject), () => {}, WaitIcon.Progress));
  }

  public bool IsFriendConnect() {
    return this.mFriendConnectFlag;
  }

  /// <summary>
  /// True from the start of any request until its success path runs. It stays true after a rescode
  /// error that opens a result error window.
  /// </summary>
  public bool IsConnectWait() {
    return this.mConnectWaitFlag;
  }

  public bool IsShopUse() {
    return this.mShopUse;
  }

  /// <summary>
  /// Indexes the array directly, so an out-of-range nID throws IndexOutOfRangeException.
  /// </summary>
  public Transform GetSkillAnimTrans(int nID) {
    return this.mSkillAnimCameraTrans[nID];
  }

  public Transform GetSkillEnemyTrans(int nID) {
    return this.mSkillEnemyTrans[nID];
  }

  /// <summary>
  /// Asks for every support answer on the stored chat id, using an epoch start date so no answer is
  /// filtered out by time. Each answering user who matches a clan member not yet marked is marked
  /// in mGvGAnserList and appended to mGvGSummonList. The marks stop the same member from being
  /// appended twice across repeated calls. long.Parse throws if the stored chat id is not numeric.
  /// </summary>
  private void CheckRescue() {
    this.mRescueConnectWaitFlag = true;
    long chatId = long.Parse(dataContainer.GvgGetSupportAnswerChatId);
    string from_date = "1970-01-01 00:00:00";
    dataContainer.Cm.setTask(dataContainer.Con.GetGvgSupportAnswer(chatId, from_date, GetGvgSupportAnswerRes =>
    {
      // A null response skips the matching, but the wait flag is still cleared and the task is
      // still finished.
      if (GetGvgSupportAnswerRes != null)
      {
        for (int answerIndex = 0; answerIndex < GetGvgSupportAnswerRes.UserIdList.Count; ++answerIndex)
        {
          for (int memberIndex = 0; memberIndex < dataContainer.ClanMemberCardList.Length; ++memberIndex)
          {
            if (GetGvgSupportAnswerRes.UserIdList[answerIndex].user_id == dataContainer.ClanMemberCardList[memberIndex].user_id && !this.mGvGAnserList[memberIndex])
            {
              this.mGvGAnserList[memberIndex] = true;
              // The summon entry is the member's index plus 5; for example, member index 2 is
              // stored as 7. mGvGAnserCount is the next free position.
              this.mGvGSummonList[this.mGvGAnserCount] = memberIndex + 5;
              ++this.mGvGAnserCount;
            }
          }
        }
      }
      this.mRescueConnectWaitFlag = false;
      dataContainer.Cm.finish();
    }));
  }

  /// <summary>
  /// Builds the shared transport error handler. It stops the wait icon, sets the error flags and
  /// opens a popup with retry and no-retry buttons. Retry clears the flags and calls retry_act.
  /// No-retry opens a second popup whose OK clears the task queue, destroys destroy_obj, resets the
  /// story flags and loads BattleEndScene with the title as the next scene.
  /// </summary>
  private RpcoderErrorHandler CreateErrorWindow(System.Action retry_act, GameObject destroy_obj = null)
  {
    RpcoderErrorHandler rpcoderErrorHandler = (errorType, message, targetScene, errorData) =>
    {
      WaitIcon.Stop();
      CommonUIRoot.Instance.isError = true;
      this.mAlertFlag = true;
      new PopupMessage.Builder().setText("通信に失敗しました。" + Global.getErrorCauseString(errorData) + "\nリトライしますか？").addButton(PopupButton.typeNo, x =>
      {
        x.close();
        new PopupMessage.Builder().setText("タイトル画面に戻ります。").addButton(PopupButton.typeOk, x2 =>
        {
          x2.close();
          CommonUIRoot.Instance.isError = false;
          this.mAlertFlag = false;
          if (dataContainer.Cm != null)
            dataContainer.Cm.Clear();
          // Casting to bool uses Unity's object check, so a null or already destroyed destroy_obj
          // skips the Destroy and UnloadUnusedAssets calls.
          if ((bool) destroy_obj)
          {
            Object.Destroy(destroy_obj);
            Resources.UnloadUnusedAssets();
          }
          BattleData.StoryStartFlag = false;
          BattleData.StoryEndFlag = false;
          // BattleEndScene reads BattleData.NextSceneName, so it must be set before LoadScene.
          BattleData.NextSceneName = "Title";
          UnityEngine.SceneManagement.SceneManager.LoadScene("BattleEndScene");
        }).setErrorPop(true).open();
      }).addButton(PopupButton.typeYes, x =>
      {
        x.close();
        CommonUIRoot.Instance.isError = false;
        this.mAlertFlag = false;
        // The retry reruns the whole Set…Order method, which rebuilds its arguments from the
        // current state and queues a new task.
        retry_act();
      }).setErrorPop(true).open();
    };
    return rpcoderErrorHandler;
  }
}
