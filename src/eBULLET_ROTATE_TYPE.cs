/// <summary>
/// Bullet rotation modes, held by sBulletParam; eBULLET_ROTATE_NUM, value 2, counts them.
/// </summary>
public enum eBULLET_ROTATE_TYPE
{
	eZERO_ROTATE = 0,
	eMOVE_ROTATE,

	eBULLET_ROTATE_NUM
};
