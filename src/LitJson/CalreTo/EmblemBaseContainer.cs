/*
 * Holds one emblem record for the acquired-emblem list and writes it as a JSON object. Only the
 * scalar fields are written; the two arrays are left out of the output.
 */
using System;
using System.Linq;
using LitJson;
using CalreTo.LordeNo;

namespace LitJson.CalreTo
{
	/* 刻印獲得一覧で使う刻印情報 */
	public class EmblemBaseContainer
	{
		public int emblem_id;		// 刻印ID
		public string name;			// 名前
		public string summary;		// 説明文
		public string hint;			// 刻印入手ヒント
		public int level;			// レベル
		public int exp;				// 経験値
		public int next_exp;		// 所持しているキャラのカード経験値
		public int is_new;			// なんか未所持の物に対して.etc
		public float [] effect_value_type;		// 補正値
		public long[] effect_limit_type;		// 補正タイプ
		
		/// <summary>
		/// Keys mirror the field names. summary and hint use the ToJson overload that takes an
		/// extra argument, while the other fields use the plain overload.
		/// </summary>
		public string ToJson()
		{
			var list = new String[]
			{
				"\"emblem_id\":" + this.emblem_id.ToJson(),
				"\"name\":" + this.name.ToJson(),
				"\"summary\":" + this.summary.ToJson(""),
				"\"hint\":" + this.hint.ToJson(""),
				"\"level\":" + this.level.ToJson(),
				"\"exp\":" + this.exp.ToJson(),
				"\"next_exp\":" + this.next_exp.ToJson(),
				"\"is_new\":" + this.is_new.ToJson()
			};
			return "{" + String.Join(",", list) + "}";
		}
	}
}
