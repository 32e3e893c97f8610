/// <summary>
/// Kinds of present/reward contents (contents_type), numbered as the server sends them and as
/// ItemIcon and GameConst.ContentsCollectionDictionary read them.
/// </summary>
public enum CONTENTS_TYPE
{
	GOLD = 0,
	ORB = 1,
	CARD = 2,
	ABILITY = 3,
	ITEM = 4,
	JEWEL = 5,
	MEDAL_PURPLE = 6,
	FRIENDSHIP = 10,
	MEDAL_RED = 13,
	UPPER_LIMIT = 14,
	GRADE_UP = 15,
};
