/*
 * Holds static state and helpers shared across the game: forwarding properties into dataContainer,
 * enum mirrors of server card types, shop product tables, resource path builders, tutorial flags
 * kept in PlayerPrefs, local notification scheduling, time conversion and NGUI helpers. Persistent
 * flags and the ids of scheduled notifications live in PlayerPrefs under fixed keys, so a cancel
 * method can find an id written by its matching schedule method in an earlier session. Each
 * schedule method cancels its previous notification before scheduling a new one. The guild battle
 * reminders first fetch the clan record through dataContainer's connection and task manager. They
 * then read GvgInfo and the clan schedule bitmask to decide which of nine reminders to schedule.
 */
using UnityEngine;
using CalreTo.LordeNo;
using System.Linq;
using System;
using System.Text;
using System.Globalization;
using Ionic.Zip;
using System.Xml.Serialization;

/// <summary>
/// グローバル変数
/// </summary>
public class Global
{
	// 一部のデータがまだロードされていない時の値
	public static readonly int LoadInitialValue = -1;

    public static bool firstDataCheck = false;

    public static int MainChatMenuTab = 0;

    // サーバのURL取得
    public static string serverUrl { get{return dataContainer.serverUrl; }}
    // NGUIルートオブジェクト
    public static GameObject objectNGUIRoot;
	// チュートリアスキップするかどうか
	public static bool TutorialSkip { get{return dataContainer.TutorialSkip; } }
    // 端末標準FPSの設定値を取得
    public static int DefaultFPS { get { return dataContainer.DefaultFPS; } }

    /// <summary>
    /// Unlike the read-only forwarders above, this one also writes through to dataContainer, so
    /// setting it changes the value every reader of dataContainer.MaintenaceMessage sees.
    /// </summary>
    public static string MaintenaceMessage { get { return dataContainer.MaintenaceMessage; } set { dataContainer.MaintenaceMessage = value; } }

    // カードのレアリティ・兵種・属性（サーバ値。eRARITY_TYPE・eARMY_TYPE・eELEMENT_TYPEと同じ）
    public enum Rarity
    {
        /// <summary>
        /// Each member takes its value from the matching server enum, so a server integer can be
        /// cast straight to Rarity, Army or ElementType.
        /// </summary>
        N = eRARITY_TYPE.eN,
        R = eRARITY_TYPE.eR,
        HR = eRARITY_TYPE.eHR,
        SR = eRARITY_TYPE.eSR,
        SSR = eRARITY_TYPE.eSSR,
        LR = eRARITY_TYPE.eLR,
        UR = eRARITY_TYPE.eUR,
    }
    public enum Army
    {
        Fencer = eARMY_TYPE.eINFANTRY,
        Lancer = eARMY_TYPE.eLANCER,
        Archer = eARMY_TYPE.eARCHER,
        Trooper = eARMY_TYPE.eKNIGHT,
        Sorcerer = eARMY_TYPE.eWIZARD,
        Berserker = eARMY_TYPE.eBERSERKER,
    }
    public enum ElementType
    {
        Fire = eELEMENT_TYPE.eRED,
        Water = eELEMENT_TYPE.eBLUE,
        Wind = eELEMENT_TYPE.eGREEN,
        Light = eELEMENT_TYPE.eYELLOW,
        Darkness = eELEMENT_TYPE.ePURPLE,
    }

    /// <summary>
    /// MAX_TEXT ends up as 6, matching LPRecNotification's length, though LPRecTimeNotification
    /// reads the array length directly rather than this enum.
    /// </summary>
    enum LPREC_NOTI
	{
		TEXT1 = 0,
		TEXT2,
		TEXT3,
		TEXT4,
		TEXT5,
		TEXT6,
		MAX_TEXT
	}

	/// <summary>
	/// MAX_TEXT here is 5, and After3DTimeNotification uses it as the exclusive upper bound when
	/// picking from After3DNotification, so this enum and that array must grow together.
	/// </summary>
	enum AFTER3D_NOTI
	{
		TEXT1 = 0,
		TEXT2,
		TEXT3,
        TEXT4,
        TEXT5,
		MAX_TEXT
	}

	/// <summary>
	/// Each day owns three consecutive bits of the clan schedule mask: Monday bits 0 to 2 (0x7),
	/// Tuesday bits 3 to 5 (0x38), and so on up to Sunday bits 18 to 20 (0x1c0000).
	/// CheckTodaySchedule treats a day as scheduled when any of its three bits is set.
	/// </summary>
	enum GVG_JOIN_DAYS
	{
		MONDAY		= 0x00000007,
		TUESDAY		= 0x00000038,
		WEDNESDAY	= 0x000001c0,
		THURSDAY	= 0x00000e00,
		FRIDAY		= 0x00007000,
		SATURDAY	= 0x00038000,
		SUNDAY		= 0x001c0000
	}

	/// <summary>
	/// LPRecTimeNotification picks one of these at random as the notification body.
	/// </summary>
	private static string[] LPRecNotification = {
		"LP全回復！早速クエストを進めよう！今日はどんな冒険が待ち受けているかな♪",
		"LP全回復♪毎日開催中の曜日クエストも要チェック☆",
		"LP全回復！クエスト達成率をあげると豪華報酬が♪",
		"LP全回復完了☆ゆっくり休めたかな？冒険へ急げ！",
		"LP全回復♪冒険の仲間たちが君を待ってるよ！",
		"LP全回復したよ☆いつもたくさん遊んでくれてありがとう♪"
	};

	private static string[] After3DNotification = {
		"仲間が君の帰りを待っているよ！さあ冒険の続きを♪",
		"惑星を救うには君の力が必要…お願い！力を貸して！",
		"ゆっくり休めたかな？久々に遊びに来てね♪",
		"君がいないとやっぱりだめみたい！もう一度仲間と心を一つに、いざ冒険へ！",
		"白熱のギルドバトル、毎日開催中！のぞきにきてね♪"
	};

	/// <summary>
	/// The three GVGInfoNotification arrays are indexed by round through messageLists in
	/// SetGVGInfoNotification: this one for round index 0, the next for 1, the last for 2.
	/// </summary>
	private static string[] GVGInfoNotificationFirst = {
		"まもなく1回戦スタート！コンボをつなげて勝利をつかもう！",
		"まもなく1回戦スタート！今日もがんばろうね",
		"まもなく1回戦スタート！勝利を飾ってランキング1位を目指そう！"
	};

