// The raid, musou, tower and duel pages as a player goes through them on a returning player's home
// (ChatGuildTests.OnHome), each page opened as the home's banners and links open it (MyPageTransControl.Trans) or from the
// bottom bar, up to its battle's start; what the screen shows and what the server holds are checked.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ModesTests
{
	// A call of the game server stand-in as the player (for what another page or a battle did before).
	static Dictionary<string, object> Call(GameServer.User user, string method, params object[] pairs)
	{
		var args = new Dictionary<string, object>();
		for (int i = 0; i < pairs.Length; i += 2) args[(string)pairs[i]] = pairs[i + 1];
		return GameServer.Handlers.Handle(new GameServer.Call(method, args, new GameServer.Session { User = user }, null));
	}

	static bool Wait(string name, int frames = 300)
	{
		return MyPageTests.Run(() => Host.FindActive(name) != null && ChatGuildTests.Idle(), frames);
	}

	// A popup's button shown.
	static bool Popup(string name)
	{
		return MyPageTests.Run(() => Host.FindActive(name) != null, 300);
	}

	static string Text(string name)
	{
		return Host.FindActive(name)?.GetComponent<UILabel>().text;
	}

	// An opponent's window's unit touched shows its name in the unit name window, whose close takes the name with it.
	static void UnitName()
	{
		Program.Command("touch DuelCardSmall(Clone)");
		Assert.False(string.IsNullOrEmpty(Text("m_UnitName")));
		Program.Command("touch UnitNameClose");
		Assert.Null(Host.FindActive("m_UnitName"));
	}

	// A banner of the server's layout shown in its place within three seconds' frames: its picture loaded (the layouts' loads
	// run every half second).
	static bool Banner(string name)
	{
		return MyPageTests.Run(() => Host.FindActive(name)?.GetComponent<UITexture>().mainTexture != null && ChatGuildTests.Idle(), 90);
	}

	// The supporter page's first supporter touched, then the start button of the party page that follows.
	static void Start(string button)
	{
		Assert.True(Wait("QuestSupporterNode(Clone)"));
		Program.Command("touch QuestSupporterNode(Clone)/m_Click");
		Assert.True(Wait(button));
		Program.Command("tap " + button);
		Assert.True(MyPageTests.Run(() => SceneManager.GetActiveScene().name != "MyPage", 300));
	}

	// The home top's small banners, touched as a player touches them, open the musou top and the raid's prologue (whose
	// quest's node, touched, goes on to its supporters); they are the home top's, so another page shows without them.
	[Fact]
	public void TheHomesSmallBannersOpenTheMusouTopAndTheRaidsPrologue()
	{
		ChatGuildTests.OnHome((state, player) => { }, () => {
			Assert.True(Banner("mypage_sbanner_2"));
			Program.Command("touch mypage_sbanner_2");
			Assert.True(Wait("MusouNode(Clone)"));
			Assert.False(Banner("mypage_sbanner_3"));
			Program.Command("tap HomeButton");
			Assert.True(Banner("mypage_sbanner_3"));
			Program.Command("touch mypage_sbanner_3");
			Assert.True(Wait("RaidPrologueNode(Clone)"));
			Program.Command("touch RaidPrologueNode(Clone)/m_Click");
			Assert.True(Wait("QuestSupporterNode(Clone)"));
		});
	}

	// The raid: its prologue's quests as nodes (one goes on to its supporters) and, once they are cleared, the way on to
	// the raid's top (no boss yet); a
	// quest's clear brings the boss, whose appearance goes on to the top; TP recovery for a jewel refused without one
	// and then done (the jewels' TP on the icons); the boss fought with the jewels' TP.
	[Fact]
	public void TheRaidFromItsPrologueToTheBossesFight()
	{
		GameServer.User me = null;
		ChatGuildTests.OnHome((state, player) => me = player, () => {
			MyPageTransControl.Instance.Trans("RaidPrologueMenu");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_QuestTitle", "凶敵の影 1") && MyPageTests.Shows("m_QuestTitle", "凶敵の影 2"), 300));
			Assert.Null(Host.FindActive("RaidTransButton"));
			Program.Command("tap m_Click");
			Assert.True(Wait("QuestSupporterNode(Clone)"));
			me.Cleared[301] = me.Cleared[302] = 1;
			MyPageTransControl.Instance.Trans("RaidPrologueMenu");
			Assert.True(Popup("Button_OK"));
			Program.Command("tap Button_OK");
			Assert.True(Wait("RaidTransButton"));
			Program.Command("tap RaidTransButton");
			Assert.True(Wait("RaidBossButton"));
			Assert.Null(Host.FindActive("MyRaidBossObject"));

			Assert.Equal(0, Convert.ToInt32(Call(me, "StartQuest", "quest_id", 101, "deck", 0, "support_id", 0)["rescode"]));
			Assert.Equal(1, Convert.ToInt32(Call(me, "ClearQuest", "quest_id", 101)["is_encount_raid"]));
			dataContainer.IsEncountRaid = 1;
			MyPageTransControl.Instance.Trans("RaidBossPopMenu");
			Assert.True(Wait("PopMovie"));
			Program.Command("tap PopMovie");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("MyRaidBossNameLabel", "魔竜ガイ") && ChatGuildTests.Idle(), 300));

			int jewels = me.Get("juel");
			me.Base["juel"] = 0;
			Program.Command("tap ListDeleteButton");
			MyPageTests.Run(() => false, 60);
			Program.Command("tap TPButton");
			Assert.StartsWith("[ff0000]回復に必要なジュエルが不足しています。", Text("m_LabelText"));
			Program.Command("tap tx_c1_btn_no");
			me.Base["juel"] = jewels;
			Program.Command("tap ListDeleteButton");
			MyPageTests.Run(() => false, 60);
			Program.Command("tap TPButton");
			Program.Command("tap tx_c1_btn_yes");
			Assert.True(MyPageTests.Run(() => Host.FindActive("MyTPSprite7")?.GetComponent<UISprite>().spriteName == "tx_e_tp_on_rainbow", 100));
			Assert.Equal(jewels - 1, me.Get("juel"));

			Program.Command("tap RaidBossButton");
			Start("Raid_btnStartHard_jewel");
			Assert.Equal("raid", me.Quest["kind"]);
			Assert.Equal(9.0, Convert.ToDouble(me.Settings["raid_juel_tp"]));
		});
	}

	// A fight that leaves the boss alive is answered 704 (ClearRaidQuest), and the raid's top then offers to call for
	// help: the friend asked sees the boss. One that kills it is answered 702.
	[Fact]
	public void AFailedRaidFightAsksTheFriendsForHelp()
	{
		GameServer.User me = null, friend = null;
		ChatGuildTests.OnHome((state, player) => {
			me = player;
			friend = state.NewUser(new List<int> { 1101 }, "Friend");
			player.Friends.Add(friend.Id);
			friend.Friends.Add(player.Id);
			player.Cleared[301] = player.Cleared[302] = 1;
			Call(player, "StartQuest", "quest_id", 101, "deck", 0, "support_id", 0);
			Call(player, "ClearQuest", "quest_id", 101);
		}, () => {
			var boss = (Dictionary<string, object>)((List<object>)Call(me, "GetRaidTop")["boss_list"])[0];
			Call(me, "StartRaidQuest", "boss_seq_id", boss["boss_seq_id"], "deck", 0, "support_id", 0);
			Assert.Equal(704, Convert.ToInt32(Call(me, "ClearRaidQuest", "damage", 100)["raid_rescode"]));
			MyPageTransControl.Instance.Trans("RaidMainMenu", false);
			Assert.True(Wait("RaidBossButton"));
			Program.Command("tap RaidBossButton");
			Assert.True(Wait("QuestSupporterNode(Clone)"));
			dataContainer.RaidRescode = 704;
			MyPageTransControl.Instance.Trans("RaidMainMenu", false);
			Assert.True(Popup("Button_Yes"));
			Assert.True(MyPageTests.Shows("MyBossHPLabel", (Convert.ToInt32(boss["max_hp"]) - 100) + "/" + boss["max_hp"]));
			Program.Command("tap Button_Yes");
			Assert.True(MyPageTests.Run(() => ((List<object>)Call(friend, "GetRaidTop")["boss_list"]).Count == 1, 100));

			Call(me, "StartRaidQuest", "boss_seq_id", boss["boss_seq_id"], "deck", 0, "support_id", 0);
			Assert.Equal(702, Convert.ToInt32(Call(me, "ClearRaidQuest", "damage", boss["max_hp"])["raid_rescode"]));
		});
	}

	// Musou: its top shows its quest's node; BP recovered for free (2 to 5); the node started with a supporter, its
	// battle begun on the server for a BP.
	[Fact]
	public void TheMusouTopRecoversBPAndStartsItsQuest()
	{
		GameServer.User me = null;
		ChatGuildTests.OnHome((state, player) => {
			me = player;
			player.Settings["musou_bp"] = 2.0;
			player.Settings["musou_bp_time"] = DateTime.UtcNow;
		}, () => {
			MyPageTransControl.Instance.Trans("MusouQuestMenu");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("StageName", "ステージ1") && ChatGuildTests.Idle(), 300));
			Program.Command("touch MusouBPButton(Clone)");
			Program.Command("tap tx_c1_btn_yes");
			Assert.True(MyPageTests.Run(() => Text("m_LabelText") == "[ff0000]回復(2⇒5)しました。", 100));
			Program.Command("tap tx_c1_btn_ok");
			Program.Command("tap MusouNode(Clone)");
			Start("Challenge_btnStartNormal");
			Assert.Equal("musou", me.Quest["kind"]);
			Assert.Equal(4.0, Convert.ToDouble(me.Settings["musou_bp"]));
		});
	}

	// The tower: a treasure ahead shows what it holds; its top's treasure on the player's cell opened (its show touched
	// through) and the player on the next cell, walking there under the touch guard; the enemy's window and its change for
	// money; the party page, the recovery of the units down for jewels, its recommended deck, the start of the fight against
	// the enemy.
	[Fact]
	public void TheTowerTopsTreasureEnemyAndPartyToItsFight()
	{
		GameServer.User me = null;
		ChatGuildTests.OnHome((state, player) => {
			me = player;
			state.NewUser(new List<int> { 1101 }, "Rival");
			state.AddCard(player, 1101);
		}, () => {
			Call(me, "GetTowerTop");
			var tower = (Dictionary<string, object>)me.Settings["tower"];
			tower["now_grid"] = 2;
			((Dictionary<string, object>)tower["dead"])[me.Cards[0]["user_card_id"].ToString()] = DateTime.UtcNow;
			int money = me.Get("money"), jewels = me.Get("juel");
			MyPageTransControl.Instance.Trans("TowerTopMenu");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("TicketLabel", "20枚") && ChatGuildTests.Idle(), 300));
			Program.Command("touch TowerItem(Clone)#4");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_Message0", "[000000]この宝箱からは以下の報酬を獲得できます。[-]"), 100));
			Program.Command("touch m_OKButton");
			Program.Command("touch TowerItem(Clone)#2");
			Assert.True(MyPageTests.Run(() => Host.FindActive("Block") != null, 100));
			Program.Command("touch Block");
			Assert.True(MyPageTests.Run(() => Host.FindActive("Lid")?.GetComponent<UISprite>().spriteName == "tx_e_tower_box1_open", 100));
			Assert.Equal(3, Convert.ToInt32(tower["now_grid"]));
			Assert.Equal(money + 2000, me.Get("money"));
			// The player walks on to the next cell under the touch guard: a touch of that cell meanwhile reaches nothing.
			Program.Command("touch TowerItem(Clone)#3");
			Assert.True(MyPageTests.Run(() => Host.FindActive("m_TouchBlock") == null, 200));
			Assert.Null(Host.FindActive("TowerOpponentStatusWindow(Clone)"));

			Program.Command("touch TowerItem(Clone)#3");
			Assert.True(Popup("ChangeButton"));
			string first = Host.FindActive("NameLabel").GetComponent<UILabel>().text;
			Program.Command("touch ChangeButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("NameLabel").GetComponent<UILabel>().text != first && ChatGuildTests.Idle(), 100));
			UnitName();
			Assert.Equal(money + 1500, me.Get("money"));
			Program.Command("touch YesButton");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("UnitCountLabel", "1体") && ChatGuildTests.Idle(), 300));
			Program.Command("tap UnitRecoveryButton");
			Program.Command("tap tx_c1_btn_yes");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("UnitCountLabel", "2体") && ChatGuildTests.Idle(), 100));
			Assert.Equal(jewels - 5, me.Get("juel"));
			Program.Command("touch DuelRecommendButton");
			Assert.True(MyPageTests.Run(() => ChatGuildTests.Idle() && dataContainer.TowerSelf.deck_list[1].card_param != null, 100));
			Program.Command("touch StartNormalButton");
			Assert.True(MyPageTests.Run(() => SceneManager.GetActiveScene().name != "MyPage", 300));
			Assert.Equal("tower", me.Quest["kind"]);
			Assert.Equal(2, ((List<object>)me.Quest["deck"]).Count);
		});
	}

	// The server answers the calls of method with a non-zero result code while open runs.
	internal static void Refusing(string method, Action open)
	{
		var reply = (Dictionary<string, object>)GameServer.Program.State.Section("replies")[method];
		reply["rescode"] = 1;
		try {
			open();
		} finally {
			reply["rescode"] = 0;
		}
	}

	// The server has no layout files (it refuses every layout) while open runs.
	internal static void WithoutLayouts(Action open)
	{
		string layout = GameServer.Program.LayoutDir;
		GameServer.Program.LayoutDir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "none-" + Guid.NewGuid().ToString("N"));
		try {
			open();
		} finally {
			GameServer.Program.LayoutDir = layout;
		}
	}

	// The page opened while the server refuses it (refusal runs the opening: Refusing or WithoutLayouts): the error popup
	// shows, and its retry is tapped.
	static void RetriedAfter(Action<Action> refusal, string page)
	{
		refusal(() => {
			MyPageTransControl.Instance.Trans(page);
			Assert.True(Popup("PopupMessage(Clone)"), Program.Screen());
		});
		Program.Command("tap tx_c1_btn_yes");
	}

	// The tower top refused by the server (a non-zero result code) as the tower's party page asks for it: the error popup,
	// whose retry loads it.
	[Fact]
	public void TheTowerPartyPagesTopRefusedIsRetried()
	{
		GameServer.User me = null;
		ChatGuildTests.OnHome((state, player) => me = player, () => {
			MyPageTransControl.Instance.Trans("TowerTopMenu");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("TicketLabel", "20枚") && ChatGuildTests.Idle(), 300));
			((Dictionary<string, object>)me.Settings["tower"])["now_grid"] = 3;
			RetriedAfter(open => Refusing("GetTowerTop", open), "TowerMenuConfirmation");
			Assert.True(MyPageTests.Run(() => dataContainer.TowerSelf.now_grid == 3 && ChatGuildTests.Idle(), 300), Program.Screen());
		});
	}

	// The tower's layout refused by the server (no layout file there) on the first visit: the error popup, whose retry
	// loads the top.
	[Fact]
	public void TheTowerTopsLayoutRefusedIsRetried()
	{
		ChatGuildTests.OnHome((state, player) => { }, () => {
			RetriedAfter(WithoutLayouts, "TowerTopMenu");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("TicketLabel", "20枚") && ChatGuildTests.Idle(), 300));
		});
	}

	// The raid's prologue refused by the server (a non-zero result code): the error popup, whose retry loads the prologue.
	[Fact]
	public void TheRaidsPrologueRefusedIsRetried()
	{
		ChatGuildTests.OnHome((state, player) => { }, () => {
			RetriedAfter(open => Refusing("GetRaidPrologue", open), "RaidPrologueMenu");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_QuestTitle", "凶敵の影 1") && ChatGuildTests.Idle(), 300));
		});
	}

	// The raid's top refused by the server (a non-zero result code) as it opens: the error popup, whose retry loads the top.
	[Fact]
	public void TheRaidsTopRefusedIsRetried()
	{
		ChatGuildTests.OnHome((state, player) => { }, () => {
			RetriedAfter(open => Refusing("GetRaidTop", open), "RaidMainMenu");
			Assert.True(Wait("RaidBossButton"));
		});
	}

	// The duel top's opponent's window (its icon touched), the keep reward (three hours' tickets, sent to the present box), the
	// ranking, the history of a duel fought (its opponent's decks' window), DP recovered for free; an opponent's party page,
	// its recommended deck (the units of the element the opponent is weak to first, in its four places) and the duel started
	// with it.
	[Fact]
	public void TheDuelTopsRewardHistoryDPAndRecommendedDeckToItsFight()
	{
		GameServer.User me = null, rival = null;
		ChatGuildTests.OnHome((state, player) => {
			me = player;
			rival = state.NewUser(new List<int> { 1101 }, "Rival");
			state.AddCard(player, 1201);
			state.AddCard(player, 1301);
			player.Settings["duel_keep_time"] = DateTime.UtcNow.AddHours(-3);
			Call(player, "DuelStartQuest", "target_user_id", rival.Id, "card_ids", new List<object> { player.Cards[0]["user_card_id"] });
			Call(player, "DuelClearQuest", "result", 1);
		}, () => {
			int tickets = me.Get("d_ticket");
			Program.Command("tap DuelButton");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("Duel2Name", "Rival") && ChatGuildTests.Idle(), 300));
			Program.Command("touch m_DuelPivot1/FaceIcon(Clone)");
			Assert.True(Popup("DuelStatusInfoWindow(Clone)") && MyPageTests.Shows("NameLabel", "Rival") && MyPageTests.Shows("DeckLabel", "対戦者のデュエル防衛デッキ"));
			UnitName();
			Program.Command("touch CloseButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("DuelStatusInfoWindow(Clone)") == null, 30));
			Program.Command("tap ReceiveButton");
			Assert.True(Popup("m_OKButton"));
			Assert.Equal(tickets, me.Get("d_ticket"));
			Assert.Contains(me.Presents, p => Convert.ToInt32(p["contents_type"]) == 13 && Convert.ToInt32(p["amount"]) == 30);
			Program.Command("touch m_OKButton");
			Program.Command("touch RankingButton");
			Assert.True(Popup("GvGRankNode(Clone)"));
			Program.Command("touch m_CloseButton");
			Program.Command("touch HistoryButton");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("MyNameLabel", "Rival") && MyPageTests.Shows("MyTimeLabel", "0分前") && ChatGuildTests.Idle(), 300));
			Program.Command("touch DeckConfirmationButton");
			Assert.True(Popup("DuelEventStatusInfoWindow(Clone)") && MyPageTests.Shows("NameLabel", "Rival"));
			UnitName();
			Program.Command("touch CloseButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("DuelEventStatusInfoWindow(Clone)") == null, 30));
			Program.Command("back");
			Assert.True(Wait("DuelDPButton(Clone)"));
			Program.Command("touch DuelDPButton(Clone)");
			Program.Command("tap tx_c1_btn_yes");
			Assert.True(MyPageTests.Run(() => Text("m_LabelText") == "[ff0000]回復(4⇒5)しました。", 100));
			Program.Command("tap tx_c1_btn_ok");

			Program.Command("tap Duel2BattleButton");
			// The page's buttons are set once both start buttons are loaded.
			Assert.True(MyPageTests.Run(() => Host.FindActive("RecommendButton")?.GetComponent<OnClickCallAction>().m_Action != null && ChatGuildTests.Idle(), 300));
			Program.Command("tap RecommendButton");
			Assert.True(MyPageTests.Run(() => dataContainer.DuelTopSelf.card_param[0]?.card_param.card_id == 1201 && ChatGuildTests.Idle(), 100));
			Assert.Null(dataContainer.DuelTopSelf.card_param[3]);
			Program.Command("tap Duel_btnStartNormal");
			Assert.True(MyPageTests.Run(() => SceneManager.GetActiveScene().name != "MyPage", 300));
			Assert.Equal(3, ((List<object>)me.Quest["deck"]).Count);
		});
	}

	// The duel event of the server's data (on until tomorrow): the duel button opens its top with the result of the rival's
	// attack the player's party defended (a defence won, a unit downed: 50 and 10 points), then the reward of the 100 points
	// the player's own win reached (sent to the present box), each closed by a touch and shown once; its elements, and its
	// history shows the duel fought during it, whose units' window a touch closes.
	[Fact]
	public void TheDuelEventsTopAndHistory()
	{
		Dictionary<string, object> e = null;
		object end = null;
		GameServer.User me = null;
		try {
			ChatGuildTests.OnHome((state, player) => {
				me = player;
				GameServer.User rival = state.NewUser(new List<int> { 1101 }, "Rival");
				e = (Dictionary<string, object>)state.Section("duel")["event"];
				end = e["end_date"];
				e["end_date"] = DateTimeOffset.UtcNow.AddDays(1).ToUnixTimeSeconds();
				Call(rival, "DuelStartQuest", "target_user_id", player.Id, "card_ids", new List<object> { rival.Cards[0]["user_card_id"] });
				Call(rival, "DuelClearQuest", "result", 0, "u1_is_dead", new List<object> { 1 });
				Call(player, "DuelStartQuest", "target_user_id", rival.Id, "card_ids", new List<object> { player.Cards[0]["user_card_id"] });
				Call(player, "DuelClearQuest", "result", 1, "u1_damage", new List<object> { 100 }, "u1_is_dead", new List<object> { 0 });
			}, () => {
				Program.Command("tap DuelButton");
				Assert.True(Popup("DuelEventDefenceResult(Clone)") && MyPageTests.Shows("m_PointData0", "50") && MyPageTests.Shows("m_PointData2", "60"));
				Program.Command("touch m_CloseButton");
				Assert.True(Popup("QuestPresentWindow(Clone)") && MyPageTests.Shows("m_Message", "[FF0000]100[-][320703]ポイント達成報酬が\nプレゼントボックスに贈られました。[-]"));
				Assert.Single(me.Presents, p => (string)p["message_text"] == "デュエルイベント 100ポイント達成報酬");
				Program.Command("touch m_OKButton");
				Assert.True(MyPageTests.Run(() => MyPageTests.Shows("UpNum", "10%") && MyPageTests.Shows("NowPoint", "160") && ChatGuildTests.Idle() && Host.FindActive("QuestPresentWindow(Clone)") == null, 300));
				Assert.Equal("tx_d_icongr", Host.FindActive("DownElement").GetComponent<UISprite>().spriteName);
				Program.Command("touch HistoryButton");
				Assert.True(MyPageTests.Run(() => MyPageTests.Shows("MyNameLabel", "Rival") && ChatGuildTests.Idle(), 300));
				Assert.Equal("tx_d_icon_win", Host.FindActive("MyResult").GetComponent<UISprite>().spriteName);
				Program.Command("touch DeckConfirmationButton");
				Assert.True(MyPageTests.Run(() => MyPageTests.Shows("MyUnitTextLabel0", "味方ユニット") && Host.FindActive("MyUnitNodeParent(Clone)") != null, 60));
				Program.Command("touch MyCloseButton");
				Assert.True(MyPageTests.Run(() => Host.FindActive("MyWindowObject") == null && Host.FindActive("MyUnitNodeParent(Clone)") == null, 30));
				Program.Command("back");
				Assert.True(MyPageTests.Run(() => MyPageTests.Shows("UpNum", "10%") && ChatGuildTests.Idle(), 300));
				Assert.Null(Host.FindActive("DuelEventDefenceResult(Clone)") ?? Host.FindActive("QuestPresentWindow(Clone)"));
			});
		} finally {
			if (e != null) e["end_date"] = end;
		}
	}
}
