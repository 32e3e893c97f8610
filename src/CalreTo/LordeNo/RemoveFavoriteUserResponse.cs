/*
 * Carries a result code and a list of UserListContainer entries, the same fields as
 * RemoveBlacklistUserResponse, with JSON output and input methods.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class RemoveFavoriteUserResponse
	{
		public int Rescode { get; set; }
		public List<UserListContainer> UserList { get; set; }

		public override string ToString()
		{
			// Two users give {"rescode":R,"user_list":[a,b]}, each part taken from its own ToJson.
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"user_list\":[" + string.Join(",", UserList.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static RemoveFavoriteUserResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static RemoveFavoriteUserResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (RemoveFavoriteUserResponse)null);
		}
	}
}
