/// <summary>
/// Voice clip slots of the battle AudioManager: 0-4 are the deck units, 5 and 6 the win and lose
/// voices (ResultMenu plays 5 on a win).
/// </summary>
public enum eVOICE_TYPE
{
	eCOLLABO_ATTACK_1 = 5,
	eCOLLABO_ATTACK_2 = 6,
};
