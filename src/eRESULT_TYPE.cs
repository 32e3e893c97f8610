/// <summary>
/// eNO_RESULT is 0, so a default value reads as no result.
/// </summary>
public enum eRESULT_TYPE
{
	eNO_RESULT = 0,
	eSUCCESS,
	eFAILURE,

	eRESULT_NUM,

	/// <summary>
	/// Other names of eNO_RESULT.
	/// </summary>
	eNONE = eNO_RESULT,
	eNON = eNO_RESULT,
};
