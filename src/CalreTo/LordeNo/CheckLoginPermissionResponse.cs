/*
 * Carries only a result code: Parse reads it from JSON text or a LitJson tree via
 * JsonExtensions.Create, and ToString writes it back under rescode.
 */
using LitJson;

namespace CalreTo.LordeNo
{
	public class CheckLoginPermissionResponse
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

		public static CheckLoginPermissionResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static CheckLoginPermissionResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (CheckLoginPermissionResponse)null);
		}
	}
}
