/*
 * Declares the plain data classes that LitJson's JsonMapper fills from, or writes to, the login
 * response JSON. LoginDataContainer is the root: it holds the normal, limited, CB and total login
 * bonuses, the limited campaigns, and several flat groups of login stamp fields. The group classes
 * each hold a list of per-day entries. Those entries, and the total bonus, derive from
 * PresentContainer, so each one also carries the reward members it inherits. Only the two ToJson
 * methods hold logic, and both hand the whole object to JsonMapper.
 */
namespace LitJson.CalreTo
{
	/// <summary>
	/// ログイン時取得情報
	/// </summary>
	public class LoginDataContainer {
		/// <summary>
		/// Held as an int, not a bool, so the JSON value for this key is numeric.
		/// </summary>
		public int is_first_login;
		public LoginBonusNormalGroupContainer normal_login_bonus;
		/// <summary>
		/// JsonMapper leaves a field at its default when its key is absent, so these arrays can be
		/// null rather than empty. Check them before iterating.
		/// </summary>
		public LoginBonusLimitedGroupContainer[] limited_login_bonus;
		public LoginBonusCbGroupContainer[] cb_login_bonus;
		public LoginBonusTotalContainer total_login_bonus;
		public LimitedCampaignContainer[] limited_campaign;

		//ログインスタンプ
		public int normal_login_stamp_type;

		/// <summary>
		/// Every stamp block has the same shape: a type, the stamp array, a day, messages and image
		/// names. The sp blocks also add a _limit string.
		/// </summary>
		public LoginStampContainer[] normal_login_stamp;

		public int normal_login_stamp_day;
		public string normal_login_stamp_msg1;
		public string normal_login_stamp_msg2;
		public string normal_login_stamp_image_title;
		public string normal_login_stamp_image_bg;
		public string normal_login_stamp_image_char;
		public string normal_login_stamp_image_eff;

		/// <summary>
		/// The three sp stamp slots are separate fixed fields, not an array, so a fourth slot needs
		/// a new set of fields here and in the JSON.
		/// </summary>
		public int sp_login_stamp1_type;

		public LoginStampContainer[] sp_login_stamp1;

		public int sp_login_stamp1_day;
		public string sp_login_stamp1_msg1;
		public string sp_login_stamp1_msg2;
		public string sp_login_stamp1_limit;
		public string sp_login_stamp1_image_title;
		public string sp_login_stamp1_image_bg;
		public string sp_login_stamp1_image_char;
		public string sp_login_stamp1_image_eff;

		public int sp_login_stamp2_type;

		public LoginStampContainer[] sp_login_stamp2;

		public int sp_login_stamp2_day;
		public string sp_login_stamp2_msg1;
		public string sp_login_stamp2_msg2;
		public string sp_login_stamp2_limit;
		public string sp_login_stamp2_image_title;
		public string sp_login_stamp2_image_bg;
		public string sp_login_stamp2_image_char;
		public string sp_login_stamp2_image_eff;

		public int sp_login_stamp3_type;

		public LoginStampContainer[] sp_login_stamp3;

		public int sp_login_stamp3_day;
		public string sp_login_stamp3_msg1;
		public string sp_login_stamp3_msg2;
		public string sp_login_stamp3_limit;
		public string sp_login_stamp3_image_title;
		public string sp_login_stamp3_image_bg;
		public string sp_login_stamp3_image_char;
		public string sp_login_stamp3_image_eff;


		/// <summary>
		/// Its display fields match LoginBonusTotalContainer's msg, image and left/right char
		/// fields, with a tlb_ prefix.
		/// </summary>
		public LoginStampContainer[] tlb_stamp;

		public int tlb_day;
		public string tlb_msg;
		public string tlb_image_title;
		public string tlb_image_bg;
		public string tlb_image_eff;
		public string tlb_image_l_char;
		public int tlb_image_l_char_num;
		public string tlb_image_r_char;
		public int tlb_image_r_char_num;


