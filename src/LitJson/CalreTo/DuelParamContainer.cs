/*
 * Duel balance values held as public fields: battle time, skill charge and buffer rates, player
 * and enemy HP, ATK and DEF rates, skill damage, recovery and break values. ToJson writes them out
 * through LitJson's JsonMapper. Compiler warnings are disabled for the whole file.
 */
#pragma warning disable


namespace LitJson.CalreTo
{
	[System.Reflection.Obfuscation(Exclude = true)]
	public class DuelParamContainer
	{
		 /// <summary>
		 /// LitJson's JsonMapper needs a public parameterless constructor to create instances when
		 /// it maps JSON into this type.
		 /// </summary>
		 public DuelParamContainer() {}

		///<summary>バトル時間</summary>
		public int battle_time;

		///<summary>スキル発動までの溜め割合</summary>
		public float skill_charge_rate;

		///<summary>スキル発動までのバッファ割合</summary>
		public float skill_time_rate;

		///<summary>プレイヤーHP割合</summary>
		public float player_hp_rate;

		///<summary>プレイヤーATK割合</summary>
		public float player_atk_rate;

		///<summary>プレイヤーDEF割合</summary>
		public float player_def_rate;

		///<summary>プレイヤースキルダメージ率</summary>
		public float player_skill_damage;

		///<summary>エネミーHP割合</summary>
		public float enemy_hp_rate;

		///<summary>エネミーATK割合</summary>
		public float enemy_atk_rate;

		///<summary>エネミーDEF割合</summary>
		public float enemy_def_rate;

		///<summary>エネミースキル発動可能時間開始</summary>
		public int enemy_skill_s;

		///<summary>エネミースキル発動可能時間終了</summary>
		public int enemy_skill_e;

		///<summary>エネミースキルダメージ率</summary>
		public float enemy_skill_damage;

		///<summary>プレイヤースキル回復ステータス</summary>
		public float player_skill_recovery;

		///<summary>プレイヤースキル追加ブレイクステータス</summary>
		public float player_skill_additional;

		///<summary>エネミースキル回復ステータス</summary>
		public float enemy_skill_recovery;

		///<summary>エネミースキル追加ブレイクステータス</summary>
		public float enemy_skill_additional;

		/// <summary>
		/// Serializes the public fields of this instance into a JSON object string.
		/// </summary>
		public string ToJson()
		{
			return JsonMapper.ToJson( this );
		}
	}
}
