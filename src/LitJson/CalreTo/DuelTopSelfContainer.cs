namespace LitJson.CalreTo
{
    /// <summary>
    /// Response container to a "duel_top" action result containing player data and statistics.
    /// </summary>
    public class DuelTopSelfContainer
    {
        /// <summary>
        /// Current duel rank.
        /// </summary>
        public int rank;

        /// <summary>
        /// Claimable duel reward name.
        /// </summary>
        public string reward_name;

        /// <summary>
        /// Claimable duel reward type.
        /// </summary>
        public string reward_type;

        /// <summary>
        /// Claimable duel reward "num".
        /// </summary>
        public int keep_num;

        /// <summary>
        /// Duel reward "num" items claimable from present admin.
        /// </summary>
        public int stock_num;

        /// <summary>
        /// Juel necessary to claim rewards.
        /// </summary>
        public int keep_juel_num;

        /// <summary>
        /// Duel reward "num" items claimable from present admin?
        /// </summary>
        public int stock_juel_num;

        /// <summary>
        /// Duel reward message.
        /// </summary>
        public string stock_message;

        /// <summary>
        /// Current dance points the player possesses.
        /// </summary>
        public int dp;

        /// <summary>
        /// Current saved deck in use by player.
        /// </summary>
        public int deck_no;

        /// <summary>
        /// Maximum dance points player can possess.
        /// </summary>
        public int max_dp;

        /// <summary>
        /// The full recovery time of the player's Dance Points in UNIX time.
        /// </summary>
        public long dp_recovery_time;

        /// <summary>
        /// The maximum dance point recovery time in UNIX time.
        /// </summary>
        public long max_dp_recovery_time;

        /// <summary>
        /// Amount of rest actions remaining for the day.
        /// </summary>
        public int num_free_rest;

        /// <summary>
        /// The reset time of the player's daily "rest" actions in UNIX time.
        /// </summary>
        public long free_rest_reset_time;

        /// <summary>
        /// Amount of "HataDP" restorations.
        /// </summary>
        public int dp_rest_item_num;

        /// <summary>
        /// The claimable reward.
        /// </summary>
        public DuelQuestResultContainer duel_max_reward;

        /// <summary>
        /// Supporter decks.
        /// </summary>
        public SupportDeckContainer[] card_param;

        /// <summary>
        /// Creates a shallow copy of this container.
        /// </summary>
        /// <returns>The copy.</returns>
        public DuelTopSelfContainer Clone()
        {
            // MemberwiseClone copies fields one by one, so duel_max_reward and the card_param
            // array are shared with the original. Changing an element in the copy also changes it
            // in the source.
            return (DuelTopSelfContainer)MemberwiseClone();
        }

        /// <summary>
        /// Serializes this container to JSON.
        /// </summary>
        /// <returns>The JSON string.</returns>
        public string ToJson()
        {
            // JsonMapper writes the public fields under their own names, so these snake_case field
            // names are the JSON keys; renaming a field changes the output.
            return JsonMapper.ToJson(this);
        }
    }

    /// <summary>
    /// Contains a deck with player data and a supporter deck.
    /// </summary>
    public class SupportDeckContainer
    {
        /// <summary>
        /// Supporter deck made by player.
        /// </summary>
        public UserDeckCardContainer card_param;

        /// <summary>
        /// The support card list of the currently used support deck of the player
        /// </summary>
        public UserDetailCardContainer[] support_card_list;

        /// <summary>
        /// Serializes this container to JSON.
        /// </summary>
        /// <returns>The JSON string.</returns>
        public string ToJson()
        {
            // The nested card_param and support_card_list are serialized by reflection too, using
            // their field names as keys.
            return JsonMapper.ToJson(this);
        }

        /// <summary>
        /// Creates a shallow copy of this container.
        /// </summary>
        /// <returns>The copy.</returns>
        public object Clone()
        {
            // The copy is shallow: the card_param object and the support_card_list array are the
            // same instances as in the original.
            return MemberwiseClone();
        }
    }

    /// <summary>
    /// Extends the detailed card with its deck slot and LoveLove power-up values, so an instance
    /// carries every field of UserDetailCardContainer plus these.
    /// </summary>
    public class UserDeckCardContainer : UserDetailCardContainer
    {

        //ID for Deck
        public int deck_id;

        //Deck position(0~)
        public int deck_pos;

        //LoveLove powerup HP
        public int spu_hp;

        //LoveLove powerup ATK
        public int spu_atk;

        //LoveLove powerup DEF
        public int spu_def;

        /// <summary>
        /// Per-element LoveLove power-up values. Together with the four fields below there is one
        /// field per element colour, matching the ex_element fields in the base class.
        /// </summary>
        public int spu_elementRed;

        public int spu_elementBlue;

        public int spu_elementGreen;

        public int spu_elementYellow;

        public int spu_elementPurple;

        /// <summary>
        /// The new modifier hides the base ToJson rather than overriding it, so which method runs
        /// depends on the static type. Called through a UserDetailCardContainer reference, the base
        /// method runs instead; since JsonMapper receives the same object either way, the written
        /// fields would still come from the runtime type.
        /// </summary>
        public new string ToJson()
        {
            return JsonMapper.ToJson(this);
        }

        /// <summary>
        /// This also hides the base Clone instead of overriding it. MemberwiseClone always copies
        /// the runtime type, so the copy is a UserDeckCardContainer whichever Clone is called, and
        /// reference fields such as upgrade_skill are shared with the original.
        /// </summary>
        public new object Clone()
        {
            return MemberwiseClone();
        }
    }
}
