using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	/// <summary>
	/// バッジ合成レスポンスプロトコルクラス
	/// </summary>
	public class CompositionBadgeResponse
	{
		/// <summary>
		/// 実行結果 1:成功 0:失敗
		/// </summary>
		public int Rescode {  get;  set;  }
		
		/// <summary>
		/// 現在の錬成素材の所持数 ( 最大9 )
		/// </summary>
		public int MaxNum {  get;  set;  }
		
		/// <summary>
		/// バッジアイテムの配列
		/// </summary>
		public List<BadgeItemContainer> BadgeItemList {  get;  set;  }

		/// <summary>
		/// ユーザーカードの配列
		/// </summary>
		public List<UserDetailCardContainer> UserCardList {  get;  set;  }

		/// <summary>
		/// ユーザバッジの配列
		/// </summary>
		public List<UserBadgeContainer> UserBadgeList {  get;  set;  }

		/// <summary>
		/// ユーザーアイテム配列
		/// </summary>
		public List<UserItemContainer> UserItemList {  get;  set;  }

		/// <summary>
		/// 文字列化
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Every one of the four lists must be non-null here, or this throws; an empty list
			// prints as [].
			string[] items = {
				"\"rescode\":" + Rescode.ToJson(),
				"\"max_num\":" + MaxNum.ToJson(),
				"\"badge_item_list\":[" + string.Join(",", BadgeItemList.Select( i => i.ToJson() ).ToArray() ) + "]",
				"\"user_card_list\":[" + string.Join(",", UserCardList.Select( i => i.ToJson() ).ToArray() ) + "]",
				"\"user_badge_list\":[" + string.Join(",", UserBadgeList.Select( i => i.ToJson() ).ToArray() ) + "]",
				"\"user_item_list\":[" + string.Join(",", UserItemList.Select( i => i.ToJson() ).ToArray() ) + "]"
			};
			// Keys appear in a fixed order. Nesting works because each item's ToJson already
			// returns a complete JSON object.
			return "{" + string.Join(",", items) + "}";
		}
		
		/// <summary>
		/// 文字列=>構造クラス
		/// </summary>
		/// <param name="json">文字列</param>
		/// <returns></returns>
		public static CompositionBadgeResponse Parse( string json )
		{
			return Parse( JsonMapper.ToObject(json) );
		}
		
		/// <summary>
		/// JsonData=>構造クラス
		/// </summary>
		/// <param name="jsonData">Jsonデータ</param>
		/// <returns></returns>
		public static CompositionBadgeResponse Parse( JsonData jsonData )
		{
			// The same Create mapping as the other response classes, with a null argument.
			return jsonData.Create<CompositionBadgeResponse>(null);
		}
	}
}
