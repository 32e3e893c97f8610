/// <summary>
/// Army (troop) types in the server's army_type order, which is also the order of the army rate
/// fields of sArmyParam (soldier, lancer, archer, knight, wizard, berserker, aerial, evolve).
/// </summary>
public enum eARMY_TYPE
{
	eINFANTRY = 0,
	eLANCER,
	eARCHER,
	eKNIGHT,
	eWIZARD,
	eBERSERKER,
	eAERIAL,
	eEVOLVE,
};
