/*
 * Holds the chat list returned after a sparring chat is sent; Parse builds it from JSON, and
 * ToString renders it back to a JSON object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class SendSparringChatResponse
	{
		public int Rescode { get; set; }
		
		public List<ChatContainer> ChatList { get; set; }
		
		public int ChatCount { get; set; }
		
		override public string ToString()
		{
			var vars = new string[] {
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"chat_list\":[" + String.Join(",", ChatList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"chat_count\":" + JsonExtensions.ToJson(ChatCount)
			};
			return "{" + String.Join(",", vars) + "}";
		}
	
		public static SendSparringChatResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static SendSparringChatResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create<SendSparringChatResponse>(jsonData, null);
		}
	}
}
