/*
 * Adds guild fields to the inherited user list fields: job, contribution points and rank, totals,
 * join duration and a defender flag. The whole object serializes with JsonMapper.
 */
using System;
using LitJson;

namespace LitJson.CalreTo
{
    public partial class ClanMemberContainer : UserListContainer
    {
        public Int32 job_id;
        public Int32 cont_point;
        public Int32 cont_order;
        public Int64 total_clan_point;
        public Int64 total_equip_point;
        public Int32 total_battle_param;
        public Int32 joined_date;          // 入団からの経過
        public Int32 is_defender;

        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }
    }
}
