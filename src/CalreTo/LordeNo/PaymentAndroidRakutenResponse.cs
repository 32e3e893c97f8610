/*
 * Holds a result code and a Juel value, without the IsItem field PaymentAndroidResponse has, and
 * converts them to and from JSON.
 */
using LitJson;

namespace CalreTo.LordeNo
{
	public class PaymentAndroidRakutenResponse
	{
		public int Rescode { get; set; }
		public int Juel { get; set; }

		public override string ToString()
		{
			// Output has two keys, for example {"rescode":R,"juel":J} with R and J from
			// JsonExtensions.ToJson.
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"juel\":" + JsonExtensions.ToJson(Juel)
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static PaymentAndroidRakutenResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static PaymentAndroidRakutenResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (PaymentAndroidRakutenResponse)null);
		}
	}
}
