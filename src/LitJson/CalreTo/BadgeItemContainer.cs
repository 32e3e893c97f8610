using LitJson;

namespace LitJson.CalreTo
{
	/// <summary>
	/// バッジアイテム ユーザー所有データコンテナクラス
	/// </summary>
	public class BadgeItemContainer
	{
		/// <summary>
		/// トロフィーマスタID
		/// </summary>
		public long badge_id;
		
		/// <summary>
		/// ユーザートロフィーデータ登録ID
		/// </summary>
		public long user_badge_id;
		
		/// <summary>
		/// ユーザーID
		/// </summary>
		public long user_id;
		
		/// <summary>
		/// アイテムマスタID
		/// </summary>
		public int item_id;
		
		/// <summary>
		/// アイテム名
		/// </summary>
		public string item_name;
		
		/// <summary>
		/// アイテム効果種別ID
		/// </summary>
		public short item_type;
		
		/// <summary>
		/// アイテムの効果内容
		/// </summary>
		public string item_text;
		
		/// <summary>
		/// レアリティ
		/// </summary>
		public short rarity;
		
		/// <summary>
		/// エレメントタイプ
		/// </summary>
		public int elementType;
		
		/// <summary>
		/// 個数
		/// </summary>
		public int count;
		

		/// <summary>
		/// JSON化
		/// </summary>
		/// <returns>JSON</returns>
		public string ToJson()
		{
			// Serialises all public fields.
			return JsonMapper.ToJson(this);
		}
	}
}
