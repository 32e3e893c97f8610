/// <summary>
/// Extra skill kinds read by UnitBase.SetDamage. No extra skill of this client guards every hit,
/// so FullGuard is the "none" id.
/// </summary>
public enum ExtraSkillKinds
{
	FullGuard = ServerConst.EXSKILL_TYPE_NON,
}
