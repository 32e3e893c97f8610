/*
 * Adds a member's card id, cost and battle value, plus three leader values (left, right and rear),
 * to the partial clan member record as settable properties.
 */
namespace LitJson.CalreTo
{
    public partial class ClanMemberContainer
    {
        public int           card_id        { get; set; }
        public int           card_cost      { get; set; }
        public int           card_battle_param { get; set; }
        public int           leader_left    { get; set; }
        public int           leader_right   { get; set; }
        public int           leader_rear    { get; set; }
    }
}
