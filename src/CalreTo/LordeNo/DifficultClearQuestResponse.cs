/*
 * Models a reply with a status code and a list of quest result containers, read from the
 * "difficult_quest_result" key. The JsonData Parse overload does the field mapping for both parse
 * paths, and ToString writes the keys back in the same order.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson.CalreTo;
using LitJson;

namespace CalreTo.LordeNo
{
public class DifficultClearQuestResponse
{
	public int Rescode { get; set; }

	public List<DifficultQuestResultContainer> DifficultQuestResult { get; set; }

	public override string ToString() {
		string[] jsons = new string[] {
		"\"rescode\":" + Rescode.ToJson(),
		"\"difficult_quest_result\":[" + string.Join(",", DifficultQuestResult.Select(i => { return i.ToJson(); }).ToArray()) + "]"
		};
		return "{" + string.Join(",", jsons) + "}";
	}

	public static DifficultClearQuestResponse Parse(string json) {
		return Parse(JsonMapper.ToObject(json));
	}

	public static DifficultClearQuestResponse Parse(JsonData jsonData) {
		return jsonData.Create<DifficultClearQuestResponse>((JsonData data, DifficultClearQuestResponse result) => {
			result.Rescode = data.CreateInt ("rescode");
			result.DifficultQuestResult = data.CreateList ("difficult_quest_result", DifficultQuestResultContainer.Parse);
		});
	}
}

}
