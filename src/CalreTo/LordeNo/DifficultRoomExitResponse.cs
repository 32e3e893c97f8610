/*
 * Models a reply with only a status code under "rescode", parsed from JSON text or a JsonData tree
 * and written back by ToString.
 */
using System.Linq;
using LitJson;

namespace CalreTo.LordeNo
{
public class DifficultRoomExitResponse
{
	public int Rescode { get; set; }

	public override string ToString() {
		string[] jsons = new string[] {
		"\"rescode\":" + Rescode.ToJson()
		};
		return "{" + string.Join(",", jsons) + "}";
	}

	public static DifficultRoomExitResponse Parse(string json) {
		return Parse(JsonMapper.ToObject(json));
	}

	public static DifficultRoomExitResponse Parse(JsonData jsonData) {
		return jsonData.Create<DifficultRoomExitResponse>((JsonData data, DifficultRoomExitResponse result) => {
			result.Rescode = data.CreateInt ("rescode");
		});
	}
}

}
