/*
 * Maps one message entry by field name through LitJson, in both directions.
 */
namespace LitJson.CalreTo
{
	/// <summary>
	/// One message of the message box.
	/// </summary>
	public class MessageContainer
	{
		public long message_id;
		public int message_type;
		public string title;
		public int status;
		public int is_new;
		public long time_ago;
		public int leader_card_id;
		public int elementType;
		public int army_type;
		public int upgrade_level;

		public static MessageContainer Parse(JsonData jsonData)
		{
			// Round-trips through JSON text: the JsonData is written out and read back as a
			// MessageContainer, so keys match fields by name.
			return JsonMapper.ToObject<MessageContainer>(jsonData.ToJson());
		}

		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}
