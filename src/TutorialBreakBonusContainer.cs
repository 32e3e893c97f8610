/// <summary>
/// Holds a message plus a per-day list of present contents, item IDs and amounts.
/// </summary>
public class TutorialBreakBonusContainer
{
    public _PresentDays[] PresentDays;
    public string Message;

    public class _PresentDays
    {
        public int Contents;
        public int ItemID;
        public int Amount;
    }
}
