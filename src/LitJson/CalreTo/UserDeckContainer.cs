namespace LitJson.CalreTo
{
    /// <summary>
    /// Container representing a player's deck as of after something like a quest.
    /// </summary>
    public class UserDeckContainer
    {
        /// <summary>
        /// ID of the user.
        ///
        /// JSON: "user_id"
        /// </summary>
        /// <value>The user identifier.</value>
        public long user_id;

        /// <summary>
        /// ID of the deck.
        ///
        /// JSON: "deck_id"
        /// </summary>
        /// <value>The deck identifier.</value>
        public int deck_id;

        /// <summary>
        /// Position index in deck.
        ///
        /// JSON: "pos"
        /// </summary>
        /// <value>The position.</value>
        public int pos;

        /// <summary>
        /// ID of the Member Card in the deck. ID is of that from user card table.
        ///
        /// JSON: "user_card_id"
        /// </summary>
        /// <value>The user card identifier.</value>
        public long user_card_id;

        /// <summary>
        /// Whether the deck this container resides in is in use (1) or not (0).
        ///
        /// JSON: "is_active"
        /// </summary>
        /// <value>The is active.</value>
        public int is_active;

        /// <summary>
        /// Serializes this container to JSON.
        /// </summary>
        /// <returns>The JSON string.</returns>
        public string ToJson()
        {
            // JsonMapper writes these fields under their own names, so renaming a field changes
            // the key in the output.
            return JsonMapper.ToJson(this);
        }
    }
}
