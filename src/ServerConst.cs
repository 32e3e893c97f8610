/// <summary>
/// Defines the server's shared codes, limits and error numbers as compile-time constants, along
/// with a handful of lookup tables such as growth curves, badge caps, payback counts, event point
/// grids and drop windows. The tables are static fields because C# cannot declare arrays as const,
/// so each is one shared instance whose elements any code can write and every reader sees. The
/// codes are plain ints and shorts rather than enums, so the compiler does not stop a value from
/// one group being passed where another group is expected. Several groups also reuse the same
/// numbers, notably 0 and 1 in most error families and the 1000s and 2000s in duel, sparring and
/// other replies. Many groups are built as fixed offsets of one another (element, army, badge and
/// record blocks), so renumbering one value can break the arithmetic that related groups follow.
/// </summary>
public static class ServerConst {
	/// <summary>
	/// Being const, this value is copied into every referencing assembly at compile time, so those
	/// assemblies see a change only after they are rebuilt; the same holds for every const here,
	/// but not for the static array fields.
	/// </summary>
	public const int		DEBUG_RAID_COUNT		= 200;		// 残時間のみモードで使用する残りボス体力を設定する人数
	// クライアント情報
	public const int		SERVER_VERSION = 105;
	/// <summary>
	/// These client-type strings match only as exact text, so casing and underscores matter; the
	/// third begins with the whole of the second, so a prefix or contains test for the second
	/// string also matches the third.
	/// </summary>
	public const string	CLIENT_TYPE_IOS = "ios";
	public const string	CLIENT_TYPE_ANDROID = "android";
	public const string	CLIENT_TYPE_ANDROID_RAKUTEN = "android_rakuten";
	// マネージャー管理用パラメータ
	public const int		NODATA					= -1;			// マスタが見つからない場合のIDナンバー
	/// <summary>
	/// DEVICETYPE and STORE_TYPE give the same numbers to the first two platforms, but STORE_TYPE
	/// has a third value (2) with no DEVICETYPE partner, so a store code cannot always be turned
	/// back into a device code.
	/// </summary>
	public const int		DEVICETYPE_ANDROID		= 0;			// デバイス情報：Android
	public const int		DEVICETYPE_IOS			= 1;			// デバイス情報：iOS
	public const int		STORE_TYPE_ANDROID		= 0;			// ストア情報：Android
	public const int		STORE_TYPE_IOS			= 1;			// ストア情報：iOS
	public const int		STORE_TYPE_RAKUTEN		= 2;			// ストア情報：楽天

	// ユーザー情報管理用パラメータ
	public const int		DISP_ID_LENGTH			= 8;			// 表示ID自動生成IDっ長さ
	/// <summary>
	/// Each generated-code group here pairs a length with a cap on attempts: display ID 8, invite
	/// code 8, change code 12, room ID 5, and every one of them allows 10 tries.
	/// </summary>
	public const int		DISP_ID_TRY_NUM			= 10;			// 表示ID自動生成のリトライ回数

	// デッキ用パラメータ
	public const int		DECK_LIST_NUM			= 9;			// デッキ数
	/// <summary>
	/// DECK_LIST_NUM (9) is exactly three times this value, and with DECK_CARD_NUM at 4, nine decks
	/// hold 36 card slots while three decks hold 12.
	/// </summary>
	public const int		ROUND_DECK_LIST_NUM		= 3;			// デッキ数
	public const int		DECK_CARD_NUM			= 4;			// デッキ枚数

	// 所持カード用パラメータ				
	public const int		USER_CARD_LIMIT			= 250;			// ユーザー所持上限数
	public const int		EXTEND_CARD_MAX_VALUE	= 5;			// 拡張値
	public const int		EXTEND_CARD_MAX_COST	= 1;			// 拡張コスト	
	public const int		EXTEND_CARD_MAX_COST_LIMIT	= 200;			// 拡張上限インベントリ数
	public const int		CARD_EX_STAT_FIRST		= 1;			// 追加ステータス１コード
	public const int		CARD_EX_STAT_SECOND		= 2;			// 追加ステータス２コード
	public const int		CARD_EX_REWARD_TICKET	= 220000;		// 追加ステータス評価報酬ID

	/// <summary>
	/// Six rows of nine ints; every row is zero in columns 0 and 1. -1 appears once in each of rows
	/// 2 to 5: row 2 at column 4, row 3 at column 5, and rows 4 and 5 at column 6. Rows 4 and 5 are
	/// identical. A row outside 0-5 or a column outside 0-8 throws IndexOutOfRangeException.
	/// </summary>
	public static int[,]	CARD_STORY_LV			= {	{0,0,10,0,0,0,0,0,0},						// 星評価のステージ クリア状況
														{0,0,15,0,0,0,0,0,0},
														{0,0,20,50,-1,30,60,0,0},
														{0,0,20,50,60,-1,35,70,0},
														{0,0,20,50,60,70,-1,40,80},
														{0,0,20,50,60,70,-1,40,80}};
	/// <summary>
	/// Both tables hold six entries, so only indexes 0-5 are valid. Index 2 gives codes 3 and 6. At
	/// indexes 0 and 1 the second table holds -1, so only the first status exists there. Indexes 4
	/// and 5 give the same pair (5 and 8) in both tables.
	/// </summary>
	public static int[]		CARD_EX_FIRST			= {2,2,3,4,5,5};							// 追加ステータス1ランク=ステータスコード（-1で無し）
	public static int[]		CARD_EX_SECOND			= {-1,-1,6,7,8,8};							// 追加ステータス2ランク＝ステータスコード（-1で無し）												

	// 絆カード用パラメータ
	public const int		GENERAL_FLAG_TYPE_REVIEW_SEND	 = 1;		//レビューを書きました。
	public const int		GENERAL_FLAG_TYPE_REVIEW_MSG	 = 2;		//レビューを書きました。

	// ユーザーランク用パラメータ
	public const int		USER_RANK_LIMIT			= 150;			// 依頼受付ユーザー数上限

	public const int		DUMMY_GUILD_ID			= 22139;

	// クエスト応援
	public const int		QUEST_SUPPORT_POINT_FRIEND	= 25;
	/// <summary>
	/// QUEST_SUPPORT_POINT_FRIEND (25) is 2.5 times this value, and QUEST_SUPPORT_NUM_FRIEND (5) is
	/// half of QUEST_SUPPORT_NUM_MAX (10).
	/// </summary>
	public const int		QUEST_SUPPORT_POINT_OTHER	= 10;
	public const int		QUEST_SUPPORT_NUM_MAX		= 10;
	public const int		QUEST_SUPPORT_NUM_FRIEND	= 5;
	public const int		QUEST_CONTINUE_COST			= 1;

	public const int		REST_HP_TIME			= 180;
	public const int		REST_HP_COST			= 1;

	// プレゼント
	public const int		PRESENT_TYPE_GM			= 0;
	/// <summary>
	/// PRESENT_TYPE_* (0, 1) and PRESENT_RECV_TYPE_* (0-5) both start at 0, so a bare number cannot
	/// tell which of the two groups it came from.
	/// </summary>
	public const int		PRESENT_TYPE_USR		= 1;
	public const int		PRESENT_LIMIT			= 200;
	/// <summary>
	/// The receive-source codes are consecutive from 0 to 5, so a new source added after
	/// PRESENT_RECV_TYPE_TICKET would take 6.
	/// </summary>
	public const int		PRESENT_RECV_TYPE_QUEST			= 0;
	public const int		PRESENT_RECV_TYPE_TROPHY		= 1;
	public const int		PRESENT_RECV_TYPE_EVENT			= 2;
	public const int		PRESENT_RECV_TYPE_SERIAL_CODE	= 3;
	public const int		PRESENT_RECV_TYPE_LOGIN_BONUS	= 4;
	public const int		PRESENT_RECV_TYPE_TICKET		= 5;

	// アイテム
	public const int		ITEM_TYPE_EVOLVE		= 0;
	/// <summary>
	/// The item type codes skip 2: EVOLVE is 0, AWAKE is 1 and CARD is 3.
	/// </summary>
	public const int		ITEM_TYPE_AWAKE			= 1;
	public const int		ITEM_TYPE_CARD			= 3;
	/// <summary>
	/// The awake item IDs sit at a fixed offset of 14 from the rank in their names: R2 is 16 and R7
	/// is 21, so rank n maps to 14 + n for n from 2 to 7.
	/// </summary>
	public const int		ITEM_ID_AWAKE_R2		= 16;
	public const int		ITEM_ID_AWAKE_R3		= 17;
	public const int		ITEM_ID_AWAKE_R4		= 18;
	public const int		ITEM_ID_AWAKE_R5		= 19;
	public const int		ITEM_ID_AWAKE_R6		= 20;
	public const int		ITEM_ID_AWAKE_R7		= 21;
	/// <summary>
	/// The three seed IDs are consecutive from 29 to 31, and the hero orb IDs follow straight after
	/// them, so 29-37 form one unbroken run.
	/// </summary>
	public const int		ITEM_ID_POWER_SEED		= 29;
	public const int		ITEM_ID_ATK_SEED		= 30;
	public const int		ITEM_ID_DEF_SEED		= 31;
	/// <summary>
	/// The orb IDs run consecutively from 32 to 37, with RAINBOW last.
	/// </summary>
	public const int		ITEM_ID_HERO_ORB_FIRE	= 32;
	public const int		ITEM_ID_HERO_ORB_WARTER	= 33;
	public const int		ITEM_ID_HERO_ORB_WIND	= 34;
	public const int		ITEM_ID_HERO_ORB_LIGHT	= 35;
	public const int		ITEM_ID_HERO_ORB_DARK	= 36;
	public const int		ITEM_ID_HERO_ORB_RAINBOW	= 37;

	// ログインスタンプ
	public const int		LOGINSTAMP_TYPE_NORMAL		= 0;
	/// <summary>
	/// The V2 stamp type is 20 rather than 1, so values 1-19 are unused between the two stamp
	/// types; LOGINSTAMP_STATE_* is a separate 0/1 pair.
	/// </summary>
	public const int		LOGINSTAMP_TYPE_NORMAL_V2	= 20;
	public const int		LOGINSTAMP_STATE_FIRST		= 0;
	public const int		LOGINSTAMP_STATE_NORMAL		= 1;
	/// <summary>
	/// A DateTime cannot be const, so this date is held as yyyy-MM-dd text. Parsing it with that
	/// explicit format and the invariant culture gives the same result whatever the server locale
	/// is.
	/// </summary>
	public const string	LOGINSTAMP_V2_START_DATE	= "2015-07-29";

	// 兵団
	public const int		CLAN_MEMBER_MAX			= 20;
	public const int		CLAN_CREATE_LEVEL		= 10;
	/// <summary>
	/// The job codes rise MEMBER 0 &lt; SUBMASTER 1 &lt; MASTER 2, so a test such as job &gt;=
	/// CLAN_JOB_SUBMASTER selects both officer ranks; putting a new job between them would change
	/// what such a comparison selects.
	/// </summary>
	public const int		CLAN_JOB_MEMBER			= 0;
	public const int		CLAN_JOB_SUBMASTER		= 1;
	public const int		CLAN_JOB_MASTER			= 2;
	/// <summary>
	/// The style codes likewise rise from LOOSE 0 to SEVERE 2; CLAN_ADDMEM_AUTO and
	/// CLAN_ADDMEM_MANUAL are a separate 0/1 pair.
	/// </summary>
	public const int		CLAN_STYLE_LOOSE		= 0;
	public const int		CLAN_STYLE_MIDDLE		= 1;
	public const int		CLAN_STYLE_SEVERE		= 2;
	public const int		CLAN_ADDMEM_AUTO		= 0;
	public const int		CLAN_ADDMEM_MANUAL		= 1;
	public const int		CLAN_SEARCH_LIST_LIMIT	= 50;
	public const string	CLAN_DEFAULT_NAME		= "%兵団";
	public const int		CLAN_EQUIP_LV_MAX		= 30;
	/// <summary>
	/// Three entries, so only indexes 0 to 2 are valid.
	/// </summary>
	public static int[]		CLAN_EQUIP_IMAGE		= {14,29,30};

	// 兵種
	public const int		ARMY_TYPE_FENCER		= 0;
	/// <summary>
	/// Army type codes run 0 to 8 with no gaps. RECORD_ID_USE_UNITTYPE0..5 (13 + n) and
	/// RECORD_ID_GW_ARMYTYPE0..5_ONLY (1004 + n) cover only types 0 to 5, so AERIAL, EVOLVE and
	/// BOSS have no record ID of either kind.
	/// </summary>
	public const int		ARMY_TYPE_LANCER		= 1;
	public const int		ARMY_TYPE_ARCHER		= 2;
	public const int		ARMY_TYPE_TROOPER		= 3;
	public const int		ARMY_TYPE_WIZARD		= 4;
	public const int		ARMY_TYPE_BERSERKER		= 5;
	public const int		ARMY_TYPE_AERIAL		= 6;
	public const int		ARMY_TYPE_EVOLVE		= 7;
	public const int		ARMY_TYPE_BOSS			= 8;

