/*
 * Holds the server's reply to a duel attack-deck update, which carries only a result code; Parse
 * maps JSON text or a parsed tree onto an instance and ToString writes it back as a JSON object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace CalreTo.LordeNo
{
	/// <summary>
	/// デュエルデッキ更新（攻撃）用レスポンスクラス
	/// </summary> 
	public class DuelUpdateDeckAttackResponse
	{

		/// <summary>
		/// リザルトコードを取得、設定
		/// </summary>
		public int Rescode {get;set;}

	    public override string ToString()
	    {
	        var builder = new System.Collections.Generic.List<string>();
	        builder.Add("\"rescode\":" + Rescode.ToJson());
	        return "{" + string.Join(",", builder.ToArray()) + "}";
	    }

	    public static DuelUpdateDeckAttackResponse Parse(string json)
	    {
	        return Parse(LitJson.JsonMapper.ToObject(json));
	    }

	    public static DuelUpdateDeckAttackResponse Parse(LitJson.JsonData jsonData)
	    {
	        // Create receives a null typed as this class, which only picks the type to build.
	        return jsonData.Create((DuelUpdateDeckAttackResponse)null);
	    }
	}
}
