/*
 * Holds the server's answer to a single trophy reward claim: a result code, an error text, the
 * reward's name and detail text, the player's HP after the grant and the refreshed trophy list.
 * ToString writes these back out as JSON, and the two Parse overloads rebuild an instance from
 * JSON text or from already parsed JsonData.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;
using CalreTo;

namespace CalreTo.LordeNo
{
	/// <summary>
	/// get_user_trophy_rewardレスポンス
	/// </summary>
	public class GetUserTrophyRewardResponse
	{
		/// <summary>
		/// Rescode
		/// </summary>
		public int Rescode { get; set; }

		/// <summary>
		/// エラーメッセージ
		/// </summary>
		public string ErrorMassage { get; set; }

		/// <summary>
		/// 報酬名
		/// </summary>
		public string RewardName { get; set; }

		/// <summary>
		/// 報酬詳細メッセージ
		/// </summary>
		public string RewardMassage { get; set; }

		/// <summary>
		/// 現在付与HP
		/// </summary>
		public int AfterHp { get; set; }

		/// <summary>
		/// トロフィー情報リスト
		/// </summary>
		public List<UserTrophyContainer> TrophyList { get; set; }

		/// <summary>
		/// ToString
		/// </summary>
		public override string ToString()
		{
			// Builds the JSON by hand, one "key":value pair per property, with snake_case keys;
			// trophy_list becomes an array of each element's own ToJson output.
			return "{" +
			string.Join(",", new []{
				"\"rescode\":" + JsonExtensions.ToJson(this.Rescode),
				"\"error_massage\":" + JsonExtensions.ToJson(this.ErrorMassage),
				"\"reward_name\":" + JsonExtensions.ToJson(this.RewardName),
				"\"reward_massage\":" + JsonExtensions.ToJson(this.RewardMassage),
				"\"after_hp\":" + JsonExtensions.ToJson(this.AfterHp),
				"\"trophy_list\":[" + string.Join(",", this.TrophyList.Select(i => i.ToJson()).ToArray()) + "]",
			}) + "}";
		}

		/// <summary>
		/// 文字列からインスタンス作成
		/// </summary>
		public static GetUserTrophyRewardResponse Parse(string json)
		{
			// Parses the text with LitJson first, then hands the tree to the JsonData overload.
			return GetUserTrophyRewardResponse.Parse(JsonMapper.ToObject(json));
		}

		/// <summary>
		/// JsonDataからインスタンス作成
		/// </summary>
		public static GetUserTrophyRewardResponse Parse(JsonData jsonData)
		{
			// The null cast only chooses the target type for the generic Create extension.
			return jsonData.Create((GetUserTrophyRewardResponse)null);
		}
	}
}
