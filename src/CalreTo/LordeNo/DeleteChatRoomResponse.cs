/*
 * Wraps only a result code for a chat room deletion reply. ToString writes it as {"rescode":n},
 * and JsonExtensions.Create reads it back.
 */
using LitJson;

namespace CalreTo.LordeNo
{
	public class DeleteChatRoomResponse
	{
		public int Rescode { get; set; }

		public override string ToString()
		{
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode)
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static DeleteChatRoomResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static DeleteChatRoomResponse Parse(JsonData jsonData)
		{
			// The cast null supplies the target type to the call.
			return JsonExtensions.Create(jsonData, (DeleteChatRoomResponse)null);
		}
	}
}
