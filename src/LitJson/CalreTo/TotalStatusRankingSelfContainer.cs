using LitJson;
using LitJson.CalreTo;

namespace LitJson.CalreTo
{
	/// <summary>
	/// 総合ステータスランキング  ユーザーデータコンテナクラス( 自分 )
	/// </summary>
	public class TotalStatusRankingSelfContainer
	{
		/// <summary>
		/// 総合ランキング値
		/// </summary>
		public int ranking_total;
		
		/// <summary>
		/// 初心者ランキング値
		/// </summary>
		public int ranking_beginner;
		
		/// <summary>
		/// デュエルランキング値
		/// </summary>
		public int ranking_duel;
		
		/// <summary>
		/// 総合ユニット戦闘力
		/// </summary>
		public int all_unit_combat;
		
		/// <summary>
		/// ユーザーID
		/// </summary>
		public long user_id;
		
		/// <summary>
		/// ユーザー名
		/// </summary>
		public string name;
		
		/// <summary>
		/// リーダーカードID
		/// </summary>
		public int leader_card_id;
		
		/// <summary>
		/// 属性
		/// </summary>
		public int army_type;
		
		/// <summary>
		/// 要素スロットのタイプ
		/// </summary>
		public int elementType;

		/// <summary>
		/// 進化レベル
		/// </summary>
		public int upgrade_level;
		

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
