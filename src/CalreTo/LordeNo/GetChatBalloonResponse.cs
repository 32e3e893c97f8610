using System.Linq;
using System.Collections.Generic;
using LitJson;

namespace CalreTo.LordeNo
{
	/**
	* <summary>
	* チャット風バルーンコンテナコンテナリスト
	* </summary>
	*/
	public class GetChatBalloonResponse
	{
		/// <summary>
		/// チャット風バルーンコンテナリスト
		/// </summary>
		public List<LitJson.CalreTo.ChatBalloonContainer> Balloon { get; set; }

		/// <summary>
		/// 文字列化
		/// </summary>
		public override string ToString()
		{
			// Builds the JSON by hand around each balloon's own JSON; a null Balloon list throws
			// here, while an empty one yields "balloon":[].
			string[] temp = new string[] {
				"\"balloon\":[" + string.Join(",", Balloon.Select(i => i.ToJson()).ToArray()) + "]",
			};
			return "{" + string.Join(",", temp) + "}";
		}

		/// <summary>
		/// 解析
		/// </summary>
		/// <param name='json'>JSON文字列</param>
		public static GetChatBalloonResponse Parse(string json)
		{
			return Parse(JsonMapper.ToObject(json));
		}

		/// <summary>
		/// 解析
		/// </summary>
		/// <param name='jsonData'>JSONデータ</param>
		public static GetChatBalloonResponse Parse(JsonData jsonData)
		{
			// The typed null only picks the overload and the target type for the generic create.
			return JsonExtensions.Create(jsonData, (GetChatBalloonResponse)null);
		}
	}
}
