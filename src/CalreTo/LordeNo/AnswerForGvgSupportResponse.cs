/*
 * Carries a GvG support answer's result and maps it to and from JSON: Parse turns text into
 * JsonData and then into an instance, and ToString writes the properties back out as one JSON
 * object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class AnswerForGvgSupportResponse
	{
		public int Rescode { get; set; }
		
		public int GetMoney { get; set; }
		
		public int GetTicket { get; set; }
		
		public List<UserBaseContainer> UserBase { get; set; }
		
		override public string ToString()
		{
			var vars = new string[] {
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"get_money\":" + JsonExtensions.ToJson(GetMoney),
				"\"get_ticket\":" + JsonExtensions.ToJson(GetTicket),
				"\"user_base\":[" + String.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + String.Join(",", vars) + "}";
		}
	
		public static AnswerForGvgSupportResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static AnswerForGvgSupportResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create<AnswerForGvgSupportResponse>(jsonData, null);
		}
	}
}
