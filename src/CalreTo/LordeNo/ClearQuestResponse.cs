namespace CalreTo.LordeNo
{
    using System.Collections.Generic;
    using System.Linq;
    using LitJson.CalreTo;

    /// <summary>
    /// Response to an action of clearing the quest / clear_quest.
    /// </summary>
    public class ClearQuestResponse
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
        /// Gets or sets the leveled up player data.
        ///
        /// JSON: "lv_up_user"
        /// </summary>
        /// <value>The leveled up player data.</value>
        public List<QuestLvUpUserContainer> LvUpUser { get; set; }

        /// <summary>
        /// Gets or sets the leveled up cards.
        ///
        /// JSON: "lv_up_card_list"
        /// </summary>
        /// <value>The cards that got leveled up.</value>
        public List<QuestLvUpCardContainer> LvUpCardList { get; set; }

        /// <summary>
        /// Gets or sets a list of leveled up decks.
        ///
        /// JSON: "lv_up_deck_list"
        /// </summary>
        /// <value>The list of leveled up decks.</value>
        public List<long> LvUpDeckList { get; set; }

        /// <summary>
        /// Gets or sets the timer bonus money.
        ///
        /// Client uses this value to award the player zeni/"money" during clear quest play through
        /// (with animation).
        ///
        /// JSON: "timebonus_money"
        /// </summary>
        /// <value>The timer bonus money.</value>
        public int TimebonusMoney { get; set; }

        /// <summary>
        /// Gets or sets the timer bonus orb.
        ///
        /// Client uses this value to award the player chroma orbs during clear quest play through
        /// (with animation).
        ///
        /// JSON "timebonus_orb"
        /// </summary>
        /// <value>The timer bonus orb.</value>
        public int TimebonusOrb { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ClearQuestResponse"/> presents a novel.
        ///
        /// JSON: "novel"
        /// </summary>
        /// <value><c>true</c> if novel; otherwise, <c>false</c>.</value>
        public bool Novel { get; set; }

        /// <summary>
        /// Gets or sets the novel identifier.
        ///
        /// JSON: "novel_id"
        /// </summary>
        /// <value>The novel identifier.</value>
        public string NovelId { get; set; }

        /// <summary>
        /// Gets or sets the player data.
        ///
        /// JSON: "user_base"
        /// </summary>
        /// <value>The user base.</value>
        public List<UserBaseContainer> UserBase { get; set; }

        /// <summary>
        /// Gets or sets the user card list.
        ///
        /// JSON: "user_card_list"
        /// </summary>
        /// <value>The user card list.</value>
        public List<UserDetailCardContainer> UserCardList { get; set; }

        /// <summary>
        /// Gets or sets the user deck list.
        ///
        /// JSON: "user_deck_list"
        /// </summary>
        /// <value>The user deck list.</value>
        public List<UserDeckContainer> UserDeckList { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the current quest ended into an Encount Raid.
        ///
        /// This is only set to 1 if an Encount Raid is "found". In other cases this value is 0.
        ///
        /// JSON: "is_encount_raid"
        /// </summary>
        /// <value>1 if an Encount Raid is "found", otherwise 0.</value>
        public int IsEncountRaid { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents the current <see cref="CalreTo.LordeNo.ClearQuestResponse" />.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents the current <see cref="CalreTo.LordeNo.ClearQuestResponse" />.</returns>
        public override string ToString()
        {
            // Builds one "key":value fragment per field, in the same order as the JSON reply, and
            // joins them with commas; rebuilding by hand rather than via JsonMapper keeps the
            // snake_case keys, since the properties here are PascalCase. Every list is
            // dereferenced with Select, so a list left null (for example when the reply omitted
            // it) makes this throw instead of printing an empty array. Each deck id in
            // lv_up_deck_list goes through ToString first, so it is written as a JSON string, not
            // a number: a deck id of 42 comes out as "42". The other list items use their own
            // ToJson, so each element is already a complete object.
            string[] serialized = new[] {
                "\"rescode\":" + Rescode.ToJson(),
                "\"lv_up_user\":[" +
                    string.Join(
                        ",",
                        LvUpUser
                            .Select(i => i.ToJson())
                            .ToArray()
                    ) +
                "]",
                "\"lv_up_card_list\":[" +
                    string.Join(
                        ",",
                        LvUpCardList
                            .Select(i => i.ToJson())
                            .ToArray()
                    ) +
                "]",
                "\"lv_up_deck_list\":[" +
                    string.Join(
                        ",",
                        LvUpDeckList
                            .Select(i => i.ToString().ToJson())
                            .ToArray()
                    ) +
                "]",
                "\"timebonus_money\":" + TimebonusMoney.ToJson(),
                "\"timebonus_orb\":" + TimebonusOrb.ToJson(),
                "\"novel\":" + Novel.ToJson(),
                "\"novel_id\":" + NovelId.ToJson(),
                "\"user_base\":[" +
                    string.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) +
                "]",
                "\"user_card_list\":[" +
                    string.Join(",", UserCardList.Select(i => i.ToJson()).ToArray()) +
                "]",
                "\"user_deck_list\":[" +
                    string.Join(",", UserDeckList.Select(i => i.ToJson()).ToArray()) +
                "]",
                "\"is_encount_raid\":" + IsEncountRaid.ToJson()
            };
            // The fragments carry no braces of their own, so the outer object is opened and closed
            // here; with all lists empty the output still has every key, for example
            // "lv_up_user":[].
            return "{" + string.Join(",", serialized) + "}";
        }

        /// <summary>
        /// Parses the specified json.
        /// </summary>
        /// <param name="json">Json.</param>
        public static ClearQuestResponse Parse(string json)
        {
            // The string is first turned into a LitJson tree, so malformed text fails inside
            // JsonMapper before any mapping onto this type happens.
            return Parse(LitJson.JsonMapper.ToObject(json));
        }

        /// <summary>
        /// Parses the specified jsonData.
        /// </summary>
        /// <returns>The parse.</returns>
        /// <param name="jsonData">Json data.</param>
        public static ClearQuestResponse Parse(LitJson.JsonData jsonData)
        {
            // The mapping from the JSON keys to these properties is done by JsonExtensions.Create;
            // this class only names the target type and passes null for its second argument.
            return JsonExtensions.Create<ClearQuestResponse>(jsonData, null);
        }
    }
}
