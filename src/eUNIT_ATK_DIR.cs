/// <summary>
/// Two attack directions, 0 and 1; eATK_MAX, value 2, counts them.
/// </summary>
public enum eUNIT_ATK_DIR
{
	eATK_R = 0,
	eATK_RU,

	eATK_MAX,
};
