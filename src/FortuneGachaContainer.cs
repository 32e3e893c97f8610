/// <summary>
/// Plain data record of asset paths, help settings and last-one contents IDs for a fortune gacha.
/// </summary>
public class FortuneGachaContainer
{
    public int KeyID;

    public string AtlasPath;

    public string BGPath;
    public string HelpURL;
    public int HelpPage;
    public string PopupPath;

    public _LastOne[] LastOne;

    public class _LastOne {
        
        public int ContentsID;
    }
}
