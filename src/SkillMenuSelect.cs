/*
 * Runs the skill confirmation panel for the unit at the manager's card skill id. OnEnable, and
 * LateUpdate when that id changes, fill in the unit's frame, job icon, portrait, skill name and
 * summary. They also show the arrows when more than one unit can use its skill. Update decides
 * each frame whether Yes is enabled. Yes fires the ability, starts the skill production and
 * unpauses. No clears selections and target icons and unpauses. Both close the panel.
 */
using UnityEngine;

// スキル
public class SkillMenuSelect : MonoBehaviour
{
    public BattleManager_Script mBattleManager;
    public TouchManager mTouchManager;                      // タッチマネージャー

    public BtnSkillMenuSelect mBtnYes;                      // はいボタン
    public BtnSkillMenuSelect mBtnNo;                       // いいえボタン

    public BtnSkillUnitSelect mBtnLeft;                     // 左切り替えボタン
    public BtnSkillUnitSelect mBtnRight;                    // 右切り替えボタン

    public UILabel mLabelSkill;                             // スキル名ラベル
    public UILabel mLabelManual;                            // 説明ラベル

    public UISprite mElementSprite;                         // 属性画像
    public UISprite mJobSprite;                             // 職業画像
    public UI2DSprite[] mIconSprite;                        // アイコン画像
    public GameObject[] mCardChr;                           // キャラ画像

    /// <summary>
    /// Recomputed from false every Update. It decides only whether Yes is enabled.
    /// </summary>
    private bool mEnable;
    /// <summary>
    /// Player index whose details are shown. LateUpdate compares it with GetCardSkillID to detect a
    /// switch.
    /// </summary>
    private int mDrawID;

    // スプライト名
    private string[] FRAME_NAME_TBL = { "tx_cardframe_r", "tx_cardframe_b", "tx_cardframe_g", "tx_cardframe_y", "tx_cardframe_p" };
    /// <summary>
    /// Indexed by GetArmyType cast to int, as FRAME_NAME_TBL is by GetElementType. A value outside
    /// the table length throws IndexOutOfRangeException.
    /// </summary>
    private string[] JOB_NAME_TBL = { "tx_job_soldier", "tx_job_spear", "tx_job_bow", "tx_job_knight", "tx_job_magic", "tx_job_shield" };

    private void Awake()
    {
        mEnable = false;
    }

    private void Update()
    {
        mEnable = false;
        bool new_flag = false;
        bool enemy_flag = false;
        // Stays -1 unless a live, selected player in the hit-enable list is found. If several are
        // selected, the last one wins.
        int id = -1;

        if (mBattleManager.IsTutorialFlag())
        {
            // In the tutorial Yes is always enabled, and in ver2 No is disabled. Setters are
            // called only when the state differs.
            if (!mBtnYes.IsEnable())
            {
                mBtnYes.SetEnable(true);
            }

            if (mBattleManager.IsTutorialVer2Flag())
            {
                if (mBtnNo.IsEnable())
                {
                    mBtnNo.SetEnable(false);
                }
            }

            // 敵対象チェック
            for (int i = 0; i < mBattleManager.GetEnemyCount(); i++)
            {
                // The tutorial loops go through every enemy and boss by index, not the hit-enable
                // lists, and mark each live one as in range every frame.
                if (!mBattleManager.GetEnemyUnit(i).IsDeath())
                {
                    // スキル効果範囲
                    mBattleManager.GetEnemyUnit(i).SetSkillRangeFlag(true);
                }
            }

            // ボス対象チェック
            for (int i = 0; i < mBattleManager.GetBossCount(); i++)
            {
                if (!mBattleManager.GetBossUnit(i).IsDeath())
                {
                    // スキル効果範囲
                    mBattleManager.GetBossUnit(i).SetSkillRangeFlag(true);
                }
            }
        }
        else
        {
            // 自分対象チェック
            for (int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++)
            {
                // Only players in the hit-enable list are checked, by their unit index.
                int no = mBattleManager.GetPlayerHitEnableID(i);
                if (!mBattleManager.GetPlayerUnit(no).IsDeath())
                {
                    if (mBattleManager.GetPlayerUnit(no).IsSelect())
                    {
                        id = mBattleManager.GetPlayerUnit(no).GetID();
                    }

                    if (mBattleManager.GetPlayerUnit(no).IsSkillRangeFlag())
                    {
                        new_flag = true;
                    }
                }
            }

            // 敵対象チェック
            for (int i = 0; i < mBattleManager.GetEnemyHitEnableCount(); i++)
            {
                int no = mBattleManager.GetEnemyHitEnableID(i);
                if (!mBattleManager.GetEnemyUnit(no).IsDeath())
                {
                    // スキル効果範囲
                    if (mBattleManager.GetEnemyUnit(no).IsSkillRangeFlag())
                    {
                        // One in-range target is enough, so each target loop stops at its first
                        // hit.
                        enemy_flag = true;
                        break;
                    }
                }
            }

            // 敵画面外対象チェック
            for (int i = 0; i < mBattleManager.GetEnemyScreenEnableCount(); i++)
            {
                int no = mBattleManager.GetEnemyScreenEnableID(i);
                if (!mBattleManager.GetEnemyUnit(no).IsDeath())
                {
                    // スキル効果範囲
                    if (mBattleManager.GetEnemyUnit(no).IsSkillRangeFlag())
                    {
                        enemy_flag = true;
                        break;
                    }
                }
            }

            // ボス対象チェック
            for (int i = 0; i < mBattleManager.GetBossHitEnableCount(); i++)
            {
                int no = mBattleManager.GetBossHitEnableID(i);
                if (!mBattleManager.GetBossUnit(no).IsDeath())
                {
                    // スキル効果範囲
                    if (mBattleManager.GetBossUnit(no).IsSkillRangeFlag())
                    {
                        enemy_flag = true;
                        break;
                    }
                }
            }

            // 選択中の味方がおりかつ、どちらかの対象が存在する場合
            if (id != -1)
            {
                // Example: selected player id 2, no player in range, one off-screen enemy in
                // range. Yes is enabled.
                if (new_flag || enemy_flag)
                {
                    mEnable = true;
                }
            }

            if (mEnable)
            {
                if (!mBtnYes.IsEnable())
                {
                    mBtnYes.SetEnable(true);
                }
            }
            else
            {
                if (mBtnYes.IsEnable())
                {
                    mBtnYes.SetEnable(false);
                }
            }
        }
    }

