/*
 * Holds the reply to a tower attack-deck update: a result code and a list of tower deck containers
 * under the key deck_list. Parse builds an instance from JSON text or a parsed tree, and ToString
 * writes the two fields back out.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson.CalreTo;
using System.Linq;

namespace CalreTo.LordeNo
{
    /// <summary>
    /// 塔デッキ更新（攻撃）用レスポンスクラス
    /// </summary> 
    public class SetTowerDeckAttackResponse
    {

        /// <summary>
        /// リザルトコードを取得、設定
        /// </summary>
        public int Rescode { get; set; }

        /// <summary>    
        /// デッキ情報を取得、設定
        /// </summary> 
        public List<TowerDeckContainer> DeckList { get; set; }

        public override string ToString()
        {
            var builder = new System.Collections.Generic.List<string>();
            builder.Add("\"rescode\":" + Rescode.ToJson());
            // The key here is deck_list rather than user_deck_list, and an empty list gives
            // "deck_list":[].
            builder.Add("\"deck_list\":[" + string.Join(",", DeckList.Select((i) => i.ToJson()).ToArray()) + "]");
            return "{" + string.Join(",", builder.ToArray()) + "}";
        }

        public static SetTowerDeckAttackResponse Parse(string json)
        {
            // The string overload only parses text into a tree and defers to the tree overload.
            return Parse(LitJson.JsonMapper.ToObject(json));
        }

        public static SetTowerDeckAttackResponse Parse(LitJson.JsonData jsonData)
        {
            return jsonData.Create((SetTowerDeckAttackResponse)null);
        }
    }
}