	// レアリティ
	public const short		RARITY_N				= 0;
	/// <summary>
	/// The rarity codes are short, not int, and run from 0 (N) to 6 (UR). BADGE_POWER,
	/// EVO_PAYBACK_TICKET, GACHA_PAYBACK_TICKET and the CARD_EX tables hold only six entries, so
	/// indexing any of them with RARITY_UR (6) would throw IndexOutOfRangeException.
	/// </summary>
	public const short		RARITY_R				= 1;
	public const short		RARITY_HR				= 2;
	public const short		RARITY_SR				= 3;
	public const short		RARITY_SSR				= 4;
	public const short		RARITY_LR				= 5;
	public const short		RARITY_UR				= 6;

	// 属性
	public const int		ELEMENTTYPE_RED			= 0;
	/// <summary>
	/// Element codes 0-4 are the five colours, with LESS (5) after them. Other groups are built on
	/// this order: BADGE_ID_RED..PURPLE equal these codes, LS_TARGET_RED..PURPLE add 10,
	/// LS_TYPE_BARRIER_RED..PURPLE add 8, and EXSKILL_TYPE_ELEMENT_RED..PURPLE add 50. For example,
	/// ELEMENTTYPE_GREEN (2) lines up with 12, 10 and 52.
	/// </summary>
	public const int		ELEMENTTYPE_BLUE		= 1;
	public const int		ELEMENTTYPE_GREEN		= 2;
	public const int		ELEMENTTYPE_YELLOW		= 3;
	public const int		ELEMENTTYPE_PURPLE		= 4;
	public const int		ELEMENTTYPE_LESS		= 5;

	// 進化段階
	public const int		EVO_ST_BASE				= 0;
	public const int		EVO_ST_PROCESS			= 1;
	public const int		EVO_ST_FINAL			= 2;

	// フレンド上限
	public const int		BUY_FRIEND_NUM_MAX		= 150;			// フレンド上限数は150人まで

	// フレンド用パラメータ
	public const int		FRIEND_REQUEST_MAX		= 30;			// フレンドリストMAX

	// 装備カード用パラメータ
	public const int		CARD_GROWTH_SPLIT_NUM	= 10;			// 成長値の分割数（論文に合わせて10に）
	/// <summary>
	/// The ten growth-type codes (0-9) match in count the ten rows of CARD_GROWTH and the ten
	/// entries each of CARD_GROWTH_MAX and CARD_GROWTH_AWAKE_RATE, so a type of 10 or more fits
	/// none of those tables.
	/// </summary>
	public const int		CARD_GROWTHTYPE_EARLY	= 0;			// 成長タイプ 0:早咲2-6 1:早咲7-12 2:普通 3:晩成 4:大器晩成
	public const int		CARD_GROWTHTYPE_SEARLY	= 1;
	public const int		CARD_GROWTHTYPE_USUALLY	= 2;
	public const int		CARD_GROWTHTYPE_SLATE	= 3;
	public const int		CARD_GROWTHTYPE_LATE	= 4;
	/// <summary>
	/// In the tables below, types 5-9 all share the row-2 curve and the 2.0 maximum of type 2. They
	/// differ only in CARD_GROWTH_AWAKE_RATE, which rises from 1.3 to 1.7 in steps of 0.1.
	/// </summary>
	public const int		CARD_GROWTHTYPE_HIGH_13	= 5;			// 炎の指輪
	public const int		CARD_GROWTHTYPE_HIGH_14	= 6;			// 炎の指輪・改
	public const int		CARD_GROWTHTYPE_HIGH_15	= 7;			// 神炎の指輪
	public const int		CARD_GROWTHTYPE_HIGH_16	= 8;			// 守護者の指輪
	public const int		CARD_GROWTHTYPE_HIGH_17	= 9;			// 守護者の指輪・改
	public const int		CARD_AWAKE_MAX_N		= 5;			// N覚醒限界まで組み合わせ上限値
	public const int		CARD_AWAKE_MAX_R		= 10;			// R以上覚醒限界
	public const int		CARD_SEED_MAX			= 99;			// まとめ大力の種上限

	/// <summary>
	/// Ten rows of five doubles. Every row starts at 0.0, ends at 1.0 and never decreases, so every
	/// value lies between 0 and 1. The early types climb fastest: at column 1, row 0 gives 0.5
	/// while row 4 gives 0.1, and at column 3 they give 0.9 and 0.5. Rows 5 to 9 repeat row 2
	/// exactly.
	/// </summary>
	public static double[,]	CARD_GROWTH				= {	{0.0,0.5,0.8,0.9,1.0},
														{0.0,0.4,0.65,0.8,1.0},
														{0.0,0.3,0.5,0.7,1.0},
														{0.0,0.2,0.35,0.6,1.0},
														{0.0,0.1,0.25,0.5,1.0},
														{0.0,0.3,0.5,0.7,1.0},
														{0.0,0.3,0.5,0.7,1.0},
														{0.0,0.3,0.5,0.7,1.0},
														{0.0,0.3,0.5,0.7,1.0},
														{0.0,0.3,0.5,0.7,1.0}};
	/// <summary>
	/// Types 0-4 rise by 0.1 each, from 1.8 to 2.2, while types 5-9 all sit at 2.0. If a curve
	/// value were scaled by its maximum, row 1 column 2 (0.65) times 1.9 would give 1.235.
	/// </summary>
	public static double[]	CARD_GROWTH_MAX			= {1.8,1.9,2.0,2.1,2.2,2.0,2.0,2.0,2.0,2.0};
	/// <summary>
	/// Types 0-4 have a rate of 1.0, so multiplying by it leaves a value unchanged; only types 5-9
	/// raise a value.
	/// </summary>
	public static double[]	CARD_GROWTH_AWAKE_RATE	= {1.0,1.0,1.0,1.0,1.0,1.3,1.4,1.5,1.6,1.7};

	// まとめ用カードパラメータ
	public static int[]		EVO_PAYBACK_TICKET		= {0,25,75,125,250,400};							// 進化時の還元召喚石数

	// バッチ種効果用パラメータ
	public const float		BADGE_NUM_MAX			= 100f;			// バッジ所持上限
	public const int		BUY_BADGE_NUM_MAX		= 400;			// バッジの購入上限数
	public const float		BADGE_POWER_MIN			= 0f;			// バッジの最小パワー（未使用）
	/// <summary>
	/// The per-rarity powers run 0, 0, 1, 6, 11 and 16 from N to LR, so from HR upward each step
	/// adds 5. BADGE_POWER below repeats these same values in the same order, so keeping the two in
	/// step means editing both.
	/// </summary>
	public const float		BADGE_POWER_N			= 0f;			// コモンバッジのパワー 
	public const float		BADGE_POWER_R			= 0f;			// レアバッジのパワー 
	public const float		BADGE_POWER_HR			= 1f;			// ハイレアバッジのパワー 
	public const float		BADGE_POWER_SR			= 6f;			// スーパーレアバッジのパワー 
	public const float		BADGE_POWER_SSR			= 11f;			// スペシャルレアバッジのパワー 
	public const float		BADGE_POWER_LR			= 16f;			// レジェンドレアバッジのパワー 
	public const float		BADGE_POWER_MAX			= 20f;			// バッジの最大パワー（未使用）

	/// <summary>
	/// These are declared as short, so each must stay within -32768 to 32767. BADGE_COST_BASE_MAX
	/// (30000) leaves room for only 2767 more before the constant fails to compile. From the common
	/// badge to LR the values climb 100, 1000, 3000, 10000 and 25000.
	/// </summary>
	public const short		BADGE_COST_BASE_MIN		= 100;			// コモンバッジの基礎ゅ威力（10で割った数値）
	public const short		BADGE_COST_BASE_HR		= 1000;			// ハイレアバッジの基礎ゅ威力（10で割った数値）
	public const short		BADGE_COST_BASE_SR		= 3000;			// スーパーレアバッジの基礎ゅ威力（10で割った数値）
	public const short		BADGE_COST_BASE_SSR		= 10000;		// スペシャルレアバッジの基礎ゅ威力（10で割った数値）
	public const short		BADGE_COST_BASE_LR		= 25000;		// レジェンドレアバッジの基礎ゅ威力（10で割った数値）
	public const short		BADGE_COST_BASE_MAX		= 30000;		// バッジの基礎ゅ威力（10で割った数値）

	/// <summary>
	/// Five rows of seven columns. In columns 0-5, each cell equals the smaller of column + 1 and
	/// row + 1; column 6 is 5 in every row. For example, row 2 column 4 gives min(5, 3) = 3, and
	/// row 4 column 5 gives min(6, 5) = 5.
	/// </summary>
	public static int[,]	BADGE_EQUIP_MAX_TABLE	= {{1,1,1,1,1,1,5},							// バッジの所持上限数
													   {1,2,2,2,2,2,5},
													   {1,2,3,3,3,3,5},
													   {1,2,3,4,4,4,5},
													   {1,2,3,4,5,5,5}};
	/// <summary>
	/// Position by position these equal BADGE_POWER_N through BADGE_POWER_LR, so indexing with
	/// RARITY_SR (3) would give 6f. RARITY_UR (6) has no entry here.
	/// </summary>
	public static float[]	BADGE_POWER				= {0f, 0f, 1f, 6f, 11f, 16f};				// バッジパワー
	/// <summary>
	/// Adding 0.5f to zero 56 times reaches exactly 28f, the cap below, because every multiple of
	/// 0.5 up to that size is exact in float.
	/// </summary>
	public const float		BADGE_COMPOSITION_POWER	= 0.5f;			// コモンバッジ使用時に装備種力に加算する値
	public const float		BADGE_COMPOSITION_MAX_POWER	= 28f;		// コモンバッジ使用時の装備種力上限値
	/// <summary>
	/// Dividing by a float keeps the fraction: a strength of 1005 gives 100.5f, and casting that to
	/// int truncates toward zero, giving 100.
	/// </summary>
	public const float		BADGE_PAYOUT_VALUE		= 10f;			// バッジ売却時の威力を何分の１にして金に還元するか
	
	// 招待コード用パラメータ
	public const int		INVITED_CODE_LENGTH		= 8;			// 招待コードの文字数
	public const int		INVITED_CODE_NUM_TRY_GENERATE	= 10;	// 招待コード生成リトライ回数
	
	// カードエフェクト
	public const int	EXSKILL_C_TYPE_NON			= 0;
	/// <summary>
	/// Context codes run 0-6, with NON at 0. The same 0-6 numbers also appear in ARMY_TYPE_* and
	/// other groups, so only the constant's name tells these codes apart.
	/// </summary>
	public const int	EXSKILL_C_TYPE_GVG			= 1;
	public const int	EXSKILL_C_TYPE_DUEL			= 2;
	public const int	EXSKILL_C_TYPE_SPARRING		= 3;
	public const int	EXSKILL_C_TYPE_MUSOU		= 4;
	public const int	EXSKILL_C_TYPE_RAID			= 5;
	public const int	EXSKILL_C_TYPE_TOWER		= 6;
	
	// 特殊効果実行条件
	public const int	EXSKILL_E_TYPE_NON			= 0;

	/// <summary>
	/// NON is 0 in this condition group, while EXSKILL_TYPE_NON below is -1, so the 'no value'
	/// number differs between these closely related groups.
	/// </summary>
	public const int	EXSKILL_E_TYPE_ELEMENT		= 1;
	public const int	EXSKILL_E_TYPE_ARMY			= 2;

	// 特殊効果タイプ	
	public const int	EXSKILL_TYPE_NON			= -1;

	/// <summary>
	/// Effect types run 0-35 with no gaps and then jump to 50-54 for the element effects. -1 marks
	/// no effect because 0 is already ADDATK, and a new general effect would take 36, well clear of
	/// 50.
	/// </summary>
	public const int	EXSKILL_TYPE_ADDATK			= 0;
	public const int	EXSKILL_TYPE_ADDDEF			= 1;
	public const int	EXSKILL_TYPE_ADDHP			= 2;
	public const int	EXSKILL_TYPE_ADD_ADH		= 3;
	public const int	EXSKILL_TYPE_ADD_MOVESPEED	= 4;

	public const int	EXSKILL_TYPE_REGENERATE		= 5;
	public const int	EXSKILL_TYPE_HP_DRAIN		= 6;

