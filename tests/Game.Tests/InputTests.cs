// The example's input as a player gives it (Program.Command): touches of the screen and drags over frames (the engine's
// touch 0, which NGUI's UICamera turns into presses, drags and clicks of what lies under it), the back key, taps by path
// and index, and a quit; each through the game's own code to what it computes.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class InputTests
{
	// A new player taps through the title, the terms and the first story into the tutorial battle, whose first page is
	// shown; then the test runs.
	static void InTutorialBattle(Action test)
	{
		Host.End();
		try {
			Program.Start(Program.StartServer(), Path.Combine(Path.GetTempPath(), "input-" + Guid.NewGuid().ToString("N")));
			Assert.True(MyPageTests.Run(() => Program.Find("TitleBG") != null, 900));
			// From the title on, frames don't wait for real time (but do while a request is in flight).
			Host.RealTime = false;
			// Each tap is given again every half second until the next screen shows what it waits for.
			foreach (var (tap, next) in new[] { ("TitleBG", "ConsentYes"), ("ConsentYes", "StoryNextButton"), ("StoryNextButton", "戦うって、どうすればいいんだよ……！？") }) {
				Assert.True(MyPageTests.Run(() => (Time.frameCount % 15 != 0 || Program.Command("tap " + tap)) && Program.Find(next) != null, 10000), tap);
			}
			test();
		} finally {
			Host.End();
		}
	}

	// The tutorial battle's pages wait for a touch of the screen (touch 0 beginning) to show their next line.
	[Fact]
	public void ATouchOfTheScreenTurnsTheTutorialBattlesPage()
	{
		InTutorialBattle(() => {
			Program.Command("touch 100 100");
			Assert.True(MyPageTests.Run(() => Host.FindActive("mMsgLabel0").GetComponent<UILabel>().text.StartsWith("あなたは召喚した英雄に命令を出してください。"), 5));
		});
	}
}
