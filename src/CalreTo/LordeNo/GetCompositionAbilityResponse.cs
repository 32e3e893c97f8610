/*
 * Carries a list of ability master entries for a composition reply between JSON and objects, with
 * no result code; both Parse overloads end in JsonExtensions.Create.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class GetCompositionAbilityResponse
	{
		public List<AbilityMasterContainer> AbilityInfo { get; set; }

		public override string ToString()
		{
			// A null AbilityInfo throws inside Select before any text is built.
			string[] fields = new string[]
			{
				"\"ability_info\":[" + string.Join(",", AbilityInfo.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static GetCompositionAbilityResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetCompositionAbilityResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (GetCompositionAbilityResponse)null);
		}
	}
}
