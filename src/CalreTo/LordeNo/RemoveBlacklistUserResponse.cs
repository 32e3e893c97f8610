/*
 * Holds a result code and a UserListContainer list, matching RemoveFavoriteUserResponse in shape,
 * and converts between that object and JSON.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class RemoveBlacklistUserResponse
	{
		public int Rescode { get; set; }
		public List<UserListContainer> UserList { get; set; }

		public override string ToString()
		{
			// rescode comes first, then user_list as a bracketed array; a null UserList throws.
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"user_list\":[" + string.Join(",", UserList.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static RemoveBlacklistUserResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static RemoveBlacklistUserResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (RemoveBlacklistUserResponse)null);
		}
	}
}
