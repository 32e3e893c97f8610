using LitJson;
using CalreTo.LordeNo;

namespace LitJson.CalreTo
{
	/// <summary>
	/// [顧客参照]ユーザー経験値テーブル.
	/// </summary>
	public class DbResUserExpTable
	{
		/// <summary>
		/// 顧客ID.
		/// </summary>
		public int id;
		/// <summary>
		/// 魔力上限.
		/// </summary>
		public int hpmax;
		/// <summary>
		/// 顧客LV.
		/// </summary>
		public int lv;
		/// <summary>
		/// 次のレベルまで.
		/// </summary>
		public int next;
		/// <summary>
		/// 累計経験値.
		/// </summary>
		public int total;
		
		/// <summary>
		/// JSONフォーマットに変換.
		/// </summary>
		public string ToJson()
		{
		    string jsonStr = "";
		
		    jsonStr += "{";
		    jsonStr += "\"total\":"+JsonExtensions.ToJson(this.total);
		    jsonStr += ",\"id\":"+JsonExtensions.ToJson(this.id);
		    jsonStr += ",\"hpmax\":"+JsonExtensions.ToJson(this.hpmax);
		    jsonStr += ",\"lv\":"+JsonExtensions.ToJson(this.lv);
		    jsonStr += ",\"next\":"+JsonExtensions.ToJson(this.next);
		    jsonStr += "}";
		
		    return jsonStr;
		}
	}
}
