/*
 * Models a quest start reply: a status code plus a list of quest start containers under
 * "difficult_quest_start". Parse maps both keys through the tree overload, and ToString writes
 * them back as one JSON object.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson.CalreTo;
using LitJson;

namespace CalreTo.LordeNo
{
public class DifficultStartQuestResponse
{
	public int Rescode { get; set; }

	/// <summary>
	/// クエスト情報
	/// </summary>
	/// <value>The difficult quest start.</value>
	/// <seealso cref="DifficultQuestStartContainer"/>
	public List<DifficultQuestStartContainer> DifficultQuestStart { get; set; }

	public override string ToString() {
		string[] jsons = new string[] {
		"\"rescode\":" + Rescode.ToJson(),
		"\"difficult_quest_start\":[" + string.Join(",", DifficultQuestStart.Select(i => { return i.ToJson(); }).ToArray()) + "]"
		};
		return "{" + string.Join(",", jsons) + "}";
	}

	public static DifficultStartQuestResponse Parse(string json) {
		return Parse(JsonMapper.ToObject(json));
	}

	public static DifficultStartQuestResponse Parse(JsonData jsonData) {
		return jsonData.Create<DifficultStartQuestResponse>((JsonData data, DifficultStartQuestResponse result) => {
			result.Rescode = data.CreateInt ("rescode");
			result.DifficultQuestStart = data.CreateList ("difficult_quest_start", DifficultQuestStartContainer.Parse);
		});
	}
}

}