	public const int	EXSKILL_TYPE_ENCHANT_CHARM  = 7;
	public const int	EXSKILL_TYPE_ENCHANT_POISON	= 8;
	public const int	EXSKILL_TYPE_ENCHANT_NUMBNESS	= 9;
	public const int	EXSKILL_TYPE_ENCHANT_DECLINE	= 10;

	public const int	EXSKILL_TYPE_MAGIC_REFLECTION = 11;
	public const int	EXSKILL_TYPE_QUICK_SKILL	= 12;
	public const int	EXSKILL_TYPE_STEPUP_ATK		= 13;
	public const int	EXSKILL_TYPE_STEPUP_DEF		= 14;

	public const int	EXSKILL_TYPE_BARRIER_BREAK	= 15;
	public const int	EXSKILL_TYPE_SLOW			= 16;
	public const int	EXSKILL_TYPE_ALIVE_SATTUSUP	= 17;
	public const int	EXSKILL_TYPE_ARMY_RATEUP	= 18;

	public const int	EXSKILL_TYPE_ELEMENT_BARRIER	= 19;
	public const int	EXSKILL_TYPE_AREA_UP		= 20;
	public const int	EXSKILL_TYPE_RUNAWAY		= 21;
	public const int	EXSKILL_TYPE_RUSH_UP		= 22;

	/// <summary>
	/// The GVG effects are not contiguous: 23-25 form one block and GVG_CRITICAL_UP is 29, so a
	/// range test such as 23 &lt;= t &amp;&amp; t &lt;= 25 misses 29.
	/// </summary>
	public const int	EXSKILL_TYPE_GVG_BARRIER	= 23;
	public const int	EXSKILL_TYPE_GVG_POWER_UP	= 24;
	public const int	EXSKILL_TYPE_GVG_DEFFENSE_UP= 25;

	public const int	EXSKILL_TYPE_DOT_DAMAGE		= 26;
	public const int	EXSKILL_TYPE_SELF_HARM		= 27;
	public const int	EXSKILL_TYPE_LIMIT_BARRIER	= 28;

	public const int	EXSKILL_TYPE_GVG_CRITICAL_UP= 29;

	public const int	EXSKILL_TYPE_CHANGE_COUNTER_M= 30;

	public const int	EXSKILL_TYPE_FIELD			= 31;

	public const int	EXSKILL_TYPE_MINERALIZATION = 32;
	public const int	EXSKILL_TYPE_REVIVAL		= 33;
	public const int	EXSKILL_TYPE_CHANGE_TARGET	= 34;
	public const int	EXSKILL_TYPE_ARMY_DEBUFF	= 35;
	// ゲーム性固有スキル
	public const int	EXSKILL_TYPE_ELEMENT_RED		= 50;
	public const int	EXSKILL_TYPE_ELEMENT_BLUE		= 51;
	public const int	EXSKILL_TYPE_ELEMENT_GREEN		= 52;
	public const int	EXSKILL_TYPE_ELEMENT_YELLOW		= 53;
	public const int	EXSKILL_TYPE_ELEMENT_PURPLE		= 54;

	// 隊長スキルの効果対象
	public const int	LS_TARGET_NON		= 0;

	// 汎用票効果対象
	public const int	LS_TARGET_ALL		= 1;
	/// <summary>
	/// Targets 2-9 follow the army types shifted by 2. For LANCER, ARCHER, WIZARD, BERSERKER,
	/// AERIAL and EVOLVE the target equals ARMY_TYPE_* + 2 (ARCHER 2 becomes 4). Slots 2 and 5
	/// carry names that differ from ARMY_TYPE 0 and 3.
	/// </summary>
	public const int	LS_TARGET_SOLDIER	= 2;
	public const int	LS_TARGET_LANCER	= 3;
	public const int	LS_TARGET_ARCHER	= 4;
	public const int	LS_TARGET_KNIGHT	= 5;
	public const int	LS_TARGET_WIZARD	= 6;
	public const int	LS_TARGET_BERSERKER	= 7;
	public const int	LS_TARGET_AERIAL	= 8;
	public const int	LS_TARGET_EVOLVE	= 9;

	// 属性効果対象
	public const int	LS_TARGET_RED		= 10;
	/// <summary>
	/// Each value equals 10 plus the matching ELEMENTTYPE_* code, from RED (10) to PURPLE (14).
	/// </summary>
	public const int	LS_TARGET_BLUE		= 11;
	public const int	LS_TARGET_GREEN		= 12;
	public const int	LS_TARGET_YELLOW	= 13;
	public const int	LS_TARGET_PURPLE	= 14;

	// 自身を対象とした隊長スキル
	public const int	LS_TARGET_SELF		= 15;

	// 兵種×属性
	public const int	LS_TARGET_ER_AF		= 16;
	/// <summary>
	/// The combined targets form a 5 × 6 grid from 16 to 45. Each code is 16 + 6 × e + k, where e
	/// counts the blocks in the order ER, EB, EG, EY, EP (0-4) and k counts the suffixes in the
	/// order AF, AL, AA, AT, AS, AB (0-5). For example, EG_AT is 16 + 12 + 3 = 31, and EP_AB is 16
	/// + 24 + 5 = 45, the last code.
	/// </summary>
	public const int	LS_TARGET_ER_AL		= 17;
	public const int	LS_TARGET_ER_AA		= 18;
	public const int	LS_TARGET_ER_AT		= 19;
	public const int	LS_TARGET_ER_AS		= 20;
	public const int	LS_TARGET_ER_AB		= 21;
	public const int	LS_TARGET_EB_AF		= 22;
	public const int	LS_TARGET_EB_AL		= 23;
	public const int	LS_TARGET_EB_AA		= 24;
	public const int	LS_TARGET_EB_AT		= 25;
	public const int	LS_TARGET_EB_AS		= 26;
	public const int	LS_TARGET_EB_AB		= 27;
	public const int	LS_TARGET_EG_AF		= 28;
	public const int	LS_TARGET_EG_AL		= 29;
	public const int	LS_TARGET_EG_AA		= 30;
	public const int	LS_TARGET_EG_AT		= 31;
	public const int	LS_TARGET_EG_AS		= 32;
	public const int	LS_TARGET_EG_AB		= 33;
	public const int	LS_TARGET_EY_AF		= 34;
	public const int	LS_TARGET_EY_AL		= 35;
	public const int	LS_TARGET_EY_AA		= 36;
	public const int	LS_TARGET_EY_AT		= 37;
	public const int	LS_TARGET_EY_AS		= 38;
	public const int	LS_TARGET_EY_AB		= 39;
	public const int	LS_TARGET_EP_AF		= 40;
	public const int	LS_TARGET_EP_AL		= 41;
	public const int	LS_TARGET_EP_AA		= 42;
	public const int	LS_TARGET_EP_AT		= 43;
	public const int	LS_TARGET_EP_AS		= 44;
	public const int	LS_TARGET_EP_AB		= 45;

	// 隊長スキルの効果
	public const int	LS_TYPE_NON			= 0;
	/// <summary>
	/// Leader-skill effect codes run 0 to 31 with no gaps. Here NON is 0, unlike EXSKILL_TYPE_NON,
	/// which is -1.
	/// </summary>
	public const int	LS_TYPE_ADDHP		= 1;
	public const int	LS_TYPE_ADDATK		= 2;
	public const int	LS_TYPE_ADDDEF		= 3;
	public const int	LS_TYPE_ADDMONEY	= 4;
	public const int	LS_TYPE_ADDORB		= 5;
	public const int	LS_TYPE_ADDSP		= 6;	// 受け取るSPポイントが増加
	public const int	LS_TYPE_BARRIER_ALL	= 7;
	/// <summary>
	/// The five colour barriers (8-12) equal 8 plus the ELEMENTTYPE_* code and follow BARRIER_ALL
	/// (7); BLUE, for example, is 8 + 1 = 9.
	/// </summary>
	public const int	LS_TYPE_BARRIER_RED	= 8;
	public const int	LS_TYPE_BARRIER_BLUE	= 9;
	public const int	LS_TYPE_BARRIER_GREEN	= 10;
	public const int	LS_TYPE_BARRIER_YELLOW	= 11;
	public const int	LS_TYPE_BARRIER_PURPLE	= 12;
	public const int	LS_TYPE_ADDATKSPEED		= 13;
	public const int	LS_TYPE_ADDMOVESPEED	= 14;
	public const int	LS_TYPE_ADDCRITICAL		= 15;
	public const int	LS_TYPE_ADDSKILLGAUGE	= 16;
	public const int	LS_TYPE_ADDAVOID		= 17;
	public const int	LS_TYPE_ADDFAVORITE		= 18;
	public const int	LS_TYPE_DBUF_EHP		= 19;
	public const int	LS_TYPE_DBUF_EDEF		= 20;
	public const int	LS_TYPE_ADDEXP			= 21;
	public const int	LS_TYPE_ADDAP			= 22;
	public	const int	LS_TYPE_DROP_UP			= 23;
	/// <summary>
	/// The MUL_ codes form one contiguous block from 24 to 30, while the ADD stat codes are split
	/// across 1-3 and 13-17. A range test written for one family therefore does not fit the other.
	/// </summary>
	public	const int	LS_TYPE_MUL_HP			= 24;
	public	const int	LS_TYPE_MUL_ATK			= 25;
	public	const int	LS_TYPE_MUL_DEF			= 26;
	public	const int	LS_TYPE_MUL_ASP			= 27;
	public	const int	LS_TYPE_MUL_MOV			= 28;
	public	const int	LS_TYPE_MUL_CRI			= 29;
	public	const int	LS_TYPE_MUL_AVO			= 30;
	public	const int	LS_TYPE_TL_ADDATK		= 31;

	// カード属性
	public const int	BADGE_ID_RED		= 0;
	/// <summary>
	/// The first five badge IDs equal the ELEMENTTYPE_* codes, and the LIMITED and ULTIMATE blocks
	/// add 5 and 10 to them. BADGE_ID_PURPLE_ULTIMATE is 4 + 10 = 14, one less than BADGE_ID_COUNT
	/// (15), so the range 0 to COUNT - 1 covers all three blocks.
	/// </summary>
	public const int	BADGE_ID_BLUE		= 1;
	public const int	BADGE_ID_GREEN		= 2;
	public const int	BADGE_ID_YELLOW		= 3;
	public const int	BADGE_ID_PURPLE		= 4;
	// 属性限定ガチャとの個数調整
	public const int	BADGE_ID_RED_LIMITED	= 5;
	/// <summary>
	/// BADGE_ID_LIMITED (5), further down, has the same value as BADGE_ID_RED_LIMITED, so at
	/// runtime the two names cannot be told apart. BADGE_ID_RANDOM (999) lies outside 0-14, so a
	/// loop from 0 to BADGE_ID_COUNT - 1 never produces it.
	/// </summary>
	public const int	BADGE_ID_BLUE_LIMITED	= 6;
	public const int	BADGE_ID_GREEN_LIMITED	= 7;
	public const int	BADGE_ID_YELLOW_LIMITED	= 8;
	public const int	BADGE_ID_PURPLE_LIMITED	= 9;
	// ウルトラレア属性用の種
	public const int	BADGE_ID_RED_ULTIMATE		= 10;
	public const int	BADGE_ID_BLUE_ULTIMATE		= 11;
	public const int	BADGE_ID_GREEN_ULTIMATE		= 12;
	public const int	BADGE_ID_YELLOW_ULTIMATE	= 13;
	public const int	BADGE_ID_PURPLE_ULTIMATE	= 14;
	// バッジ属性数（デバッグで使用）
	public const int	BADGE_ID_COUNT		= 15;
	// ガチャの時にバッジIDをランダムで取れ
	public const int	BADGE_ID_RANDOM		= 999;

	// 装備限定種
	public const int	BADGE_ID_LIMITED	= 5;

	// クエストの設定
	public const int	ENEMY_TYPE_NORMAL		= 0;			// 通常敵タイプ
	/// <summary>
	/// Enemy type is a 0/1 pair, separate from ENEMY_KIND_*, which runs 0-7.
	/// </summary>
	public const int	ENEMY_TYPE_BOSS			= 1;			// 敵ボスタイプ
	/// <summary>
	/// The arithmetic here is all int, so the result has no fraction: a factor of 2 times 15 gives
	/// 30.
	/// </summary>
	public const int	ENEMY_DROPITEM_RATE		= 15;			// 成長素材ドロップ基本確率（各確率要素を15かけてパーセント化するよう要求あり）

