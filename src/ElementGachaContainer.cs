/*
 * Serializable element gacha settings: one unit ID per colour, two gacha IDs per colour suffixed 1
 * and 10, bonus text, a help link and an array of bonus frame strings.
 */
using System;
using UnityEngine;

[Serializable]
public class ElementGachaContainer
{
	[Serializable] public class _UnitIDs
	{
		public int Red;
		public int Blue;
		public int Green;
		public int Yellow;
		public int Purple;
	}

	[Serializable] public class _GachaIDs
	{
		public int Red1;
		public int Red10;
		public int Blue1;
		public int Blue10;
		public int Green1;
		public int Green10;
		public int Yellow1;
		public int Yellow10;
		public int Purple1;
		public int Purple10;
	}

	[Serializable] public class _BonusFrame
	{
		public string Bonus;
	}

	public int KeyID;
	public _UnitIDs UnitIDs;
	public _GachaIDs GachaIDs;
	public string BonusInfo;
	public string HelpURL;
	public _BonusFrame[] BonusFrame;
}
