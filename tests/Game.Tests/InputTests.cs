// The example's input as a player gives it (Program.Command): touches of the screen and drags over frames (the engine's
// touch 0, which NGUI's UICamera turns into presses, drags and clicks of what lies under it), the back key, taps by path
// and index, and a quit; each through the game's own code to what it computes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class InputTests
{
	// A new player's title (the game started afresh, its touch target shown); then the test runs, and the app ends.
	static void OnTitle(Action test)
	{
		Host.End();
		try {
			Program.Start(Program.StartServer(), Path.Combine(Path.GetTempPath(), "input-" + Guid.NewGuid().ToString("N")));
			Assert.True(MyPageTests.Run(() => Program.Find("TitleBG") != null, 900));
			test();
		} finally {
			Host.End();
		}
	}

	// A new player taps through the title, the terms and the first story into the tutorial battle, whose first page is
	// shown; then the test runs.
	static void InTutorialBattle(Action test)
	{
		OnTitle(() => {
			// From the title on, frames don't wait for real time (but do while a request is in flight). Each tap is given
			// again every half second until the next screen shows what it waits for.
			Host.RealTime = false;
			foreach (var (tap, next) in new[] { ("TitleBG", "ConsentYes"), ("ConsentYes", "ConfirmationYes"), ("ConfirmationYes", "StoryNextButton"), ("StoryNextButton", "戦うって、どうすればいいんだよ……！？") }) {
				Assert.True(MyPageTests.Run(() => (Time.frameCount % 15 != 0 || Program.Command("tap " + tap)) && Program.Find(next) != null, 10000), tap);
			}
			test();
		});
	}

	// The tutorial battle's pages wait for a touch of the screen (touch 0 beginning) to show their next line.
	[Fact]
	public void ATouchOfTheScreenTurnsTheTutorialBattlesPage()
	{
		InTutorialBattle(() => {
			Program.Command("touch 100 100");
			Assert.True(MyPageTests.Run(() => Host.FindActive("mMsgLabel0").GetComponent<UILabel>().text.StartsWith("あなたは召喚した英雄に命令を出してください。"), 5));
			// The battle's counts show their digits (the enemies' count).
			var enemies = Host.FindActive("mEnemyScoreManager").GetComponent<ScoreManager>();
			Assert.Equal((enemies.GetScore() % 10).ToString(), enemies.mVal4Obj.GetComponent<UISprite>()?.spriteName);
		});
	}

	// The back key closes the web view that the title's news button opened (TitleRoot's back key action).
	[Fact]
	public void TheBackKeyClosesTheTitlesWebView()
	{
		OnTitle(() => {
			Program.Command("tap InformationButton");
			Assert.NotNull(Host.FindActive("WebViewPopup(Clone)"));
			Program.Command("back");
			Assert.True(MyPageTests.Run(() => Host.FindActive("WebViewPopup(Clone)") == null, 5));
		});
	}

	// A quit ends the app as quitting it does: the next start from the same run directory shows the player's ID on the
	// title. The device has kept the player's name (as the tutorial's name entry leaves it), so the home's call (GetMyPage)
	// keeps the ID in the preferences without saving them.
	[Fact]
	public void AfterAQuitTheNextStartShowsThePlayersIdOnTheTitle()
	{
		MyPageTests.OnMyPage((state, player) => { }, () => {
			PlayerPrefs.SetString("userName", "Player");
			PlayerPrefs.Save();
			Assert.True(MyPageTests.Run(() => PlayerPrefs.GetString("dispID") != "", 300));
			string id = PlayerPrefs.GetString("dispID");
			string run = Path.GetDirectoryName(Application.persistentDataPath);
			Assert.False(Program.Command("quit"));
			Program.Start(Program.StartServer(), run);
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("MyIDLabel", "ID: " + id), 900));
			// The title shows the ID as it starts making its RSA key on a thread of its own: the key is waited for, so that
			// the thread doesn't outlive the test and set its key under the next start's title.
			Assert.True(MyPageTests.Run(() => dataContainer.EncodedPublicKey != "", 900));
		});
	}

	// The settings page's BGM slider dragged from its middle 30 pixels right (of its 100) reads 0.8; leaving the page saves
	// it in the preferences (OtherMenuSetting: the slider's value each frame, dataContainer.save on leaving).
	[Fact]
	public void ASoundSliderMovedByADragIsSaved()
	{
		ChatGuildTests.OnHome((state, player) => { }, () => {
			Program.Command("tap MenuButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("Setting") != null && ChatGuildTests.Idle(), 100));
			Program.Command("tap Setting");
			Assert.True(MyPageTests.Run(() => Host.FindActive("m_Sliders0") != null && ChatGuildTests.Idle(), 100));
			Program.Command("drag m_Sliders0 598 320");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_VolumeValues0", "80"), 5));
			Program.Command("touch m_ReturnButton");
			Assert.True(MyPageTests.Run(() => PlayerPrefs.GetFloat("BGMVol") > 0.79f, 60));
		});
	}

	// The sale list shows the units around its scroll's place, five at its start; a drag on one of them scrolls it on to
	// the sixth, which a tap puts up for sale and the sale sells (PayoutCard: the unit off the server, its price paid).
	[Fact]
	public void TheSaleListScrolledByADragShowsAndSellsItsSixthUnit()
	{
		GameServer.User seller = null;
		ChatGuildTests.OnHome((state, player) => {
			seller = player;
			for (int i = 0; i < 6; i++) state.AddCard(player, 1101);
		}, () => {
			int money = seller.Get("money");
			Program.Command("tap PartyButton");
			Assert.True(MyPageTests.Run(() => Program.Find("CardSmall(Clone)") != null && ChatGuildTests.Idle(), 200));
			Program.Command("tap Sale");
			Assert.True(MyPageTests.Run(() => Program.Find("CardSmall(Clone)#5") != null && ChatGuildTests.Idle(), 200));
			MyPageTests.Run(() => false, 10);
			Assert.Null(Program.Find("CardSmall(Clone)#6"));
			Program.Command("drag CardSmall(Clone)#3 CardSmall(Clone)#1");
			Assert.True(MyPageTests.Run(() => Program.Find("CardSmall(Clone)#6") != null, 30));
			GameObject sixth = Program.Find("CardSmall(Clone)#6");
			long unit = (long)typeof(CardSmall).GetField("UnitStatsuID", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(sixth.GetComponent<CardSmall>());
			Program.Command("tap CardSmall(Clone)#6");
			Program.Command("tap SaleConfine");
			Assert.True(MyPageTests.Run(() => Host.FindActive("PopupMessage(Clone)") != null, 30));
			Program.Command("tap tx_c1_btn_yes");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_LabelTitle", "完了"), 30));
			Program.Command("tap tx_c1_btn_clause");
			Assert.True(MyPageTests.Run(() => seller.Card(unit) == null && ChatGuildTests.Idle(), 150));
			Assert.True(seller.Get("money") > money);
		});
	}

	// The friends' sort window shows the first six of its eleven orders: a drag up on its column brings the last on the
	// screen, whose touch sorts the friend list by it (the lowest DEF first, where the highest rank was first before).
	[Fact]
	public void TheSortWindowsColumnDraggedUpShowsItsLastOrderToTouch()
	{
		ChatGuildTests.OnHome((state, player) => {
			foreach (var (name, card, rank) in new[] { ("Archer", 1101, 1), ("Knight", 1501, 9) }) {
				GameServer.User friend = state.NewUser(new List<int> { card }, name);
				friend.Base["rank"] = rank;
				player.Friends.Add(friend.Id);
				friend.Friends.Add(player.Id);
			}
		}, () => {
			Func<string, float> height = name => UICamera.ScreenPoint(Program.Find(name)).y;
			foreach (string button in new[] { "MenuButton", "Friend", "m_FriendListButton" }) {
				Program.Command("touch " + button);
				Assert.True(MyPageTests.Run(() => ChatGuildTests.Idle(), 150));
			}
			Assert.True(MyPageTests.Run(() => Program.Find("Archer") != null && height("Knight") > height("Archer"), 150));
			Program.Command("touch m_SortButton");
			Assert.True(MyPageTests.Run(() => Program.Find("DEFの低い順") != null, 30));
			Assert.True(height("DEFの低い順") < 0);
			Program.Command("drag ATKの高い順 568 600");
			MyPageTests.Run(() => false, 30);
			Assert.InRange(height("DEFの低い順"), 0, Screen.height);
			Program.Command("touch DEFの低い順");
			Assert.True(MyPageTests.Run(() => Program.Find("DEFの低い順") == null && height("Archer") > height("Knight"), 30));
		});
	}
}
