namespace LitJson.CalreTo
{
	/// <summary>
	/// 2424:ショップアイテムリストの取得時のショップカードオブジェクトリスト
	/// </summary>
	public class DuelShopCardContainer : MasterCardContainer
	{
		public int shop_id;				//!< [num] ショップID
		public int price;				//!< [num] 価格
		public int buy_count;				//!< [num] 購入個数
		public int buy_limit;				//!< [num] 購入限度個数
		public int item_id;				//!< [num] アイテムID
		public string item_name;				//!< [text] アイテム名
		public string item_text;				//!< [text] アイテム説明文
		
		/// <summary>
		/// Serialises only through the base card container, so the shop fields declared here do not
		/// appear in this output.
		/// </summary>
		public string ToJson()
		{
			return base.ToJson();
		}
	}
}
