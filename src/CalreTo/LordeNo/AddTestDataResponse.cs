/*
 * Field-less result: Parse goes through JsonMapper and JsonExtensions.Create, and ToString always
 * returns an empty JSON object.
 */
using LitJson;

namespace CalreTo.LordeNo
{
	public class AddTestDataResponse
	{
		public override string ToString()
		{
			return "{}";
		}

		public static AddTestDataResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static AddTestDataResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (AddTestDataResponse)null);
		}
	}
}
