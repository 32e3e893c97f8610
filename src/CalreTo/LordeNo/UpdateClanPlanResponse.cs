/*
 * Carries the result code of a plan update, parsed from JSON via the Create extension and printed
 * back as a one-key JSON object.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.LordeNo
{
	public class UpdateClanPlanResponse
	{
		public Int32 Rescode { get; set; }
		
		public override string ToString()
		{
			List<String> arguments = new List<String>();
			arguments.Add("\"rescode\":" + Rescode.ToJson());

			return "{" + string.Join(",", arguments.ToArray()) + "}";
		}

		public static UpdateClanPlanResponse Parse(string json)
		{
			return Parse(LitJson.JsonMapper.ToObject(json));
		}

		public static UpdateClanPlanResponse Parse(LitJson.JsonData jsonData)
		{
			// The typed null argument carries the target type to Create.
			return jsonData.Create((UpdateClanPlanResponse)null);
		}
	}
}
