/*
 * Adds guild-battle map attack fields to UserListContainer for LitJson mapping; chat_id keys the
 * help-answer state.
 */
namespace LitJson.CalreTo
{
	public class GvgMapAttackContainer : UserListContainer
	{
		public long map_id;
		public long element_id;
		public long clan_id;
		public int action;
		public int state;
		public string date;
		public long chat_id;
		//応援機能
		public int is_supported;


		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}
