/*
 * Holds a result code and a leader card id from a JSON reply. Parse goes through JsonData and
 * Create, and ToString writes both integers back as "rescode" and "leader_card_id", the same
 * output shape as SetLeaderUserCardIdResponse.
 */
using LitJson;

namespace CalreTo.LordeNo
{
	public class SetLeaderUserCardIdExResponse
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

		public static SetLeaderUserCardIdExResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static SetLeaderUserCardIdExResponse Parse(JsonData jsonData)
		{
			return jsonData.Create(null as SetLeaderUserCardIdExResponse);
		}
	}
}
