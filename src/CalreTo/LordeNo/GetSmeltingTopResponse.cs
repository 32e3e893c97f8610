/*
 * Holds the smelting top-screen reply: a result code, a hero orb list and a shop sale flag. Parse
 * builds it from a JSON string or an already parsed JsonData. ToString writes the same three
 * fields back out as one JSON object, with the orb list as an array.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using System.Xml.XPath;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class GetSmeltingTopResponse
	{
        public int Rescode { get; set; }
        public List<HeroOrbContainer> HeroOrbList { get; set; }
        public int ShopSaleFlag { get; set; }
        
		public override string ToString()
		{
			string[] param = new string[] {
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
                "\"hero_orb_list\":[" + string.Join(",", HeroOrbList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"shop_sale_flag\":" + JsonExtensions.ToJson(ShopSaleFlag),
			};
			return "{" + string.Join(",", param) + "}";
		}

		public static GetSmeltingTopResponse Parse(string json)
		{
			return Parse(LitJson.JsonMapper.ToObject(json));
		}

		public static GetSmeltingTopResponse Parse(JsonData jsonData)
		{
			return jsonData.Create<GetSmeltingTopResponse>(null);
		}
	}
}
