// The start as the example does the host's part, without standard input: the game server stand-in on a free loopback
// port, the example's scene table, scene 0, then frames until the flow has got where it should.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
	readonly List<string> scenes = new List<string>();

	// Frames until the condition holds (at most limit frames), noting the scenes passed through.
	bool Run(Func<bool> until, int limit)
	{
		for (int i = 0; i < limit; i++) {
			Host.Frame();
			string name = SceneManager.GetActiveScene().name;
			if (scenes.Count == 0 || scenes[scenes.Count - 1] != name) scenes.Add(name);
			if (until()) return true;
		}
		return false;
	}

	static ServerConnect Connect()
	{
		return Host.FindActive("ServerConnect")?.GetComponent<ServerConnect>();
	}

	// One start for the process: scene 0 makes the objects kept from start-up on, once, as on the device.
	[Fact]
	public void TheTitleAsksTheServerAndATapTakesANewPlayerToTheTutorial()
	{
		Program.Start(Program.StartServer(), Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N")));
		Assert.True(Run(() => Connect() != null && Connect().isCheckClient(), 900), string.Join(" > ", scenes));
		Assert.Equal(new[] { "StartUp", "Title" }, scenes);
		Assert.True(Run(() => Host.FindActive("TitleBG") != null, 30));

		Assert.True(UICamera.Tap(Host.FindActive("TitleBG")));
		Assert.True(Run(() => scenes.Contains("Tutorial"), 900), string.Join(" > ", scenes));
	}
}
