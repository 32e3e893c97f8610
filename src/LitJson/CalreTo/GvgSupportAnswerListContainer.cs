namespace LitJson.CalreTo
{
    /// <summary>
    /// Container for data of a user that accepted player's request.
    /// </summary>
    public class GvgSupportAnswerListContainer
    {
        /// <summary>
        /// The user's ID.
        ///
        /// JSON: "user_id"
        /// </summary>
        /// <value>The user identifier.</value>
        public long user_id;

        /// <summary>
        /// Serializes this container to JSON.
        /// </summary>
        /// <returns>The JSON string.</returns>
        public string ToJson()
        {
            // The output has a single key, for example {"user_id":123}.
            return JsonMapper.ToJson(this);
        }
    }
}
