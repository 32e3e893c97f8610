/*
 * Holds one asset bundle URL and its CRC as text, with LitJson serialization.
 */
namespace LitJson.CalreTo
{
    /// <summary>
    /// AssetBundleのURLとCRC
    /// </summary>
    public class UrlContainer
    {
        public string url;
        public string crc;

        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }
    }
}
