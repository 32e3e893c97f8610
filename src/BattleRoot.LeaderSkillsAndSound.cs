/*
 * Works out leader-skill and clan-equipment stat bonuses for player units, GvG enemies, ordinary
 * enemies and bosses, then steps through loading voice and skill sound-effect data. The adjust
 * methods add into shared per-unit fields such as mCalcHp or mGvGEnemyCalcAtk rather than
 * assigning them, so each result builds on whatever those fields already held. Voice loading is a
 * per-call step machine over five player slots, driven by mLoadSoundStart, mSoundBundleLoadFlag
 * and mLoadVoiceDataFlag. CalcBattleSe collects skill sound IDs from unit components into one flat
 * mSkillSeList, with boss and raid IDs offset by 10000. LoadBundleSeUpdate then loads boss sounds
 * first and player sounds one slot per call until every end flag is set.
 */
using UnityEngine;
using LitJson;
using LitJson.CalreTo;

public partial class BattleRoot : MonoBehaviour
{
    /// <summary>
    /// Treats a value as having an effect only when its magnitude is at least 0.1, so 0.05 and
    /// -0.09 add nothing while 0.1 and -0.2 do.
    /// </summary>
    private static bool IsEffective(float value)
    {
        return value >= 0.1f || value <= -0.1f;
    }

    /// <summary>
    /// Decodes a leader-skill target code. 1 matches every unit. 2–9 match army type 0–7. 10–14
    /// match element 0–4. 15 returns the mine flag. 16–45 match an element and army pair: target 29
    /// gives 13, so element 13/6 = 2 and army 13%6 = 1. Any other code matches nothing.
    /// </summary>
    private static bool MatchesLeaderSkillTarget(int armyType, int elementType, int target, bool mine)
    {
        if (target == 1)
        {
            return true;
        }
        if (target >= 2 && target <= 9)
        {
            return armyType == target - 2;
        }
        if (target >= 10 && target <= 14)
        {
            return elementType == target - 10;
        }
        if (target == 15)
        {
            return mine;
        }
        if (target >= 16 && target <= 45)
        {
            return elementType == (target - 16) / 6 && armyType == (target - 16) % 6;
        }
        return false;
    }

    /// <summary>
    /// Adds a percentage of the card's last HP, attack and defense, taken from clan equipment
    /// values 2, 3 and 4. Math.Floor rounds toward minus infinity: last_hp 1234 at 5 gives 61.7, so
    /// 61, and at -5 gives -61.7, so -62. The leader-skill methods use a plain (int) cast, which
    /// truncates toward zero.
    /// </summary>
    private void adjustClanEquip(UserBattleCardContainer card, float clan_equip_id2_val, float clan_equip_id3_val, float clan_equip_id4_val)
    {
        if (IsEffective(clan_equip_id2_val))
        {
            mCalcHp += (int)System.Math.Floor(card.last_hp * (clan_equip_id2_val / 100f));
        }
        if (IsEffective(clan_equip_id3_val))
        {
            mCalcAtk += (int)System.Math.Floor(card.last_atk * (clan_equip_id3_val / 100f));
        }
        if (IsEffective(clan_equip_id4_val))
        {
            mCalcDef += (int)System.Math.Floor(card.last_def * (clan_equip_id4_val / 100f));
        }
    }