    private void LateUpdate()
    {
        // 切り替えがあった場合
        if (mDrawID != mBattleManager.GetCardSkillID())
        {
            // OnEnable is called directly to redraw everything for the new id, including the arrow
            // state.
            OnEnable();
        }
    }

    // はいボタン
    public void SetPressYes()
    {
        // Order: refresh range, play sound, use a skill point, fire the ability of the unit at
        // GetCardSkillID, set the skill flag and start the production. Only then are pause and
        // skill menu cleared and the panel hidden.
        mTouchManager.ForceRangeUpdate();
        mBattleManager.GetAudioManager().PlaySe(13);
        // スキル回数
        mBattleManager.UseBattleSkillPoint();
        // 味方処理
        mBattleManager.GetPlayerUnit(mBattleManager.GetCardSkillID()).OneShotAbility();
        mBattleManager.SetGameSkillFlag(true);

        // スキル演出開始
        mBattleManager.GetSkillProductionManager().SetSkillStart();

        mBattleManager.SetGamePauseFlag(false);
        mBattleManager.SetGameSkillMenuFlag(false);

        gameObject.SetActive(false);
    }

    // いいえボタン
    public void SetPressNo()
    {
        mBattleManager.GetAudioManager().PlaySe(14);
        // First deselects every selected player in the hit list. Then it hides target icons for
        // players, on-screen enemies, off-screen enemies and bosses before unpausing.
        for (int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++)
        {
            int no = mBattleManager.GetPlayerHitEnableID(i);
            if (mBattleManager.GetPlayerUnit(no).IsSelect())
            {
                mBattleManager.GetPlayerUnit(no).SetSelect(false);
            }
        }

        for (int i = 0; i < mBattleManager.GetPlayerHitEnableCount(); i++)
        {
            int no = mBattleManager.GetPlayerHitEnableID(i);
            // アイコン表示
            mBattleManager.GetPlayerUnit(no).SetSkillTargetIcon(false);
        }

        for (int i = 0; i < mBattleManager.GetEnemyHitEnableCount(); i++)
        {
            int no = mBattleManager.GetEnemyHitEnableID(i);
            // アイコン表示
            mBattleManager.GetEnemyUnit(no).SetSkillTargetIcon(false);
        }

        for (int i = 0; i < mBattleManager.GetEnemyScreenEnableCount(); i++)
        {
            int no = mBattleManager.GetEnemyScreenEnableID(i);
            // アイコン表示
            mBattleManager.GetEnemyUnit(no).SetSkillTargetIcon(false);
        }

        for (int i = 0; i < mBattleManager.GetBossHitEnableCount(); i++)
        {
            int no = mBattleManager.GetBossHitEnableID(i);
            // アイコン表示
            mBattleManager.GetBossUnit(no).SetSkillTargetIcon(false);
        }

        mBattleManager.SetGamePauseFlag(false);
        mBattleManager.SetGameSkillMenuFlag(false);

        gameObject.SetActive(false);
    }

