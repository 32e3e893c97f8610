// Battles as a player fights them, from the page that starts them to their result: the battlefield touched to start,
// units summoned by touching their cards, the battle's rules run on the units and enemies the server sent, the clear
// call with what the battle counted, the result windows tapped through, then the battle's end scene and MyPage.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BattleFlowTests
{
	static bool TapBeside(string text, string button)
	{
		GameObject label = Host.ActiveObjects().Find(go => go.GetComponent<UILabel>()?.text == text);
		Transform node = label?.transform.parent;
		while (node != null && node.Find(button) == null) node = node.parent;
		return node != null && UICamera.Tap(node.Find(button).gameObject);
	}

	// Quest 101 (world map, area, mission, supporter, start; its story read) to its battle scene, the battle ready.
	static BattleManager_Script ToQuestBattle()
	{
		ToConfirmation();
		Program.Command("tap QuestStartButton");
		Assert.True(MyPageTests.Run(() => SceneManager.GetActiveScene().name == "Story", 300));
		for (int i = 0; i < 20 && SceneManager.GetActiveScene().name == "Story"; i++) {
			Program.Command("tap StoryNextButton");
			MyPageTests.Run(() => false, 5);
		}
		return Battle();
	}

	// The world map's first mission with a supporter, to its confirmation (the page that starts the quests' and the modes'
	// battles).
	static QuestMenuConfirmation ToConfirmation()
	{
		Program.Command("tap QuestButton");
		Assert.True(MyPageTests.Run(() => Host.FindActive("m_WorldImagePivot")?.transform.childCount > 0 && ChatGuildTests.Idle(), 150));
		Assert.True(UICamera.Tap(Host.FindActive("m_WorldImagePivot").transform.GetChild(0).Find("m_Click").gameObject));
		Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_AreaName", "はじまりの村") && ChatGuildTests.Idle(), 150));
		Assert.True(TapBeside("はじまりの村", "m_Button"));
		Assert.True(MyPageTests.Run(() => MyPageTests.Shows("Quest1Name", "村の外れ") && ChatGuildTests.Idle(), 150));
		Assert.True(TapBeside("村の外れ", "Quest1"));
		Assert.True(MyPageTests.Run(() => Host.FindActive("QuestSupporterNode(Clone)") != null && ChatGuildTests.Idle(), 150));
		Assert.True(UICamera.Tap(Host.FindActive("QuestSupporterNode(Clone)").transform.Find("m_Click").gameObject));
		Assert.True(MyPageTests.Run(() => Host.FindActive("QuestStartButton") != null && ChatGuildTests.Idle(), 150));
		return Host.ActiveObjects().Find(go => go.GetComponent<QuestMenuConfirmation>() != null).GetComponent<QuestMenuConfirmation>();
	}

	// A mode's battle started as its page starts it: its kind and entry set as the mode's page sets them before it opens
	// the supporters and the confirmation, then the confirmation's start of that mode.
	static BattleManager_Script ToModeBattle(Action setMode, string start, params object[] args)
	{
		var confirmation = ToConfirmation();
		setMode();
		typeof(QuestMenuConfirmation).GetMethod(start, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).Invoke(confirmation, args);
		return Battle();
	}

	// The battle of the scene, once its start call has answered.
	static BattleManager_Script Battle()
	{
		BattleManager_Script battle = null;
		Assert.True(MyPageTests.Run(() => (battle = Host.FindActive("BattleManager")?.GetComponent<BattleManager_Script>()) != null && battle.IsGameStartInitEnd(), 1500));
		return battle;
	}

	// A touch of the object, or of the battlefield away from the cards and buttons, as the example gives it.
	static void Touch(string name = "700 400")
	{
		Program.Command("touch " + name);
	}

	// Frames (not waiting for real time) until the condition holds; the result windows (and a lost battle's end) are
	// touched as they wait for a touch, a friend request to the supporter is declined. Then frames keep real time again:
	// the pages after it wait for the server's answers, which worker threads decode while unpaced frames run on.
	internal static bool Play(Func<bool> until, int seconds)
	{
		Host.RealTime = false;
		bool met = MyPageTests.Run(() => {
			if (Time.frameCount % 30 == 0) {
				if (Host.FindActive("FriendNo") != null) Touch("FriendNo");
				else if (Host.FindActive("mUnitLevelUpObj") != null || Host.FindActive("mResultMenuObj") != null || Host.FindActive("mClearBackObj") != null) Touch();
				// A battle lost with no continue offered (a guild war's) waits for a touch to end.
				else if (Host.FindActive("BattleManager")?.GetComponent<BattleManager_Script>().GetContinueFlag() == true && Host.FindActive("mContinueSelectObj") == null) Touch();
			}
			return until();
		}, seconds * 30);
		Host.RealTime = true;
		return met;
	}

	// The digits a count shows (its digit sprites turned on, the highest first).
	static string Digits(string count)
	{
		ScoreManager score = Host.FindActive(count)?.GetComponent<ScoreManager>();
		return score == null ? null : string.Concat(new[] { score.mVal0Obj, score.mVal1Obj, score.mVal2Obj, score.mVal3Obj, score.mVal4Obj }.Where(digit => digit.activeSelf).Select(digit => digit.GetComponent<UISprite>().spriteName));
	}

	// The text of a label inside a window.
	static string Label(string window, string name)
	{
		return Host.FindActive(window)?.GetComponentsInChildren<UILabel>().FirstOrDefault(label => label.name == name)?.text;
	}

	// Quest 101 won: the first touch starts the battle, a touched card summons its unit for its cost, a touched unit
	// fires its charged skill at the enemies; the player's unit and the supporter beat the enemies of both waves; the
	// clear call gives the quest's exp, money and drop card, which the result windows show, then the end scene leads back
	// to MyPage.
	[Fact]
	public void AQuestBattleIsWonByTheUnitsSummonedFromItsCards()
	{
		GameServer.User user = null;
		ChatGuildTests.OnHome((state, player) => {
			user = player;
			state.List("quests").Cast<Dictionary<string, object>>().First(q => Convert.ToInt32(q["id"]) == 101)["novel_after"] = "0.0";
		}, () => {
			int money = user.Get("money");
			var battle = ToQuestBattle();
			Touch();
			Assert.True(battle.GetGameStartFlag());
			int sp = battle.GetCostCount(), cost = battle.GetArmyCost(0);
			Assert.False(battle.IsSummonUnit(0));
			Touch("Card0");
			Assert.True(battle.IsSummonUnit(0));
			Assert.Equal(sp - cost, battle.GetCostCount());
			Touch("Card4");
			Assert.True(battle.IsSummonUnit(4));
			// Its skill charged, the unit touched in the fight opens the skill's window; its yes fires the skill, whose
			// damage lands on the enemies in its range once it ends.
			Assert.True(Play(() => battle.IsBattleSkillLimit(0) && battle.GetPlayerUnit(0).GetUnitState() == UnitBase.eUNIT_STATE.eSTATE_BATTLE, 60));
			Touch("Player0");
			Assert.True(battle.GetGameSkillMenuFlag());
			var targets = Enumerable.Range(0, battle.GetEnemyCount()).Where(i => battle.GetEnemyUnit(i).GetHp() > 0).ToDictionary(i => i, i => battle.GetEnemyUnit(i).GetHp());
			Touch("SkillYes");
			Assert.True(battle.GetGameSkillFlag());
			Assert.True(Play(() => !battle.GetGameSkillFlag() && targets.Keys.All(i => battle.GetEnemyUnit(i).GetHp() < targets[i]), 30));

			Assert.True(Play(() => battle.GetQuestResultType() == eRESULT_TYPE.eSUCCESS, 240));
			Assert.Equal(3, Enumerable.Range(0, battle.GetEnemyCount()).Count(i => battle.GetEnemyUnit(i).IsDeath()));
			Assert.True(Play(() => Label("mUnitLevelUpObj", "mUserExpLabel") == "+20", 30));
			Assert.True(Play(() => Label("mResultMenuObj", "mGetYuniLabel2") == "+200", 30));
			Assert.Equal("見習い兵", Label("mEventItemDetail", "mNameLabel"));
			Assert.Equal(1, user.Cleared[101]);
			Assert.Equal(money + 200, user.Get("money"));
			Assert.True(Play(() => SceneManager.GetActiveScene().name == "MyPage" && ChatGuildTests.Idle(), 60));
		});
	}

	// Quest 101 with an evolved unit (rarity 6) as the party's first: its element's aura put on it as it is set up, the
	// battle played to its clear and back to MyPage.
	[Fact]
	public void AQuestBattleWithAnEvolvedUnitIsWon()
	{
		GameServer.User user = null;
		ChatGuildTests.OnHome((state, player) => {
			user = player;
			player.Cards[0]["card_id"] = 1003;
			state.List("quests").Cast<Dictionary<string, object>>().First(q => Convert.ToInt32(q["id"]) == 101)["novel_after"] = "0.0";
		}, () => {
			var battle = ToQuestBattle();
			Touch();
			Touch("Card0");
			Assert.True(battle.IsSummonUnit(0));
			Assert.True(Play(() => battle.GetQuestResultType() == eRESULT_TYPE.eSUCCESS, 240));
			Assert.True(Play(() => SceneManager.GetActiveScene().name == "MyPage" && ChatGuildTests.Idle(), 60));
			Assert.Equal(1, user.Cleared[101]);
		});
	}

	// Quest 101 with a lancer as the party's first: the lancer turns on the attack-slow effect, whose object the battle
	// takes, but no unit has the cover skill, so the cover's object is not taken.
	[Fact]
	public void ALancerBattleTakesTheAttackSlowObjectButNotTheCovers()
	{
		ChatGuildTests.OnHome((state, player) => player.Cards[0]["card_id"] = 1301, () => {
			var battle = ToQuestBattle();
			Assert.NotNull(battle.GetAtkSlowObj());
			Assert.Null(battle.GetCoverObj());
		});
	}

	// Quest 101 lost: its enemies (of a far higher level here) beat the summoned unit and the general; the continue
	// offered for a jewel is taken for the player's one jewel, then, lost again, refused for jewels short (its window
	// opens the jewel window, whose close brings the offer back); the offer refused, the server ends the quest (GameOver)
	// and the end scene leads back to MyPage.
	[Fact]
	public void ALostQuestBattleOffersAContinueAndEndsOnRefusal()
	{
		GameServer.User user = null;
		ChatGuildTests.OnHome((state, player) => {
			user = player;
			player.Base["juel"] = 1;
			state.List("quests").Cast<Dictionary<string, object>>().First(q => Convert.ToInt32(q["id"]) == 101)["lv"] = 1000;
		}, () => {
			var battle = ToQuestBattle();
			Touch();
			Touch("Card0");
			Assert.True(Play(() => Host.FindActive("ContinueNo") != null, 120));
			Assert.True(battle.GetGeneralUnit(0).IsDeath());
			Assert.Contains("ジュエル", Label("mContinueSelectObj", "mSpLabel"));
			Assert.NotNull(user.Quest);
			Touch("ContinueYes");
			Assert.True(Play(() => Label("mContinueSelectObj", "mJewelLabel") == "0個", 120));
			Assert.Equal(0, user.Get("juel"));
			Touch("ContinueYes");
			Assert.True(MyPageTests.Run(() => Host.FindActive("mContinueCheckObj")?.transform.localScale == Vector3.one, 100));
			Touch("BtnContinueCheck");
			Assert.True(MyPageTests.Run(() => Host.FindActive("JewelSelect") != null, 100));
			Touch("JewelSelect/BtnClose");
			Assert.True(MyPageTests.Run(() => Host.FindActive("ContinueNo") != null, 100));
			Touch("ContinueNo");
			Assert.True(Play(() => SceneManager.GetActiveScene().name == "MyPage" && ChatGuildTests.Idle(), 60));
			Assert.Null(user.Quest);
			Assert.False(user.Cleared.ContainsKey(101));
		});
	}

	// A quest battle's menu by touches: its no closes it and the battle goes on; its yes asks to leave, the asking window's
	// no goes back to the menu, its yes leaves the battle (not cleared) for MyPage.
	[Fact]
	public void AQuestBattleIsLeftFromItsMenu()
	{
		GameServer.User user = null;
		ChatGuildTests.OnHome((state, player) => user = player, () => {
			var battle = ToQuestBattle();
			Touch();
			Touch("Button_Menu");
			Assert.True(battle.GetGamePauseFlag() && Time.timeScale == 0);
			Touch("MenuNo");
			Assert.True(!battle.GetGamePauseFlag() && Time.timeScale > 0 && Host.FindActive("mMenuSelectObj") == null);
			Touch("Button_Menu");
			Touch("MenuYes");
			Touch("LastNo");
			Assert.True(MyPageTests.Run(() => Host.FindActive("MenuYes") != null && Host.FindActive("mLastSelectObj") == null, 10));
			Touch("MenuYes");
			Touch("LastYes");
			Assert.True(Play(() => SceneManager.GetActiveScene().name == "MyPage" && ChatGuildTests.Idle(), 60));
			Assert.False(user.Cleared.ContainsKey(101));
		});
	}

	// A daily quest skipped from its supporters' page before its clear, by touches: its skip button asks for the player's
	// skip items (GetQuestSkipItem), the window's OK spends one (UseQuestSkipItem) for the quest's stamina, exp and money,
	// the result window shows the change, and the skip counts as the quest's clear.
	[Fact]
	public void ADailyQuestIsSkippedWithItsSkipItems()
	{
		GameServer.User user = null;
		ChatGuildTests.OnHome((state, player) => user = player, () => {
			int items = user.Item(28), money = user.Get("money");
			Program.Command("tap QuestButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("m_WorldImagePivot")?.transform.childCount > 0 && !MainMenu.GetInstance().hasQuestWorldMap.IsWorldChange && ChatGuildTests.Idle(), 300));
			Program.Command("touch m_EventButtonAnimPrefab(Clone)");
			Assert.True(MyPageTests.Run(() => Host.FindActive("QuestDailyTop11")?.GetComponent<UITexture>()?.mainTexture != null, 300));
			Program.Command("touch QuestDailyTop11");
			Assert.True(MyPageTests.Run(() => Host.FindActive("Quest1Node") != null && ChatGuildTests.Idle(), 300));
			Program.Command("tap Quest1Node");
			Assert.True(MyPageTests.Run(() => Host.FindActive("m_CallReduction") != null && ChatGuildTests.Idle(), 300));
			Program.Command("touch m_CallReduction");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_PossLabel", items + "/99"), 100));
			Program.Command("touch m_Ok");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_CountLabel", "1回スキップしました。"), 100));
			Assert.Equal(items - 1, user.Item(28));
			Assert.Equal(money + 300, user.Get("money"));
			Assert.True(MyPageTests.Shows("m_MoneyLabel", money + "⇒" + (money + 300)));
			Assert.Equal(1, user.Cleared[401]);
		});
	}

	// A duel started from the duel top against the player ranked below: the battle sets both sides' units on their
	// pedestals and fights without a touch; its win is sent (DuelClearQuest), the result tapped through, back to MyPage, where
	// the duel top shows the window of the best rank's reward, sent to the present box; a second win at the same best rank
	// gives none, and no window opens.
	[Fact]
	public void ADuelIsFoughtOnItsOwnAndItsWinSent()
	{
		GameServer.User user = null;
		ChatGuildTests.OnHome((state, player) => {
			user = player;
			state.NewUser(new List<int> { 1201 }, "Rival");
		}, () => {
			int presents = user.Presents.Count, money = user.Get("money");
			Program.Command("tap DuelButton");
			for (int duel = 1; duel <= 2; duel++) {
				Assert.True(MyPageTests.Run(() => MyPageTests.Shows("Duel2Name", "Rival") && ChatGuildTests.Idle(), 300));
				Program.Command("touch Duel2BattleButton");
				// The confirmation shows the attack party the server keeps (DuelGetMyDeckAttack) before the start is tapped.
				Assert.True(MyPageTests.Run(() => Host.FindActive("Duel_btnStartNormal") != null && ChatGuildTests.Idle(), 150));
				MyPageTests.Run(() => false, 100);
				Program.Command("tap Duel_btnStartNormal");
				var battle = Battle();
				Assert.True(battle.GetArenaModeFlag());
				Assert.True(Play(() => battle.GetQuestResultType() == eRESULT_TYPE.eSUCCESS, 120));
				Assert.True(battle.GetEnemyUnit(0).IsDeath());
				Assert.True(Play(() => SceneManager.GetActiveScene().name == "MyPage" && ChatGuildTests.Idle(), 60));
				Assert.Equal(duel, user.Counter("duel", false));
				Assert.Null(user.Quest);
				if (duel == 1) {
					// Back on the duel top, the reward's window names the rank it is for; its OK closes it.
					Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_Message1", "[FF0000]" + user.Settings["duel_best"] + "位[-][000000]の最高ランキング報酬が\nプレゼントボックスに贈られました。[-]"), 300));
					Program.Command("touch m_OKButton");
				}
			}
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("Duel2Name", "Rival") && ChatGuildTests.Idle(), 300));
			Assert.False(MyPageTests.Run(() => Host.FindActive("DuelRewardWindow(Clone)") != null, 60));
			Assert.Equal(presents + 1, user.Presents.Count);
			Assert.Equal(money, user.Get("money"));
		});
	}

	// A duel fought from the duel event's top while the event is on: its win gives the event's points and the seconds
	// left on the clock as a time bonus (DuelClearQuest), which the result's event window counts and the player keeps.
	[Fact]
	public void ADuelDuringTheEventGivesEventPoints()
	{
		GameServer.User user = null;
		Dictionary<string, object> e = null;
		object end = null;
		try {
			ChatGuildTests.OnHome((state, player) => {
				user = player;
				state.NewUser(new List<int> { 1201 }, "Rival");
				e = (Dictionary<string, object>)state.Section("duel")["event"];
				end = e["end_date"];
				e["end_date"] = DateTimeOffset.UtcNow.AddDays(1).ToUnixTimeSeconds();
			}, () => {
				Program.Command("tap DuelButton");
				Assert.True(MyPageTests.Run(() => Host.FindActive("DuelEventTopMenu(Clone)") != null && Program.Find("Rival") != null && ChatGuildTests.Idle(), 300));
				Program.Command(MyPageTests.Shows("Duel1Name", "Rival") ? "tap Duel1BattleButton" : "tap Duel2BattleButton");
				Assert.True(MyPageTests.Run(() => Host.FindActive("Duel_btnStartNormal") != null && ChatGuildTests.Idle(), 150));
				MyPageTests.Run(() => false, 100);
				Program.Command("tap Duel_btnStartNormal");
				var battle = Battle();
				Assert.True(Play(() => battle.GetQuestResultType() == eRESULT_TYPE.eSUCCESS, 120));
				ResultMenu result = null;
				Assert.True(Play(() => (result = Host.ActiveObjects().Find(go => go.GetComponent<ResultMenu>() != null)?.GetComponent<ResultMenu>())?.mTotalGetPoint.m_Value > 0, 60));
				int points = Convert.ToInt32(user.Settings["duel_event_point"]);
				Assert.Equal(100, result.mGetPoint.m_Value);
				Assert.True(result.mTimeBouns.m_Value > 0);
				Assert.Equal(points, 100 + result.mTimeBouns.m_Value);
				Assert.Equal(points, result.mTotalGetPoint.m_Value);
				Assert.True(Play(() => MyPageTests.Shows("NowPoint", points.ToString()) && ChatGuildTests.Idle(), 120));
			});
		} finally {
			if (e != null) e["end_date"] = end;
		}
	}

	// A musou battle started as its page starts it (StartMusouQuest): its waves of enemies beaten, its kills sent
	// (ClearMusouQuest) and counted toward the musou's rewards, back to MyPage.
	[Fact]
	public void AMusouBattleSendsItsKills()
	{
		GameServer.User user = null;
		ChatGuildTests.OnHome((state, player) => {
			user = player;
			var quest = state.List("quests").Cast<Dictionary<string, object>>().First(q => Convert.ToInt32(q["id"]) == 320);
			quest["novel_prev"] = quest["novel_after"] = "0.0";
		}, () => {
			var battle = ToModeBattle(() => { dataContainer.QuestTypeID = dataContainer.QuestType.Musou; dataContainer.CurrentMusouType = 1; }, "MusouQuestStart", 0);
			Assert.True(battle.GetMatchlessModeFlag());
			Touch();
			Touch("Card0");
			Touch("Card4");
			Assert.True(battle.IsSummonUnit(0) && battle.IsSummonUnit(4));
			Assert.True(Play(() => battle.GetQuestResultType() == eRESULT_TYPE.eSUCCESS, 240));
			int kills = Enumerable.Range(0, battle.GetEnemyCount()).Count(i => battle.GetEnemyUnit(i).IsDeath());
			Assert.True(Play(() => SceneManager.GetActiveScene().name == "MyPage", 60));
			Assert.True(kills > 0);
			Assert.Equal(kills, user.Counter("musou", false));
			Assert.Null(user.Quest);
		});
	}

	// A raid battle started as its page starts it (StartRaidQuest) against the boss a quest's clear brought (the prologue
	// cleared): the units fight through the enemies to the boss until the time runs out; the damage dealt is sent
	// (ClearRaidQuest) and taken from the boss's HP on the server.
	[Fact]
	public void ARaidBattleSendsTheDamageDealtToTheBoss()
	{
		Dictionary<string, object> boss = null;
		GameServer.User user = null;
		ChatGuildTests.OnHome((state, player) => {
			user = player;
			player.Cleared[301] = player.Cleared[302] = 1;
			var flags = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic;
			Assert.True((bool)typeof(GameServer.Handlers).GetMethod("RaidEncounter", flags).Invoke(null, new object[] { new GameServer.Call("ClearQuest", new Dictionary<string, object>(), new GameServer.Session { User = player }, "") }));
			boss = ((List<Dictionary<string, object>>)typeof(GameServer.Handlers).GetField("raidBosses", flags).GetValue(null)).Last();
		}, () => {
			var battle = ToModeBattle(() => {
				dataContainer.QuestTypeID = dataContainer.QuestType.RaidMain;
				dataContainer.CurrentRaidBoss = new LitJson.CalreTo.RaidBossContainer { raid_id = 1, owner_user_id = user.Id, boss_seq_id = Convert.ToInt32(boss["boss_seq_id"]) };
			}, "RaidQuestStart", 0);
			Assert.True(battle.GetSubjugationFlag());
			int hp = battle.GetBossUnit(0).GetHp();
			Touch();
			Touch("Card0");
			Touch("Card4");
			Assert.True(Play(() => battle.GetContinueFlag(), 240));
			int damage = battle.GetRaidDamage();
			Assert.True(damage > 0);
			Assert.Equal(hp - damage, battle.GetBossUnit(0).GetHp());
			Assert.True(Play(() => SceneManager.GetActiveScene().name == "MyPage", 60));
			Assert.Equal(Convert.ToInt32(boss["max_hp"]) - damage, Convert.ToInt32(boss["hp"]));
			Assert.Null(user.Quest);
		});
	}

	// A raid boss with less HP left than one fight deals (seeded, the party's unit a strong one), fought from the raid's top
	// by touches (the world map's raid button on its status bar, the boss, the supporter, the start): the battle's boss has
	// the HP left, and the fight's damage defeats it (ClearRaidQuest answers 702); back on the top its result shows
	// (RaidQuestSuccess), whose OK receives the boss's rewards into the present box (UpdateRaidResult) and counts the kill.
	[Fact]
	public void ARaidBossIsDefeatedByTouchAndItsRewardReceived()
	{
		Dictionary<string, object> boss = null;
		GameServer.User user = null;
		ChatGuildTests.OnHome((state, player) => {
			user = player;
			player.Cleared[301] = player.Cleared[302] = 1;
			var flags = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic;
			Assert.True((bool)typeof(GameServer.Handlers).GetMethod("RaidEncounter", flags).Invoke(null, new object[] { new GameServer.Call("ClearQuest", new Dictionary<string, object>(), new GameServer.Session { User = player }, "") }));
			boss = ((List<Dictionary<string, object>>)typeof(GameServer.Handlers).GetField("raidBosses", flags).GetValue(null)).Last();
			boss["hp"] = 1000;
			player.Cards[0]["card_id"] = 1003;
			player.Cards[0]["level"] = 70;
		}, () => {
			int presents = user.Presents.Count;
			foreach (string touch in "QuestButton,m_RaidButton,RaidBossButton,QuestSupporterNode(Clone)/m_Click,Raid_btnStartNormal".Split(',')) {
				Assert.True(MyPageTests.Run(() => Program.Find(touch) != null && ChatGuildTests.Idle(), 300), touch + Program.Screen());
				Touch(touch);
			}
			Battle();
			Touch();
			Touch("Card0");
			Touch("Card4");
			Assert.True(Play(() => SceneManager.GetActiveScene().name == "MyPage", 300));
			Assert.Equal(0, Convert.ToInt32(boss["hp"]));
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("MyMessageLabel", "[0055FF][Lv.10]魔竜ガイを討伐しました。[-]") && ChatGuildTests.Idle(), 600));
			Touch("Button_OK");
			Assert.True(MyPageTests.Run(() => Host.FindActive("RaidQuestSuccess(Clone)") == null && ChatGuildTests.Idle(), 300));
			Assert.Equal(new[] { "ジュエル", "ゴールド" }, user.Presents.Skip(presents).Select(p => (string)p["message_text"]).ToArray());
			Assert.Equal(1, user.Counter("raid", false));
		});
	}

	// A guild war battle started from the war map as the guild's page starts it (a base of the other guild, the supporter,
	// the start: StartGvgQuest) during a round: the HP the enemies lost (all of it for a win) is sent (ClearGvgQuestEx) as
	// the player's and the guild's war points, which the result shows on its own panel; the guild's top then shows the points still needed
	// for its next reward.
	[Fact]
	public void AGuildWarBattleSendsTheDamageDoneAsWarPoints()
	{
		GameServer.User user = null;
		Dictionary<string, object> gvg = null;
		object rounds = null;
		try {
			ChatGuildTests.OnHome((state, player) => {
				user = player;
				gvg = state.Section("gvg");
				rounds = gvg["rounds"];
				gvg["rounds"] = new List<object> { new List<object> { "00:00", "23:59" }, new List<object> { "23:59", "23:59" }, new List<object> { "23:59", "23:59" } };
				GameServer.Handlers.Handle(new GameServer.Call("CreateClan", new Dictionary<string, object> { { "name", "Hawks" }, { "summary", "" }, { "style_id", 0 }, { "limit", 0 } }, new GameServer.Session { User = player }, null));
			}, () => {
				Program.Command("tap GuildButton");
				Assert.True(MyPageTests.Run(() => MyPageTests.Shows("GuildName", "Hawks") && ChatGuildTests.Idle(), 150));
				Program.Command("tap BattleButton");
				Assert.True(MyPageTests.Run(() => Host.FindActive("m_BasePivot")?.transform.childCount > 9 && ChatGuildTests.Idle(), 200));
				Assert.True(UICamera.Tap(Host.FindActive("m_BasePivot").transform.GetChild(9).Find("m_Click").gameObject));
				Program.Command("tap tx_c1_btn_yes");
				Assert.True(MyPageTests.Run(() => Host.FindActive("QuestSupporterNode(Clone)") != null && ChatGuildTests.Idle(), 150));
				Assert.True(UICamera.Tap(Host.FindActive("QuestSupporterNode(Clone)").transform.Find("m_Click").gameObject));
				Assert.True(MyPageTests.Run(() => Host.FindActive("GVGStartNormal") != null && ChatGuildTests.Idle(), 150));
				Program.Command("tap GVGStartNormal");
				var battle = Battle();
				Assert.True(battle.GetGvGModeFlag());
				Touch();
				Touch("Card0");
				Touch("Card4");
				// A win sends -1 (all the enemies' HP), a loss the HP they lost.
				Assert.True(Play(() => battle.IsGvGConnectOrder(), 300));
				int damage = battle.GetGvGDamage() == -1 ? dataContainer.QuestEnemyList.Sum(enemy => enemy.last_hp) : battle.GetGvGDamage();
				// The result counts them up: the base points, and the points gained.
				Assert.True(Play(() => Digits("mBaseScoreManager") == damage.ToString() && Digits("mAcquisitionScoreManager") == damage.ToString(), 60));
				// Its panel alone, not the normal, duel or tower ones.
				Assert.Equal(new[] { "mResultGvG" }, new[] { "mResultNormal", "mResultGvG", "mResultDuel", "mResultTower" }.Where(panel => Host.FindActive(panel) != null));
				Assert.True(Play(() => SceneManager.GetActiveScene().name == "MyPage", 120));
				Assert.True(damage > 0);
				Assert.Equal(damage, user.Counter("gvg", false));
				Assert.Null(user.Quest);
				// The guild's top: the points still needed for its next reward.
				int next = ((List<object>)gvg["point_rewards"]).Cast<Dictionary<string, object>>().Select(reward => Convert.ToInt32(reward["point"])).First(point => point > damage);
				Program.Command("tap GuildButton");
				Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_nextItemPt", "あと" + (next - damage) + "ptでゲット！"), 150));
			});
		} finally {
			if (gvg != null) gvg["rounds"] = rounds;
		}
	}

	// A sparring challenge another member posted to the guild chat, taken from its post (its challenge button, the party's
	// confirmation, the start: SparringStartQuest): the duel is fought on its own, its result and each unit's damage sent
	// (SparringClearQuest) are what the post's result shows (ViewResultSparring), back to MyPage; its window shows them.
	[Fact]
	public void ASparringChallengeFromTheGuildChatIsFoughtAndItsResultPosted()
	{
		GameServer.User user = null;
		Dictionary<string, object> Call(GameServer.User who, string method, Dictionary<string, object> args)
		{
			return GameServer.Handlers.Handle(new GameServer.Call(method, args, new GameServer.Session { User = who }, null));
		}
		ChatGuildTests.OnHome((state, player) => {
			user = player;
			Call(player, "CreateClan", new Dictionary<string, object> { { "name", "Hawks" }, { "summary", "" }, { "style_id", 0 }, { "limit", 0 } });
			var rival = state.NewUser(new List<int> { 1201 }, "Rival");
			Call(rival, "AddRecruitUser", new Dictionary<string, object> { { "clan_id", player.Base["clan_id"] } });
			Assert.Equal(0, Convert.ToInt32(Call(rival, "SendSparringChat", new Dictionary<string, object> { { "message", "手合わせお願いします！" } })["rescode"]));
		}, () => {
			MyPageTransControl.Instance.Trans("GuildChatMenu");
			Assert.True(MyPageTests.Run(() => Host.FindActive("m_TrainingButton0") != null && ChatGuildTests.Idle(), 200));
			Assert.True(UICamera.Tap(Host.FindActive("m_TrainingButton0")));
			Assert.True(MyPageTests.Run(() => Host.FindActive("Duel_btnStartNormal2") != null && ChatGuildTests.Idle(), 200));
			MyPageTests.Run(() => false, 100);
			Program.Command("tap Duel_btnStartNormal2");
			var battle = Battle();
			Assert.True(battle.GetArenaModeFlag() && dataContainer.IsSparring);
			Assert.True(Play(() => battle.GetQuestResultType() != eRESULT_TYPE.eNO_RESULT, 180));
			bool won = battle.GetQuestResultType() == eRESULT_TYPE.eSUCCESS;
			Assert.True(Play(() => SceneManager.GetActiveScene().name == "MyPage", 60));
			Assert.Null(user.Quest);
			var result = Call(user, "ViewResultSparring", new Dictionary<string, object> { { "chat_id", dataContainer.SparringChatId } });
			Assert.Equal(battle.GetPlayerUnit(0).mTotalDamage, Convert.ToInt32(((List<object>)result["enemy_damage"])[0]));
			Assert.Equal(battle.GetEnemyUnit(0).mTotalDamage, Convert.ToInt32(((List<object>)result["damage"])[0]));
			Assert.True(battle.GetPlayerUnit(0).mTotalDamage > 0);
			Assert.Equal(won ? 3 : 4, Convert.ToInt32(((Dictionary<string, object>)((List<object>)Call(user, "GetChatList", new Dictionary<string, object> { { "chat_type", 1 }, { "room_id", user.Base["clan_id"] } })["chat_list"]).Cast<Dictionary<string, object>>().Single(x => Convert.ToInt64(x["chat_id"]) == dataContainer.SparringChatId))["chat_type"]));
			// The post's result button: the window shows each unit's damage in full.
			MyPageTransControl.Instance.Trans("GuildChatMenu");
			Assert.True(MyPageTests.Run(() => Host.FindActive("m_TrainingButton0") != null && ChatGuildTests.Idle(), 200));
			Assert.True(UICamera.Tap(Host.FindActive("m_TrainingButton0")));
			AtlasNumber[] damages = null;
			Assert.True(MyPageTests.Run(() => (damages = Host.ActiveObjects().Where(go => go.GetComponent<BattleMVPUnitNode>() != null).Select(go => go.GetComponentInChildren<AtlasNumber>()).Where(damage => damage.m_Value > 0).ToArray()).Any(damage => damage.m_Value >= 10), 200));
			Assert.All(damages, damage => Assert.Equal(damage.m_Value.ToString(), string.Concat(damage.GetComponentsInChildren<UISprite>().Where(digit => digit.enabled).Reverse().Select(digit => digit.spriteName))));
		});
	}

	// A tower battle started from the tower's top as its pages start it (the enemy's cell, its window's yes, the party's
	// start: TowerStartQuest): the battle sets both sides out and fights on its own; its win sent (TowerClearQuest) moves
	// the player on to the next cell.
	[Fact]
	public void ATowerBattleWonMovesOnACell()
	{
		GameServer.User user = null;
		ChatGuildTests.OnHome((state, player) => {
			user = player;
			var rival = state.NewUser(new List<int> { 1201 }, "Rival");
			// The tower's enemy: the rival (a wind unit the player's fire unit beats).
			TowerEnemy(state, player, rival);
		}, () => {
			ToTowerStart();
			Program.Command("tap StartNormalButton");
			var battle = Battle();
			Assert.True(battle.GetTowerModeFlag());
			Assert.True(Play(() => battle.GetQuestResultType() == eRESULT_TYPE.eSUCCESS, 180));
			Assert.True(Play(() => SceneManager.GetActiveScene().name == "MyPage", 60));
			Assert.Null(user.Quest);
			Assert.Equal(2, Convert.ToInt32(((Dictionary<string, object>)user.Settings["tower"])["now_grid"]));
			Assert.Equal(1, user.Counter("tower", false));
		});
	}

	// The rival made the player's tower enemy (the tower top asked for first, as the tower's page does).
	static void TowerEnemy(GameServer.State state, GameServer.User player, GameServer.User rival)
	{
		GameServer.Handlers.Handle(new GameServer.Call("GetTowerTop", new Dictionary<string, object>(), new GameServer.Session { User = player }, null));
		((Dictionary<string, object>)player.Settings["tower"])["enemy_index"] = state.Users.Where(u => u != player && u.Cards.Count > 0).ToList().IndexOf(rival);
	}

	// The tower's first cell touched and its fight confirmed: the party page, ready to start.
	static void ToTowerStart()
	{
		MyPageTransControl.Instance.Trans("TowerTopMenu");
		Assert.True(MyPageTests.Run(() => Host.FindActive("TowerItem(Clone)") != null && ChatGuildTests.Idle(), 300));
		Program.Command("tap TowerItem(Clone)#1");
		Assert.True(MyPageTests.Run(() => Host.FindActive("YesButton") != null, 300));
		Program.Command("tap YesButton");
		Assert.True(MyPageTests.Run(() => Host.FindActive("StartNormalButton") != null && ChatGuildTests.Idle(), 300));
	}

	// A tower battle lost against an enemy whose one unit stands in the list's second entry but on the first slot (the
	// list out of slot order): the result's HP bar of that slot shows the HP the unit has left, the others stay empty.
	[Fact]
	public void ATowerResultFillsTheHpBarOfTheEnemysSlot()
	{
		ChatGuildTests.OnHome((state, player) => {
			var rival = state.NewUser(new List<int> { 1501 }, "Rival");
			rival.Cards[0]["level"] = 70;
			TowerEnemy(state, player, rival);
		}, () => {
			ToTowerStart();
			var deck = dataContainer.TowerEnemy.deck_list;
			(deck[0], deck[1]) = (deck[1], deck[0]);
			Program.Command("tap StartNormalButton");
			var battle = Battle();
			Assert.True(Play(() => Host.FindActive("mResultTower") != null && !battle.GetTowerClear(), 240));
			var bars = (UISprite[])typeof(BattleTowerResult).GetField("m_HpBar", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Host.FindActive("mResultTower").GetComponent<BattleTowerResult>());
			Assert.True(bars[0].fillAmount > 0);
			Assert.Equal(0, bars[1].fillAmount);
		});
	}

	// A new player's tutorial battle played by touches to its end: its pages turned by a touch of the screen, the four
	// units of its page 3 summoned by touching the buttons over their cards; its orders given by a drag from a unit to
	// the enemy (or the place) its page points at; the level-up, the summon and the skill by their buttons, the skill
	// fired by its window's yes; the battle won, the tutorial goes on in its next scene.
	[Fact]
	public void TheTutorialBattleIsPlayedByTouches()
	{
		try {
			Program.Start(Program.StartServer(), System.IO.Path.Combine(System.IO.Path.GetTempPath(), "tutorial-" + Guid.NewGuid().ToString("N")));
			Assert.True(MyPageTests.Run(() => Program.Find("TitleBG") != null, 900));
			Host.RealTime = false;
			foreach (var (tap, next) in new[] { ("TitleBG", "ConsentYes"), ("ConsentYes", "ConfirmationYes"), ("ConfirmationYes", "StoryNextButton"), ("StoryNextButton", "Battle") }) {
				Assert.True(MyPageTests.Run(() => (Time.frameCount % 15 != 0 || Program.Command("tap " + tap)) && (SceneManager.GetActiveScene().name == next || Program.Find(next) != null), 10000));
			}
			BattleTutorialMix tutorial = null;
			Assert.True(MyPageTests.Run(() => (tutorial = Host.ActiveObjects().Find(go => go.GetComponent<BattleTutorialMix>() != null)?.GetComponent<BattleTutorialMix>()) != null, 3000));
			var battle = Battle();
			var page = typeof(BattleTutorialMix).GetField("mState", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			string Page() { return page.GetValue(tutorial).ToString(); }
			// The touch each page waits for (a touch of the screen turns its text).
			string Next() {
				switch (Page()) {
				case "eSTATE_PAGE3": return "touch " + Host.ActiveObjects().Find(go => go.GetComponent<TutorialButton>() != null).name;
				case "eSTATE_PAGE9": return Host.FindActive("mP9UnitTapS") != null ? "drag mP9UnitTapS mP9UnitTapE" : "touch 700 400";
				case "eSTATE_PAGE13": return Host.FindActive("mP13UnitTapS") != null ? "drag mP13UnitTapS mP13UnitTapE" : "touch 700 400";
				case "eSTATE_PAGE_ADD5": return "touch LevelUpButton";
				case "eSTATE_PAGE_ADD7": return "touch SummonButton";
				case "eSTATE_PAGE18": return Host.FindActive("SkillYes") != null ? "touch SkillYes" : "touch SkillButton";
				default: return "touch 700 400";
				}
			}
			var pages = new List<string>();
			bool Until(Func<bool> done) {
				return MyPageTests.Run(() => {
					if (SceneManager.GetActiveScene().name == "Battle" && (pages.Count == 0 || pages.Last() != Page())) pages.Add(Page());
					if (done()) return true;
					if (Time.frameCount % 20 == 0 && SceneManager.GetActiveScene().name == "Battle") Program.Command(Next());
					return false;
				}, 20000);
			}
			Assert.True(Until(() => Page() == "eSTATE_PAGE4"));
			Assert.True(Enumerable.Range(0, 5).All(i => battle.IsSummonUnit(i)));
			Assert.True(Until(() => battle.GetQuestResultType() == eRESULT_TYPE.eSUCCESS));
			Assert.Equal(0, battle.GetEnemyScoreManager().GetScore());
			Assert.True(battle.GetBossUnit(0).GetHp() <= 0);
			Assert.Contains("eSTATE_PAGE13", pages);
			Assert.Contains("eSTATE_PAGE18", pages);
			Assert.True(Until(() => SceneManager.GetActiveScene().name == "Tutorial"));
		} finally {
			Host.End();
		}
	}
}