    /// <summary>
    /// Returns false with no fields changed when the target code does not match the card. Otherwise
    /// it applies one skill type and returns true, even when the type has no case. Types 1–3 add a
    /// truncated percentage of the last stats: last_atk 850 at 12 gives 102. Attack speed and skill
    /// cost add value/100 directly, not scaled by any base. Avoid adds a flat amount. Types 24–30
    /// repeat these rules with the value multiplied by GetPlayerTypeCount(target).
    /// </summary>
    private bool adjustPlayerUnitFromLeaderSkill(UserBattleCardContainer card, int type, int target, float value, bool mine, int targetenemy)
    {
        if (!MatchesLeaderSkillTarget(card.army_type, card.elementType, target, mine))
        {
            return false;
        }

        int typeCount;
        switch (type)
        {
            case 1:
                if (IsEffective(value)) mCalcHp += (int)(card.last_hp * value / 100f);
                break;
            case 2:
                if (IsEffective(value)) mCalcAtk += (int)(card.last_atk * value / 100f);
                break;
            case 3:
                if (IsEffective(value)) mCalcDef += (int)(card.last_def * value / 100f);
                break;
            case 13:
                // Unlike HP or move speed, this bonus does not depend on the card's own attack
                // speed: a value of 20 always adds 0.2.
                if (IsEffective(value)) mCalcAttackSpeed += value / 100f;
                break;
            case 14:
                if (IsEffective(value)) mCalcMoveSpeed += card.moveSpeed * value / 100f;
                break;
            case 15:
                if (IsEffective(value)) mCalcCritical += (int)(card.critical * value / 100f);
                break;
            case 16:
                if (IsEffective(value)) mCalcSkillCost += value / 100f;
                break;
            case 17:
                // The cast truncates the value, so 2.9 adds 2 and -2.9 adds -2.
                if (IsEffective(value)) mCalcAvoid += (int)value;
                break;
            case 24:
                // The count is fetched even when the value turns out too small to apply.
                typeCount = GetPlayerTypeCount(target);
                if (IsEffective(value)) mCalcHp += (int)(card.last_hp * (value * typeCount) / 100f);
                break;
            case 25:
                typeCount = GetPlayerTypeCount(target);
                if (IsEffective(value)) mCalcAtk += (int)(card.last_atk * (value * typeCount) / 100f);
                break;
            case 26:
                typeCount = GetPlayerTypeCount(target);
                if (IsEffective(value)) mCalcDef += (int)(card.last_def * (value * typeCount) / 100f);
                break;
            case 27:
                typeCount = GetPlayerTypeCount(target);
                if (IsEffective(value)) mCalcAttackSpeed += value * typeCount / 100f;
                break;
            case 28:
                typeCount = GetPlayerTypeCount(target);
                if (IsEffective(value)) mCalcMoveSpeed += card.moveSpeed * (value * typeCount) / 100f;
                break;
            case 29:
                typeCount = GetPlayerTypeCount(target);
                if (IsEffective(value)) mCalcCritical += (int)(card.critical * (value * typeCount) / 100f);
                break;
            case 30:
                typeCount = GetPlayerTypeCount(target);
                // The cast applies before the multiply: value 2.5 with a count of 3 adds 2*3 = 6,
                // not 7.
                if (IsEffective(value)) mCalcAvoid += (int)value * typeCount;
                break;
            case 31:
                // Type 31 is not gated by IsEffective and overwrites any earlier special skill.
                // The GvG enemy method writes these same three fields, so whichever call runs last
                // decides them.
                mLeaderSkillSp = 31;
                mLeaderSkillSpValue = (int)value;
                mLeaderSkillSpTarget = targetenemy;
                break;
        }

        // Logs on every matched call, including type 31 and unhandled types. The Add values shown
        // are running totals, not this call's increment.
        Debug.Log("==========LeaderSkill========");
        Debug.Log("name = " + card.card_name);
        Debug.Log("baseHp = " + card.last_hp.ToString());
        Debug.Log("baseAtk = " + card.last_atk.ToString());
        Debug.Log("baseDef = " + card.last_def.ToString());
        Debug.Log("baseAtkSpeed = " + card.attackSpeed.ToString());
        Debug.Log("baseMoveSpeed = " + card.moveSpeed.ToString());
        Debug.Log("baseCritical = " + card.critical.ToString());
        Debug.Log("AddHp = " + mCalcHp.ToString());
        Debug.Log("AddAtk = " + mCalcAtk.ToString());
        Debug.Log("AddDef = " + mCalcDef.ToString());
        Debug.Log("AddAtkSpeed = " + mCalcAttackSpeed.ToString());
        Debug.Log("AddMoveSpeed = " + mCalcMoveSpeed.ToString());
        Debug.Log("AddCritical = " + mCalcCritical.ToString());
        Debug.Log("=============================");
        return true;
    }

    /// <summary>
    /// Types 8–12 apply only when the card's element equals type-8, element 0–4. Type 7 applies to
    /// any element. A match reduces mCalcEnemyAtk by a truncated percentage of last_atk: type 9 on
    /// element 1 with last_atk 400 at 15 subtracts 60. It returns false only for an element
    /// mismatch, and types outside 7–12 return true with nothing changed.
    /// </summary>
    private bool adjustEnemyUnitFromLeaderSkill(EnemyContainer card, int type, float value)
    {
        if (type >= 8 && type <= 12 && card.elementType != type - 8)
        {
            return false;
        }
        if (type >= 7 && type <= 12 && IsEffective(value))
        {
            mCalcEnemyAtk -= (int)(card.last_atk * value / 100f);
        }
        return true;
    }

