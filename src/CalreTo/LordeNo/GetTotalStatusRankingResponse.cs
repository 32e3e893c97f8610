/*
 * Holds a ranking response (a result code, the caller's own ranking entries, and the total,
 * beginner and duel leaderboards) and converts it between JSON text and this object. Parse(string)
 * builds a JsonData tree and passes it to Parse(JsonData), which fills the properties through the
 * Create extension. ToString goes the other way, assembling the JSON text by hand.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	/// <summary>
	/// 総合ステータスランキング取得レスポンスプロトコルクラス
	/// </summary>
	public class GetTotalStatusRankingResponse
	{
		/// <summary>
		/// 実行結果 1:成功 0:失敗
		/// </summary>
		public int Rescode {  get;  set;  }
		
		/// <summary>
		/// 自分のランキング結果
		/// </summary>
		public List<TotalStatusRankingSelfContainer> RankingSelf {  get;  set;  }
		
		/// <summary>
		/// 総合ランキング結果
		/// </summary>
		public List<TotalStatusRankingContainer> RankingListTotal {  get;  set;  }
		
		/// <summary>
		/// 初心者ランキング結果
		/// </summary>
		public List<TotalStatusBeginnerRankingContainer> RankingListBeginner {  get;  set;  }
		
		/// <summary>
		/// デュエルランキング結果
		/// </summary>
		public List<DuelRankingContainer> RankingListDuel {  get;  set;  }

		/// <summary>
		/// 文字列化
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Each list is written through its element's ToJson and joined with commas, so all
			// four lists must be non-null here because Select throws on null.
			string[] items = {
				"\"rescode\":" + Rescode.ToJson(),
				"\"ranking_self\":[" + string.Join(",", RankingSelf.Select( i => i.ToJson() ).ToArray() ) + "]",
				"\"ranking_list_total\":[" + string.Join(",", RankingListTotal.Select( i => i.ToJson() ).ToArray() ) + "]",
				"\"ranking_list_beginner\":[" + string.Join(",", RankingListBeginner.Select( i => i.ToJson() ).ToArray() ) + "]",
				"\"ranking_list_duel\":[" + string.Join(",", RankingListDuel.Select( i => i.ToJson() ).ToArray() ) + "]"
			};
			return "{" + string.Join(",", items) + "}";
		}
		
		/// <summary>
		/// 文字列=>構造クラス
		/// </summary>
		/// <param name="json">文字列</param>
		/// <returns></returns>
		public static GetTotalStatusRankingResponse Parse( string json )
		{
			// JsonMapper.ToObject turns the text into a generic JsonData tree before the typed
			// conversion.
			return Parse( JsonMapper.ToObject(json) );
		}
		
		/// <summary>
		/// JsonData=>構造クラス
		/// </summary>
		/// <param name="jsonData">Jsonデータ</param>
		/// <returns></returns>
		public static GetTotalStatusRankingResponse Parse( JsonData jsonData )
		{
			return jsonData.Create<GetTotalStatusRankingResponse>(null);
		}
	}
}
