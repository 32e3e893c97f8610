/*
 * Turns the 32 bullet state paths "Base Layer.BulletID_0" to "Base Layer.BulletID_31" into
 * Animator hashes once, when the type is first used. It gathers them in BULLET_ANIM_ID_TBL so
 * callers can pick a bullet's state by number. Index i of the table holds the hash of "Base
 * Layer.BulletID_i", so bullet 5 maps to BulletID_5_Anim. Any index outside 0 to 31 throws
 * IndexOutOfRangeException. Each path must match a state in the controller's base layer exactly,
 * or its hash matches no state.
 */
using UnityEngine;

///---------------------------------------
/// USAGE
///alert:ここは自動生成されるファイルです。処理を記述しないでください。
/// バトル AnimeTbl
///---------------------------------------



internal struct BattleBulletAnimeTbl{
	/** ステートの取得 */ 
	public static int BulletID_0_Anim = Animator.StringToHash("Base Layer.BulletID_0");
	/// <summary>
	/// Static field initializers run in the order written, so every hash field is set before the
	/// array below reads it; placing the array above these fields would fill it with zeros.
	/// </summary>
	public static int BulletID_1_Anim = Animator.StringToHash("Base Layer.BulletID_1");
	public static int BulletID_2_Anim = Animator.StringToHash("Base Layer.BulletID_2");
	public static int BulletID_3_Anim = Animator.StringToHash("Base Layer.BulletID_3");
	public static int BulletID_4_Anim = Animator.StringToHash("Base Layer.BulletID_4");
	public static int BulletID_5_Anim = Animator.StringToHash("Base Layer.BulletID_5");
	public static int BulletID_6_Anim = Animator.StringToHash("Base Layer.BulletID_6");
	public static int BulletID_7_Anim = Animator.StringToHash("Base Layer.BulletID_7");
	public static int BulletID_8_Anim = Animator.StringToHash("Base Layer.BulletID_8");
	public static int BulletID_9_Anim = Animator.StringToHash("Base Layer.BulletID_9");
	public static int BulletID_10_Anim = Animator.StringToHash("Base Layer.BulletID_10");
	public static int BulletID_11_Anim = Animator.StringToHash("Base Layer.BulletID_11");
	public static int BulletID_12_Anim = Animator.StringToHash("Base Layer.BulletID_12");
	public static int BulletID_13_Anim = Animator.StringToHash("Base Layer.BulletID_13");
	public static int BulletID_14_Anim = Animator.StringToHash("Base Layer.BulletID_14");
	public static int BulletID_15_Anim = Animator.StringToHash("Base Layer.BulletID_15");
	public static int BulletID_16_Anim = Animator.StringToHash("Base Layer.BulletID_16");
	public static int BulletID_17_Anim = Animator.StringToHash("Base Layer.BulletID_17");
	public static int BulletID_18_Anim = Animator.StringToHash("Base Layer.BulletID_18");
	public static int BulletID_19_Anim = Animator.StringToHash("Base Layer.BulletID_19");
	public static int BulletID_20_Anim = Animator.StringToHash("Base Layer.BulletID_20");
	public static int BulletID_21_Anim = Animator.StringToHash("Base Layer.BulletID_21");
	public static int BulletID_22_Anim = Animator.StringToHash("Base Layer.BulletID_22");
	public static int BulletID_23_Anim = Animator.StringToHash("Base Layer.BulletID_23");
	public static int BulletID_24_Anim = Animator.StringToHash("Base Layer.BulletID_24");
	public static int BulletID_25_Anim = Animator.StringToHash("Base Layer.BulletID_25");
	public static int BulletID_26_Anim = Animator.StringToHash("Base Layer.BulletID_26");
	public static int BulletID_27_Anim = Animator.StringToHash("Base Layer.BulletID_27");
	public static int BulletID_28_Anim = Animator.StringToHash("Base Layer.BulletID_28");
	public static int BulletID_29_Anim = Animator.StringToHash("Base Layer.BulletID_29");
	public static int BulletID_30_Anim = Animator.StringToHash("Base Layer.BulletID_30");
	/// <summary>
	/// The array stores copies of the int values as they are at initialization, so assigning a new
	/// hash to one of these public fields later does not change the matching table entry.
	/// </summary>
	public static int BulletID_31_Anim = Animator.StringToHash("Base Layer.BulletID_31");


	/** アニメーションIDテーブル */
	public static int[] BULLET_ANIM_ID_TBL =
	{
		BulletID_0_Anim , 
		BulletID_1_Anim , 
		BulletID_2_Anim , 
		BulletID_3_Anim , 
		BulletID_4_Anim , 
		BulletID_5_Anim , 
		BulletID_6_Anim , 
		BulletID_7_Anim , 
		BulletID_8_Anim , 
		BulletID_9_Anim , 
		BulletID_10_Anim , 
		BulletID_11_Anim , 
		BulletID_12_Anim , 
		BulletID_13_Anim , 
		BulletID_14_Anim , 
		BulletID_15_Anim , 
		BulletID_16_Anim , 
		BulletID_17_Anim , 
		BulletID_18_Anim , 
		BulletID_19_Anim , 
		BulletID_20_Anim , 
		BulletID_21_Anim , 
		BulletID_22_Anim , 
		BulletID_23_Anim , 
		BulletID_24_Anim , 
		BulletID_25_Anim , 
		BulletID_26_Anim , 
		BulletID_27_Anim , 
		BulletID_28_Anim , 
		BulletID_29_Anim , 
		BulletID_30_Anim , 
		BulletID_31_Anim , 
	};
}