    /// <summary>
    /// Same floor-based clan equipment percentages as adjustClanEquip, added to the mGvGEnemyCalc
    /// fields from the enemy card's last stats.
    /// </summary>
    private void adjustGvGEnemyClanEquip(EnemyContainer card, float clan_equip_id2_val, float clan_equip_id3_val, float clan_equip_id4_val)
    {
        if (IsEffective(clan_equip_id2_val))
        {
            mGvGEnemyCalcHp += (int)System.Math.Floor(card.last_hp * (clan_equip_id2_val / 100f));
        }
        if (IsEffective(clan_equip_id3_val))
        {
            mGvGEnemyCalcAtk += (int)System.Math.Floor(card.last_atk * (clan_equip_id3_val / 100f));
        }
        if (IsEffective(clan_equip_id4_val))
        {
            mGvGEnemyCalcDef += (int)System.Math.Floor(card.last_def * (clan_equip_id4_val / 100f));
        }
    }

    /// <summary>
    /// Mirrors the player leader-skill method for a GvG enemy card. Scaled types use
    /// GetEnemyTypeCount, and results go into the mGvGEnemyCalc fields. targetenemy defaults to 0,
    /// which type 31 stores when the caller omits it.
    /// </summary>
    private bool adjustGvGEnemyUnitFromLeaderSkill(EnemyContainer card, int type, int target, float value, bool mine, int targetenemy = 0)
    {
        if (!MatchesLeaderSkillTarget(card.army_type, card.elementType, target, mine))
        {
            return false;
        }

        int typeCount;
        switch (type)
        {
            case 1:
                if (IsEffective(value)) mGvGEnemyCalcHp += (int)(card.last_hp * value / 100f);
                break;
            case 2:
                if (IsEffective(value)) mGvGEnemyCalcAtk += (int)(card.last_atk * value / 100f);
                break;
            case 3:
                if (IsEffective(value)) mGvGEnemyCalcDef += (int)(card.last_def * value / 100f);
                break;
            case 13:
                if (IsEffective(value)) mGvGEnemyCalcAttackSpeed += value / 100f;
                break;
            case 14:
                if (IsEffective(value)) mGvGEnemyCalcMoveSpeed += card.moveSpeed * value / 100f;
                break;
            case 15:
                if (IsEffective(value)) mGvGEnemyCalcCritical += (int)(card.critical * value / 100f);
                break;
            case 16:
                if (IsEffective(value)) mGvGEnemyCalcSkillCost += value / 100f;
                break;
            case 17:
                if (IsEffective(value)) mGvGEnemyCalcAvoid += (int)value;
                break;
            case 24:
                typeCount = GetEnemyTypeCount(target);
                if (IsEffective(value)) mGvGEnemyCalcHp += (int)(card.last_hp * (value * typeCount) / 100f);
                break;
            case 25:
                typeCount = GetEnemyTypeCount(target);
                if (IsEffective(value)) mGvGEnemyCalcAtk += (int)(card.last_atk * (value * typeCount) / 100f);
                break;
            case 26:
                typeCount = GetEnemyTypeCount(target);
                if (IsEffective(value)) mGvGEnemyCalcDef += (int)(card.last_def * (value * typeCount) / 100f);
                break;
            case 27:
                typeCount = GetEnemyTypeCount(target);
                if (IsEffective(value)) mGvGEnemyCalcAttackSpeed += value * typeCount / 100f;
                break;
            case 28:
                typeCount = GetEnemyTypeCount(target);
                if (IsEffective(value)) mGvGEnemyCalcMoveSpeed += card.moveSpeed * (value * typeCount) / 100f;
                break;
            case 29:
                typeCount = GetEnemyTypeCount(target);
                if (IsEffective(value)) mGvGEnemyCalcCritical += (int)(card.critical * (value * typeCount) / 100f);
                break;
            case 30:
                typeCount = GetEnemyTypeCount(target);
                // As on the player side, the value is truncated before it is multiplied by the
                // count.
                if (IsEffective(value)) mGvGEnemyCalcAvoid += (int)value * typeCount;
                break;
            case 31:
                mLeaderSkillSp = 31;
                mLeaderSkillSpValue = (int)value;
                mLeaderSkillSpTarget = targetenemy;
                break;
        }

        Debug.Log("==========GvGEnemyLeaderSkill========");
        Debug.Log("GvGEnemy_name = " + card.name);
        Debug.Log("GvGEnemy_baseHp = " + card.last_hp.ToString());
        Debug.Log("GvGEnemy_baseAtk = " + card.last_atk.ToString());
        Debug.Log("GvGEnemy_baseDef = " + card.last_def.ToString());
        Debug.Log("GvGEnemy_baseAtkSpeed = " + card.attackSpeed.ToString());
        Debug.Log("GvGEnemy_baseMoveSpeed = " + card.moveSpeed.ToString());
        Debug.Log("GvGEnemy_baseCritical = " + card.critical.ToString());
        Debug.Log("GvGEnemy_AddHp = " + mGvGEnemyCalcHp.ToString());
        Debug.Log("GvGEnemy_AddAtk = " + mGvGEnemyCalcAtk.ToString());
        Debug.Log("GvGEnemy_AddDef = " + mGvGEnemyCalcDef.ToString());
        Debug.Log("GvGEnemy_AddAtkSpeed = " + mGvGEnemyCalcAttackSpeed.ToString());
        Debug.Log("GvGEnemy_AddMoveSpeed = " + mGvGEnemyCalcMoveSpeed.ToString());
        Debug.Log("GvGEnemy_AddCritical = " + mGvGEnemyCalcCritical.ToString());
        Debug.Log("=============================");
        return true;
    }

