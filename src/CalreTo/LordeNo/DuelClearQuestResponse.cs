namespace CalreTo.LordeNo
{
    using System.Collections.Generic;
    using System.Linq;
    using LitJson.CalreTo;

    /// <summary>
    /// A response to a duel successfully clearing
    /// </summary>
    public class DuelClearQuestResponse
    {
        /// <summary>
        /// Gets or sets the result code.
        ///
        /// Exact purpose unknown.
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
        /// Returns a <see cref="System.String" /> that represents the current <see cref="CalreTo.LordeNo.DuelClearQuestResponse" />.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents the current <see cref="CalreTo.LordeNo.DuelClearQuestResponse" />.</returns>
        public override string ToString()
        {
            // DuelQuestResult is dereferenced with no null check, so a reply without
            // duel_quest_result throws here. With an empty list it prints "duel_quest_result":[].
            string[] serialized = new[] {
                "\"rescode\":" + Rescode.ToJson(),
                "\"duel_quest_result\":[" +
                    string.Join(",", DuelQuestResult.Select(i => i.ToJson()).ToArray()) + "]"
            };
            // Wraps the fragments in the outer braces, since none of them contain braces
            // themselves.
            return "{" + string.Join(",", serialized) + "}";
        }

        /// <summary>
        /// Parses the specified json.
        /// </summary>
        /// <param name="json">Json.</param>
        public static DuelClearQuestResponse Parse(string json)
        {
            // Invalid JSON text fails in ToObject before any mapping onto this type is tried.
            return Parse(LitJson.JsonMapper.ToObject(json));
        }

        /// <summary>
        /// Parses the specified jsonData.
        /// </summary>
        /// <returns>The parse.</returns>
        /// <param name="jsonData">Json data.</param>
        public static DuelClearQuestResponse Parse(LitJson.JsonData jsonData)
        {
            // The mapping is done by JsonExtensions.Create, with null as its second argument, like
            // the other responses.
            return JsonExtensions.Create<DuelClearQuestResponse>(jsonData, null);
        }
    }
}
