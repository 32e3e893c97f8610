/// <summary>
/// ユニット制御クラス
/// </summary>
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class UnitBase : MonoBehaviour, IArmyParam 
{   
    //-------------------------------------------------------
    // [Sec.1 Enum & Struct and sub class...]
	//-------------------------------------------------------
	/// <summary>
	/// ユニット内部状態
	/// </summary>
	public enum eUNIT_STATE
	{
		eSTATE_NONE		    =  0,		// 何もしてません
		eSTATE_SKILL_WAIT   =  1,		// アクティブスキルロード(詠唱)中
		eSTATE_SKILL_DAMAGE =  2,		// アクティブスキルのダメージを与えるタイミング
		eSTATE_SKILL_DAMAGE_WAIT = 3 ,  // 必殺技を放った直後の溜め
		eSTATE_PARALYSIS_WAIT =  4 ,	// マヒ中
		eSTATE_CONTINUE     =  5,		// 継続戦闘
		eSTATE_WAIT         =  6,		// 待機
		eSTATE_MOVE         =  7,		// 移動
		eSTATE_BATTLE       =  8,		// 戦闘
		eSTATE_ORDER_MOVE   =  9,		// 移動命令中...
		eSTATE_PUSH_BACK    =  10,		// プッシュバックを受けた
		eSTATE_DEATH        =  11,		// 死亡
		eSTATE_COUNTER_WAIT =  12,		// カウンター詠唱
		eSTATE_COUNTER_ATK  =  13,		// カウンター攻撃
		eSTATE_CHARM_WAIT   =  14,		// 魅了中
		eSTATE_MINERALIZATION_WAIT = 15,// 石化中、硬化中
		eSTATE_GAME_END     =  16,		// 戦闘終了、勝利ポーズ
		eSTATE_ACTIVE_WAIT  =  17,		// HP0でアクティブスキル待機中
	}

	/// <summary>
	/// Effects of other unit versions that no skill of this client grants; they read the empty
	/// slot 0 of the additional-effect flags, which never turns on.
	/// </summary>
	public enum eAdditionalEffectID
	{
		AVOID = eADDITIONAL_SKILL_TYPE.eSKILL_NON,
		AVOIDEX = eADDITIONAL_SKILL_TYPE.eSKILL_NON,
		HP_BUFFER01 = eADDITIONAL_SKILL_TYPE.eSKILL_NON,
	}

    //EX重複防止用
    protected class IconInfo
    {
        public int mIconIdx = 0;
        public int mIconCnt = 0;
        public List<GameObject> mIcon = new List<GameObject>();
    }
    /// <summary>
    /// One skill entry granted to a unit. mSkill selects the kind, mElement and mArmy narrow which
    /// units it affects (-1 matches any), and the meaning of mArg1..mArg10 depends on the kind. In
    /// the methods below, rates are taken as arg * COLOR_A_MIN, a time threshold is compared with
    /// mTime, and mArg10 is the GVG icon index.
    /// </summary>
    public class ExSkill : System.ICloneable
    {
        public int mSkill;
        public int mEffect;
        public int mArmy;
        public int mElement;
        public int mArg1;
        public int mArg2;
        public int mArg3;
        public int mArg4;
        public int mArg5;
        public int mArg6;
        public int mArg7;
        public int mArg8;
        public int mArg9;
        public int mArg10;
        public int mTime;
        public int mTmp;

        /// <summary>
        /// time defaults to 0, so an entry built without it has not yet passed any mArgN *
        /// EX_SKILL_TIME_RATE threshold unless that product is 0 or less.
        /// </summary>
        public ExSkill(int skill, int effect, int army, int element,
            int arg1, int arg2, int arg3, int arg4, int arg5,
            int arg6, int arg7, int arg8, int arg9, int arg10, int time = 0)
        {
            this.mSkill = skill;
            this.mEffect = effect;
            this.mArmy = army;
            this.mElement = element;
            this.mArg1 = arg1;
            this.mArg2 = arg2;
            this.mArg3 = arg3;
            this.mArg4 = arg4;
            this.mArg5 = arg5;
            this.mArg6 = arg6;
            this.mArg7 = arg7;
            this.mArg8 = arg8;
            this.mArg9 = arg9;
            this.mArg10 = arg10;
            this.mTime = time;
        }

        public ExSkill()
        {
        }

        /// <summary>
        /// Copies every field except mTmp, which is left at 0 in the copy. All fields are ints, so
        /// the copy shares nothing with the source.
        /// </summary>
        public object Clone()
        {
            ExSkill e = new ExSkill();
            e.mSkill   = this.mSkill;
            e.mEffect  = this.mEffect;
            e.mArmy    = this.mArmy;
            e.mElement = this.mElement;
            e.mArg1    = this.mArg1;
            e.mArg2    = this.mArg2;
            e.mArg3    = this.mArg3;
            e.mArg4    = this.mArg4;
            e.mArg5    = this.mArg5;
            e.mArg6    = this.mArg6;
            e.mArg7    = this.mArg7;
            e.mArg8    = this.mArg8;
            e.mArg9    = this.mArg9;
            e.mArg10 = this.mArg10;
            e.mTime  = this.mTime;

            return e;
        }
    }

    //Update関数に集約してたSkillAnimation向けの処理です
    /// <summary>
    /// スキルダメージデータ送信元ユニットとダメージ数値の格納
    /// </summary>
    protected struct SkillAttakerDamage
    {
        /// <summary>
        /// Unit that sent the skill damage, paired with the amount in Damage.
        /// </summary>
        public UnitBase Attacker;
        public int Damage;

        public SkillAttakerDamage(UnitBase atk, int val)
        {
            Attacker = atk;
            Damage = val;
        }
    }

    //複数ヒットするボス攻撃対策のため新規に作成
    private class MultiBulletInfo
    {
        /// <summary>
        /// Every value is fixed here; the private setters keep each hit's record unchanged after
        /// construction.
        /// </summary>
        public MultiBulletInfo(int _damage, bool _critical
                               , int _type, bool _update, bool _miss)
        {
            DamageData = _damage;
            Critical = _critical;
            DamageType = _type;
            Update = _update;
            Miss = _miss;
        }

        public int DamageData { get; private set; }

        public bool Critical { get; private set; }

        public int DamageType { get; private set; }

        public bool Update { get; private set; }

        public bool Miss { get; private set; }
    }

    //-------------------------------------------------------
    // [Sec.2 Constant...]
    //-------------------------------------------------------

    //-------------------------------------------------------
    // [Sec.3 Field & Property...]
    //-------------------------------------------------------

    //-------------------------------------------------------
    // [Sec.4 Delegate...]
    //-------------------------------------------------------

    //-------------------------------------------------------
    // [Sec.5 Public Function...]
    //-------------------------------------------------------
    /// <summary>被ダメージ計算後、攻撃力/防御力デバフを受けていた際に算出する</summary>
    public float GetExSkillDefense(float _defense)
    {
        // Each qualifying entry multiplies the running value rather than the base, so effects
        // compound. For example, two entries whose rate works out to 0.1 turn 100 into 110 and
        // then 121.
        float ret = _defense;

        for (int i = 0; i < mGrantExSkill.Count; i++)
        {
            // An entry is skipped unless its element and army are -1 or match this unit. The same
            // filter opens every loop over mGrantExSkill below.
            if (mGrantExSkill[i].mElement != -1 &&
                mGrantExSkill[i].mElement != (int)GetElementType()) continue;
            if (mGrantExSkill[i].mArmy != -1 &&
                mGrantExSkill[i].mArmy != (int)GetArmyType()) continue;

            int skill = mGrantExSkill[i].mSkill;

            // 防御デバフ
            if (skill == (int)ExSkillDefine.Skill.ATTACK_POW_DOWN)
            {
                // Only White or Black colour entries change the value; other colours of this skill
                // type are ignored here.
                if (mGrantExSkill[i].mArg4 == (int)ExSkillDefine.ColorType.White ||
                    mGrantExSkill[i].mArg4 == (int)ExSkillDefine.ColorType.Black)
                {
                    ret += ret * (mGrantExSkill[i].mArg5 * COLOR_A_MIN);
                }
            }
        }

        //フィールドスキルのデバフも計算して適応しています
        ExSkill field_skill = mBattleManager.GetExSkillField();
        // The battle-wide field skill holds two independent slots: mArg1..mArg3 (rate, colour,
        // element) and mArg4..mArg6. Each slot applies when its element equals this unit's
        // element, with no army check. A null field skill leaves the value unchanged.
        if (field_skill != null)
        {
            if (field_skill.mArg3 == (int)GetElementType())
            {
                if (field_skill.mArg2 == (int)ExSkillDefine.ColorType.White ||
                    field_skill.mArg2 == (int)ExSkillDefine.ColorType.Black)
                {
                    ret += ret * (field_skill.mArg1 * COLOR_A_MIN);
                }
            }

            // Applied after the first slot, so when both slots match, the second compounds on the
            // first result.
            if (field_skill.mArg6 == (int)GetElementType())
            {
                if (field_skill.mArg5 == (int)ExSkillDefine.ColorType.White ||
                    field_skill.mArg5 == (int)ExSkillDefine.ColorType.Black)
                {
                    ret += ret * (field_skill.mArg4 * COLOR_A_MIN);
                }
            }
        }

        return ret;
    }

    /// <summary>Ex移動スキル状態異常計算</summary>
    public float GetExSkillMove(float _move)
    {
        float ret = _move;

        for (int i = 0; i < mGrantExSkill.Count; i++)
        {
            if (mGrantExSkill[i].mElement != -1 &&
                mGrantExSkill[i].mElement != (int)GetElementType()) continue;
            if (mGrantExSkill[i].mArmy != -1 &&
                mGrantExSkill[i].mArmy != (int)GetArmyType()) continue;

            int skill = mGrantExSkill[i].mSkill;

            if (skill == ServerConst.EXSKILL_TYPE_RUNAWAY)
            {
                // The boost applies only while HP is 0 or below. It pairs with the HP0
                // active-skill wait state.
                if (GetHp() <= 0)
                {
                    // The increase is truncated to a whole number before it is added to the float.
                    // For example, move 3.5 with a rate of 0.5 adds 1, giving 4.5.
                    ret += (int)(ret * (mGrantExSkill[i].mArg3 * COLOR_A_MIN));
                }
            }
        }

        return ret;
    }

    /// <summary>Exスキル攻撃速度状態異常計算</summary>
    public float GetExSkillAsp(float _asp)
    {
        float ret = _asp;

        for (int i = 0; i < mGrantExSkill.Count; i++)
        {
            if (mGrantExSkill[i].mElement != -1 &&
                mGrantExSkill[i].mElement != (int)GetElementType()) continue;
            if (mGrantExSkill[i].mArmy != -1 &&
                mGrantExSkill[i].mArmy != (int)GetArmyType()) continue;

            int skill = mGrantExSkill[i].mSkill;

            if (skill == ServerConst.EXSKILL_TYPE_RUNAWAY)
            {
                if (GetHp() <= 0)
                {
                    // Same truncation as in GetExSkillMove, but with the rate in mArg4.
                    ret += (int)(ret * (mGrantExSkill[i].mArg4 * COLOR_A_MIN));
                }
            }
        }

        return ret;
    }

    /// <summary>Ex:GVGバリア</summary>
    public int GetGvgBarrier(int _damage)
    {

        // A null result means no barrier entry is granted, so the damage passes through unchanged.
        ExSkill[] bar = GetGrantExSkill(ServerConst.EXSKILL_TYPE_GVG_BARRIER);
        if (bar == null)
        {
            return _damage;
        }

        bool alive = false;
        float barRate = 1.0f;

        // alive becomes true if any other unit on this unit's side, matched by ID, still has HP
        // above 0. Player units are read from the formation slots, with empty slots skipped.
        if (mPlayerFlag)
        {
            for (int i = 0; i < (int)ePLAYER_BASE.MAX_PLAYER_FORMATION; i++)
            {
                UnitBase unit = mBattleManager.GetPlayerUnit(i);
                if (unit == null)
                {
                    continue;
                }

                if (unit.GetID() == GetID())
                {
                    continue;
                }

                if (unit.GetHp() > 0)
                {
                    alive = true;
                    break;
                }
            }
        }
        else
        {
            // Enemy units are indexed up to GetEnemyCount() with no null check, unlike the player
            // branch.
            for (int i = 0; i < mBattleManager.GetEnemyCount(); i++)
            {
                if (mBattleManager.GetEnemyUnit(i).GetID() == GetID())
                {
                    continue;
                }

                if (mBattleManager.GetEnemyUnit(i).GetHp() > 0)
                {
                    alive = true;
                    break;
                }
            }
        }

        // barRate is overwritten by each entry that qualifies, so the last one wins. An entry
        // qualifies when its mArg2 is 1 or an ally is alive. If none qualifies, barRate stays 1.0
        // and the whole damage is subtracted, giving 0.
        for (int i = 0; i < bar.Length; i++)
        {
            if (bar[i].mArg2 == 1 || alive)
            {
                barRate = bar[i].mArg1 * COLOR_A_MIN;
            }
        }

        int barDamage = _damage;
        // For example, damage 200 with a rate of 0.25 loses 50 and returns 150.
        barDamage -= (int)(barDamage * (barRate));

        // Only a rate above 1 drives the result negative; for example, a rate of 1.5 on 100 gives
        // -50, which becomes 1. A result of exactly 0 is returned as is.
        if (barDamage < 0)
        {
            barDamage = 1;
        }

        return barDamage;
    }

    /// <summary>Ex:GVG攻撃UP</summary>
    public int GetGvgAttackUp(int _attack)
    {
        int ret = _attack;
        for (int i = 0 ; i < mGrantExSkill.Count ; i++)
        {
            if (mGrantExSkill[i].mElement != -1 &&
                mGrantExSkill[i].mElement != (int)GetElementType()) continue;
            if (mGrantExSkill[i].mArmy != -1 &&
                mGrantExSkill[i].mArmy != (int)GetArmyType()) continue;

            int skill = mGrantExSkill[i].mSkill;

            if (skill == ServerConst.EXSKILL_TYPE_GVG_POWER_UP)
            {
                // ret is reset to the base for each matching entry, so only the last GVG_POWER_UP
                // entry decides the result. A later entry whose time is not yet reached cancels an
                // earlier boost.
                ret = _attack;

                // The boost starts once the entry's elapsed mTime reaches mArg5 *
                // EX_SKILL_TIME_RATE. With attack 1000 and a rate of 0.3, that gives 1300.
                if (mGrantExSkill[i].mArg5 * EX_SKILL_TIME_RATE <= mGrantExSkill[i].mTime)
                {
                    ret += (int)(ret * (mGrantExSkill[i].mArg1 * COLOR_A_MIN));
                }
            }
        }

        return ret;
    }

    /// <summary>Ex:GVG移動UP</summary>
    public float GetGvgMoveUp(float _move)
    {
        float ret = _move;
        for (int i = 0 ; i < mGrantExSkill.Count ; i++)
        {
            if (mGrantExSkill[i].mElement != -1 &&
                mGrantExSkill[i].mElement != (int)GetElementType()) continue;
            if (mGrantExSkill[i].mArmy != -1 &&
                mGrantExSkill[i].mArmy != (int)GetArmyType()) continue;

            int skill = mGrantExSkill[i].mSkill;

            // Reads the same GVG_POWER_UP entries as GetGvgAttackUp, with the same mArg5 time
            // gate, but takes its rate from mArg2. The result is not truncated.
            if (skill == ServerConst.EXSKILL_TYPE_GVG_POWER_UP)
            {
                ret = _move;

                if (mGrantExSkill[i].mArg5 * EX_SKILL_TIME_RATE <= mGrantExSkill[i].mTime)
                {
                    ret += ret * (mGrantExSkill[i].mArg2 * COLOR_A_MIN);
                }
            }
        }

        return ret;
    }

    /// <summary>Ex:GVG攻撃速度UP</summary>
    public float GetGvgAspUp(float _asp)
    {
        float ret = _asp;
        for (int i = 0 ; i < mGrantExSkill.Count ; i++)
        {
            if (mGrantExSkill[i].mElement != -1 &&
                mGrantExSkill[i].mElement != (int)GetElementType()) continue;
            if (mGrantExSkill[i].mArmy != -1 &&
                mGrantExSkill[i].mArmy != (int)GetArmyType()) continue;

            int skill = mGrantExSkill[i].mSkill;

            // Same entries and time gate again, with the rate taken from mArg3.
            if (skill == ServerConst.EXSKILL_TYPE_GVG_POWER_UP)
            {
                ret = _asp;

                if (mGrantExSkill[i].mArg5 * EX_SKILL_TIME_RATE <= mGrantExSkill[i].mTime)
                {
                    ret += ret * (mGrantExSkill[i].mArg3 * COLOR_A_MIN);
                }
            }
        }

        return ret;
    }

    /// <summary>Ex:GVG防御UP</summary>
    public float GetGvgDeffenseUp(float _def)
    {
        float ret = _def;
        for (int i = 0 ; i < mGrantExSkill.Count ; i++)
        {
            if (mGrantExSkill[i].mElement != -1 &&
                mGrantExSkill[i].mElement != (int)GetElementType()) continue;
            if (mGrantExSkill[i].mArmy != -1 &&
                mGrantExSkill[i].mArmy != (int)GetArmyType()) continue;

            int skill = mGrantExSkill[i].mSkill;

            // A separate skill type: the rate is in mArg1 and the time threshold in mArg3. The
            // last matching entry wins, as in the other GVG boosts.
            if (skill == ServerConst.EXSKILL_TYPE_GVG_DEFFENSE_UP)
            {
                ret = _def;

                if (mGrantExSkill[i].mArg3 * EX_SKILL_TIME_RATE <= mGrantExSkill[i].mTime)
                {
                    ret += ret * (mGrantExSkill[i].mArg1 * COLOR_A_MIN);
                }
            }
        }

        return ret;
    }

    /// <summary>Ex:GVGクリティカルダメージUP</summary>
    public int GetGvgCriticalDamageUp(int _damage)
    {
        int ret = _damage;
        for (int i = 0 ; i < mGrantExSkill.Count ; i++)
        {
            if (mGrantExSkill[i].mElement != -1 &&
                mGrantExSkill[i].mElement != (int)GetElementType()) continue;
            if (mGrantExSkill[i].mArmy != -1 &&
                mGrantExSkill[i].mArmy != (int)GetArmyType()) continue;

            int skill = mGrantExSkill[i].mSkill;

            // The rate is in mArg2 and the time threshold in mArg4. The increase is truncated to
            // an int before it is added.
            if (skill == ServerConst.EXSKILL_TYPE_GVG_CRITICAL_UP)
            {
                ret = _damage;

                if (mGrantExSkill[i].mArg4 * EX_SKILL_TIME_RATE <= mGrantExSkill[i].mTime)
                {
                    ret += (int)(ret * (mGrantExSkill[i].mArg2 * COLOR_A_MIN));
                }
            }
        }

        return ret;
    }

    /// <summary>Ex:GVG:ボスへのダメージが上昇する</summary>
    public int GvgBossDamageUp(int _damage)
    {
        //GVGユニットは除外
        if (mPlayerFlag)
        {
            // The checks run in order: player units, battles outside GVG boss mode, missing GVG
            // parameters and any army other than ENEMY_JUEL all return the damage unchanged.
            return _damage;
        }

        //GVG_BOSSモードでない場合は除外
        if ( !mBattleManager.GetGvgBossModeFlag())
        {
            return _damage;
        }

        if (dataContainer.GvgAdParam == null)
        {
            return _damage;
        }

        //ボスユニット以外は除外
        if ( (GetArmyParam()).paramID != GVGInfo.ENEMY_JUEL)
        {
            return _damage;
        }

        //ダメージを計算する
        float damage_rate = dataContainer.GvgAdParam.boss_attack_rate * COLOR_A_MIN;

        // This multiplies rather than adds. If boss_attack_rate * COLOR_A_MIN is 1.5, then 200
        // becomes 300; a product below 1 lowers the damage.
        return (int)(_damage * damage_rate);
    }

    /// <summary>
    /// Lays out the GVG status icons in a row for the granted skills, using mArg10 as the index
    /// into mExSkillObjectGvg. _revers mirrors the horizontal offset and the facing. Outside GVG
    /// boss mode, or with no icon array, it returns without touching any icon.
    /// </summary>
    private void SetGvgExSkillIcon(bool _revers)
    {
        if (!mBattleManager.GetGvgBossModeFlag())
        {
            return;
        }

        ////状態異常を受けているのでフキダシ表示を行う
        int cnt = 0;
        // Each shown icon moves one KNOCK_BACK_UNIT_VAL step further along x, starting from a
        // 28-unit offset whose sign is set by _revers.
        float val = KNOCK_BACK_UNIT_VAL;
        Vector3 iconOffset = new Vector3(28.0f, ADD_ICON_Y, 0.0f);
        float  addIconRevers = 1.0f;
        if (!_revers)
        {
            addIconRevers = -1.0f;
        }

        if (mExSkillObjectGvg == null)
        {
            return;
        }

        //表示するかどうかのフラグ
        bool[] dispFlg = new bool[mExSkillObjectGvg.Length];
        for (int i = 0; i < dispFlg.Length; i++)
        {
            dispFlg[i] = false;
        }

        for (int i = 0; i < mGrantExSkill.Count; i++)
        {
            // Entries whose index is negative, past the array, or pointing at a null icon take no
            // slot.
            if (mGrantExSkill[i].mArg10 <= -1)
            {
                continue;
            }
            if (mExSkillObjectGvg.Length <= mGrantExSkill[i].mArg10)
            {
                continue;
            }
            if (mExSkillObjectGvg[mGrantExSkill[i].mArg10] == null)
            {
                continue;
            }

            //スキルが追加されているかチェック
            if (dispFlg[mGrantExSkill[i].mArg10])
            {
                continue;
            }
            mExSkillObjectGvg[mGrantExSkill[i].mArg10].SetActive(true);
            dispFlg[mGrantExSkill[i].mArg10] = true;

            mExSkillObjectGvg[mGrantExSkill[i].mArg10].
                transform.
                localPosition = new Vector3(cnt * val + iconOffset.x * addIconRevers
                                            , iconOffset.y, iconOffset.z);
            // When _revers is false, the icon is turned by REVERSAL_ANGLE around Y, matching the
            // negated offset.
            mExSkillObjectGvg[mGrantExSkill[i].mArg10].
                transform.
                localEulerAngles = new Vector3(0.0f, (!_revers ? REVERSAL_ANGLE : 0.0f), 0.0f);

            //フキダシ領域を1つ消費
            cnt++;
        }

        //表示していないアイコンは非表示にする
        for (int i = 0; i < dispFlg.Length; i++)
        {
            // Hides icons left active from an earlier call whose skill is no longer granted, so
            // the displayed set follows mGrantExSkill.
            if (mExSkillObjectGvg[i] != null &&
                mExSkillObjectGvg[i].activeSelf &&
                !dispFlg[i])
            {
                mExSkillObjectGvg[i].SetActive(false);
            }
        }
    }
}
