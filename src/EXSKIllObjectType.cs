/// <summary>
/// Slot of UnitBase.mExSkillObject shown when a FullGuard blocks a hit: the barrier effect slot.
/// </summary>
public enum EXSKIllObjectType
{
	FullGuard = 19,
}
