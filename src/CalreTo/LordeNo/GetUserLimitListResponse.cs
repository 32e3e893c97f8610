/*
 * Holds two limit lists with different item types, one for time limits and one for count limits.
 * Parse goes from text to JsonData to an instance, and ToString writes both lists as JSON arrays.
 */
using LitJson;
using LitJson.CalreTo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.LordeNo
{
	public class GetUserLimitListResponse
	{
		public List<UserLimitContainer> TimeLimitList { get; set; }

		public List<UserLimitCountContainer> CountLimitList { get; set; }

		public override String ToString()
		{
	        // TimeLimitList is written as "time_limit_list" and CountLimitList as
	        // "count_limit_list". Both must be non-null, or Select throws.
	        var outputs = new string[]{
				                    "\"time_limit_list\":" + '[' + String.Join(",", TimeLimitList.Select(i => i.ToJson()).ToArray()) + ']',
				                    "\"count_limit_list\":" + '[' + String.Join(",", CountLimitList.Select(i => i.ToJson()).ToArray()) + ']',
					            };

	        return "{" + String.Join(",", outputs) + "}";
		}

		public static GetUserLimitListResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		public static GetUserLimitListResponse Parse(JsonData jsonData)
		{
			return jsonData.Create(null as GetUserLimitListResponse);
		}
	}
}
