using System;

namespace LitJson.CalreTo
{
	/// <summary>
	/// This is the quest record that JsonMapper serializes. The tutorial fills in only category and
	/// the battlebg and bgm fields.
	/// </summary>
	[Serializable]
	public class DbResQuest
	{
		/**
		 * クエストID
		 */
		public int id;
		
		/**
		 * エリアID
		 */
		public int area;
		
		/**
		 * 配置場所
		 * n<10:エリア1
		 * 9<n<20:エリア2
		 */
		public int setpos;
		
		/**
		 * クエストランク
		 * 1:通常 2:レア 3:エピソード
		 */
		public int questrank;
		
		/**
		 * イベントクエスト時のイベントID
		 */
		public int event_id;
		
		/**
		 * カテゴリー
		 * 0:なし 1:ミス 2:シング 3:エピソード 4:ガチャ 5:イベント 6:ミッション 7:クランバトル 8:カーニバル・ハイエンダー人数制 9:高難易度EXTRA 10:バトルタワー 11:高難易度HARD 12:NPC狩り 13:カードクエスト 14:クランバトルEX
		 */
		public int category;
		
		/**
		 * サブカテゴリー
		 * MISS, SINGは１００単位で条件
		 * サブカテゴリーには最小値を入れる
		 */
		public int subcategory;
		
		/**
		 * 属性１
		 */
		public int element1;
		
		/**
		 * 属性２
		 */
		public int element2;
		
		/**
		 * Lv
		 * LvではなくスタミナフェイズごとのLv！！
		 */
		public int lv;
		
		/**
		 * クエスト名
		 * @$arg=日本語,英語
		 */
		public string name;
		
		
		/**
		 * スタミナ
		 */
		public int cost;
		
		/**
		 * フレンド経験値
		 */
		public int exp;
		
		/**
		 * 1=表示しない
		 */
		public Int16 hidden;
		
		/**
		 * 1=やめるか続けるか選択できる
		 */
		public Int16 iscontinue;
		
		
		/**
		 * クリア前後の小説データ
		 */
		public string novel_prev;
		
		/// <summary>
		/// This is paired with novel_prev, the novel text for before and after clearing.
		/// </summary>
		public string novel_after;
		
		
		
		/// <summary>
		/// This is the battle background number. The tutorial sets it to 0.
		/// </summary>
		public int battlebg;

		/**
		 * nomal時のbgm番号
		 */
		public int bgm_normal;
		
		/**
		 * BOSS時のbgm番号
		 */
		public int bgm_boss;
		
		
		/// <summary>
		/// These hold quest-level map and formation XML. The tutorial instead puts its XML into the
		/// container's MapXml and FormationXml.
		/// </summary>
		public string map_xml;
		public string formation_xml;
		
		public string banner_url;

		/**
		 * タイムリミット表示する場合必ず設定を入れる remote_limited = true時のみのタイムリミット
		 */
		public int timelimit;
		
		/**
		 * 
		 * 開催時間のオプション 0=開催時間が丼で来る場合オール0 この条件でMASTERが抜いて来るのは開催時間のみ 
		 * 1=時分秒が60単位で入ってくることを意味する 
		 * 2=9時間3:00〜4:00の意味は600-760:1のような意味 ※0を引いた値
		 * @備考: opt=1指定の場合は秒単位での指定となるため、表示用にT時間、M分、S秒に分解をして表示する必要がある
		 * @備考: ex.event_start=2091(514)、event_close=2100(517)の場合表示は「4h5m14s〜4h5m17s」となる
		 * 
		 */
		public int opt;
		
		/**
		 * 耐久ゲームの際に表示するヒーローキャラのID
		 */
		public int hero_id;


		/// <summary>
		/// Every public field is serialized, including nulls.
		/// </summary>
		public string ToJson() { return LitJson.JsonMapper.ToJson(this); }
	}
}
