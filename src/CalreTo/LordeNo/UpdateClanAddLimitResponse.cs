/*
 * Carries the single result code of an add-limit update, read from JSON through the shared Create
 * extension and written back as a one-key object.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.LordeNo
{
	public class UpdateClanAddLimitResponse
	{
		public Int32 Rescode { get; set; }

		public override string ToString()
		{
			List<String> arguments = new List<String>();
			arguments.Add("\"rescode\":" + Rescode.ToJson());

			return "{" + string.Join(",", arguments.ToArray()) + "}";
		}

		public static UpdateClanAddLimitResponse Parse(string json)
		{
			return Parse(LitJson.JsonMapper.ToObject(json));
		}

		public static UpdateClanAddLimitResponse Parse(LitJson.JsonData jsonData)
		{
			// The typed null argument carries the target type to Create.
			return jsonData.Create((UpdateClanAddLimitResponse)null);
		}
	}
}
