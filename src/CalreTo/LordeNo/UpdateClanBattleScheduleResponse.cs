/*
 * Holds the rescode of the UpdateClanBattleSchedule reply; ToString writes it back as a one-field
 * JSON object, and both Parse forms build it from JSON text or from JsonData that is already
 * parsed.
 */
using LitJson;

namespace CalreTo.LordeNo
{
	public class UpdateClanBattleScheduleResponse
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

		public static UpdateClanBattleScheduleResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static UpdateClanBattleScheduleResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (UpdateClanBattleScheduleResponse)null);
		}
	}
}
