/*
 * Carries a result code plus AddWin and AddLose values from JSON. Parse goes through JsonData and
 * Create, and ToString writes the three integers under "rescode", "add_win" and "add_lose", in
 * that order.
 */
using LitJson;

namespace CalreTo.LordeNo
{
	public class UpdateClanWinloseResponse
	{
		public int Rescode { get; set; }

		public int AddWin { get; set; }

		public int AddLose { get; set; }

		public override string ToString()
		{
	        var outputs = new string[]{
				                    "\"rescode\":" + Rescode.ToJson(),
				                    "\"add_win\":" + AddWin.ToJson(),
				                    "\"add_lose\":" + AddLose.ToJson(),
					            };

	        return "{" + string.Join(",", outputs) + "}";
		}

		public static UpdateClanWinloseResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static UpdateClanWinloseResponse Parse(JsonData jsonData)
		{
			return jsonData.Create(null as UpdateClanWinloseResponse);
		}
	}
}
