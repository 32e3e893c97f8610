namespace LitJson.CalreTo
{
    /// <summary>
    /// Major container for player response of the cards that leveled up - during and/or after quests.
    /// </summary>
    public class QuestLvUpCardContainer
    {
        /// <summary>
        /// ID of the Member Card this container is about.
        ///
        /// JSON: "user_card_id"
        /// </summary>
        /// <value>The user card identifier.</value>
        public long user_card_id;

        /// <summary>
        /// EXP this card had before leveling up.
        ///
        /// JSON: "prev_exp"
        /// </summary>
        /// <value>The previous EXP.</value>
        public int prev_exp;

        /// <summary>
        /// EXP this card acquired from this leveling up.
        ///
        /// JSON: "get_exp"
        /// </summary>
        /// <value>The get EXP.</value>
        public int get_exp;

        /// <summary>
        /// Level of this card after leveling up.
        ///
        /// JSON: "after_lv"
        /// </summary>
        /// <value>The after lv.</value>
        public int after_lv;

        /// <summary>
        /// Maximum level this card can achieve.
        ///
        /// JSON: "max_lv"
        /// </summary>
        /// <value>The max lv.</value>
        public int max_lv;

        /// <summary>
        /// Root card ID of this card.
        ///
        /// JSON: "card_root_id"
        /// </summary>
        /// <value>The card root identifier.</value>
        public int card_root_id;

        /// <summary>
        /// Liking of the card.
        ///
        /// JSON: "favorite_id"
        /// </summary>
        /// <value>The favorite identifier.</value>
        public int favorite_id;

        /// <summary>
        /// Rarity of the card.
        ///
        /// JSON: "rarity"
        /// </summary>
        /// <value>The rarity.</value>
        public int rarity;

        /// <summary>
        /// Amica rank before leveling up.
        ///
        /// JSON: "prev_favorite_lv"
        /// </summary>
        /// <value>The previous favorite lv.</value>
        public int prev_favorite_lv;

        /// <summary>
        /// Amica EXP before leveling up.
        ///
        /// JSON: "prev_favorite_exp"
        /// </summary>
        /// <value>The previous favorite EXP.</value>
        public int prev_favorite_exp;

        /// <summary>
        /// Amica EXP minimum rank of card before leveling up.
        ///
        /// JSON: "prev_favorite_exp_min"
        /// </summary>
        /// <value>The previous favorite EXP min.</value>
        public int prev_favorite_exp_min;

        /// <summary>
        /// Amica EXP maximum rank of card before leveling up.
        ///
        /// JSON: "prev_favorite_exp_max"
        /// </summary>
        /// <value>The previous favorite EXP max.</value>
        public int prev_favorite_exp_max;

        /// <summary>
        /// Support count of card before leveling up.
        ///
        /// JSON: "prev_support_num"
        /// </summary>
        /// <value>The previous support number.</value>
        public int prev_support_num;

        /// <summary>
        /// Amica rank of card after leveling up.
        ///
        /// JSON: "after_favorite_lv"
        /// </summary>
        /// <value>The after favorite lv.</value>
        public int after_favorite_lv;

        /// <summary>
        /// Amica EXP of card after leveling up.
        ///
        /// JSON: "after_favorite_exp"
        /// </summary>
        /// <value>The after favorite EXP.</value>
        public int after_favorite_exp;

        /// <summary>
        /// Amica EXP maximum rank of card after leveling up
        ///
        /// JSON: "after_favorite_exp_max"
        /// </summary>
        /// <value>The after favorite EXP max.</value>
        public int after_favorite_exp_max;

        /// <summary>
        /// Rewards for leveling up the card to a new Amica rank.
        ///
        /// JSON: "favorite_reward_list"
        /// </summary>
        /// <value>The favorite reward list.</value>
        public PresentContainer[] favorite_reward_list;

        /// <summary>
        /// Serializes this container to JSON.
        /// </summary>
        /// <returns>The JSON string.</returns>
        public string ToJson()
        {
            // favorite_reward_list is written as a nested array of PresentContainer objects, keyed
            // by the field name.
            return JsonMapper.ToJson(this);
        }
    }
}
