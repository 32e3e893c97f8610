namespace LitJson.CalreTo
{
	public class ClanScoutUserListContainer
	{
		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}
