/*
 * Holds a result code and a long Cp read from JSON through JsonData and Create, and ToString
 * writes both fields back.
 */
using LitJson;

namespace CalreTo.LordeNo
{
	public class UpdateClanCpResponse
	{
		public int Rescode { get; set; }

		public long Cp { get; set; }

		public override string ToString()
		{
	        // Cp is first turned into its decimal text, for example 1234567890123, and that string
	        // is what ToJson encodes.
	        var outputs = new string[]{
				                    "\"rescode\":" + Rescode.ToJson(),
				                    "\"cp\":" + Cp.ToString().ToJson(),
					            };

	        return "{" + string.Join(",", outputs) + "}";
		}

		public static UpdateClanCpResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static UpdateClanCpResponse Parse(JsonData jsonData)
		{
			return jsonData.Create(null as UpdateClanCpResponse);
		}
	}
}
