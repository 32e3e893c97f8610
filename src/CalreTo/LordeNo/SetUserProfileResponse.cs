/*
 * Holds a result code and a UserProfile string and converts them between object and JSON form.
 */
using LitJson;

namespace CalreTo.LordeNo
{
	public class SetUserProfileResponse
	{
		public int Rescode { get; set; }
		public string UserProfile { get; set; }

		public override string ToString()
		{
			// Output looks like {"rescode":R,"user_profile":P}, with R and P produced by
			// JsonExtensions.ToJson.
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"user_profile\":" + JsonExtensions.ToJson(UserProfile)
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static SetUserProfileResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static SetUserProfileResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (SetUserProfileResponse)null);
		}
	}
}
