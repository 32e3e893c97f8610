/*
 * Models a reply to room creation: a status code plus a list of room top containers under
 * "room_top_info". Text input is first turned into JsonData and then goes through the tree
 * overload, so both entry points fill fields identically.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson.CalreTo;
using LitJson;

namespace CalreTo.LordeNo
{
public class DifficultCreateRoomResponse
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

	public static DifficultCreateRoomResponse Parse(string json) {
		return Parse(JsonMapper.ToObject(json));
	}

	public static DifficultCreateRoomResponse Parse(JsonData jsonData) {
		return jsonData.Create<DifficultCreateRoomResponse>((JsonData data, DifficultCreateRoomResponse result) => {
			result.Rescode = data.CreateInt ("rescode");
			result.RoomTopInfo = data.CreateList ("room_top_info", DifficultRoomTopContainer.Parse);
		});
	}
}

}
