/*
 * Holds only the rescode of the UseGvgSkill reply; text is parsed to JsonData before Create, and
 * ToString gives back a one-field JSON object.
 */
using LitJson;

namespace CalreTo.LordeNo
{
	public class UseGvgSkillResponse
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

		public static UseGvgSkillResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static UseGvgSkillResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (UseGvgSkillResponse)null);
		}
	}
}
