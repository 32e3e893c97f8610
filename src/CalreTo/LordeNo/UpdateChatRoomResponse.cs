/*
 * Carries a result code, an error message and a list of chat room containers. Parse goes from text
 * to JsonData to an instance, and ToString hand-writes the JSON object.
 */
using LitJson;
using LitJson.CalreTo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.LordeNo
{
	public class UpdateChatRoomResponse
	{
		public int Rescode { get; set; }

		public string ErrorMsg { get; set; }

		public List<ChatRoomContainer> Room { get; set; }

		public override String ToString()
		{
	        // Room is written as an array under "room", so a null Room throws from Select, while
	        // an empty one gives [].
	        var outputs = new string[]{
				                    "\"rescode\":" + Rescode.ToJson(),
				                    "\"error_msg\":" + ErrorMsg.ToJson(),
				                    "\"room\":" + '[' + String.Join(",", Room.Select(i => i.ToJson()).ToArray()) + ']',
					            };

	        return "{" + String.Join(",", outputs) + "}";
		}

		public static UpdateChatRoomResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static UpdateChatRoomResponse Parse(JsonData jsonData)
		{
			return jsonData.Create(null as UpdateChatRoomResponse);
		}
	}
}
