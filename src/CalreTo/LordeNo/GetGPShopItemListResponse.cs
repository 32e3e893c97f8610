/*
 * Holds the gacha-point shop item list reply, a result code plus its items: it is read from JSON
 * through LitJson and written back to a JSON object string.
 */
using System.Linq;
using System.Collections.Generic;

using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
    // レスポンス
    public class GetGPShopItemListResponse
    {
        public int Rescode { get; set; }
        public List<GachaPointShopItemContainer> ItemList { get; set; }

        /// <summary>
        /// Builds the JSON text by hand, e.g. {"rescode":0,"item_list":[...]}; ItemList must be
        /// non-null, since Select is called on it.
        /// </summary>
        public override string ToString()
        {
            var list = new string[]
            {
                @"""rescode"":" + Rescode.ToJson(),
                @"""item_list"":[" + string.Join(",",ItemList.Select(i => i.ToJson()).ToArray()) + "]",
            };
            return "{" + string.Join(",", list) + "}";
        }
        public static GetGPShopItemListResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }
        public static GetGPShopItemListResponse Parse(JsonData jsonData)
        {
            // The typed null gives JsonExtensions.Create its target type.
            return JsonExtensions.Create(jsonData, (GetGPShopItemListResponse)null);
        }
    }
}
