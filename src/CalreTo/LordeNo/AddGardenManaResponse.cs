/*
 * Result of the garden mana call: Parse reads JSON text into a LitJson tree and builds the object
 * through JsonExtensions.Create, and ToString writes rescode and both container lists back out as
 * one JSON object.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class AddGardenManaResponse
	{
		public int Rescode { get; set; }
		public List<GardenTreeContainer> GardenTrees { get; set; }
		public List<GardenManaContainer> GardenMana { get; set; }

		public override string ToString()
		{
			// Both lists must be set, since Select runs on each.
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"GardenTrees\":[" + string.Join(",", GardenTrees.Select(i => i.ToJson()).ToArray()) + "]",
				"\"garden_mana\":[" + string.Join(",", GardenMana.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static AddGardenManaResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static AddGardenManaResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (AddGardenManaResponse)null);
		}
	}
}