	public const int	GVG_SUPPORT_ANSWER_BONUS_MONEY	= 100;	// ギルドバトル応援クエスト回答確定報酬
	public const int	GVG_SUPPORT_ANSWER_BONUS_TICKET	= 1;	// ギルドバトル応援クエスト回答確定報酬
	/// <summary>
	/// This probability is an int out of 100. A draw in 0..99 tested with &lt; 5 succeeds 5 times
	/// in 100, while &lt;= 5 would succeed 6 times.
	/// </summary>
	public const int	GVG_SUPPORT_ANSWER_BONUS_TICKET_PROB	= 5;	// ギルドバトル応援クエスト回答確定報酬（5パーセント）

	/// <summary>
	/// This is an integer percent. For 1000 points, 1000 * 50 / 100 = 500, but 1000 * (50 / 100)
	/// gives 0, because 50 / 100 truncates to 0 in int arithmetic, so the multiplication must come
	/// first.
	/// </summary>
	public const int	PREV_GVG_BONUS_RATE		= 50;			// 前回報酬率	50パーセント

	// AP回復クエスト強制設定
	public const int	RECOVERY_AP_RATE		= 5;			// BPが余った時に、誰もBPを回復するカードを装備していない場合、５０％の確率で達成

	// サーバーDLの時に使うレスポンスコード
	public const int	RES_TIME_LIMIT_NOT_OVER	= 2000;			//	効果時間丁度だった。
	public const int	RES_TIME_LIMIT_OVER		= 2001;			//	効果時間過ぎてた。

	// サーバー状態
	public const int	SERVERSTATE_STOP		= 0;
	public const int	SERVERSTATE_RUN			= 1;

	// クエストカテゴリ
	public const int	CATEGORY_NORMAL			= 0;
	/// <summary>
	/// Categories 0-13 are consecutive; a second block runs from 101 to 106, leaving 14-100 unused.
	/// RAID_PRE (6) and RAID (7) are adjacent but separate codes.
	/// </summary>
	public const int	CATEGORY_DAY			= 1;
	public const int	CATEGORY_GVG			= 2;
	public const int	CATEGORY_STORY			= 3;
	public const int	CATEGORY_GUERRILLA		= 4;
	public const int	CATEGORY_DROP			= 5;
	public const int	CATEGORY_RAID_PRE		= 6;
	public const int	CATEGORY_RAID			= 7;
	public const int	CATEGORY_CARD			= 8;
	public const int	CATEGORY_MUSOU			= 9;
	public const int	CATEGORY_BOSS			= 10;
	public const int	CATEGORY_HERO_TRIAL		= 11;
	public const int	CATEGORY_MINI_STORY		= 12;
	public const int	CATEGORY_DIFFICULT		= 13;
	public const int	CATEGORY_SP_ROUNDONE	= 101;
	public const int	CATEGORY_SP_COLLABO_DENGEKI01	= 102;
	public const int	CATEGORY_ARENA			= 103;
	public const int	CATEGORY_SUPERDAILY		= 104;
	public const int	CATEGORY_SUPERDAILY1	= 105;
	public const int	CATEGORY_TOWER			= 106;

	/// <summary>
	/// SUBCATEGORY_SUN to SUBCATEGORY_SUT (1-7) are System.DayOfWeek plus one, since
	/// DayOfWeek.Sunday is 0. For example, DayOfWeek.Wednesday (3) + 1 = 4 = SUBCATEGORY_WED, and 0
	/// stays free for NONE.
	/// </summary>
	public const int	SUBCATEGORY_NONE		= 0;
	public const int	SUBCATEGORY_SUN			= 1;
	public const int	SUBCATEGORY_MON			= 2;
	public const int	SUBCATEGORY_TUE			= 3;
	public const int	SUBCATEGORY_WED			= 4;
	public const int	SUBCATEGORY_THR			= 5;
	public const int	SUBCATEGORY_FRI			= 6;
	public const int	SUBCATEGORY_SUT			= 7;

	/// <summary>
	/// QUEST_TYPE is numbered separately from CATEGORY_*: GVG is 1 here but CATEGORY_GVG is 2, and
	/// RAID is 2 here against CATEGORY_RAID's 7.
	/// </summary>
	public const int	QUEST_TYPE_NORMAL		= 0;
	public const int	QUEST_TYPE_GVG			= 1;
	public const int	QUEST_TYPE_RAID			= 2;
	public const int	QUEST_TYPE_RAID_FIRST	= 3;

	/// <summary>
	/// Unlock states rise from HIDDEN 0 to CLEAR 3, so a test such as state &gt;=
	/// USER_QUEST_UNLOCK_DISP also includes cleared quests; inserting a new state would change what
	/// such comparisons select.
	/// </summary>
	public const int	USER_QUEST_UNLOCK_HIDDEN	= 0;
	public const int	USER_QUEST_UNLOCK_NEW		= 1;
	public const int	USER_QUEST_UNLOCK_DISP		= 2;
	public const int	USER_QUEST_UNLOCK_CLEAR		= 3;

	public const int	RAID_OWNER_STATUS_NORMAL	= 0;
	public const int	RAID_OWNER_STATUS_FRIEND	= 1;
	public const int	RAID_OWNER_STATUS_CLAN		= 2;

	public const int	QUEST_HARD_OFFSET		= 10000;
	public const string	QUEST_EVENT_STORY_REWARD_URL	= "http://203.0.113.10/webview_html/event/story.php";
	/// <summary>
	/// This value is a double while the point grid below holds ints, so any product of the two is a
	/// double and needs an explicit cast back to int, which truncates.
	/// </summary>
	public const double	QUEST_EVENT_STORY_POINT_DEF		= 0.1;
	/// <summary>
	/// Three rows of three ints. Values increase along every row and down every column, from 100 at
	/// [0,0] to 900 at [2,2], and only 0-2 is a valid index in either dimension.
	/// </summary>
	public static int[,]	QUEST_EVENT_STORY_POINT		= {{100,300,600},
														   {160,380,730},
														   {230,480,900}};

	public const int	Q_HIDDEN_OFF			= 0;
	public const int	Q_HIDDEN_ON				= 1;
	/// <summary>
	/// These flag pairs have opposite polarity: Q_HIDDEN_ON is 1, but Q_ISCONTINUE_ON is 0 and OFF
	/// is 1, so a continue flag cannot be read as a 0/1 boolean in the same sense as the hidden
	/// flag.
	/// </summary>
	public const int	Q_ISCONTINUE_ON			= 0;
	public const int	Q_ISCONTINUE_OFF		= 1;

	public const int	QUESTRANK_EASY			= 0;
	public const int	QUESTRANK_NORMAL		= 1;
	public const int	QUESTRANK_HARD			= 2;
	public const int	QUESTRANK_VERYHARD		= 3;

	public const int	QUESTPOS_TOP			= 0;
	public const int	QUESTPOS_MIDDLE			= 1;
	public const int	QUESTPOS_UNDER			= 2;

	/// <summary>
	/// Backgrounds run 0-10 with no gaps. CITY, CAVE and VILLAGE each have three variants, while
	/// WASTELAND (3) and DESERT (7) appear once each.
	/// </summary>
	public const int	BATTLEBG_CITY			= 0;
	public const int	BATTLEBG_CAVE			= 1;
	public const int	BATTLEBG_VILLAGE		= 2;
	public const int	BATTLEBG_WASTELAND		= 3;
	public const int	BATTLEBG_CITY2			= 4;
	public const int	BATTLEBG_CAVE2			= 5;
	public const int	BATTLEBG_VILLAGE2		= 6;
	public const int	BATTLEBG_DESERT			= 7;
	public const int	BATTLEBG_CITY3			= 8;
	public const int	BATTLEBG_CAVE3			= 9;
	public const int	BATTLEBG_VILLAGE3		= 10;

	public const int	QUESTELEMENT_MAIN		= 0;
	public const int	QUESTELEMENT_SUB		= 1;

	/// <summary>
	/// QUESTOPT_MONEY_RATE (450) is declared among the option codes but is not one of them; NONE
	/// and MONEY are 0 and 1.
	/// </summary>
	public const int	QUESTOPT_NONE			= 0;
	public const int	QUESTOPT_MONEY			= 1;
	public const int	QUESTOPT_MONEY_RATE		= 450;

	/// <summary>
	/// Three [start, end] pairs of zero-padded 24-hour HH:mm text, each window one hour long.
	/// Because of the padding, an ordinal string comparison orders these values the same way as the
	/// times they show.
	/// </summary>
	public static string[,]	DAIRY_QUEST_DROP		= {{"12:00","13:00"},
													   {"17:00","18:00"},
													   {"21:00","22:00"}};

	public const int	QUEST_BOOST_MODE_NORMAL	= 0;
	public const int	QUEST_BOOST_MODE_TRIPLE	= 1;

	public const int	FIRSTUNLOCK_AREA		= 0;

	/// <summary>
	/// FEEVER and FEEVER_START_UP use the same three values (0, 1, 2), which match the three
	/// entries of EVENT_DROP_RATE_MIN, so a code from either group is in range there; index 2 gives
	/// 0.02f.
	/// </summary>
	public const int	STORY_EVENT_FEEVER_NONE		= 0;
	public const int	STORY_EVENT_FEEVER_DOUBLE	= 1;
	public const int	STORY_EVENT_FEEVER_TRIPLE	= 2;
	public const int	STORY_EVENT_FEEVER_START_UP_NONE	= 0;
	public const int	STORY_EVENT_FEEVER_START_UP_DOUBLE	= 1;
	public const int	STORY_EVENT_FEEVER_START_UP_TRIPLE	= 2;
	/// <summary>
	/// Each minimum is double the one before it: 0.005f, 0.01f, 0.02f.
	/// </summary>
	public static float[]	EVENT_DROP_RATE_MIN		= {0.005f, 0.01f, 0.02f};

	/// <summary>
	/// UNJUST_HP_LIMIT is exactly 5,000,000 above this limit, and both fit in an int with plenty of
	/// room below int.MaxValue (2,147,483,647).
	/// </summary>
	public const int	BOSS_HP_LIMIT			= 12331800;
	public const int	UNJUST_HP_LIMIT			= 17331800;

	// マイページ
	public const int	MYPAGE_BANNER_SIZE_L		= 0;
	public const int	MYPAGE_BANNER_SIZE_S		= 1;
	/// <summary>
	/// The two beginner IDs equal 1000 plus DEVICETYPE_ANDROID (0) and DEVICETYPE_IOS (1)
	/// respectively.
	/// </summary>
	public const int	MYPAGE_BEGINNER_ID_ANDROID	= 1000;
	public const int	MYPAGE_BEGINNER_ID_IOS		= 1001;

	// ガチャ
	public const int	GACHA_TYPE_NORMAL		= 1;
	/// <summary>
	/// Most draw types come in pairs where the _10 variant is the single variant plus one, from
	/// RARE (3/4) through BOX (38/39). NORMAL, CHANCE, TICKET_TRADE, TUTORIAL, SUMMON_TRADE and the
	/// ITEM codes have no such partner, and values 8, 9 and 15-19 are unused.
	/// </summary>
	public const int	GACHA_TYPE_CHANCE		= 2;
	public const int	GACHA_TYPE_RARE			= 3;
	public const int	GACHA_TYPE_RARE_10		= 4;
	public const int	GACHA_TYPE_EVENT		= 5;
	public const int	GACHA_TYPE_EVENT_10		= 6;
	public const int	GACHA_TYPE_TICKET_TRADE	= 7;
	public const int	GACHA_TYPE_TUTORIAL		= 10;
	public const int	GACHA_TYPE_KILLER		= 11;
	public const int	GACHA_TYPE_KILLER_10	= 12;
	public const int	GACHA_TYPE_SCRATCH		= 13;
	public const int	GACHA_TYPE_SCRATCH_10	= 14;
	public const int	GACHA_TYPE_BEGINNER		= 20;
	public const int	GACHA_TYPE_BEGINNER_10	= 21;
	public const int	GACHA_TYPE_ADVANCED		= 22;
	public const int	GACHA_TYPE_ADVANCED_10	= 23;
	public const int	GACHA_TYPE_ARMY			= 24;
	public const int	GACHA_TYPE_ARMY_10		= 25;
	public const int	GACHA_TYPE_STEPUP		= 26;
	public const int	GACHA_TYPE_STEPUP_10	= 27;
	public const int	GACHA_TYPE_ELEMENT		= 28;
	public const int	GACHA_TYPE_ELEMENT_10	= 29;
	public const int	GACHA_TYPE_LIMITED		= 30;
	public const int	GACHA_TYPE_LIMITED_10	= 31;
	public const int	GACHA_TYPE_BEGINNER2	= 32;
	public const int	GACHA_TYPE_BEGINNER2_10	= 33;
	public const int	GACHA_TYPE_FORTUNE		= 34;
	public const int	GACHA_TYPE_FORTUNE_10	= 35;
	public const int	GACHA_TYPE_SELECT		= 36;
	public const int	GACHA_TYPE_SELECT_10	= 37;
	public const int	GACHA_TYPE_BOX			= 38;
	public const int	GACHA_TYPE_BOX_10		= 39;
	public const int	GACHA_TYPE_SUMMON_TRADE	= 40;
	/// <summary>
	/// Each ITEM code equals the number in its name, from 101 to 108.
	/// </summary>
	public const int	GACHA_TYPE_ITEM_101		= 101;
	public const int	GACHA_TYPE_ITEM_102		= 102;
	public const int	GACHA_TYPE_ITEM_103		= 103;
	public const int	GACHA_TYPE_ITEM_104		= 104;
	public const int	GACHA_TYPE_ITEM_105		= 105;
	public const int	GACHA_TYPE_ITEM_106		= 106;
	public const int	GACHA_TYPE_ITEM_107		= 107;
	public const int	GACHA_TYPE_ITEM_108		= 108;

