/*
 * Wraps just a result code: Parse turns JSON text into JsonData and then into an instance through
 * Create, and ToString writes the code back under "rescode".
 */
using LitJson;

namespace CalreTo.LordeNo
{
	public class RegistFavoriteStampResponse
	{
		public int Rescode { get; set; }

		public override string ToString()
		{
	        var outputs = new string[]{
				                    "\"rescode\":" + Rescode.ToJson(),
					            };

	        return "{" + string.Join(",", outputs) + "}";
		}

		public static RegistFavoriteStampResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static RegistFavoriteStampResponse Parse(JsonData jsonData)
		{
			return jsonData.Create(null as RegistFavoriteStampResponse);
		}
	}
}
