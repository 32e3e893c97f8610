/// <summary>
/// The four edge points TouchManager checks around the touch frame; eCPOS_MAX sizes the array.
/// </summary>
public enum eCHECK_POS_TYPE
{
	eCPOS_TOP = 0,
	eCPOS_DOWN,
	eCPOS_LEFT,
	eCPOS_RIGHT,

	eCPOS_MAX,
};