	/// <summary>
	/// LIMIT_GACHA_TYPE_ID_* and LIMIT_ID_*, further down, are separate numberings: the beginner
	/// entry is 3 in the first and 1 in the second.
	/// </summary>
	public const int	LIMIT_GACHA_TYPE_ID_BEGINNER	= 3;
	public const int	LIMIT_GACHA_TYPE_ID_RARE5		= 4;

	/// <summary>
	/// GACHA_RESULT and ABILITY_RESULT both use -1 for an error and 0 for new, but 1 means AWAKE in
	/// the first and OVER in the second.
	/// </summary>
	public const int	GACHA_RESULT_ERROR		= -1;
	public const int	GACHA_RESULT_NEW		= 0;
	public const int	GACHA_RESULT_AWAKE		= 1;
	public const int	GACHA_RESULT_PAYOUT		= 2;
	public const int	GACHA_RESULT_REGET		= 3;

	public const int	ABILITY_RESULT_ERROR	= -1;
	public const int	ABILITY_RESULT_NEW		= 0;
	public const int	ABILITY_RESULT_OVER		= 1;

	/// <summary>
	/// These are declared out of numeric order. By value the order is RARITY 0, ELEMENT 1,
	/// ARMY_TYPE 2, SEX 3, CARD_UP 4.
	/// </summary>
	public const int	GACHA_PROC_RARITY		= 0;
	public const int	GACHA_PROC_SEX			= 3;
	public const int	GACHA_PROC_ELEMENT		= 1;
	public const int	GACHA_PROC_ARMY_TYPE	= 2;
	public const int	GACHA_PROC_CARD_UP		= 4;

	/// <summary>
	/// The pay types are FP 0 and JUEL 1, while GACHA_ID_JUEL and GACHA_ID_FP, further down, are 1
	/// and 2, so the same word maps to different numbers in the two groups.
	/// </summary>
	public const int	GACHA_PAY_TYPE_FP		= 0;
	public const int	GACHA_PAY_TYPE_JUEL		= 1;
	public const int	GACHA_PAYBACK_JUEL_PAR_CARD		= 4;
	public const int	GACHA_PAYBACK_TICKET_PAR_CARD	= 10;
	/// <summary>
	/// Six entries: 0, 0, 10, 30, 50, 50. Positions 0 and 1 both give 0 and positions 4 and 5 both
	/// give 50.
	/// </summary>
	public static int[]	GACHA_PAYBACK_TICKET	= {0,0,10,30,50,50};

	public const int	SCRATCH_POINT_NUM		= 12;

	// チャット
	public const int	CHATROOM_TYPE_NON		= -1;
	/// <summary>
	/// Room types 0-3 are counted by CHATROOM_TYPE_COUNT (4), so 0 to COUNT - 1 covers them all,
	/// and CHATROOM_TYPE_NON (-1) stays outside that range.
	/// </summary>
	public const int	CHATROOM_TYPE_TALK		= 0;
	public const int	CHATROOM_TYPE_FRIEND	= 1;
	public const int	CHATROOM_TYPE_QUESTION	= 2;
	public const int	CHATROOM_TYPE_REQUEST	= 3;
	public const int	CHATROOM_TYPE_COUNT		= 4;

	/// <summary>
	/// The chat types run 0-3 and then jump to 9 for the last entry.
	/// </summary>
	public const int	CHAT_TYPE_ROOM			= 0;
	public const int	CHAT_TYPE_CLAN			= 1;
	public const int	CHAT_TYPE_CLAN_SUPPORT	= 2;
	public const int	CHAT_TYPE_CLAN_RECORD	= 3;
	public const int	CHAT_TYPE_const			= 9;

	/// <summary>
	/// The _EX codes keep the same order as the plain ones, so each is its plain code plus 2:
	/// BEFORE 1 becomes 3 and AFTER 2 becomes 4.
	/// </summary>
	public const int	CHAT_GET_TYPE_NORMAL	= 0;
	public const int	CHAT_GET_TYPE_BEFORE	= 1;
	public const int	CHAT_GET_TYPE_AFTER		= 2;
	public const int	CHAT_GET_TYPE_BEFORE_EX	= 3;
	public const int	CHAT_GET_TYPE_AFTER_EX	= 4;

	public const int	CHATROOM_LIMIT			= 10;
	public const int	CHATBALOON_LENGTH		= 30;

	/// <summary>
	/// Both user lists are capped at 100. ADD_FAVORITE_USER_ERROR_LIMIT and
	/// ADD_BLACKLIST_USER_ERROR_LIMIT both use the value 2.
	/// </summary>
	public const int	FAVORITE_USER_LIMIT		= 100;
	public const int	BLACKLIST_USER_LIMIT	= 100;

	// 実績
	public const int	RECORD_ID_TUTORIAL				= 0;
	/// <summary>
	/// Record IDs fall into blocks: 0-27, 1000-1015, 2000-2001, 2100-2110 and 3000. Within them,
	/// USE_UNITTYPEn is 13 + n, GW_ARMYTYPEn_ONLY is 1004 + n, GW_ELEMENTn_ONLY is 1010 + n and
	/// DAILY_n is 2099 + n, so DAILY_11 is 2110.
	/// </summary>
	public const int	RECORD_ID_FRIEND_NUM			= 1;
	public const int	RECORD_ID_GACHA_FP_NUM			= 2;
	public const int	RECORD_ID_GACHA_FP_R_NUM		= 3;
	public const int	RECORD_ID_GET_MONEY_NUM			= 4;
	public const int	RECORD_ID_COMPOSITION_CARD_NUM	= 5;
	public const int	RECORD_ID_AWAKE_CARD_NUM		= 6;
	public const int	RECORD_ID_EVOLUTION_CARD_NUM	= 7;
	public const int	RECORD_ID_USE_TICKET_NUM		= 8;
	/// <summary>
	/// The three kill records (9-11) equal 9 plus ENEMY_KIND_GOBLIN, SKELETON and ARMOR (0-2); the
	/// other five enemy kinds have no kill record here.
	/// </summary>
	public const int	RECORD_ID_KILL_GOBLIN_NUM		= 9;
	public const int	RECORD_ID_KILL_SKELETON_NUM		= 10;
	public const int	RECORD_ID_KILL_ARMOR_NUM		= 11;
	public const int	RECORD_ID_KILLBYSKILL_NUM		= 12;
	public const int	RECORD_ID_USE_UNITTYPE0_NUM		= 13;
	public const int	RECORD_ID_USE_UNITTYPE1_NUM		= 14;
	public const int	RECORD_ID_USE_UNITTYPE2_NUM		= 15;
	public const int	RECORD_ID_USE_UNITTYPE3_NUM		= 16;
	public const int	RECORD_ID_USE_UNITTYPE4_NUM		= 17;
	public const int	RECORD_ID_USE_UNITTYPE5_NUM		= 18;
	public const int	RECORD_ID_GET_ARTIFACT_NUM		= 19;
	public const int	RECORD_ID_TIME_BONUS_NUM		= 20;
	public const int	RECORD_ID_JOIN_CLAN				= 21;
	public const int	RECORD_ID_CLAN_SUPPORT_NUM		= 22;
	public const int	RECORD_ID_USE_ORB_NUM			= 23;
	public const int	RECORD_ID_CLAN_BATTLE_WIN_NUM	= 24;
	public const int	RECORD_ID_TOTAL_LOGIN_NUM		= 25;
	public const int	RECORD_ID_CHAIN_LOGIN_NUM		= 26;
	public const int	RECORD_ID_SKILL_CHAIN_MAX_NUM	= 27;
	public const int	RECORD_ID_GW_UNIQUE_ELEMENT		= 1000;
	public const int	RECORD_ID_GW_UNIQUE_ARMY		= 1001;
	public const int	RECORD_ID_GW_RARITY_R_ONLY		= 1002;
	public const int	RECORD_ID_GW_RARITY_HR_ONLY		= 1003;
	public const int	RECORD_ID_GW_ARMYTYPE0_ONLY		= 1004;
	public const int	RECORD_ID_GW_ARMYTYPE1_ONLY		= 1005;
	public const int	RECORD_ID_GW_ARMYTYPE2_ONLY		= 1006;
	public const int	RECORD_ID_GW_ARMYTYPE3_ONLY		= 1007;
	public const int	RECORD_ID_GW_ARMYTYPE4_ONLY		= 1008;
	public const int	RECORD_ID_GW_ARMYTYPE5_ONLY		= 1009;
	public const int	RECORD_ID_GW_ELEMENT0_ONLY		= 1010;
	public const int	RECORD_ID_GW_ELEMENT1_ONLY		= 1011;
	public const int	RECORD_ID_GW_ELEMENT2_ONLY		= 1012;
	public const int	RECORD_ID_GW_ELEMENT3_ONLY		= 1013;
	public const int	RECORD_ID_GW_ELEMENT4_ONLY		= 1014;
	public const int	RECORD_ID_GW_TWOUNIT_ONLY		= 1015;
	public const int	RECORD_ID_EVENT_JOING_GVG		= 2000;
	public const int	RECORD_ID_EVENT_WIN_GVG			= 2001;
	public const int	RECORD_ID_DAILY_1				= 2100;
	public const int	RECORD_ID_DAILY_2				= 2101;
	public const int	RECORD_ID_DAILY_3				= 2102;
	public const int	RECORD_ID_DAILY_4				= 2103;
	public const int	RECORD_ID_DAILY_5				= 2104;
	public const int	RECORD_ID_DAILY_6				= 2105;
	public const int	RECORD_ID_DAILY_7				= 2106;
	public const int	RECORD_ID_DAILY_8				= 2107;
	public const int	RECORD_ID_DAILY_9				= 2108;
	public const int	RECORD_ID_DAILY_10				= 2109;
	public const int	RECORD_ID_DAILY_11				= 2110;
	public const int	RECORD_ID_REVIEW				= 3000;

	// 敵の種類
	public const int	ENEMY_KIND_GOBLIN		= 0;
	public const int	ENEMY_KIND_SKELETON		= 1;
	public const int	ENEMY_KIND_ARMOR		= 2;
	public const int	ENEMY_KIND_GRYPHON		= 3;
	public const int	ENEMY_KIND_MINOTAUR		= 4;
	public const int	ENEMY_KIND_BEAST		= 5;
	public const int	ENEMY_KIND_ELEMENT		= 6;
	public const int	ENEMY_KIND_DRAGON		= 7;

	// 機種変更
	public const int	USER_CHANGE_LIMIT		= 259200;
	/// <summary>
	/// USER_CHANGE_LIMIT (259200) is 3 × 86400, three times RAID_HELP_LOGIN_TIME_GUILD. At 12
	/// characters, the change code is longer than the 8-character invite and display IDs.
	/// </summary>
	public const int	USER_CHANGE_CODE_LENGTH	= 12;
	public const int	USER_CHANGE_CODE_NUM_TRY_GENERATE	= 10;

	public const int	MAPACT_STATE_WAIT		= 0;
	public const int	MAPACT_STATE_FIR		= 1;
	public const int	MAPACT_STATE_ATK		= 2;
	public const int	MAPACT_STATE_DEF		= 3;

	public const int	DL_TYPE_FIRST			= 0;
	public const int	DL_TYPE_MANUAL			= 1;

	public const float	QUET_TIMEBONUS_RATE		= 0.5f;

	// メッセージ
	public const int	MESSAGE_TYPE_NORMAL		= 0;
	public const int	MESSAGE_TYPE_FRIEND		= 1;
	/// <summary>
	/// These list types match only as exact lowercase text.
	/// </summary>
	public const string	MESSAGELIST_TYPE_RECEIVE	= "receive";
	public const string	MESSAGELIST_TYPE_SEND		= "send";

