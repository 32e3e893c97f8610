/// <summary>
/// Two vertical anchors: TOP is 0 and BOTTOM is 1.
/// </summary>
public enum iAdGravity
{
	TOP,
	BOTTOM,
};
