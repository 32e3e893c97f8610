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
	/// 2430:ショップアイテムリストの取得
	/// SHOP_ITEM_LIST_TOWER_MESSAGE::CLIENT_REQ_SHOP_ITEM_LIST_TOWER
	/// </summary>
	public class GetTowerShopItemListResponse
	{
		public int Rescode { get; set; }				//!< [num] ステータスコード
		public List<TowerShopItemContainer> ShopTreeList { get; set; }		//!< [object] ショップアイテムリスト(木) 
		public List<TowerShopItemContainer> ShopManaList { get; set; }		//!< [object] ショップアイテムリスト(マナ) 
		public List<TowerShopItemContainer> ShopItemList { get; set; }		//!< [object] ショップアイテムリスト(アイテム) 
		public int ShopSaleMode { get; set; }				//!< [num] ショップの現在のセール募集状態 
		
		
		/// <summary>
		/// Three lists share one element type but go to separate keys; swapping ShopTreeList and
		/// ShopManaList would swap shop_tree_list and shop_mana_list in the output.
		/// </summary>
		public override string ToString() {
			var properties = new string[] {
				"\"rescode\":" + this.Rescode.ToJson()		//!< [num] ステータスコード
				,"\"shop_tree_list\":[" + string.Join(",", this.ShopTreeList.Select(i => i.ToJson()).ToArray()) + "]"		//!< [object] ショップアイテムリスト(木) 
				,"\"shop_mana_list\":[" + string.Join(",", this.ShopManaList.Select(i => i.ToJson()).ToArray()) + "]"		//!< [object] ショップアイテムリスト(マナ) 
				,"\"shop_item_list\":[" + string.Join(",", this.ShopItemList.Select(i => i.ToJson()).ToArray()) + "]"		//!< [object] ショップアイテムリスト(アイテム) 
				,"\"shop_sale_mode\":" + this.ShopSaleMode.ToJson()		//!< [num] ショップの現在のセール募集状態 
			};
			// None of the three lists may be null here; each empty one is written as [].
			return "{" + string.Join(",", properties) + "}";
		}
		
		public static GetTowerShopItemListResponse Parse(string json) {
			// Text is turned into JsonData first, then mapped by the overload below.
			return Parse(LitJson.JsonMapper.ToObject(json));
		}
		
		public static GetTowerShopItemListResponse Parse(LitJson.JsonData jsonData) {
			// Properties are filled through the LitJson extension with a null parent argument.
			return jsonData.Create<GetTowerShopItemListResponse>(null);
		}
	}
}
