/*
 * Static lookup tables that map integer ids to sprite or texture names: rarity, element, army,
 * contents, item and artifact ids, plus unit-list sort labels. The file also holds a navi voice
 * path builder and fixed screen link ids. Reading a key that is not listed through a Dictionary
 * indexer throws KeyNotFoundException, so callers must stay within the listed keys or use
 * TryGetValue. Every table is built once in the static initializer and shared by all readers.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GameConst
{
	/// <summary>
	/// Which deck the support editor saves (dataContainer.SupportEditType): 0 normal, 1 duel, 2 the
	/// guild battle round decks.
	/// </summary>
	public enum SupportEditType
	{
		/// <summary>
		/// Only the value 2 is named. Casting 0 or 1 to this enum still works, because C# enums
		/// accept any value of their underlying int.
		/// </summary>
		Round = 2,
	}

	#region struct

	/// <summary>
	/// One card back frame name per rarity key.
	/// </summary>
	public struct RarityCollection
	{
		public string	CardBackFrameTextureName;

		public RarityCollection( string cardName )
		{
			CardBackFrameTextureName = cardName;
		}
	}

	/// <summary>
	/// The four frame sprite names used for one element: icon, small face top, large card top and
	/// gacha detail frame.
	/// </summary>
	public struct ElementCollection
	{
		public string	IconFrameTextureName;
		public string	FaceTopFrameTextureName;
		public string	CardTopFrameTextureName;
		public string GachaDetailFrameTextureName;

		public ElementCollection( string iconName, string faceName, string cardName, string gachaName )
		{
			IconFrameTextureName	= iconName;
			FaceTopFrameTextureName	= faceName;
			CardTopFrameTextureName	= cardName;
			GachaDetailFrameTextureName = gachaName;
		}
	}
	
	/// <summary>
	/// Icon sprite name for one army type key.
	/// </summary>
	public struct ArmyCollection
	{
		public string	IconTextureName;

		public ArmyCollection( string iconName )
		{
			IconTextureName	= iconName;
		}
	}

	/// <summary>
	/// Icon sprite name for one contents type key.
	/// </summary>
	public struct ContentsCollection
	{
		public string	IconTextureName;

		public ContentsCollection( string iconName )
		{
			IconTextureName	= iconName;
		}
	}

    /// <summary>
    /// Icon sprite name for one item id.
    /// </summary>
    public struct ItemCollection
    {
        public string IconTextureName;

        public ItemCollection( string iconName )
        {
            IconTextureName = iconName;
        }
    }

	/// <summary>
	/// An array of four sprite names for one artifact type; callers pick one by index 0 to 3.
	/// </summary>
	public struct ArtifactCollection
	{
		public string[] IconTextureNames;

		public ArtifactCollection( string[] iconNames )
		{
			IconTextureNames = iconNames;
		}
	}

	#region UnitListSort

	/// <summary>
	/// High and low variants alternate: each _H member is even and its _L partner is the next
	/// value, so HP_H is 4 and HP_L is 5, for values 0 to 13.
	/// </summary>
	public enum UNITLIST_SORT_LABEL
	{
		RARITY_H = 0,
		RARITY_L,
		LEVEL_H,
		LEVEL_L,
		HP_H,
		HP_L,
		SP_H,
		SP_L,
		ATK_H,
		ATK_L,
		DEF_H,
		DEF_L,
		CRI_H,
		CRI_L,
	}

	/// <summary>
	/// Label sprite name for one sort choice; reverse lookups match against this field.
	/// </summary>
	public struct UnitListSortCollection
	{
		public string	LabelTextureName;

		public UnitListSortCollection( string labelName )
		{
			LabelTextureName = labelName;
		}
    }

    #endregion
	#endregion
	#region RarityCollection
    
    /// <summary>
    /// Rarity keys run from 0 to 6. Any other rarity has no entry.
    /// </summary>
    public static readonly Dictionary<int, RarityCollection>	RarityCollectionDictionary = new Dictionary<int, RarityCollection>
	{
		{ 0, new RarityCollection("tx_c_card_l_bg_n")	},
		{ 1, new RarityCollection("tx_c_card_l_bg_r")	},
		{ 2, new RarityCollection("tx_c_card_l_bg_hr")	},
		{ 3, new RarityCollection("tx_c_card_l_bg_sr")	},
		{ 4, new RarityCollection("tx_c_card_l_bg_ssr")	},
		{ 5, new RarityCollection("tx_c_card_l_bg_l")	},
		{ 6, new RarityCollection("tx_c_card_l_bg_ur")	},
	};

	#endregion
	#region ElementCollection

	/// <summary>
	/// Key 5 has empty card top and gacha frame names, so those two sprites come out blank for that
	/// element.
	/// </summary>
	public static readonly Dictionary<int, ElementCollection>	ElementCollectionDictionary = new Dictionary<int, ElementCollection>
	{
		{ 0, new ElementCollection( "tx_c_card_job_rb", "tx_c_card_s_r",  "tx_c_card_l_r",  "tx_gacha_info_red_frame"     )},
		{ 1, new ElementCollection( "tx_c_card_job_bl", "tx_c_card_s_b",  "tx_c_card_l_b",  "tx_gacha_info_blue_frame"    )},
		{ 2, new ElementCollection( "tx_c_card_job_gr", "tx_c_card_s_g",  "tx_c_card_l_g",  "tx_gacha_info_green_frame"   )},
		{ 3, new ElementCollection( "tx_c_card_job_ye", "tx_c_card_s_y",  "tx_c_card_l_y",  "tx_gacha_info_yellow_frame"  )},
		{ 4, new ElementCollection( "tx_c_card_job_pu", "tx_c_card_s_p",  "tx_c_card_l_p",  "tx_gacha_info_purple_frame"   )},
		{ 5, new ElementCollection( "tx_c_card_job_no", "tx_c_card_s_no", string.Empty,		 string.Empty		 )},
	};

	#endregion
	#region ArmyCollection

	/// <summary>
	/// Keys 3 and 6 share the same icon. Key 7 has its own.
	/// </summary>
	public static readonly Dictionary<int, ArmyCollection>		ArmyCollectionDictionary = new Dictionary<int, ArmyCollection>
	{
		{ 0,	new ArmyCollection( "tx_c_job_icon_soldier"		)},
		{ 1,	new ArmyCollection( "tx_c_job_icon_yarihei"		)},
		{ 2,	new ArmyCollection( "tx_c_job_icon_yumihei"		)},
		{ 3,	new ArmyCollection( "tx_c_job_icon_kihei"		)},
		{ 4,	new ArmyCollection( "tx_c_job_icon_mahoutukai"	)},
		{ 5,	new ArmyCollection( "tx_c_job_icon_berserker"	)},
		{ 6,	new ArmyCollection( "tx_c_job_icon_kihei"		)},
		{ 7,	new ArmyCollection( "tx_c_job_icon_boss"		)},
	};

	#endregion
	#region ContentsCollection
	//login bounsテクスチャや、present １件目テクスチャなど
	public static readonly Dictionary<int, ContentsCollection>	ContentsCollectionDictionary = new Dictionary<int, ContentsCollection>
	{
		{ 0,						new ContentsCollection("tx_t_login_icon_uni")			},
		{ 1,						new ContentsCollection("tx_t_login_icon_orb")			},
		{ 5,						new ContentsCollection("tx_t_login_icon_jw")			},
		{ 6,						new ContentsCollection("tx_t_login_icon_medal")			},
		{ 7,						new ContentsCollection("tx_t_present_icon")				},
		{ 8,						new ContentsCollection("tx_t_present_icon")				},
		{ 9,						new ContentsCollection("tx_t_present_icon")				},
		{ 10,						new ContentsCollection("tx_t_login_icon_friend")		},
		{ 13,						new ContentsCollection("tx_t_login_icon_medal_blue")	},
		{ 18,						new ContentsCollection("tx_t_login_icon_medal_purple")	},
		{ 19,						new ContentsCollection("tx_t_login_icon_jw2")			},
		{ 20,						new ContentsCollection("tx_t_login_icon_jw2")			},
	};

	#endregion
	#region ItemCollection

	/// <summary>
	/// Keys 1 to 27 match their file numbers. From 28 to 43 the file number is the key plus one, so
	/// key 28 gives tx_i_item029. Key 44 is absent, and keys 45 to 47 match again. Key 400 reuses a
	/// login icon, and 999 maps to a random item icon.
	/// </summary>
	public static readonly Dictionary<int, ItemCollection>		ItemCollectionDictionary = new Dictionary<int, ItemCollection>
	{
		{ 1,	new ItemCollection("tx_i_item001")	},
		{ 2,	new ItemCollection("tx_i_item002")	},
		{ 3,	new ItemCollection("tx_i_item003")	},
		{ 4,	new ItemCollection("tx_i_item004")	},
		{ 5,	new ItemCollection("tx_i_item005")	},
		{ 6,	new ItemCollection("tx_i_item006")	},
		{ 7,	new ItemCollection("tx_i_item007")	},
		{ 8,	new ItemCollection("tx_i_item008")	},
		{ 9,	new ItemCollection("tx_i_item009")	},
		{ 10,	new ItemCollection("tx_i_item010")	},
		{ 11,	new ItemCollection("tx_i_item011")	},
		{ 12,	new ItemCollection("tx_i_item012")	},
		{ 13,	new ItemCollection("tx_i_item013")	},
		{ 14,	new ItemCollection("tx_i_item014")	},
		{ 15,	new ItemCollection("tx_i_item015")	},
		{ 16,	new ItemCollection("tx_i_item016")	},
		{ 17,	new ItemCollection("tx_i_item017")	},
		{ 18,	new ItemCollection("tx_i_item018")	},
		{ 19,	new ItemCollection("tx_i_item019")	},
		{ 20,	new ItemCollection("tx_i_item020")	},
		{ 21,	new ItemCollection("tx_i_item021")	},
		{ 22,	new ItemCollection("tx_i_item022")	},
		{ 23,	new ItemCollection("tx_i_item023")	},
		{ 24,	new ItemCollection("tx_i_item024")	},
		{ 25,	new ItemCollection("tx_i_item025")	},
		{ 26,	new ItemCollection("tx_i_item026")	},
		{ 27,	new ItemCollection("tx_i_item027")	},
		{ 28,	new ItemCollection("tx_i_item029")	},
		{ 29,	new ItemCollection("tx_i_item030")	},
		{ 30,	new ItemCollection("tx_i_item031")	},
		{ 31,	new ItemCollection("tx_i_item032")	},
		{ 32,	new ItemCollection("tx_i_item033")	},
		{ 33,	new ItemCollection("tx_i_item034")	},
		{ 34,	new ItemCollection("tx_i_item035")	},
		{ 35,	new ItemCollection("tx_i_item036")	},
		{ 36,	new ItemCollection("tx_i_item037")	},
		{ 37,	new ItemCollection("tx_i_item038")	},
		{ 38,	new ItemCollection("tx_i_item039")	},
		{ 39,	new ItemCollection("tx_i_item040")	},
		{ 40,	new ItemCollection("tx_i_item041")	},
		{ 41,	new ItemCollection("tx_i_item042")	},
		{ 42,	new ItemCollection("tx_i_item043")	},
		{ 43,	new ItemCollection("tx_i_item044")	},
		{ 45,	new ItemCollection("tx_i_item045")	},
		{ 46,	new ItemCollection("tx_i_item046")	},
		{ 47,	new ItemCollection("tx_i_item047")	},
		{ 101,	new ItemCollection("tx_i_item101")	},
		{ 102,	new ItemCollection("tx_i_item102")	},
		{ 103,	new ItemCollection("tx_i_item103")	},
		{ 104,	new ItemCollection("tx_i_item104")	},
		{ 105,	new ItemCollection("tx_i_item105")	},
		{ 106,	new ItemCollection("tx_i_item106")	},
		{ 107,	new ItemCollection("tx_i_item107")	},
		{ 108,	new ItemCollection("tx_i_item108")	},
		{ 201,	new ItemCollection("tx_i_item201")	},
		{ 202,	new ItemCollection("tx_i_item202")	},
		{ 203,	new ItemCollection("tx_i_item203")	},
		{ 204,	new ItemCollection("tx_i_item204")	},
		{ 205,	new ItemCollection("tx_i_item205")	},
		{ 206,	new ItemCollection("tx_i_item206")	},
		{ 207,	new ItemCollection("tx_i_item207")	},
		{ 208,	new ItemCollection("tx_i_item208")	},
		{ 209,	new ItemCollection("tx_i_item209")	},
		{ 210,	new ItemCollection("tx_i_item210")	},
		{ 211,	new ItemCollection("tx_i_item211")	},
		{ 212,	new ItemCollection("tx_i_item212")	},
		{ 213,	new ItemCollection("tx_i_item213")	},
		{ 300,	new ItemCollection("tx_i_item300")	},
		{ 301,	new ItemCollection("tx_i_item301")	},
		{ 302,	new ItemCollection("tx_i_item302")	},
		{ 400,	new ItemCollection("tx_t_login_icon_jw2")	},
		{ 999,	new ItemCollection("tx_i_item_random")	},
	};

	#endregion
	#region ArtifactCollection

	//聖痕画像を一枚にまとめて登録して欲しい為、規則的に並べていく
	public static readonly Dictionary<int, ArtifactCollection>	ArtifactCollectionDictionary = new Dictionary<int, ArtifactCollection>
	{
		{ 0,	new ArtifactCollection( new string[]{ "tx_c_badge_atk1", "tx_c_badge_atk2",  "tx_c_badge_atk3",   "tx_c_badge_atk4" }) },
		{ 1,	new ArtifactCollection( new string[]{ "tx_c_badge_hp1",  "tx_c_badge_hp2",   "tx_c_badge_hp3",   "tx_c_badge_hp4" })},
		{ 2,	new ArtifactCollection( new string[]{ "tx_c_badge_quick1", "tx_c_badge_quick2", "tx_c_badge_quick3", "tx_c_badge_quick4" })},
		{ 3,	new ArtifactCollection( new string[]{ "tx_c_badge_crt1", "tx_c_badge_crt2",  "tx_c_badge_crt3",   "tx_c_badge_crt4" })},
		{ 4,	new ArtifactCollection( new string[]{ "tx_c_badge_def1", "tx_c_badge_def2",  "tx_c_badge_def3",   "tx_c_badge_def4" })},

		{ 5,	new ArtifactCollection( new string[]{ "tx_c_badge_atk5", "tx_c_badge_atk5",  "tx_c_badge_atk5",   "tx_c_badge_atk5" }) },
		{ 6,	new ArtifactCollection( new string[]{ "tx_c_badge_hp5",  "tx_c_badge_hp5",   "tx_c_badge_hp5",   "tx_c_badge_hp5" })},
		{ 7,	new ArtifactCollection( new string[]{ "tx_c_badge_quick5", "tx_c_badge_quick5", "tx_c_badge_quick5", "tx_c_badge_quick5" })},
		{ 8,	new ArtifactCollection( new string[]{ "tx_c_badge_crt5", "tx_c_badge_crt5",  "tx_c_badge_crt5",   "tx_c_badge_crt5" })},
		{ 9,	new ArtifactCollection( new string[]{ "tx_c_badge_def5", "tx_c_badge_def5",  "tx_c_badge_def5",   "tx_c_badge_def5" })},

		{ 10,	new ArtifactCollection( new string[]{ "tx_c_badge_atk6", "tx_c_badge_atk6",  "tx_c_badge_atk6",   "tx_c_badge_atk6" }) },
		{ 11,	new ArtifactCollection( new string[]{ "tx_c_badge_hp6",  "tx_c_badge_hp6",   "tx_c_badge_hp6",   "tx_c_badge_hp6" })},
		{ 12,	new ArtifactCollection( new string[]{ "tx_c_badge_quick6", "tx_c_badge_quick6", "tx_c_badge_quick6", "tx_c_badge_quick6" })},
		{ 13,	new ArtifactCollection( new string[]{ "tx_c_badge_crt6", "tx_c_badge_crt6",  "tx_c_badge_crt6",   "tx_c_badge_crt6" })},
		{ 14,	new ArtifactCollection( new string[]{ "tx_c_badge_def6", "tx_c_badge_def6",  "tx_c_badge_def6",   "tx_c_badge_def6" })},

		{ 999,	new ArtifactCollection( new string[]{ "tx_c_badge_random", "tx_c_badge_random",  "tx_c_badge_random",   "tx_c_badge_random" })},
	};

	/// <summary>
	/// Six labels for indices 0 to 5, where indices 0, 1 and 2 share the same text. Index 6 or more
	/// is out of range.
	/// </summary>
	public static readonly string[]		ArtifactQualityLabel = { "並", "並", "並", "良", "特良", "極良" };
	#endregion
    #region NaviVoice

    /// <summary>
    /// ボイスパス記述箇所
    /// </summary>
    public static readonly string NaviVoicePath = "Sound/SystemVoice/Navichr/system_";
    
	/// <summary>
    /// ナビ情報に紐づくボイスパスを取得
    /// </summary>
	public static string GetNaviVoicePath( int chr_id, CommonAudio.VOICE voice_id )
	{
		// The character id is lowered by one and both ids are zero-padded to three digits, so
		// chr_id 3 with voice 12 gives Sound/SystemVoice/Navichr/system_002_012. A chr_id of 0
		// formats as -001.
		return NaviVoicePath + (chr_id - 1).ToString( "000" ) + "_" + ( (int)voice_id ).ToString( "000" );
    }

    #endregion
	#region ScreenLink

	/// <summary>
	/// Screen link ids 0 to 6. They are static readonly, not const, so they cannot be used as
	/// switch case labels.
	/// </summary>
	public static readonly int	TOP_MENU	= 0;
	public static readonly int	QUEST_MAP	= 1;
	public static readonly int	GUILD_TOP	= 2;
	public static readonly int	DUEL_TOP	= 3;
	public static readonly int	UNIT_LIST	= 4;
	public static readonly int	SUMMON_TOP	= 5;
	public static readonly int	MENU_TOP	= 6;

	#endregion

	/// <summary>
	/// One entry for each of the 14 UNITLIST_SORT_LABEL members, with all label names distinct.
	/// </summary>
	public static readonly Dictionary<UNITLIST_SORT_LABEL, UnitListSortCollection>	UnitListSortCollectionDictionary = new Dictionary<UNITLIST_SORT_LABEL, UnitListSortCollection>
	{
		{ UNITLIST_SORT_LABEL.RARITY_H, new UnitListSortCollection("tx_sort_rarity_high_label")	},
		{ UNITLIST_SORT_LABEL.RARITY_L, new UnitListSortCollection("tx_sort_rarity_low_label")	},
		{ UNITLIST_SORT_LABEL.LEVEL_H, new UnitListSortCollection("tx_sort_level_high_label")	},
		{ UNITLIST_SORT_LABEL.LEVEL_L, new UnitListSortCollection("tx_sort_level_low_label")	},
		{ UNITLIST_SORT_LABEL.HP_H, new UnitListSortCollection("tx_sort_hp_high_label")			},
		{ UNITLIST_SORT_LABEL.HP_L, new UnitListSortCollection("tx_sort_hp_low_label")			},
		{ UNITLIST_SORT_LABEL.SP_H, new UnitListSortCollection("tx_sort_sp_high_label")			},
		{ UNITLIST_SORT_LABEL.SP_L, new UnitListSortCollection("tx_sort_sp_low_label")			},
		{ UNITLIST_SORT_LABEL.ATK_H, new UnitListSortCollection("tx_sort_atk_high_label")		},
		{ UNITLIST_SORT_LABEL.ATK_L, new UnitListSortCollection("tx_sort_atk_low_label")		},
		{ UNITLIST_SORT_LABEL.DEF_H, new UnitListSortCollection("tx_sort_def_high_label")		},
		{ UNITLIST_SORT_LABEL.DEF_L, new UnitListSortCollection("tx_sort_def_low_label")		},
		{ UNITLIST_SORT_LABEL.CRI_H, new UnitListSortCollection("tx_sort_cri_high_label")		},
		{ UNITLIST_SORT_LABEL.CRI_L, new UnitListSortCollection("tx_sort_cri_low_label")		},
	};

	/// <summary>
	/// UnitListSortCollection から LabelTextureNameを引数にUNITLIST_SORT_LABELを返す
	/// </summary>
	/// <param name="labelName">ラベル名</param>
	public static GameConst.UNITLIST_SORT_LABEL UnitListSortCollection_LabelTextureName( string labelName )
	{
		// Linear scan of the 14 entries. Since the names are unique, at most one entry can match.
		foreach( System.Collections.Generic.KeyValuePair<GameConst.UNITLIST_SORT_LABEL, GameConst.UnitListSortCollection> tmp in GameConst.UnitListSortCollectionDictionary ) 
		{
			if( tmp.Value.LabelTextureName == labelName ) 
			{
				return tmp.Key;
			}
		}
		// A null or unknown name never equals a stored label and falls through to this default.
		return GameConst.UNITLIST_SORT_LABEL.RARITY_H; // ソート無し指定の場合は戻り値が特に重要では無い
	}
}
