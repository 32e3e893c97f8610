/*
 * Carries a result code plus LockTime and UnlockTime as longs, converting them to and from a
 * three-key JSON object.
 */
using LitJson;

namespace CalreTo.LordeNo
{
	public class SendMessageToGuildMemberResponse
	{
		public int Rescode { get; set; }
		public long LockTime { get; set; }
		public long UnlockTime { get; set; }

		public override string ToString()
		{
			// Both times are passed as long values to JsonExtensions.ToJson; no conversion or
			// formatting is done here.
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"lock_time\":" + JsonExtensions.ToJson(LockTime),
				"\"unlock_time\":" + JsonExtensions.ToJson(UnlockTime)
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static SendMessageToGuildMemberResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static SendMessageToGuildMemberResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (SendMessageToGuildMemberResponse)null);
		}
	}
}
