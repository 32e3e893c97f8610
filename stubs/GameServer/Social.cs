// Stand-in of the game server: Social.
namespace GameServer
{
	public static partial class Handlers
	{
		static void RegisterSocial() { }
	}
}