    /// <summary>
    /// Mirrors adjustEnemyUnitFromLeaderSkill for a player card in GvG: types 7–12 lower
    /// mGvGCalcPlayerAtk, and 8–12 require the element to equal type-8.
    /// </summary>
    private bool adjustGvGPlayerUnitFromLeaderSkill(UserBattleCardContainer card, int type, float value)
    {
        if (type >= 8 && type <= 12 && card.elementType != type - 8)
        {
            return false;
        }
        if (type >= 7 && type <= 12 && IsEffective(value))
        {
            mGvGCalcPlayerAtk -= (int)(card.last_atk * value / 100f);
        }
        return true;
    }

    /// <summary>
    /// Same element rule as the enemy version, but the percentage is taken from the boss's
    /// base_attack rather than a last_atk value.
    /// </summary>
    private bool adjustBossUnitFromLeaderSkill(BossContainer card, int type, float value)
    {
        if (type >= 8 && type <= 12 && card.elementType != type - 8)
        {
            return false;
        }
        if (type >= 7 && type <= 12 && IsEffective(value))
        {
            mCalcBossAtk -= (int)(card.base_attack * value / 100f);
        }
        return true;
    }

    /// <summary>
    /// Adds a bullet ID once. A linear scan of the filled entries returns early on a duplicate,
    /// leaving the count and mMaxFile unchanged. A new ID goes at the end and bumps both counters.
    /// </summary>
    private void SetAddBulletID(int nID)
    {
        for (int i = 0; i < mLoadBulletCountMax; i++)
        {
            if (mLoadBulletList[i] == nID)
            {
                return;
            }
        }
        mLoadBulletList[mLoadBulletCountMax] = nID;
        mLoadBulletCountMax++;
        mMaxFile++;
    }