	private static string[] GVGInfoNotificationSecond = {
		"まもなく2回戦スタート！準備はOK？",
		"まもなく2回戦スタート！チャットでギルメンにも呼びかけよう☆",
		"まもなく2回戦スタート！本日のランキングを左右する重要な一戦だよ"
	};

	private static string[] GVGInfoNotificationThird = {
		"もうすぐ3回戦スタート！最後まであきらめないでね！",
		"もうすぐ3回戦スタート！いよいよ最終バトル☆気合入れていこう！",
		"もうすぐ3回戦スタート！勝利を掴んで明日につなげよう♪",
	};

	/// <summary>
	/// Nine PlayerPrefs keys laid out day-major: the key for day i and round ii sits at i * 3 + ii,
	/// so day index 1, round index 2 maps to entry 5. SetGVGInfoNotification stores notification
	/// ids under them and CancelGVGInfoNotification reads them back.
	/// </summary>
	private static string[] GVGInfoNotiKeys = {
		"GVGInfoNotiDay1Round1",
		"GVGInfoNotiDay1Round2",
		"GVGInfoNotiDay1Round3",
		"GVGInfoNotiDay2Round1",
		"GVGInfoNotiDay2Round2",
		"GVGInfoNotiDay2Round3",
		"GVGInfoNotiDay3Round1",
		"GVGInfoNotiDay3Round2",
		"GVGInfoNotiDay3Round3",
	};

    /// <summary>
    /// チュートリアルの状況保存
    /// </summary>
    public enum TUTORIAL_STATE
    {
        /// <summary>
        /// The values are stored in PlayerPrefs as integers, so inserting a member in the middle
        /// would shift the meaning of every saved value after it.
        /// </summary>
        INIT = 0,       // チュートリアル開始
        AGREEMENT,      // 利用規約
        AGREEMENT_END,  // 利用規約
        FIRST_DL,       // 初回DL
        FIRST_DL_END,   // 初回DL終了
        PROLOGUE,       // プロローグ
        PROLOGUE_END,   // プロローグ終了
        STORY1,         // ストーリー1
        STORY1_END,     // ストーリー1終了
        BATTLE,         // チュートリアル戦闘
        BATTLE_END,     // チュートリアル戦闘
        STORY2,         // ストーリー2
        STORY2_END,     // ストーリー2終了
        UNIT_SELECT,    // ユニット選択
        UNIT_SELECT_END,// ユニット選択
        NAME_ENTRY,     // 名前入力
        NAME_ENTRY_END, // 名前入力終了
        STORY3,         // ストーリー3
        STORY3_END,     // ストーリー3終了
        STORY4,         // ストーリー4(セバス)
        STORY4_END,     // ストーリー4(セバス)終了
        END,            // チュートリアル終了
        NONE,           // チュートリアルしていない
    }
    /// <summary>
    /// Cache of the last saved or loaded phase; Get_TutorialPhase refreshes it from PlayerPrefs on
    /// each call.
    /// </summary>
    private static TUTORIAL_STATE TutorialState; // チュートリアルの状態を保持

    public const string PRESENT_TX_ITEM_UNI = "tx_t_login_icon_uni";
    public const string PRESENT_TX_ITEM_ORB = "tx_t_login_icon_orb";
    public const string PRESENT_TX_ITEM_JW = "tx_t_login_icon_jw";
    public const string PRESENT_TX_ITEM_MEDAL = "tx_t_login_icon_medal";
    public const string PRESENT_TX_ITEM_FRIEND = "tx_t_login_icon_friend";
    public const string PRESENT_TX_ITEM_DTICKET = "tx_t_login_icon_medal_blue";

    #region マイページ_ショップアイテムIDデータ一覧
    /// <summary>
    /// Pairs a store product id with the name of the texture drawn on its button.
    /// </summary>
    public struct SHOP_ITEM_DATA
    {
        public string name_id;
        public string name_deco;

        public SHOP_ITEM_DATA(string name, string deco)
        {
            name_id = name;
            name_deco = deco;
        }
    };

    /// <summary>
    /// In every entry of the limited sale list below, the id and the path are the same resource
    /// name.
    /// </summary>
    public struct SHOP_LIMITEDITEM_DATA
    {
        public string name_id;
        public string name_path;

        public SHOP_LIMITEDITEM_DATA(string name, string path)
        {
            name_id = name;
            name_path = path;
        }
    };

    public static Global.SHOP_LIMITEDITEM_DATA[] shop_limiteditem_list = new SHOP_LIMITEDITEM_DATA[]
    {
		new Global.SHOP_LIMITEDITEM_DATA("Shop/tx_s_72hrsale_btn", 		"Shop/tx_s_72hrsale_btn"),
		new Global.SHOP_LIMITEDITEM_DATA("Shop/tx_s_72hrsale_btn_rank50", 		"Shop/tx_s_72hrsale_btn_rank50"),
		new Global.SHOP_LIMITEDITEM_DATA("Shop/tx_s_72hrsale_btn_rank100", 		"Shop/tx_s_72hrsale_btn_rank100"),
    } ;

    #region 常設ショップ
    public static Global.SHOP_ITEM_DATA[] shop_item_list = new SHOP_ITEM_DATA[]
    {
        new Global.SHOP_ITEM_DATA("jp.co.calreto.hoshiribe.jewel_limited", "tx_s_fast_btn_title_0"),
		new Global.SHOP_ITEM_DATA("jp.co.calreto.hoshiribe.jewel_limited45", "tx_s_fast_btn_title_0"),
        new Global.SHOP_ITEM_DATA("jp.co.calreto.hoshiribe.jewel12_sale", "tx_s_fast_btn_title_1"),
        new Global.SHOP_ITEM_DATA("jp.co.calreto.hoshiribe.jewel_timesale217", "tx_s_fast_btn_title_2"),
        new Global.SHOP_ITEM_DATA("jp.co.calreto.hoshiribe.jewel_limited80", "tx_s_fast_btn_title_0"),
        new Global.SHOP_ITEM_DATA("jp.co.calreto.hoshiribe.jewel_limited21", "tx_s_fast_btn_title_0"),
        new Global.SHOP_ITEM_DATA("jp.co.calreto.hoshiribe.jewel_limited120", "tx_s_fast_btn_title_0"),
        new Global.SHOP_ITEM_DATA("jp.co.calreto.hoshiribe.jewel_timesale5", "tx_s_fast_btn_title_2"),
        new Global.SHOP_ITEM_DATA("jp.co.calreto.hoshiribe.jewel_timesale21", "tx_s_fast_btn_title_2"),
        new Global.SHOP_ITEM_DATA("jp.co.calreto.hoshiribe.jewel_timesale45", "tx_s_fast_btn_title_2"),
        new Global.SHOP_ITEM_DATA("jp.co.calreto.hoshiribe.jewel_timesale80", "tx_s_fast_btn_title_2"),
        new Global.SHOP_ITEM_DATA("jp.co.calreto.hoshiribe.jewel_timesale120", "tx_s_fast_btn_title_2"),
    } ;

