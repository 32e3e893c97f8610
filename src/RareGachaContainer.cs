/// <summary>
/// Plain data record for a rare gacha: asset paths, title, help settings, free and visibility
/// flags, and ID, path and detail entries.
/// </summary>
public class RareGachaContainer {
    public int KeyID;

    public string AtlasPath;

    public string BGPath;

    public string TitleName;

    public _RareInfos[] RareInfos;

    public string HelpURL;
    public int HelpPage;
    public bool Free;
    public bool LimitShow;

    public class _RareInfos {
        
        public int ID;
        
        public string Path;
        public string Detail;
    }
}
