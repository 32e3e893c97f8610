namespace CalreTo.LordeNo
{
    using LitJson.CalreTo;

    /// <summary>
    /// A response to sending a friend request to a user, by user ID.
    /// </summary>
    public class FriendRequestResponse
    {
        /// <summary>
        /// Gets or sets a result code.
        ///
        /// Exact purpose unknown.
        ///
        /// JSON: "rescode"
        /// </summary>
        /// <value>The rescode.</value>
        public int Rescode { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents the current <see cref="CalreTo.LordeNo.FriendRequestResponse" />.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents the current <see cref="CalreTo.LordeNo.FriendRequestResponse" />.</returns>
        public override string ToString()
        {
            // Has a single field, so the array holds one fragment and the join adds no commas.
            string[] serialized = new[] {
                "\"rescode\":" + Rescode.ToJson()
            };
            // With one fragment the result is {"rescode":N}, for example {"rescode":0}.
            return "{" + string.Join(",", serialized) + "}";
        }

        /// <summary>
        /// Parses the specified json.
        /// </summary>
        /// <param name="json">Json.</param>
        public static FriendRequestResponse Parse(string json)
        {
            // Parsing happens in two steps, text then tree; invalid text fails in the first.
            return Parse(LitJson.JsonMapper.ToObject(json));
        }

        /// <summary>
        /// Parses the specified jsonData.
        /// </summary>
        /// <returns>The parse.</returns>
        /// <param name="jsonData">Json data.</param>
        public static FriendRequestResponse Parse(LitJson.JsonData jsonData)
        {
            // Mapping is left to JsonExtensions.Create, with null as its second argument.
            return JsonExtensions.Create<FriendRequestResponse>(jsonData, null);
        }
    }
}
