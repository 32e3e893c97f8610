/*
 * Holds only a result code; ToString yields {"rescode":X} and Parse builds the object from JSON.
 */
using LitJson;

namespace CalreTo.LordeNo
{
	public class ReadMessageResponse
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

		public static ReadMessageResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		/// <summary>
		/// The result comes from JsonExtensions.Create for this class.
		/// </summary>
		public static ReadMessageResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (ReadMessageResponse)null);
		}
	}
}
