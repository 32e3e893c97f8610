/*
 * Holds the reply to a normal deck update, a result code plus the updated user deck list, and
 * converts between JSON and this object via Parse and ToString.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson.CalreTo;
using System.Linq;

namespace CalreTo.LordeNo
{
	/// <summary>
	/// デッキ更新用レスポンスクラス
	/// </summary> 
	public class UpdateDeckResponse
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
	        // UserDeckList has to be non-null here; each container writes itself and the results
	        // are joined inside brackets.
	        builder.Add("\"user_deck_list\":[" + string.Join(",", UserDeckList.Select((i) => i.ToJson()).ToArray()) + "]");
	        return "{" + string.Join(",", builder.ToArray()) + "}";
	    }

	    public static UpdateDeckResponse Parse(string json)
	    {
	        return Parse(LitJson.JsonMapper.ToObject(json));
	    }

	    public static UpdateDeckResponse Parse(LitJson.JsonData jsonData)
	    {
	        return jsonData.Create((UpdateDeckResponse)null);
	    }
	}
}
