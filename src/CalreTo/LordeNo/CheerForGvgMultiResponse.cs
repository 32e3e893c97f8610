/*
 * Result code plus BoostSp and Ap values; Parse builds it from JSON text or a LitJson tree via
 * JsonExtensions.Create, and ToString writes the three back under snake_case keys.
 */
using LitJson;

namespace CalreTo.LordeNo
{
	public class CheerForGvgMultiResponse
	{
		public int Rescode { get; set; }
		public int BoostSp { get; set; }
		public int Ap { get; set; }

		public override string ToString()
		{
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"boost_sp\":" + JsonExtensions.ToJson(BoostSp),
				"\"ap\":" + JsonExtensions.ToJson(Ap)
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static CheerForGvgMultiResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static CheerForGvgMultiResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (CheerForGvgMultiResponse)null);
		}
	}
}
