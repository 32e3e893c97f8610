/*
 * Holds the result of using a smelting item, a result code plus the granted rewards and hero orbs,
 * parsed from JSON with LitJson and printed back as a JSON-like string.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
    public class UseSmeltingItemResponse
    {
        public int Rescode { get; set; }
        public List<PresentContainer> RewardList { get; set; }
        public List<HeroOrbContainer> HeroOrbList { get; set; }
        public override string ToString()
        {
            // Each list is serialized element by element with ToJson and wrapped in brackets, so
            // an empty list prints as [].
            var displayItems = new[]
            {
                "\"rescode\":" + Rescode.ToJson(),
                "\"reward_list\":[" + string.Join(",", RewardList.Select(i=>i.ToJson()).ToArray()) + "]",
                "\"hero_orb_list\":[" + string.Join(",", HeroOrbList.Select(i=>i.ToJson()).ToArray())　+ "]",
            };
            return "{" + string.Join(",", displayItems) + "}";
        }
        public static UseSmeltingItemResponse Parse(string json)
        {
            return Parse(JsonMapper.ToObject(json));
        }
        public static UseSmeltingItemResponse Parse(JsonData jsonData)
        {
            return jsonData.Create<UseSmeltingItemResponse>(null);
        }
    }
}
