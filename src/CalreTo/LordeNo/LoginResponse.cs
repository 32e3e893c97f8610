using System.Collections.Generic;
using System.Linq;

using LitJson;
using System.IO;
using LitJson.CalreTo;
using CalreTo.LordeNo;

namespace CalreTo.LordeNo
{
	/// <summary>
	/// [LordeNo]ログイン処理の結果.
	/// </summary>
	public class LoginResponse
	{
		/// <summary>
		/// Values of Rescode: 1 and 3 reject the account (ServerConnect shows the same popup for both).
		/// </summary>
		public enum ResultCode
		{
			NO_ERROR = 0,
			INVALID_ACCOUNTID = 1,
			INVALID_ACCOUNT = 3,
		}

		/// <summary>
		/// 応答結果.
		/// </summary>
		public int Rescode { get; set; }
		/// <summary>
		/// 最も支援したユーザー.
		/// </summary>
		public string BestSupportUserName { get; set; }
		/// <summary>
		/// 支援受けた数.
		/// </summary>
		public int SupportCount { get; set; }
		/// <summary>
		/// 支援を受けた人から得たフレンドポイント.
		/// </summary>
		public int SupportFp { get; set; }
		/// <summary>
		/// 会話データ.
		/// </summary>
		public List<LoginDataContainer> FirstLoginData { get; set; }
		/// <summary>
		/// レベルテーブル.
		/// </summary>
		public List<DbResCardExpTable> ExpTbl { get; set; }
		/// <summary>
		/// レベルテーブル(ユーザー)
		/// </summary>
		public List<DbResUserExpTable> UserExpTbl { get; set; }
		/// <summary>
		/// ノベルチャート用のキャラクター情報.
		/// </summary>
		public List<DbResNovelChar> NovelChar { get; set; }
		/// <summary>
		/// 最後に登場したチャットルームID.
		/// </summary>
		public long ChatRoomId { get; set; }
		/// <summary>
		/// 最後に登場したチャットルームタイプ.
		/// </summary>
		public int ChatRoomType { get; set; }
		/// <summary>
		/// 最後に登場したチャットルーム名.
		/// </summary>
		public string ChatRoomName { get; set; }
		/// <summary>
		/// ユーザー設定情報.
		/// </summary>
		public List<UserSettingContainer> UserSetting { get; set; }
		/// <summary>
		/// 訪問した場所リスト
		/// </summary>
		public List<string> VisitedList { get; set; }

		/// <summary>
		/// JSONフォーマットに変換.
		/// </summary>
		public override string ToString()
		{
			string[] _params = {
				"\"rescode\":" + JsonExtensions.ToJson(this.Rescode),
				"\"best_support_user_name\":" + JsonExtensions.ToJson(this.BestSupportUserName),
				"\"support_count\":" + JsonExtensions.ToJson(this.SupportCount),
				"\"support_fp\":" + JsonExtensions.ToJson(this.SupportFp),
				"\"first_login_data\":[" + string.Join(",",this.FirstLoginData.Select(i => i.ToJson()).ToArray()) + "]",
				"\"exp_tbl\":[" + string.Join(",",this.ExpTbl.Select(i => i.ToJson()).ToArray()) + "]",
				"\"user_exp_tbl\":[" + string.Join(",",this.UserExpTbl.Select(i => i.ToJson()).ToArray()) + "]",
				"\"novel_char\":[" + string.Join(",",this.NovelChar.Select(i => i.ToJson()).ToArray()) + "]",
				"\"chat_room_id\":" + JsonExtensions.ToJson(this.ChatRoomId.ToString()),
				"\"chat_room_type\":" + JsonExtensions.ToJson(this.ChatRoomType),
				"\"chat_room_name\":" + JsonExtensions.ToJson(this.ChatRoomName),
				"\"user_setting\":[" + string.Join(",",this.UserSetting.Select(i => i.ToJson()).ToArray()) + "]",
				"\"visited_list\":[" + string.Join(",",this.VisitedList.Select(i => JsonExtensions.ToJson(i)).ToArray()) + "]",
			};
			return "{" + string.Join(",", _params) + "}";
		}
		/// <summary>
		/// JSONをパース.
		/// </summary>
		/// <param name="json">パースするJSON.</param>
		public static LoginResponse Parse(string json)
		{
			JsonData jsonData = JsonMapper.ToObject(json);
			return LoginResponse.Parse(jsonData);
		}
		/// <summary>
		/// jsonDataをパース.
		/// </summary>
		/// <param name="jsonData">パースするJSONData.</param>
		public static LoginResponse Parse(JsonData jsonData)
		{
			return JsonExtensions.Create(jsonData, (LoginResponse)null);
		}
	}
}
