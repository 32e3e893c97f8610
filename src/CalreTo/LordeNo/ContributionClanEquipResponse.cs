/*
 * Maps a clan equip contribution reply between JSON and objects: the text Parse turns the string
 * into a JsonData tree for the JsonData overload, and ToString writes the three fields back out.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class ContributionClanEquipResponse
	{
		public int Rescode { get; set; }
		public List<ClanEquipContainer> EquipList { get; set; }
		public int GjAmount { get; set; }

		public override string ToString()
		{
			// Keys go out in a fixed order; a null EquipList makes Select throw, and an empty one
			// gives [].
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"equip_list\":[" + string.Join(",", EquipList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"gj_amount\":" + JsonExtensions.ToJson(GjAmount)
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static ContributionClanEquipResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static ContributionClanEquipResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (ContributionClanEquipResponse)null);
		}
	}
}
