/*
 * Holds a response that carries only a result code. ToString renders it as a JSON object with the
 * single key "rescode". The Parse overloads build it from JsonData or from JSON text, and text
 * goes through JsonMapper first.
 */
using LitJson;
using System.Collections.Generic;

namespace CalreTo.LordeNo
{
	public class UpdateNewStampResponse
	{
		public int Rescode
		{
			get;
			set;
		}
		public override string ToString()
		{
			List<string> list = new List<string>();
			list.Add("\"rescode\":" + JsonExtensions.ToJson(this.Rescode));
			return "{" + string.Join(",", list.ToArray()) + "}";
		}
		public static UpdateNewStampResponse Parse(string json)
		{
			return UpdateNewStampResponse.Parse(JsonMapper.ToObject(json));
		}
		public static UpdateNewStampResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create<UpdateNewStampResponse>(jsonData, null);
		}
	}
}
