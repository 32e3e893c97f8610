/*
 * Holds the server's reply to a support-deck request: a result code and a list of support deck
 * containers. Parse maps JSON text or an already parsed LitJson tree onto an instance, and
 * ToString writes both fields back as one JSON object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.LordeNo
{
    /// <summary>
	/// サポートパーティ取得用レスポンスクラス
    /// </summary> 
    public class GetSupportDeckResponse
    {
        /// <summary>
        /// リザルトコードを取得、設定
        /// </summary>
        public int Rescode { get; set; }

        /// <summary>
        /// サポートデッキのリストを取得、設定
        /// </summary>
		public List<LitJson.CalreTo.SupportDeckContainer> UserDeckList { get; set; }

        public override string ToString()
        {
            var builder = new System.Collections.Generic.List<string>();
            builder.Add("\"rescode\":" + Rescode.ToJson());
			// Expects UserDeckList to be set; each entry is written by its own ToJson and joined
			// with commas inside brackets, so an empty list gives [].
			builder.Add("\"user_deck_list\":[" + string.Join(",", UserDeckList.Select((i) => i.ToJson()).ToArray()) + "]");
            return "{" + string.Join(",", builder.ToArray()) + "}";
        }

        public static GetSupportDeckResponse Parse(string json)
        {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }

        public static GetSupportDeckResponse Parse(LitJson.JsonData jsonData)
        {
            return jsonData.Create((GetSupportDeckResponse)null);
        }
    }
}
