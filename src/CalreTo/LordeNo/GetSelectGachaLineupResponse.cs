/*
 * Response model holding a single gacha_list of lineup cards. Parse builds it from JSON, and
 * ToString writes it back as an object with that one key, throwing if the list is null.
 */
using LitJson;
using System.Linq;
using System.Collections.Generic;
using LitJson.CalreTo;

namespace CalreTo.LordeNo {
	public class GetSelectGachaLineupResponse {
		public GetSelectGachaLineupResponse() {}
		
		public List<GachaDetailCardContainer> GachaList { get; set; }
		
		public override string ToString() {
			List<string> itemList = new List<string>();
			itemList.Add("\"gacha_list\":[" + string.Join(",", GachaList.Select(i => i.ToJson()).ToArray()) + "]");
			return "{" + string.Join(",", itemList.ToArray()) + "}";
		}
		
		public static GetSelectGachaLineupResponse Parse(string json) {
			return Parse(JsonMapper.ToObject(json));
		}
		
		public static GetSelectGachaLineupResponse Parse(JsonData jsonData) {
			return JsonExtensions.Create<GetSelectGachaLineupResponse>(jsonData, null);
		}
	}	
}
