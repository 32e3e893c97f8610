/*
 * Holds a response made of a result code, a list of chat entries, their count and an error
 * message. ToString writes these fields out as a JSON object with snake_case keys. Parse turns
 * JSON text into JsonData and then builds an instance through JsonExtensions.Create.
 */
using LitJson;
using LitJson.CalreTo;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.LordeNo
{
	public class SendChatResponse
	{
		public int Rescode
		{
			get;
			set;
		}
		public List<ChatContainer> ChatList
		{
			get;
			set;
		}
		public int ChatCount
		{
			get;
			set;
		}
		public string ErrorMsg
		{
			get;
			set;
		}
		public override string ToString()
		{
			List<string> list = new List<string>();
			list.Add("\"rescode\":" + JsonExtensions.ToJson(this.Rescode));
			// Each entry writes its own JSON, and the results are joined into an array, so an
			// empty list gives "chat_list":[]. ChatList must not be null, because Select throws on
			// a null source.
			list.Add("\"chat_list\":[" + string.Join(",", this.ChatList.Select(delegate(ChatContainer i)
			{
				return i.ToJson();
			}).ToArray<string>()) + "]");
			list.Add("\"chat_count\":" + JsonExtensions.ToJson(this.ChatCount));
			list.Add("\"error_msg\":" + JsonExtensions.ToJson(this.ErrorMsg));
			return "{" + string.Join(",", list.ToArray()) + "}";
		}
		public static SendChatResponse Parse(string json)
		{
			// LitJson parses the text first, and the JsonData overload does the mapping.
			return SendChatResponse.Parse(JsonMapper.ToObject(json));
		}
		public static SendChatResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create<SendChatResponse>(jsonData, null);
		}
	}
}
