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
	/// 1:ショップアイテムリストの取得
	/// SHOP_ITEM_LIST_MESSAGE::CLIENT_REQ_SHOP_ITEM_LIST
	/// </summary>
	public class GetShopItemListResponse
	{
		public int Rescode { get; set; }				//!< [num] ステータスコード
		public List<ShopItemContainer> ShopItemList { get; set; }		//!< [object] ショップアイテムリスト 
		public List<ShopMedalContainer> ShopMedalList { get; set; }		//!< [object] ショップメダルリスト 
		public int ShopSaleMode { get; set; }				//!< [num] ショップの現在のセール募集状態 
		
		
		/// <summary>
		/// Builds JSON by hand with snake_case keys; both lists must be non-null or Select throws,
		/// and an empty list writes [].
		/// </summary>
		public override string ToString() {
			var properties = new string[] {
				"\"rescode\":" + this.Rescode.ToJson()		//!< [num] ステータスコード
				,"\"shop_item_list\":[" + string.Join(",", this.ShopItemList.Select(i => i.ToJson()).ToArray()) + "]"		//!< [object] ショップアイテムリスト 
				,"\"shop_medal_list\":[" + string.Join(",", this.ShopMedalList.Select(i => i.ToJson()).ToArray()) + "]"		//!< [object] ショップメダルリスト 
				,"\"shop_sale_mode\":" + this.ShopSaleMode.ToJson()		//!< [num] ショップの現在のセール募集状態 
			};
			// Keys are written in a fixed order: rescode, shop_item_list, shop_medal_list,
			// shop_sale_mode.
			return "{" + string.Join(",", properties) + "}";
		}
		
		public static GetShopItemListResponse Parse(string json) {
			// Malformed JSON makes ToObject throw before any object is created.
			return Parse(LitJson.JsonMapper.ToObject(json));
		}
		
		public static GetShopItemListResponse Parse(LitJson.JsonData jsonData) {
			// Fields are filled by the LitJson extension with no parent context, hence the null
			// argument.
			return jsonData.Create<GetShopItemListResponse>(null);
		}
	}
}
