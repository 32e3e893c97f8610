/*
 * Maps a chat room listing reply, a result code and chat room entries, between JSON and objects;
 * Parse accepts raw text or a parsed JsonData tree.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class GetChatRoomResponse
	{
		public int Rescode { get; set; }
		public List<ChatRoomContainer> ChatList { get; set; }

		public override string ToString()
		{
			// Two chat rooms give "chat_list":[a,b], and none gives [].
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"chat_list\":[" + string.Join(",", ChatList.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static GetChatRoomResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetChatRoomResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (GetChatRoomResponse)null);
		}
	}
}