    /// <summary>
    /// Advances voice loading by at most one step per call. It works only after mLoadSoundStart is
    /// set and before mLoadVoiceDataFlag marks it finished. Each slot either starts a bundle load
    /// or, on a later call, collects the finished clip. Empty slots get a null clip and are skipped
    /// in the same call.
    /// </summary>
    private void LoadBundleSoundUpdate()
    {
        if (!mLoadSoundStart || mLoadVoiceDataFlag)
        {
            return;
        }

        if (mLoadSoundCount != 5)
        {
            if (!mSoundBundleLoadFlag)
            {
                if (mPlayerArmyParam[mLoadSoundCount].paramID > -1)
                {
                    var card = dataContainer.QuestCardList[mPlayerArmyParam[mLoadSoundCount].paramPosIndex];
                    // Chooses the voice ID: a positive voice_id wins. Otherwise a fully evolved
                    // card of rarity 2 or more uses its own card_id. Anything else falls back to
                    // root_id.
                    int voiceId = card.root_id;
                    if (card.voice_id > 0)
                    {
                        voiceId = card.voice_id;
                    }
                    else if (card.rarity >= 2 && card.evo_max == card.evo_lv)
                    {
                        voiceId = card.card_id;
                    }
                    string url = Global.GetVoiceDataUrl(voiceId, true);
                    mSoundAssetBundleID = Global.assetBundleManager.Load(url, null, false, false);
                    m_SoundAssetBundleObjects = Global.assetBundleManager.Get(mSoundAssetBundleID);
                    // The flag makes later calls wait on isDone for this slot instead of starting
                    // another load.
                    mSoundBundleLoadFlag = true;
                }
                else
                {
                    mVoiceClip[mLoadSoundCount] = null;
                    mLoadSoundCount++;
                }
            }
            else if (m_SoundAssetBundleObjects != null && m_SoundAssetBundleObjects.isDone)
            {
                // Takes the first asset in the bundle as a GameObject and reads the clip from its
                // AudioSource.
                GameObject voiceObject = (GameObject)m_SoundAssetBundleObjects.Object[0].asset;
                mVoiceClip[mLoadSoundCount] = voiceObject.GetComponent<AudioSource>().clip;
                m_SoundAssetBundleObjects = null;
                // The bundle ID goes on the unload list so the bundle can be released later, after
                // the clip has been taken.
                mUnloadList[mUnloadListCount] = mSoundAssetBundleID;
                mUnloadListCount++;
                mSoundAssetBundleID = -1;
                mSoundBundleLoadFlag = false;
                mLoadSoundCount++;
            }
        }

        // Checked in the same call, so finishing the fifth slot, or skipping it as empty,
        // completes loading at once. Clearing mLoadSoundStart makes every later call return
        // immediately.
        if (mLoadSoundCount == 5)
        {
            mLoadSoundCount = 0;
            mLoadVoiceDataFlag = true;
            mLoadSoundStart = false;
            Debug.Log("VOICEEND");
        }
    }

