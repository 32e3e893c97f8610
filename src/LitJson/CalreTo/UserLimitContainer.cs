/*
 * Holds a limit id and a seconds count, turned into JSON by LitJson's JsonMapper.
 */
using UnityEngine;
using LitJson;

namespace LitJson.CalreTo
{
	public class UserLimitContainer
	{
		public int limit_id;
		public long limit_time;

		public UserLimitContainer(){}

		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}
