/*
 * Holds a result code and a previous rank from a JSON reply. Parse converts the text to JsonData
 * and then to an instance through Create, and ToString writes both back as "rescode" and
 * "prev_rank".
 */
using LitJson;

namespace CalreTo.LordeNo
{
	public class UpdateClanPrevRankResponse
	{
		public int Rescode { get; set; }

		public int PrevRank { get; set; }

		public override string ToString()
		{
	        var outputs = new string[]{
				                    "\"rescode\":" + Rescode.ToJson(),
				                    "\"prev_rank\":" + PrevRank.ToJson(),
					            };

	        return "{" + string.Join(",", outputs) + "}";
		}

		public static UpdateClanPrevRankResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static UpdateClanPrevRankResponse Parse(JsonData jsonData)
		{
			return jsonData.Create(null as UpdateClanPrevRankResponse);
		}
	}
}
