/*
 * Holds a response's rescode, raid info list and juel count. ToString builds a JSON object string
 * from them by hand, and the Parse overloads build instances from JSON text or parsed JsonData.
 */
using System.Linq;
using System.Collections.Generic;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class RestTpResponse
	{
		#region Properties
		public int Rescode { get; set; }
		public List<RaidInfoContainer> RaidInfo { get; set; }
		public int Juel { get; set; }
		#endregion
		
		#region Methods
		public RestTpResponse()
		{
		}
		
		public override string ToString()
		{
			string[] targets =
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"raid_info\":[" + string.Join(",", RaidInfo.Select(i => i.ToJson()).ToArray()) + "]",
				"\"juel\":" + JsonExtensions.ToJson(Juel),
			};
			
			return "{" + string.Join(",", targets) + "}";
		}
		
		public static RestTpResponse Parse(string json)
		{
			// The text is only parsed into JsonData here, so both overloads build the object
			// through the same Create path.
			return Parse(LitJson.JsonMapper.ToObject(json));
		}
		
		public static RestTpResponse Parse(LitJson.JsonData jsonData)
		{
			return jsonData.Create<RestTpResponse>();
		}
		#endregion
	}
}
