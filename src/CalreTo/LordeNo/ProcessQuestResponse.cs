/*
 * Carries only a result code: Parse maps JSON text into an instance through JsonData and Create,
 * and ToString writes it back under a single "rescode" key.
 */
using LitJson;

namespace CalreTo.LordeNo
{
	public class ProcessQuestResponse
	{
		public int Rescode { get; set; }

		public override string ToString()
		{
	        var outputs = new string[]{
				                    "\"rescode\":" + Rescode.ToJson(),
					            };

	        return "{" + string.Join(",", outputs) + "}";
		}

		public static ProcessQuestResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static ProcessQuestResponse Parse(JsonData jsonData)
		{
			return jsonData.Create(null as ProcessQuestResponse);
		}
	}
}
