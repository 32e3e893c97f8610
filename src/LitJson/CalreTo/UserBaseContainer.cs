/*
 * Holds a user's account data as public fields that LitJson's JsonMapper reads and writes by field
 * name. ToJson turns the whole object into one JSON string. The class does no validation and keeps
 * no links between its fields.
 */
using System;

using UnityEngine;

namespace LitJson.CalreTo {
public class UserBaseContainer
{
    public Int64 user_id;
    public Int64 disp_id;
    public Int32 leader_card_id;
    public Int32 upgrade_level;
    public Int32 support_card_id;
    public Int32 gvg_support_card_id;
    public Int32 rank;
    public string name;
    public string profile;
    public Int64 clan_id;
    public string clan_name;
    public Int32 is_clan_master;

    /// <summary>
    /// Current values and their limits come in pairs here and below, and nothing in this class
    /// keeps a current value within its maximum.
    /// </summary>
    public Int32 ap;
    public Int32 max_ap;

    public float hp;
    public float max_hp;

    public Int32 comp_recovery_time;
    public Int32 recovery_time;

    public Int32 exp;
    public Int32 next_exp;

    public Int32 juel;
    public Int32 money;
    public Int32 orb;
    public Int32 medal;
    public Int32 d_ticket;
    public Int32 t_ticket;

    public Int32 gvg_deck_no;
    public string gvg_message;
    public Int32 duel_deck_no;

    public Int32 current_country_id;
    public Int32 current_area_id;

    public Int64 leader_user_card_id;
    public Int64 support_user_card_id;
    public Int64 gvg_support_user_card_id;
    public Int32 user_emblem_id;

    public string regist_date;
    public Int32 play_day;

    public Int32 friend_count;
    public Int32 friend_count_max;
    public Int32 badge_count_max;
    /// <summary>
    /// int and Int32 are the same type in C#, so this field serialises like its neighbours.
    /// </summary>
    public int friend_count_max_ex;
    public Int32 badge_count_max_ex;
    public Int32 is_update_mission;
    public Int32[] comp_mission_group_ids;

    public Int32[] read_news_list;
    public Int32[] read_banner_list;
    public string[] limited_pay_list;

    public string campaign_stat;

    public Int32 is_beginner;
    public Int32 is_daily_drop_up;

    public Int32 message_limit_setting;

    public Int32 gacha_point;
    public string gacha_regist_date;

    public string ToJson()
    {
        // Every public field is written under its own name, so renaming a field changes its JSON
        // key.
        return JsonMapper.ToJson(this);
    }

}

} // LitJson.CalreTo
