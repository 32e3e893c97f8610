/*
 * Two JSON containers that each add a user_name string to UserBattleCardContainer and serialize
 * the whole object with LitJson's JsonMapper.ToJson.
 */
namespace LitJson.CalreTo
{
	public class ClanMemberBattleCardContainer : UserBattleCardContainer
	{
		public string user_name;
		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
	
	public class HelpMemberBattleCardContainer : UserBattleCardContainer
	{
		public string user_name;
		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}
