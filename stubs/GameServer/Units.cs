// Stand-in of the game server: the player's units.
namespace GameServer
{
	public static partial class Handlers
	{
		static void RegisterUnits() { }
	}
}
