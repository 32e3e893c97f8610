/*
 * Holds rescode, juel and is_item integers with the same layout as PaymentAndroidResponse,
 * rendered by ToString and parsed by Parse.
 */
using LitJson;

namespace CalreTo.LordeNo
{
	public class PaymentIOSResponse
	{
		public int Rescode { get; set; }
		public int Juel { get; set; }
		public int IsItem { get; set; }

		public override string ToString()
		{
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"juel\":" + JsonExtensions.ToJson(Juel),
				"\"is_item\":" + JsonExtensions.ToJson(IsItem)
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static PaymentIOSResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		/// <summary>
		/// Hands the tree to JsonExtensions.Create, with a null cast to this class so the call
		/// resolves for this type.
		/// </summary>
		public static PaymentIOSResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (PaymentIOSResponse)null);
		}
	}
}
