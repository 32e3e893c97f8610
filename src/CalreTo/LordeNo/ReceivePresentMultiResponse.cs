/*
 * Holds the result of a present-receive request: response code, error message, per-present
 * results, the received present entries and user base data. Parse builds an instance from a JSON
 * string or from an already parsed LitJson JsonData. The string overload converts its input and
 * then delegates to the JsonData overload. ToString rebuilds a JSON object from the properties,
 * serializing each list element with its own ToJson. It dereferences all three lists, so each must
 * be non-null before it is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson.CalreTo;



namespace CalreTo.LordeNo
{
    /// <summary>
    /// プレゼント受け取りレスポンス
    /// </summary>
    public class ReceivePresentMultiResponse
    {
        #region プロパティ

        /// <summary>
        /// レスポンスコード
        /// </summary>
        public int Rescode { get; set; }

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        public string ErrorMsg { get; set; }

        /// <summary>
        /// プレゼントリスト
        /// </summary>
        public List<ReceiveContentsResultContainer> RecvList { get; set; }

        /// <summary>
        /// 受け取ったプレゼントの情報
        /// </summary>
        public List<PresentContainer> PresentList { get; set; }

        /// <summary>
        /// ベース情報
        /// </summary>
        public List<UserBaseContainer> UserBase { get; set; }

        #endregion プロパティ

        /// <summary>
        /// 文字列出力
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            //jsonフォーマットに当てはめ直して
            string[] ary = {
					"\"rescode\":" + Rescode.ToJson(),
					"\"error_msg\":" + ErrorMsg.ToJson(),
					"\"recv_list\":[" + String.Join(",", RecvList.Select(i => i.ToJson()).ToArray()) + "]",
                    "\"present_list\":[" + String.Join(",", PresentList.Select(i => i.ToJson()).ToArray()) + "]",
                    "\"user_base\":[" + String.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]",
			};
            //返します
            return "{" + String.Join(",", ary) + "}";
        }

        /// <summary>
        /// パースの窓口１  get.api用
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public static ReceivePresentMultiResponse Parse(string json)
        {
            // The text is first turned into a JsonData tree and handed to the other overload, so
            // both entry points share one mapping path.
            return Parse(LitJson.JsonMapper.ToObject(json));
        }

        /// <summary>
        /// パースの窓口２  get.api用
        /// </summary>
        /// <param name="jsonData"></param>
        /// <returns></returns>
        public static ReceivePresentMultiResponse Parse(LitJson.JsonData jsonData)
        {
            // The JSON fields are mapped onto the properties by the Create extension from the
            // imported namespace; this method adds only the target type and a null second
            // argument.
            return jsonData.Create<ReceivePresentMultiResponse>(null);
        }
    }
}
