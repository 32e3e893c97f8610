/*
 * Carries the user registration result from the tutorial: result code, account id, info text and a
 * selectable card list. ToString joins four key/value fragments inside braces in the order
 * rescode, account_id, info, select_card_list. Scalar values go through JsonExtensions.ToJson and
 * cards through each element's ToJson. Parse(string) converts text with JsonMapper.ToObject and
 * forwards it to Parse(JsonData).
 */
using System.Collections.Generic;
using System.Linq;

using LitJson;

namespace CalreTo.LordeNo
{
	public class TutorialRegistUserResponse
	{
        public int Rescode { get; set; }
        public string AccountId { get; set; }
        public string Info { get; set; }
        public System.Collections.Generic.List<LitJson.CalreTo.MasterCardContainer> SelectCardList { get; set; }

        /// <summary>
		/// 独自にtoStringを実装
		/// jsonの形式で吐き出す
		/// </summary>
		/// <returns>jsonの形式で吐き出されたstring</returns>
		public override string ToString ()
		{
                            
            // The card array is built the same way as in the other responses. SelectCardList must
            // be set even when it is empty, because Select throws on null; null AccountId or Info
            // values are passed to JsonExtensions.ToJson as they are.
            string[] items = new string[] {
				"\"rescode\":" + JsonExtensions.ToJson(Rescode)
				, "\"account_id\":" + JsonExtensions.ToJson(AccountId)
				, "\"info\":" + JsonExtensions.ToJson(Info)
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
		public static TutorialRegistUserResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		/// <summary>
		/// JsonDataからインスタンスを生成する
		/// </summary>
		/// <param name="jsonData">JsonData型のデータ</param>
		/// <returns>レスポンスにマッピングされたデータ</returns>
		public static TutorialRegistUserResponse Parse(JsonData jsonData )
		{
			return jsonData.Create( default( TutorialRegistUserResponse ) );
		}
#endregion
	}
}
