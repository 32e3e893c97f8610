/*
 * One guild battle map element mapped from JSON; ToJson writes it back with JsonMapper.
 * GuildBattleNode treats clan_id -1 as neutral, owner_card_id -1 as no owner card, and element IDs
 * 1 and 11 as headquarters.
 */
namespace LitJson.CalreTo
{
    public class GvgMapElementContainer
    {
        public long element_id;
        public long clan_id;
        public int maxhp;
        public int hp;
        public int maxdp;
        public int dp;
        public long owner_user_id;
        public string owner_user_name;
        public int owner_card_id;
        public int upgrade_level;
        public int quest_id;
        public int state;
        public int shelter;
        public short event_id;
        public long[] connect;
        public GvgMapAttackContainer[] attackStatus;

        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }
    }
}
