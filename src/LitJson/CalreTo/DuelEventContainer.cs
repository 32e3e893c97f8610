/*
 * Holds duel event data, namely ranking, rate, points, element up and down modifiers, rewards and
 * defense results, and maps it to JSON with LitJson's JsonMapper.
 */
namespace LitJson.CalreTo
{
	public class DuelEventContainer
	{
		public bool is_event;
		public int duel_ranking_id;
		public int ranking;
		public int rate;
		public int point;
		public int up_element_type;
		public float up_element_value;
		public int down_element_type;
		public float down_element_value;
		public DuelEventPointRewardContainer[] get_reward_list;
		public bool is_def_popup;
		public int def_win_count;
		public int def_kill_count;
		public int def_win_point;
		public int def_kill_point;
		public int def_total_point;
		public string date_info;
		
		public DuelEventContainer Clone()
		{
			// MemberwiseClone is shallow, so the clone shares the get_reward_list array with this
			// instance.
			return (DuelEventContainer)this.MemberwiseClone();
			
		}
		public string ToJson()
		{
			return JsonMapper.ToJson( this );
		}
	}
	
}
