using System.Linq;
using LitJson;
using LitJson.CalreTo;
using System.Collections.Generic;

namespace CalreTo.LordeNo {
	/// <summary>
	/// Response holding the user's item list.
	/// </summary>
	public class GetUserItemListResponse {

		/// <summary>
		/// オブジェクトの内容を示すJSON形式の文字列を返します。
		/// </summary>
		/// <returns>文字列</returns>
		public override string ToString() {
			// UserItemList must be non-null, or ToString throws.
			var values = new[] {

				"\"user_item_list\":[" + string.Join(",", UserItemList.Select(i => i.ToJson()).ToArray()) + "]"
			};
			
			return "{" + string.Join(",", values) + "}";
		}

		/// <summary>
		/// JSON形式の文字列を解析し、オブジェクトを生成して返します。
		/// </summary>
		/// <param name="json">JSON形式の文字列 ( デシリアライズしたもの )</param>
		/// <returns>オブジェクト</returns>
		public static GetUserItemListResponse Parse(string json) {
			return Parse(JsonMapper.ToObject(json));
		}

		/// <summary>
		/// 関連するプロパティからオブジェクトを生成します。
		/// </summary>
		/// <param name="jsonData">JSONから取得した値</param>
		/// <returns>オブジェクト</returns>
		public static GetUserItemListResponse Parse(JsonData jsonData) {
			// The fields are filled from the JSON node by the Create extension, using this type as
			// the target.
			return jsonData.Create(default(GetUserItemListResponse));
		}

		// property ( representing JSON node elements )
		public List<UserItemContainer> UserItemList { get; set; }
	}
}
