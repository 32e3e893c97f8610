/// <summary>
/// Where a party card is shown: the my page passes deck number 0 to CardSmall.ViewParty.
/// </summary>
public enum eMode
{
	MYPAGE = 0,
}
