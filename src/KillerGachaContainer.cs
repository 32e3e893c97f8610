/// <summary>
/// Plain data record for a gacha screen: asset paths, title and button texts, help settings, a
/// visibility flag, and entries pairing an ID with path and detail.
/// </summary>
public class KillerGachaContainer {
    public int KeyID;

    public string AtlasPath;

    public string BGPath;

    public string TitleName;
    public string Button1Name;
    public string Button10Name;

    public _RareInfos[] RareInfos;

    public string HelpURL;
    public int HelpPage;
    public bool LimitShow;

    public class _RareInfos {
        
        public int ID;
        
        public string Path;
        public string Detail;
    }
}
