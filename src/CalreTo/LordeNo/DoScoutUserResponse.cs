/*
 * Carries only the result code of a scout reply; ToString writes it as a one-key JSON object, and
 * Parse reads such text back.
 */
using LitJson;

namespace CalreTo.LordeNo
{
	public class DoScoutUserResponse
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

		public static DoScoutUserResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static DoScoutUserResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (DoScoutUserResponse)null);
		}
	}
}
