/*
 * Shows a popup that ranks units by the damage they dealt in a battle, with a damage bar for each
 * unit and an MVP mark on the top damage dealers. Three Set overloads feed it: live
 * BattleManager_Script results, a sparring result response and a duel history record. Each plays
 * the same grow-and-fade animation, sorts units by damage from high to low, copies the
 * MyUnitNodeParent template into one BattleMVPUnitNode row per unit and stacks the rows downward.
 * The sparring and duel overloads move this object under another parent and keep the old one in
 * MyParent, which Close restores. The battle overload builds its rows only once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using CalreTo.LordeNo;
using LitJson.CalreTo;

//*****************************************************
// このスクリプトが付いている窓を開く 閉じることが出来る
// Setを呼んだ際に窓を開くようにしましょう
//*****************************************************
public class BattleMVPManager : MonoBehaviour {

    [SerializeField]
    private GameObject MyWindowObject;

    [SerializeField]
    private GameObject MyPopupObject;

    [SerializeField]
    private GameObject MyWindow1Object;

    [SerializeField]
    private Transform MyUnitTopTransform;

    [SerializeField]
    private GameObject MyWindow2Object;

    [SerializeField]
    private Transform MyPlayerTopTransform;

    [SerializeField]
    private Transform MyEnemyTopTransform;

    [SerializeField]
    private BattleMVPUnitNode MyUnitNodeParent;

    [SerializeField]
    private GameObject MyCloseButton;

    [SerializeField]
    private UILabel[] MyUnitTextLabel;

    /// <summary>
    /// Original parent, saved by the sparring and duel overloads before they move this object.
    /// While it is non-null those overloads return at once; Close puts the object back and sets
    /// this to null again.
    /// </summary>
    private Transform MyParent = null;
    /// <summary>
    /// Seconds for the popup's scale-up and fade-in in all three Set overloads.
    /// </summary>
    private const float OpenTime = 0.3f;
    /// <summary>
    /// Set by the first Set(BattleManager_Script) call. Later calls only replay the animation and
    /// show the window; they never rebuild or clear the rows.
    /// </summary>
    private bool MyCreated;

    /// <summary>
    /// One row of response data for the sparring and duel overloads. dead is filled only by the
    /// duel overload, where 1 greys the face icon.
    /// </summary>
    public class FriendBattleData {
        public ZukanDetailCardContainer card = null;
        public int damage = 0;
        public int dead = 0;
    }

    /// <summary>
    /// Shared row buffers for the two sides, cleared at the start of each sparring or duel Set.
    /// </summary>
    List<FriendBattleData> m_Player = new List<FriendBattleData>();
    List<FriendBattleData> m_Enemy = new List<FriendBattleData>();

    /// <summary>
    /// Reads the inner window object, not this component's own GameObject, so it turns false after
    /// Close even while this object stays active.
    /// </summary>
    public bool isActive {
        get {
            return MyWindowObject.activeSelf;
        }
    }

    //*****************************************************
    // 初期化
    //*****************************************************
    void Awake() {
        // Starts hidden; only a Set overload turns the window on.
        MyWindowObject.SetActive(false);
    }

    //*****************************************************
    // バトル結果の場合
    //*****************************************************
    public void Set(BattleManager_Script battleManager) {

        //演出
        MyPopupObject.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        // The zero-duration fade snaps alpha to 0.1 at once. The popup then grows from 0.2 to full
        // scale with an overshooting ease and fades to opaque, both over OpenTime.
        TweenAlpha.Begin(MyPopupObject.gameObject, 0.0f, 0.1f);
        Hashtable hashtable = iTween.Hash("scale", Vector3.one,
                                    "time", OpenTime,
                                    "easetype", iTween.EaseType.easeOutBack
                                    );
        iTween.ScaleTo(MyPopupObject.gameObject, hashtable);
        TweenAlpha.Begin(MyPopupObject.gameObject, OpenTime, 1.0f);

        MyWindowObject.SetActive(true);

        // Rows are made on the first call only, so a second battle shown through the same instance
        // keeps the first battle's rows.
        if (MyCreated == false) {
            MyCreated = true;
            //ノードを生成
            if (battleManager.GetGvGModeFlag() || battleManager.GetArenaModeFlag() || battleManager.GetTowerModeFlag()) {
                
                // GvG, arena and tower battles use the two-column Window2 with players and
                // attacking enemies; any other battle uses the single-column Window1 with players
                // only.
                MyWindow1Object.SetActive(false);
                MyWindow2Object.SetActive(true);

                int maxDamege = 0;
                List<UnitBase> unitList = new List<UnitBase>();
                PlayerUnit[] players = battleManager.GetPlayerUnits();
                // Only the first five slots are read, so the array must hold at least five
                // entries. Null slots and negative totals are left out, and the largest total
                // becomes the full-bar value for this side.
                for (int i = 0 ; i<5 ; i++) {
                    if (players[i] != null && players[i].mTotalDamage >= 0) {
                        if (maxDamege < players[i].mTotalDamage ) {
                            maxDamege = players[i].mTotalDamage;
                        }
                        unitList.Add(players[i]);
                    }
                }
                // Sorts by damage from high to low, with equal damage ordered by position index
                // from low to high. For example, damages 120, 300 and 300 at positions 2, 0 and 1
                // come out as position 0, then 1, then 2.
                unitList.Sort((UnitBase a, UnitBase b) => {
                    return b.mTotalDamage == a.mTotalDamage ? a.GetArmyParam().paramPosIndex - b.GetArmyParam().paramPosIndex : b.mTotalDamage - a.mTotalDamage;
                });
                float nextY = 0.0f;
                // Row pitch is the template widget's height plus 4. For a height of 80, rows sit
                // at y 0, -84, -168 and so on.
                int height = MyUnitNodeParent.GetComponent<UIWidget>().height;
                height += 4;
                // True when the stage was cleared. The player side's top rows then get the MVP
                // mark; otherwise the enemy side's top rows get it.
                bool isMVP = (battleManager.GetGvGClear() || battleManager.GetDuelClear() || battleManager.GetTowerClear()) ? true : false; 
                foreach (UnitBase unit in unitList) {
                    BattleMVPUnitNode node = Instantiate(MyUnitNodeParent);
                    // Player names come from QuestCardList at the unit's position index, not from
                    // the unit itself. A unit whose ID is 4 gets the friend marker. Every unit
                    // tied with the maximum is flagged, so with all damage at 0 each row
                    // qualifies.
                    node.Set(unit, dataContainer.QuestCardList[unit.GetArmyParam().paramPosIndex].card_name, maxDamege, (unit.GetID() == 4 ? BattleMVPUnitNode.UNIT_TYPE.FRIEND:BattleMVPUnitNode.UNIT_TYPE.PLAYER), unit.mTotalDamage == maxDamege ? isMVP:false);
                    // Setting transform.parent keeps the world transform, so local position and
                    // scale are set again afterwards to place the row in the column.
                    node.transform.parent = MyPlayerTopTransform.transform;
                    node.transform.localPosition = new Vector3(0.0f, nextY, 0.0f);
                    node.transform.localScale = Vector3.one;
                    nextY -= height;
                }
                maxDamege = 0;
                List<UnitBase> unitList2 = new List<UnitBase>();
                EnemyUnit[] enemys = battleManager.GetEnemyUnits();
                for (int i = 0 ; i < 5 ; i++) {
                    // Only attacker-job enemies are listed. Other enemies are neither drawn nor
                    // counted toward the enemy maximum.
                    if (enemys[i] != null && enemys[i].GetJobType()==eENEMY_JOB_TYPE.eENEMY_JOB_ATTACKER && enemys[i].mTotalDamage >= 0) {
                        if (maxDamege < enemys[i].mTotalDamage ) {
                            maxDamege = enemys[i].mTotalDamage;
                        }
                        unitList2.Add(enemys[i]);
                    }
                }
                unitList2.Sort((UnitBase a, UnitBase b) => {
                    return b.mTotalDamage == a.mTotalDamage ? a.GetArmyParam().paramPosIndex - b.GetArmyParam().paramPosIndex : b.mTotalDamage - a.mTotalDamage;
                });
                nextY = 0.0f;
                foreach (UnitBase unit in unitList2) {
                    // These units are not drawn, but their damage already went into maxDamege
                    // above. If such a unit dealt the most damage, no drawn enemy row reaches a
                    // full bar or gets the mark.
                    if (unit.GetArmyParam().paramID == GVGInfo.ENEMY_JUEL) {
                        continue;
                    }
                    BattleMVPUnitNode node = Instantiate(MyUnitNodeParent);
                    string name = unit.mUnitNameString;
                    // A name starting with '[' loses its first 8 characters and every "[-]". For
                    // example, "[ff0000]Boss[-]" shows as "Boss".
                    if (!string.IsNullOrEmpty(name) && name[0] == '[') {
                        name = name.Substring(8).Replace("[-]", string.Empty);
                    }
                    // The enemy top rows are marked only when isMVP is false, that is, when the
                    // stage was not cleared.
                    node.Set(unit, name, maxDamege, BattleMVPUnitNode.UNIT_TYPE.ENEMY, unit.mTotalDamage == maxDamege ? (isMVP == false ? true : false) : false);
                    node.transform.parent = MyEnemyTopTransform.transform;
                    node.transform.localPosition = new Vector3(0.0f, nextY, 0.0f);
                    node.transform.localScale = Vector3.one;
                    nextY -= height;
                }
            }
            else {

                // For other battle types the player column goes under MyUnitTopTransform, and the
                // top damage rows are always marked, whatever the result.
                MyWindow1Object.SetActive(true);
                MyWindow2Object.SetActive(false);

                int maxDamege = 0;
                List<UnitBase> unitList = new List<UnitBase>();
                PlayerUnit[] players = battleManager.GetPlayerUnits();
                for (int i = 0 ; i<5 ; i++) {
                    if (players[i] != null && players[i].mTotalDamage >= 0) {
                        if (maxDamege < players[i].mTotalDamage ) {
                            maxDamege = players[i].mTotalDamage;
                        }
                        unitList.Add(players[i]);
                    }
                }
                unitList.Sort((UnitBase a, UnitBase b) => {
                    return b.mTotalDamage == a.mTotalDamage ? a.GetArmyParam().paramPosIndex - b.GetArmyParam().paramPosIndex : b.mTotalDamage - a.mTotalDamage;
                });
                float nextY = 0.0f;
                int height = MyUnitNodeParent.GetComponent<UIWidget>().height;
                height += 4;
                foreach (UnitBase unit in unitList) {
                    BattleMVPUnitNode node = Instantiate(MyUnitNodeParent);
                    node.Set(unit, dataContainer.QuestCardList[unit.GetArmyParam().paramPosIndex].card_name, maxDamege, (unit.GetID() == 4 ? BattleMVPUnitNode.UNIT_TYPE.FRIEND:BattleMVPUnitNode.UNIT_TYPE.PLAYER), unit.mTotalDamage == maxDamege ? true:false);
                    node.transform.parent = MyUnitTopTransform.transform;
                    node.transform.localPosition = new Vector3(0.0f, nextY, 0.0f);
                    node.transform.localScale = Vector3.one;
                    nextY -= height;
                }
            }
        }
    }

    /// <summary>
    /// Shows a sparring result. atack chooses the marked side: true marks the top EnemyDeck rows,
    /// false the top Deck rows.
    /// </summary>
    public void Set(ViewResultSparringResponse res, bool atack) {
        // Returns while the window is still moved from an earlier call, until Close resets
        // MyParent.
        if (MyParent != null) {
            return;
        }
        //消す
        for (int i = 0; i < MyPlayerTopTransform.childCount; ++i) {
            Destroy(MyPlayerTopTransform.GetChild(i).gameObject);
        }
        for (int i = 0; i < MyEnemyTopTransform.childCount; ++i) {
            Destroy(MyEnemyTopTransform.GetChild(i).gameObject);
        }
        // The handler is added only once, so repeated calls do not stack more Close calls on one
        // click.
        if (MyCloseButton.GetComponent<OnClickCallAction>() == null) {
            OnClickCallAction onClickCallAction = MyCloseButton.AddComponent<OnClickCallAction>();
            onClickCallAction.m_Action = () => { Close(); };
        }

        // Needs at least two labels in MyUnitTextLabel.
        MyUnitTextLabel[0].text = "攻撃ユニット";
        MyUnitTextLabel[1].text = "防衛ユニット";

        //表示
        MyParent = this.transform.parent;
        // The object is moved to its fifth ancestor and centred there. Each of those five
        // ancestors must exist.
        gameObject.SetActive(false);
        this.transform.parent = transform.parent.parent.parent.parent.parent;                    
        this.transform.localPosition = Vector3.zero;
        gameObject.SetActive(true);

        //演出
        MyPopupObject.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        TweenAlpha.Begin(MyPopupObject.gameObject, 0.0f, 0.1f);
        Hashtable hashtable = iTween.Hash("scale", Vector3.one,
                                    "time", OpenTime,
                                    "easetype", iTween.EaseType.easeOutBack
                                    );
        iTween.ScaleTo(MyPopupObject.gameObject, hashtable);
        TweenAlpha.Begin(MyPopupObject.gameObject, OpenTime, 1.0f);

        MyWindowObject.SetActive(true);
        MyWindow1Object.SetActive(false);
        MyWindow2Object.SetActive(true);

        int maxDamege = 0;
        m_Player.Clear();
        m_Enemy.Clear();
        // Damage[i] is read for each Deck index, so Damage needs at least as many entries as Deck;
        // the same holds for EnemyDamage and EnemyDeck.
        for (int i = 0 ; i<res.Deck.Count ; i++) {
            FriendBattleData data = new FriendBattleData();
            data.card = res.Deck[i];
            data.damage = res.Damage[i];
            m_Player.Add(data);
        }
        for (int i = 0 ; i<res.EnemyDeck.Count ; i++) {
            FriendBattleData data = new FriendBattleData();
            data.card = res.EnemyDeck[i];
            data.damage = res.EnemyDamage[i];
            m_Enemy.Add(data);
        }

        // The maximum includes rows with card_id -1 that are skipped below.
        for (int i = 0 ; i<m_Enemy.Count ; i++) {
            if (maxDamege < m_Enemy[i].damage ) {
                maxDamege = m_Enemy[i].damage;
            }
        }
        // List.Sort is not stable, so rows with equal damage may appear in any order.
        m_Enemy.Sort((FriendBattleData a, FriendBattleData b) => {
            return b.damage - a.damage;
        });
        float nextY = 0.0f;
        int height = MyUnitNodeParent.GetComponent<UIWidget>().height;
        height += 4;

        bool isMvp = atack;
        foreach (FriendBattleData res_unit in m_Enemy) {
            // Cards with id -1 get no row.
            if (res_unit.card.card_id == -1) {
                continue;
            }
            BattleMVPUnitNode node = Instantiate(MyUnitNodeParent);
            node.Set(res_unit, res_unit.card.card_name, maxDamege, BattleMVPUnitNode.UNIT_TYPE.PLAYER, (res_unit.damage == maxDamege ? (isMvp == true ? true:false) : false));
            // EnemyDeck rows go into MyPlayerTopTransform with the PLAYER gauge style; Deck rows
            // go into MyEnemyTopTransform with the ENEMY style below.
            node.transform.parent = MyPlayerTopTransform.transform;
            node.transform.localPosition = new Vector3(0.0f, nextY, 0.0f);
            node.transform.localScale = Vector3.one;
            nextY -= height;
        }


        maxDamege = 0;
        for (int i = 0 ; i<m_Player.Count ; i++) {
            if (maxDamege < m_Player[i].damage ) {
                maxDamege = m_Player[i].damage;
            }
        }
        m_Player.Sort((FriendBattleData a, FriendBattleData b) => {
            return b.damage - a.damage;
        });
        nextY = 0.0f;

        // The inverse of atack, so only one side's top rows can carry the mark.
        isMvp = !atack;
        foreach (FriendBattleData res_unit in m_Player) {
            if (res_unit.card.card_id == -1) {
                continue;
            }
            BattleMVPUnitNode node = Instantiate(MyUnitNodeParent);
            if (!string.IsNullOrEmpty(name) && name[0] == '[') {
                name = name.Substring(8).Replace("[-]", string.Empty);
            }
            node.Set(res_unit, res_unit.card.card_name, maxDamege, BattleMVPUnitNode.UNIT_TYPE.ENEMY, (res_unit.damage == maxDamege ? (isMvp == true ? true:false) : false));
            node.transform.parent = MyEnemyTopTransform.transform;
            node.transform.localPosition = new Vector3(0.0f, nextY, 0.0f);
            node.transform.localScale = Vector3.one;
            nextY -= height;
        }
    }

    /// <summary>
    /// Shows a duel history record under the given parent. No row gets the MVP mark, and units
    /// whose dead value is 1 are drawn grey.
    /// </summary>
    public void Set(EventDuelHistoryContainer res, Transform parent) {
        if (MyParent != null) {
            return;
        }
        for (int i = 0; i < MyPlayerTopTransform.childCount; ++i) {
            Destroy(MyPlayerTopTransform.GetChild(i).gameObject);
        }
        for (int i = 0; i < MyEnemyTopTransform.childCount; ++i) {
            Destroy(MyEnemyTopTransform.GetChild(i).gameObject);
        }
        if (MyCloseButton.GetComponent<OnClickCallAction>() == null) {
            OnClickCallAction onClickCallAction = MyCloseButton.AddComponent<OnClickCallAction>();
            onClickCallAction.m_Action = () => { Close(); };
        }

        MyUnitTextLabel[0].text = "味方ユニット";
        MyUnitTextLabel[1].text = "敵ユニット";

        //表示
        MyParent = this.transform.parent;
        gameObject.SetActive(false);
        // Unlike the sparring overload, the new parent comes from the caller.
        this.transform.parent = parent;                    
        this.transform.localPosition = Vector3.zero;
        gameObject.SetActive(true);

        //演出
        MyPopupObject.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        TweenAlpha.Begin(MyPopupObject.gameObject, 0.0f, 0.1f);
        Hashtable hashtable = iTween.Hash("scale", Vector3.one,
                                    "time", OpenTime,
                                    "easetype", iTween.EaseType.easeOutBack
                                    );
        iTween.ScaleTo(MyPopupObject.gameObject, hashtable);
        TweenAlpha.Begin(MyPopupObject.gameObject, OpenTime, 1.0f);

        MyWindowObject.SetActive(true);
        MyWindow1Object.SetActive(false);
        MyWindow2Object.SetActive(true);

        int maxDamege = 0;
        m_Player.Clear();
        m_Enemy.Clear();
        for (int i = 0 ; i<res.my_deck.Length ; i++) {
            FriendBattleData data = new FriendBattleData();
            // Each history card is copied into a card container so the shared FriendBattleData row
            // type can hold it.
            data.card = ConvertContainer(res.my_deck[i]);
            data.damage = res.my_deck[i].damage;
            data.dead = res.my_deck[i].is_dead;
            m_Player.Add(data);
        }
        for (int i = 0 ; i<res.enemy_deck.Length ; i++) {
            FriendBattleData data = new FriendBattleData();
            data.card = ConvertContainer(res.enemy_deck[i]);
            data.damage = res.enemy_deck[i].damage;
            data.dead = res.enemy_deck[i].is_dead;
            m_Enemy.Add(data);
        }

        for (int i = 0 ; i<m_Enemy.Count ; i++) {
            if (maxDamege < m_Enemy[i].damage ) {
                maxDamege = m_Enemy[i].damage;
            }
        }
        m_Enemy.Sort((FriendBattleData a, FriendBattleData b) => {
            return b.damage - a.damage;
        });
        float nextY = 0.0f;
        int height = MyUnitNodeParent.GetComponent<UIWidget>().height;
        height += 4;

        foreach (FriendBattleData res_unit in m_Enemy) {
            if (res_unit.card.card_id == -1) {
                continue;
            }
            BattleMVPUnitNode node = Instantiate(MyUnitNodeParent);
            node.Set(res_unit, res_unit.card.card_name, maxDamege, BattleMVPUnitNode.UNIT_TYPE.PLAYER, false);
            // enemy_deck rows go under MyEnemyTopTransform with the PLAYER gauge style; my_deck
            // rows go under MyPlayerTopTransform with the ENEMY style.
            node.transform.parent = MyEnemyTopTransform.transform;
            node.transform.localPosition = new Vector3(0.0f, nextY, 0.0f);
            node.transform.localScale = Vector3.one;
            // 1 means dead and greys the icon; any other value keeps it white.
            node.SetFaceIconColor(res_unit.dead == 1 ? Color.gray : Color.white);
            nextY -= height;
        }


        maxDamege = 0;
        for (int i = 0 ; i<m_Player.Count ; i++) {
            if (maxDamege < m_Player[i].damage ) {
                maxDamege = m_Player[i].damage;
            }
        }
        m_Player.Sort((FriendBattleData a, FriendBattleData b) => {
            return b.damage - a.damage;
        });
        nextY = 0.0f;

        foreach (FriendBattleData res_unit in m_Player) {
            if (res_unit.card.card_id == -1) {
                continue;
            }
            BattleMVPUnitNode node = Instantiate(MyUnitNodeParent);
            if (!string.IsNullOrEmpty(name) && name[0] == '[') {
                name = name.Substring(8).Replace("[-]", string.Empty);
            }
            node.Set(res_unit, res_unit.card.card_name, maxDamege, BattleMVPUnitNode.UNIT_TYPE.ENEMY, false);
            node.transform.parent = MyPlayerTopTransform.transform;
            node.transform.localPosition = new Vector3(0.0f, nextY, 0.0f);
            node.transform.localScale = Vector3.one;
            node.SetFaceIconColor(res_unit.dead == 1 ? Color.gray : Color.white);
            nextY -= height;
        }
    }
    /// <summary>
    /// Copies the listed fields one by one into a new container. Fields not listed keep the
    /// constructor's values, for example bundle_id -1.
    /// </summary>
    ZukanDetailCardContainer ConvertContainer(EventDuelHistoryCardContainer basecard) {
        ZukanDetailCardContainer acquireContainer = new ZukanDetailCardContainer {
            card_id = basecard.card_id,
            root_id = basecard.root_id,
            cardno = basecard.cardno,
            evo_lv = basecard.evo_lv,
            evo_max = basecard.evo_max,
            name_f = basecard.name_f,
            card_name = basecard.card_name,
            card_summary = basecard.card_summary,
            cv = basecard.cv,
            voice_id = basecard.voice_id,
            illustrator = basecard.illustrator,
            rarity = basecard.rarity,
            gacha_rarity = basecard.gacha_rarity,
            army_type = basecard.army_type,
            critical = basecard.critical,
            base_hp = basecard.base_hp,
            base_attack = basecard.base_attack,
            base_defense = basecard.base_defense,
            growth_type = basecard.growth_type,
            leader_skill_id = basecard.leader_skill_id,
            skill_id = basecard.skill_id,
            elementType = basecard.elementType,
            attackSpeed = basecard.attackSpeed,
            evoOffsetX = basecard.evoOffsetX,
            evoOffsetY = basecard.evoOffsetY,
            card_sub = basecard.card_sub,
            skill_name = basecard.skill_name,
            skill_summary = basecard.skill_summary,
            leader_skill_name = basecard.leader_skill_name,
            ability_summary = basecard.ability_summary,
            rarity_name = basecard.rarity_name,
            sell_price = basecard.sell_price,
            cost = basecard.cost,
            sp = basecard.sp,
            max_level = basecard.max_level,
            awake_max = basecard.awake_max,
            g_state = basecard.g_state,
            g_message = basecard.g_message,
            max_hp = basecard.max_hp,
            max_attack = basecard.max_attack,
            max_defense = basecard.max_defense,
            is_awake = basecard.is_awake,
            is_get_ability_item = basecard.is_get_ability_item,
            upgrade_level = basecard.upgrade_level,
        };
        return acquireContainer;
    }

    /// <summary>
    /// Hides the window and, if a sparring or duel Set moved this object, returns it to its saved
    /// parent. The rows stay in place until the next sparring or duel Set destroys them.
    /// </summary>
    public void Close() {

        MyWindowObject.SetActive(false);
        if (MyParent != null) {
            this.transform.parent = MyParent;                    
            MyParent = null;
            this.transform.localPosition = Vector3.zero;
        }
    }
}
