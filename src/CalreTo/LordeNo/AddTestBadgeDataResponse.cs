/*
 * Has no fields: Parse still reads the text into a LitJson tree for JsonExtensions.Create, and
 * ToString always returns an empty JSON object.
 */
using LitJson;

namespace CalreTo.LordeNo
{
	public class AddTestBadgeDataResponse
	{
		public override string ToString()
		{
			return "{}";
		}

		public static AddTestBadgeDataResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static AddTestBadgeDataResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (AddTestBadgeDataResponse)null);
		}
	}
}
