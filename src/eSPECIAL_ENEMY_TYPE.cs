/// <summary>
/// Special enemy kinds 0 to 7; eSPECIAL_NUM, value 8, is their count.
/// </summary>
public enum eSPECIAL_ENEMY_TYPE
{
	eNORMAL_TYPE = 0,
	eSLOW_TYPE,
	eDARK_TYPE,
	ePOISON_TYPE,
	eHARD_TYPE,
	eFLIGHT_TYPE,
	eAVOID_TYPE,
	eAVOIDEX_TYPE,

	eSPECIAL_NUM,
};
