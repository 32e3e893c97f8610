/*
 * Carries only a result code: Parse builds it from JSON text or a LitJson tree via
 * JsonExtensions.Create, and ToString writes it back under the key rescode.
 */
using LitJson;

namespace CalreTo.LordeNo
{
	public class AnswerRecruitResponse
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

		public static AnswerRecruitResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static AnswerRecruitResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (AnswerRecruitResponse)null);
		}
	}
}
