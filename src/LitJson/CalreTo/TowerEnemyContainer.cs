namespace LitJson.CalreTo
{
    /// <summary>
    /// Response towards a request to get a tower enemy to fight / get_tower.
    /// </summary>
    public class TowerEnemyContainer
    {
        /// <summary>
        /// Public user ID of the enemy to fight.
        ///
        /// JSON: "user_id"
        /// </summary>
        /// <value>The user identifier.</value>
        public long user_id;

        /// <summary>
        /// Name of the enemy to fight.
        ///
        /// JSON: "name"
        /// </summary>
        /// <value>The name.</value>
        public string name;

        /// <summary>
        /// Total stats of the enemy to fight.
        ///
        /// JSON: "total_status"
        /// </summary>
        /// <value>The total status.</value>
        public int total_status;

        /// <summary>
        /// ID of the Member Card acting as enemy leader to fight.
        ///
        /// JSON: "leader_card_id"
        /// </summary>
        /// <value>The leader card identifier.</value>
        public int leader_card_id;

        /// <summary>
        /// Upgrade level of the enemy.
        ///
        /// JSON: "upgrade_level"
        /// </summary>
        /// <value>The upgrade level.</value>
        public int upgrade_level;

        /// <summary>
        /// Army type of the enemy deck.
        ///
        /// JSON: "army_type"
        /// </summary>
        /// <value>The type of the army.</value>
        public int army_type;

        /// <summary>
        /// Element type of the enemy deck.
        ///
        /// JSON: "element_type"
        /// </summary>
        /// <value>The type of the element.</value>
        public int element_type;

        /// <summary>
        /// List representing the data of the Member Cards / characters in the enemy's deck.
        ///
        /// JSON: "deck_list"
        /// </summary>
        /// <value>The deck list.</value>
        public TowerDeckContainer[] deck_list;

        /// <summary>
        /// Serializes this container to JSON.
        /// </summary>
        /// <returns>The JSON string.</returns>
        public string ToJson()
        {
            // The nested deck_list entries are serialized by reflection too; a null deck_list is
            // handed to JsonMapper, not skipped here.
            return JsonMapper.ToJson(this);
        }
    }

    /// <summary>
    /// Container representing the characteristics of a character in an enemy deck.
    /// </summary>
    public class TowerDeckContainer
    {
        /// <summary>
        /// Position in the deck of the character.
        ///
        /// JSON: "pos"
        /// </summary>
        /// <value>The position.</value>
        public int pos;

        /// <summary>
        /// Current HP of the character.
        ///
        /// JSON: "hp"
        /// </summary>
        /// <value>The hp.</value>
        public int hp;

        /// <summary>
        /// Member Card data of the character.
        ///
        /// JSON: "card_param"
        /// </summary>
        /// <value>The card parameter.</value>
        public UserDetailCardContainer card_param;

        /// <summary>
        /// Serializes this container to JSON.
        /// </summary>
        /// <returns>The JSON string.</returns>
        public string ToJson()
        {
            // card_param is written as a full nested object, including every field inherited from
            // MasterCardContainer.
            return JsonMapper.ToJson(this);
        }
    }
}
