/// <summary>
/// Names of the unit status page's card sources (UnitStatusParam.ListType_*).
/// </summary>
public static class UnitStatusMenu
{
	public static class ParamType
	{
		/// <summary>
		/// A gacha unit at its maximum, read from dataContainer.GachaUnitParamContainer.
		/// </summary>
		public const int Gacha = UnitStatusParam.ListType_GetGachaMax;
	}
}
