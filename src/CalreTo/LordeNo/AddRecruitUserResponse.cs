/*
 * Carries only a result code: Parse builds it from JSON text or a LitJson tree through
 * JsonExtensions.Create, and ToString writes it back as a one-key JSON object.
 */
using LitJson;

namespace CalreTo.LordeNo
{
	public class AddRecruitUserResponse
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

		public static AddRecruitUserResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static AddRecruitUserResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (AddRecruitUserResponse)null);
		}
	}
}
