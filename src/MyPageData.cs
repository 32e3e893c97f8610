/*
 * Holds process-wide menu state as static members: the page a screen came from, last quest and
 * story selections, per-list sort keys, directions and filters, option switches such as volumes
 * and notifications, and button scale presets. Most lookup methods map a small int id to a display
 * string or sprite name from a fixed table and return an empty string outside the checked range.
 * GetAdjustCardParam derives a card's stats at a level from its base values and ServerConst growth
 * tables. The three guild battle map ids are the only values here written to PlayerPrefs, through
 * SetGVGID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using LitJson.CalreTo;

public static class MyPageData
{					
	// 遷移元記録.
	public enum LastPage
	{
		Non = 0,                // 遷移なし
        Quest,                  // クエスト遷移
        EventQuest,             // クエスト遷移（開催中）
        StoryView,              // ストーリー観賞を含むクエスト遷移　鑑賞の後にストーリーの場所に戻る仕様のため
        GuildBattle,            // ギルドバトル
        RaidMain,               // レイド～
		HeroQuest,				// 英雄クエスト
		MusouQuest,				// 夢幻窟
		Round1Quest,			// 親善試合選択
		ReBattleTutorial,		// 再戦チュートリアル中
		Duel,					// デュエル
		Tower,					// 螺旋回廊（塔）
		GuildChat,				// チャットのギルド
		Library						// ライブラリ.
	}
	/// <summary>
	/// Static, so the value survives scene loads until something sets it back to Non.
	/// </summary>
	public static LastPage m_LastPage = LastPage.Non;

	/// <summary>
	/// These start at -1, the same value as NODATA below, until a quest screen stores a selection.
	/// </summary>
	public static int LastQuestMapSelectId = -1;
	public static int LastQuestAreaSelectId = -1;
	public static int LastQuestDataSelectId = -1;
	public static int LastQuestRankSelectId = -1;


	public static float m_SliderBarPosStory = 0;
	public static float m_SliderBarPosStoryChapter = 0;
	public static int m_LastPlayStoryMode = -1;
	public static int m_LastPlayStoryChapter = -1;
	public static int m_LastPlayStory = -1;


	public const int NODATA = -1;

	/// <summary>
	/// Each class flag is 1 shifted by that class's row in ArmyNameData (row 0 is 1, row 5 is
	/// 0x20); rows 6 and 7 have no flag. All is -1, every bit set, so it contains every flag, while
	/// None contains none.
	/// </summary>
	[Flags]
	public enum FilterArmy
	{
		None		= 0,
		Fencer  	= 1,
		Lancer		= 2,
		Archer		= 4,
		Trooper		= 8,
		Sorcerer	= 0x10,
		Berserker	= 0x20,
		All			= -1
	};
	public static FilterArmy m_UserCardListArmyFilter = FilterArmy.All;
	/// <summary>
	/// Fire to Darkness are 1 shifted by their ElementData row, 0 to 4; the sixth row has no flag,
	/// and All is -1 as in FilterArmy.
	/// </summary>
	[Flags]
	public enum FilterElement
	{
		None		= 0,
		Fire  	    = 1,
		Water		= 2,
		Wind		= 4,
		Light		= 8,
		Darkness	= 0x10,
		All			= -1
	};
	public static FilterElement m_UserCardListElementFilter = FilterElement.All;

	public static FilterArmy m_UserZukanCardListArmyFilter = FilterArmy.All;
	public static FilterElement m_UserZukanCardListElementFilter = FilterElement.All;
	/// <summary>
	/// The picture-book list keeps its own filter fields, so changing them leaves the user card
	/// list filters above untouched.
	/// </summary>
	public static string m_UserZukanCardListNameSearch = string.Empty;

    /// <summary>
    /// These ints are stored in the m_*SortType fields and reused by the SortType and SortNewBinder
    /// enums, so renumbering one changes what every stored setting and enum member refers to.
    /// </summary>
    public const int SortTypeRare = 0;
	public const int SortTypeLevel = 1;
	public const int SortTypeElement = 2;
	public const int SortTypeArmy = 3;
	public const int SortTypeHp = 4;
	public const int SortTypeAtk = 5;
	public const int SortTypeDef = 6;
	public const int SortTypeCri = 7;
	public const int SortTypeRange = 8;
	public const int SortTypeSpeed = 9;
	public const int SortTypeEvo = 10;
	public const int SortTypeSp = 11;
	public const int SortTypeMagicPower = 12;
	public const int SortTypeQuality = 13;
	public const int SortTypeProtect = 14;
	public const int SortTypeRank = 15;
	public const int SortTypeLoginDate = 16;
	public const int SortTypeCardNo = 17;
	public const int SortTypeStrength = 18;
	public const int SortTypeContribution = 19;
	public const int SortTypeJob = 20;
	public const int SortTypeTotalContribution = 21;
	public const int SortTypeDonation = 22;
	public const int SortTypeGuildWorkingDays = 23; 
	public const int SortTypeGetDate = 24;      // 登録日.
	public const int SortTypeName = 25;         // 名前.
    public const int SortTypeHpNew = 26;      // HP(新算出).
    public const int SortTypeAtkNew = 27;      // 攻撃力(新算出).
    public const int SortTypeDefNew = 28;      // 防御力(新算出).
    public const int SortTypeCriNew = 29;      // 魔力(新算出).
    public const int SortTypeSpeedNew = 30;      // 速度(新算出)

	/// <summary>
	/// Names of the sort types above that the list screens use; the values are the SortType
	/// constants, so saved settings keep their meaning.
	/// </summary>
	public enum SortType
	{
		RARE = SortTypeRare,
		LEVEL = SortTypeLevel,
		HP = SortTypeHp,
		ATK = SortTypeAtk,
		DEF = SortTypeDef,
		CTFC = SortTypeCri,
		SHOT_TIMING = SortTypeSpeed,
		EVOLVE = SortTypeEvo,
		SP = SortTypeSp,
		GET_DATE = SortTypeGetDate,
		NUMBER = SortTypeCardNo,
		Sort_Rarity = SortTypeRare,
		Sort_Level = SortTypeLevel,
		Sort_Element = SortTypeElement,
		Sort_Class = SortTypeArmy,
		Sort_HP = SortTypeHp,
		Sort_Attack = SortTypeAtk,
		Sort_Defense = SortTypeDef,
		Sort_Critical = SortTypeCri,
		Sort_Criticalratio = SortTypeRange,
		Sort_Attackspeed = SortTypeSpeed,
		Sort_Evolution = SortTypeEvo,
		Sort_SP = SortTypeSp,
	}

	/// <summary>
	/// The card binder's sorts by the new stat calculation.
	/// </summary>
	public enum SortNewBinder
	{
		Sort_New_HP = SortTypeHpNew,
		Sort_New_Atk = SortTypeAtkNew,
		Sort_New_Def = SortTypeDefNew,
		Sort_New_Cri = SortTypeCriNew,
		Sort_New_Speed = SortTypeSpeedNew,
	}

	/// <summary>
	/// Card source of the unit status page (UnitStatusParam.ListType_*): BABY is an owned unit.
	/// </summary>
	public enum TYPE
	{
		BABY = UnitStatusParam.ListType_GetMyUnit,
	}

	public static int m_UserCardListSortType = SortTypeGetDate;
	public static int m_BinderSortType = SortTypeHp;
	public static int m_SupporterSortType = SortTypeLevel;
	


	/// <summary>
	/// Only these two direction values exist, and every direction field below starts at
	/// ListSortDowner.
	/// </summary>
	public const int ListSortUpper = 0;
	public const int ListSortDowner = 1;

	public static int m_UserCardListSortDir = ListSortDowner;
	public static int m_BinderSortDir = ListSortDowner;
	public static int m_SupporterSortDir = ListSortDowner;
	
	public static FilterArmy m_HeroQuestArmyFilter = FilterArmy.All;
	public static FilterElement m_HeroQuestElementFilter = FilterElement.All;

	// 英雄クエスト絞り込み.
	[Flags]
	public enum FilterRarity :int
	{
		/// <summary>
		/// Each rarity flag is 1 shifted by that rarity's row in RarityData, N at row 0 being 1 and
		/// UR at row 6 being 64.
		/// </summary>
		None		= 0,
		N			= 1,
		R			= 2,
		HR			= 4,
		SR			= 8,
		SSR			= 16,
		LR			= 32,
		UR			= 64,
		All			= -1
	};
	public static FilterRarity m_HeroQuestRarityFilter = FilterRarity.All;

	// 装備.
	public static int m_UserBadgeListSortType = SortTypeMagicPower;
	public static int m_UserBadgeListSortDir = MyPageData.ListSortDowner;
	public static int m_UserListSortType = SortTypeRank;
	public static int m_UserListSortDir = MyPageData.ListSortDowner;
	public static int m_GuildMemberSortType = SortTypeContribution;
	public static int m_GuildMemberSortDir = MyPageData.ListSortDowner;
	public static int m_OtherGuildMemberSortType = SortTypeStrength;
	public static int m_OtherGuildMemberSortDir = MyPageData.ListSortDowner;
	public static int m_UserAbilityListSortType = SortTypeGetDate;
	public static int m_UserAbilityListSortDir = MyPageData.ListSortDowner;
	public static int m_PresentUnitFilter = 0;  // 0：全て、1：兵士、2：侍祭、3：職種なし

	public static long m_SelectBadgeEquipCardId = 0;
	public static long m_SelectBadgeId = 0;
	public static int m_SelectBadgeIndex = 0;
	public static long m_SelectAbillityEquipCardId = 0;
	public static long m_SelectAbillityId = 0;

	// 設定系.
	public static float m_BGMVolume = 0.5f;
	/// <summary>
	/// These volumes, BGM above included, are read by CommonAudio.Start once; assigning them later
	/// does not change playback unless a CommonAudio Set*Volume method is called too.
	/// </summary>
	public static float m_SEVolume = 0.5f;
	public static float m_VoiceVolume = 0.5f;
	public static bool m_NotifyNews = true;
    public static bool m_NotifyGuild = true;
    public static bool m_NotifyLPRest = true;
    public static bool m_NotifyExplore = true;
    public static bool m_NotifyMessage = true;
    public static bool m_NotifyGuildWelcome = true;
    public static bool m_NotifyGuildApply = true;
    public static bool m_NotifyMidnight = true;
	public static bool m_BattleSkillEffect = false;
	public static bool m_BattleSpeed = false;
	public static bool m_BattleAuto = true;
	public static bool m_Message = false;
	public static bool m_LoginAfterNews = true;
	public static bool m_IsPopupGuildLog = true;
	public static bool m_IsPopupRoomLog = true;
	public static bool m_IsShopJuelCheck = false;
	public static int m_Navi = 0;

    // バトル関連.
	public static bool m_UnitEffect = false;
	public static bool m_CutEffect = false;


	// 属性文字列.
	private static string[][] ArmyNameData = {
		new string[]{"剣",	"tx_c_job_icon_soldier"},
		new string[]{"槍",	"tx_c_job_icon_yarihei"},
		new string[]{"弓",	"tx_c_job_icon_yumihei"},
		new string[]{"騎",	"tx_c_job_icon_kihei"},
		new string[]{"魔",	"tx_c_job_icon_mahoutukai"},
		new string[]{"重",	"tx_c_job_icon_berserker"},
		new string[]{"工",	"tx_c_job_icon_kihei"},
		new string[]{"敵",	"tx_c_job_icon_boss"}
	};
	/// <summary>
	/// Column 0 of ArmyNameData is the display text and column 1 the icon sprite name; ids 0 to 7
	/// are valid, and any other gives an empty string, as in GetArmyIconName.
	/// </summary>
	public static string GetArmyTypeName( int id )
	{
		if( id > -1 && id < ArmyNameData.Length )
		{
			return( ArmyNameData[id][0] );
		}
		return( string.Empty );
	}
	public static string GetArmyIconName( int id )
	{
		if( id > -1 && id < ArmyNameData.Length )
		{
			return( ArmyNameData[id][1] );
		}
		return( string.Empty );
	}
	/// <summary>
	/// The five getters below read columns 0 to 4 in turn; row 5 has empty strings in columns 1 and
	/// 3, so those getters return empty for it exactly as for an out-of-range id.
	/// </summary>
	private static string[][] ElementData = {
		new string[]{"火",	"tx_c_card_l_r", "tx_c_card_s_r", "tx_c_card_job_rd", "tx_p_status_proper_rd"},
		new string[]{"水",	"tx_c_card_l_b", "tx_c_card_s_b", "tx_c_card_job_bl", "tx_p_status_proper_bl"},
		new string[]{"風",	"tx_c_card_l_g", "tx_c_card_s_g", "tx_c_card_job_gr", "tx_p_status_proper_gr"},
		new string[]{"光",	"tx_c_card_l_y", "tx_c_card_s_y", "tx_c_card_job_ye", "tx_p_status_proper_ye"},
		new string[]{"闇",	"tx_c_card_l_p", "tx_c_card_s_p", "tx_c_card_job_pu", "tx_p_status_proper_pu"},
		new string[]{"無",	string.Empty, "tx_c_card_s_no", string.Empty, "tx_p_status_proper_no"}
	};
	public static string GetElementName( int id )
	{
		if( id > -1 && id < ElementData.Length )
		{
			return( ElementData[id][0] );
		}
		return( string.Empty );
	}
	public static string GetElementCardFrameName( int id )
	{
		if( id > -1 && id < ElementData.Length )
		{
			return( ElementData[id][1] );
		}
		return( string.Empty );
	}
	public static string GetElementFaceFrameName( int id )
	{
		if( id > -1 && id < ElementData.Length )
		{
			return( ElementData[id][2] );
		}
		return( string.Empty );
	}
	public static string GetElementIconName( int id )
	{
		if( id > -1 && id < ElementData.Length )
		{
			return( ElementData[id][3] );
		}
		return( string.Empty );
	}
	public static string GetElementMissionIconName( int id )
    {
		if( id > -1 && id < ElementData.Length )
		{
			return( ElementData[id][4] );
		}
		return( string.Empty );
	}
	// 装備数.
	public static int GetEquipBadgeNum( int rarity, int awake )
	{
		// Rarity outside 0 to 6 or negative awake gives 0; awake above 4 is clamped, so rarity 3
		// with awake 9 reads BADGE_EQUIP_MAX_TABLE[4,3], the table being indexed awake first.
		if( rarity < 0 || rarity > 6 )
		{
			return 0;
		}
		if( awake < 0 )
		{
			return 0;
		}
		if( awake > 4 )
		{
			awake = 4;
		}
		return( ServerConst.BADGE_EQUIP_MAX_TABLE[awake,rarity] );
	}

	// 装備アイコン文字列.
	private static string[][] BadgeData = {
		new string[]{"tx_c_badge_atk"},
		new string[]{"tx_c_badge_hp"},
		new string[]{"tx_c_badge_quick"},
		new string[]{"tx_c_badge_crt"},
		new string[]{"tx_c_badge_def"}
	};
	/// <summary>
	/// Returns BadgeData's bare sprite name; the rarity overloads append a number to the same name.
	/// </summary>
	public static string GetBadgeIconName( int id )
	{
		if( id < BadgeData.Length )
		{
			return( BadgeData[id][0] );
		}
		return( string.Empty );
	}
	public static string GetBadgeIconName( long id, int rarity )
	{
		return( GetBadgeIconName((int)id, rarity ) );
	}
	public static string GetBadgeIconName( int id, int rarity )
	{
		if( id < 0 || id >= SortTypeRank )
		{
			return( string.Empty );
		}

		// The suffix is rarity minus 1, floored at 1: id 0 with rarity 3 gives tx_c_badge_atk2,
		// and rarities 0, 1 and 2 all give suffix 1.
		int type = rarity - 1;
		if( type < 1 )
		{
			type = 1;
		}
		return( BadgeData[id][0] + type.ToString() );
	}

	// レアリティ文字列.
	private static string[] BadgeRarityName = {
		"並", "並", "並", "良", "特良", "極良"
	};
	/// <summary>
	/// Rarities 0 to 5 map to six names, the first three identical; other values give an empty
	/// string.
	/// </summary>
	public static string GetBadgeRarityName( int rarity )
	{
		if( 0 <= rarity && rarity < BadgeRarityName.Length )
		{
			return( BadgeRarityName[rarity] );
		}
		return( string.Empty );
	}

	// 親密度文字列.
	public static string GetAbilityLvName( int lv )
	{
		// Levels 0 to 4 give sprite names numbered one higher, so 2 gives tx_c_ability_lv3; -1
		// picks a separate sprite and anything else gives an empty string.
		if( lv >= 0 && lv <= 4 )
		{
			return( "tx_c_ability_lv" + (lv+1) );
		}
		else if( lv == -1 )
		{
			return( "tx_c_ability_dear" );
		}
		return( string.Empty );
	}


	/// <summary>
	/// In-memory copy of the three rounds' map ids, -1 meaning unset; SetGVGID compares against it
	/// to skip rewriting an unchanged id, while GetGVGID reads PlayerPrefs instead.
	/// </summary>
	private static long[] GVGIDRound = {
		-1, -1, -1
	};

	// エリア名文字列.
	private static string[][] StageData = {
		new string[]{"首都ネファス",			"tx_q_mission_name1",		"tx_q_quest_map1"},
		new string[]{"田園都市アグリス",		"tx_q_mission_name2",		"tx_q_quest_map2"},
		new string[]{"要塞都市アル・ツェ",       "tx_q_mission_name3",		"tx_q_quest_map3"},
		new string[]{"山村ベルク",			"tx_q_mission_name4",		"tx_q_quest_map4"},
		new string[]{"海港都市ハーフェン",		"tx_q_mission_name5",		"tx_q_quest_map5"},
		new string[]{"商業都市クラージュ",		"tx_q_mission_name6",		"tx_q_quest_map6"},
		new string[]{"廃都市ルイン",			"tx_q_mission_name7",		"tx_q_quest_map7"},
		new string[]{"雪原都市ヴェンデッタ",		"tx_q_mission_name8",		"tx_q_quest_map8"},
		new string[]{"砂塵都市ワスティタス",		"tx_q_mission_name9",		"tx_q_quest_map9"},
		new string[]{"古都アンシャン",			"tx_q_mission_name10",		"tx_q_quest_map10"},
		new string[]{"天を貫く塔",				"tx_q_mission_name11",		"tx_q_quest_map11"},
		new string[]{"監獄都市レウス",			"tx_q_mission_name12",		"tx_q_quest_map12"},
		new string[]{"マーレ海",				"tx_q_mission_name13",		"tx_q_quest_map13"},
		new string[]{"賢者の里",				"tx_q_mission_name14",		"tx_q_quest_map14"},
        new string[]{"惑星の中枢ネイヴル",      "tx_q_mission_name15",      "tx_q_quest_map15"}
	};
	/// <summary>
	/// Rows hold the display name, name sprite and map sprite read by the three getters here; ids 0
	/// to 14 are valid.
	/// </summary>
	public static string GetStageName( int id )
	{
		if( id < 0 || id >= StageData.Length )
		{
			return( string.Empty );
		}
		return( StageData[id][0] );
	}
	public static string GetStageNameSprite( int id )
	{
		if( id < 0 || id >= StageData.Length )
		{
			return( string.Empty );
		}
		return( StageData[id][1] );
	}
	public static string GetMapImageSpriteName( int id )
	{
		if( id < 0 || id >= StageData.Length )
		{
			return( string.Empty );
		}
		return( StageData[id][2] );
	}
	// エリア属性.
	private static int[][] AreaElement = new int[][]{
		// 首都ネファス
		new int[]{1,2,4,1,3},
		// 田園都市アグリス
		new int[]{0,2,4,0,3},
		// 要塞都市アル・ツェ
		new int[]{4,0,3,3,4},
		// 山村ベルク
		new int[]{2,4,0,1,0},
		// 海港都市ハーフェン
		new int[]{2,3,0,2,1},
		// 商業都市クラージュ
		new int[]{2,3,0,2,1},
		// 廃都市ルイン
		new int[]{2,3,0,2,1},
		// 雪原都市ヴェンデッタ
		new int[]{2,3,0,2,1},
		// 砂塵都市ワスティタス
		new int[]{2,3,0,2,1},
		// 古都アンシャン
		new int[]{2,3,0,2,1},
		// 天を貫く塔
		new int[]{2,3,0,2,1}
	};
	/// <summary>
	/// AreaElement covers 11 stages of 5 areas, fewer than StageData's 15; a stage_id or area_id
	/// past the end gives 0, which GetAreaElementIconName maps to its first icon.
	/// </summary>
	public static int GetAreaElement( int stage_id, int area_id )
	{
		if( stage_id < AreaElement.Length && area_id < AreaElement[stage_id].Length )
		{
			return( AreaElement[stage_id][area_id] );
		}
		return( 0 );
	}
	private static string[] AreaElementIconName = new string[]
	{
		"tx_q_mission_info_iconrd",
		"tx_q_mission_info_iconbl",
		"tx_q_mission_info_icongr",
		"tx_q_mission_info_iconye",
		"tx_q_mission_info_iconpu",
		"tx_q_mission_info_iconno"
	};
	/// <summary>
	/// Index order matches ElementData's rows, as the rd, bl, gr, ye, pu and no suffixes pair with
	/// its mission icon names; element_id must be 0 to 5.
	/// </summary>
	public static string GetAreaElementIconName( int element_id )
	{
		return( AreaElementIconName[element_id] );
	}
	// エリアアイコンの位置.
    private static Vector2[][] AreaIconPos = new Vector2[][]{
		// 首都ネファス
		new Vector2[]{new Vector2(323.0f,-83.0f),new Vector2(32.0f,-5.0f),new Vector2(170.0f,184.0f),new Vector2(-320f,40.0f),new Vector2(-130.0f,-149.0f)},
		// 田園都市アグリス
		new Vector2[]{new Vector2(-99.0f,193.0f),new Vector2(-253.0f,23.0f),new Vector2(190.0f,138.0f),new Vector2(33.0f,-65.0f),new Vector2(333.0f,-22.0f)},
		// 要塞都市アル・ツェ
		new Vector2[]{new Vector2(-127.0f,188.0f),new Vector2(171.0f,139.0f),new Vector2(-306.0f,61.0f),new Vector2(-28.0f,-15.0f),new Vector2(263.0f,-65.0f)},
		// 山村ベルク
		new Vector2[]{new Vector2(-170.0f,200.0f),new Vector2(43.0f,110.0f),new Vector2(-229.0f,-42.0f),new Vector2(140.0f,-100.0f),new Vector2(327.0f,39.0f)},
		// 海港都市ハーフェン
		new Vector2[]{new Vector2(325.0f,-47.0f),new Vector2(207.0f,77.0f),new Vector2(-6.0f,197.0f),new Vector2(-162.0f,53.0f),new Vector2(-330.0f,-48.0f)}
	};
	/// <summary>
	/// Out-of-range ids fall back to index 0 rather than to a default value: stage 7, area 2
	/// returns AreaIconPos[0][2], (170, 184). Only five stages have positions.
	/// </summary>
	public static Vector2 GetAreaIconPos( int stage_id, int area_id )
	{
		if( stage_id >= AreaIconPos.Length )
		{
			stage_id = 0;
		}
		if( area_id >= AreaIconPos[stage_id].Length )
		{
			area_id = 0;
		}
		return( AreaIconPos[stage_id][area_id] );
	}
	// チャット部屋管理.
	// 総数.
	public static int ChatRoomNodeNum = 300;
	// 表示数（PutinPlayerで使用）.
	public static int ChatRoomViewNodeNum = 100;

	private static string[] ChatRoomIconName = new string[]
	{
		"tx_c_ch_roomsetting_icon_zatugaku",
		"tx_c_ch_roomsetting_icon_senyuu",
		"tx_c_ch_roomsetting_icon_situmon",
		"tx_c_ch_roomsetting_icon_youbou"
	};

	public static string GetChatRoomIconName( int type )
	{
		if( type < 0 || type >= ChatRoomIconName.Length )
		{
			return( string.Empty );
		}
		return( ChatRoomIconName[type] );
	}


	// ギルド関連.
	public const int ClanNameLength = 8;
	private static string[] ClanJob = new string[]
	{
		"メンバー",
		"サブマス",
		"マスター",
	};
	public static string GetClanJobName( int job )
	{
		if( job < 0 || job >= ClanJob.Length )
		{
			return( string.Empty );
		}
		return( ClanJob[job] );
	}
	private static string[] ClanStyle = new string[]
	{
		"まったり",
		"こつこつ",
		"がっつり",
	};
	public static string GetClanStyleName( int job )
	{
		if( job < 0 || job >= ClanStyle.Length )
		{
			return( string.Empty );
		}
		return( ClanStyle[job] );
	}
	private static string[] ClanAddLimit = new string[]
	{
		"自動確認",
		"手動確認"
	};
	public static string GetClanAddLimit( int add_limit )
	{
		if( add_limit < 0 || add_limit >= ClanAddLimit.Length )
		{
			return( string.Empty );
		}
		return( ClanAddLimit[add_limit] );
	}
	private static string[] CrystalName = new string[]
	{
		"bl",
		"gr",
		"pu",
		"rd",
		"ye",
	};
	/// <summary>
	/// Only type is range-checked; the name is the prefix, then step plus 1, then the type's
	/// suffix, so type 0 with step 2 gives tx_g_invest_jw_3bl.
	/// </summary>
	public static string GetCrystalSpriteName( int type, int step )
	{
		if( type < 0 || type > CrystalName.Length-1 )
		{
			return( string.Empty );
		}
		string spr_name = "tx_g_invest_jw_";
		int step_temp = step+1;
		spr_name += step_temp.ToString();
		spr_name += CrystalName[type];
		return( spr_name );
	}
	private static string[] ClanRnakName = new string[]
	{
		"Dランク",
		"Cランク",
		"Bランク",
		"Aランク",
		"Sランク"
	};
	/// <summary>
	/// Ids 0 to 4 index the five rank names in order; other values give an empty string.
	/// </summary>
	public static string GetClanRank( int clan_area_id )
	{
		if( clan_area_id < 0 || ClanRnakName.Length <= clan_area_id )
		{
			return( string.Empty );
		}
		return( ClanRnakName[clan_area_id]);
	}


	// カード詳細用.
	private static string[][] RarityData = {
		new string[]{"N",	"tx_c_card_l_bg_n"},
		new string[]{"R",	"tx_c_card_l_bg_r"},
		new string[]{"HR",	"tx_c_card_l_bg_hr"},
		new string[]{"SR",	"tx_c_card_l_bg_sr"},
		new string[]{"SSR",	"tx_c_card_l_bg_ssr"},
		new string[]{"LR",	"tx_c_card_l_bg_l"},
		new string[]{"UR",	"tx_c_card_l_bg_ur"}
	};
	public static string GetRarityCardFrame( int rarity )
	{
		if( rarity < 0 || rarity >= RarityData.Length )
		{
			return( string.Empty );
		}
		return( RarityData[rarity][1] );
	}
	private static string[][] SupportRarityData = {
		new string[]{"N",	"tx_support_card_l_bg_n"},
		new string[]{"R",	"tx_support_card_l_bg_r"},
		new string[]{"HR",	"tx_support_card_l_bg_hr"},
		new string[]{"SR",	"tx_support_card_l_bg_sr"},
		new string[]{"SSR",	"tx_support_card_l_bg_ssr"},
		new string[]{"LR",	"tx_support_card_l_bg_l"},
		new string[]{"UR",	"tx_support_card_l_bg_ur"}
	};
	
	// 攻撃速さ
	static string[] AttackSpeedName = new string[]
	{
		"凄く早い",
		"早い",
		"遅い",
		"凄く遅い",
	};
	/// <summary>
	/// Thresholds are tested from the highest down and the first match wins: 2.4 fails 2.5, passes
	/// 2.3 and returns entry 1. Values below 1.4, and NaN since every comparison with it is false,
	/// return the last entry, so the result is never empty.
	/// </summary>
	public static string GetAttackSpeedName( float atk_speed )
	{
		if( atk_speed >= 2.5f )
		{
			return AttackSpeedName[0];	
		}			
		else if( atk_speed >= 2.3f )
		{
			return AttackSpeedName[1];
		}
		else if( atk_speed >= 1.4f )
		{
			return AttackSpeedName[2];
		}
		else
		{
			return AttackSpeedName[3];	
		}
	}
	
	// 攻撃射程
	static string[] AttackRangeName = new string[]
	{
		"凄く広い",
		"広い",
		"狭い",
		"凄く狭い",
	};
	/// <summary>
	/// Same ladder as GetAttackSpeedName with 300, 240 and 120: 250 returns entry 1 and exactly 120
	/// returns entry 2.
	/// </summary>
	public static string GetAttackRangeName( float atk_range )
	{
		if( atk_range >= 300.0f )
		{
			return AttackRangeName[0];	
		}			
		else if( atk_range >= 240.0f )
		{
			return AttackRangeName[1];
		}
		else if( atk_range >= 120.0f )
		{
			return AttackRangeName[2];
		}
		else
		{
			return AttackRangeName[3];	
		}
	}	

	public static Dictionary<string,int> GetAdjustCardParam( int temp_level, UserDetailCardContainer card_data )
	{
		return GetAdjustCardParam( temp_level
				, card_data.max_level
				, card_data.base_hp
				, card_data.base_attack
				, card_data.base_defense
				, card_data.awake
		 		, card_data.attackSpeed
		  		, card_data.critical
				, card_data.growth_type
				, card_data.awake
		);
	}
	
	public static Dictionary<string,int> GetAdjustCardParam( int lv , int maxlv , int base_hp , int base_atk , int base_def ,
											   int attack_speed , float attackSpeed , int critical, int growth_type , int awake )
	{
		// maxlv arrives including awakening levels; this gives the base cap, and 5 per awake is
		// added back before returning, so maxlv 70 with awake 2 works with 60 and returns max_lv
		// 70.
		maxlv -= awake * 5;
		
		// The diffs are the full growth a stat gains by the base cap: base_hp 1000 with a
		// CARD_GROWTH_MAX entry of 1.5 gives 500. At the cap exactly, the whole diff is added,
		// truncated to int.
		double _base_hp = base_hp * ServerConst.CARD_GROWTH_MAX[growth_type];
		double _base_atk = base_atk * ServerConst.CARD_GROWTH_MAX[growth_type];
		double _base_def = base_def * ServerConst.CARD_GROWTH_MAX[growth_type];	
		double _diff_base_hp = _base_hp - base_hp;
		double _diff_base_atk = _base_atk - base_atk;
		double _diff_base_def = _base_def - base_def;
		
		int _adjust_base_hp = 0;
		int _adjust_atk = 0;
		int _adjust_def = 0;
		double _adjust_critical = 0;
		
		int _adjust_card_hp = 0;
		int _adjust_card_atk = 0;
		int _adjust_card_def = 0;
		int _adjust_card_critical = 0;
		
		int _max_lv = maxlv;
		
		if( lv == maxlv )
		{
			_adjust_base_hp = (int)_diff_base_hp;
			_adjust_atk = (int)_diff_base_atk;
			_adjust_def = (int)_diff_base_def;
		}
		else if( lv > maxlv )
		{
			// Past the cap each extra level adds diff / (maxlv - 1) scaled by
			// CARD_GROWTH_AWAKE_RATE, each term truncated separately: base cap 60 and lv 65 give 5
			// steps of diff / 59.
			int _awake_step = lv - maxlv;
			_adjust_base_hp = (int)_diff_base_hp + (int)((_diff_base_hp/((double)maxlv-1)) * _awake_step * ServerConst.CARD_GROWTH_AWAKE_RATE[growth_type]);
			_adjust_atk = (int)_diff_base_atk + (int)((_diff_base_atk/((double)maxlv-1)) * _awake_step * ServerConst.CARD_GROWTH_AWAKE_RATE[growth_type]);
			_adjust_def = (int)_diff_base_def + (int)((_diff_base_def/((double)maxlv-1)) * _awake_step * ServerConst.CARD_GROWTH_AWAKE_RATE[growth_type]);
		}
		else if( lv > 1 )
		{
			// For 1 < lv < maxlv, t = (lv - 1) / (maxlv - 1) lies strictly between 0 and 1, so
			// section is 0 to 3 and section + 1 never passes CARD_GROWTH column 4. Growth
			// interpolates linearly between neighbouring columns: lv 31 with maxlv 61 gives t 0.5,
			// section 2, section_t 0, growth CARD_GROWTH[growth_type,2]. Level 1 or below takes no
			// branch and returns the base stats.
			int lvtemp = lv - 1;
			int maxlvtemp = maxlv - 1;
			double t = lvtemp / (double)maxlvtemp;
			int section = (int)System.Math.Floor(4.0 * t);
			double section_t = (t-0.25*section)/0.25;
			double diff = ServerConst.CARD_GROWTH[growth_type,section+1]-ServerConst.CARD_GROWTH[growth_type,section];
			double growth = ServerConst.CARD_GROWTH[growth_type,section] + diff * section_t;
			_adjust_base_hp += (int)System.Math.Floor(_diff_base_hp*growth);
			_adjust_atk += (int)System.Math.Floor(_diff_base_atk*growth);
			_adjust_def += (int)System.Math.Floor(_diff_base_def*growth);
		}
		
		// Each awakening level adds 1 to the returned critical, so critical 10 with awake 2
		// returns 12.
		if( awake > 0 )
		{
			_adjust_card_critical += awake;
			_adjust_critical += (awake * 0.1);	
		}
		_max_lv = _max_lv + awake * 5;
		
		_adjust_card_hp = base_hp + _adjust_base_hp;
		_adjust_card_atk = base_atk + _adjust_atk;
		_adjust_card_def = base_def + _adjust_def;
		_adjust_card_critical = (critical + _adjust_card_critical);
		
		// Callers must read the exact keys hp, attack, defence, critical and max_lv; every value
		// is an int, so fractional growth is already dropped.
		Dictionary<string,int> adjust_card_param = new Dictionary<string, int>();
		adjust_card_param.Add( "hp" , _adjust_card_hp );	
		adjust_card_param.Add( "attack" , _adjust_card_atk );	
		adjust_card_param.Add( "defence" , _adjust_card_def );	
		adjust_card_param.Add( "critical" , _adjust_card_critical );
		adjust_card_param.Add( "max_lv" , _max_lv );
		
		return adjust_card_param;
		
	}

	// ギルドバトルのマップID保存.
	private const string SaveNameBase = "GvgMapIdRound";
	/// <summary>
	/// Rounds 0 to 2 are stored under GvgMapIdRound0 to GvgMapIdRound2 as decimal strings, since
	/// PlayerPrefs has no long setter; an id equal to the cached one is not written, and
	/// PlayerPrefs.Save flushes each write at once.
	/// </summary>
	public static void SetGVGID( int round, long id )
	{
		if( round < 0 || round > 2 )
		{
			return;
		}
		if( GVGIDRound[round] == id )
		{
			return;
		}
		GVGIDRound[round] = id;
		// 保存.
		string name = SaveNameBase + round.ToString();
		PlayerPrefs.SetString( name, id.ToString() );
		PlayerPrefs.Save();
	}
	public static long GetGVGID( int round )
	{
		if( round < 0 || round > 2 )
		{
			return -1;
		}
		string name = SaveNameBase + round.ToString();
		string id = PlayerPrefs.GetString( name );
		// A missing key reads as an empty string and maps to -1, as an out-of-range round does; a
		// stored value goes through long.Parse.
		if( id == null || id == string.Empty )
		{
			return -1;
		}
		return long.Parse(id);
	}
	public static void DeleteGVGID()
	{
		// Removes the PlayerPrefs keys and resets the in-memory GVGIDRound cache to -1.
		for( int i = 0; i < 3; i++ )
		{
			string name = SaveNameBase + i.ToString();
			PlayerPrefs.DeleteKey( name );
			GVGIDRound[i] = -1;
		}
	}
	
	public static int m_GvGEventProduct = 0;

	public static bool m_NewTrophyNotify = true;	// 戦績更新通知.

	/// <summary>
	/// Shared button scale presets; Vector3 is a struct, so readers get copies, but the fields are
	/// writable, so reassigning one changes it for every later reader.
	/// </summary>
	public static Vector3 m_ScaleHover = new Vector3(1.0f, 1.0f, 1.0f);
	public static Vector3 m_ScalePressedExpansion_1 = new Vector3(1.1f, 1.1f, 1.1f);
	public static Vector3 m_ScalePressedExpansion_2 = new Vector3(1.1f, 1.1f, 1.1f);
	public static Vector3 m_ScalePressedReduction_L_1 = new Vector3(0.95f, 0.95f, 0.95f);
	public static Vector3 m_ScalePressedReduction_S_1 = new Vector3(0.9f, 0.9f, 0.9f);
	public static Vector3 m_ScalePressedReduction_L_2 = new Vector3(0.95f, 0.95f, 0.95f);
	public static Vector3 m_ScalePressedReduction_S_2 = new Vector3(0.9f, 0.9f, 0.9f);
	public static float m_ScaleDuration = 0.05f;
}
