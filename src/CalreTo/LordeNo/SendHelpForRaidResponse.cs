/*
 * Carries a response's rescode and num_send count, writes them back as a two-key JSON object in
 * ToString, and builds instances from JSON text or JsonData.
 */
namespace CalreTo.LordeNo
{
	public class SendHelpForRaidResponse
	{
	#region Properties
		public int Rescode { get; set; }
		public int NumSend { get; set; }
	#endregion

	#region Methods
		public SendHelpForRaidResponse()
		{
		}

		public override string ToString()
		{
			string[] targets =
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"num_send\":" + JsonExtensions.ToJson(NumSend),
			};

			return "{" + string.Join(",", targets) + "}";
		}

		public static SendHelpForRaidResponse Parse(string json)
		{
			// The text is parsed to JsonData first, so both overloads share one construction path.
			return Parse(LitJson.JsonMapper.ToObject(json));
		}

		public static SendHelpForRaidResponse Parse(LitJson.JsonData jsonData)
		{
			return jsonData.Create<SendHelpForRaidResponse>();
		}
	#endregion
	}
}
