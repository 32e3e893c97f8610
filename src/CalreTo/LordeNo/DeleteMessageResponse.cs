/*
 * Maps a message deletion reply, a result code plus the message list, between JSON and objects;
 * the string Parse first turns the text into JsonData.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class DeleteMessageResponse
	{
		public int Rescode { get; set; }
		public List<MessageContainer> Messagelist { get; set; }

		public override string ToString()
		{
			// Each message is written with its own ToJson and joined by commas, so two entries
			// give [a,b].
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"messagelist\":[" + string.Join(",", Messagelist.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static DeleteMessageResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static DeleteMessageResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (DeleteMessageResponse)null);
		}
	}
}
