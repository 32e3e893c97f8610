/*
 * Same shape as UserListContainer; ToJson writes every inherited public field as JSON.
 */
namespace LitJson.CalreTo
{
	public class ClanScoutUserListContainer : UserListContainer
	{
		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}