    // 味方切り替えボタン
    public void SetPressUnitChange(bool bAdd)
    {
        mBattleManager.GetAudioManager().PlaySe(13);
        int add_no = 0;
        int no = 0;
        if (bAdd)
        {
            add_no = 1;
        }
        else
        {
            add_no = -1;
        }

        no = mDrawID;

        // Steps around the five player slots. In C#, -1 % 5 is -1, so that case is mapped to 4.
        // Example: mDrawID 0 going left gives 4; 4 going right gives 5 % 5 = 0. The fifth step
        // lands back on mDrawID. If no unit qualifies, nothing changes.
        for (int i = 0; i < 5; i++)
        {
            no += add_no;
            no %= 5;
            if (no < 0)
            {
                no = 4;
            }

            if (!mBattleManager.GetPlayerUnit(no).IsDeath() && mBattleManager.IsBattleSkillLimit(no) && mBattleManager.GetPlayerUnit(no).IsSelectSkillState())
            {
                // スキル発動味方選択切り替え
                mTouchManager.ChangeSkillSelectUnit(no);
                break;
            }
        }
    }

    // 初期化
    public void InitSet()
    {
        // Assumes five slots: mIconSprite, mCardChr and mPlayerSprite each need at least five
        // entries.
        for (int i = 0; i < 5; i++)
        {
            mIconSprite[i].sprite2D = mBattleManager.mBattleRoot.mPlayerSprite[i];
            mIconSprite[i].MakePixelPerfect();
            mCardChr[i].SetActive(false);
        }
    }

    private void OnEnable()
    {
        // Arrows become visible only once a second unit qualifies, meaning it is alive, within its
        // skill limit and in the select-skill state.
        bool visible_arrow = false;
        int on_num = 0;
        for (int i = 0; i < 5; i++)
        {
            // All portraits are hidden so that only mDrawID's is shown afterwards.
            mCardChr[i].SetActive(false);
            if (!mBattleManager.GetPlayerUnit(i).IsDeath() && mBattleManager.IsBattleSkillLimit(i) && mBattleManager.GetPlayerUnit(i).IsSelectSkillState())
            {
                on_num++;
                if (on_num > 1)
                {
                    visible_arrow = true;
                }
            }
        }

        mDrawID = mBattleManager.GetCardSkillID();
        mElementSprite.spriteName = FRAME_NAME_TBL[(int)mBattleManager.GetPlayerUnit(mDrawID).GetElementType()];
        mElementSprite.MakePixelPerfect();
        mJobSprite.spriteName = JOB_NAME_TBL[(int)mBattleManager.GetPlayerUnit(mDrawID).GetArmyType()];
        mJobSprite.MakePixelPerfect();
        mCardChr[mDrawID].SetActive(true);

        string skill_name = mBattleManager.mBattleRoot.mPlayerSkillParam[mDrawID].paramSkillName;
        // A null name is written to the label unchanged. Otherwise CR and LF are removed so the
        // name stays on one line.
        if (skill_name != null)
        {
            skill_name = skill_name.Replace("\r", string.Empty).Replace("\n", string.Empty);
        }
        mLabelSkill.text = skill_name;

        string skil_summary = mBattleManager.mBattleRoot.mPlayerSkillParam[mDrawID].paramSkillSummary;
        // Same handling as the name: a null summary is passed through, and line breaks are removed
        // otherwise.
        if (skil_summary != null)
        {
            skil_summary = skil_summary.Replace("\r", string.Empty).Replace("\n", string.Empty);
        }
        mLabelManual.text = skil_summary;

        // Left and right switch buttons are enabled together, or disabled together.
        if (visible_arrow)
        {
            mBtnLeft.SetEnable(true);
            mBtnRight.SetEnable(true);
        }
        else
        {
            mBtnLeft.SetEnable(false);
            mBtnRight.SetEnable(false);
        }
    }

    // スキル発動マークを作成する
    public void SetEnemySkillRange()
    {
        // Creates one skill-range object per enemy index from the TouchManager template and gives
        // it to that enemy. Each call creates a new set.
        GameObject buf_obj = null;

        for (int i = 0; i < mBattleManager.GetEnemyCount(); i++)
        {
            buf_obj = Instantiate(mTouchManager.mSkillRangeObj);
            mBattleManager.GetEnemyUnit(i).SetSkillRangeObj(buf_obj);
        }
    }
}
