namespace LitJson.CalreTo
{
    /// <summary>
    /// Data of a card collected by a player and the card table.
    /// </summary>
    public class UserDetailCardContainer : MasterCardContainer
    {
        /// <summary>
        /// Values of g_state that the draw result screens test by name.
        /// </summary>
        public enum LotoState
        {
            Forced = 2,
        }

        /// <summary>
        /// User Card ID, unique only to current user.
        /// </summary>
        public long user_card_id;

        /// <summary>
        /// ID of user?
        /// </summary>
        public long user_id;

        /// <summary>
        /// Level of the card.
        /// </summary>
        public int level;

        /// <summary>
        /// EXP of the card.
        /// </summary>
        public int exp;

        /// <summary>
        /// "A" st of the card. 1 = Card is awakened.
        /// </summary>
        public int awake;

        /// <summary>
        /// 1 = locked for deck fusion / tradeable, 0 = not locked.
        /// </summary>
        public int protect;

        /// <summary>
        /// Badge ID of slot 0.
        /// </summary>
        public int badge_pos0_id;

        /// <summary>
        /// Badge ID of slot 1.
        /// </summary>
        public int badge_pos1_id;

        /// <summary>
        /// Badge ID of slot 2.
        /// </summary>
        public int badge_pos2_id;

        /// <summary>
        /// Badge ID of slot 3.
        /// </summary>
        public int badge_pos3_id;

        /// <summary>
        /// Badge ID of slot 4.
        /// </summary>
        public int badge_pos4_id;

        /// <summary>
        /// Rarity of badge in slot 0.
        /// </summary>
        public int badge_pos0_rarity;

        /// <summary>
        /// Rarity of badge in slot 1.
        /// </summary>
        public int badge_pos1_rarity;

        /// <summary>
        /// Rarity of badge in slot 2.
        /// </summary>
        public int badge_pos2_rarity;

        /// <summary>
        /// Rarity of badge in slot 3.
        /// </summary>
        public int badge_pos3_rarity;

        /// <summary>
        /// Rarity of badge in slot 4.
        /// </summary>
        public int badge_pos4_rarity;

        //Badge(slot) 0/Attribute bonus value
        public float badge_id0_power;

        //Badge(slot) 1/Attribute bonus value
        public float badge_id1_power;

        //Badge(slot) 2/Attribute bonus value
        public float badge_id2_power;

        //Badge(slot) 3/Attribute bonus value
        public float badge_id3_power;

        //Badge(slot) 4/Attribute bonus value
        public float badge_id4_power;

        //Breeding/Trainment ATK
        public int seed_atk;

        //Breeding/Trainment DEF
        public int seed_def;

        //Breeding/Trainment HP
        public int seed_hp;

        //Breeding/Trainment maximum
        public int seed_max;

        //Critical bonus
        public int ex_critical;

        //Lovelove bonus HP
        public int ex_base_hp;

        //Lovelove bonus ATK
        public int ex_base_attack;

        //Lovelove bonus DEF
        public int ex_base_defense;

        //Lovelove bonus Leader-skill
        public int ex_leader_skill_id;

        //Lovelove bonus Small-Skill
        public int ex_skill_id;

        //Lovelove bonus element set Red
        public int ex_elementRed;

        //Lovelove bonus element set Blue
        public int ex_elementBlue;

        //Lovelove bonus element set Green
        public int ex_elementGreen;

        //Lovelove bonus element set Yellow
        public int ex_elementYellow;

        //Lovelove bonus element set Purple
        public int ex_elementPurple;

        //Lovelove bonus movespeed
        public float ex_moveSpeed;

        //Lovelove bonus Attackspeed
        public float ex_attackSpeed;

        //Lovelove bonus AttackRange
        public float ex_attackRange;

        //Lovelove bonus SearchRange
        public float ex_searchRange;

        //Lovelove bonus SP
        public int ex_sp;

        //Lovelove bonus cost
        public int ex_cost;

        //ID of Story-unlocked Card
        public int card_story_id;

        //Maximum ID of Story-unlocked Card
        public int card_story_id_max;

        //Last ATK
        public int last_atk;

        //Last DEF
        public int last_def;

        //Last HP
        public int last_hp;

        //Display on Userlist when disable(Right now works on Support)
        public int is_disp;

        //Card receipt date
        public long get_date;

        //Current Artist-upgrade level
        public int upgrade_level;

        //Maximum Artist-upgrade level
        public int max_upgrade_level;

        //Upgrade Card ID
        public int bundle_id;

        //Upgraded cards skill info
        public UpgradeSkillContainer[] upgrade_skill;

        //Not used on update_card
        public int elementRed;

        //Not used on update_card
        public int elementBlue;

        //Not used on update_card
        public int elementGreen;

        //Not used on update_card
        public int elementYellow;

        //Not used on update_card
        public int elementPurple;

        //Amica EXP
        public int favorite_exp;

        //Amica rank
        public int favorite_lv;

        //Amica EXP minimum
        public int favorite_exp_min;

        //Amica EXP maximum
        public int favorite_exp_max;

        //Amica rank maximum
        public int favorite_lv_max;

        //Support quantity
        public int support_num;

        //Current-use deck #
        public int sp_deck_id;

        //Current-use deck location
        public int sp_deck_pos;

        //Support location
        public int sp_support_pos;

        //Savage deck/Normal stronghold HP bonus
        public int sp_add_normal_hp;

        //Savage deck/Normal stronghold ATK bonus
        public int sp_add_normal_atk;

        //Savage deck/Normal stronghold DEF bonus
        public int sp_add_normal_def;

        //Savage deck/Normal stronghold element bonus
        public int sp_add_normal_element;

        //Savage deck/Army stronghold HP bonus
        public int sp_add_army_hp;

        //Savage deck/Army stronghold ATK bonus
        public int sp_add_army_atk;

        //Savage deck/Army stronghold DEF bonus
        public int sp_add_army_def;

        //Savage deck/Army stronghold element bonus
        public int sp_add_army_element;

        //Critical bonus following EX card
        public int base_critical;

        //Attack Speed following EX card
        public float base_attackSpeed;

        /// <summary>
        /// Serializes this container to JSON.
        /// </summary>
        /// <returns>The JSON string.</returns>
        public string ToJson()
        {
            // The fields inherited from MasterCardContainer are written together with these,
            // because JsonMapper reflects over the runtime type.
            return JsonMapper.ToJson(this);
        }

        /// <summary>
        /// Creates a shallow copy of this container.
        /// </summary>
        /// <returns>The copy.</returns>
        public object Clone()
        {
            // The copy is shallow: the upgrade_skill array is shared, so changing an entry in the
            // copy also changes it in the source.
            return MemberwiseClone();
        }
    }
}
