/// <summary>
/// Four animation directions 0 to 3; eDIR_MAX, value 4, counts them.
/// </summary>
public enum eUNIT_ANIM_DIR
{
	eDIR_R = 0,
	eDIR_L,
	eDIR_RU,
	eDIR_LU,

	eDIR_MAX,
};
