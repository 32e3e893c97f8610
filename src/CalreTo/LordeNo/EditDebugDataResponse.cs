/*
 * Holds only the result code of a debug data edit reply; ToString emits {"rescode":n}, and Parse
 * goes from text through JsonData to the object.
 */
using LitJson;

namespace CalreTo.LordeNo
{
	public class EditDebugDataResponse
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

		public static EditDebugDataResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static EditDebugDataResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (EditDebugDataResponse)null);
		}
	}
}