    public static Global.SHOP_ITEM_DATA[] shop_book_list = new SHOP_ITEM_DATA[]
    //shop_book_list
    {
		new Global.SHOP_ITEM_DATA("jp.co.calreto.hoshiribe.skip_quest100", "tx_s_fast_btn_title_0"),
    } ;

    public static Global.SHOP_ITEM_DATA[] shop_limited_book_list = new SHOP_ITEM_DATA[]
    {
		new Global.SHOP_ITEM_DATA("jp.co.calreto.hoshiribe.skip_quest100", "tx_s_fast_btn_title_0"),
    } ;

    public static Global.SHOP_ITEM_DATA[] shop_limited_medal_list = new SHOP_ITEM_DATA[]
    {
		new Global.SHOP_ITEM_DATA("jp.co.calreto.hoshiribe.medal_set90", "tx_s_medal_btn"),
    } ;

    public static Global.SHOP_ITEM_DATA[] shop_select_medal_list = new SHOP_ITEM_DATA[]
    //shop_select_medal_list
    {
        new Global.SHOP_ITEM_DATA("jp.co.calreto.hoshiribe.rare5_select_medal", "tx_s_select_btn"),
    };
    #endregion

    #region 素材ショップ
    public static Global.SHOP_ITEM_DATA[] shop_seed_list = new SHOP_ITEM_DATA[]
    //shop_seed_list
    {
        new Global.SHOP_ITEM_DATA("jp.co.calreto.hoshiribe.seed_set", "tx_s_seikon_btn"),
        new Global.SHOP_ITEM_DATA("jp.co.calreto.hoshiribe.hougyoku_set", "tx_s_orb_btn"),
        new Global.SHOP_ITEM_DATA("jp.co.calreto.hoshiribe.hero_set", "tx_s_proof_btn"),
    } ;
    #endregion

    #region ＬＰショップ
    public static Global.SHOP_ITEM_DATA[] shop_juwel_lp_list = new SHOP_ITEM_DATA[]
    //shop_juwel_lp_list
    {
        new Global.SHOP_ITEM_DATA("jp.co.calreto.hoshiribe.lp_set7", "tx_s_fast_btn_title_0"),
        new Global.SHOP_ITEM_DATA("jp.co.calreto.hoshiribe.lp_set55", "tx_s_fast_btn_title_0"),
    };
    #endregion

    #region 定期購入項目
    /// <summary>
    /// The monthly entries carry an empty decoration name.
    /// </summary>
    public static Global.SHOP_ITEM_DATA[] shop_monthly_list = new SHOP_ITEM_DATA[]
    {
        new Global.SHOP_ITEM_DATA("jp.co.calreto.hoshiribe.monthly1", ""),
        new Global.SHOP_ITEM_DATA("jp.co.calreto.hoshiribe.monthly2", ""),
        new Global.SHOP_ITEM_DATA("jp.co.calreto.hoshiribe.monthly3", ""),
    };
    #endregion
    #endregion

    #region リソースのパス
    /// <summary>
    /// Builds a resource path from the card id padded to four digits. Any upgrade level above zero
    /// appends the same suffix, so card 12 at level 2 gives CardImage/L/tx_chr_l_0012_1 and levels
    /// 1 and 2 share one image. Zero or negative levels give the plain path.
    /// </summary>
    public static string GetLImageUrl(int card_id, int upgrade_level)
    {
        string id = card_id.ToString("D4");
        string path = "CardImage/L/tx_chr_l_" + id;
        if (upgrade_level > 0)
        {
            path += "_1";
        }
        return path;
    }

    /// <summary>
    /// Same rule as GetLImageUrl with the M folder; upgrade_level defaults to 0, which gives the
    /// unupgraded path.
    /// </summary>
    public static string GetMImageUrl(int card_id, int upgrade_level = 0)
    {
        string id = card_id.ToString("D4");
        string path = "CardImage/M/tx_chr_m_" + id;
        if (upgrade_level > 0)
        {
            path += "_1";
        }
        return path;
    }

    public static string GetSImageUrl(int card_id, int upgrade_level = 0)
    {
        string id = card_id.ToString("D4");
        string path = "CardImage/S/tx_chr_s_" + id;
        if (upgrade_level > 0)
        {
            path += "_1";
        }
        return path;
    }

    /// <summary>
    /// Same padding and suffix rule as the other card image paths, for the SS folder.
    /// </summary>
    public static string GetSSImageUrl(int card_id, int upgrade_level)
    {
        string id = card_id.ToString("D4");
        string path = "CardImage/SS/tx_chr_ss_" + id;
        if (upgrade_level > 0)
        {
            path += "_1";
        }
        return path;
    }

    /// <summary>
    /// Folder and asset share the padded id, so unit 7 yields Unit/Unit0007/Unit0007.
    /// </summary>
    public static string GetUnitImageUrl(int unit_id)
    {
        string id = unit_id.ToString("D4");
        return "Unit/Unit" + id + "/Unit" + id;
    }

    /// <summary>
    /// With low set, the whole path is replaced by one under Enemy_s rather than appended to,
    /// keeping the same folder and asset names.
    /// </summary>
    public static string GetEnemyImageUrl(int unit_id, bool low = false)
    {
        string id = unit_id.ToString("D4");
        string path = "Enemy/Enemy" + id + "/Enemy" + id;
        if (low)
        {
            path = "Enemy_s/Enemy" + id + "/Enemy" + id;
        }
        return path;
    }

    public static string GetBossImageUrl(int unit_id)
    {
        string id = unit_id.ToString("D4");
        return "Boss/Boss" + id + "/Boss" + id;
    }

