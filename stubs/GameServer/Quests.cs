// Stand-in of the game server: Quests.
namespace GameServer
{
	public static partial class Handlers
	{
		static void RegisterQuests() { }
	}
}
