/*
 * Models a top-screen reply: a status code, a list of event info containers and a list of quest
 * containers. Parse fills the three properties from "rescode", "event_info" and "quest_list".
 * ToString writes them back in that order, one JSON array per list.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson.CalreTo;
using LitJson;

namespace CalreTo.LordeNo
{
public class DifficultGetTopResponse
{
	public int Rescode { get; set; }

	/// <summary>
	/// 開催中のイベント情報
	/// 開催中のイベントが無い場合はイベント情報は含まれない
	/// </summary>
	/// <value>The event info.</value>
	/// <seealso cref="DifficultEventInfoContainer"/>
	public List<DifficultEventInfoContainer> EventInfo { get; set; }

	/// <summary>
	/// 開催中のイベントのクエスト情報
	/// </summary>
	/// <value>The quest list.</value>
	/// <seealso cref="DifficultQuestContainer"/>
	public List<DifficultQuestContainer> QuestList { get; set; }

	public override string ToString() {
		string[] jsons = new string[] {
		"\"rescode\":" + Rescode.ToJson(),
		"\"event_info\":[" + string.Join(",", EventInfo.Select(i => { return i.ToJson(); }).ToArray()) + "]",
		"\"quest_list\":[" + string.Join(",", QuestList.Select(i => { return i.ToJson(); }).ToArray()) + "]"
		};
		return "{" + string.Join(",", jsons) + "}";
	}

	public static DifficultGetTopResponse Parse(string json) {
		return Parse(JsonMapper.ToObject(json));
	}

	public static DifficultGetTopResponse Parse(JsonData jsonData) {
		return jsonData.Create<DifficultGetTopResponse>((JsonData data, DifficultGetTopResponse result) => {
			result.Rescode = data.CreateInt ("rescode");
			result.EventInfo = data.CreateList ("event_info", DifficultEventInfoContainer.Parse);
			// Each list key has its own container parser, so the two lists are converted
			// independently of each other.
			result.QuestList = data.CreateList ("quest_list", DifficultQuestContainer.Parse);
		});
	}
}

}
