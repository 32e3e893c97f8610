/// <summary>
/// Holds the extra-skill names of the unit scripts.
/// </summary>
public static class ExScriptDataManager
{
	public enum eEX_SKILL_TYPE
	{
		/// <summary>
		/// No extra skill of this client stops recovery, so it is the "none" id.
		/// </summary>
		eRECOVERY_STOP = ServerConst.EXSKILL_TYPE_NON,
	}
}
