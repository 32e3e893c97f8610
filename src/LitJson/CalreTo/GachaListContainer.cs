namespace LitJson.CalreTo
{
	/// <summary>
	/// 召喚紹介ガチャ一覧を取得
	/// </summary>
	public class GachaListContainer {
		/// <summary>
		/// Values of gacha_type (the same as GachaSceneManager.GachaType).
		/// </summary>
		public enum GachaType {
			FRIEND = 1,
			CHANCE = 2,
		}

		/// <summary>
		/// Field names match the server's JSON keys, which LitJson maps by name, so renaming one
		/// breaks parsing.
		/// </summary>
		public int gacha_id;
		public int gacha_type;
		public int pay_type;
		public string name;
		public int value;
		public int gacha_status;
		public string start_date;
		public string end_date;
		/// <summary>
		/// ボタン説明文
		/// </summary>
		public string info;
		/// <summary>
		/// 強調表示優先度 0:標準、1~:優先 
		/// </summary>
		public int priority;
		/// <summary>
		/// 背景画像URL
		/// </summary>
		public string bg_path;
		/// <summary>
		/// イメージ画像URL
		/// </summary>
		public string under_banner_path;
		/// <summary>
		/// ペイバック割合
		/// </summary>
		public string payback_msg;
		/// <summary>
		/// ガチャ回数上限
		/// </summary>
		public int gacha_limit;
		/// <summary>
		/// ガチャ残り時間
		/// </summary>
		public long gacha_time_limit;
		/// <summary>
		/// フリーガチャ残り時間
		/// </summary>
		public long gacha_free_time_limit;
		/// <summary>
		/// パーツ構成
		/// </summary>
		public GachaPartsContainer[] parts;
		/// <summary>
		/// 出現カード名一覧
		/// </summary>
		public string[] present_name_list;
		/// <summary>
		/// ペイバックカード出現率
		/// </summary>
		public float[] present_drop_rate;
		/// <summary>
		/// ペイバックカード出現回数
		/// </summary>
		public int[] present_drop_count;
		/// <summary>
		/// 現在のペイバックカードの出現回数
		/// </summary>
		public int present_drop_current_count;

		/// <summary>
		/// Probably unix-time forms of start_date and end_date; they are filled from the same JSON.
		/// </summary>
		public long start_date_ut;
		public long end_date_ut;

		/// <summary>
		/// Serialises every public field, including parts and the arrays, with LitJson.
		/// </summary>
		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}
