/*
 * Models an event shop reply: a status code, a list of running event info containers and a list of
 * shop item containers. Parse maps "rescode", "event_info" and "shop_item_list", each list with
 * its own container parser. ToString emits the three keys in that order.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson.CalreTo;
using LitJson;

namespace CalreTo.LordeNo
{
public class GetDifficultEventShopListResponse
{
	public int Rescode { get; set; }

	/// <summary>
	/// 開催中イベント情報
	/// </summary>
	/// <value>The event info.</value>
	/// <seealso cref="DifficultEventInfoContainer"/>
	public List<DifficultEventInfoContainer> EventInfo { get; set; }

	/// <summary>
	/// イベントショップ商品リスト
	/// </summary>
	/// <value>The shop item list.</value>
	/// <seealso cref="DifficultEventShopContainer"/>
	public List<DifficultEventShopContainer> ShopItemList { get; set; }

	public override string ToString() {
		string[] jsons = new string[] {
		"\"rescode\":" + Rescode.ToJson(),
		"\"event_info\":[" + string.Join(",", EventInfo.Select(i => { return i.ToJson(); }).ToArray()) + "]",
		"\"shop_item_list\":[" + string.Join(",", ShopItemList.Select(i => { return i.ToJson(); }).ToArray()) + "]"
		};
		return "{" + string.Join(",", jsons) + "}";
	}

	public static GetDifficultEventShopListResponse Parse(string json) {
		return Parse(JsonMapper.ToObject(json));
	}

	public static GetDifficultEventShopListResponse Parse(JsonData jsonData) {
		return jsonData.Create<GetDifficultEventShopListResponse>((JsonData data, GetDifficultEventShopListResponse result) => {
			result.Rescode = data.CreateInt ("rescode");
			result.EventInfo = data.CreateList ("event_info", DifficultEventInfoContainer.Parse);
			// This reuses DifficultEventInfoContainer.Parse, the same converter the top reply
			// applies to "event_info".
			result.ShopItemList = data.CreateList ("shop_item_list", DifficultEventShopContainer.Parse);
		});
	}
}

}
