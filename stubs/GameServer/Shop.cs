// Stand-in of the game server: Shop.
namespace GameServer
{
	public static partial class Handlers
	{
		static void RegisterShop() { }
	}
}
