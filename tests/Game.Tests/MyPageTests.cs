// A returning player's MyPage as the start example runs it: the game server stand-in in this process knows the player,
// the run directory holds the player's account key, the title logs in and MyPage opens; a page is then opened through
// MyPageTransControl.Trans and shows what the server answered. The run starts afresh and ends (Host.End), whichever
// test ran before or runs after.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class MyPageTests
{
	// The game's statics outlive Host.End: they are read as a new process has them before the first test, and each start
	// (Program.Start) puts them back. The tests run the game's frames on a thread of the pool, busy all through them: on a
	// machine (or a share of one) of few cores the pool's few threads would leave the game's workers, its requests and the
	// server stand-in's calls waiting for new ones, which the pool adds slowly. It keeps as many ready as on 16 cores.
	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void ReadStatics()
	{
		Program.ReadStatics();
		System.Threading.ThreadPool.GetMinThreads(out int workers, out int io);
		System.Threading.ThreadPool.SetMinThreads(Math.Max(workers, 16), io);
	}

	// Frames until the condition holds, at most limit of them that wait for no answer: a frame with a request in flight
	// (which keeps real time, however slow the machine is) doesn't count. An answer that never comes ends by the game's own
	// timeout.
	internal static bool Run(Func<bool> until, int limit)
	{
		for (int i = 0; i < limit; i++) {
			bool waiting = Host.RequestInFlight;
			Host.Frame();
			if (until()) return true;
			if (waiting || Host.RequestInFlight) i--;
		}
		return false;
	}

	internal static bool Shows(string name, string text)
	{
		return Host.ActiveObjects().Exists(go => go.name == name && go.GetComponent<UILabel>()?.text == text);
	}

	// The player (seeded with one unit by the test's call before the title logs in) reaches MyPage; then the test runs. The
	// device's preferences beside the account key, if given, are set before the start.
	internal static void OnMyPage(Action<GameServer.State, GameServer.User> seed, Action test, Action device = null)
	{
		string server = Program.StartServer();
		GameServer.State state = GameServer.Program.State;
		GameServer.User player = state.NewUser(new List<int> { 1001 }, "Player");
		seed(state, player);
		Host.End();
		try {
			Program.Start(server, Path.Combine(Path.GetTempPath(), "mypage-" + Guid.NewGuid().ToString("N")));
			PlayerPrefs.SetString("pkey", player.AccountId);
			device?.Invoke();
			Assert.True(Run(() => Host.FindActive("TitleBG") != null && Host.FindActive("ServerConnect").GetComponent<ServerConnect>().isCheckClient(), 900));
			Assert.True(UICamera.Tap(Host.FindActive("TitleBG")));
			Assert.True(Run(() => MainMenu.GetInstance() != null && MainMenu.GetInstance().isBackAction, 1500));
			test();
		} finally {
			Host.End();
		}
	}
}
