/*
 * Wraps the reply of a message status call, which carries only a result code. Parse reads JSON
 * text or a JsonData through the Create extension, and ToString writes it back as a one-member
 * JSON object.
 */
using UnityEngine;

namespace CalreTo.LordeNo
{
	public class SetMessageStatusResponse
	{
		public int Rescode { get; set; }
		
		public override string ToString ()
		{
			var list = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
			};
			
			return "{" + string.Join(",", list) + "}";
		}
		
		public static SetMessageStatusResponse Parse (string json)
		{ return Parse (LitJson.JsonMapper.ToObject(json)); }
		
		public static SetMessageStatusResponse Parse (LitJson.JsonData jsonData)
		{
			return jsonData.Create<SetMessageStatusResponse> (null);
		}
	}
}
