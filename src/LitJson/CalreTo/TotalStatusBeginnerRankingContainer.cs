using LitJson;

namespace LitJson.CalreTo
{
	/// <summary>
	/// 総合ステータスランキング ユーザーデータコンテナクラス
	/// </summary>
	public class TotalStatusBeginnerRankingContainer : UserListContainer
	{
		/// <summary>
		/// クランID
		/// </summary>
		public long clan_id;
		
		/// <summary>
		/// クラン名
		/// </summary>
		public string clan_name;
		
		/// <summary>
		/// ランキング値
		/// </summary>
		public int ranking;
		
		/// <summary>
		/// 総合ユニット戦闘力
		/// </summary>
		public int all_unit_combat;
		

		/// <summary>
		/// JSON化
		/// </summary>
		/// <returns>JSON</returns>
		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}