	// キャンペーン
	public const int	CAMPAIGN_TYPE_INVITE_SELF	= 0;
	/// <summary>
	/// The invite pair is split: INVITE_SELF is 0 and INVITE_OTHER is 9, with SINGLE (1) and MULTI
	/// (2) between them.
	/// </summary>
	public const int	CAMPAIGN_TYPE_INVITE_OTHER	= 9;
	public const int	CAMPAIGN_TYPE_SINGLE		= 1;
	public const int	CAMPAIGN_TYPE_MULTI			= 2;

	public const int	VOTE_TYPE_UNLIMIT		= 0;
	public const int	VOTE_TYPE_DAY			= 1;

	// コンテンツ種別
	public const int	CONTENTS_TYPE_COIN			= 0;
	public const int	CONTENTS_TYPE_ORB			= 1;
	public const int	CONTENTS_TYPE_CARD			= 2;
	public const int	CONTENTS_TYPE_BADGE			= 3;
	public const int	CONTENTS_TYPE_ITEM			= 4;
	public const int	CONTENTS_TYPE_JUEL			= 5;
	public const int	CONTENTS_TYPE_MEDAL			= 6;
	public const int	CONTENTS_TYPE_AP			= 7;
	public const int	CONTENTS_TYPE_PEXP			= 8;
	public const int	CONTENTS_TYPE_UNLOCK_Q		= 9;
	public const int	CONTENTS_TYPE_FP			= 10;
	public const int	CONTENTS_TYPE_U_DEGREE		= 11;
	public const int	CONTENTS_TYPE_G_DEGREE		= 12;
	public const int	CONTENTS_TYPE_DTICKET		= 13;
	public const int	CONTENTS_TYPE_ABILITY		= 14;
	public const int	CONTENTS_TYPE_LP			= 15;
	public const int	CONTENTS_TYPE_TREE			= 16;
	public const int	CONTENTS_TYPE_MANA			= 17;
	public const int	CONTENTS_TYPE_TTICKET		= 18;
	public const int	CONTENTS_TYPE_JUELFRAGMENT	= 19;
	public const int	CONTENTS_TYPE_RAINBOW_BALL	= 20;
	public const int	CONTENTS_TYPE_CHAT_STAMP	= 21;
	public const int	CONTENTS_TYPE_STORY_DROP	= 22;

	// レイド
	public const int	RAID_STAT_ACTIVE		= 0;
	public const int	RAID_STAT_KILLED		= 1;
	public const int	RAID_STAT_TIMEUP		= 2;
	public const int	RAID_STAT_DISABLE		= 3;
	public const int	RAID_STAT_CLOSED		= 4;
	public const int	RAID_QUEST_COST			= 10;
	/// <summary>
	/// Each _SP value scales its plain counterpart: cost 10 to 25 (×2.5), time 90 to 150, money
	/// 2000 to 6000 (×3) and PEXP 300 to 750 (×2.5).
	/// </summary>
	public const int	RAID_QUEST_COST_SP		= 25;
	public const int	RAID_QUEST_TIME			= 90;
	public const int	RAID_QUEST_TIME_SP		= 150;
	/// <summary>
	/// RAID_HELP_USER_GUILD (20) equals CLAN_MEMBER_MAX. RAID_HELP_LOGIN_TIME_FRIEND (1800) equals
	/// RAID_RECOVERY_TP_TIME, and RAID_TIME_LIMIT (3600) is twice that.
	/// </summary>
	public const int	RAID_HELP_USER_MAX		= 30;
	public const int	RAID_HELP_USER_GUILD	= 20;
	public const int	RAID_HELP_LOGIN_TIME_FRIEND	= 1800;
	public const int	RAID_HELP_LOGIN_TIME_GUILD	= 86400;
	public const int	RAID_DROP_MONEY			= 2000;
	public const int	RAID_DROP_PEXP			= 300;
	public const int	RAID_DROP_MONEY_SP		= 6000;
	public const int	RAID_DROP_PEXP_SP		= 750;
	/// <summary>
	/// These multipliers are floats, so scaling an int by one gives a float, for example 1000 * 3f
	/// = 3000f, which needs an explicit cast to be stored as an int.
	/// </summary>
	public const float	RAID_BOOST_RATE_ATK		= 3f;
	public const float	RAID_BOOST_RATE_HP		= 3f;
	public const int	RAID_TIME_LIMIT			= 3600;
	public const int	RAID_POINT_OWNER		= 100;
	public const int	RAID_POINT_KILLER		= 50;
	public const int	RAID_POINT_TOTAL_MAX_DAMAGE	= 150;
	public const int	RAID_POINT_MAX_DAMAGE	= 100;
	public const int	RAID_RANKING_DEF		= 99999;
	/// <summary>
	/// RAID_TP_MAX_JUEL (10) is 2 above this free cap (8).
	/// </summary>
	public const int	RAID_TP_MAX_FREE		= 8;
	public const int	RAID_TP_MAX_JUEL		= 10;
	public const int	RAID_RECOVERY_TP_TIME	= 1800;

	// デバッグ編集
	public const int	DEBUG_EDIT_TYPE_ITEM_GET		= 5;
	/// <summary>
	/// The debug edit codes are sparse: 5, 7-10, 12-15 and 20-25, with the values between them
	/// unnamed.
	/// </summary>
	public const int	DEBUG_EDIT_TYPE_CLAN_EQUIP_EXP	= 7;
	public const int	DEBUG_EDIT_TYPE_GVG_JOIN_POINT	= 8;
	public const int	DEBUG_EDIT_TYPE_SP				= 9;
	public const int	DEBUG_EDIT_TYPE_UNIT_LEVEL		= 10;
	public const int	DEBUG_EDIT_TYPE_UNIT_GET		= 12;
	public const int	DEBUG_EDIT_TYPE_BADGE_GET		= 13;
	public const int	DEBUG_EDIT_TYPE_CLEAR_QUEST		= 14;
	public const int	DEBUG_EDIT_TYPE_PRESENT			= 15;
	public const int	DEBUG_EDIT_TYPE_MONEY			= 20;
	public const int	DEBUG_EDIT_TYPE_ORB				= 21;
	public const int	DEBUG_EDIT_TYPE_JUEL			= 22;
	public const int	DEBUG_EDIT_TYPE_MEDAL			= 23;
	public const int	DEBUG_EDIT_TYPE_FP				= 24;
	public const int	DEBUG_EDIT_TYPE_EXP				= 25;

	/// <summary>
	/// This equals TimeSpan.TicksPerMillisecond, so dividing a tick count by it gives whole
	/// milliseconds: 25,000,000 ticks / 10000 = 2500. Being a long, it keeps products with tick
	/// counts in long arithmetic.
	/// </summary>
	public const long	TIME_CONVERT_RATE		= 10000L;
	/// <summary>
	/// -2 differs from NODATA (-1), the other negative sentinel in this class, so the two can never
	/// be confused.
	/// </summary>
	public const int	GM_ACOUNT_ID			= -2;

	public const int	STORY_DISP_STATE_HIDDEN			= 0;
	public const int	STORY_DISP_STATE_CLEAR			= 1;
	public const int	STORY_DISP_STATE_LIMIT_AND_AFTER	= 2;
	public const int	STORY_DISP_STATE_LIMIT			= 3;
	public const int	STORY_DISP_STATE_LIMIT_AND_CLEAR	= 4;
	public const int	STORY_DISP_STATE_ALL			= 5;

	public const int	LIMIT_ID_BEGINNER_GACHA	= 1;
	public const int	LIMIT_ID_SP_GACHA		= 2;

	/// <summary>
	/// Both completed states are non-zero, so status != MISSION_STATUS_PROG matches either COMP_NEW
	/// or COMP.
	/// </summary>
	public const int	MISSION_STATUS_PROG		= 0;
	public const int	MISSION_STATUS_COMP_NEW	= 1;
	public const int	MISSION_STATUS_COMP		= 2;

	public const int	NAVI_MINTY				= 0;
	public const int	NAVI_COCORO				= 1;
	public const int	NAVI_LEAFIA				= 2;

	public const int	DIFFICULT_ROOM_TYPE_SINGLE			= 0;
	public const int	DIFFICULT_ROOM_TYPE_MULTI			= 1;
	public const int	DIFFICULT_ROOM_PLAYER_STATE_TOP		= 0;
	public const int	DIFFICULT_ROOM_PLAYER_STATE_READY	= 1;
	public const int	DIFFICULT_ROOM_PLAYER_STATE_LOAD	= 2;
	public const int	DIFFICULT_ROOM_PLAYER_STATE_QUEST	= 3;
	/// <summary>
	/// The room ID is 5 characters, the shortest of the generated codes, with the same 10-attempt
	/// bound as the others. Player states run TOP, READY, LOAD, QUEST as 0-3.
	/// </summary>
	public const int	DIFFICULT_ROOM_ID_TRY_COUNT			= 10;
	public const int	DIFFICULT_ROOM_ID_LENGTH			= 5;

	// エラーコード
	public const int	ERROR_NON				= 0;
	/// <summary>
	/// Most *_ERROR_NON / *_ERROR families below repeat this pattern, with 0 for none and 1 for a
	/// general error. Codes from 2 upward are reused by many families, so a detailed code means
	/// something only together with the operation that returned it.
	/// </summary>
	public const int	ERROR					= 1;
	/// <summary>
	/// COMMON_RES_NO_JUEL (1001) equals DUEL_START_CLOSE, while the 9001 and 9002 codes stand apart
	/// from every other range here.
	/// </summary>
	public const int	COMMON_RES_NO_JUEL		= 1001;
	public const int	LP_OVER					= 115;
	public const int	ITEM_OVER				= 116;
	public const int	ERROR_SERVERVER_MYPAGE	= 9001;
	public const int	ERROR_SERVERVER_TITLE	= 9002;
	/// <summary>
	/// The 200-204 codes also overlap other names: 201 is the value of ITEM_ERROR_TIME_LILMIT_OVER
	/// as well.
	/// </summary>
	public const int	ERROR_BLOCK_USER		= 200;
	public const int	ERROR_BLOCKED_USER		= 201;
	public const int	ERROR_MESSAGE_LIMIT_SELF	= 203;
	public const int	ERROR_MESSAGE_LIMIT_TARGET	= 204;
	/// <summary>
	/// 300 and 301 do not collide with the other three-digit reply ranges in this class: the clan
	/// 500s, guild battle 600s, raid 700s, 800s and 901.
	/// </summary>
	public const int	NGWORD_ERROR			= 300;
	public const int	NGWORD_ERROR_FILTER		= 301;

	public const int	AP_ERROR_NON			= 0;
	public const int	AP_ERROR_LOST			= 1;
	public const int	AP_ERROR_SQL			= 2;

	public const int	REGISTUSER_ERROR_NON		= 0;
	public const int	REGISTUSER_ERROR_USERNAME	= 1;
	public const int	REGISTUSER_ERROR_CREATE		= 2;
	public const int	REGISTUSER_ERROR_SESSION	= 3;
	public const int	REGISTUSER_ERROR_CLAN		= 4;

	/// <summary>
	/// Login codes 1-3 form one range, and 101-103 start a separate one; 101 and 102 equal
	/// CONTENTS_ERROR_GJ and CONTENTS_ERROR_CARD in value.
	/// </summary>
	public const int	LOGIN_ERROR_NON				= 0;
	public const int	LOGIN_ERROR_USERID			= 1;
	public const int	LOGIN_ERROR_SESSION			= 2;
	public const int	LOGIN_ERROR_UUID			= 3;
	public const int	LOGIN_ERROR_UPDATE_CLIENT	= 101;
	public const int	LOGIN_ERROR_UPDATE_RESOURCE	= 102;
	public const int	LOGIN_ERROR_DELETED			= 103;

	public const int	GET_QUEST_ERROR_NON				= 0;
	public const int	GET_QUEST_ERROR					= 1;
	public const int	GET_QUEST_ERROR_HP				= 2;
	public const int	GET_QUEST_ERROR_HPUPDATE		= 3;
	public const int	GET_QUEST_ERROR_UNLOCKUPDATE	= 4;
	public const int	GET_QUEST_ERROR_FPUPDATE		= 5;
	public const int	GET_QUEST_ERROR_TIMELIMIT		= 6;
	public const int	GET_QUEST_ERROR_ACTIVEDECK		= 7;
	public const int	GET_QUEST_ERROR_ENEMYLIST		= 8;
	public const int	GET_QUEST_ERROR_BOSSLIST		= 9;
	public const int	GET_QUEST_ERROR_ADDREWARD		= 10;
	public const int	GET_QUEST_ERROR_BADGE_MAX		= 11;
	public const int	GET_QUEST_ERROR_PRESENT_MAX		= 12;

