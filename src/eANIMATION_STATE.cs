/// <summary>
/// Unit animation states played by UnitBaseAnim.PlayAnim. eSTATE_TYPE01..03 stay consecutive
/// (EnemyUnit picks them as TYPE01 + n); eSTATE_MAX is the "nothing set yet" value.
/// </summary>
public enum eANIMATION_STATE
{
	eSTATE_WAIT = 0,
	eSTATE_MOVE,
	eSTATE_ATTACK,
	eSTATE_DAMAGE01,
	eSTATE_DAMAGE02,
	eSTATE_SKILL_WAIT,
	eSTATE_SKILL_ATK,
	eSTATE_TYPE01,
	eSTATE_TYPE02,
	eSTATE_TYPE03,
	eSTATE_DAMAGE_EX,
	eSTATE_COUNTER,
	eSTATE_NORMAL,

	eSTATE_MAX,
};
