/*
 * Extends UserListContainer with a display point, a friend flag as an int, an SP bonus and the
 * leader skill name and summary. It serializes the object to JSON.
 */
using System;

namespace LitJson.CalreTo
{
	[Serializable()]
	public class GvgSupportUserListContainer : UserListContainer
	{
		// サポートポイント（表示用の数字）
		public int	point;

		// フレンドのサポートかどうか
		public int	is_friend;
		
		// SPボーナス
		public int sp;
		
		// リーダースキル名
		public string leader_skill_name;
		
		// リーダースキル説明(短縮済み)
		public string leader_skill_summary;

		public string ToJson()
		{
            return JsonMapper.ToJson(this);
		}
	}
}
