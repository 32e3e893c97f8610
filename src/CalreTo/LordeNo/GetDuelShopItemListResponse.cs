/// ////////////////////////////////////////
/// Created from client.h
/// 
/// ※このコードは自動生成ツールcsharp_generatorにより自動生成されています。
/// ＊仕様変更などによる修正は必ず設計書、要求変更書を更新して下さい。
/// 
/// ＊このコードは通信用に暫定で作成されています。
/// ＊正式サーバー、及び結合試験用サーバーに接続する際には必ず自動生成ツールを使用して作成してください。
/// 
/// ＊通信内容に関する質問はサーバー開発者へお願いします。
/// 
/// ＊JSONのインポートにはJsonMapperを使用して下さい。
/// JSONのエクスポートにはObjectToJsonを使用して下さい。
/// 
/// ＊int16_t型はshort型で表現されます。
/// 
/// 
/// @file client.h
/// @brief クライアント用header
/// 
/// @date 2014/03/20
/// //////////////////////////////////////////
using System.Linq;
using System.Collections.Generic;

using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	/// <summary>
	/// 2424:ショップアイテムリストの取得
	/// SHOP_ITEM_LIST_DUEL_MESSAGE::CLIENT_REQ_SHOP_ITEM_LIST_DUEL
	/// </summary>
	public class GetDuelShopItemListResponse
	{
		public int Rescode { get; set; }				//!< [num] ステータスコード
		public List<DuelShopItemContainer> ShopItemList { get; set; }		//!< [object] ショップアイテムリスト 
		public List<DuelShopMedalContainer> ShopMedalList { get; set; }		//!< [object] ショップメダルリスト 
		public List<DuelShopCardContainer> ShopCardList { get; set; }		//!< [object] ショップカードリスト 
		public int ShopSaleMode { get; set; }				//!< [num] ショップの現在のセール募集状態 
		
		
		/// <summary>
		/// Same hand-built JSON as the plain shop response plus shop_card_list; all three lists
		/// must be non-null, and empty ones write [].
		/// </summary>
		public override string ToString() {
			var properties = new string[] {
				"\"rescode\":" + this.Rescode.ToJson()		//!< [num] ステータスコード
				,"\"shop_item_list\":[" + string.Join(",", this.ShopItemList.Select(i => i.ToJson()).ToArray()) + "]"		//!< [object] ショップアイテムリスト 
				,"\"shop_medal_list\":[" + string.Join(",", this.ShopMedalList.Select(i => i.ToJson()).ToArray()) + "]"		//!< [object] ショップメダルリスト 
				,"\"shop_card_list\":[" + string.Join(",", this.ShopCardList.Select(i => i.ToJson()).ToArray()) + "]"		//!< [object] ショップカードリスト 
				,"\"shop_sale_mode\":" + this.ShopSaleMode.ToJson()		//!< [num] ショップの現在のセール募集状態 
			};
			// Key order is rescode, the item, medal and card lists, then shop_sale_mode.
			return "{" + string.Join(",", properties) + "}";
		}
		
		public static GetDuelShopItemListResponse Parse(string json) {
			// Parses the whole text first, so invalid JSON fails here rather than while mapping.
			return Parse(LitJson.JsonMapper.ToObject(json));
		}
		
		public static GetDuelShopItemListResponse Parse(LitJson.JsonData jsonData) {
			// Mapping uses the LitJson extension with a null parent argument, matching the other
			// response types.
			return jsonData.Create<GetDuelShopItemListResponse>(null);
		}
	}
}
