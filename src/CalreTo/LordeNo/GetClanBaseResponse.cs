/*
 * Holds the clan base list from the server. Parse builds it from JSON text or a parsed tree, and
 * ToString writes it back as one clan_base array.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.LordeNo
{
	public class GetClanBaseResponse
	{ 
		public List<LitJson.CalreTo.ClanBaseContainer> ClanBase { get; set; }

		public override string ToString()
		{
			List<String> arguments = new List<String>();
			// Each entry serializes itself, so ClanBase must be non-null when this runs.
			arguments.Add("\"clan_base\":[" + string.Join(",", ClanBase.Select(i => i.ToJson()).ToArray()) + "]");

			return "{" + string.Join(",", arguments.ToArray()) + "}";
		}

		public static GetClanBaseResponse Parse(string json)
		{
			return Parse(LitJson.JsonMapper.ToObject(json));
		}

		public static GetClanBaseResponse Parse(LitJson.JsonData jsonData)
		{
			// The typed null argument carries the target type to the Create extension.
			return jsonData.Create((GetClanBaseResponse)null);
		}
	}
}
