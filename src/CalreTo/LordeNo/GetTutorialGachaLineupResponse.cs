/*
 * Holds the tutorial gacha lineup from the server as a list of gacha detail containers. ToString
 * writes it back as a JSON object with one "gacha_list" array built from each element's ToJson.
 * Parse(string) reads text through JsonMapper.ToObject and passes the JsonData to the other Parse,
 * which hands it to a Create extension.
 */
using System.Collections.Generic;
using System.Linq;

using LitJson;

namespace CalreTo.LordeNo
{
	public class GetTutorialGachaLineupResponse
	{
        public System.Collections.Generic.List<LitJson.CalreTo.GachaDetailCardContainer> GachaList { get; set; }

        /// <summary>
		/// 独自にtoStringを実装
		/// jsonの形式で吐き出す
		/// </summary>
		/// <returns>jsonの形式で吐き出されたstring</returns>
		public override string ToString ()
		{
                            
            // GachaList must be set before calling ToString, because Select throws on a null list;
            // an empty list gives {"gacha_list":[]}.
            string[] items = new string[] {
				"\"gacha_list\":" + ("[" + string.Join(",", GachaList.Select(i => i.ToJson()).ToArray()) + "]")
			};
			return "{"+string.Join(",", items)+"}";
		}

#region JSONデータをパースするメソッド群

		/// <summary>
		///  文字列をパースしてJSONオブジェクトを生成する
		/// </summary>
		/// <param name="json">　JSON形式の文字列 </param>
		/// <returns>　指定した文字列をパースしたデータ </returns>
		public static GetTutorialGachaLineupResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		/// <summary>
		/// JsonDataからインスタンスを生成する
		/// </summary>
		/// <param name="jsonData">JsonData型のデータ</param>
		/// <returns>レスポンスにマッピングされたデータ</returns>
		public static GetTutorialGachaLineupResponse Parse(JsonData jsonData )
		{
			// default(...) here is a typed null, so Create receives no existing instance.
			return jsonData.Create( default( GetTutorialGachaLineupResponse ) );
		}
#endregion
	}
}
