/*
 * Models a room join reply: a status code plus a list of room top containers under
 * "room_top_info". The two Parse overloads share one mapping, and ToString emits both keys.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson.CalreTo;
using LitJson;

namespace CalreTo.LordeNo
{
public class DifficultRoomJoinResponse
{
	public int Rescode { get; set; }

	/// <summary>
	/// ルーム情報
	/// </summary>
	/// <value>The room top info.</value>
	/// <seealso cref="DifficultRoomTopContainer"/>
	public List<DifficultRoomTopContainer> RoomTopInfo { get; set; }

	public override string ToString() {
		string[] jsons = new string[] {
		"\"rescode\":" + Rescode.ToJson(),
		"\"room_top_info\":[" + string.Join(",", RoomTopInfo.Select(i => { return i.ToJson(); }).ToArray()) + "]"
		};
		return "{" + string.Join(",", jsons) + "}";
	}

	public static DifficultRoomJoinResponse Parse(string json) {
		return Parse(JsonMapper.ToObject(json));
	}

	public static DifficultRoomJoinResponse Parse(JsonData jsonData) {
		return jsonData.Create<DifficultRoomJoinResponse>((JsonData data, DifficultRoomJoinResponse result) => {
			result.Rescode = data.CreateInt ("rescode");
			result.RoomTopInfo = data.CreateList ("room_top_info", DifficultRoomTopContainer.Parse);
		});
	}
}

}
