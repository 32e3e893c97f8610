/// <summary>
/// Skill area shapes and lock targets, held in the range fields of sSkillParam and sBossParam.
/// </summary>
public enum eRANGE_TYPE
{
	eTYPE_ALL = 0,
	eTYPE_LINE,
	eTYPE_SPHERE,
	eTYPE_CENTER,
	eTYPE_LOCK4,
	eTYPE_LOCK5,
	eTYPE_LOCKALL,
	eTYPE_DONUT,
	eTYPE_LOCK_RED,
	eTYPE_LOCK_BLUE,
	eTYPE_LOCK_GREEN,
	eTYPE_LOCK_YELLOW,
	eTYPE_LOCK_PURPLE,
	eTYPE_LOCK_MOVE,
	eTYPE_LOCK_SLOW,
	eTYPE_LOCK3,
	eTYPE_BARRIER_RED,
	eTYPE_BARRIER_BLUE,
	eTYPE_BARRIER_GREEN,
	eTYPE_BARRIER_YELLOW,
	eTYPE_BARRIER_PURPLE,


	/// <summary>
	/// Value 21, the count of members 0 to 20; eTYPE_SINGLE below sets its own value 0 and leaves
	/// this count unchanged.
	/// </summary>
	eTYPE_NUM,

	/// <summary>
	/// Other name of eTYPE_ALL (the whole screen).
	/// </summary>
	eTYPE_SINGLE = eTYPE_ALL,
};
