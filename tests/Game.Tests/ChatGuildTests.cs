// MyPage's chat and guild jobs as a player does them: on a returning player's MyPage (MyPageTests.OnMyPage) the day's
// news is tapped away, then the page is opened and used; what the screen shows and what the server holds are checked.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ChatGuildTests
{
	// The player has logged in today already (no login bonus over the page); the news that covers MyPage on the first
	// start of a device is tapped away, leaving the bottom bar. The device's preferences, if given, are set before the
	// start.
	internal static void OnHome(Action<GameServer.State, GameServer.User> seed, Action test, Action device = null)
	{
		MyPageTests.OnMyPage((state, player) => {
			player.Settings["login_date"] = DateTime.Today.ToString("yyyy-MM-dd");
			seed(state, player);
		}, () => {
			Assert.True(MyPageTests.Run(() => NewsIn(), 300));
			Program.Command("tap TopNews");
			Assert.True(MyPageTests.Run(() => Host.FindActive("MainMenuButtons") != null && Idle(), 100));
			test();
		}, device);
	}

	// The news is open with its layouts in: its list, its banners and the full banner, unread, over them. Tapped away before
	// they are in, the news leaves a layout that comes after it on the page (the full banner over the page's buttons).
	internal static bool NewsIn()
	{
		return Host.FindActive("top_news_grid") != null && Host.FindActive("top_banner_grid") != null && Host.FindActive("full_banner_1") != null;
	}

	// The page is open and waits for the player: the menu idle, no loading icon over it, no request waiting for its answer.
	internal static bool Idle()
	{
		return MainMenu.GetInstance().isBackAction && Host.FindActive("LoadingIcon") == null && !Host.RequestInFlight;
	}

	static bool ShowsLine(string name, string text)
	{
		return Host.ActiveObjects().Exists(go => go.name == name && go.GetComponent<UILabel>() != null && go.GetComponent<UILabel>().text.EndsWith("]" + text));
	}

	[Fact]
	public void ALineSentToTheGuildChatShowsInItsList()
	{
		GameServer.User member = null;
		OnHome((state, player) => {
			member = player;
			// The player made a guild before (the server's own call), its chat still empty.
			var made = GameServer.Handlers.Handle(new GameServer.Call("CreateClan", new Dictionary<string, object> { { "name", "Talkers" }, { "profile", "" }, { "plan", 0 } },
				new GameServer.Session { User = player }, null));
			Assert.Equal(0, Convert.ToInt32(made["rescode"]));
		}, () => {
			MyPageTransControl.Instance.Trans("GuildChatMenu");
			Assert.True(MyPageTests.Run(() => Host.FindActive("m_inputChat") != null && Idle(), 100));
			Program.Command("touch m_inputChat");
			Assert.True(Host.FindActive("m_inputChat").GetComponent<UIInput>().isSelected);
			Program.Command("type m_inputChat Hello guild");
			Program.Command("touch m_buttonSendChat");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_LabelText", "Hello guild"), 30));
			Program.Command("touch tx_c1_btn_yes");
			Assert.True(MyPageTests.Run(() => ShowsLine("m_Labels2", "Hello guild"), 150));
			Assert.True(MyPageTests.Shows("m_Labels1", "Player"));
			Assert.Equal(1, member.Counter("chat", false));
			// The home under the chat takes no touch (the chat's window covers it).
			Program.Command("touch TopMenu(Clone)/PartyButton");
			MyPageTests.Run(() => false, 30);
			Assert.NotNull(Host.FindActive("ChatWindow"));
		});
	}

	// A chat room made from the room list (its name typed: CreateChatRoom) is entered, and a line sent to it shows in its
	// list.
	[Fact]
	public void ALineSentToARoomMadeFromTheRoomListShowsInIt()
	{
		OnHome((state, player) => { }, () => {
			Program.Command("touch ChatButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("m_Clicks4") != null && Idle(), 150));
			Program.Command("touch m_Clicks4");
			Assert.True(MyPageTests.Run(() => Host.FindActive("m_inputKeyword") != null && Idle(), 100));
			Program.Command("touch ChatMenuRoomList/m_buttonCreate");
			Assert.True(MyPageTests.Run(() => Host.FindActive("m_inputName") != null && Idle(), 30));
			Program.Command("touch m_inputName");
			Assert.True(Host.FindActive("m_inputName").GetComponent<UIInput>().isSelected);
			Program.Command("type m_inputName Den");
			Program.Command("touch ChatMenuRoomCreate/m_buttonCreate");
			Program.Command("touch tx_c1_btn_yes");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_labelRoomName", "Den") && Idle(), 150));
			Program.Command("touch tx_c1_btn_ok");
			Program.Command("touch m_inputChat");
			Program.Command("type m_inputChat Hello room");
			Program.Command("touch m_buttonSendChat");
			Program.Command("touch tx_c1_btn_yes");
			Assert.True(MyPageTests.Run(() => ShowsLine("m_Labels2", "Hello room"), 150));
		});
	}

	[Fact]
	public void APlayerWithoutAGuildMakesOneAndLandsOnItsTop()
	{
		GameServer.User maker = null;
		OnHome((state, player) => maker = player, () => {
			Program.Command("tap GuildButton");
			// The page is ready when its info pages show (the buttons work from then on).
			Assert.True(MyPageTests.Run(() => Host.FindActive("Page1") != null && Idle(), 100));
			Program.Command("touch MakeButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("m_ClickActions5") != null && Idle(), 100));
			Program.Command("touch m_ClickActions5");
			Assert.True(MyPageTests.Run(() => Host.FindActive("m_InputText") != null, 30));
			Program.Command("touch m_InputText");
			Assert.True(Host.FindActive("m_InputText").GetComponent<UIInput>().isSelected);
			Program.Command("type m_InputText Wolves");
			Program.Command("touch tx_c_btn_decide_on");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_GuildName", "Wolves"), 30));
			Program.Command("touch m_ClickActions7");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("GuildName", "Wolves"), 150));
			Assert.Equal("Wolves", maker.Base["clan_name"]);
		});
	}

	// The page of a player without a guild, its layout refused by the server (no layout file there): the error popup, the
	// page not opened with no layout to build, and the popup's way to the title.
	[Fact]
	public void TheNoGuildPagesLayoutRefusedLeadsToTheTitle()
	{
		OnHome((state, player) => { }, () => {
			ModesTests.WithoutLayouts(() => {
				Program.Command("tap GuildButton");
				Assert.True(MyPageTests.Run(() => Program.Find("tx_c1_btn_ok") != null, 300));
			});
			MyPageTests.Run(() => false, 100);
			Assert.Null(Host.FindActive("GuildSoloTopMenu(Clone)"));
			Program.Command("touch tx_c1_btn_ok");
			Assert.True(MyPageTests.Run(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Title", 300));
		});
	}

	// The guild chat shows its latest hundred posts; drags on its posts scroll it down to the oldest of them, where the
	// posts before it are fetched and shown.
	[Fact]
	public void DragsDownTheGuildChatReachItsOlderPosts()
	{
		OnHome((state, player) => {
			var session = new GameServer.Session { User = player };
			GameServer.Handlers.Handle(new GameServer.Call("CreateClan", new Dictionary<string, object> { { "name", "Talkers" }, { "profile", "" }, { "plan", 0 } }, session, null));
			for (int i = 0; i < 101; i++) {
				GameServer.Handlers.Handle(new GameServer.Call("SendChat", new Dictionary<string, object> { { "chat_type", 1 }, { "room_id", player.Base["clan_id"] }, { "message", "Line " + i } }, session, null));
			}
		}, () => {
			MyPageTransControl.Instance.Trans("GuildChatMenu");
			Assert.True(MyPageTests.Run(() => ShowsLine("m_Labels2", "Line 100") && Idle(), 300));
			for (int i = 0; i < 50 && !ShowsLine("m_Labels2", "Line 0"); i++) {
				Program.Command("drag BasicPost(Clone) 568 620");
				MyPageTests.Run(() => false, 10);
			}
			Assert.True(ShowsLine("m_Labels2", "Line 0"));
		});
	}
}
