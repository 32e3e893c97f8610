/*
 * Holds a result code, a free-rest count, an IsFree value, current and maximum Bp, a reset time
 * and a UserBaseContainer list, converting them to JSON and back.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class RestBpResponse
	{
		public int Rescode { get; set; }
		public int NumFreeRest { get; set; }
		public int IsFree { get; set; }
		public int Bp { get; set; }
		public int MaxBp { get; set; }
		/// <summary>
		/// FreeRestResetTime is a long, unlike the int fields, so values beyond the int range fit.
		/// </summary>
		public long FreeRestResetTime { get; set; }
		public List<UserBaseContainer> UserBase { get; set; }

		public override string ToString()
		{
			// Seven keys are written; only user_base is an array, and it throws if UserBase is
			// null.
			string[] fields = new string[]
			{
				"\"rescode\":" + JsonExtensions.ToJson(Rescode),
				"\"num_free_rest\":" + JsonExtensions.ToJson(NumFreeRest),
				"\"is_free\":" + JsonExtensions.ToJson(IsFree),
				"\"bp\":" + JsonExtensions.ToJson(Bp),
				"\"max_bp\":" + JsonExtensions.ToJson(MaxBp),
				"\"free_rest_reset_time\":" + JsonExtensions.ToJson(FreeRestResetTime),
				"\"user_base\":[" + string.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]"
			};
			return "{" + string.Join(",", fields) + "}";
		}

		public static RestBpResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static RestBpResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (RestBpResponse)null);
		}
	}
}