		/// <summary>
		/// Three message strings, like the message1 to message3 fields of LoginBonusCbContainer.
		/// </summary>
		public LoginStampContainer[] cb_login_stamp;

		public int cb_login_stamp_day;
		public string cb_login_msg1;
		public string cb_login_msg2;
		public string cb_login_msg3;

		/// <summary>
		/// JsonMapper needs this parameterless constructor to create the object before it sets
		/// fields.
		/// </summary>
		public LoginDataContainer () { }
		/// <summary>
		/// Writes each public field under its own name, so renaming a field changes its JSON key
		/// and breaks the mapping both ways.
		/// </summary>
		public string ToJson () { return JsonMapper.ToJson (this); }
	}
	/// <summary>
	/// CBログインボーナスグループ
	/// </summary>
	public class LoginBonusCbGroupContainer
	{
		public int login_bonus_id;
		public int current_day;
		/// <summary>
		/// The per-day entries; current_day in the same group marks the player's progress through
		/// them.
		/// </summary>
		public LoginBonusCbContainer[] bonus_list;
		public LoginBonusCbGroupContainer () { }
	}
	/// <summary>
	/// CBログインボーナス
	/// </summary>
	public class LoginBonusCbContainer : PresentContainer 
	{
		/// <summary>
		/// Along with day and the messages, each entry carries its inherited PresentContainer
		/// reward data.
		/// </summary>
		public int day;
		public string message1;
		public string message2;
		public string message3;
		public LoginBonusCbContainer () { }
	}
	/// <summary>
	/// 限定キャンペーン
	/// </summary>
	public class LimitedCampaignContainer 
	{
		public int limited_campaign_id;
		public int contents_id;
		public string message;
		public string image_url;
		/// <summary>
		/// Dates stay as raw strings; nothing here parses or checks them.
		/// </summary>
		public string start_date;
		public string end_date;
		public PresentContainer[] rewards;
		public LimitedCampaignContainer () { }
		public string ToJson () { return JsonMapper.ToJson (this); }
	}
	/// <summary>
	/// 限定ログインボーナスグループ
	/// </summary>
	public class LoginBonusLimitedGroupContainer
	{
		public int current_day;
		public int login_bonus_id;
		public int position;
		public string start_date;
		public string end_date;
		public LoginBonusLimitedContainer[] bonus_list;
		public LoginBonusLimitedGroupContainer () { }
	}
	/// <summary>
	/// 限定ログインボーナス
	/// </summary>
	public class LoginBonusLimitedContainer : PresentContainer
	{
		public int day;
		public string message1;
		public string message2;
		public string image_title;
		public string image_bg;
		public string image_char;
		public string image_eff;
		public LoginBonusLimitedContainer () { }
	}
	/// <summary>
	/// 溜まるスタンプボーナス
	/// </summary>
	public class LoginBonusTotalContainer : PresentContainer
	{
		/// <summary>
		/// Unlike the other bonus kinds, this derives from PresentContainer itself, so it is a
		/// single reward, not a group with a bonus_list.
		/// </summary>
		public int position;
		public int day;
		public string msg;
		public string image_title;
		public string image_bg;
		public string image_eff;
		public string image_l_char;
		public int image_l_char_num;
		public string image_r_char;
		public int image_r_char_num;
		public string start_date;
		public string end_date;
		public LoginBonusTotalContainer () { }
	}
	/// <summary>
	/// 通常ログインボーナスグループ
	/// </summary>
	public class LoginBonusNormalGroupContainer
	{
		public int login_bonus_id;
		public int current_day;
		public string message1;
		public string message2;
		public string image_title;
		public string image_bg;
		public string image_char;
		public string image_eff;
		public LoginBonusNormalContainer[] bonus_list;
		public LoginBonusNormalGroupContainer () { }
	}
	/// <summary>
	/// 通常ログインボーナス
	/// </summary>
	public class LoginBonusNormalContainer : PresentContainer
	{
		/// <summary>
		/// A normal entry adds only its day to the inherited reward data.
		/// </summary>
		public int day;
		public LoginBonusNormalContainer () { }
	}
}
