/// <summary>
/// Rage skill kinds 0 to 3; eRAGE_SKILL_NUM, value 4, counts them.
/// </summary>
public enum eRAGE_SKILL_TYPE
{
	eRAGE_SKILL_MULTI = 0,
	eRAGE_SKILL_DENSE,
	eRAGE_SKILL_RANGE,
	eRAGE_SKILL_EXRANGE,

	eRAGE_SKILL_NUM,
};
