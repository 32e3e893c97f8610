/// <summary>
/// Where a boss's anger attack pushes units from (the server's anger_hit_type).
/// </summary>
public enum eBOSS_ANGER_HIT_TYPE
{
	eFRONT_HIT_TYPE = 0,
	eCENTER_HIT_TYPE,
	eBACK_HIT_TYPE,
};
