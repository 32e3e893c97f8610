/// <summary>
/// eNONE sits after the five colours, so the colours keep 0 to 4 and can index the per-colour
/// fields, such as the red to purple multipliers in the parameter structs.
/// </summary>
public enum eELEMENT_TYPE
{
	eRED = 0,
	eBLUE,
	eGREEN,
	eYELLOW,
	ePURPLE,
	eNONE,

	eELEMENT_NUM,

	/// <summary>
	/// Other name of eRED (the leader skill rows and ALL_COLOR read it in eRED's place).
	/// </summary>
	eLEAVES = eRED,
};