    /// <summary>
    /// The background id is not padded, so id 3 gives BattleBg/BattleBg3/BattleBg3 while id 12
    /// gives BattleBg12.
    /// </summary>
    public static string GetBattleBgImageUrl(int bg_id)
    {
        string id = bg_id.ToString();
        return "BattleBg/BattleBg" + id + "/BattleBg" + id;
    }

    public static string GetCutInC2ImageUrl(int card_id, int upgrade_level)
    {
        string id = card_id.ToString("D4");
        string path = "CutInImage/C2/tx_chr_c2_" + id;
        if (upgrade_level > 0)
        {
            path += "_1";
        }
        return path;
    }

    /// <summary>
    /// The suffix chooses between two voice clips per card: _1 when bSkill is true, otherwise _0.
    /// </summary>
    public static string GetVoiceDataUrl(int card_id, bool bSkill = false)
    {
        string id = card_id.ToString("D4");
        if (bSkill)
        {
            return "Sound/Voice/vo_" + id + "_1";
        }
        return "Sound/Voice/vo_" + id + "_0";
    }

    public static string GetSkillSeDataUrl(int se_id)
    {
        return "Sound/SkillSe/SkillSe_" + se_id.ToString();
    }

    public static string GetBossSeDataUrl(int se_id)
    {
        return "Sound/BossSe/BossSe_" + se_id.ToString();
    }

    /// <summary>
    /// Negative ids map to a dummy image; others are padded to three digits, so 5 gives chr005. D
    /// formatting only sets a minimum width, so 1234 still gives chr1234.
    /// </summary>
    public static string GetStoryChrImageUrl(int chr_id)
    {
        if (chr_id > -1)
        {
            return "Story/Chr/chr" + chr_id.ToString("D3");
        }
        return "Story/Chr/chrDummy";
    }

    /// <summary>
    /// Padded to two digits: bg 7 gives bg07, while bg 120 gives bg120.
    /// </summary>
    public static string GetStoryBgImageUrl(int bg_id)
    {
        return "Story/Bg/bg" + bg_id.ToString("D2");
    }

    public static string GetBcDataImageUrl()
    {
        return "BCData/Data/BCData";
    }

    public static string GetBcExSkillDataImageUrl()
    {
        return "BCData/Data/BCExSkill";
    }

    public static string GetElementAuraImageUrl(int element_id)
    {
        return "ElementEffect/Data/efc_element_aura" + element_id.ToString("D4");
    }

    public static string GetElementEffectImageUrl(int element_id)
    {
        return "ElementEffect/Data/ElementEffect" + element_id.ToString();
    }

    public static string GetSceneEffectImageUrl(int ef_id)
    {
        return "SceneEffect/efc_scene" + ef_id.ToString("D4");
    }

    public static string GetGeneralImageUrl(int general_id)
    {
        string id = general_id.ToString("D4");
        return "General/General" + id + "/General" + id;
    }

    public static string GetAtkEffectImageUrl(int atk_id)
    {
        return "UnitAtkEffect/UnitAtkEffect" + atk_id.ToString();
    }

    public static string GetSkillEffectImageUrl(int skill_id)
    {
        return "SkillEffect/efc_skill" + skill_id.ToString("D4");
    }

    public static string GetBulletEffectImageUrl(int bullet_id)
    {
        return "BulletEffect/Bullet/BulletEffect" + bullet_id.ToString();
    }

    public static string GetAtkSeDataUrl(int se_id)
    {
        return "Sound/AtkSe/AtkSe_" + se_id.ToString();
    }

    /// <summary>
    /// The 0000 custom format pads like D4, so card 45 gives CardEffect_0045.
    /// </summary>
    public static string GetCardEffectUrl(int card_id)
    {
        return string.Format("CardImage/LCardEffect/CardEffect_{0:0000}", card_id);
    }

    public static string GetAuraEffectImageUrl()
    {
        return "BCData/Data/rare7";
    }

    public static string GetStampUrl(string _name)
    {
        return "Stamp/" + _name;
    }
    #endregion

   /// <summary>
    /// アセットバンドルマネージャ
    /// </summary>
    public static AssetBundleManager assetBundleManager { get; set; }

    #region チュートリアルの状況を保存する関数
    /// <summary>
    /// チュートリアルの状態を保存
    /// </summary>
    public static void Save_TutorialPhase(TUTORIAL_STATE state)
    {
        // Both the static cache and PlayerPrefs are updated, and Save flushes prefs to disk right
        // away so the phase survives an abrupt exit.
        TutorialState = state;
        PlayerPrefs.SetInt("TutorialPhase", (int)TutorialState);
		PlayerPrefs.Save();
    }

    /// <summary>
    /// チュートリアル状態を削除
    /// </summary>
    public static void Delete_TutorialPhase()
    {
        // Unlike the save methods this does not call PlayerPrefs.Save, so the removal is only
        // written when prefs are next saved.
        PlayerPrefs.DeleteKey("TutorialPhase");
    }

    /// <summary>
    /// チュートリアルの状態を取得
    /// </summary>
    public static TUTORIAL_STATE Get_TutorialPhase()
    {
        // A missing key means no progress was ever recorded and is reported as NONE; a stored
        // integer outside the enum range is cast through unchanged.
        if (PlayerPrefs.HasKey("TutorialPhase") == true)
        {
            TutorialState = (Global.TUTORIAL_STATE)PlayerPrefs.GetInt("TutorialPhase");
        }
        else
        {
            TutorialState = TUTORIAL_STATE.NONE;
        }
        return TutorialState;
    }
    #endregion

    #region チュートリアルの名前を保存する関数
    /// <summary>
    /// チュートリアルの名前を保存
    /// </summary>
    public static void Save_TutorialName(string name)
    {
        // The name is stored as Base64 of its UTF-8 bytes so any characters round-trip through a
        // plain string pref; null is stored as an empty name.
        byte[] bytes = Encoding.UTF8.GetBytes(name ?? string.Empty);
        string dataString = Convert.ToBase64String(bytes);//バイト型配列から変換した文字列
        PlayerPrefs.SetString("TutorialName", dataString);
		PlayerPrefs.Save();
    }

