/*
 * Maps the clan equip listing and gj amount, with no result code, between JSON and objects;
 * ToString writes the two keys, and Parse rebuilds the object.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class GetClanEquipResponse
	{
		public List<ClanEquipContainer> EquipList { get; set; }
		public int GjAmount { get; set; }

		public override string ToString()
		{
			// equip_list comes first, then gj_amount, separated by one comma.
			string[] fields = new string[]
			{
				"\"equip_list\":[" + string.Join(",", EquipList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"gj_amount\":" + JsonExtensions.ToJson(GjAmount)
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static GetClanEquipResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetClanEquipResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (GetClanEquipResponse)null);
		}
	}
}
