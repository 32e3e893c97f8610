/// <summary>
/// Slots of UnitBase.mExSkillObject: 13 is the hero medal's revolving effect (skill 20), 20 the
/// shield shown with the limit barrier (skill 28, whose effect is slot 19).
/// </summary>
public enum eEX_SKILL_OBJECT_NUMBER
{
	eEX_SKILL_OBJECT_NUMBER_REVOLWING = 13,
	eEX_SKILL_OBJECT_NUMBER_SHIELD = 20,
};
