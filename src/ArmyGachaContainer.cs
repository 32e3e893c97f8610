/// <summary>
/// Holds gacha data: a key, one unit ID for each of six classes, a pair of gacha IDs for each class
/// (suffixes 1 and 10), bonus text, a help URL and bonus frames.
/// </summary>
public class ArmyGachaContainer
{	
	public int					KeyID;
	public _UnitIDs				UnitIDs;
	public _GachaIDs			GachaIDs;
	public string				BonusInfo;
	public string				HelpURL;
	public _BonusFrame[]		BonusFrame;
	
	public class _UnitIDs
	{
		public int Fencer;
		public int Lancer;
		public int Archer;
		public int Trooper;
		public int Sorcerer;
		public int Berserker;
	}
	
	public class _GachaIDs
	{
		public int Fencer1;
		public int Fencer10;
		public int Lancer1;
		public int Lancer10;
		public int Archer1;
		public int Archer10;
		public int Trooper1;
		public int Trooper10;
		public int Sorcerer1;
		public int Sorcerer10;
		public int Berserker1;
		public int Berserker10;
	}	
	
	
	/// <summary>
	/// Each frame carries a single bonus string.
	/// </summary>
	public class _BonusFrame
	{
		public string Bonus;
	}
}
