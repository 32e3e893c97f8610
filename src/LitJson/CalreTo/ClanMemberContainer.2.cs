namespace LitJson.CalreTo
{
    /// <summary>
    /// One member row as returned by the server; the sorts and node display read these fields.
    /// </summary>
    public class ClanMemberContainer
    {
        public long          user_id        { get; set; }
        public int           job_id         { get; set; }
        /// <summary>
        /// Compared with sign only, so a long difference cannot overflow the comparer result.
        /// </summary>
        public long          time_ago       { get; set; }
        public int           cont_point     { get; set; }
        public int           total_clan_point { get; set; }
        public int           total_equip_point { get; set; }
        public int           total_battle_param { get; set; }
        public int           card_id        { get; set; }
        public int           card_cost      { get; set; }
        public int           card_battle_param { get; set; }
        public int           rank           { get; set; }
        /// <summary>
        /// Compared by plain subtraction in the days sort; larger values sort first.
        /// </summary>
        public int           joined_date    { get; set; }
        public int           leader_left    { get; set; }
        public int           leader_right   { get; set; }
        public int           leader_rear    { get; set; }
    }
}
