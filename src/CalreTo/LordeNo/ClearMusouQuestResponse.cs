namespace CalreTo.LordeNo
{
    using System.Collections.Generic;
    using System.Linq;
    using LitJson.CalreTo;

    /// <summary>
    /// A response to a musou quest successfully clearing
    /// </summary>
    public class ClearMusouQuestResponse
    {
        /// <summary>
        /// Gets or sets the result code.
        /// The exact purpose unknown, but is it 1, then some stuff in your response will be empty.
        ///
        /// JSON: "rescode"
        /// </summary>
        /// <value>The result code.</value>
        public int Rescode { get; set; }

        /// <summary>
        /// Gets or sets the musou rescode.
        ///
        /// JSON: "musou_rescode"
        /// </summary>
        /// <value>The musou rescode.</value>
        public int MusouRescode { get; set; }

        /// <summary>
        /// Gets or sets rarity bonus per clear check.
        ///
        /// JSON: "rare_bonus"
        /// </summary>
        /// <value>The rare bonus.</value>
        public int RareBonus { get; set; }

        /// <summary>
        /// Gets or sets the stage bonus per clear check.
        ///
        /// JSON: "stage_bonus"
        /// </summary>
        /// <value>The stage bonus.</value>
        public int StageBonus { get; set; }

        /// <summary>
        /// Gets or sets the amount of kills in the quest.
        ///
        /// JSON: "kill_count"
        /// </summary>
        /// <value>The kill count.</value>
        public int KillCount { get; set; }

        /// <summary>
        /// Gets or sets the player data.
        ///
        /// JSON: "user_base"
        /// </summary>
        /// <value>The user base.</value>
        public List<UserBaseContainer> UserBase { get; set; }

        /// <summary>
        /// Gets or sets the cards data.
        ///
        /// JSON: "user_card_list"
        /// </summary>
        /// <value>The user card list.</value>
        public List<UserDetailCardContainer> UserCardList { get; set; }

        /// <summary>
        /// Gets or sets the saved decks.
        ///
        /// JSON: "user_deck_list"
        /// </summary>
        /// <value>Saved user decks.</value>
        public List<UserDeckContainer> UserDeckList { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents the current <see cref="CalreTo.LordeNo.ClearMusouQuestResponse" />.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents the current <see cref="CalreTo.LordeNo.ClearMusouQuestResponse" />.</returns>
        public override string ToString()
        {
            // The five scalar counters are written first and the three lists last, each as a
            // bracketed array built from the items' own ToJson. A null list makes the Select call
            // throw rather than print [].
            string[] serialized = new[] {
                "\"rescode\":" + Rescode.ToJson(),
                "\"musou_rescode\":" + MusouRescode.ToJson(),
                "\"rare_bonus\":" + RareBonus.ToJson(),
                "\"stage_bonus\":" + StageBonus.ToJson(),
                "\"kill_count\":" + KillCount.ToJson(),
                "\"user_base\":[" + string.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]",
                "\"user_card_list\":[" +
                    string.Join(",", UserCardList.Select(i => i.ToJson()).ToArray()) +
                "]",
                "\"user_deck_list\":[" +
                    string.Join(",", UserDeckList.Select(i => i.ToJson()).ToArray()) +
                "]"
            };
            // Wraps the comma-joined fragments in the outer braces, since none of the fragments
            // include them.
            return "{" + string.Join(",", serialized) + "}";
        }

        /// <summary>
        /// Parses the specified json.
        /// </summary>
        /// <param name="json">Json.</param>
        public static ClearMusouQuestResponse Parse(string json)
        {
            // Parsing happens in two steps: text to a JsonData tree, then the tree to this type. A
            // syntax error surfaces in the first step.
            return Parse(LitJson.JsonMapper.ToObject(json));
        }

        /// <summary>
        /// Parses the specified jsonData.
        /// </summary>
        /// <returns>The parse.</returns>
        /// <param name="jsonData">Json data.</param>
        public static ClearMusouQuestResponse Parse(LitJson.JsonData jsonData)
        {
            // Same Create call as the other responses, with null as its second argument.
            return JsonExtensions.Create<ClearMusouQuestResponse>(jsonData, null);
        }
    }
}
