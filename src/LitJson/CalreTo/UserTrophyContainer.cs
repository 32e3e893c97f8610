/*
 * A single trophy record as exchanged in JSON: its id, type and level, the progress value and
 * norm, the reward-taken flag, the reward details and the time fields. It is serialized with
 * LitJson's JsonMapper.
 */
using LitJson;

namespace LitJson.CalreTo{
  public class UserTrophyContainer : IJsonClass
  {
    public int record_id;
    public int record_type;
    public int record_level;
    public int pre_record_id;
    public int pre_record_level;
    public string name;
    public int norm;
    public int value;
    public int is_get_reward;
    public long start_date;
    public long end_date;
    public int contents_id;
    public int item_id;
    public int contents_type;
    public string reward_name;
    public string unit_name;
    public int amount;
    public int sub_param;
    public int is_special;
    public string description;
    public int monthly_id;
    public int monthly_limit_date;

    /// <summary>
    /// The public ToJson forwards to the explicit interface method, which serializes all public
    /// fields. GetUserTrophyRewardResponse.ToString uses it.
    /// </summary>
    public string ToJson(){ return ( ( IJsonClass )this ).ToJson ();}

    string IJsonClass.ToJson(){ return JsonMapper.ToJson(this); }
  }
}
