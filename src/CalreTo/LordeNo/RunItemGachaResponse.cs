/*
 * Holds the reply of an item gacha run as JSON-mapped properties, builds it from JSON text or from
 * an already parsed JsonData tree, and renders it back to a JSON object string. Text parsing goes
 * through JsonMapper.ToObject and then the JsonData overload, whose Create extension fills the
 * properties. ToString writes each property as a keyed entry, and list properties become JSON
 * arrays of their elements' ToJson output.
 */
using System.Linq;
using LitJson;
using LitJson.CalreTo;
using System.Collections.Generic;

namespace CalreTo.LordeNo {
	public class RunItemGachaResponse {

		/// <summary>
		/// オブジェクトの内容を示すJSON形式の文字列を返します。
		/// </summary>
		/// <returns>文字列</returns>
		public override string ToString() {
			// Each entry is a complete key:value fragment, and the fragments are joined with
			// commas below, so the order here is the key order in the output.
			var values = new[] {
				"\"rescode\":" + Rescode.ToJson(),

				"\"gacha_card_list\":[" + string.Join(",", GachaCardList.Select(i => i.ToJson()).ToArray()) + "]",

				"\"user_base\":[" + string.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]",

				"\"friend_point\":" + FriendPoint.ToJson(),

				"\"user_item_list\":[" + string.Join(",", UserItemList.Select(i => i.ToJson()).ToArray()) + "]"
			};
			
			return "{" + string.Join(",", values) + "}";
		}

		/// <summary>
		/// JSON形式の文字列を解析し、オブジェクトを生成して返します。
		/// </summary>
		/// <param name="json">JSON形式の文字列 ( デシリアライズしたもの )</param>
		/// <returns>オブジェクト</returns>
		public static RunItemGachaResponse Parse(string json) {
			return Parse(JsonMapper.ToObject(json));
		}

		/// <summary>
		/// 関連するプロパティからオブジェクトを生成します。
		/// </summary>
		/// <param name="jsonData">JSONから取得した値</param>
		/// <returns>オブジェクト</returns>
		public static RunItemGachaResponse Parse(JsonData jsonData) {
			return jsonData.Create(default(RunItemGachaResponse));
		}

		// property ( representing JSON node elements )
		public int Rescode { get; set; }
		public List<UserDetailCardContainer> GachaCardList { get; set; }
		public List<UserBaseContainer> UserBase { get; set; }
		public int FriendPoint { get; set; }
		public List<UserItemContainer> UserItemList { get; set; }
	}
}
