/// <summary>
/// Battle object kinds 0 to 3; eOBJECT_MAX, value 4, is the count.
/// </summary>
public enum eOBJECT_TYPE
{
	ePLAYER_OBJECT,
	eENEMY_OBJECT,
	eGENERAL_OBJECT,
	eBOSS_OBJECT,

	eOBJECT_MAX,
};