	public const int	CLEAR_QUEST_ERROR_NON			= 0;
	public const int	CLEAR_QUEST_ERROR				= 1;
	public const int	CLEAR_QUEST_ERROR_LVUP			= 2;
	public const int	CLEAR_QUEST_ERROR_CARDUPDATE	= 3;
	public const int	CLEAR_QUEST_ERROR_UNLOCKUPDATE	= 4;
	public const int	CLEAR_QUEST_ERROR_CLEARTIME		= 5;

	public const int	CONTINUE_QUEST_ERROR_NON		= 0;
	public const int	CONTINUE_QUEST_ERROR			= 1;
	public const int	CONTINUE_QUEST_ERROR_JUEL		= 2;
	public const int	CONTINUE_QUEST_ERROR_LIMIT		= 3;

	public const int	GET_NOVEL_ERROR_NOVELID			= 2;

	/// <summary>
	/// Friend request codes run 0 to 11 with no gaps. DUPLICATE (8) and REQUEST_DUPLICATE (10) are
	/// distinct codes, as are BLOCKED (6) and BLOCKED_TARGET (11).
	/// </summary>
	public const int	FRIEND_REQUEST_ERROR_NON				= 0;
	public const int	FRIEND_REQUEST_ERROR					= 1;
	public const int	FRIEND_REQUEST_ERROR_INSERT				= 2;
	public const int	FRIEND_REQUEST_ERROR_LIMITOVER_MINE		= 3;
	public const int	FRIEND_REQUEST_ERROR_LIMITOVER_TARGET	= 4;
	public const int	FRIEND_REQUEST_ERROR_STATUS				= 5;
	public const int	FRIEND_REQUEST_ERROR_BLOCKED			= 6;
	public const int	FRIEND_REQUEST_ERROR_REQUEST_MAX		= 7;
	public const int	FRIEND_REQUEST_ERROR_DUPLICATE			= 8;
	public const int	FRIEND_REQUEST_ERROR_TARGET_REQUEST_MAX	= 9;
	public const int	FRIEND_REQUEST_ERROR_REQUEST_DUPLICATE	= 10;
	public const int	FRIEND_REQUEST_ERROR_BLOCKED_TARGET		= 11;

	public const int	FRIEND_DELETE_ERROR_NON			= 0;
	public const int	FRIEND_DELETE_ERROR				= 1;

	public const int	FRIEND_USEPOINT_ERROR_NON		= 0;
	public const int	FRIEND_USEPOINT_ERROR			= 1;
	public const int	FRIEND_USEPOINT_ERROR_POINT		= 0;

	public const int	GACHA_STATE_DISABLE		= 0;
	public const int	GACHA_STATE_ENABLE		= 1;
	public const int	GACHA_ID_JUEL			= 1;
	public const int	GACHA_ID_FP				= 2;
	public const int	GACHA_TD_FP_R			= 3;
	/// <summary>
	/// CHANCE_GACHA_COST (2000) is ten times FRIEND_GACHA_COST (200), and both are far above this
	/// cost of 5.
	/// </summary>
	public const int	JUEL_GACHA_COST			= 5;
	public const int	FRIEND_GACHA_COST		= 200;
	public const int	CHANCE_GACHA_COST		= 2000;

	public const int	GACHA_ERROR_NON				= 0;
	public const int	GACHA_ERROR					= 1;
	public const int	GACHA_ERROR_JUEL			= 2;
	public const int	GACHA_ERROR_FP				= 3;
	public const int	GACHA_ERROR_DISABLE			= 4;
	public const int	GACHA_ERROR_ITEM			= 5;
	public const int	GACHA_ERROR_LIMITED			= 6;
	public const int	GACHA_ERROR_NO_FREE_TIME	= 7;

	public const int	ITEM_ERROR_TIME_LILMIT_OVER	= 201;

	/// <summary>
	/// Composition errors run 0-6 and evolution errors 0-13. Both families use 2 for NOTFOUND, 3
	/// for BADPARAM and 5 for PAY, but 4 and 6 mean different things in each.
	/// </summary>
	public const int	COMPOSITION_CARD_ERROR_NON		= 0;
	public const int	COMPOSITION_CARD_ERROR			= 1;
	public const int	COMPOSITION_CARD_ERROR_NOTFOUND	= 2;
	public const int	COMPOSITION_CARD_ERROR_BADPARAM	= 3;
	public const int	COMPOSITION_CARD_ERROR_UPDATE	= 4;
	public const int	COMPOSITION_CARD_ERROR_PAY		= 5;
	public const int	COMPOSITION_CARD_ERROR_MAX_LV	= 6;

	public const int	EVOLUTION_CARD_ERROR_NON			= 0;
	public const int	EVOLUTION_CARD_ERROR				= 1;
	public const int	EVOLUTION_CARD_ERROR_NOTFOUND		= 2;
	public const int	EVOLUTION_CARD_ERROR_BADPARAM		= 3;
	public const int	EVOLUTION_CARD_ERROR_UNEQUIP		= 4;
	public const int	EVOLUTION_CARD_ERROR_PAY			= 5;
	public const int	EVOLUTION_CARD_ERROR_DELETE			= 6;
	public const int	EVOLUTION_CARD_ERROR_DELETE_E		= 7;
	public const int	EVOLUTION_CARD_ERROR_AREADY_AWAKE	= 8;
	public const int	EVOLUTION_CARD_ERROR_AREADY_PAY		= 9;
	public const int	EVOLUTION_CARD_ERROR_UPDATE_DECK	= 10;
	public const int	EVOLUTION_CARD_ERROR_UPDATE_LEADER	= 11;
	public const int	EVOLUTION_CARD_ERROR_LEVEL			= 12;
	public const int	EVOLUTION_CARD_ERROR_IN_GVG_ATTACK	= 13;

	public const int	PAYOUT_CARD_ERROR_NON		= 0;
	public const int	PAYOUT_CARD_ERROR			= 1;
	public const int	PAYOUT_CARD_ERROR_USER		= 2;
	public const int	PAYOUT_CARD_ERROR_MONEY		= 3;
	public const int	PAYOUT_CARD_ERROR_CARDDEL	= 4;

	public const int	UPDATE_DECK_ERROR_NON		= 0;
	public const int	UPDATE_DECK_ERROR			= 1;
	public const int	UPDATE_DECK_ERROR_DECKSIZE	= 2;
	public const int	UPDATE_DECK_ERROR_UPDATE	= 3;

	public const int	EXTEND_CARD_MAX_ERROR_NON	= 0;
	public const int	EXTEND_CARD_MAX_ERROR		= 1;
	public const int	EXTEND_CARD_MAX_ERROR_JUEL	= 2;
	public const int	EXTEND_CARD_MAX_ERROR_LIMIT	= 3;

	/// <summary>
	/// Clan replies sit between 510 and 550, with the guild-battle states packed into 530-536; no
	/// other code in this class falls in that span.
	/// </summary>
	public const int	RES_CLAN_MEMBER_MAX				= 510;
	public const int	RES_CLAN_SCOUT_ALREADY			= 520;
	public const int	RES_CLAN_IN_BATTLE				= 530;
	public const int	RES_CLAN_IN_GVG_EVENT			= 531;
	public const int	RES_CLAN_IN_GVG_EVENT_AFTER		= 532;
	public const int	RES_CLAN_IN_GVG_MATCHING		= 533;
	public const int	RES_CLAN_IN_GVG_MATCHING_NONE	= 534;
	public const int	RES_CLAN_IN_GVG_NOT_JOINED		= 535;
	public const int	RES_CLAN_IN_GVG_TOURNAMENT		= 536;
	public const int	RES_CLAN_IN_RAID_EVENT			= 541;
	public const int	RES_CLAN_EQUIP_LEVEL_MAX		= 550;

	public const int	ADD_RECRUIT_CLAN_ERROR_NON	= 0;
	public const int	ADD_RECRUIT_CLAN_ERROR		= 1;

	public const int	REQUEST_JOIN_ERROR_NON		= 0;
	public const int	REQUEST_JOIN_ERROR			= 1;

	public const int	ANSWER_JOIN_ERROR_NON			= 0;
	public const int	ANSWER_JOIN_ERROR				= 1;
	public const int	ANSWER_JOIN_ERROR_COUNTLIMIT	= 2;
	public const int	ANSWER_JOIN_ERROR_LVLIMIT		= 3;
	public const int	ANSWER_JOIN_ERROR_MEMBER		= 4;

	public const int	SCOUT_CLAN_ANSWER_ERROR_NON		= 0;
	public const int	SCOUT_CLAN_ANSWER_ERROR			= 1;
	public const int	SCOUT_CLAN_ANSWER_ERROR_ADDUSER	= 2;
	public const int	SCOUT_CLAN_ANSWER_ERROR_ADDNEWS	= 3;
	public const int	SCOUT_CLAN_ANSWER_ERROR_DELHOPE	= 4;

	public const int	CREATE_CLAN_ERROR_NON			= 0;
	public const int	CREATE_CLAN_ERROR				= 1;
	public const int	CREATE_CLAN_ERROR_CREATE		= 2;
	public const int	CREATE_CLAN_ERROR_ADDUSER		= 3;
	public const int	CREATE_CLAN_ERROR_ADDNEWS		= 4;
	public const int	CREATE_CLAN_ERROR_ADDPROPARTY	= 5;
	public const int	CREATE_CLAN_ERROR_LEVELLIMIT	= 6;

	public const int	GET_GVG_STATE_ERROR_NON			= 0;
	public const int	GET_GVG_STATE_ERROR				= 1;
	public const int	GET_GVG_STATE_ERROR_SCHEDULE	= 2;

	public const int	GVG_NO_PRIVILEGE		= 601;

	/// <summary>
	/// Raid replies start at 700 rather than 0, so unlike the *_ERROR_NON families, the 'none'
	/// value here is 700.
	/// </summary>
	public const int	RAID_RES_NON			= 700;
	public const int	RAID_RES_CLOSE			= 701;
	public const int	RAID_RES_KILLED			= 702;
	public const int	RAID_RES_TIMEUP			= 703;
	public const int	RAID_RES_FAILED			= 704;
	public const int	RAID_RES_NO_TP			= 705;
	public const int	RAID_RES_TP_MAX			= 706;

	/// <summary>
	/// MUSOU_RES_ERROR and STORY_EVENT_RES_ERROR are both 1, while their other codes sit at 802-804
	/// and 901, so each of these families mixes the general 1 with its own hundreds range.
	/// </summary>
	public const int	MUSOU_RES_ERROR			= 1;
	public const int	MUSOU_RES_BP_MAX		= 802;
	public const int	MUSOU_RES_BP_NONE		= 803;
	public const int	MUSOU_RES_CLOSE			= 804;

	public const int	STORY_EVENT_RES_ERROR	= 1;
	public const int	STORY_EVENT_RES_CLOSE	= 901;

	/// <summary>
	/// Every GET_GVG_* family uses only 0 and 1, except the schedule family, which adds a third
	/// code: GET_GVG_SCHEDULE_DB_ERROR (2).
	/// </summary>
	public const int	GET_GVG_REAGUE_ERROR_NON		= 0;
	public const int	GET_GVG_REAGUE_ERROR			= 1;
	public const int	GET_GVG_RECORD_ERROR_NON		= 0;
	public const int	GET_GVG_RECORD_ERROR			= 1;
	public const int	GET_GVG_AREA_ERROR_NON			= 0;
	public const int	GET_GVG_AREA_ERROR				= 1;
	public const int	GET_GVG_AREA_BIND_ERROR_NON		= 0;
	public const int	GET_GVG_AREA_BIND_ERROR			= 1;
	public const int	GET_GVG_CLAN_SCORE_ERROR_NON	= 0;
	public const int	GET_GVG_CLAN_SCORE_ERROR		= 1;
	public const int	GET_GVG_SCHEDULE_ERROR_NON		= 0;
	public const int	GET_GVG_SCHEDULE_ERROR			= 1;
	public const int	GET_GVG_SCHEDULE_DB_ERROR		= 2;
	public const int	GET_GVG_CLAN_SCORE_RANKING_ERROR_NON	= 0;
	public const int	GET_GVG_CLAN_SCORE_RANKING_ERROR		= 1;

	/// <summary>
	/// 610 and 611 sit beside GVG_NO_PRIVILEGE (601) in the 600s.
	/// </summary>
	public const int	GVG_ANSEWER_SUPPORT_ANSWERD		= 610;
	public const int	GVG_ANSEWER_SUPPORT_CLEARED		= 611;

	public const int	ADD_JUEL_ERROR_NON		= 0;
	public const int	ADD_JUEL_ERROR			= 1;

