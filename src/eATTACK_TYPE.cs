/// <summary>
/// How a unit attacks; BattleRoot sets short or long from the unit's range.
/// </summary>
public enum eATTACK_TYPE
{
	eSHORT_ATTACK = 0,
	eLONG_ATTACK,
	eSPECIAL_ATTACK,
	eCONTINUOUS,
};
