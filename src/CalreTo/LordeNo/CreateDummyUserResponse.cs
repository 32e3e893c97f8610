/*
 * Reply type with no fields: ToString always gives an empty object, and Parse still runs the input
 * through the JSON reader.
 */
using LitJson;

namespace CalreTo.LordeNo
{
	public class CreateDummyUserResponse
	{
		public override string ToString()
		{
			return "{}";
		}

		public static CreateDummyUserResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static CreateDummyUserResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (CreateDummyUserResponse)null);
		}
	}
}
