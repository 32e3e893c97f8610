/// <summary>
/// Wrapper to store an object loaded from an asset bundle.
/// </summary>
public class AssetBundleObject
{
    /// <summary>
    /// Creates an empty wrapper whose asset stays null; the setter is private, so it can only be
    /// set through the other constructor.
    /// </summary>
    public AssetBundleObject()
    {
        asset = null;
    }

    /// <summary>
    /// Stores the given object as it is, with no null check or type check.
    /// </summary>
    public AssetBundleObject(UnityEngine.Object obj)
    {
        asset = obj;
    }
    
    /// <summary>
    /// Gets the asset from the asset bundle.
    /// </summary>
    /// <value>The asset.</value>
    public UnityEngine.Object asset { get; private set; }
}
