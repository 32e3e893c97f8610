/*
 * Holds the result of collecting a kept duel reward: a result code and two counts. It writes them
 * as JSON under snake_case keys, and Parse reads them back through the LitJson mapper.
 */
using System;
using System.Linq;
using LitJson;
using LitJson.CalreTo;

namespace CalreTo.LordeNo
{
	public class DuelReceiveKeepRewardResponse
	{
		public DuelReceiveKeepRewardResponse() { }

		public Int32 Rescode { get; set; }
		public Int32 GetNum { get; set; }
		public Int32 GetJuelNum { get; set; }

		/// <summary>
		/// Key order is fixed by this array (rescode, get_num, get_juel_num), and each value is
		/// formatted by the Int32 ToJson extension.
		/// </summary>
		public override String ToString()
		{
			var list = new String[]
			{
				"\"rescode\":" + this.Rescode.ToJson(),
				"\"get_num\":" + this.GetNum.ToJson(),
				"\"get_juel_num\":" + this.GetJuelNum.ToJson(),
			};
			return "{" + String.Join(",", list) + "}";
		}
		public static DuelReceiveKeepRewardResponse Parse(String json)
		{
			return Parse(LitJson.JsonMapper.ToObject(json));
		}
		/// <summary>
		/// As in the other response classes, the typed null only selects the target type for
		/// Create.
		/// </summary>
		public static DuelReceiveKeepRewardResponse Parse(JsonData jsonData)
		{
			return jsonData.Create((DuelReceiveKeepRewardResponse)null);
		}
	}
}
