/*
 * Wraps the result code of a friend removal reply, written out by ToString and rebuilt by Parse
 * from text or from a JsonData tree that is already parsed.
 */
using LitJson;

namespace CalreTo.LordeNo
{
	public class FriendDeleteResponse
	{
		public int Rescode { get; set; }

		public override string ToString()
		{
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode)
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static FriendDeleteResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static FriendDeleteResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (FriendDeleteResponse)null);
		}
	}
}
