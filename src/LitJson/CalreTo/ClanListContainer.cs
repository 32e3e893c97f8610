namespace LitJson.CalreTo
{
	/// <summary>
	/// Guild record as sent by the server and mapped by LitJson; field names must match the JSON
	/// keys exactly or the values stay at their defaults.
	/// </summary>
	public class ClanListContainer 
	{
		/// <summary>
		/// ギルドID
		/// </summary>
		public long clan_id;
		/// <summary>
		/// 団名
		/// </summary>
		public string name;
		/// <summary>
		/// 上限解放官数 
		/// </summary>
		public int plan;
		/// <summary>
		/// 末端の上限値 
		/// </summary>
		public int add_limit;
		/// <summary>
		/// 戦争日 
		/// </summary>
		public int schedule;
		/// <summary>
		/// 団シンボルID
		/// </summary>
		public int clan_emblem_id;
		/// <summary>
		/// 団所属人数
		/// </summary>
		public int member_count;
		/// <summary>
		/// 活動地域ID
		/// </summary>
		public int clan_area_id;
		/// <summary>
		/// 活動地域名
		/// </summary>
		public string clan_area_name;
		/// <summary>
		/// 団力値 
		/// </summary>
		public int clan_rate;
		/// <summary>
		/// 装備品ランクマスターID0
		/// </summary>
		public int equip_id0_lv;
		/// <summary>
		/// 装備品ランクマスターID1
		/// </summary>
		public int equip_id1_lv;
		/// <summary>
		/// 装備品ランクマスターID2
		/// </summary>
		public int equip_id2_lv;
		/// <summary>
		/// 装備品ランクマスターID3
		/// </summary>
		public int equip_id3_lv;
		/// <summary>
		/// 装備品ランクマスターID4
		/// </summary>
		public int equip_id4_lv;
		/// <summary>
		/// ギルド紹介文
		/// </summary>
		public string profile;
		/// <summary>
		/// ギルドマスターユーザID
		/// </summary>
		public long leader_user_id;
		/// <summary>
		/// ギルドマスターユーザ名
		/// </summary>
		public string leader_user_name;
		/// <summary>
		/// ギルドマスターカードマスターID
		/// </summary>
		public int leader_card_id;
		/// <summary>
		/// ギルドマスターカードレベル
		/// </summary>
		public int leader_card_level;
		/// <summary>
		/// 属性タイプ
		/// </summary>
		public int leader_card_element_type;
		/// <summary>
		/// レアリティタイプ
		/// </summary>
		public int leader_card_rarity;
		/// <summary>
		/// 軍種
		/// </summary>
		public int leader_card_army_type;

        /// <summary>
        /// ギルド拡張段階
        /// </summary>
        public int upgrade_level;
        /// <summary>
        /// 勝利数
        /// </summary>
        public int win;
        /// <summary>
        /// 敗戦数
        /// </summary>
        public int lose;
        /// <summary>
        /// Serializes every public field through LitJson, so any new public field also goes into
        /// the output.
        /// </summary>
        public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}
