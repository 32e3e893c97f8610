/// <summary>
/// MAX_PLAYER_MEMBER is the deck (the friend unit is slot 4); MAX_PLAYER_FORMATION covers every
/// player unit slot BattleManager_Script allocates, helpers included.
/// </summary>
public enum ePLAYER_BASE
{
	MAX_PLAYER_MEMBER = 5,
	MAX_PLAYER_FORMATION = 25,
};
