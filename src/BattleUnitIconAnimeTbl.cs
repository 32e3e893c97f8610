/*
 * Hashes the eight icon states "Base Layer.Type0" to "Base Layer.Type7" and lists them so
 * UnitIcon_Script can index the table with (int)eUNIT_ICON_TYPE: eTYPE_SELECT (0) plays Type0 and
 * eTYPE_CURSE (7) plays Type7.
 */
using UnityEngine;

///---------------------------------------
/// USAGE
///alert:ここは自動生成されるファイルです。処理を記述しないでください。
/// バトル ユニット アイコン AnimeTbl
///---------------------------------------



internal struct BattleUnitIconAnimeTbl{
	/** ステートの取得 */ 
	public static int UnitIconID_0_Anim = Animator.StringToHash("Base Layer.Type0");
	public static int UnitIconID_1_Anim = Animator.StringToHash("Base Layer.Type1");
	public static int UnitIconID_2_Anim = Animator.StringToHash("Base Layer.Type2");
	public static int UnitIconID_3_Anim = Animator.StringToHash("Base Layer.Type3");
	public static int UnitIconID_4_Anim = Animator.StringToHash("Base Layer.Type4");
	public static int UnitIconID_5_Anim = Animator.StringToHash("Base Layer.Type5");
	public static int UnitIconID_6_Anim = Animator.StringToHash("Base Layer.Type6");
	/// <summary>
	/// The table ends at index 7, so eTYPE_NUM (8) has no entry and would throw
	/// IndexOutOfRangeException if passed to SetIcon.
	/// </summary>
	public static int UnitIconID_7_Anim = Animator.StringToHash("Base Layer.Type7");


	/** アニメーションIDテーブル */
	public static int[] UNIT_ICON_ANIM_ID_TBL =
	{
		UnitIconID_0_Anim , 
		UnitIconID_1_Anim , 
		UnitIconID_2_Anim , 
		UnitIconID_3_Anim , 
		UnitIconID_4_Anim , 
		UnitIconID_5_Anim , 
		UnitIconID_6_Anim , 
		UnitIconID_7_Anim , 
	};
}
