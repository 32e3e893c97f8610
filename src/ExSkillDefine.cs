/// <summary>
/// Names for the numbers of the granted extra skills (UnitBase.ExSkill); the skill ids are those of
/// ServerConst.EXSKILL_TYPE_*.
/// </summary>
public static class ExSkillDefine
{
	public enum Skill
	{
		/// <summary>
		/// No extra skill of this client lowers defence this way, so it is the "none" id.
		/// </summary>
		ATTACK_POW_DOWN = ServerConst.EXSKILL_TYPE_NON,
	}

	/// <summary>
	/// Mode argument of the stat skills: 0 changes attack only, 1 (White) defence only and 2
	/// (Black) both, so the defence side counts White and Black.
	/// </summary>
	public enum ColorType
	{
		White = 1,
		Black = 2,
	}
}
