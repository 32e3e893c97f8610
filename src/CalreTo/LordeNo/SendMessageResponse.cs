/*
 * Holds only a result code, written as {"rescode":X} by ToString and built from JSON by Parse.
 */
using LitJson;

namespace CalreTo.LordeNo
{
	public class SendMessageResponse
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

		/// <summary>
		/// Text is parsed by JsonMapper.ToObject before reaching Create.
		/// </summary>
		public static SendMessageResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static SendMessageResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (SendMessageResponse)null);
		}
	}
}
