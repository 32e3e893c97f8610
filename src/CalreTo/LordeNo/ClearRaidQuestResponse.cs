namespace CalreTo.LordeNo
{
    using System.Collections.Generic;
    using System.Linq;
    using LitJson.CalreTo;

    /// <summary>
    /// Response to an action of clearing the raid quest / clear_raid_quest.
    /// </summary>
    public class ClearRaidQuestResponse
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
        /// Gets or sets raid rescode.
        ///
        /// JSON: "raid_rescode"
        /// </summary>
        /// <value>The raid rescode.</value>
        public int RaidRescode { get; set; }

        /// <summary>
        /// Gets or sets the user data that leveled up.
        ///
        /// JSON: "lv_up_user"
        /// </summary>
        /// <value>The user data that leveled up.</value>
        public List<QuestLvUpUserContainer> LvUpUser { get; set; }

        /// <summary>
        /// Gets or sets the cards that leveled up.
        ///
        /// JSON: "lv_up_card_list"
        /// </summary>
        /// <value>The cards that leveled up.</value>
        public List<QuestLvUpCardContainer> LvUpCardList { get; set; }

        /// <summary>
        /// Gets or sets the decks that leveled up.
        ///
        /// JSON: "lv_up_deck_list"
        /// </summary>
        /// <value>The decks that leveled up.</value>
        public List<long> LvUpDeckList { get; set; }

        /// <summary>
        /// Gets or sets the timer bonus money.
        ///
        /// Client uses this value to award the player zeni/"money" during raid quest play through
        /// (with animation).
        ///
        /// JSON: "timebonus_money"
        /// </summary>
        /// <value>The timebonus money.</value>
        public int TimebonusMoney { get; set; }

        /// <summary>
        /// Gets or sets the timer bonus orb.
        ///
        /// Client uses this value to award the player chroma orbs during raid quest play through
        /// (with animation).
        ///
        /// JSON: "timebonus_orb"
        /// </summary>
        /// <value>The timebonus orb.</value>
        public int TimebonusOrb { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ClearRaidQuestResponse"/> presents a novel.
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
        /// Gets or sets the user data.
        ///
        /// JSON: "user_base"
        /// </summary>
        /// <value>The user data.</value>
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
        /// Returns a <see cref="System.String" /> that represents the current <see cref="CalreTo.LordeNo.ClearRaidQuestResponse" />.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents the current <see cref="CalreTo.LordeNo.ClearRaidQuestResponse" />.</returns>
        public override string ToString()
        {
            // Same layout as the clear_quest reply, with raid_rescode added straight after rescode
            // and no is_encount_raid key. The key order follows this array. Any null list throws
            // here, and the deck ids in lv_up_deck_list are written as quoted strings.
            string[] serialized = new[] {
                "\"rescode\":" + Rescode.ToJson(),
                "\"raid_rescode\":" + RaidRescode.ToJson(),
                "\"lv_up_user\":[" + string.Join(",", LvUpUser.Select(i => i.ToJson()).ToArray()) + "]",
                "\"lv_up_card_list\":[" +
                    string.Join(",", LvUpCardList.Select(i => i.ToJson()).ToArray()) +
                "]",
                "\"lv_up_deck_list\":[" +
                    string.Join(",", LvUpDeckList.Select(i => i.ToString().ToJson()).ToArray()) +
                "]",
                "\"timebonus_money\":" + TimebonusMoney.ToJson(),
                "\"timebonus_orb\":" + TimebonusOrb.ToJson(),
                "\"novel\":" + Novel.ToJson(),
                "\"novel_id\":" + NovelId.ToJson(),
                "\"user_base\":[" + string.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]",
                "\"user_card_list\":[" +
                    string.Join(",", UserCardList.Select(i => i.ToJson()).ToArray()) +
                "]",
                "\"user_deck_list\":[" +
                    string.Join(",", UserDeckList.Select(i => i.ToJson()).ToArray()) +
                "]"
            };
            // The fragments carry no braces, so the outer object is added here; empty lists still
            // print as [] under their key.
            return "{" + string.Join(",", serialized) + "}";
        }

        /// <summary>
        /// Parses the specified json.
        /// </summary>
        /// <param name="json">Json.</param>
        public static ClearRaidQuestResponse Parse(string json)
        {
            // Malformed text fails in JsonMapper.ToObject, before the tree reaches the JsonData
            // overload.
            return Parse(LitJson.JsonMapper.ToObject(json));
        }

        /// <summary>
        /// Parses the specified jsonData.
        /// </summary>
        /// <returns>The parse.</returns>
        /// <param name="jsonData">Json data.</param>
        public static ClearRaidQuestResponse Parse(LitJson.JsonData jsonData)
        {
            // The key-to-property mapping lives in JsonExtensions.Create, and null is passed as
            // its second argument.
            return JsonExtensions.Create<ClearRaidQuestResponse>(jsonData, null);
        }
    }
}
