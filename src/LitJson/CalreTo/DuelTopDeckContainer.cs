using LitJson;

namespace LitJson.CalreTo
{
	/// <summary>
	/// 対戦中デッキ ユーザー所有データコンテナクラス
	/// </summary>
	public class DuelTopDeckContainer
	{
		/// <summary>
		/// ユーザーID
		/// </summary>
		public long user_id;
		
		/// <summary>
		/// デッキID 0-5
		/// </summary>
		public int deck_id;
		
		/// <summary>
		/// 並び順
		/// </summary>
		public int pos;
		
		/// <summary>
		/// ユーザーカードID
		/// </summary>
		public long user_card_id;
		
		/// <summary>
		/// デッキが有効かどうか
		/// </summary>
		public int is_active;
		
		/// <summary>
		/// ユーザーカードデータ
		/// </summary>
		public UserDetailCardContainer card;
		

		/// <summary>
		/// JSON化
		/// </summary>
		/// <returns>JSON</returns>
		public string ToJson()
		{
			// The nested card is serialised inside this object's JSON.
			return JsonMapper.ToJson(this);
		}
	}
}
