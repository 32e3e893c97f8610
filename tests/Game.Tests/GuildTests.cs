// The guild and guild war jobs as a player does them on MyPage (ChatGuildTests.OnHome): the other players' part is their
// own calls to the server, made in the seed; what the screen shows and what the server holds are checked.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GuildTests
{
	internal static Dictionary<string, object> Call(GameServer.User user, string method, Dictionary<string, object> args)
	{
		return GameServer.Handlers.Handle(new GameServer.Call(method, args, new GameServer.Session { User = user }, null));
	}

	internal static void MakeGuild(GameServer.User master, string name, int limit)
	{
		Assert.Equal(0, Convert.ToInt32(Call(master, "CreateClan", new Dictionary<string, object> { { "name", name }, { "summary", "" }, { "style_id", 0 }, { "limit", limit } })["rescode"]));
	}

	static bool Ready(string name)
	{
		return Host.FindActive(name) != null && ChatGuildTests.Idle();
	}

	// A touch of the button of the row that shows the text (the Nth of the buttons of its name).
	static void TouchIn(string text, string button)
	{
		Transform node = Host.ActiveObjects().Find(go => go.GetComponent<UILabel>()?.text == text)?.transform;
		while (node != null && node.Find(button) == null) node = node.parent;
		Assert.NotNull(node);
		Program.Command("touch " + button + "#" + (Host.ActiveObjects().FindAll(go => go.name == button).IndexOf(node.Find(button).gameObject) + 1));
	}

	// The search page's name typed in (the page shows it), then its search button.
	static void Search(string name)
	{
		Program.Command("touch m_ClickActions5");
		Assert.True(MyPageTests.Run(() => Host.FindActive("m_InputText") != null, 30));
		Program.Command("touch m_InputText");
		Program.Command("type m_InputText " + name);
		Program.Command("touch tx_c_btn_decide_on");
		Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_NameLabel", name), 30));
		Program.Command("touch m_ClickActions6");
	}

	// During the day's war: one round from midnight to the end of the day, the server's rounds put back after the test.
	static void InARound(Action<GameServer.State, GameServer.User> seed, Action test)
	{
		Dictionary<string, object> gvg = null;
		object rounds = null;
		try {
			ChatGuildTests.OnHome((state, player) => {
				gvg = state.Section("gvg");
				rounds = gvg["rounds"];
				gvg["rounds"] = new List<object> { new List<object> { "00:00", "23:59" }, new List<object> { "23:59", "23:59" }, new List<object> { "23:59", "23:59" } };
				seed(state, player);
			}, test);
		} finally {
			if (gvg != null) gvg["rounds"] = rounds;
		}
	}

	// A second search by name shows that name's guilds alone; the found guild (free to join) joined from its row.
	[Fact]
	public void ASecondSearchByNameShowsTheGuildsOfThatNameAndOneIsJoined()
	{
		GameServer.User user = null, tora = null;
		ChatGuildTests.OnHome((state, player) => {
			user = player;
			MakeGuild(state.NewUser(new List<int> { 1001 }, "Leo"), "Lions", 0);
			MakeGuild(tora = state.NewUser(new List<int> { 1001 }, "Tora"), "Tigers", 0);
		}, () => {
			Program.Command("tap GuildButton");
			Assert.True(MyPageTests.Run(() => Ready("Page1"), 100));
			Program.Command("touch SearchButton");
			Assert.True(MyPageTests.Run(() => Ready("m_ClickActions5"), 100));
			Search("Lions");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_Labels0", "Lions") && ChatGuildTests.Idle(), 150));
			Program.Command("touch m_ReturnButton");
			Assert.True(MyPageTests.Run(() => Ready("m_ClickActions5"), 100));
			Search("Tigers");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_Labels0", "Tigers") && ChatGuildTests.Idle(), 150));
			Assert.False(MyPageTests.Shows("m_Labels0", "Lions"));
			Program.Command("touch m_Button");
			Program.Command("touch tx_c1_btn_yes");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_LabelText", "[ff0000]Tigers\n[000000]に加入しました。"), 150));
			Assert.Equal(tora.Base["clan_id"], user.Base["clan_id"]);
		});
	}

	// A ranked player's guild from the combat ranking (the profile's ranking button): its details' window (GetClanInfo: its
	// name and master), whose members' button opens that guild's member list. The ranked player, with thirty units, heads
	// the ranking of the players the server holds.
	[Fact]
	public void ARankedPlayersGuildIsShownFromTheCombatRankingWithItsMembers()
	{
		ChatGuildTests.OnHome((state, player) => MakeGuild(state.NewUser(Enumerable.Repeat(1501, 30).ToList(), "Leo"), "Lions", 0), () => {
			Program.Command("touch MenuButton");
			Assert.True(MyPageTests.Run(() => Ready("Profile"), 150));
			Program.Command("touch Profile");
			Assert.True(MyPageTests.Run(() => Ready("m_ClickCombatRanking"), 150));
			Program.Command("touch m_ClickCombatRanking");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_Labels1", "Leo"), 150));
			TouchIn("Leo", "m_GuildButton");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("GuildNameValue", "Lions"), 150));
			Assert.True(MyPageTests.Shows("TopNameValue", "Leo"));
			Program.Command("touch m_GuildMemberButton");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("Name", "Leo") && Host.FindActive("GuildStateWindow(Clone)") == null && ChatGuildTests.Idle(), 150));
		});
	}

	// The guild approves its members (limit 1): a player's application waits in its list until its master approves it.
	[Fact]
	public void AnApplicationToTheGuildIsApprovedByItsMaster()
	{
		GameServer.User master = null, applicant = null;
		ChatGuildTests.OnHome((state, player) => {
			master = player;
			MakeGuild(player, "Owls", 1);
			applicant = state.NewUser(new List<int> { 1001 }, "Applicant");
			Call(applicant, "AddRecruitUser", new Dictionary<string, object> { { "clan_id", player.Base["clan_id"] } });
		}, () => {
			Program.Command("tap GuildButton");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("GuildName", "Owls") && ChatGuildTests.Idle(), 150));
			Program.Command("tap JoinButton");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("Name", "Applicant") && ChatGuildTests.Idle(), 150));
			Program.Command("tap OKButton");
			Program.Command("tap tx_c1_btn_yes");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_LabelText", "[ff0000]Applicant[000000]さんの\n加入を承認しました。"), 150));
			Assert.Equal(master.Base["clan_id"], applicant.Base["clan_id"]);
		});
	}

	// The war map's base of the other guild's member attacked: the hard start, greyed with 2 AP, touched starts nothing; after
	// the supporter and the normal start, the server's battle is on that base (StartGvgQuest: the attack's AP spent) and the
	// guild's help chat holds the call for help, open.
	[Fact]
	public void AWarQuestStartedFromABaseOfTheMapCallsTheGuildForHelp()
	{
		GameServer.User attacker = null;
		InARound((state, player) => {
			attacker = player;
			player.Base["ap"] = 2;
			MakeGuild(player, "Hawks", 0);
		}, () => {
			Program.Command("tap GuildButton");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("GuildName", "Hawks") && ChatGuildTests.Idle(), 150));
			Program.Command("tap BattleButton");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_EnemyNameLabel", "蒼の騎士団") && ChatGuildTests.Idle(), 200));
			// The tenth element: the other guild's base of ハルカ.
			Transform enemyBase = Host.FindActive("m_BasePivot").transform.GetChild(9);
			Assert.Equal("ハルカ", enemyBase.Find("m_UserName").GetComponent<UILabel>().text);
			Assert.True(UICamera.Tap(enemyBase.Find("m_Click").gameObject));
			Program.Command("tap tx_c1_btn_yes");
			Assert.True(MyPageTests.Run(() => Ready("QuestSupporterNode(Clone)"), 150));
			Assert.True(UICamera.Tap(Host.FindActive("QuestSupporterNode(Clone)").transform.Find("m_Click").gameObject));
			Assert.True(MyPageTests.Run(() => Ready("GVGStartNormal"), 150));
			Program.Command("touch GVGStartHard");
			Assert.False(MyPageTests.Run(() => SceneManager.GetActiveScene().name != "MyPage", 60));
			Assert.Null(attacker.Quest);
			Program.Command("touch GVGStartNormal");
			Assert.True(MyPageTests.Run(() => SceneManager.GetActiveScene().name != "MyPage", 300));
			Assert.Equal("gvg", attacker.Quest["kind"]);
			Assert.Equal(10L, Convert.ToInt64(attacker.Quest["element_id"]));
			Assert.Equal(1, attacker.Get("ap"));
			var help = (List<object>)Call(attacker, "GetChatList", new Dictionary<string, object> { { "chat_type", 2 }, { "room_id", attacker.Base["clan_id"] } })["chat_list"];
			var call = (Dictionary<string, object>)help.Single();
			Assert.Equal(Convert.ToInt64(attacker.Quest["chat_id"]), Convert.ToInt64(call["chat_id"]));
			Assert.True(Convert.ToInt64(call["time_limit"]) > 0);
		});
	}

	// Another member's call for help answered from the help chat: 1 LP spent, the support money gained (AnswerForGvgSupport).
	[Fact]
	public void ACallForHelpIsAnsweredFromTheHelpChat()
	{
		GameServer.User helper = null;
		int money = 0;
		InARound((state, player) => {
			helper = player;
			money = player.Get("money");
			GameServer.User caller = state.NewUser(new List<int> { 1001 }, "Caller");
			MakeGuild(caller, "Ravens", 0);
			Call(player, "AddRecruitUser", new Dictionary<string, object> { { "clan_id", caller.Base["clan_id"] } });
			var start = Call(caller, "StartGvgQuest", new Dictionary<string, object> { { "action", 0 }, { "element_id", 10 }, { "deck", 0 }, { "support_id", "0" }, { "boost_mode", 0 } });
			Assert.Equal(0, Convert.ToInt32(start["gvg_rescode"]));
		}, () => {
			double lp = Convert.ToDouble(helper.Base["hp"]);
			Program.Command("tap ChatButton");
			Assert.True(MyPageTests.Run(() => Ready("m_Clicks1"), 150));
			Program.Command("tap m_Clicks1");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_Labels2", "[000000]Callerさんが攻撃を開始しました。救援をお願いします！") && ChatGuildTests.Idle(), 150));
			Program.Command("tap m_HelpButton");
			Program.Command("tap tx_c1_btn_yes");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_LabelText", "[ff0000]救援を送りました。\n救援報酬としてユニとポイントを獲得しました。"), 150));
			Assert.Equal(money + 100, helper.Get("money"));
			Assert.Equal(lp - 1, Convert.ToDouble(helper.Base["hp"]));
		});
	}
}
