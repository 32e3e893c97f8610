/*
 * Models a reply listing selectable cards: a status code plus master card containers under
 * "select_card_list". Parsing passes through JsonData to the tree overload, and ToString
 * reproduces the two keys.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson.CalreTo;
using LitJson;

namespace CalreTo.LordeNo
{
public class SelectMedalGachaGetUnitListResponse
{
	public int Rescode { get; set; }

	/// <summary>
	/// 抽選対象リスト
	/// </summary>
	/// <value>The select card list.</value>
	/// <seealso cref="MasterCardContainer"/>
	public List<MasterCardContainer> SelectCardList { get; set; }

	public override string ToString() {
		string[] jsons = new string[] {
		"\"rescode\":" + Rescode.ToJson(),
		"\"select_card_list\":[" + string.Join(",", SelectCardList.Select(i => { return i.ToJson(); }).ToArray()) + "]"
		};
		return "{" + string.Join(",", jsons) + "}";
	}

	public static SelectMedalGachaGetUnitListResponse Parse(string json) {
		return Parse(JsonMapper.ToObject(json));
	}

	public static SelectMedalGachaGetUnitListResponse Parse(JsonData jsonData) {
		return jsonData.Create<SelectMedalGachaGetUnitListResponse>((JsonData data, SelectMedalGachaGetUnitListResponse result) => {
			result.Rescode = data.CreateInt ("rescode");
			// Each element is converted with MasterCardContainer.Parse.
			result.SelectCardList = data.CreateList ("select_card_list", MasterCardContainer.Parse);
		});
	}
}

}
