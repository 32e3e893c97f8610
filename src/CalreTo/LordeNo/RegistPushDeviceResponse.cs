/*
 * Carries a single result code, written as a one-key JSON object and read back through either
 * Parse overload.
 */
using LitJson;

namespace CalreTo.LordeNo
{
	public class RegistPushDeviceResponse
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
		/// Parses text via JsonMapper.ToObject, then reuses the JsonData overload.
		/// </summary>
		public static RegistPushDeviceResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static RegistPushDeviceResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (RegistPushDeviceResponse)null);
		}
	}
}
