/*
 * JsonMapper serializes the runtime type, so inherited UserListContainer fields are included too.
 */
namespace LitJson.CalreTo
{
	public class ClanRecruitUserListContainer : UserListContainer
	{
		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}
