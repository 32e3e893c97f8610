/*
 * Maps a friend target request reply, a bare list of users, between JSON and objects; its JSON
 * shape matches the other user_list replies here.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class GetFriendTargetRequestResponse
	{
		public List<UserListContainer> UserList { get; set; }

		public override string ToString()
		{
			// A null UserList throws in Select before any text is built.
			string[] fields = new string[]
			{
				"\"user_list\":[" + string.Join(",", UserList.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static GetFriendTargetRequestResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetFriendTargetRequestResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (GetFriendTargetRequestResponse)null);
		}
	}
}
