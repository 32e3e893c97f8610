/*
 * Wraps only a result code: Parse maps JSON text through JsonData into an instance, and ToString
 * writes it back as a single "rescode" key inside braces.
 */
using LitJson;

namespace CalreTo.LordeNo
{
	public class ExtendCardMaxResponse
	{
		public int Rescode { get; set; }

		public override string ToString()
		{
	        var outputs = new string[]{
				                    "\"rescode\":" + Rescode.ToJson(),
					            };

	        return "{" + string.Join(",", outputs) + "}";
		}

		public static ExtendCardMaxResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static ExtendCardMaxResponse Parse(JsonData jsonData)
		{
			return jsonData.Create(null as ExtendCardMaxResponse);
		}
	}
}
