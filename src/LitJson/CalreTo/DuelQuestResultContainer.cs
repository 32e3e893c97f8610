namespace LitJson.CalreTo
{
    /// <summary>
    /// Data resulting from a win (or lose) action in a duel / "Dance versus" which can contain rewards.
    /// </summary>
    public class DuelQuestResultContainer
    {
        /// <summary>
        /// Whether the duel is part of an event duel.
        ///
        /// JSON: "is_event"
        /// </summary>
        /// <value><c>true</c> if this instance is event; otherwise, <c>false</c>.</value>
        public bool is_event;

        /// <summary>
        /// Number of ranks to upgrade the player.
        ///
        /// JSON: "up_rank"
        /// </summary>
        /// <value>The up rank.</value>
        public int up_rank;

        /// <summary>
        /// Current rank of the player.
        ///
        /// JSON: "current_rank"
        /// </summary>
        /// <value>The current rank.</value>
        public int current_rank;

        /// <summary>
        /// The best rank the player has ever possessed / reached.
        ///
        /// JSON: "best_rank"
        /// </summary>
        /// <value>The best rank.</value>
        public int best_rank;

        /// <summary>
        /// If the duel resulted in a max rank surpass / new duel rank highest rank record.
        /// 
        /// JSON: "new_record"
        /// </summary>
        /// <value><c>true</c> if new record; otherwise, <c>false</c>.</value>
        public bool new_record;

        /// <summary>
        /// Whether the request got a reward for winning a duel.
        ///
        /// JSON: "get_reward"
        /// </summary>
        /// <value><c>true</c> if get reward; otherwise, <c>false</c>.</value>
        public bool get_reward;

        /// <summary>
        /// Rewards for winning a duel.
        ///
        /// JSON: "reward"
        /// </summary>
        /// <value>The reward.</value>
        public PresentContainer[] reward;

        /// <summary>
        /// Reward text for the reward.
        ///
        /// JSON: "reward_str"
        /// </summary>
        /// <value>The reward.</value>
        public string reward_str;


        /// <summary>
        /// Base point for an event duel.
        ///
        /// JSON: "event_base_point"
        /// </summary>
        /// <value>The base point for event rank up duel.</value>
        public int event_base_point;

        /// <summary>
        /// Time bonus.
        ///
        /// JSON: "event_time_bonus"
        /// </summary>
        /// <value>The time bonus for event rank up duel.</value>
        public int event_time_bonus;

        /// <summary>
        /// Total event points of the duel.
        ///
        /// JSON: "event_total_point"
        /// </summary>
        /// <value>The total point.</value>
        public int event_total_point;

        /// <summary>
        /// Serializes this container to JSON.
        /// </summary>
        /// <returns>The JSON string.</returns>
        public string ToJson()
        {
            // The reward array is serialized by reflection along with the scalar fields.
            return JsonMapper.ToJson(this);
        }
    }
}
