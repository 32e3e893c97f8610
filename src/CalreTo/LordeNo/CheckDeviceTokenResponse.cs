/*
 * Holds a status reply with two integers, rescode and result, and converts it both ways. Parse
 * turns JSON text or a parsed JsonData tree into the object, and ToString writes the same two keys
 * back out.
 */
using System.Linq;
using LitJson;

namespace CalreTo.LordeNo
{
public class CheckDeviceTokenResponse
{
	public int Rescode { get; set; }

	/// <summary>
	/// 応答ステータス
	/// 0:引き継ぎ成功
	/// </summary>
	/// <value>The result.</value>
	public int Result { get; set; }

	public override string ToString() {
		string[] jsons = new string[] {
		"\"rescode\":" + Rescode.ToJson(),
		"\"result\":" + Result.ToJson()
		};
		// Each array entry is already a "key":value pair, so joining them with commas inside
		// braces yields one JSON object.
		return "{" + string.Join(",", jsons) + "}";
	}

	public static CheckDeviceTokenResponse Parse(string json) {
		return Parse(JsonMapper.ToObject(json));
	}

	public static CheckDeviceTokenResponse Parse(JsonData jsonData) {
		return jsonData.Create<CheckDeviceTokenResponse>((JsonData data, CheckDeviceTokenResponse result) => {
			result.Rescode = data.CreateInt ("rescode");
			result.Result = data.CreateInt ("result");
		});
	}
}

}
