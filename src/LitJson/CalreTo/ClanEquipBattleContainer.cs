namespace LitJson.CalreTo
{
	/// <summary>
	/// This holds the five clan equipment slots, indexed 0 to 4. The tutorial sets the container to
	/// null.
	/// </summary>
	public class ClanEquipBattleContainer
	{
		/// <summary>
		/// 装備スロット１
		/// </summary>
		public int equip_id0_val;
		
		/// <summary>
		/// 装備スロット２
		/// </summary>
		public int equip_id1_val;
		
		/// <summary>
		/// 装備スロット３
		/// </summary>
		public int equip_id2_val;
		
		/// <summary>
		/// 装備スロット４
		/// </summary>
		public int equip_id3_val;
		
		/// <summary>
		/// 装備スロット５
		/// </summary>
		public int equip_id4_val;

		public string ToJson() { return LitJson.JsonMapper.ToJson(this); }
	}
}
