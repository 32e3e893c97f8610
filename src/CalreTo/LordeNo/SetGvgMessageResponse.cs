/*
 * Holds just a result code, with ToString producing a one-key JSON object and Parse reading one.
 */
using LitJson;

namespace CalreTo.LordeNo
{
	public class SetGvgMessageResponse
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

		public static SetGvgMessageResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		/// <summary>
		/// Returns the instance JsonExtensions.Create builds for this class.
		/// </summary>
		public static SetGvgMessageResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (SetGvgMessageResponse)null);
		}
	}
}
