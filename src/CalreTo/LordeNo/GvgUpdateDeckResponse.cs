/*
 * Holds the reply to a guild-battle deck update, a result code plus the user deck list, and
 * converts it between JSON and an object through Parse and ToString.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson.CalreTo;
using System.Linq;

namespace CalreTo.LordeNo
{
    /// <summary>
    /// ギルドバトルデッキ更新レスポンスクラス
    /// </summary> 
    public class GvgUpdateDeckResponse
	{

		/// <summary>
		/// リザルトコードを取得、設定
		/// </summary>
		public int Rescode {get;set;}

		/// <summary>    
		/// デッキ情報を取得、設定
		/// </summary> 
		public List<UserDeckContainer> UserDeckList {get;set;}

	    public override string ToString()
	    {
	        var builder = new System.Collections.Generic.List<string>();
	        builder.Add("\"rescode\":" + Rescode.ToJson());
	        // Each deck container serializes itself and the pieces are joined with commas inside
	        // brackets, so two decks give [a,b].
	        builder.Add("\"user_deck_list\":[" + string.Join(",", UserDeckList.Select((i) => i.ToJson()).ToArray()) + "]");
	        return "{" + string.Join(",", builder.ToArray()) + "}";
	    }

	    public static GvgUpdateDeckResponse Parse(string json)
	    {
	        return Parse(LitJson.JsonMapper.ToObject(json));
	    }

	    public static GvgUpdateDeckResponse Parse(LitJson.JsonData jsonData)
	    {
	        return jsonData.Create((GvgUpdateDeckResponse)null);
	    }
	}
}
