/*
 * Models a room top reply: a status code plus a list of room top containers, in the same shape as
 * the create and join replies. Parse maps "rescode" and "room_top_info", and ToString writes both
 * back.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson.CalreTo;
using LitJson;

namespace CalreTo.LordeNo
{
public class DifficultGetRoomTopResponse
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

	public static DifficultGetRoomTopResponse Parse(string json) {
		return Parse(JsonMapper.ToObject(json));
	}

	public static DifficultGetRoomTopResponse Parse(JsonData jsonData) {
		return jsonData.Create<DifficultGetRoomTopResponse>((JsonData data, DifficultGetRoomTopResponse result) => {
			result.Rescode = data.CreateInt ("rescode");
			// The elements are converted by DifficultRoomTopContainer.Parse, the same converter
			// the create and join replies use for this key.
			result.RoomTopInfo = data.CreateList ("room_top_info", DifficultRoomTopContainer.Parse);
		});
	}
}

}
