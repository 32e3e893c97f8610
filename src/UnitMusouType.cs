/// <summary>
/// Rescue (musou) events with their own stage layout (dataContainer.MusouInfo.musou_id).
/// </summary>
public enum UnitMusouType
{
	SongOfMusou = 1,
}

/// <summary>
/// musou_type of a rescue stage: type 1 stages hold the boss node, drawn above the others.
/// </summary>
public static class CharaMusouType
{
	public const int BREAD_G = 1;
}
