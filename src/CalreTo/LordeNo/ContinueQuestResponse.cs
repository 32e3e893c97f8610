namespace CalreTo.LordeNo
{
    using LitJson.CalreTo;

    /// <summary>
    /// A response to a clear quest continue action.
    /// </summary>
    public class ContinueQuestResponse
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
        /// Gets or sets the number of Juels the player currently has.
        ///
        /// JSON: "juel"
        /// </summary>
        /// <value>The juel.</value>
        public int Juel { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents the current <see cref="CalreTo.LordeNo.ContinueQuestResponse" />.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents the current <see cref="CalreTo.LordeNo.ContinueQuestResponse" />.</returns>
        public override string ToString()
        {
            // Holds only scalars, so unlike the list-bearing responses this cannot throw on a null
            // list. The output is always exactly two keys: rescode, then juel.
            string[] serialized = new[] {
                "\"rescode\":" + Rescode.ToJson(),
                "\"juel\":" + Juel.ToJson()
            };
            // Wraps the two fragments in the outer braces.
            return "{" + string.Join(",", serialized) + "}";
        }

        /// <summary>
        /// Parses the specified json.
        /// </summary>
        /// <param name="json">Json.</param>
        public static ContinueQuestResponse Parse(string json)
        {
            // Malformed text fails in ToObject before reaching the JsonData overload.
            return Parse(LitJson.JsonMapper.ToObject(json));
        }

        /// <summary>
        /// Parses the specified jsonData.
        /// </summary>
        /// <returns>The parse.</returns>
        /// <param name="jsonData">Json data.</param>
        public static ContinueQuestResponse Parse(LitJson.JsonData jsonData)
        {
            // Same Create call as the other responses, with null passed in.
            return JsonExtensions.Create<ContinueQuestResponse>(jsonData, null);
        }
    }
}
