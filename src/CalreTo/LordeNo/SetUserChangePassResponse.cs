/*
 * Carries a result code and a ChangeLimit value kept as a string, serialised by ToString and
 * parsed from JSON text or a JsonData tree.
 */
using LitJson;

namespace CalreTo.LordeNo
{
	public class SetUserChangePassResponse
	{
		public int Rescode { get; set; }
		/// <summary>
		/// ChangeLimit is a string, so no numeric or date handling happens here.
		/// </summary>
		public string ChangeLimit { get; set; }

		public override string ToString()
		{
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"change_limit\":" + JsonExtensions.ToJson(ChangeLimit)
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static SetUserChangePassResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static SetUserChangePassResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (SetUserChangePassResponse)null);
		}
	}
}
