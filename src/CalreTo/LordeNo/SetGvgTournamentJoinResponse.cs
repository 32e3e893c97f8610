/*
 * Models the server's reply to a clan GvG tournament entry, which carries only a result code. It
 * can be built from a JSON string or from an already parsed LitJson document, and ToString writes
 * it back as a one-key JSON object.
 */
using System.Linq;
using CalreTo;

namespace CalreTo.LordeNo
{
    /// <summary>
    /// クランGvG大会エントリー レスポンス
    /// </summary>
    public class SetGvgTournamentJoinResponse
    {

        public SetGvgTournamentJoinResponse()
        {
        }

        public int Rescode { get; set; }
        
         /// <summary>
        /// ToStringの出力結果確認用
        /// </summary>
        /// <returns>レスポンスのJSON表現</returns>
        public override string ToString()
        {
            // A list joined with commas keeps the same shape as responses with more fields; with a
            // single entry the join adds no comma.
            var list = new[]{
                 "\"rescode\":" + Rescode.ToJson()
                 }.ToList();
            return "{" + string.Join(",", list.ToArray()) + "}";
        }

        /// <summary>
        /// JSON文字列から解析してインスタンスを生成する
        /// </summary>
        /// <param name="json">クランGvG大会エントリー のレスポンス</param>
        /// <returns>クランGvG大会エントリー のレスポンスのインスタンス</returns>
        public static SetGvgTournamentJoinResponse Parse(string json)
        {
            return Parse(LitJson.JsonMapper.ToObject(json));
        }
        /// <summary>
        /// JSONドキュメントから解析してインスタンスを生成する
        /// </summary>
        /// <param name="jsonData">クランGvG大会エントリー のレスポンス</param>
        /// <returns>クランGvG大会エントリー のレスポンスのインスタンス</returns>
        public static SetGvgTournamentJoinResponse Parse(LitJson.JsonData jsonData)
        {
            // The null is cast only so that its static type tells the Create extension which
            // response type to build.
            return jsonData.Create((SetGvgTournamentJoinResponse)null);
        }
    }
}
