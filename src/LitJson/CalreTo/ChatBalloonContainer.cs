using LitJson;

namespace LitJson.CalreTo
{
	/// <summary>
	/// One chat balloon entry as mapped by LitJson; field names are the JSON keys.
	/// </summary>
	public class ChatBalloonContainer
	{
		/**
		* <summary>
		* Inchikiが喋る言葉,等
		* </summary>
		*/
		public	string		name;
		/**
		* <summary>
		* 出力するメッセージ
		* </summary>
		*/
		public	string		message;
		/**
		* <summary>
		* 表示開始するときの日付
		* </summary>
		*/
		public	string		date;
		/**
		* <summary>
		* どこの画面のみ写す情報か
		* 	[ 1=全て ]
		* 	[ 2=? ]
		* </summary>
		*/
		public	int		type;

		public string ToJson()
		{
			// Serializes every public field, so adding a public field changes the output JSON.
			return JsonMapper.ToJson(this);
		}
	}
}
