/*
 * Holds a tower-treasure reply: a result code, user base entries and reward entries. It is read
 * from JSON text or a JsonData tree, and ToString emits the same three keys as one JSON object
 * string.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class GetTowerTreasureResponse
	{
        public int Rescode { get; set; }
		/// <summary>
		/// ユーザーベース情報
		/// </summary>
		public List<LitJson.CalreTo.UserBaseContainer> UserBase { get; set; }
		/// <summary>
		/// 報酬リスト詳細
		/// </summary>
		public List<LitJson.CalreTo.PresentContainer> RewardList { get; set; }

		public override string ToString ()
		{
			// Both lists must be non-null for their Select calls. Each list becomes a JSON array,
			// so an empty list yields [].
			string[] result = new string[]{
				"\"rescode\":" + Rescode.ToJson(),
				"\"user_base\":[" + string.Join(",", UserBase.Select(i=>i.ToJson()).ToArray()) + "]",
				"\"reward_list\":[" + string.Join(",", RewardList.Select(i=>i.ToJson()).ToArray()) + "]"
			};

			return "{" + string.Join(",", result) + "}";
		}

		public static GetTowerTreasureResponse Parse (string json)
		{
			// Parses the text into JsonData before mapping, so both overloads share one mapping
			// path.
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetTowerTreasureResponse Parse (JsonData jsonData)
		{
			return jsonData.Create<GetTowerTreasureResponse>();
		}
	}
}
