// The quest pages as a returning player goes them from the home (ChatGuildTests.OnHome) by taps and touches: the world's
// cities, the stamina offer, the event banner's pages, hero quests, hero trial smelting and the story library. What the
// screen shows and what the game server stand-in holds are checked.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class QuestTests
{
	// Taps the object (Program.Find: a name, a path, NAME#N or a text shown) once the page waits for the player.
	static void Tap(string name)
	{
		Assert.True(MyPageTests.Run(() => Program.Find(name) != null && ChatGuildTests.Idle(), 300), name + Program.Screen());
		Assert.True(UICamera.Tap(Program.Find(name)), name);
	}

	// Touches the object once the page waits for the player.
	static void Touch(string name)
	{
		Assert.True(MyPageTests.Run(() => Program.Find(name) != null && ChatGuildTests.Idle(), 300), name + Program.Screen());
		Program.Command("touch " + name);
	}

	// The quest button's world map, ready.
	static void WorldMap()
	{
		Program.Command("tap QuestButton");
		Assert.True(MyPageTests.Run(() => Host.FindActive("m_WorldImagePivot")?.transform.childCount > 0 && !MainMenu.GetInstance().hasQuestWorldMap.IsWorldChange && ChatGuildTests.Idle(), 300));
	}

	// The page of an event banner of the world map, touched once its banner shows.
	static void EventPage(string link)
	{
		WorldMap();
		Tap("m_EventButtonAnimPrefab(Clone)");
		Assert.True(MyPageTests.Run(() => Host.FindActive(link)?.GetComponent<UITexture>()?.mainTexture != null, 300), Program.Screen());
		Program.Command("touch " + link);
	}

	static void Shown(string name, string text)
	{
		Assert.True(MyPageTests.Run(() => MyPageTests.Shows(name, text), 300), text + Program.Screen());
	}

	// The supporter list, its second supporter and the confirmation's start touched: the server's battle begins with them
	// and the battle's scene (or the story before it) loads.
	static void StartWithSupporter(GameServer.User user, string start, int questId)
	{
		Assert.True(MyPageTests.Run(() => Program.Find("QuestSupporterNode(Clone)/m_NameLabel#2") != null && ChatGuildTests.Idle(), 300));
		string supporter = Program.Find("QuestSupporterNode(Clone)/m_NameLabel#2").GetComponent<UILabel>().text;
		Touch("QuestSupporterNode(Clone)/m_Click#2");
		Touch(start);
		Assert.True(MyPageTests.Run(() => SceneManager.GetActiveScene().name == "Battle" || SceneManager.GetActiveScene().name == "Story", 300));
		Assert.Equal(questId, Convert.ToInt32(user.Quest["quest_id"]));
		Assert.Equal(supporter, GameServer.Program.State.FindUser(Convert.ToInt64(user.Quest["support_id"])).Name);
	}

	// The first stage cleared opens the second city: the world map shows both, the second one's area and its mission.
	[Fact]
	public void TheSecondCityOpensWithItsAreaAndMissionOnceTheFirstStageIsCleared()
	{
		ChatGuildTests.OnHome((state, player) => player.Cleared[101] = 1, () => {
			WorldMap();
			Assert.Equal(2, Host.FindActive("m_WorldImagePivot").transform.childCount);
			Tap("m_WorldImagePivot/m_Prefab(Clone)/m_Click#2");
			Shown("m_AreaName", "霧の森");
			Tap("m_Button");
			Shown("Quest1Name", "森の入口");
			Shown("Quest1Info", "霧の奥へ。");
		});
	}

	// A mission short of stamina offers the jewel's recovery (RestHp); recovered, the mission starts with the second of
	// two supporters and its story before the battle is told.
	[Fact]
	public void AMissionShortOfStaminaIsRecoveredWithAJewelThenStartedWithTheSecondSupporter()
	{
		GameServer.User user = null;
		ChatGuildTests.OnHome((state, player) => {
			user = player;
			player.Base["hp"] = 1.0;
		}, () => {
			int jewels = user.Get("juel");
			WorldMap();
			Tap("m_WorldImagePivot/m_Prefab(Clone)/m_Click");
			Tap("m_Button");
			Tap("Quest1");
			Shown("m_LabelText", "[ff0000]LPが不足しています。\nジュエル1個を消費して\nLPを回復しますか？");
			Tap("tx_c1_btn_yes");
			Shown("m_LabelText", "[ff0000]LPが全回復しました。");
			Assert.Equal(jewels - 1, user.Get("juel"));
			Tap("tx_c1_btn_ok");
			Tap("Quest1");
			StartWithSupporter(user, "QuestStartButton", 101);
			Shown("mStoryTextTop", "村の外れに魔物が現れた。");
		});
	}

	// Each page of the event banner (a touch on its link, the layout's own click) opens and starts its quest: its
	// quest (or difficulty) touched, the second supporter, its start button; quests without a story ("0.0") go straight to the battle. The
	// Round1 page shows the team of the event's special cards (the first at its level 70), its skill window opened and closed by
	// touches; its start asks for the partner app, which this device doesn't have.
	[Theory]
	[InlineData("QuestDailyTop11", "Quest1Node", "QuestStartButton", 401)]
	[InlineData("QuestDropTop12", "StartButton", "QuestStartButton", 411)]
	[InlineData("MiniStoryQuest", "MiniStoryQuestNode(Clone)/m_Click", "MiniStory_btnStart", 421)]
	[InlineData("QuestSuperDailyTop14", "Quest1Node", "QuestStartButton", 431)]
	[InlineData("Round1Menu", "StartButton", "StartButton", 0)]
	public void AnEventBannersPageOpensAndStartsItsQuest(string link, string quest, string start, int questId)
	{
		GameServer.User user = null;
		ChatGuildTests.OnHome((state, player) => user = player, () => {
			EventPage(link);
			if (questId == 0) {
				Touch(quest);
				Touch("QuestSupporterNode(Clone)/m_Click#2");
				Shown("m_Status1Line1ValueLabel", "70/70");
				Touch("SkillViewButton");
				Shown("m_Labels3", "フレンド以外はパートナースキルが有効になりません。");
				Touch("m_CloseButton");
				Assert.True(MyPageTests.Run(() => Host.FindActive("SkillInfoWindow(Clone)") == null, 60));
				Touch(start);
				Shown("m_LabelText", "[ff0000]※Round1アプリがインストールされていません※\n\nRound1アプリのインストールと、\nRound1アプリ内にて参加登録を行って下さい。");
				Assert.Null(user.Quest);
				return;
			}
			Touch(quest);
			StartWithSupporter(user, start, questId);
			Assert.Equal("Battle", SceneManager.GetActiveScene().name);
		});
	}

	// The story event's page by touches: its first quest won (the battle started by a touch of the field and a card, the
	// result touched through); back on the page, the points window shows the points won (GetStoryEventTop) with its fence
	// over the page (a touch of another quest meets it), its OK closes it and the reward reached is told (100 points' gold);
	// that closed, the page shows the points held and those to the next reward, and the second of the event's three quests
	// starts.
	[Fact]
	public void TheStoryEventsQuestWonShowsItsPointsThenItsSecondQuestStarts()
	{
		GameServer.User user = null;
		ChatGuildTests.OnHome((state, player) => user = player, () => {
			EventPage("QuestStoryTop13");
			Touch("Quest1");
			StartWithSupporter(user, "Story_btnStartLv1", 421);
			Assert.True(MyPageTests.Run(() => Host.FindActive("BattleManager")?.GetComponent<BattleManager_Script>()?.IsGameStartInitEnd() == true, 1500));
			Program.Command("touch 700 400");
			Program.Command("touch Card0");
			Program.Command("touch Card4");
			Assert.True(BattleFlowTests.Play(() => SceneManager.GetActiveScene().name == "MyPage", 600));
			Shown("GetPointValue", "[FF0000]     100[-][320703]pt[-]");
			Assert.Equal(100, user.Counter("event_13", false));
			Program.Command("touch Quest2");
			Touch("m_OKButton");
			Shown("m_Message", "[FF0000]100[-][320703]ポイント達成報酬が\nプレゼントボックスに贈られました。[-]");
			Touch("m_OKButton");
			Shown("TotalPointValue", "100");
			Shown("NextPoint", "200");
			Shown("Quest2Name", "英雄譚 第二話");
			Touch("Quest2");
			StartWithSupporter(user, "Story_btnStartLv1", 424);
		});
	}

	// The mini-story's party page whose support decks the server refuses (a non-zero result code): the error popup, whose
	// retry loads the page.
	[Fact]
	public void TheMiniStorysPartyPageRefusedIsRetried()
	{
		ChatGuildTests.OnHome((state, player) => { }, () => {
			ModesTests.Refusing("GetSupportDeck", () => {
				EventPage("MiniStoryQuest");
				Touch("MiniStoryQuestNode(Clone)/m_Click");
				Touch("QuestSupporterNode(Clone)/m_Click#2");
				Assert.True(MyPageTests.Run(() => Host.FindActive("PopupMessage(Clone)") != null, 300));
			});
			Program.Command("tap tx_c1_btn_yes");
			Assert.True(MyPageTests.Run(() => Host.FindActive("MiniStory_btnStart") != null && ChatGuildTests.Idle(), 300));
		});
	}

	// The hero quest of a unit the player holds (the hero button of the world map), its node touched, starts its battle.
	[Fact]
	public void AHeldUnitsHeroQuestStartsItsBattle()
	{
		GameServer.User user = null;
		ChatGuildTests.OnHome((state, player) => user = player, () => {
			WorldMap();
			Tap("m_HeroButtonAnimPrefab(Clone)");
			Shown("m_UnitName", "剣士アレン");
			Touch("m_NodeClick");
			StartWithSupporter(user, "QuestStartButton", 461);
		});
	}

	// The hero trial page (its help shown on the first visit, read and closed) leads to smelting: an element without orbs
	// is refused there, one orb of another becomes money (UseSmeltingItem) and the result shows.
	[Fact]
	public void HeroTrialSmeltingRefusesAMissingOrbAndTurnsOneOrbIntoMoney()
	{
		GameServer.User user = null;
		ChatGuildTests.OnHome((state, player) => {
			user = player;
			player.AddItem(33, -player.Item(33));
		}, () => {
			int money = user.Get("money");
			EventPage("HeroTrialQuestMenu");
			Assert.True(MyPageTests.Run(() => Host.FindActive("Page2") != null, 300));
			Tap("RightArrowButton");
			Shown("MyTitleLabel", "精錬");
			Tap("CloseButton");
			Touch("TransButton");
			Touch("Element1Button_1");
			Shown("m_LabelText", "[ff0000]精錬に必要な宝玉が不足しています。");
			Touch("tx_c1_btn_ok");
			Touch("Element1Button_0");
			Shown("PossNumLabel", "3");
			Touch("PlusButton");
			Touch("DecideButton");
			Shown("MyAmountLabel", "×500");
			Shown("PossNumLabel", "2");
			Assert.Equal(2, user.Item(32));
			Assert.Equal(0, user.Item(33));
			Assert.Equal(money + 500, user.Get("money"));
		});
	}

	// The hero trial's first visit by touch, the help button's guide not yet seen: its help opens over the guide and can't
	// be closed till read (Help/HeroTrialQuestMenu.txt's two pages); then the guide is ended by a touch, and the trial's
	// quest, its second supporter and its start are touched and its battle begins; left by its menu, the trial's page is
	// back (its loaders, moved out with their manager, loaded) and its quest is touched again.
	[Fact]
	public void TheHeroTrialsFirstVisitEndsTheHelpButtonsGuideAndStartsItsQuestByTouch()
	{
		GameServer.User user = null;
		ChatGuildTests.OnHome((state, player) => user = player, () => {
			EventPage("HeroTrialQuestMenu");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("MyTitleLabel", "英雄の試練") && Host.FindActive("Page2") != null, 150));
			Program.Command("touch CloseButton");
			Assert.True(MyPageTests.Run(() => ChatGuildTests.Idle(), 30) && Host.FindActive("HelpPagePopup(Clone)") != null);
			Program.Command("touch RightArrowButton");
			Shown("MyTitleLabel", "精錬");
			Program.Command("touch CloseButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("HelpPagePopup(Clone)") == null, 30));
			Shown("Message", "ヘルプボタンを追加したよ！\n困ったときは押してみてね！");
			Program.Command("touch Click(Clone)");
			Assert.True(MyPageTests.Run(() => !MyPageTutorialManager.IsTutorial() && MyPageTutorialData.Get(MyPageTutorialData.TutorialType.HelpButton), 30));
			Program.Command("touch Quest1Node");
			Assert.True(MyPageTests.Run(() => Program.Find("QuestSupporterNode(Clone)/m_Click#2") != null && ChatGuildTests.Idle(), 300));
			Program.Command("touch QuestSupporterNode(Clone)/m_Click#2");
			Assert.True(MyPageTests.Run(() => Host.FindActive("QuestStartButton") != null && ChatGuildTests.Idle(), 300));
			Program.Command("touch QuestStartButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("BattleManager")?.GetComponent<BattleManager_Script>()?.IsGameStartInitEnd() == true, 1500));
			Assert.Equal(441, Convert.ToInt32(user.Quest["quest_id"]));
			foreach (string touch in "700 400,Button_Menu,MenuYes,LastYes".Split(',')) Program.Command("touch " + touch);
			Assert.True(BattleFlowTests.Play(() => SceneManager.GetActiveScene().name == "MyPage" && Host.FindActive("Quest1Node") != null && ChatGuildTests.Idle(), 60));
			Touch("Quest1Node");
			Assert.True(MyPageTests.Run(() => Program.Find("QuestSupporterNode(Clone)/m_Click#2") != null, 300));
		}, () => PlayerPrefs.SetInt("MyPageTutorial", (1 << (int)MyPageTutorialData.TutorialType.HelpButton) - 1));
	}

	// The story library (the Other menu's Story) lists the main story's chapters of the quests cleared; a chapter's story
	// is told again.
	[Fact]
	public void TheLibraryRetellsTheStoryOfAClearedQuest()
	{
		ChatGuildTests.OnHome((state, player) => player.Cleared[101] = 1, () => {
			Program.Command("tap MenuButton");
			Tap("Story");
			Tap("メインストーリー");
			Assert.True(MyPageTests.Run(() => !MyPageTests.Shows("m_StoryTitle", "討伐イベント"), 100));
			Tap("メインストーリー");
			Shown("m_StoryTitle", "村の外れ 1");
			Assert.Single(Host.ActiveObjects().FindAll(go => go.name == "m_StoryTitle"));
			Tap("村の外れ 1");
			Assert.True(MyPageTests.Run(() => SceneManager.GetActiveScene().name == "Story", 300));
			Shown("mStoryTextTop", "村の外れに魔物が現れた。");
		});
	}
	// Story 1 of the main story, its script and character images the given ones, opened from the menu's story list; then
	// told runs (the server's novel put back after).
	static void TellStory(string data, List<object> img, Action told)
	{
		Dictionary<string, object> novels = null;
		object novel = null;
		try {
			ChatGuildTests.OnHome((state, player) => {
				player.Cleared[101] = 1;
				novels = state.Section("novels");
				novel = novels["0000101"];
				novels["0000101"] = new Dictionary<string, object> {
					{ "data", data }, { "img", img }, { "bgi", new List<object>() }, { "bgm", new List<object>() } };
			}, () => {
				Program.Command("tap MenuButton");
				Tap("Story");
				Tap("メインストーリー");
				Assert.True(MyPageTests.Run(() => !MyPageTests.Shows("m_StoryTitle", "討伐イベント"), 100));
				Tap("メインストーリー");
				Tap("村の外れ 1");
				told();
			});
		} finally {
			if (novels != null) novels["0000101"] = novel;
		}
	}
	// A story told by narration alone (its script lists no character images and no backgrounds) loads and is told.
	[Fact]
	public void AStoryWithoutCharactersOrBackgroundsIsTold()
	{
		TellStory("村の外れに魔物が現れた。$nex$end", new List<object>(), () => {
			Assert.True(MyPageTests.Run(() => SceneManager.GetActiveScene().name == "Story", 300));
			Shown("mStoryTextTop", "村の外れに魔物が現れた。");
		});
	}
	// A story whose first character, placed on the left on its first page, stays on its second and is cleared on its
	// third for another on the right: stepped back from the third page, the second shows the first character alone again.
	[Fact]
	public void AStoryPageSteppedBackToShowsTheCharactersItHad()
	{
		TellStory("$pos0$chr00010一。$nex二。$nex$dca$pos2$chr00020三。$nex$end", new List<object> { 0, 1 }, () => {
			foreach (string page in new[] { "一。", "二。", "三。" }) {
				Assert.True(MyPageTests.Run(() => MyPageTests.Shows("mStoryTextTop", page) && Host.FindActive("mEndObject") != null, 300), page + Program.Screen());
				Program.Command(page == "三。" ? "tap StoryBackButton" : "tap StoryNextButton");
			}
			Shown("mStoryTextTop", "二。");
			Assert.Equal(new List<float> { -310f }, Host.ActiveObjects().FindAll(go => go.name == "mBodySp").ConvertAll(go => go.transform.parent.localPosition.x));
		});
	}
}
