/// <summary>
/// Plain data record for a select gacha: asset paths, help settings, a visibility flag and locked
/// unit IDs.
/// </summary>
public class SelectGachaContainer
{
    public int KeyID;

    public string AtlasPath;

    public string BGPath;

    public _LockID[] LockID;

    public string HelpURL;
    public int HelpPage;
    public bool LimitShow;

    public class _LockID {
        
        public int UnitID;
    }
}
