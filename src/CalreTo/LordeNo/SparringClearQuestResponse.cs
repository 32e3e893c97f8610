namespace CalreTo.LordeNo
{
    using System.Collections.Generic;
    using System.Linq;
    using LitJson.CalreTo;

    /// <summary>
    /// Response to an action of clearing the quest / clear_quest during ExBattle.
    /// </summary>
    public class SparringClearQuestResponse
    {
        /// <summary>
        /// Gets or sets the result code.
        ///
        /// Exact purpose unknown, but if 1, then some stuff in your response will be empty.
        ///
        /// JSON: "rescode"
        /// </summary>
        /// <value>The result code.</value>
        public int Rescode { get; set; }

        /// <summary>
        /// Gets or sets the duel quest result.
        ///
        /// JSON: "duel_quest_result"
        /// </summary>
        /// <value>The duel quest result.</value>
        public List<DuelQuestResultContainer> DuelQuestResult { get; set; }

        /// <summary>
        /// Gets or sets the list of chat messages.
        ///
        /// JSON: "chat_list"
        /// </summary>
        /// <value>The chat list.</value>
        public List<ChatContainer> ChatList { get; set; }

        /// <summary>
        /// Gets or sets the amount of chat messages.
        ///
        /// JSON: "chat_count"
        /// </summary>
        /// <value>The amount of chat messages.</value>
        public int ChatCount { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents the current <see cref="CalreTo.LordeNo.SparringClearQuestResponse" />.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents the current <see cref="CalreTo.LordeNo.SparringClearQuestResponse" />.</returns>
        public override string ToString()
        {
            // Writes the duel result and the chat data under the same keys that Parse reads. Both
            // lists are dereferenced directly, so a null one throws. ChatCount is written from its
            // own field and is never checked against ChatList.Count, so the two values can
            // disagree.
            string[] serialized = new[] {
                "\"rescode\":" + Rescode.ToJson(),
                "\"duel_quest_result\":[" +
                    string.Join(",", DuelQuestResult.Select(i => i.ToJson()).ToArray()) + "]",
                "\"chat_list\":[" +
                    string.Join(",", ChatList.Select(i => i.ToJson()).ToArray()) + "]",
                "\"chat_count\":" + ChatCount.ToJson()
            };
            // The fragments are joined with commas inside one pair of braces, keeping the array's
            // key order.
            return "{" + string.Join(",", serialized) + "}";
        }

        /// <summary>
        /// Parses the specified json.
        /// </summary>
        /// <param name="json">Json.</param>
        public static SparringClearQuestResponse Parse(string json)
        {
            // Malformed text fails while it is being turned into a JsonData tree, before mapping.
            return Parse(LitJson.JsonMapper.ToObject(json));
        }

        /// <summary>
        /// Parses the specified jsonData.
        /// </summary>
        /// <returns>The parse.</returns>
        /// <param name="jsonData">Json data.</param>
        public static SparringClearQuestResponse Parse(LitJson.JsonData jsonData)
        {
            // The JSON-to-property mapping is done by JsonExtensions.Create, with null passed in.
            return JsonExtensions.Create<SparringClearQuestResponse>(jsonData, null);
        }
    }
}
