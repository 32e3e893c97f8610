/*
 * Data record of one clan as the server sends it. Its snake_case public fields give the JSON key
 * names JsonMapper uses when reading or writing it.
 */
using System;
using LitJson;

namespace LitJson.CalreTo
{
    public class ClanContainer
    {
        public Int64 clan_id;
        public String name;
        public String profile;
        public String memo;
        public Int32 plan;
        public Int32 schedule;
        public Int32 add_limit;
        public String leader_user_name;
        public Int32 clan_area_id;
        public Int32 clan_rate;
        public Int32 prev_rank;
        public Int32 member_count;
        public Int32 win;
        public Int32 lose;
        public Int32 clan_emblem_id;
        public Int64 master_user_id;
        public Int32 master_card_id;
        public Int32 master_card_army;
        public Int32 master_card_element;
        public Int32 upgrade_level;

        public string ToJson()
        {
            // JsonMapper serializes the whole object, so each public field becomes a key.
            return JsonMapper.ToJson(this);
        }
    }
}