    /// <summary>
    /// チュートリアルの名前を取得
    /// </summary>
    public static string Get_TutorialName()
    {
        if (PlayerPrefs.HasKey("TutorialName") == true)
        {
            string pref = PlayerPrefs.GetString("TutorialName");
            // Reverses Save_TutorialName. A stored value not in Base64 form would make
            // FromBase64String throw FormatException.
            byte[] bytes = Convert.FromBase64String(pref);//上記で変換した文字列を読み込んで
            return Encoding.UTF8.GetString(bytes);
        }
        // Placeholder returned when no name has been saved yet.
        return "？？？";
    }
    #endregion

    #region チュートリアルのリセットデータを保存する関数
    /// <summary>
    /// チュートリアルのチュートリアルリセットのデータを保存
    /// </summary>
    public static void Save_TutorialBreak()
    {
        // Only the presence of this key matters; Get_TutorialBreak never reads the stored 1.
        PlayerPrefs.SetInt("TutorialBreak", 1);
		PlayerPrefs.Save();
    }

    /// <summary>
    /// チュートリアルのチュートリアルリセットのデータを削除
    /// </summary>
    public static void Delete_TutorialBreak()
    {
        PlayerPrefs.DeleteKey("TutorialBreak");
    }

    /// <summary>
    /// チュートリアルのチュートリアルリセットのデータがあるかを取得
    /// </summary>
    public static bool Get_TutorialBreak()
    {
        if (PlayerPrefs.HasKey("TutorialBreak") == true)
        {
            return true;
        }
        return false;
    }
    #endregion