    /// <summary>
    /// Works in two passes. The first pass counts skill sound entries and records attack sounds
    /// through SetAtkSe. Arrays are then sized from that count, and the second pass fills them in
    /// order: player slots 0–4, then bosses, then raid enemies in subjugation battles. Example:
    /// player 0 with 2 sounds and a boss with 3 fills indices 0–1 and 2–4, giving
    /// mSePlayerStartID[0]=0, mSeBossStartID=2 and mSeBossMax=3.
    /// </summary>
    private void CalcBattleSe()
    {
        int skillSeCount = 0;
        BattleSeData[] playerSe = new BattleSeData[5];
        // The component references are kept per index so the fill pass reuses them without calling
        // GetComponent again.
        BattleSeData[] bossSe = new BattleSeData[dataContainer.QuestBossList.Length];
        RaidSeData[] raidSe = new RaidSeData[dataContainer.QuestEnemyList.Length];
        RaidDataList[] raidData = new RaidDataList[dataContainer.QuestEnemyList.Length];
        AtkSeData atkSe;

        for (int i = 0; i < 5; i++)
        {
            if (mPlayerArmyParam[i].paramID > -1)
            {
                playerSe[i] = mPlayerUnitObj[i].GetComponent<BattleSeData>();
                atkSe = mPlayerUnitObj[i].GetComponent<AtkSeData>();
                if (playerSe[i] != null && playerSe[i].mSkillSeList != null)
                {
                    skillSeCount += playerSe[i].mSkillSeList.Length;
                }
                if (atkSe != null)
                {
                    mPlayerArmyParam[i].paramAtkSe = atkSe.mAtkSe;
                    mPlayerArmyParam[i].paramAtkEndSe = atkSe.mAtkEndSe;
                    SetAtkSe(mPlayerArmyParam[i].paramAtkSe);
                    SetAtkSe(mPlayerArmyParam[i].paramAtkEndSe);
                }
                else
                {
                    // -1 marks a unit with no AtkSeData; SetAtkSe is not called for it.
                    mPlayerArmyParam[i].paramAtkSe = -1;
                    mPlayerArmyParam[i].paramAtkEndSe = -1;
                }
            }
        }

        for (int i = 0; i < dataContainer.QuestBossList.Length; i++)
        {
            if (mBossParam[i].paramID > -1)
            {
                bossSe[i] = mBossUnitObj[i].GetComponent<BattleSeData>();
                atkSe = mBossUnitObj[i].GetComponent<AtkSeData>();
                if (bossSe[i] != null && bossSe[i].mSkillSeList != null)
                {
                    skillSeCount += bossSe[i].mSkillSeList.Length;
                }
                if (atkSe != null)
                {
                    mBossParam[i].paramAtkSe = atkSe.mAtkSe;
                    mBossParam[i].paramAtkEndSe = atkSe.mAtkEndSe;
                    SetAtkSe(mBossParam[i].paramAtkSe);
                    SetAtkSe(mBossParam[i].paramAtkEndSe);
                }
                else
                {
                    mBossParam[i].paramAtkSe = -1;
                    mBossParam[i].paramAtkEndSe = -1;
                }
            }
        }

        // The raid effect counters are reset on every call, and the count is built up only in
        // subjugation battles.
        mLoadRaidEffectCount = 0;
        mLoadRaidEffectCountMax = 0;
        if (mSubjugationFlag)
        {
            for (int i = 0; i < dataContainer.QuestEnemyList.Length; i++)
            {
                if (mEnemyArmyParam[i].paramID > -1)
                {
                    raidSe[i] = mEnemyUnitObj[i].GetComponent<RaidSeData>();
                    raidData[i] = mEnemyUnitObj[i].GetComponent<RaidDataList>();
                    atkSe = mEnemyUnitObj[i].GetComponent<AtkSeData>();
                    if (raidSe[i] != null && raidSe[i].mSkillSeList != null)
                    {
                        skillSeCount += raidSe[i].mSkillSeList.Length;
                    }
                    if (raidData[i] != null && raidData[i].ListData != null)
                    {
                        mLoadRaidEffectCountMax += raidData[i].ListData.Length;
                    }
                    if (atkSe != null)
                    {
                        mEnemyArmyParam[i].paramAtkSe = atkSe.mAtkSe;
                        mEnemyArmyParam[i].paramAtkEndSe = atkSe.mAtkEndSe;
                        SetAtkSe(mEnemyArmyParam[i].paramAtkSe);
                        SetAtkSe(mEnemyArmyParam[i].paramAtkEndSe);
                    }
                    else
                    {
                        mEnemyArmyParam[i].paramAtkSe = -1;
                        mEnemyArmyParam[i].paramAtkEndSe = -1;
                    }
                }
            }
            // Allocated after counting, so the fill loop below writes exactly
            // mLoadRaidEffectCountMax entries.
            mLoadRaidEffectList = new int[mLoadRaidEffectCountMax];
            mRaidEffectObj = new GameObject[mLoadRaidEffectCountMax];
        }
        else
        {
            // Outside subjugation only attack sounds are gathered, so raid sounds and effects are
            // never counted.
            mLoadRaidEffectList = null;
            for (int i = 0; i < dataContainer.QuestEnemyList.Length; i++)
            {
                if (mEnemyArmyParam[i].paramID > -1)
                {
                    atkSe = mEnemyUnitObj[i].GetComponent<AtkSeData>();
                    if (atkSe != null)
                    {
                        mEnemyArmyParam[i].paramAtkSe = atkSe.mAtkSe;
                        mEnemyArmyParam[i].paramAtkEndSe = atkSe.mAtkEndSe;
                        SetAtkSe(mEnemyArmyParam[i].paramAtkSe);
                        SetAtkSe(mEnemyArmyParam[i].paramAtkEndSe);
                    }
                    else
                    {
                        mEnemyArmyParam[i].paramAtkSe = -1;
                        mEnemyArmyParam[i].paramAtkEndSe = -1;
                    }
                }
            }
        }

        // Records mLoadAtkSeCountMax as it stands after every SetAtkSe call above.
        mClanAtkSeCount = mLoadAtkSeCountMax;
        // The fill loops below use the same null checks as the counting pass, so seIndex ends
        // exactly at skillSeCount.
        mSkillSeList = new int[skillSeCount];
        mSkillClip = new AudioClip[skillSeCount];

        int seIndex = 0;
        for (int i = 0; i < 5; i++)
        {
            if (mPlayerArmyParam[i].paramID > -1 && playerSe[i] != null && playerSe[i].mSkillSeList != null)
            {
                int playerCount = 0;
                for (int j = 0; j < playerSe[i].mSkillSeList.Length; j++)
                {
                    // A start index is written only while it is still -1, so it depends on the
                    // entry holding -1 before this runs.
                    if (mSePlayerStartID[i] == -1)
                    {
                        mSePlayerStartID[i] = seIndex;
                    }
                    mSkillSeList[seIndex] = playerSe[i].mSkillSeList[j];
                    playerCount++;
                    seIndex++;
                }
                // Written only for slots that have a sound list; other slots keep their previous
                // mSePlayerMax value.
                mSePlayerMax[i] = playerCount;
            }
        }

        int bossCount = 0;
        for (int i = 0; i < dataContainer.QuestBossList.Length; i++)
        {
            if (mBossParam[i].paramID > -1 && bossSe[i] != null && bossSe[i].mSkillSeList != null)
            {
                for (int j = 0; j < bossSe[i].mSkillSeList.Length; j++)
                {
                    if (mSeBossStartID == -1)
                    {
                        mSeBossStartID = seIndex;
                    }
                    // The +10000 offset keeps boss sound IDs apart from player IDs in the shared
                    // list.
                    mSkillSeList[seIndex] = bossSe[i].mSkillSeList[j] + 10000;
                    seIndex++;
                    bossCount++;
                }
            }
        }
        mSeBossMax = bossCount;

        if (mSubjugationFlag)
        {
            int raidCount = 0;
            int effectIndex = 0;
            for (int i = 0; i < dataContainer.QuestEnemyList.Length; i++)
            {
                if (mEnemyArmyParam[i].paramID > -1)
                {
                    if (raidSe[i] != null && raidSe[i].mSkillSeList != null)
                    {
                        for (int j = 0; j < raidSe[i].mSkillSeList.Length; j++)
                        {
                            // Raid sounds share mSeBossStartID. If no boss contributed sounds, the
                            // first raid sound becomes the start.
                            if (mSeBossStartID == -1)
                            {
                                mSeBossStartID = seIndex;
                            }
                            mSkillSeList[seIndex] = raidSe[i].mSkillSeList[j] + 10000;
                            seIndex++;
                            raidCount++;
                        }
                    }
                    if (raidData[i] != null && raidData[i].ListData != null)
                    {
                        for (int j = 0; j < raidData[i].ListData.Length; j++)
                        {
                            mLoadRaidEffectList[effectIndex] = raidData[i].ListData[j].mSkillID;
                            effectIndex++;
                        }
                    }
                }
            }
            // Adding the raid count to the boss count makes one boss range cover both.
            mSeBossMax += raidCount;
            mLoadRaidEffectStart = true;
        }
        else
        {
            mLoadRaidEffectStart = false;
            // Outside subjugation, raid effect loading is marked done without any load being
            // started.
            mLoadRaidEffectFlag = true;
        }
    }

    /// <summary>
    /// Advances sound-effect loading once per call until mLoadSkillSeDataFlag is set. Boss sounds
    /// load first until mSeBossEnd. After that, each call serves only the first player slot whose
    /// end flag is still false.
    /// </summary>
    public void LoadBundleSeUpdate()
    {
        if (mLoadSkillSeDataFlag)
        {
            return;
        }

        if (!mSeBossEnd)
        {
            LoadBundleBossSe();
        }
        else
        {
            for (int i = 0; i < 5; i++)
            {
                if (!mSePlayerEnd[i])
                {
                    LoadBundlePlayerSe(i);
                    break;
                }
            }
        }

        // Completion is checked in the same call, after this step. It needs all five player end
        // flags and the boss flag.
        if (mSePlayerEnd[0] && mSePlayerEnd[1] && mSePlayerEnd[2] && mSePlayerEnd[3] && mSePlayerEnd[4] && mSeBossEnd)
        {
            Debug.Log("SEEND");
            mLoadSkillSeDataFlag = true;
        }
    }
}
