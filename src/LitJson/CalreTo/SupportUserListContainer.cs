namespace LitJson.CalreTo
{
	/// <summary>
	/// This describes the support player added to a battle. The is_ flags are ints treated as true
	/// or false, and the tutorial sets only is_friend = 0.
	/// </summary>
	public class SupportUserListContainer : UserListContainer
	{
		/// <summary>
		/// フレンドポイント
		/// </summary>
		public int point;


		/// <summary>
		/// 自分のクランのメンバーなら True
		/// </summary>
		public int is_guild;


		/// <summary>
		/// フレンドなら True
		/// </summary>
		public int is_friend;

		/// <summary>
		/// NPCならTrue
		/// </summary>
		public int is_npc;


		/// <summary>
		/// NPCの場合のSP値設定（ユーザレベルじゃない！）
		/// </summary>
		public int sp;




		/// <summary>
		/// NPCの場合のカードレア度設定（ユーザレベルじゃない！）
		/// </summary>
		public int rarity;


		/// <summary>
		/// NPCの場合の覚醒値設定（ユーザレベルじゃない！）
		/// </summary>
		public int evo_lv;

		/// <summary>
		/// 上と合わせてnpcのこれはデータだけ入ってればよくて、UIの表示につかう
		/// </summary>
		public int evo_max;

		/// <summary>
		/// NPCの場合のレベル設定
		/// </summary>
		public int card_max_level;

		/// <summary>
		/// NPCの場合の贈り物設定
		/// </summary>
		public int ability_level;

		/// <summary>
		/// 上と合わせてnpcのこれはデータだけ入ってればよくて、UIの表示につかう
		/// </summary>
		public int ability_type;


		/// <summary>
		/// 攻撃力
		/// </summary>
		public int last_atk;

		/// <summary>
		/// 防御力
		/// </summary>
		public int last_def;

		/// <summary>
		/// HP
		/// </summary>
		public int last_hp;



		/// <summary>
		/// ラストスキルパラメータ　-シード(攻撃)
		/// </summary>
		public int seed_atk;

		/// <summary>
		/// ラストスキルパラメータ　-シード(防御)
		/// </summary>
		public int seed_def;

		/// <summary>
		/// ラストスキルパラメータ　-シード(HP)
		/// </summary>
		public int seed_hp;

		/// <summary>
		/// ラストスキルパラメータ　-シードMAX値
		/// </summary>
		public int seed_max;

		/// <summary>
		/// NPC限定使用期限
		/// </summary>
		public long npc_limit_date;


		//追加
		public string leader_skill_name;
		/// <summary>
		/// leader_skill_name and leader_skill_summary are also declared on MasterCardContainer.
		/// </summary>
		public string leader_skill_summary;

		public static SupportUserListContainer Parse(JsonData jsonData) {
			return JsonMapper.ToObject<SupportUserListContainer>(jsonData.ToJson());
		}

		public string ToJson() { return LitJson.JsonMapper.ToJson(this); }

	}
}