    #region パネル営業チュートリアル
    /// <summary>
    /// 初回チェック
    /// </summary>
    public static void Save_PanelMissionIsFirst()
    {
        PlayerPrefs.SetInt("PanelMissionIsFirst", 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 初回チェック
    /// </summary>
    public static void Delete_PanelMissionIsFirst()
    {
        PlayerPrefs.DeleteKey("PanelMissionIsFirst");
    }

    /// <summary>
    /// 初回チェック
    /// </summary>
    public static bool Get_PanelMissionIsFirst()
    {
        // Inverted test: the first time is reported as long as the key is absent, and
        // Save_PanelMissionIsFirst is what ends it.
        if (PlayerPrefs.HasKey("PanelMissionIsFirst") == true)
        {
            return false;
        }
        return true;
    }




    /// <summary>
    /// チュートリアル
    /// </summary>
    public static void Save_PanelMissionTutorialIsFirst()
    {
        // This key does double duty as the flag read by Get_PanelMissionTutorialIsFirst and the
        // step read by Get_PanelMissionTutorialStep, so saving the flag also sets the step to 1.
        PlayerPrefs.SetInt("PanelMissionTutorialIsFirst", 1);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// チュートリアル
    /// </summary>
    public static void Save_PanelMissionTutorialStep(int _step)
    {
        PlayerPrefs.SetInt("PanelMissionTutorialIsFirst", _step);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// チュートリアル
    /// </summary>
    public static int Get_PanelMissionTutorialStep()
    {
        // When nothing is stored, 99 comes back as the step value.
        return PlayerPrefs.GetInt("PanelMissionTutorialIsFirst", 99);
    }

    /// <summary>
    /// チュートリアル
    /// </summary>
    public static void Delete_PanelMissionTutorialIsFirst()
    {
        PlayerPrefs.DeleteKey("PanelMissionTutorialIsFirst");
    }

    /// <summary>
    /// チュートリアル
    /// </summary>
    public static bool Get_PanelMissionTutorialIsFirst()
    {
        // Unlike Get_PanelMissionIsFirst, this returns true when the key exists, including after
        // any step has been saved.
        if (PlayerPrefs.HasKey("PanelMissionTutorialIsFirst") == true)
        {
            return true;
        }
        return false;
    }
    #endregion

    #region ローカルプッシュ通知

	/// <summary>
	/// Cancels by the id stored at scheduling time and deletes the key, so a second call does
	/// nothing.
	/// </summary>
	public static void CancelLPRecTimeNotification()
	{
		if(PlayerPrefs.HasKey("LPRec_Noti")) {
			NativePluginLocalNotification.Cancel(PlayerPrefs.GetInt("LPRec_Noti"));
			PlayerPrefs.DeleteKey("LPRec_Noti");
		}
	}

	/// <summary>
	/// Cancelling comes first, so a disabled setting or a zero recovery time still clears any
	/// pending notification before the early returns.
	/// </summary>
	public static void LPRecTimeNotification()
	{
		CancelLPRecTimeNotification();

		// 通知設定が無効化されている
		if (MyPageData.m_NotifyLPRest == false) {
			return;
		}

		// リカバリ時間が0秒
		if (dataContainer.UserBase.comp_recovery_time == 0) {
			return;
		}

		// メッセージ用インデックスを取得
		int index = UnityEngine.Random.Range (0, LPRecNotification.Length);

		// メッセージ本文
		string msg = LPRecNotification[index];

		// 通知する時間（秒）
		int fireTime = dataContainer.UserBase.comp_recovery_time / 1000;
		// comp_recovery_time is divided by 1000 with integer truncation, so 90500 gives a 90
		// second delay. The returned id is kept in PlayerPrefs for CancelLPRecTimeNotification.
		int mId = NativePluginLocalNotification.Schedule("輝星のリベリオン", msg, fireTime);

		PlayerPrefs.SetInt("LPRec_Noti", mId);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Cancels the stored id but keeps the key, so the same id is cancelled again on later calls
	/// until After3DTimeNotification overwrites it.
	/// </summary>
	public static void CancelAfter3DTimeNotification()
	{
		if(PlayerPrefs.HasKey("After3D_Noti")) {
			NativePluginLocalNotification.Cancel(PlayerPrefs.GetInt("After3D_Noti"));
		}
	}

	public static void After3DTimeNotification()
	{
		CancelAfter3DTimeNotification ();

		// 通知する時間（秒）
		int fireTime = 60 * 60 * 24 * 3;
		// Fires 259200 seconds (three days) from now. Random.Range with ints excludes the upper
		// bound, so MAX_TEXT of 5 selects indices 0 to 4 of After3DNotification.
		int mId = NativePluginLocalNotification.Schedule("輝星のリベリオン", After3DNotification[UnityEngine.Random.Range (0, (int)AFTER3D_NOTI.MAX_TEXT)], fireTime);

		PlayerPrefs.SetInt("After3D_Noti", mId);
		PlayerPrefs.Save();
	}

	public static void CancelGVGInfoNotification()
	{
		// Cancels every stored reminder id across all nine keys; the keys themselves stay in
		// PlayerPrefs.
		for (int i = 0; i < GVGInfoNotiKeys.Length; i++) {
			string key = GVGInfoNotiKeys [i];
			
			if(PlayerPrefs.HasKey(key)) {
				NativePluginLocalNotification.Cancel(PlayerPrefs.GetInt(key));
			}
		}
	}

	public static bool CheckTodaySchedule(int day)
	{
		// Shifts UTC by nine hours plus 24 hours per day index, so day 0 is today and day 2 the
		// day after tomorrow on that shifted clock. The invariant culture makes the abbreviated
		// weekday names match the English cases below on any device locale.
		int offset = 24 * day;
		DateTime date = DateTime.UtcNow;
		DateTime trueDate = date.AddHours(9 + offset);
		int dayOfWeek = -1;

		switch (trueDate.ToString("ddd", CultureInfo.InvariantCulture)) {
		case "Mon": dayOfWeek = (int)GVG_JOIN_DAYS.MONDAY; break;
		case "Tue": dayOfWeek = (int)GVG_JOIN_DAYS.TUESDAY; break;
		case "Wed": dayOfWeek = (int)GVG_JOIN_DAYS.WEDNESDAY; break;
		case "Thu": dayOfWeek = (int)GVG_JOIN_DAYS.THURSDAY; break;
		case "Fri": dayOfWeek = (int)GVG_JOIN_DAYS.FRIDAY; break;
		case "Sat": dayOfWeek = (int)GVG_JOIN_DAYS.SATURDAY; break;
		case "Sun": dayOfWeek = (int)GVG_JOIN_DAYS.SUNDAY; break;
		}

		// Any overlap between that day's three-bit group and the clan's schedule mask counts as
		// scheduled. It reads dataContainer.ClanBase, which must be non-null before this is
		// called.
		return (dayOfWeek & dataContainer.ClanBase.schedule) == 0 ? false : true;
	}

	public static void SetGVGInfoNotification()
	{
		// Declared as null first so the lambda can pass itself to PopupError.GetHandler, letting
		// the error popup rerun the whole fetch.
		Action get_clan_base = null;
		
		get_clan_base = () => {
			dataContainer.Cm.setTask(dataContainer.Con.GetClanBase((GetClanBaseResponse GetClanBaseRes) => {
				// Only the first clan record of the response is kept.
				dataContainer.ClanBase = GetClanBaseRes.ClanBase.ToArray()[0];
				Debug.Log("GetClanBase Complete.\n");
				// finish is called on the task manager before the scheduling work, whether or not
				// any scheduling follows.
				dataContainer.Cm.finish();

				// Without GvgInfo nothing is cancelled or scheduled, so reminders set earlier stay
				// pending.
				if(dataContainer.GvgInfo == null)
				{
					return;
				}
				
				// ギルド通知をキャンセル
				CancelGVGInfoNotification ();
				
				// 通知無効
				if (MyPageData.m_NotifyGuild == false) {
					// Returning here comes after the cancel, so turning guild notifications off
					// clears existing reminders.
					return;
				}
				
				// 通知する時間（秒）
				int advanceFireTime = 60 * 3;

				// 開始時刻
				for(int i = 0; i < 3; i++)
				{
					// ギルド情報がない場合はとりあえず送る事にしとく。
					if(dataContainer.ClanBase != null && CheckTodaySchedule(i) == false)
					{
						// Days whose bit group is empty in the clan schedule are skipped; a null
						// ClanBase skips the check and schedules all three days.
						continue;
					}

					for(int ii = 0; ii < 3; ii++)
					{
						// 1日目は参加ボタン未設定の回戦を通知しない
						if(i == 0)
						{
							// On day index 0, a round with a join flag of 0 gets no reminder;
							// later days ignore the flags.
							if(dataContainer.GvgInfo.gvg_join_flag[ii] == 0)
							{
								continue;
							}
						}

						// gvg_time_start is in milliseconds, and fireTime becomes a delay in
						// seconds: three minutes early plus a day per index. A start of 600000 on
						// day index 1 gives 600 - 180 + 86400 = 86820.
						int fireTime = (int)(dataContainer.GvgInfo.gvg_time_start[ii] / 1000);
						int dayOffset = 60 * 60 * 24 * i;
						fireTime -= advanceFireTime;
						fireTime += dayOffset;

						// 現在時刻より過去になるため無効化
						if(fireTime < 0)
						{
							// A negative delay means the reminder time has already passed, so that
							// round is skipped.
							continue;
						}

						string[][] messageLists = new string[][] {
							GVGInfoNotificationFirst,
							GVGInfoNotificationSecond,
							GVGInfoNotificationThird
						};
						// Round index ii picks the message array, and one message is chosen from
						// it at random.
						string[] messages = messageLists [ii];
						string msg = messages [UnityEngine.Random.Range (0, messages.Length)];

						int mId = NativePluginLocalNotification.Schedule("輝星のリベリオン", msg, fireTime);

						int index = (i * 3) + ii;
						// Key index i * 3 + ii ties the id to its day and round so
						// CancelGVGInfoNotification can cancel it.
						PlayerPrefs.SetInt(GVGInfoNotiKeys[index], mId);
					}
				}
				// Prefs are flushed once after all reminders are stored, not per key.
				PlayerPrefs.Save();
			}, PopupError.GetHandler(get_clan_base), () => {return;}, WaitIcon.Progress));
		};
		// Starts the first fetch; retries from the error popup call this same delegate.
		get_clan_base ();
	}
	#endregion
	#region ローカルプッシュ通知_召喚無料回数回復

	public static void CancelRecoverFreeLotoNotification()
	{
		// 無料召喚回数回復用の通知IDがあればキャンセル
		if(PlayerPrefs.HasKey("RecoverFreeLoto_Noti")) {
			NativePluginLocalNotification.Cancel(PlayerPrefs.GetInt("RecoverFreeLoto_Noti"));	// 通知を解除する
		}
	}
	
	public static void RecoverFreeLotoNotification(int _sec)
	{
		CancelRecoverFreeLotoNotification();
		
		// メッセージ本文
		string msg = "無料召喚回復てすと";
		
		// 通知する時間（秒）
		int fireTime = _sec;    // 単位（秒）
		// _sec is passed unchanged as the delay in seconds.
		int mId = NativePluginLocalNotification.Schedule("輝星のリベリオン", msg, fireTime);

		// 無料召喚回数回復用の通知に使用するIDを保存しておく
		PlayerPrefs.SetInt("RecoverFreeLoto_Noti", mId);
		PlayerPrefs.Save();
	}
	#endregion
    /// <summary>
    /// サーバ側のバージョンを確認し問題ない場合はTrueで返す
    /// </summary>
    public static bool CheckServerVer(int ver)
    {
        return true;
    }
    
    #region パフォーマンス・システム
    /// <summary>
    /// 垂直同期と目標フレームレートを設定
    /// </summary>
    /// <param name="sync"></param>
    public static void FrameRate(int sync = 0, int fps = -1)
    {
        // The defaults turn vertical sync off and pass -1, which Unity treats as the platform's
        // default frame rate; while vSyncCount is nonzero, Unity ignores targetFrameRate on most
        // platforms.
        QualitySettings.vSyncCount = sync;
        Application.targetFrameRate = fps;
    }

    /// <summary>
    /// オブジェクトのアクティブ状態がフラグと違う場合はフラグに合わせる
    /// </summary>
    public static void SetActiveCompletion(GameObject obj,bool flg)
    {
        // Calls SetActive only when the state actually differs, avoiding a redundant call.
        if(obj.activeSelf != flg)
        {
            obj.SetActive(flg);
        }        
    }

    /// <summary>
    /// 使われないアセットをアンロード
    /// </summary>
    public static void GarbageCollection(bool unload = true,bool gc = true)
    {
        if(unload == true)
        {
            // UnloadUnusedAssets starts an asynchronous operation that is not awaited, so
            // GC.Collect below runs without waiting for it.
            UnityEngine.Resources.UnloadUnusedAssets();
        }
        if(gc == true)
        {
            GC.Collect();
        }
    }

    /// <summary>
    /// アプリケーション起動時からの経過時間が指定秒数を過ぎたかを返す
    /// </summary>
    /// <param name="before">比較する時間</param>
    /// <param name="sec">比較する秒数</param>
    /// <returns>bool値(true,false)</returns>
    public static bool isCourseTime(float before ,float sec)
    {
        // True once real time since startup reaches before + sec; with before 10 and sec 5 it
        // turns true at 15 seconds. realtimeSinceStartup keeps counting while timeScale is 0.
        return before + sec <= Time.realtimeSinceStartup ? true : false;
    }
    #endregion
    #region 時間に関するもの
    public static DateTime ServerTime()
    {
        // Adds the local time elapsed since the general time was fetched to the server's general
        // time, then converts the total as seconds since the epoch.
        return Global.STime2CTime(dataContainer.GeneralTime + (dataContainer.getLocalTime() - dataContainer.GetGeneralTimeLocaltime));
    }
    public static DateTime STime2CTime_Now(long seconds)
    {
		// Unlike STime2CTime, this is relative: it adds the seconds to the device's local clock.
		return System.DateTime.Now.AddSeconds(seconds);
    }
    public static DateTime STime2CTime(double seconds)
    {
		// Seconds are counted from the Unix epoch moved nine hours ahead, so 0 gives nine o'clock
		// on the epoch day. The result is marked Utc although its wall-clock fields carry the
		// nine-hour shift.
		return new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddHours(9).AddSeconds(seconds);
    }

    public static string GetDayOfWeekJP(DateTime date)
    {
        // Maps each weekday to its one-character Japanese name; the empty fallback is reached only
        // for a value outside DayOfWeek.
        switch (date.DayOfWeek)
        {
            case DayOfWeek.Sunday:
                return "日";
            case DayOfWeek.Monday:
                return "月";
            case DayOfWeek.Tuesday:
                return "火";
            case DayOfWeek.Wednesday:
                return "水";
            case DayOfWeek.Thursday:
                return "木";
            case DayOfWeek.Friday:
                return "金";
            case DayOfWeek.Saturday:
                return "土";
        }
        return string.Empty;
    }
    #endregion
    #region UIに関する共通処理
    public static void PopUpObject(GameObject obj)
    {
        // Starts at a tenth of its size and nearly transparent, then scales to full size over 0.3
        // seconds with a back ease while alpha tweens to 1 over the same time.
        obj.transform.localScale = new Vector3(0.1f, 0.1f, 1.0f);

        // A zero-duration TweenAlpha applies the alpha at once, and the later Begin on the same
        // object restarts the tween from that value.
        TweenAlpha.Begin(obj, 0, 0.1f);

        iTween.ScaleTo(obj, iTween.Hash(
            "scale", Vector3.one,
            "time", 0.3f,
            "easetype", iTween.EaseType.easeInOutBack
            ));
        TweenAlpha.Begin(obj, 0.3f, 1.0f);
    }

    /// <summary>
    /// フェードイン
    /// </summary>
    /// <param name="obj"></param>
    public static void FadeInObject(GameObject obj)
    {
        // Jumps to alpha 0.1, then fades to fully opaque over 0.3 seconds.
        TweenAlpha.Begin(obj, 0, 0.1f);
        TweenAlpha.Begin(obj, 0.3f, 1.0f);
    }

    public static void FadeOutObject(GameObject obj,EventDelegate act = null)
    {
        TweenAlpha.Begin(obj, 0, 1.0f);
        // When a callback is given it is set on the tween's onFinished; EventDelegate.Set replaces
        // any delegates already there rather than adding to them.
        if(act != null)
        {
            EventDelegate.Set(TweenAlpha.Begin(obj, 0.3f, 0.0f).onFinished,act);
        }
        else
        {
            TweenAlpha.Begin(obj, 0.3f, 0.0f);
        }
    }
    #endregion

    /// <summary>
    /// 明示されているエラー要因を文字列で返す。
    /// </summary>
    /// <param name="errorData"></param>
    /// <returns></returns>
    public static string getErrorCauseString(object errorData)
    {
        // Any object that is not a BaseError, including null, yields an empty string.
        BaseError be = errorData as BaseError;

        if(be != null)
        {
            return be.getDisplayText();
        }

        return string.Empty;
    }

    public static string getErrorCauseString(AssetBundleObjects assetBundleObjects)
    {
        // Wraps the bundle objects in an AssetBundleObjectsError so the BaseError path above
        // produces the text.
        return getErrorCauseString(new AssetBundleObjectsError(assetBundleObjects));
    }



    #region 深さの変更
    
    private static void _UIWidgetDepth(Transform parent,int depth)
    {
        // Objects without a UIWidget are left unchanged.
        UIWidget widget = parent.GetComponent<UIWidget>();
        if(widget != null)
        {
            widget.depth = depth;
        }
    }

    /// <summary>
    /// 親オブジェクトに第２引数の深さを設定し、子孫には階層ごとに1ずつ加えた深さを設定する
    /// </summary>
    public static void UIWidgetDepth_Start(Transform parent,int depth)
    {
        // Example: starting at depth 10 gives the parent 10, its children 11 and its grandchildren
        // 12; siblings share a depth.
        _UIWidgetDepth(parent,depth);
        UIWidgetDepth_Loop(parent, depth);
    }
    public static void UIWidgetDepth_Loop(Transform parent, int depth)
    {
        // Depth grows by one per generation even through objects without a widget, so a widget
        // below a plain transform still gets its generation's depth.
        depth += 1;

        foreach (Transform obj in parent)
        {
            _UIWidgetDepth(obj, depth);
            UIWidgetDepth_Loop(obj, depth);
        }
    }
    #endregion
    #region 可視領域かどうか
    /// <summary>
    /// basePosにBoundsを足した座標が可視領域にあるかどうか
    /// </summary>
    public static bool Inside(UIPanel panel, BoxCollider collider, Vector3 basePos)
    {
        // Both axes must pass; a null panel counts as visible on each axis.
        return InsideX(panel, collider, basePos) && InsideY(panel, collider, basePos);
    }

    public static bool InsideX(UIPanel panel, BoxCollider collider, Vector3 basePos)
    {
        if (panel == null)
        {
            return true;
        }

        // パネルサイズ
        float o = panel.clipOffset.x;
        // The visible span is the clip offset plus or minus half the panel width; with offset 0
        // and width 400 it runs from -200 to 200. A collider at basePos.x 150 with local x 0 and
        // size 100 has edges at 100 and 200, and it counts as visible because an edge falls in
        // that span. The collider's transform localPosition, not its center property, supplies the
        // offset.
        float p_left = o - panel.width / 2.0f;
        float p_right = o + panel.width / 2.0f;

        // コライダーの中心（basePos）からの座標要素
        float base_x = collider.gameObject.transform.localPosition.x;

        // 左側の座標
        float x1 = basePos.x + base_x - collider.size.x / 2.0f;

        // 右側の座標
        float x2 = basePos.x + base_x + collider.size.x / 2.0f;

        // 可視領域判定
        if ((p_left <= x1 && x1 <= p_right) || (p_left <= x2 && x2 <= p_right))
        {
            // 可視領域上にある
            return true;
        }

        // 可視領域上にないため非表示
        return false;
    }

    /// <summary>
    /// Mirrors InsideX on the vertical axis: the span is clipOffset.y plus or minus half the
    /// height, and the collider counts as visible when its top or bottom edge lies in that span.
    /// </summary>
    public static bool InsideY(UIPanel panel, BoxCollider collider, Vector3 basePos)
    {
        if (panel == null)
        {
            return true;
        }

        // パネルサイズ
        float o = panel.clipOffset.y;
        float p_top = o + panel.height / 2.0f;
        float p_bottom = o - panel.height / 2.0f;

        // コライダーの中心（basePos）からの座標要素
        float base_y = collider.gameObject.transform.localPosition.y;

        // 上側の座標
        float y1 = basePos.y + base_y + collider.size.y / 2.0f;

        // 下側の座標
        float y2 = basePos.y + base_y - collider.size.y / 2.0f;

        // 可視領域判定
        if ((p_top >= y1 && y1 >= p_bottom) || (p_top >= y2 && y2 >= p_bottom))
        {
            // 可視領域上にある
            return true;
        }

        // 可視領域上にないため非表示
        return false;
    }
    #endregion

    public static void AddBoxCollider(GameObject obj)
    {
        // The Rigidbody is kinematic and ignores gravity, so physics never moves the object while
        // its collider still takes part in collisions and triggers. A BoxCollider is added only if
        // none exists.
        Rigidbody rb = obj.AddComponent<Rigidbody>();
        rb.useGravity = false;
        rb.isKinematic = true;
        if (obj.GetComponent<BoxCollider>() == null)
        {
            obj.AddComponent<BoxCollider>();
        }
    }
	
	/// <summary>
	/// オブジェクト作成
	/// </summary>
	public static GameObject CreateWebViewObject()
	{
		return CommonUIRoot.CreateWebViewObject();
	}

	public static bool isGuild ()
	{
		// A clan_id of -1 means the user belongs to no guild; any other value counts as
		// membership.
		if (dataContainer.UserBase.clan_id == -1) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// 現在時刻がギルドバトルの時間帯かどうかを返す
	/// </summary>
	public static bool isGuildBattle(bool check = false)
	{
		// Missing GvgInfo or join flags mean no battle is in progress.
		if (dataContainer.GvgInfo == null) {
			return false;
		}

		if(dataContainer.GvgInfo.gvg_join_flag == null) {
			return false;
		}

		// The first round whose time window is current decides the result. Without check, any such
		// round returns true; with check, it returns true only if that round's join flag is 1.
		// Later rounds are not examined.
		for (int i = 0; i < dataContainer.GvgInfo.gvg_join_flag.Length; i++) {
			if (dataContainer.IsGVGTime (i) == true) {
				if(check)
				{
					if(dataContainer.GvgInfo.gvg_join_flag[i] == 1)
					{
						return true;
					}
					return false;
				}
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// ジュエルが足りるかを確認し、足りなければショップへの遷移を促す
	/// </summary>
	/// <returns></returns>
	public static bool JuelCheck(int consumJuel,string message,Action retAct)
	{
		// With enough juel this returns true at once. Otherwise a No/Yes popup opens and false is
		// returned without waiting for an answer: Yes closes the popup and moves to ShopMenu,
		// while No has no handler. For a cost of 50 with 30 juel, the popup opens.
		if (consumJuel <= dataContainer.UserBase.juel) {
			return true;
		}

		Action<PopupMessage> onClick = (PopupMessage x) => {
			x.close();
			MyPageTransControl.Instance.Trans("ShopMenu",null);
		};

		new PopupMessage.Builder()
			.setTitle("確認")
			.setText(message)
			.addButton(PopupButton.typeNo, null)
			.addButton(PopupButton.typeYes,onClick)
			.open();

		return false;
	}
}
