namespace LitJson.CalreTo
{
	public class ClanRecruitUserListContainer
	{
		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}
