/*
 * Holds the model for the garden top response. Parse turns JSON text into a LitJson tree and hands
 * it to JsonExtensions.Create. ToString writes rescode and the self array back out, serialising
 * each element with its own ToJson through JsonMapper. Each self element carries the tree and mana
 * arrays that the garden menu copies into shared data.
 */
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.LordeNo
{
	public class GetGardenTopResponse
	{
		public int Rescode { get; set; }
		public List<LitJson.CalreTo.GardenTopSelfContainer> Self { get; set; }

		public override string ToString()
		{
			var values = new string[] {
				"\"rescode\":" + this.Rescode.ToJson(),
				"\"self\":[" + string.Join(",", Self.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", values) + "}";
		}

		public static GetGardenTopResponse Parse(string json)
		{
			return Parse(LitJson.JsonMapper.ToObject(json));
		}

		public static GetGardenTopResponse Parse(LitJson.JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (GetGardenTopResponse)null);
		}
	}
}

namespace LitJson.CalreTo
{
	public class GardenTopSelfContainer
	{
		public GardenTreeContainer[] GardenTrees;
		public GardenManaContainer[] garden_mana;
		public string ToJson()
		{
		return JsonMapper.ToJson(this);
		}
	}

	public class GardenTreeContainer
	{
		public int tree_id;
		public string tree_name;
		public int tree_level;
		public int tree_max_level;
		public float tree_effect_value;
		public string tree_effect_desc;
		public string tree_texture_name;
		public int exp;
		public int next_exp;
		public int mana_id;

		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}