	/// <summary>
	/// REST_HP_MAX (2) is the third code of this 0/1 pair.
	/// </summary>
	public const int	REST_HP_ERROR_NON		= 0;
	public const int	REST_HP_ERROR			= 1;
	public const int	REST_HP_MAX				= 2;

	public const int	SET_ACTIVE_DECK_NON		= 0;
	public const int	SET_ACTIVE_DECK			= 1;

	public const int	TICKET_SHOP_BUY_ERROR_NON	= 0;
	public const int	TICKET_SHOP_BUY_ERROR		= 1;

	/// <summary>
	/// CONTENTS_ERROR codes run from 100 (COIN) to 112, with NON left at 0; LP_OVER (115) and
	/// ITEM_OVER (116) lie just past this range.
	/// </summary>
	public const int	CONTENTS_ERROR_NON		= 0;
	public const int	CONTENTS_ERROR_COIN		= 100;
	public const int	CONTENTS_ERROR_GJ		= 101;
	public const int	CONTENTS_ERROR_CARD		= 102;
	public const int	CONTENTS_ERROR_MATERIAL	= 103;
	public const int	CONTENTS_ERROR_BADGE	= 104;
	public const int	CONTENTS_ERROR_ITEM		= 105;
	public const int	CONTENTS_ERROR_JUEL		= 106;
	public const int	CONTENTS_ERROR_MEDAL	= 107;
	public const int	CONTENTS_ERROR_AP		= 108;
	public const int	CONTENTS_ERROR_ADDEXP	= 109;
	public const int	CONTENTS_ERROR_CHREXP	= 110;
	public const int	CONTENTS_ERROR_UNLOCK	= 111;
	public const int	CONTENTS_ERROR_FP		= 112;

	/// <summary>
	/// The favourite and blacklist families both use 2 for their LIMIT error; the blacklist family
	/// adds 3 for ADD_BLACKLIST_USER_FRIEND.
	/// </summary>
	public const int	ADD_FAVORITE_USER_ERROR_NON		= 0;
	public const int	ADD_FAVORITE_USER_ERROR			= 1;
	public const int	ADD_FAVORITE_USER_ERROR_LIMIT	= 2;
	public const int	REMOVE_FAVORITE_USER_ERROR_NON	= 0;
	public const int	REMOVE_FAVORITE_USER_ERROR		= 1;

	public const int	ADD_BLACKLIST_USER_ERROR_NON	= 0;
	public const int	ADD_BLACKLIST_USER_ERROR		= 1;
	public const int	ADD_BLACKLIST_USER_ERROR_LIMIT	= 2;
	public const int	ADD_BLACKLIST_USER_FRIEND		= 3;
	public const int	REMOVE_BLACKLIST_USER_ERROR_NON	= 0;
	public const int	REMOVE_BLACKLIST_USER_ERROR		= 1;

	public const int	USER_CHANGE_GET_ERROR_NON		= 0;
	public const int	USER_CHANGE_GET_ERROR			= 1;
	public const int	USER_CHANGE_DO_ERROR_NON		= 0;
	public const int	USER_CHANGE_DO_ERROR			= 1;
	public const int	USER_CHANGE_DO_ERROR_CREATE_ACOUNT	= 2;
	public const int	USER_CHANGE_DO_ERROR_CREATE_SESSION	= 3;
	public const int	USER_CHANGE_DO_ERROR_NOT_FOUND		= 4;
	public const int	USER_CHANGE_DO_ERROR_UUID_NULL		= 5;
	public const int	USER_CHANGE_DO_ERROR_UUID_UPDATE	= 6;

	public const int	CREATE_ROOM_AREADY_ERROR		= 2;

	public const int	GET_ROOM_CHAT_ERROR_NON			= 0;
	public const int	GET_ROOM_CHAT_ERROR				= 1;
	public const int	GET_ROOM_CHAT_ERROR_GET_ROOM	= 2;
	public const int	GET_ROOM_CHAT_ERROR_ST_UPDATE	= 3;
	public const int	GET_ROOM_CHAT_ERROR_CAPACITY	= 4;
	public const int	GET_ROOM_CHAT_ERROR_DELETED		= 5;

	/// <summary>
	/// BUY_EX_RES_MAX (1101) has the same value as SPARRING_START_BAD_STATUS_DECK.
	/// </summary>
	public const int	BUY_EX_RES_MAX			= 1101;

	/// <summary>
	/// The iOS and Android payment families give identical numbers to identical names, 0 to 8, so
	/// one mapping from code to meaning serves both.
	/// </summary>
	public const int	PAYMENT_IOS_ERROR_NON				= 0;
	public const int	PAYMENT_IOS_ERROR					= 1;
	public const int	PAYMENT_IOS_ERROR_VERIFY_RECEIPT	= 2;
	public const int	PAYMENT_IOS_ERROR_BAD_RECEIPT		= 3;
	public const int	PAYMENT_IOS_ERROR_PRODUCT_ID		= 4;
	public const int	PAYMENT_IOS_ERROR_OVERLAP			= 5;
	public const int	PAYMENT_IOS_ERROR_ADDNUM			= 6;
	public const int	PAYMENT_IOS_ERROR_UPDATE			= 7;
	public const int	PAYMENT_IOS_ERROR_GETITEM			= 8;

	public const int	PAYMENT_ANDROID_ERROR_NON				= 0;
	public const int	PAYMENT_ANDROID_ERROR					= 1;
	public const int	PAYMENT_ANDROID_ERROR_VERIFY_RECEIPT	= 2;
	public const int	PAYMENT_ANDROID_ERROR_BAD_RECEIPT		= 3;
	public const int	PAYMENT_ANDROID_ERROR_PRODUCT_ID		= 4;
	public const int	PAYMENT_ANDROID_ERROR_OVERLAP			= 5;
	public const int	PAYMENT_ANDROID_ERROR_ADDNUM			= 6;
	public const int	PAYMENT_ANDROID_ERROR_UPDATE			= 7;
	public const int	PAYMENT_ANDROID_ERROR_GETITEM			= 8;

	/// <summary>
	/// Duel start codes use 1000-1007 and duel clear codes 2000-2009, with NONE at 0 in both.
	/// DUEL_START_CLOSE (1001) equals COMMON_RES_NO_JUEL, and DUEL_CLEAR_ERROR (2000) and
	/// DUEL_CLEAR_CLOSE (2001) equal RES_TIME_LIMIT_NOT_OVER and RES_TIME_LIMIT_OVER.
	/// </summary>
	public const int	DUEL_START_NONE				= 0;
	public const int	DUEL_START_ERROR			= 1000;
	public const int	DUEL_START_CLOSE			= 1001;
	public const int	DUEL_START_TIMEUP			= 1002;
	public const int	DUEL_START_NO_DP			= 1003;
	public const int	DUEL_START_PARAM_ERROR		= 1004;
	public const int	DUEL_START_MATCHING			= 1005;
	public const int	DUEL_START_BAD_STATUS		= 1006;
	public const int	DUEL_START_MATCHING_ENEMY	= 1007;

	public const int	DUEL_CLEAR_NONE					= 0;
	public const int	DUEL_CLEAR_ERROR				= 2000;
	public const int	DUEL_CLEAR_CLOSE				= 2001;
	public const int	DUEL_CLEAR_TIMEUP				= 2002;
	public const int	DUEL_CLEAR_PARAM_ERROR_SELF		= 2003;
	public const int	DUEL_CLEAR_PARAM_ERROR_ENEMY	= 2004;
	public const int	DUEL_CLEAR_BAD_STATUS			= 2005;
	public const int	DUEL_CLEAR_BAD_STATUS_TIME		= 2006;
	public const int	DUEL_CLEAR_BAD_STATUS_BP		= 2007;
	public const int	DUEL_CLEAR_FAILED_UPDATE_RANKING	= 2008;
	public const int	DUEL_CLEAR_BUF_LOST				= 2009;

	public const int	CLAN_CHAT_TYPE_NORMAL			= 0;
	public const int	CLAN_CHAT_TYPE_DUEL_WAIT		= 1;
	public const int	CLAN_CHAT_TYPE_DUEL_BATTLE		= 2;
	public const int	CLAN_CHAT_TYPE_DUEL_RESULT_WIN	= 3;
	public const int	CLAN_CHAT_TYPE_DUEL_RESULT_LOSE	= 4;
	public const int	CLAN_CHAT_TYPE_DUEL_OLD			= 5;

	public const int	T_CHANGE_ENEMY_NONE		= 0;
	public const int	T_CHANGE_ENEMY_ERROR	= 1;
	public const int	T_CHANGE_ENEMY_MONEY	= 2;

	public const int	SEND_SPARRING_CHAT_NONE				= 0;
	public const int	SEND_SPARRING_CHAT_ERROR			= 1;
	public const int	SEND_SPARRING_CHAT_ALREADY_EXIST	= 2;

	/// <summary>
	/// Sparring start codes reuse the duel start values for the same suffixes (ERROR 1000, TIMEUP
	/// 1002, MATCHING 1005, BAD_STATUS 1006) and add 1101 and 1103. 1003, 1004 and 1007 have no
	/// sparring name.
	/// </summary>
	public const int	SPARRING_START_NONE				= 0;
	public const int	SPARRING_START_ERROR			= 1000;
	public const int	SPARRING_START_TIMEUP			= 1002;
	public const int	SPARRING_START_MATCHING			= 1005;
	public const int	SPARRING_START_BAD_STATUS		= 1006;
	public const int	SPARRING_START_BAD_STATUS_DECK	= 1101;
	public const int	SPARRING_START_CANCEL			= 1103;

	/// <summary>
	/// The sparring clear codes match their duel counterparts: 2000, 2002, 2005, 2007 and 2009 are
	/// ERROR, TIMEUP, BAD_STATUS, BAD_STATUS_BP and BUF_LOST in both families.
	/// </summary>
	public const int	SPARRING_CLEAR_NONE				= 0;
	public const int	SPARRING_CLEAR_ERROR			= 2000;
	public const int	SPARRING_CLEAR_TIMEUP			= 2002;
	public const int	SPARRING_CLEAR_BAD_STATUS		= 2005;
	public const int	SPARRING_CLEAR_BAD_STATUS_BP	= 2007;
	public const int	SPARRING_CLEAR_BUF_LOST			= 2009;

	public const int	SMELTING_ERROR_NONE		= 0;
	public const int	SMELTING_ERROR			= 1;
	public const int	SMELTING_BAD_STATUS		= 2;
	public const int	SMELTING_ERROR_ITEM		= 3;

	/// <summary>
	/// Support-unit codes run 0 to 11 with no gaps, and the last three separate the equip, unequip
	/// and replace failures.
	/// </summary>
	public const int	SUPPORTUNIT_ERROR_NONE				= 0;
	public const int	SUPPORTUNIT_ERROR					= 1;
	public const int	SUPPORTUNIT_ERROR_BAD_PARAMETER		= 2;
	public const int	SUPPORTUNIT_ERROR_GETDATA_FAILED	= 3;
	public const int	SUPPORTUNIT_ERROR_CANT_EQUIP		= 4;
	public const int	SUPPORTUNIT_ERROR_POS_LIMIT			= 5;
	public const int	SUPPORTUNIT_ERROR_UNIT_NOT_EXIST	= 6;
	public const int	SUPPORTUNIT_ERROR_UNIT_NOT_OWNER	= 7;
	public const int	SUPPORTUNIT_ERROR_UNIT_IN_DECK		= 8;
	public const int	SUPPORTUNIT_ERROR_EQUIP_FAILED		= 9;
	public const int	SUPPORTUNIT_ERROR_UNEQUIP_FAILED	= 10;
	public const int	SUPPORTUNIT_ERROR_REPLACE_FAILED	= 11;

	public const int	DIFFICULT_ERROR_NONE				= 0;
	public const int	DIFFICULT_ERROR						= 1;
	public const int	DIFFICULT_ERROR_CREATE_FAILED		= 2;
	public const int	DIFFICULT_ERROR_GETINFO_FAILED		= 3;
	public const int	DIFFICULT_ERROR_ALREADY_JOIN		= 4;
	/// <summary>
	/// ALREADY_JOIN (4), FAILED_JOIN (5) and FAILED_JOIN_FULL (6) are three separate join outcomes,
	/// and ROOM_NOT_FOUND (7) is a different code from ROOM_NOT_JOIN (8).
	/// </summary>
	public const int	DIFFICULT_ERROR_FAILED_JOIN			= 5;
	public const int	DIFFICULT_ERROR_FAILED_JOIN_FULL	= 6;
	public const int	DIFFICULT_ERROR_ROOM_NOT_FOUND		= 7;
	public const int	DIFFICULT_ERROR_ROOM_NOT_JOIN		= 8;
	public const int	DIFFICULT_ERROR_FAILED_EXIT			= 9;
}
