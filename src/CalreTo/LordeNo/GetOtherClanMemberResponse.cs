/*
 * Wraps a list of ClanMemberContainer entries under the member_list key, with ToString and Parse
 * converting to and from JSON.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class GetOtherClanMemberResponse
	{
		public List<ClanMemberContainer> MemberList { get; set; }

		public override string ToString()
		{
			string[] fields = new string[]
			{
				"\"member_list\":[" + string.Join(",", MemberList.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static GetOtherClanMemberResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		/// <summary>
		/// Passing null cast to this class only makes the JsonExtensions.Create call resolve for
		/// this type; the object comes back from that call.
		/// </summary>
		public static GetOtherClanMemberResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (GetOtherClanMemberResponse)null);
		}
	}
}
