namespace LitJson.CalreTo
{
	/// <summary>
	/// This is an owned badge record. The tutorial passes an empty array of these.
	/// </summary>
	public class UserBadgeContainer
	{
		/// <summary>
		/// badge ID
		/// </summary>
		public long badge_id;

		/**
		 * 配布ID
		 */
		public long user_badge_id;


		/// <summary>
		/// This links the badge to the owning user card, using the same id type as
		/// UserBattleCardContainer.
		/// </summary>
		public long user_card_id;

		/// <summary>
		///->むしろmasterQuestから引いて使うようになります
		/// </summary>
		public string badge_name;

		/// <summary>
		/// -> むしろmasterQuestから引いて使うようになります
		/// その上で現状ここの文言が入るようにしておこうと思ってます
		/// </summary>

		public string badge_text;

		/// <summary>
		/// -> むしろmasterQuestから引いて使うようになります
		/// 数値はFloatで
		/// </summary>

		public float power;

		/// <summary>
		/// -> むしろmasterQuestから引いて使うようになります
		/// </summary>
		public short rarity;

		/// <summary>
		/// -> むしろmasterQuestから引いて使うようになります
		/// 所定のカードの何番目という位置情報ですが、スキルの場合は-1になります
		/// </summary>
		public int position;

		/// <summary>
		/// -> むしろmasterQuestから引いて使うようになります
		/// </summary>
		public int protect;

		/// <summary>
		/// -> むしろmasterQuestから引いて使うようになります
		/// </summary>
		public int cost;
		/// <summary>
		/// elementType is not described here.
		/// </summary>
		public int elementType;

		/// <summary>
		/// 上昇Badgeの可変MAX値
		/// </summary>
		public float power_max;

		public string ToJson() { return LitJson.JsonMapper.ToJson(this); }
	}
}
