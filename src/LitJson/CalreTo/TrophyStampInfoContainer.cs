/*
TrophyStampInfoContainer.cs
*/

namespace LitJson.CalreTo
{
    /// <summary>
    /// TrophyStampInfoContainer
    /// </summary>
    public class TrophyStampInfoContainer
    {
        /// <summary>
        /// Public snake_case fields whose names are the JSON keys, because JsonMapper maps public
        /// fields by name.
        /// </summary>
        public int trophy_stamp_id;
        public string bundle;
        public int max_step;
        public int max_page;
        public string start_date;
        public string end_date;
        public int page;
        public int step;
        public int is_receive;

        public TrophyStampRewardContainer[] reward_list;

        /// <summary>
        /// To the json.
        /// </summary>
        /// <returns>The json.</returns>
        public string ToJson()
        {
            // Serializes every public field through reflection, reward_list included, so renaming
            // a field changes its key in GetTrophyStampResponse.ToString output.
            return JsonMapper.ToJson(this);
        }
    }
}
