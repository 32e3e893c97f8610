namespace LitJson.CalreTo
{
    /// <summary>
    /// Player data container. Is provided by multiple responses.
    /// </summary>
    public class UserListContainer
    {
        /// <summary>
        /// Public ID of user.
        ///
        /// JSON: "user_id"
        /// </summary>
        /// <value>The user identifier.</value>
        public long user_id;

        /// <summary>
        /// Rank of user.
        ///
        /// JSON: "rank"
        /// </summary>
        /// <value>The rank.</value>
        public int rank;

        /// <summary>
        /// Name of user.
        ///
        /// JSON: "name"
        /// </summary>
        /// <value>The name.</value>
        public string name;

        /// <summary>
        /// ID of Member Card that is leader.
        ///
        /// JSON: "leader_card_id"
        /// </summary>
        /// <value>The leader card identifier.</value>
        public int leader_card_id;

        /// <summary>
        /// Army type ID of user.
        ///
        /// JSON: "army_type"
        /// </summary>
        /// <value>The type of the army.</value>
        public int army_type;

        /// <summary>
        /// ID of element type.
        /// </summary>
        /// <value>The type of the element.</value>
        public int elementType;

        /// <summary>
        /// Last login of user.
        /// 
        /// JSON: "last_login"
        /// </summary>
        /// <value>The last login.</value>
        public string last_login;

        /// <summary>
        /// Level of the card based on leader_card_id.
        ///
        /// JSON: "card_level"
        /// </summary>
        /// <value>The card level.</value>
        public int card_level;

        /// <summary>
        /// ATK of the card based on leader_card_id.
        ///
        /// JSON: "card_atk"
        /// </summary>
        /// <value>The card atk.</value>
        public int card_atk;

        /// <summary>
        /// DEF of the card based on leader_card_id.
        ///
        /// JSON: "card_def"
        /// </summary>
        /// <value>The card def.</value>
        public int card_def;

        /// <summary>
        /// HP of the card based on leader_card_id.
        ///
        /// JSON: "card_hp"
        /// </summary>
        /// <value>The card hp.</value>
        public int card_hp;

        /// <summary>
        /// UNIX time?
        ///
        /// JSON: "time_ago"
        /// </summary>
        /// <value>The time ago.</value>
        public long time_ago;

        /// <summary>
        /// "A" st upgrade level number.
        /// 
        /// JSON: "upgrade_level"
        /// </summary>
        /// <value>The upgrade level.</value>
        public int upgrade_level;

        /// <summary>
        /// Serializes this container to JSON.
        /// </summary>
        /// <returns>The JSON string.</returns>
        public string ToJson()
        {
            // elementType is the only camelCase field here, so it appears under that exact key,
            // not element_type. JsonMapper uses field names as they are written.
            return JsonMapper.ToJson(this);
        }
    }
}
