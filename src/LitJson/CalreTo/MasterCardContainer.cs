/*
 * Card master data as public fields, read from and written to JSON with LitJson. Parse turns a
 * JsonData node into an object by writing it back to text and mapping that text with
 * JsonMapper.ToObject; ToJson does the reverse for the current instance.
 */
namespace LitJson.CalreTo
{
	public class MasterCardContainer
	{
		public int card_id;

		/**
		 * @$CD=root_id：前世代カードのID (存在しない場合は0)
		 */
		public int root_id;

		/**
		 * カードサムネの判別番号 
		 */
		public int cardno;
		
		public int evo_lv;
		public int evo_max;

		public string name_f;
		public string card_name;
		public string card_summary;
		
		/**
		 * CV名
		 */
		public string cv;
		
		/**
		 * ボイスID
		 */
		public int voice_id;
		public int voice_skill_count;
		
		/**
		 * 画家名
		 */
		public string illustrator;

		public short rarity;
		public short gacha_rarity;
		public int army_type;
		public int critical;
		//基本値

		/**
		 * @$CD=base_hp：0(HPは固定値)
		 */
		public int base_hp;
		public int base_attack;
		public int base_defense;
		public short growth_type;
		
		public int leader_skill_id;
		public int skill_id;
		public int elementType;
		public float attackSpeed;
		public float evoOffsetX;
		public float evoOffsetY;

		/**
		 * @$CD=array(0: "剣兵", 1: "槍兵", 2: "弓兵", 3: "騎兵", 4: "魔兵", 5: "狂兵", 6: "空兵", 7:"進化兵")_
		 */
		public int card_sub;
		
		/**
		 * スキル名称
		 */
		public string skill_name;
		
		/**
		 * スキル説明文
		 */
		public string skill_summary;
		
		/**
		 * リーダー名称
		 */
		public string leader_skill_name;
		
		/**
		 * リーダー解説文
		 */
		public string leader_skill_summary;
		public string ability_summary;

		public string rarity_name;
		public int sell_price;
		public int cost;
		public int sp;
		public int max_level;

		public int awake_max;
		public int g_state;
		public string g_message;
		public int max_hp;
		public int max_attack;
		public int max_defense;
		public int is_awake;
		
		public int is_get_ability_item;

		/// <summary>
		/// Round-trips through a JSON string, so the result is a new object independent of
		/// jsonData; a null jsonData throws NullReferenceException at the ToJson call. Subclasses
		/// inherit it but still get a MasterCardContainer back.
		/// </summary>
		public static MasterCardContainer Parse(JsonData jsonData) {
			return JsonMapper.ToObject<MasterCardContainer>(jsonData.ToJson());
		}

		public string ToJson() { return LitJson.JsonMapper.ToJson(this); }
	}
}
