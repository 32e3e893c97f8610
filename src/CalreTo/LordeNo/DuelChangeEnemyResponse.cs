/*
 * Holds the list of matching entries returned when the duel opponent is changed, and converts it
 * to and from JSON text. ToString writes the list as a JSON object, and Parse reads one back
 * through the LitJson mapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class DuelChangeEnemyResponse
	{
		public DuelChangeEnemyResponse() { }

		public List<DuelTopMatchingContainer> Matching { get; set; }

		/// <summary>
		/// Builds a one-key JSON object whose "matching" array joins each entry's own ToJson output
		/// with commas, so the entry format comes from DuelTopMatchingContainer.
		/// </summary>
		public override String ToString()
		{
			var list = new String[]
			{
				"\"matching\":["+String.Join(",", Matching.Select(i => i.ToJson()).ToArray())+"]",
			};
			return "{" + String.Join(",", list) + "}";
		}
		public static DuelChangeEnemyResponse Parse(String json)
		{
			return Parse(LitJson.JsonMapper.ToObject(json));
		}
		/// <summary>
		/// The null cast carries only its compile-time type, so the Create extension resolves to
		/// building a DuelChangeEnemyResponse.
		/// </summary>
		public static DuelChangeEnemyResponse Parse(JsonData jsonData)
		{
			return jsonData.Create((DuelChangeEnemyResponse)null);
		}
	}
}
