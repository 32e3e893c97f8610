/*
 * Holds a single integer result code and converts it to and from JSON. ToString builds the
 * one-field JSON object by hand, and both Parse overloads end in JsonExtensions.Create: the string
 * overload first turns the text into LitJson JsonData. ChatContainer is a separate set of public
 * fields that serializes itself through JsonMapper.
 */
using System;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	/// <summary>CancelSparringResponse</summary>
	public class CancelSparringResponse
	{

		/// <summary>rescode</summary>
		public int Rescode
		{
			get;
			set;
		}

		#region member functions
		/// <summary>ToString</summary>
		public override string ToString()
		{
			// The array form lets more fields be joined with commas. With only one field, the
			// result is {"rescode":<value>}.
			string[] __lists = new string[]{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
			};
			return "{" + String.Join(",", __lists) + "}";
		}

		/// <summary>Parse</summary>
		public static CancelSparringResponse Parse(String json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		/// <summary>Parse</summary>
		public static CancelSparringResponse Parse(JsonData jsonData)
		{
			// The null cast passes no instance. It only carries the target type
			// CancelSparringResponse to Create.
			return JsonExtensions.Create(jsonData, (CancelSparringResponse)null);
		}
		#endregion

	} // class CancelSparringResponse

} // namespace

namespace LitJson.CalreTo
{
	public class ChatContainer
	{
		public long		chat_id;
		public long		user_id;
		public String	name;
		public int		leader_card_id;
		public int		leader_card_element_type;
		public int		leader_card_army_type;
		public int		upgrade_level;
		public String	message;
		public String	date;
		public String	limit;
		public long		time_ago;
		public long		time_limit;
		public int		chat_type;
		public int		is_limit;
		public int		is_limit2;
		public int		is_favorite_max;
		public String	stamp_name;
		/// <summary>
		/// JsonMapper writes the public fields above, under their own names.
		/// </summary>
		public string ToJson() { return JsonMapper.ToJson(this); }
    }
}
