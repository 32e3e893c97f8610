/// <summary>
/// No explicit values, so eSOLDIER is 0 and eCHOICE_NUM equals the number of choices.
/// </summary>
public enum eCHOICE_TYPE
{
	eSOLDIER,
	eGENERAL,
	eBOSS,

	eCHOICE_NUM,

	/// <summary>
	/// Other names of eSOLDIER (a unit target) used by the unit code.
	/// </summary>
	eUNIT = eSOLDIER,
	ePLAYERUNIT = eSOLDIER,
	eNONE = eSOLDIER,
};
