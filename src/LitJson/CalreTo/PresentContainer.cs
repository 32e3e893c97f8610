namespace LitJson.CalreTo
{
	/// <summary>
	/// One present or reward entry (present box, login bonus, event and raid rewards).
	/// </summary>
	public class PresentContainer
	{
		public int present_id;
		public int present_type;
		public int present_send_type;
		public int contents_type;
		public int contents_id;
		public int item_id;
		public int card_id;
		public int amount;
		public int sub_param;
		public string name;
		public string unit_name;
		public string message_text;
		public long from_user_id;
		public string from_user_name;
		public string send_date;
		public long limit_time;
		public long time_ago;
		public int element_type;
		public int army_type;
		public int badge_id;
		public int badge_rarity;
		public int unique_rate;

		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}
