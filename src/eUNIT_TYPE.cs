/// <summary>
/// Unit kinds ground, floating and dual; eUNIT_NUM, value 3, counts them.
/// </summary>
public enum eUNIT_TYPE
{
	eGROUND = 0,
	eFLOATING,
	eDUAL,

	eUNIT_NUM,
};
