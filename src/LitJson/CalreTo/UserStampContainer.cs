/*
 * Data for one stamp the user holds. JsonMapper maps the public fields to and from JSON, ToJson
 * serializes the instance, and GetStampListResponse.ToString joins those strings.
 */
namespace LitJson.CalreTo
{
	// ユーザーが所持するスタンプの情報
	public class UserStampContainer
	{
		public int stamp_id;
		public int stamp_type;
		public int rarity;
		public int card_id;
		public int norm;
		public string text;
		public string hint;
		public string command;
		public string image_name;
		/// <summary>
		/// PopupStamp's owned tab keeps a stamp only when exp is at least norm.
		/// </summary>
		public int exp;
		public int is_favorite;
		public int is_new;
		/// <summary>
		/// PopupStamp.StampSort treats -1 as "no usage count" and orders such stamps after stamps
		/// that have a count.
		/// </summary>
		public int used_num;
		
		public string ToJson ()
		{
			return JsonMapper.ToJson (this);
		}
	}
}
