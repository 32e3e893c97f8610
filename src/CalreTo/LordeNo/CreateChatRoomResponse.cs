/*
 * Maps a chat room creation reply, with its result code, room list and error message, between JSON
 * and objects. ToString builds the JSON text by hand, and both Parse overloads end in
 * JsonExtensions.Create.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class CreateChatRoomResponse
	{
		public int Rescode { get; set; }
		public List<ChatRoomContainer> Room { get; set; }
		public string ErrorMsg { get; set; }

		public override string ToString()
		{
			// Room must not be null here, because Select throws on a null source.
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"room\":[" + string.Join(",", Room.Select(i => i.ToJson()).ToArray()) + "]",
				"\"error_msg\":" + JsonExtensions.ToJson(ErrorMsg)
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static CreateChatRoomResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static CreateChatRoomResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (CreateChatRoomResponse)null);
		}
	}
}
