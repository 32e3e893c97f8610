namespace CalreTo.LordeNo
{
    using System.Collections.Generic;
    using System.Linq;
    using LitJson.CalreTo;

    /// <summary>
    /// A response to a tower battle successfully clearing.
    /// </summary>
    public class TowerClearQuestResponse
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
        /// Gets or sets the tower quest result.
        ///
        /// JSON: "tower_quest_result"
        /// </summary>
        /// <value>The tower quest result.</value>
        public List<TowerQuestResultContainer> TowerQuestResult { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents the current <see cref="CalreTo.LordeNo.TowerClearQuestResponse" />.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents the current <see cref="CalreTo.LordeNo.TowerClearQuestResponse" />.</returns>
        public override string ToString()
        {
            // A null TowerQuestResult throws; an empty list prints as "tower_quest_result":[].
            string[] serialized = new[] {
                "\"rescode\":" + Rescode.ToJson(),
                "\"tower_quest_result\":[" +
                    string.Join(",", TowerQuestResult.Select(i => i.ToJson()).ToArray()) + "]"
            };
            // Adds the outer braces around the comma-joined fragments.
            return "{" + string.Join(",", serialized) + "}";
        }

        /// <summary>
        /// Parses the specified json.
        /// </summary>
        /// <param name="json">Json.</param>
        public static TowerClearQuestResponse Parse(string json)
        {
            // Parsing happens in two steps: text to a JsonData tree, then the tree to this type.
            return Parse(LitJson.JsonMapper.ToObject(json));
        }

        /// <summary>
        /// Parses the specified jsonData.
        /// </summary>
        /// <returns>The parse.</returns>
        /// <param name="jsonData">Json data.</param>
        public static TowerClearQuestResponse Parse(LitJson.JsonData jsonData)
        {
            // Mapping is left to JsonExtensions.Create, with null as its second argument.
            return JsonExtensions.Create<TowerClearQuestResponse>(jsonData, null);
        }
    }
}
