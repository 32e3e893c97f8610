/*
 * Five float values are copied in order into BATTLE_CONTINUE_TBL at static initialization;
 * reassigning a CONTINUE field later leaves the table unchanged.
 */
using UnityEngine;

struct BattleContinue
{
	public static float CONTINUE1				= 1.5f;
	public static float CONTINUE2				= 1.5f;
	public static float CONTINUE3				= 2.0f;
	public static float CONTINUE4				= 2.5f;
	public static float CONTINUE5				= 3.0f;
	
	public static float[] BATTLE_CONTINUE_TBL =
	{
		CONTINUE1,
		CONTINUE2,
		CONTINUE3,
		CONTINUE4,
		CONTINUE5,
	};
}
