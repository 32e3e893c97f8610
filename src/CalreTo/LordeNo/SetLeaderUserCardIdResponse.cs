/*
 * Holds a result code and a leader card id: Parse maps JSON text through a JsonData tree into an
 * instance, and ToString writes the two integers under "rescode" and "leader_card_id".
 */
using LitJson;

namespace CalreTo.LordeNo
{
	public class SetLeaderUserCardIdResponse
	{
		public int Rescode { get; set; }

		public int LeaderCardId { get; set; }

		public override string ToString()
		{
	        var outputs = new string[]{
				                    "\"rescode\":" + Rescode.ToJson(),
				                    "\"leader_card_id\":" + LeaderCardId.ToJson(),
					            };

	        return "{" + string.Join(",", outputs) + "}";
		}

		public static SetLeaderUserCardIdResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static SetLeaderUserCardIdResponse Parse(JsonData jsonData)
		{
			return jsonData.Create(null as SetLeaderUserCardIdResponse);
		}
	}
}
