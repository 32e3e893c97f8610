/*
 * Maps each asset bundle URL to its CRC as a uint. Each non-empty list replaces the whole table,
 * and null or empty input leaves the table unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using LitJson.CalreTo;


public static class AssetBundleData
{
    public static Hashtable BundleHashTbl  = new Hashtable();

    public static void CheckAndUpdateBundleHashTbl(List<UrlContainer> url_list)
    {
        if (url_list != null) { CheckAndUpdateBundleHashTbl(url_list.ToArray()); }
    }
 
    public static void CheckAndUpdateBundleHashTbl(UrlContainer[] url_list)
    {
        if (url_list != null 
            && url_list.Length > 0)
        {
            // bundleのリストをクリアする
            AssetBundleData.BundleHashTbl.Clear();

            foreach (UrlContainer data in url_list)
            {
                // Hashtable.Add throws on a repeated url, and uint.Parse throws on a non-numeric
                // crc.
                AssetBundleData.BundleHashTbl.Add(data.url, uint.Parse(data.crc));
            }
        }
    }
 }
