/*
 * Holds a result code, an error message and three lists (received results, presents and user base)
 * from one JSON reply. Parse parses the text to JsonData and defers to the JsonData overload, and
 * ToString rebuilds the JSON object.
 */
using LitJson;
using LitJson.CalreTo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.LordeNo
{
	public class ReceivePresentAllResponse
	{
		public int Rescode { get; set; }

		public string ErrorMsg { get; set; }

		public List<ReceiveContentsResultContainer> RecvList { get; set; }

		public List<PresentContainer> PresentList { get; set; }

		public List<UserBaseContainer> UserBase { get; set; }

		public override String ToString()
		{
	        // Writes five keys in a fixed order. ErrorMsg goes through the string ToJson, and
	        // RecvList, PresentList and UserBase each become arrays, so any null list throws from
	        // Select.
	        var outputs = new string[]{
				                    "\"rescode\":" + Rescode.ToJson(),
				                    "\"error_msg\":" + ErrorMsg.ToJson(),
				                    "\"recv_list\":" + '[' + String.Join(",", RecvList.Select(i => i.ToJson()).ToArray()) + ']',
				                    "\"present_list\":" + '[' + String.Join(",", PresentList.Select(i => i.ToJson()).ToArray()) + ']',
				                    "\"user_base\":" + '[' + String.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + ']',
					            };

	        return "{" + String.Join(",", outputs) + "}";
		}

		public static ReceivePresentAllResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static ReceivePresentAllResponse Parse(JsonData jsonData)
		{
			return jsonData.Create(null as ReceivePresentAllResponse);
		}
	}
}
