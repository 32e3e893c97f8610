// The home's jobs as a player does them on a returning player's MyPage (MyPageTests.OnMyPage, ChatGuildTests.OnHome): the
// news and banners, the first-visit guides, the login bonus, presents, the post, trophies, emblems and panel missions.
// What the screen shows and what the game server stand-in holds are checked.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class HomeTests
{
	// The guide's touches until it ends (false if it doesn't), or until the text shows.
	static bool FollowGuide(string until = null)
	{
		for (int i = 0; i < 60 && MyPageTutorialManager.IsTutorial() && (until == null || !Shown(until)); i++) {
			// A popup's OK over the guide, the button or screen the guide asks for, a popup's button it waits for, or its screen.
			string armed = new[] { "ButtonClick(Clone)", "Click(Clone)" }.FirstOrDefault(name => Host.FindActive(name)?.GetComponent<OnClickCallAction>().m_Action != null);
			string target = new[] { "Button_OK", armed, "m_Ok", "tx_c1_btn_ok", "tx_c1_btn_clause", "CloseButton", "Click(Clone)" }.FirstOrDefault(name => name != null && Program.Find(name) != null);
			if (target != null) Program.Command("touch " + target);
			MyPageTests.Run(() => false, 30);
		}
		return until == null ? !MyPageTutorialManager.IsTutorial() : Shown(until);
	}

	// A touch of the button of the row that shows the text (the Nth of the buttons of its name).
	static void TouchBeside(string text, string button)
	{
		Transform node = Host.ActiveObjects().Find(go => go.GetComponent<UILabel>()?.text == text)?.transform.parent;
		while (node != null && node.Find(button) == null) node = node.parent;
		Assert.NotNull(node);
		Program.Command("touch " + button + "#" + (Host.ActiveObjects().FindAll(go => go.name == button).IndexOf(node.Find(button).gameObject) + 1));
	}

	static bool Shown(string text)
	{
		return Host.ActiveObjects().Exists(go => go.GetComponent<UILabel>()?.text == text);
	}

	// The news that covers the home on the day's first start: an unread item touched and read (ReadNews, its web page opened,
	// its new mark gone), then a banner of the news touched that opens the guild's page (the layouts read the screen's touch).
	[Fact]
	public void TheNewsIsReadAndABannerOpensItsPage()
	{
		GameServer.User reader = null;
		MyPageTests.OnMyPage((state, player) => {
			reader = player;
			player.Settings["login_date"] = DateTime.Today.ToString("yyyy-MM-dd");
		}, () => {
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("top_news_title", "アップデートのお知らせ") && Host.FindActive("top_news_new") != null && Host.FindActive("top_banner_1") != null, 300));
			Program.Command("touch top_news_1");
			Assert.True(MyPageTests.Run(() => Host.FindActive("WebViewPopup(Clone)") != null && ((List<object>)reader.Base["read_news_list"]).Contains(1), 60));
			Assert.Null(Host.FindActive("top_news_new"));
			Program.Command("touch top_banner_1");
			// The player has no guild: the guild's page for one without.
			Assert.True(MyPageTests.Run(() => MyPageTransControl.Instance.GetNowCode == "GuildSoloMenu" && Host.FindActive("TopNews") == null && ChatGuildTests.Idle(), 150));
		});
	}

	// A banner's link to an army gacha (Move21 and the gacha's id) opens the army gacha's page, where the army is chosen.
	[Fact]
	public void ABannerLinkToTheArmyGachaOpensItsPage()
	{
		ChatGuildTests.OnHome((state, player) => { }, () => {
			XUIUtil.jumpTo("Move2145");
			Assert.True(MyPageTests.Run(() => Program.Find("LancerArmyButton") != null && ChatGuildTests.Idle(), 300));
		});
	}

	// The mission "村の外れ" chosen with less LP than it costs opens the stamina popup (the quest's world, area, mission).
	static void ChooseAMissionShortOfLP()
	{
		Program.Command("tap QuestButton");
		Assert.True(MyPageTests.Run(() => Host.FindActive("m_WorldImagePivot")?.transform.childCount > 0 && ChatGuildTests.Idle(), 150));
		Assert.True(UICamera.Tap(Host.FindActive("m_WorldImagePivot").transform.GetChild(0).Find("m_Click").gameObject));
		Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_AreaName", "はじまりの村") && ChatGuildTests.Idle(), 150));
		Assert.True(QuestOtherTests.TapBeside("はじまりの村", "m_Button"));
		Assert.True(MyPageTests.Run(() => MyPageTests.Shows("Quest1Name", "村の外れ") && ChatGuildTests.Idle(), 150));
		Assert.True(QuestOtherTests.TapBeside("村の外れ", "Quest1"));
		Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_LabelText", "[ff0000]LPが不足しています。\nジュエル1個を消費して\nLPを回復しますか？"), 30));
	}

	// The LP full by the time the refill is confirmed (recovered meanwhile): the server refuses it (2), the popup says so and
	// no jewel is spent.
	[Fact]
	public void ARefillAtFullLPIsRefused()
	{
		GameServer.User user = null;
		ChatGuildTests.OnHome((state, player) => {
			user = player;
			player.Base["hp"] = 1.0;
		}, () => {
			int jewels = user.Get("juel");
			ChooseAMissionShortOfLP();
			user.Base["hp"] = user.Base["max_hp"];
			Program.Command("tap tx_c1_btn_yes");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_LabelText", "[ff0000]LPが全快です。"), 100));
			Assert.Equal(jewels, user.Get("juel"));
		});
	}

	// The shop opened from the home's status bar (its age check answered), its LP recovery touched: one jewel spent for the
	// LP in full (RestHp); touched again in the same visit, and in the shop opened again at full LP, the recovery says so and
	// spends nothing.
	[Fact]
	public void TheShopRecoversLPForAJewelAndRefusesAtFullLP()
	{
		GameServer.User user = null;
		ChatGuildTests.OnHome((state, player) => {
			user = player;
			player.Base["hp"] = 1.0;
		}, () => {
			int jewels = user.Get("juel");
			Program.Command("touch m_ShopButton");
			Assert.True(MyPageTests.Run(() => Program.Find("m_Ok") != null && Host.FindActive("Recovery") != null, 150));
			Program.Command("touch m_Ok");
			Assert.True(MyPageTests.Run(() => Host.FindActive("PopupShopCheck(Clone)") == null && ChatGuildTests.Idle(), 60));
			Program.Command("touch Recovery");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_LabelText", "[ff0000]ジュエル1個を消費して\nLPを全回復しますか？"), 30));
			Program.Command("touch tx_c1_btn_yes");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_LabelText", "[ff0000]LPが全回復しました。"), 100));
			Program.Command("touch tx_c1_btn_ok");
			Assert.Equal(jewels - 1, user.Get("juel"));
			Assert.Equal(user.Base["max_hp"], user.Base["hp"]);
			Assert.True(MyPageTests.Run(() => Host.FindActive("PopupMessage(Clone)") == null && ChatGuildTests.Idle(), 100));
			Program.Command("touch Recovery");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_LabelText", "[ff0000]LPが全快です。"), 30));
			Program.Command("touch tx_c1_btn_ok");
			Assert.True(MyPageTests.Run(() => Host.FindActive("PopupMessage(Clone)") == null, 30));
			Program.Command("touch m_ReturnButton");
			Assert.True(MyPageTests.Run(() => MyPageTransControl.Instance.GetNowCode == "HomeTopMenu" && ChatGuildTests.Idle(), 150));
			Program.Command("touch m_ShopButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("Recovery") != null && ChatGuildTests.Idle(), 150));
			Program.Command("touch Recovery");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_LabelText", "[ff0000]LPが全快です。"), 30));
			Assert.Equal(jewels - 1, user.Get("juel"));
		});
	}

	// The second day's login (the first was yesterday): its bonus, stamped, then thanked for in a popup with its day and
	// item; the popup's OK leaves the bonus's close, which ends it (nothing of it left on the screen), each touched, a
	// touch of the home's duel button under them meeting the bonus's backing. The bonus is in the present box.
	[Fact]
	public void TheLoginBonusOfTheSecondDayIsGiven()
	{
		GameServer.User user = null;
		MyPageTests.OnMyPage((state, player) => {
			user = player;
			player.Settings["login_date"] = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd");
			player.Count("login");
		}, () => {
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("MyMessageLabel", "2日目") && Host.FindActive("Button_OK") != null, 300));
			Assert.True(MyPageTests.Shows("MyTitleLabel", "プレゼント"));
			Assert.True(MyPageTests.Shows("MyItemLabel", "ジュエル"));
			Assert.Contains(user.Presents, p => (string)p["message_text"] == "ログインボーナス 2日目");
			Program.Command("touch DuelButton");
			Program.Command("touch Button_OK");
			Assert.True(MyPageTests.Run(() => Host.FindActive("EndCollider") != null && Host.FindActive("MyCursorObject") != null, 30));
			Program.Command("touch DuelButton");
			Program.Command("touch EndCollider");
			Assert.True(MyPageTests.Run(() => Host.FindActive("LoginBonusPrefab(Clone)") == null, 100));
			MyPageTests.Run(() => false, 30);
			Assert.Null(Host.FindActive("MyCursorObject"));
			Assert.Null(Host.FindActive("DuelTopMenu(Clone)"));
			Assert.Equal(2, user.Counter("login", false));
		});
	}

	// A player back the day after the quest's guide (its end kept the tutorial break, the other guides not seen): the
	// break's bonus over the home first, closed by its End, then the day's login bonus; the home goes on to the news. Then the
	// guides of the guild, the chat and the help button (on the garden, a page with help), each to its end, kept as seen.
	[Fact]
	public void TheTutorialBreakBonusClosesAndTheGuidesReachTheirEnd()
	{
		MyPageTests.OnMyPage((state, player) => player.Settings["mission_103"] = true, () => {
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("MyMessage", "続けて遊ぶと毎日プレゼントがもらえます。"), 300));
			Program.Command("tap End");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("MyMessageLabel", "1日目") && Host.FindActive("Button_OK") != null, 300));
			Assert.False(Global.Get_TutorialBreak());
			Program.Command("tap Button_OK");
			Assert.True(MyPageTests.Run(() => Host.FindActive("EndCollider") != null, 30));
			Program.Command("tap EndCollider");
			// The home goes on to the day's news, tapped away.
			Assert.True(MyPageTests.Run(() => Host.FindActive("LoginBonusMenu(Clone)") == null && ChatGuildTests.NewsIn(), 300));
			Program.Command("tap TopNews");
			Assert.True(MyPageTests.Run(() => Host.FindActive("MainMenuButtons") != null && ChatGuildTests.Idle(), 100));

			Program.Command("tap GuildButton");
			Assert.True(MyPageTests.Run(() => Shown("[000000]ギルドに入ると仲間と協力できます。[-]"), 150));
			Assert.True(FollowGuide());
			Program.Command("tap ChatButton");
			Assert.True(MyPageTests.Run(() => MyPageTutorialManager.IsTutorial() && Host.FindActive("Message") != null, 150));
			Assert.True(FollowGuide());
			Program.Command("tap MenuButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("Garden") != null && ChatGuildTests.Idle(), 150));
			Program.Command("tap Garden");
			Assert.True(MyPageTests.Run(() => Shown("ヘルプボタンを追加したよ！\n困ったときは押してみてね！"), 150));
			Assert.True(FollowGuide());
			Assert.True(MyPageTutorialData.Get(MyPageTutorialData.TutorialType.GuildTop) && MyPageTutorialData.Get(MyPageTutorialData.TutorialType.ChatTop)
				&& MyPageTutorialData.Get(MyPageTutorialData.TutorialType.HelpButton));
		}, () => {
			Global.Save_TutorialBreak();
			PlayerPrefs.SetInt("MyPageTutorial", 1 << (int)MyPageTutorialData.TutorialType.Quest);
		});
	}

	// The quest guide over the world map (its first visit not yet seen) takes the screen's touches: its click touched goes on,
	// a touch on the bottom bar's gacha opens nothing, and the touch of its button's click goes on to the areas.
	[Fact]
	public void TheQuestGuideTakesATouchOnTheBottomBar()
	{
		MyPageTests.OnMyPage((state, player) => { }, () => {
			Assert.True(MyPageTests.Run(() => Shown("ワールドとエリアを選びましょう。"), 300));
			Program.Command("touch Click(Clone)");
			Assert.True(MyPageTests.Run(() => Host.FindActive("ButtonClick(Clone)") != null, 30));
			Program.Command("touch LotoButton");
			MyPageTests.Run(() => false, 60);
			Assert.Null(Host.FindActive("LotoMenuTopParts(Clone)"));
			Program.Command("touch ButtonClick(Clone)");
			Assert.True(MyPageTests.Run(() => MyPageTransControl.Instance.GetNowCode == "QuestAreaMenu", 150));
		}, () => PlayerPrefs.SetInt("MyPageTutorial", 0));
	}

	// The panel missions' guide (its step kept from the tutorial's end, the quest's guide seen), once the break's bonus and the
	// day's are closed, opens the panel missions and leads to the party's power-up of a unit; back on the panel missions, the
	// mission "ユニットを強化する" is cleared, its reward in the present box; then the guide leads to the ticket exchange, where
	// it shows two awakening shards exchanged, to the present box, where it shows them received, and through the items to
	// the ★5 lead the tutorial's unit select gave, awakened twice with the two ★5 shards a new player holds; the awakening's
	// help read, the guide ends.
	[Fact]
	public void ThePanelMissionsGuideLeadsThroughAPowerUpAndAnAwakeningToItsEnd()
	{
		GameServer.User user = null;
		Dictionary<string, object> lead = null;
		MyPageTests.OnMyPage((state, player) => {
			user = player;
			lead = state.AddCard(player, 1002);
			state.AddCard(player, 1101);
		}, () => {
			// The break's bonus (clearing the panel missions' first-visit flag) and the day's bonus first, then the guide.
			Assert.True(MyPageTests.Run(() => Host.FindActive("End") != null, 300));
			Program.Command("touch End");
			Assert.True(MyPageTests.Run(() => Host.FindActive("Button_OK") != null, 300));
			Program.Command("touch Button_OK");
			Assert.True(MyPageTests.Run(() => Host.FindActive("EndCollider") != null, 30));
			Program.Command("touch EndCollider");
			Assert.True(MyPageTests.Run(() => Shown("インストールありがとうね♪") && MyPageTransControl.Instance.GetNowCode == "PanelMissionsMenu", 300));
			Assert.True(FollowGuide("これで一つクリアだよ♪"));
			Assert.Equal(1, user.Counter("powerup", false));
			Assert.Contains(user.Presents, p => (string)p["message_text"] == "ユニットを強化する");
			Assert.Equal(2, Global.Get_PanelMissionTutorialStep());
			// On to the exchange (the guide's own, of the shop's ★5 shard, its popup's OK the player's) and the present box.
			Assert.True(FollowGuide("これで受け取り完了だよ！"));
			Assert.Equal(3, Global.Get_PanelMissionTutorialStep());
			// The lead awakened twice (UseAwakeItem), the shards spent, the help closed, and the guide's step cleared.
			Assert.True(FollowGuide());
			Assert.Equal(2, Convert.ToInt32(lead["awake"]));
			Assert.Equal(0, user.Item(19));
			Assert.False(Global.Get_PanelMissionTutorialIsFirst());
		}, () => {
			// As the tutorial's end and the quest's guide leave a new player.
			Global.Save_PanelMissionTutorialIsFirst();
			Global.Save_TutorialBreak();
			PlayerPrefs.SetInt("MyPageTutorial", 1 << (int)MyPageTutorialData.TutorialType.Quest);
		});
	}

	// Two presents of different kinds received one by one (an orb, an item), then all the others with the unit among them
	// (the unit filter on): the unit's reveal, then the count received; then, the box empty, receiving all receives none.
	[Fact]
	public void PresentsAreReceivedOneByOneThenAllAndNoneFromAnEmptyBox()
	{
		GameServer.User user = null;
		ChatGuildTests.OnHome((state, player) => user = player, () => {
			int orbs = user.Get("orb"), tickets = user.Item(2), units = user.Cards.Count;
			Program.Command("touch Icon_Present");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_Count", "  5/200") && ChatGuildTests.Idle(), 200));
			foreach (string present in new[] { "オーブ", "ガチャチケット" }) {
				TouchBeside(present, "m_GetButton");
				Assert.True(MyPageTests.Run(() => Program.Find("tx_c1_btn_yes") != null, 30));
				Program.Command("touch tx_c1_btn_yes");
				Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_LabelText", "[ff0000]プレゼントを受け取りました。"), 150));
				Program.Command("touch tx_c1_btn_ok");
				Assert.True(MyPageTests.Run(() => !MyPageTests.Shows("ItemTitle", present) && ChatGuildTests.Idle(), 100));
			}
			Assert.Equal(orbs + 1000, user.Get("orb"));
			Assert.Equal(tickets + 2, user.Item(2));
			Program.Command("touch m_UnitFilterButton");
			Program.Command("touch m_GetBunchButton");
			Assert.True(MyPageTests.Run(() => Program.Find("tx_c1_btn_yes") != null, 30));
			Program.Command("touch tx_c1_btn_yes");
			Assert.True(MyPageTests.Run(() => Host.FindActive("GachaEffectWindow") != null, 150));
			for (int i = 0; i < 20 && !MyPageTests.Shows("m_LabelText", "[ff0000]3件受け取りました。"); i++) {
				Program.Command("touch m_Plane");
				MyPageTests.Run(() => false, 15);
			}
			Assert.True(MyPageTests.Shows("m_LabelText", "[ff0000]3件受け取りました。"));
			Program.Command("touch tx_c1_btn_ok");
			Assert.Empty(user.Presents);
			Assert.Equal(units + 1, user.Cards.Count);
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_Count", "  0/200") && ChatGuildTests.Idle(), 100));
			Program.Command("touch m_GetBunchButton");
			Assert.True(MyPageTests.Run(() => Program.Find("tx_c1_btn_yes") != null, 30));
			Program.Command("touch tx_c1_btn_yes");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_LabelText", "[ff0000]0件受け取りました。"), 150));
		});
	}

	// A message from another player in the post: read (its new mark off) and protected (its lock on, kept by the server); a
	// friend request from another shows in the post as its own kind.
	[Fact]
	public void AMessageFromAnotherPlayerIsReadAndProtected()
	{
		GameServer.User user = null;
		ChatGuildTests.OnHome((state, player) => {
			user = player;
			var friend = new GameServer.Session { User = state.NewUser(new List<int> { 1101 }, "Friend") };
			GameServer.Handlers.Handle(new GameServer.Call("FriendRequest", new Dictionary<string, object> { { "to_user_ids", new List<object> { player.Id } } }, friend, null));
			GameServer.Handlers.Handle(new GameServer.Call("SendMessage", new Dictionary<string, object> { { "target_ids", new List<object> { player.Id } }, { "message", "Hello there" } }, friend, null));
		}, () => {
			MyPageTransControl.Instance.Trans("PostMenu");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_Message", "Hello there") && ChatGuildTests.Idle(), 150));
			Assert.True(MyPageTests.Shows("m_Message", "Friendさんからフレンド申請が届きました。"));
			GameObject message = Host.ActiveObjects().Find(go => go.GetComponent<UILabel>()?.text == "Hello there").transform.parent.gameObject;
			Assert.Equal("tx_t_friend_icon_message", message.transform.Find("m_TypeIcon").GetComponent<UISprite>().spriteName);
			Assert.True(UICamera.Tap(message.transform.Find("m_ClickMessage").gameObject));
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_LabelText", "[000000]Hello there"), 100));
			Program.Command("tap tx_c1_btn_clause");
			Assert.False(message.transform.Find("m_NewIcon").gameObject.activeSelf);
			Assert.True(UICamera.Tap(message.transform.Find("UnLockIcon").gameObject));
			Assert.True(MyPageTests.Run(() => Program.Find("tx_c1_btn_yes") != null, 30));
			Program.Command("tap tx_c1_btn_yes");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_LabelText", "[000000]メッセージを保護しました。"), 100));
			Program.Command("tap tx_c1_btn_clause");
			Assert.True(MyPageTests.Run(() => Host.FindActive("LockIcon") != null && ChatGuildTests.Idle(), 100));
			var kept = user.Messages.Single(m => (string)m["title"] == "Hello there");
			Assert.Equal(1, Convert.ToInt32(kept["status"]));
			Assert.Equal(0, Convert.ToInt32(kept["is_new"]));
		});
	}

	// Trophies, ordinary ones (no monthly pass's term): one reward received by a touch of its row, the tabs switched (a
	// total one not reached shows its progress, 1 of 3), then all the rewards at once, after which the day's trophy stamp
	// card shows the player's stamps (one a trophy received), closed by its button.
	[Fact]
	public void TrophyRewardsAreReceivedOneAndAllWithTheStampCard()
	{
		GameServer.User user = null;
		ChatGuildTests.OnHome((state, player) => {
			user = player;
			player.Count("login");
			player.Count("clear", 3);
			player.Settings["mission_101"] = player.Settings["mission_103"] = true;
		}, () => {
			int money = user.Get("money");
			Program.Command("touch Icon_Trophy");
			Assert.True(MyPageTests.Run(() => Host.FindActive("Recode_1_1") != null && ChatGuildTests.Idle(), 150));
			Assert.False(Host.ActiveObjects().Exists(go => go.GetComponent<UILabel>()?.text.StartsWith("有効期間") == true));
			Program.Command("touch Recode_1_1");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_LabelText", "[ff0000]ゴールド×500を受け取りました。\n今日ログインする"), 100));
			Program.Command("touch tx_c1_btn_ok");
			Assert.Equal(money + 500, user.Get("money"));
			Assert.True(MyPageTests.Run(() => Host.FindActive("Recode_1_1") == null && Host.FindActive("Recode_2_1") != null, 100));
			// The list is shown a frame before it takes touches.
			MyPageTests.Run(() => false, 5);
			Program.Command("touch TotalButton");
			Assert.True(MyPageTests.Run(() => Shown("ログイン日数 3日") && Host.FindActive("Recode_2_1") == null, 30));
			Transform total = Host.ActiveObjects().Find(go => go.GetComponent<UILabel>()?.text == "ログイン日数 3日").transform.parent;
			Assert.Equal(1f / 3, total.Find("MyGaugeSlider").GetComponent<UISlider>().value, 3);
			Assert.Null(Host.FindActive("Recode_11_1"));
			Program.Command("touch DailyButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("Recode_2_1") != null, 30));
			Program.Command("touch DailyReceiveButton");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_LabelText", "[ff0000]ジュエル×1を受け取りました。"), 100));
			Program.Command("touch tx_c1_btn_ok");
			Assert.True(MyPageTests.Run(() => Host.FindActive("PopupTrophyStamp(Clone)") != null && Host.FindActive("CloseButton") != null, 100));
			Assert.Equal(2, user.Counter("trophy", true));
			Assert.Equal(2, Host.ActiveObjects().Count(go => go.name == "m_BaseStamp(Clone)"));
			Program.Command("tap CloseButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("PopupTrophyStamp(Clone)") == null, 30));
		});
	}

	// Emblems: one earned set on the player's profile (SetUserEmblem), the effects' windows of the player's emblems and of
	// their guild's opened and closed, then another player's emblems opened from their profile (GetOtherUserEmblemList), one
	// they earned chosen with no OK to set it.
	[Fact]
	public void AnEmblemIsSetAndAnothersEmblemsAreShown()
	{
		GameServer.User user = null, other = null;
		ChatGuildTests.OnHome((state, player) => {
			user = player;
			player.Count("login");
			player.Settings["mission_103"] = true;
			other = state.NewUser(new List<int> { 1101 }, "Other");
			other.Count("clear", 10);
			GameServer.Handlers.Handle(new GameServer.Call("CreateClan", new Dictionary<string, object> { { "name", "Emblems" }, { "profile", "" }, { "plan", 0 } },
				new GameServer.Session { User = player }, null));
		}, () => {
			Program.Command("touch EmblemButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("EmblemIcon0") != null && ChatGuildTests.Idle(), 150));
			Program.Command("touch EmblemIcon0/m_Click");
			Assert.True(MyPageTests.Run(ChatGuildTests.Idle, 30));
			Program.Command("touch OkButton");
			Assert.True(MyPageTests.Run(() => Convert.ToInt32(user.Base["user_emblem_id"]) == 1 && Program.Find("tx_c1_btn_clause") != null, 100));
			// Its popup closed by its button (its fence takes the touches of the page under it).
			Program.Command("touch tx_c1_btn_clause");
			Assert.True(MyPageTests.Run(() => Host.FindActive("PopupFence") == null, 60));
			void Effects(string window)
			{
				Program.Command("touch EffectButton");
				Assert.True(MyPageTests.Run(() => Host.FindActive(window) != null && MyPageTests.Shows("EffectText", "なし"), 100));
				Program.Command("touch CloseButton");
				Assert.True(MyPageTests.Run(() => Host.FindActive(window) == null && ChatGuildTests.Idle(), 60));
			}
			Effects("UserEmblemEffectWindow(Clone)");
			Program.Command("touch UserEmblemMenu(Clone)/GuildButton");
			Assert.True(MyPageTests.Run(() => MyPageTransControl.Instance.GetNowCode == "MyGuildEmblemMenu" && ChatGuildTests.Idle(), 150));
			Effects("GuildEmblemEffectWindow(Clone)");
			MyPageTransControl.Instance.Trans("OtherProfileMenuID", other.Id);
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_Label0", "Other") && Host.FindActive("EmblemIcon") != null && ChatGuildTests.Idle(), 150));
			Program.Command("touch EmblemIcon");
			Assert.True(MyPageTests.Run(() => MyPageTransControl.Instance.GetNowCode == "UserEmblemMenuID" && Host.FindActive("EmblemIcon3") != null && ChatGuildTests.Idle(), 150));
			Program.Command("touch EmblemIcon1/m_Click");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("EmblemTitle", "歴戦の勇者"), 30));
			Assert.Null(Host.FindActive("OkButton"));
		});
	}

	// A new day's login completes the first sheet of panel missions (its missions' norms at 1, the day's login and a clear,
	// a power-up and a draw before): after the login bonus the home opens the panel missions (GetMyPage's is_update_mission),
	// each mission's panel is cleared in turn and its reward's popup says it is in the present box, closed by a touch of its
	// OK (no panel under it opens its mission's page); after the ninth the sheet's complete show and its reward message,
	// over the page to the touch that ends them, and the second sheet shown; a touch of the return goes back home.
	[Fact]
	public void APanelMissionSheetCompletedByLoggingInShowsItsCompleteAndTheSecondSheet()
	{
		GameServer.User user = null;
		var missions = new List<Dictionary<string, object>>();
		var norms = new List<object>();
		try {
			MyPageTests.OnMyPage((state, player) => {
				user = player;
				missions.AddRange(((List<object>)state.List("missions").Cast<Dictionary<string, object>>().First()["missions"]).Cast<Dictionary<string, object>>());
				norms.AddRange(missions.Select(m => m["norm"]));
				missions.ForEach(m => m["norm"] = 1);
				foreach (string done in new[] { "clear", "powerup", "draw" }) player.Count(done);
			}, () => {
				Assert.True(MyPageTests.Run(() => Host.FindActive("Button_OK") != null, 300));
				Program.Command("touch Button_OK");
				Assert.True(MyPageTests.Run(() => Host.FindActive("EndCollider") != null, 30));
				Program.Command("touch EndCollider");
				foreach (var mission in missions) {
					Assert.True(MyPageTests.Run(() => MyPageTests.Shows("Message", "[FF0000][" + mission["name"] + "][-][000000]の\n達成報酬がプレゼントボックスに贈られました。[-][000000][-]"), 300));
					Program.Command("touch Button_OK");
				}
				Assert.Equal("PanelMissionsMenu", MyPageTransControl.Instance.GetNowCode);
				Assert.Equal(10, user.Presents.Count(p => missions.Exists(m => m["name"].Equals(p["message_text"])) || (string)p["message_text"] == "ログインボーナス 1日目"));
				Assert.True(MyPageTests.Run(() => MyPageTests.Shows("Label_L", "【パネルミッション1】") && Host.FindActive("word") != null, 300));
				Assert.True(MyPageTests.Shows("Label_R", "ミッションを達成して報酬を受け取ろう！"));
				Assert.True(MyPageTests.Run(() => Host.FindActive("2") != null && Host.FindActive("FirstMissionBtn") != null, 100));
				// The show's guard over the page takes a touch of the return, which ends the show.
				Program.Command("touch m_ReturnButton");
				Assert.True(MyPageTests.Run(() => Host.FindActive("word") == null && Host.FindActive("Label_L") == null && Host.FindActive("complete_touch_block") == null, 30));
				Assert.Equal("PanelMissionsMenu", MyPageTransControl.Instance.GetNowCode);
				Program.Command("touch m_ReturnButton");
				Assert.True(MyPageTests.Run(() => MyPageTransControl.Instance.GetNowCode == "HomeTopMenu" && ChatGuildTests.Idle(), 150));
			});
		} finally {
			for (int i = 0; i < norms.Count; i++) missions[i]["norm"] = norms[i];
		}
	}
}
