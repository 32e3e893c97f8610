/*
 * Maps a friend list reply, the users plus a friend cap, between JSON and objects; ToString writes
 * both, and Parse rebuilds them.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class GetFriendListResponse
	{
		public List<UserListContainer> UserList { get; set; }
		public int NumFriendMax { get; set; }

		public override string ToString()
		{
			// num_friend_max is written as it is and is not checked against the length of the
			// list.
			string[] fields = new string[]
			{
				"\"user_list\":[" + string.Join(",", UserList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"num_friend_max\":" + JsonExtensions.ToJson(NumFriendMax)
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static GetFriendListResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetFriendListResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (GetFriendListResponse)null);
		}
	}
}
