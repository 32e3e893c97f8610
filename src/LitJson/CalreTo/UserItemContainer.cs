using System;


namespace LitJson.CalreTo
{
	/// <summary>
	/// This is an owned item record. The tutorial passes an empty array of these.
	/// </summary>
	public class UserItemContainer
	{
		/// <summary>
		/// アイテムID
		/// </summary>
		public int item_id;

		/// <summary>
		/// アイテム名
		/// </summary>
		public string item_name;

		/// <summary>
		/// item_type and the flags are Int16, so JSON values outside the short range will not fit.
		/// </summary>
		public Int16 item_type;

		public string item_text;

		public int get_id;

		/// <summary>
		/// レアリティ
		/// 0=未設定
		/// 1=Immediate
		/// 2=Common
		/// 3=Reality
		/// 4=Super Rare
		/// 5=maxrare
		/// </summary>
		public Int16 rarity;

		//属性条件
		public int elementType;

		public Int16 shop_flag;
		public Int16 use_flag;
		public Int16 priority;

		/// <summary>
		/// 所持数
		/// ユーザーアイテムコンテナでは必ず１を入れる。
		/// </summary>
		public int count;
		public string ToJson() { return LitJson.JsonMapper.ToJson(this); }

	}
}
