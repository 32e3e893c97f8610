using UnityEngine;

/// <summary>
/// Tables of the skill (必殺技) system. The combo rate is picked by the combo count before it
/// rises, so entry 0 is the first skill of a chain and a chain holds at most five skills. The
/// colour tables are indexed by eELEMENT_TYPE (red, blue, green, yellow, purple, none).
/// </summary>
public static class BattleSkill
{
	public static readonly float[] SKILL_COMBO_RATE_TBL = { 1.0f, 1.1f, 1.2f, 1.3f, 1.5f };

	public static readonly Color[] SKILL_DOPPEL_COLOR_TBL =
	{
		new Color( 1.0f, 0.23f, 0.0f, 0.8f ),
		new Color( 0.0f, 0.58f, 1.0f, 0.8f ),
		new Color( 0.0f, 1.0f, 0.5f, 0.8f ),
		new Color( 1.0f, 0.85f, 0.0f, 0.8f ),
		new Color( 0.49f, 0.0f, 1.0f, 0.8f ),
		new Color( 1.0f, 1.0f, 1.0f, 0.8f ),
	};

	public static readonly Color[] SKILL_AURA_COLOR_TBL =
	{
		new Color( 1.0f, 0.23f, 0.0f, 1.0f ),
		new Color( 0.0f, 0.58f, 1.0f, 1.0f ),
		new Color( 0.0f, 1.0f, 0.5f, 1.0f ),
		new Color( 1.0f, 0.85f, 0.0f, 1.0f ),
		new Color( 0.49f, 0.0f, 1.0f, 1.0f ),
		new Color( 1.0f, 1.0f, 1.0f, 1.0f ),
	};
}
