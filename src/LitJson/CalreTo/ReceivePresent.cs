/*
 * Defines the container for one received present's outcome and a response wrapper that lists such
 * containers. ReceiveContentsResultContainer is a plain field bag covering gained currencies,
 * stamina, experience, tickets and bonuses, the level before and after, an unlocked quest, and
 * gained cards, abilities, item and badge. Its ToJson serializes it through JsonMapper.
 * ReceivePresentResponse holds the response code, the error message and the result, present and
 * user-base lists. It parses from a JSON string or JsonData and rebuilds JSON in ToString. That
 * ToString calls ToJson on every RecvList element and needs all three lists to be non-null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson.CalreTo;


namespace LitJson.CalreTo
{
    public class ReceiveContentsResultContainer
    {
        public int rescode;                         // レスポンスコード
        public int get_money;                       // 獲得したジャール
        public int get_orb;                         // 獲得したオーブ
        public int get_juel;                        // 獲得したジュエル
        public int get_medal;                       // 獲得したメダル
        public int get_ap;                          // 獲得したスタミナ
        public int get_exp;                         // 獲得した経験値
        public int get_fp;                          // 獲得した絆ポイント
        public int get_duel_ticket;                 // 獲得した必争デュエルチケット
        public int get_tower_ticket;                // 獲得したソロデュエルチケット
        public int before_lv;                       // 経験値受け取り前のレベル
        public int after_lv;                        // 経験値受け取り後のレベル
        public int get_unlock_qid;                  // 獲得したスカウトクエスト
        /// <summary>
        /// Kept as an int flag rather than a bool, alongside before_lv and after_lv.
        /// </summary>
        public int is_level_up;                     // レベルアップフラグ
        public int bonus_money;                     // ボーナスジャール
        public int bonus_orb;                       // ボーナスオーブ
        public UserDetailCardContainer[] get_cards;      // 獲得したカード情報
        public AbilityContainer[] get_ability;           // 獲得したアビリティ情報

        // 消費アイテム(うたの契約書)
        public UserItemContainer get_item;

        // オーブ箱バッジ
        public UserBadgeContainer get_badge;

        /// <summary>
        /// コンテナをjson文字列に変換
        /// </summary>
        /// <returns></returns>
        public string ToJson()
        {
            // JsonMapper serializes the public fields, so a field added here also appears in each
            // response's recv_list output.
            return JsonMapper.ToJson(this);
        }
    }
}




namespace CalreTo.LordeNo
{
    /// <summary>
    /// プレゼント受け取りレスポンス
    /// </summary>
    public class ReceivePresentResponse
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
        public static ReceivePresentResponse Parse(string json)
        {
            // The string is parsed into a JsonData tree and passed on, so both overloads share one
            // mapping path.
            return Parse(LitJson.JsonMapper.ToObject(json));
        }

        /// <summary>
        /// パースの窓口２  get.api用
        /// </summary>
        /// <param name="jsonData"></param>
        /// <returns></returns>
        public static ReceivePresentResponse Parse(LitJson.JsonData jsonData)
        {
            // Property mapping is left entirely to the Create extension, called with a null second
            // argument.
            return jsonData.Create<ReceivePresentResponse>(null);
        }
    }

}
