/*
 * Models a room list reply: a status code and a list of room info containers under "room_info".
 * Text parsing goes through JsonData, then the tree overload assigns both properties, and ToString
 * reverses the mapping.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson.CalreTo;
using LitJson;

namespace CalreTo.LordeNo
{
public class DifficultRoomListResponse
{
	public int Rescode { get; set; }

	/// <summary>
	/// ルーム情報
	/// </summary>
	/// <value>The room info.</value>
	/// <seealso cref="DifficultRoomInfoContainer"/>
	public List<DifficultRoomInfoContainer> RoomInfo { get; set; }

	public override string ToString() {
		string[] jsons = new string[] {
		"\"rescode\":" + Rescode.ToJson(),
		"\"room_info\":[" + string.Join(",", RoomInfo.Select(i => { return i.ToJson(); }).ToArray()) + "]"
		};
		return "{" + string.Join(",", jsons) + "}";
	}

	public static DifficultRoomListResponse Parse(string json) {
		return Parse(JsonMapper.ToObject(json));
	}

	public static DifficultRoomListResponse Parse(JsonData jsonData) {
		return jsonData.Create<DifficultRoomListResponse>((JsonData data, DifficultRoomListResponse result) => {
			result.Rescode = data.CreateInt ("rescode");
			// This key uses DifficultRoomInfoContainer.Parse, not the room top converter used by
			// the create and join replies.
			result.RoomInfo = data.CreateList ("room_info", DifficultRoomInfoContainer.Parse);
		});
	}
}

}
