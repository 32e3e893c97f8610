namespace LitJson.CalreTo
{
    /// <summary>
    /// Data container for player outcomes after a quest.
    /// </summary>
    public class QuestLvUpUserContainer
    {
        /// <summary>
        /// Amount of experienced gained.
        /// 
        /// JSON: "get_exp"
        /// </summary>
        /// <value>The get EXP.</value>
        public int get_exp;

        /// <summary>
        /// Player level after gaining experience.
        ///
        /// JSON: "after_lv"
        /// </summary>
        /// <value>The after lv.</value>
        public int after_lv;

        /// <summary>
        /// Maximum friend count before leveling up.
        ///
        /// JSON: "before_friend_max"
        /// </summary>
        /// <value>The before friend max.</value>
        public int before_friend_max;

        /// <summary>
        /// Maximum friend count after leveling up.
        ///
        /// JSON: "after_friend_max"
        /// </summary>
        /// <value>The after friend max.</value>
        public int after_friend_max;

        /// <summary>
        /// Amica EXP gained.
        ///
        /// JSON: "get_favorite_exp"
        /// </summary>
        /// <value>The get favorite EXP.</value>
        public int get_favorite_exp;

        /// <summary>
        /// Serializes this container to JSON.
        /// </summary>
        /// <returns>The JSON string.</returns>
        public string ToJson()
        {
            // JsonMapper writes the five fields with their snake_case names as keys.
            return JsonMapper.ToJson(this);
        }
    }
}
