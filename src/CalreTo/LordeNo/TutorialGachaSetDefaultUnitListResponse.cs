/*
 * Holds the result code and selectable card list sent back after the tutorial's default unit list
 * is set. The JSON shape is the same as the unit-list response: ToString builds "rescode" then
 * "select_card_list" by hand, and both Parse overloads funnel into the Create extension on
 * JsonData.
 */
using System.Collections.Generic;
using System.Linq;

using LitJson;

namespace CalreTo.LordeNo
{
	public class TutorialGachaSetDefaultUnitListResponse
	{
        public int Rescode { get; set; }
        public System.Collections.Generic.List<LitJson.CalreTo.MasterCardContainer> SelectCardList { get; set; }

        /// <summary>
		/// 独自にtoStringを実装
		/// jsonの形式で吐き出す
		/// </summary>
		/// <returns>jsonの形式で吐き出されたstring</returns>
		public override string ToString ()
		{
                            
            // Each card contributes its own ToJson text to the array. An empty SelectCardList
            // produces [], but a null one makes Select throw, so it must be assigned first.
            string[] items = new string[] {
				"\"rescode\":" + JsonExtensions.ToJson(Rescode)
				, "\"select_card_list\":" + ("[" + string.Join(",", SelectCardList.Select(i => i.ToJson()).ToArray()) + "]")
			};
			return "{"+string.Join(",", items)+"}";
		}

#region JSONデータをパースするメソッド群

		/// <summary>
		///  文字列をパースしてJSONオブジェクトを生成する
		/// </summary>
		/// <param name="json">　JSON形式の文字列 </param>
		/// <returns>　指定した文字列をパースしたデータ </returns>
		public static TutorialGachaSetDefaultUnitListResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		/// <summary>
		/// JsonDataからインスタンスを生成する
		/// </summary>
		/// <param name="jsonData">JsonData型のデータ</param>
		/// <returns>レスポンスにマッピングされたデータ</returns>
		public static TutorialGachaSetDefaultUnitListResponse Parse(JsonData jsonData )
		{
			// The typed null from default(...) gives Create no instance to start from.
			return jsonData.Create( default( TutorialGachaSetDefaultUnitListResponse ) );
		}
#endregion
	}
}
