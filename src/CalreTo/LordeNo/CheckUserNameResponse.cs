/*
 * Holds a result code and user name read from JSON: Parse turns the text into a JsonData tree and
 * hands it to Create, and ToString writes the two fields back as JSON text.
 */
using LitJson;
using System;

namespace CalreTo.LordeNo
{
	public class CheckUserNameResponse
	{
		public int Rescode { get; set; }

		public string Username { get; set; }

		public override String ToString()
		{
	        var outputs = new string[]{
				                    "\"rescode\":" + Rescode.ToJson(),
				                    "\"username\":" + Username.ToJson(),
					            };

	        return "{" + String.Join(",", outputs) + "}";
		}

		public static CheckUserNameResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static CheckUserNameResponse Parse(JsonData jsonData)
		{
			return jsonData.Create(null as CheckUserNameResponse);
		}
	}
}
