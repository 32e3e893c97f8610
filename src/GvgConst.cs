// GvG（クラン対戦マップゲット）関連の定数
public static class GvgConst
{
	/*
	 * マップのポジション定数定義
	 */
	// 1番目
	public const int POSITION_1ST = 0;
	// 2番目
	public const int POSITION_2ND = 1;
	// 3番目
	public const int POSITION_3RD = 2;
	// 4番目
	public const int POSITION_4TH = 3;
	
	/*
	 * マップの状態定数定義
	 */
	// 未確保
	public const int MAPACT_STATE_FIRST = 0;
	// とられている
	public const int MAPACT_STATE_ATTACK = 1;
	// 防衛
	public const int MAPACT_STATE_DEFENCE = 2;

	// APコスト
	public const int APCOST_FIRST = 10;	// 初回
	/// <summary>
	/// Attack costs the same as a first capture (10 AP); defence and cheer each cost twice that (20
	/// AP).
	/// </summary>
	public const int APCOST_ATTACK = 10;	// 攻撃
	public const int APCOST_DEFENCE = 20;	// 防御
	public const int APCOST_CHEER = 20;	// 応援

	// SPブースト上限値
	public const int SP_BOOST_VALUE = 100;
	/// <summary>
	/// The cap is ten times SP_BOOST_VALUE: 10 × 100 = 1000.
	/// </summary>
	public const int SP_BOOST_MAX = 1000;
	
	/// <summary>
	/// These are const values, so every use site takes the literal at build time; code in other
	/// assemblies keeps the old number until it is rebuilt.
	/// </summary>
	public const int SCORE_CHEER = 400;	// 応援ポイント
	
	public const int DEFENSE_HP_BONUS = 1000;	// 防衛ボーナス

	/*
	   * MAP情報ゲットエラー定義
	   */
	//エラー無し
	public const int GET_GVG_MAP_ERROR_NON = 0;
	//その他のエラー
	public const int GET_GVG_MAP_ERROR = 1;
	//マップインフォ取得エラー
	public const int GET_GVG_MAP_MAPINFO_ERROR = 2;
	//ルート取得エラー
	public const int GET_GVG_MAP_GETROAD_ERROR = 3;
	
	/*
	   * マップ攻撃実行エラー定義
	   */
	//エラー無し
	public const int ACT_GVG_MAP_ERROR_NON = 0;
	//その他のエラー
	public const int ACT_GVG_MAP_ERROR = 1;
	//再ルートエラー
	public const int ACT_GVG_MAP_ERROR_REROAD = 2;
	//アクションデータ取得エラー
	public const int ACT_GVG_MAP_ERROR_ACT_NOTFOUND = 3;
	//クエストデータ取得エラー
	public const int ACT_GVG_MAP_ERROR_QUEST_NOTFOUND = 4;
	//プレイヤデータ取得エラー
	public const int ACT_GVG_MAP_ERROR_USER_NOTFOUND = 5;
	// AP不足
	public const int ACT_GVG_MAP_ERROR_AP = 6;	
	
	/*
	   * GvGの状態
	   */
	//戦闘中
	public const int GVG_STATE_IN_BATTLE = 0;
	//その他エラー
	public const int GVG_STATE_ERROR = 1;
	//戦闘していない
	public const int GVG_STATE_NOTHING = 2;
	//マッチング中
	public const int GVG_STATE_MATCHING = 3;
	//対戦追加
	public const int GVG_STATE_BEING_ADD = 4;
	//GVG参加外
	public const int GVG_STATE_OUT_BATTLE = 5;
	//権限なしのため実行不可
	public const int GVG_STATE_NO_PLIVILEGE = 6;
	//マッチングロック中
	public const int GVG_STATE_NO_MATCHING = 7;
	//ラウンド終了
	public const int GVG_STATE_END_ROUND = 8;
	
	/*
	  * 攻撃アクション
	  */
	//キャンセル
	public const int GVG_ATTACK_ACTION_CANCEL = 1;
	
	/*
	  * 攻撃結果
	  */
	//確保
	public const int GVG_ACT_RES_DONE = 0;
	//奪取
	public const int GVG_ACT_RES_CAPTURED = 1;
	//防衛成功
	public const int GVG_ACT_RES_DEFENDED = 2;
	//キャンセル
	public const int GVG_ACT_RES_CANCEL = 3;
	
	/*
	  * GVG終了時の結果
	  */
	public const int GVG_RESULT_WIN = 0;
	/// <summary>
	/// The result, attack-result, state and error groups reuse the same small integers. For example
	/// 1 is both GVG_RESULT_LOSE and GVG_ACT_RES_CAPTURED, so a code can only be read against its
	/// own group.
	/// </summary>
	public const int GVG_RESULT_LOSE = 1;
	public const int GVG_RESULT_DRAW = 2;
	
	// スコアボーナス(予定含む)
	public const double GVG_SCORE_BONUS_BRING = 2;
	
	// 応援エラーコード
	public const int GVG_CHEER_ERROR_NO_AP = 2;
	/// <summary>
	/// Cheer error codes start at 2. The value 2 is also ACT_GVG_MAP_ERROR_REROAD, so a cheer
	/// result must not be checked against the map error constants.
	/// </summary>
	public const int GVG_CHEER_ERROR_MAX_BOOST_SP = 3;

	// 対戦時間テーブル
	public static string[,,] TIME_TABLE =
	{
		{
			{ "08:00", "23:30" },
			{ "12:30", "15:00" },
			{ "21:00", "21:30" }
		},
		{
			{ "08:00", "08:30" },
			{ "12:30", "15:00" },
			{ "21:00", "21:30" }
		},
		{
			{ "08:00", "08:30" },
			{ "12:30", "15:00" },
			{ "21:00", "21:30" }
		},
		{
			{ "08:00", "08:30" },
			{ "12:30", "15:00" },
			{ "21:00", "21:30" }
		},
		{
			{ "08:00", "08:30" },
			{ "12:30", "15:00" },
			{ "21:00", "21:30" }
		}
	};
}
