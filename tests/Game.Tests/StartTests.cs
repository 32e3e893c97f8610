// The start as the example does the host's part, without standard input: the game server stand-in on a free loopback
// port, the example's scene table, scene 0, then frames until the flow has got where it should.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : IDisposable
{
	readonly List<string> scenes = new List<string>();

	// Each test starts the game afresh; the app ends after it.
	public void Dispose()
	{
		Host.End();
	}

	// Frames until the condition holds (at most limit frames), noting the scenes passed through.
	bool Run(Func<bool> until, int limit)
	{
		for (int i = 0; i < limit; i++) {
			Host.Frame();
			if (!Host.RealTime) Thread.Sleep(1);
			string name = SceneManager.GetActiveScene().name;
			if (scenes.Count == 0 || scenes[scenes.Count - 1] != name) scenes.Add(name);
			if (until()) return true;
		}
		return false;
	}

	// A new player goes through the tutorial as a player does, tapping what each screen waits for until the next one is
	// shown: the title, the terms, the stories, the battle (its tutorial skipped), the starting units (the account is
	// registered, its key kept), the name; then the login takes the player to MyPage. Once the title is shown, frames
	// don't wait for real time (but still do while a request is in flight, so the game's network waits stay real).
	[Fact]
	public void ANewPlayersTutorialEndsLoggedInOnMyPage()
	{
		Program.Start(Program.StartServer(), Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N")));
		var steps = new (string tap, string next)[] {
			("TitleBG", "ConsentYes"), ("ConsentYes", "ConfirmationYes"), ("ConfirmationYes", "StoryNextButton"),
			("StoryNextButton", "戦うって、どうすればいいんだよ……！？"),
			("mSkipBtn", "StoryNextButton"), ("StoryNextButton", "DecisionButton"), ("DecisionButton", "tx_c1_btn_ok"),
			("tx_c1_btn_ok", "StoryNextButton"), ("StoryNextButton", "NameInput"), ("NameInput", "Enter"), ("Enter", "Button_Yes"),
			("Button_Yes", "MyPage"),
		};
		Assert.True(Run(() => Program.Find("TitleBG") != null, 900), string.Join(" > ", scenes));
		Host.RealTime = false;
		foreach (var (tap, next) in steps) {
			string command = tap == "NameInput" ? "type NameInput ユウキ" : "tap " + tap;
			Assert.True(Run(() => (Time.frameCount % 15 != 0 || Program.Command(command)) && (SceneManager.GetActiveScene().name == next || Program.Find(next) != null), 10000), command + ": " + string.Join(" > ", scenes) + "\n" + Program.Screen());
		}
		Assert.Equal(new[] { "Tutorial_SelectUnit", "Tutorial", "Story", "Tutorial", "Tutorial_NameEntry", "Tutorial", "Tutorial_Login", "MyPage" }, scenes.Skip(scenes.IndexOf("Tutorial_SelectUnit")));
		Assert.NotEqual("", PlayerPrefs.GetString("pkey", ""));
	}
}
