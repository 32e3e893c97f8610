using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	/// <summary>
	/// バッジ合成素材取得レスポンスプロトコルクラス
	/// </summary>
	public class GetBadgeCompositionItemResponse
	{
		/// <summary>
		/// 現在の錬成素材の所持数 ( 最大9 )
		/// </summary>
		public int MaxNum {  get;  set;  }
		
		/// <summary>
		/// バッジアイテムの配列
		/// </summary>
		public List<BadgeItemContainer> BadgeItemList {  get;  set;  }
		
		/// <summary>
		/// 文字列化
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Throws if BadgeItemList is null; the list must be set, even if empty, before
			// ToString.
			string[] items = {
				"\"max_num\":" + MaxNum.ToJson(),
				"\"badge_item_list\":[" + string.Join(",", BadgeItemList.Select( i => i.ToJson() ).ToArray() ) + "]"
			};
			// Builds the JSON by hand in field order, using the server key names instead of the
			// property names.
			return "{" + string.Join(",", items) + "}";
		}
		
		/// <summary>
		/// 文字列=>構造クラス
		/// </summary>
		/// <param name="json">文字列</param>
		/// <returns></returns>
		public static GetBadgeCompositionItemResponse Parse( string json )
		{
			return Parse( JsonMapper.ToObject(json) );
		}
		
		/// <summary>
		/// JsonData=>構造クラス
		/// </summary>
		/// <param name="jsonData">Jsonデータ</param>
		/// <returns></returns>
		public static GetBadgeCompositionItemResponse Parse( JsonData jsonData )
		{
			// Maps the JSON onto a new object through the Create extension.
			return jsonData.Create<GetBadgeCompositionItemResponse>(null);
		}
	}
}
