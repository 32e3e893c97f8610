/*
 * Maps a friend search reply, a result code and a list of user profiles, between JSON and objects,
 * with ToString producing the JSON text by hand.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class FriendSearchResponse
	{
		public int Rescode { get; set; }
		public List<UserProfileContainer> Profile { get; set; }

		public override string ToString()
		{
			// An empty Profile list still writes "profile":[], and a null one throws.
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"profile\":[" + string.Join(",", Profile.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static FriendSearchResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static FriendSearchResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (FriendSearchResponse)null);
		}
	}
}
