/// <summary>
/// Tile attributes as BattleManager_Script.GetUnitMapAttribute returns them (BattleUnitMapAttr);
/// the map data has no fast tiles, so M_ATTR_MOVABLE_FAST takes the next free value.
/// </summary>
public enum eTILE_MAP_CHIP_KIND
{
	M_ATTR_NONE = BattleUnitMapAttr.MAP_ATTR_NORMAL,
	M_ATTR_MOVABLE_SLOW = BattleUnitMapAttr.MAP_ATTR_SLOW,
	M_ATTR_MOVABLE_FAST = BattleUnitMapAttr.MAP_ATTR_DEFENSE + 1,
};
