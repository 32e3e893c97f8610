namespace LitJson.CalreTo
{
	/// <summary>
	/// おてつだい.
	/// </summary>
	public class RaidFriendContainer
	{
		/// <summary>
		/// ユーザID.
		/// </summary>
		public long user_id;

		/// <summary>
		/// ユーザ.
		/// </summary>
		public string name;

		/// <summary>
		/// おてつだい、ダメージ量.
		/// </summary>
		public int damage;

		public RaidFriendContainer()
		{
		}

		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}
