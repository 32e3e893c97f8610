/*
 * Holds the reply to a mana upgrade: rescode plus a list of garden mana entries. Parse builds it
 * from JSON text or from JsonData, and ToString writes each entry's ToJson into a garden_mana
 * array.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class UpgradeManaResponse
	{
		public int Rescode { get; set; }
		public List<GardenManaContainer> GardenMana { get; set; }

		public override string ToString()
		{
			// GardenMana must not be null here, or Select throws; an empty list writes an empty
			// array.
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"garden_mana\":[" + string.Join(",", GardenMana.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static UpgradeManaResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static UpgradeManaResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (UpgradeManaResponse)null);
		}
	}
}
