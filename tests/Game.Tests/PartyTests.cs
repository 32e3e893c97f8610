// The unit jobs on a returning player's MyPage (ChatGuildTests.OnHome): support units, growth, sale, the unit's status and
// what units wear and grow beside their level (artifacts, abilities, the garden), opened as the player does and used by
// taps; what the screen shows and what the game server stand-in holds are checked.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PartyTests
{
	// A tap on the object of that name, then frames until the page waits for the player again.
	static void Tap(string name)
	{
		Program.Command("tap " + name);
		Assert.True(MyPageTests.Run(ChatGuildTests.Idle, 100));
	}

	// A touch of the object of that name (or text), then frames until the page waits for the player again.
	static void Touch(string name)
	{
		Program.Command("touch " + name);
		Assert.True(MyPageTests.Run(ChatGuildTests.Idle, 100));
	}

	// The button of the list node that shows the text (the node holding both).
	static bool TapIn(string text, string button)
	{
		for (Transform node = Host.ActiveObjects().Find(go => go.GetComponent<UILabel>()?.text == text)?.transform; node != null; node = node.parent) {
			Transform found = node.GetComponentsInChildren<Transform>().FirstOrDefault(t => t.name == button && t.gameObject.activeInHierarchy);
			if (found != null) return UICamera.Tap(found.gameObject);
		}
		return false;
	}

	// The unit of the card list that shows its level so ("1/30"), or its HP, tapped.
	static bool TapUnit(string text, string line = "m_Status1Line1ValueLabel")
	{
		GameObject label = Host.ActiveObjects().Find(go => go.name == line && go.GetComponent<UILabel>().text == text);
		return label != null && UICamera.Tap(label.transform.parent.gameObject);
	}

	[Fact]
	public void SupportUnitsAreSetByHandAndChosenByStatAndElement()
	{
		GameServer.User owner = null;
		long mage = 0, priest = 0;
		ChatGuildTests.OnHome((state, player) => {
			owner = player;
			player.Decks.Add(new Dictionary<string, object> { { "user_id", player.Id }, { "deck_id", 0 }, { "pos", 1 }, { "user_card_id", state.AddCard(player, 1101)["user_card_id"] }, { "is_active", 1 } });
			mage = Convert.ToInt64(state.AddCard(player, 1201)["user_card_id"]);
			priest = Convert.ToInt64(state.AddCard(player, 1401)["user_card_id"]);
		}, () => {
			// The card list's party button, then the party list's support button.
			MyPageTransControl.Instance.Trans("PartySummaryMenu");
			Assert.True(MyPageTests.Run(() => Host.FindActive("PartyMod") != null && ChatGuildTests.Idle(), 300));
			Touch("PartyMod");
			Assert.True(MyPageTests.Run(() => Host.FindActive("m_SupportButton") != null && ChatGuildTests.Idle(), 300));
			Touch("m_SupportButton");
			// The swordsman (rarity 3) has two slots: the mage, from the sorcerers' tab, in the first.
			Assert.True(MyPageTests.Shows("HP", "800(+0)"));
			Touch("Slot0");
			Touch("Sorcerer");
			Touch("m_BaseFace(Clone)");
			Touch("OK");
			var supports = (Dictionary<string, object>)owner.Settings["support_deck"];
			Assert.Equal(new List<long> { mage, -1 }, supports["0:0"]);
			Assert.True(MyPageTests.Shows("HP", "800(+50)"));
			// The automatic choice of attack: the mage's 42 before the priest's 15; of attack and the priest's element: him alone.
			Touch("Rely");
			Touch("SortAtk");
			Touch("SortDecide");
			Assert.Equal(new List<long> { mage, priest }, supports["0:0"]);
			Touch("Rely");
			Touch("SortAtk");
			Touch("SortElement4");
			Touch("SortDecide");
			Assert.Equal(priest, ((List<long>)supports["0:0"])[0]);
		});
	}

	// The card list's sort window by touch: the fencers' switch off, OK, and the list holds the archer and the mage, not the
	// swordsman.
	[Fact]
	public void TheCardListsSortWindowLeavesAnArmyOutByTouch()
	{
		ChatGuildTests.OnHome((state, player) => {
			state.AddCard(player, 1101);
			state.AddCard(player, 1201);
		}, () => {
			MyPageTransControl.Instance.Trans("PartySummaryMenu");
			Assert.True(MyPageTests.Run(() => PartyHomeTests.Child("CardList", 2) != null && ChatGuildTests.Idle(), 300));
			Touch("SortFrame");
			Touch("m_ArmyButtons0");
			Touch("m_OKButton");
			Assert.Equal(new[] { "500", "600" }, Host.ActiveObjects().Where(go => go.name == "m_Status1Line2ValueLabel").Select(go => go.GetComponent<UILabel>().text).OrderBy(hp => hp));
		});
	}

	[Fact]
	public void APowerUpPastTheGoldHeldIsRefusedWithoutACall()
	{
		GameServer.User owner = null;
		long archer = 0;
		ChatGuildTests.OnHome((state, player) => {
			owner = player;
			archer = Convert.ToInt64(state.AddCard(player, 1101)["user_card_id"]);
			player.Base["money"] = 50;
		}, () => {
			MyPageTransControl.Instance.Trans("PartyPowerUpMenu");
			Assert.True(MyPageTests.Run(() => PartyHomeTests.Child("CardList", 0) != null && ChatGuildTests.Idle(), 300));
			Assert.True(UICamera.Tap(PartyHomeTests.Child("CardList", 0)));
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_Labels5", "弓兵リナ") && MyPageTests.Shows("m_Labels3", "2") && ChatGuildTests.Idle(), 100));
			// Level 2 costs 20 of the 50 held, level 3 costs 80: the page goes there, but its OK button can't be hit.
			Tap("m_Actions0");
			Assert.True(MyPageTests.Shows("m_Labels3", "3"));
			Assert.False(UICamera.Tap(Host.FindActive("m_Actions2")));
			MyPageTests.Run(() => false, 30);
			Assert.Equal(1, Convert.ToInt32(owner.Card(archer)["level"]));
			Assert.Equal(50, owner.Get("money"));
		});
	}

	[Fact]
	public void AnEvolutionIsRefusedBelowTheMaxLevelAndMadeAtIt()
	{
		GameServer.User owner = null;
		Dictionary<string, object> master = null;
		ChatGuildTests.OnHome((state, player) => {
			owner = player;
			master = state.AddCard(player, 1002);
			master["level"] = 50;
		}, () => {
			int money = owner.Get("money");
			MyPageTransControl.Instance.Trans("PartyEvolutionMenu");
			Assert.True(MyPageTests.Run(() => Host.FindActive("m_Status1Line1ValueLabel") != null && ChatGuildTests.Idle(), 300));
			// The swordsman at level 1 of 30: the server refuses, with the client's text for it.
			Assert.True(TapUnit("1/30"));
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_AfterLabel", "剣聖アレン") && ChatGuildTests.Idle(), 100));
			Tap("m_EvolutionButton");
			Tap("tx_c1_btn_yes");
			Assert.True(MyPageTests.Shows("m_LabelText", "[ff0000]最大レベルに達していません。"));
			Assert.Equal(1001, Convert.ToInt32(owner.Cards[0]["card_id"]));
			Tap("tx_c1_btn_ok");
			// The master swordsman at level 50 of 50 becomes the sword god at level 1, for ten times his price.
			MyPageTransControl.Instance.Back();
			Assert.True(MyPageTests.Run(() => Host.FindActive("m_Status1Line1ValueLabel") != null && ChatGuildTests.Idle(), 300));
			Assert.True(TapUnit("50/50"));
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_AfterLabel", "剣神アレン") && ChatGuildTests.Idle(), 100));
			Tap("m_EvolutionButton");
			Tap("tx_c1_btn_yes");
			Assert.Equal(1003, Convert.ToInt32(master["card_id"]));
			Assert.Equal(1, Convert.ToInt32(master["level"]));
			Assert.Equal(money - 8000, owner.Get("money"));
		});
	}

	[Fact]
	public void ASublimationOfARaritySixUnitSpendsItsMaterials()
	{
		GameServer.User owner = null;
		Dictionary<string, object> god = null;
		ChatGuildTests.OnHome((state, player) => {
			owner = player;
			god = state.AddCard(player, 1003);
		}, () => {
			int stones = owner.Item(1), orbs = owner.Item(5);
			// The unit's status, from the party summary: its sublimation button, then the page of what it becomes.
			MyPageTransControl.Instance.Trans("PartySummaryMenu");
			Assert.True(MyPageTests.Run(() => Host.FindActive("m_Status1Line1ValueLabel") != null && ChatGuildTests.Idle(), 300));
			Assert.True(TapUnit("1/70"));
			Assert.True(MyPageTests.Run(() => Host.FindActive("p_btn_true") != null && ChatGuildTests.Idle(), 100));
			Tap("p_btn_true");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_AfterLabel", "剣神アレン\n真化値1") && ChatGuildTests.Idle(), 100));
			Tap("m_EvolutionButton");
			Tap("tx_c1_btn_yes");
			Assert.Equal(1, Convert.ToInt32(god["upgrade_level"]));
			Assert.Equal(stones - 3, owner.Item(1));
			Assert.Equal(orbs - 1, owner.Item(5));
		});
	}

	[Fact]
	public void ASecondSublimationIsMadeOnItsOwnPageByTouch()
	{
		GameServer.User owner = null;
		Dictionary<string, object> god = null;
		ChatGuildTests.OnHome((state, player) => {
			owner = player;
			god = state.AddCard(player, 1003);
			god["upgrade_level"] = 1;
		}, () => {
			// The unit sublimated once, from its status: the page of its second sublimation, the 3 stones and 1 orb it needs held.
			MyPageTransControl.Instance.Trans("PartySummaryMenu");
			Assert.True(MyPageTests.Run(() => Host.FindActive("m_Status1Line1ValueLabel") != null && ChatGuildTests.Idle(), 300));
			Touch("1/70");
			Touch("p_btn_true");
			Assert.True(MyPageTests.Shows("MyAfterLabels0", "[FF3B3B]真化値2[-]") && MyPageTests.Shows("MyItem1Labels3", "[00FF00]OK[-]"));
			Touch("SublimationButton");
			Touch("tx_c1_btn_yes");
			Assert.Equal(2, Convert.ToInt32(god["upgrade_level"]));
			Assert.Equal(0, owner.Item(1));
			// The show, touched when it ends, goes back to the unit; a third one is short of stones, its button off.
			MyPageTests.Run(() => false, 100);
			Touch("m_Plane");
			Assert.True(MyPageTests.Shows("UpgradeValue", "2"));
			Touch("p_btn_true");
			Assert.True(MyPageTests.Shows("MyItem1Labels3", "[FF3B3B]3[-]"));
			Touch("SublimationButton");
			Assert.Null(Host.FindActive("tx_c1_btn_yes"));
		});
	}

	[Fact]
	public void TwoUnitsAreSoldAndALockedOneAndAPartysOneKept()
	{
		GameServer.User owner = null;
		ChatGuildTests.OnHome((state, player) => {
			owner = player;
			player.Decks.Add(new Dictionary<string, object> { { "user_id", player.Id }, { "deck_id", 0 }, { "pos", 1 }, { "user_card_id", state.AddCard(player, 1101)["user_card_id"] }, { "is_active", 1 } });
			state.AddCard(player, 1201);
			state.AddCard(player, 1401)["protect"] = 1;
			state.AddCard(player, 1601);
		}, () => {
			int money = owner.Get("money");
			// The card list's sale button, from the party summary.
			MyPageTransControl.Instance.Trans("PartySummaryMenu");
			Assert.True(MyPageTests.Run(() => PartyHomeTests.Child("CardList", 4) != null && ChatGuildTests.Idle(), 300));
			Tap("Sale");
			// The locked priest (HP 700) can't be chosen; the archer of the first party (HP 600) is asked for, and kept.
			Assert.True(MyPageTests.Shows("m_NotSelectLabel", "保護ユニット"));
			Assert.True(TapUnit("700", "m_Status1Line2ValueLabel"));
			Assert.True(TapUnit("600", "m_Status1Line2ValueLabel"));
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_LabelText", "[ff0000]デッキ1\n[000000]にセット中のユニットです。\n売却しますか？"), 30));
			Tap("tx_c1_btn_no");
			// The mage and the recruit, for 300 and 50.
			Assert.True(TapUnit("500", "m_Status1Line2ValueLabel"));
			Assert.True(TapUnit("300", "m_Status1Line2ValueLabel"));
			Tap("SaleConfine");
			Assert.True(MyPageTests.Shows("m_LabelText", "[ff0000]2[000000]体のユニットを売却して、\n[ff0000]350[000000]ユニと交換しますか？"));
			Tap("tx_c1_btn_yes");
			Tap("tx_c1_btn_clause");
			Assert.Equal(new[] { 1001, 1101, 1401 }, owner.Cards.Select(x => Convert.ToInt32(x["card_id"])).ToArray());
			Assert.Equal(money + 350, owner.Get("money"));
		});
	}

	[Fact]
	public void AUnitsStatusZoomsLocksSetsTheIconAndSupporterAndTheCardBookKeepsAnEvolvedCard()
	{
		GameServer.User owner = null;
		Dictionary<string, object> archer = null;
		ChatGuildTests.OnHome((state, player) => {
			owner = player;
			archer = state.AddCard(player, 1101);
			// The master swordsman, evolved before: the sword god now.
			var master = state.AddCard(player, 1002);
			master["level"] = 50;
			Assert.Equal(0, Convert.ToInt32(GameServer.Handlers.Handle(new GameServer.Call("EvolutionCard", new Dictionary<string, object> { { "user_card_id", master["user_card_id"] } },
				new GameServer.Session { User = player }, null))["rescode"]));
		}, () => {
			MyPageTransControl.Instance.Trans("PartySummaryMenu");
			Assert.True(MyPageTests.Run(() => PartyHomeTests.Child("CardList", 2) != null && ChatGuildTests.Idle(), 300));
			Assert.True(TapUnit("600", "m_Status1Line2ValueLabel"));
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("NameLabel", "弓兵リナ") && ChatGuildTests.Idle(), 100));
			// Zoomed: the large card with its name and text, until the page goes back.
			Tap("ZoomButton");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("LargeCardSummary", "森の狩人。") && Host.FindActive("LargeCardImg") != null, 100));
			Assert.True(UnitStatusParam.GetInstance().Prev());
			// Locked, set as the icon and as the supporter.
			Tap("LockButton");
			Tap("tx_c1_btn_yes");
			Tap("tx_c1_btn_clause");
			Assert.Equal(1, Convert.ToInt32(archer["protect"]));
			Tap("ServantButton");
			Tap("tx_c1_btn_yes");
			Tap("tx_c1_btn_clause");
			Assert.Equal(1101, Convert.ToInt32(owner.Base["leader_card_id"]));
			Tap("SupportButton");
			Tap("tx_c1_btn_friend");
			Tap("tx_c1_btn_clause");
			Assert.Equal(archer["user_card_id"], owner.Base["support_user_card_id"]);
			// The card book: the swordsman, the archer, the sword god and the master swordsman he was; searched by a name's
			// start (its search window's decide, greyed while the name is empty, touched does nothing), the three swordsmen.
			MyPageTransControl.Instance.Trans("CardListMenu");
			Assert.True(MyPageTests.Run(() => Host.FindActive("CardBinderMenu(Clone)") != null && ChatGuildTests.Idle(), 300));
			Assert.Equal(4, Host.FindActive("CardBinderMenu(Clone)").GetComponentsInChildren<FaceIcon>().Length);
			Touch("m_UnitSearchButton");
			Touch("DecideButton");
			Assert.NotNull(Host.FindActive("UnitNameSearchWindow(Clone)"));
			Touch("m_Input");
			Program.Command("type m_Input 剣");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_Label", "（1文字/最大10文字）"), 10));
			Touch("DecideButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("CardBinderMenu(Clone)").GetComponentsInChildren<FaceIcon>().Length == 3 && ChatGuildTests.Idle(), 300));
		});
	}

	[Fact]
	public void AnArtifactIsWornLockedKeptFromSaleSoldAndStrengthened()
	{
		GameServer.User owner = null;
		ChatGuildTests.OnHome((state, player) => {
			owner = player;
			state.AddCard(player, 1201);
		}, () => {
			MyPageTransControl.Instance.Trans("ArtifactMenu");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("BadgeName", "力のアーティファクト") && ChatGuildTests.Idle(), 300));
			var power = owner.Badges.First(b => (string)b["badge_name"] == "力のアーティファクト");
			var life = owner.Badges.First(b => (string)b["badge_name"] == "命のアーティファクト");
			// Worn: the artifact, then the mage's first slot.
			Tap("Frame");
			Assert.True(TapIn("魔術師ミオ", "Badge1Frame"));
			Assert.True(MyPageTests.Run(() => Convert.ToInt64(power["user_card_id"]) == Convert.ToInt64(owner.Cards.Last()["user_card_id"]) && ChatGuildTests.Idle(), 100));
			// Locked; worn, it can't be chosen for sale; another is sold for its price.
			Tap("KeyIcon");
			Tap("tx_c1_btn_yes");
			Assert.Equal(1, Convert.ToInt32(power["protect"]));
			Tap("tx_c1_btn_clause");
			Assert.Equal("tx_c_lock", Host.FindActive("KeyIcon").GetComponent<UISprite>().spriteName);
			Tap("SaleButton");
			Assert.False(UICamera.Tap(Host.FindActive("Frame")));
			Assert.True(MyPageTests.Shows("ShadowMessage", "装備中のため売却できません。"));
			int money = owner.Get("money");
			Tap("m_TabButton1");
			Tap("Frame");
			Tap("DoneButton");
			Tap("tx_c1_btn_yes");
			Assert.DoesNotContain(life, owner.Badges);
			Assert.Equal(money + 300, owner.Get("money"));
			Tap("tx_c1_btn_clause");
			// Strengthened with one piece of its material (a touch of the minus, greyed at none, leaves the window as it
			// is); more room bought for a jewel.
			Tap("PowerUpButton");
			Tap("m_TabButton0");
			Tap("Frame");
			Touch("MinusButton");
			Assert.True(MyPageTests.Shows("CostNumLabel", "[ffc660]0[-]"));
			Touch("PlusButton");
			Touch("ConfineButton");
			Assert.Equal(3.5, Convert.ToDouble(power["power"]));
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("BeforeParamLabel", "3.5"), 100));
			Tap("ReturnButton");
			int room = owner.Get("badge_count_max");
			Tap("LimitOpenButton");
			Tap("tx_c1_btn_yes");
			Assert.Equal(room + 5, owner.Get("badge_count_max"));
		});
	}

	[Fact]
	public void AnAbilityIsWornByItsOwnUnitAndStrengthened()
	{
		GameServer.User owner = null;
		ChatGuildTests.OnHome((state, player) => owner = player, () => {
			MyPageTransControl.Instance.Trans("AbillityMenu");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("NameLabel", "HPアップ") && ChatGuildTests.Idle(), 300));
			var hp = owner.Abilities.First(a => (string)a["name"] == "HPアップ");
			int crystals = owner.Item(27);
			// The unit's own ability: only that unit is offered, and it wears it.
			Assert.True(TapIn("HPアップ", "m_Action"));
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("NameValue", "剣士アレン") && ChatGuildTests.Idle(), 100));
			Tap("m_ClickAbillityFrame");
			Assert.Equal(Convert.ToInt64(owner.Cards[0]["user_card_id"]), Convert.ToInt64(hp["user_card_id"]));
			// Strengthened with one crystal: the next level's text. The plus, greyed at the top level, touched there leaves
			// the window with its count.
			Tap("PowerUpButton");
			Assert.True(TapIn("HPアップ", "m_Action"));
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("AfterLevelLabel", "Lv.1") && ChatGuildTests.Idle(), 100));
			for (int i = 0; i < 5; i++) Touch("PlusButton");
			Assert.True(MyPageTests.Shows("CostNumLabel", "[ffc660]4[-]"));
			for (int i = 0; i < 3; i++) Touch("MinusButton");
			Touch("ConfineButton");
			Assert.Equal(1, Convert.ToInt32(hp["ability_level"]));
			Assert.Equal(crystals - 1, owner.Item(27));
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("BeforeInfoLabel", "HPが10%上がる。"), 150));
		});
	}

	// The hero quests' list (over the world map, whose event button lies under its filter) filtered by army in its filter
	// window (UnitFilterWindow): the swordsmen left out, the swordsman's quest is no longer listed and the filter's button
	// shows it on; let back in, it is listed again.
	[Fact]
	public void TheHeroQuestListIsFilteredByArmy()
	{
		ChatGuildTests.OnHome((state, player) => { }, () => {
			Program.Command("tap QuestButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("m_WorldImagePivot")?.transform.childCount > 0 && !MainMenu.GetInstance().hasQuestWorldMap.IsWorldChange && ChatGuildTests.Idle(), 300));
			Touch("m_HeroButtonAnimPrefab(Clone)");
			Assert.True(MyPageTests.Run(() => Host.FindActive("HeroQuestNode(Clone)") != null && ChatGuildTests.Idle(), 300));
			foreach (bool shown in new[] { false, true }) {
				Touch("m_RefineButton");
				Assert.True(MyPageTests.Run(() => Host.FindActive("UnitFilterWindow(Clone)") != null, 30));
				Touch("FencerButton");
				Touch("OKButton");
				Assert.True(MyPageTests.Run(() => (Host.FindActive("HeroQuestNode(Clone)") != null) == shown && Host.FindActive("UnitFilterWindow(Clone)") == null, 100));
				Assert.Equal(shown ? "tx_q_btn_filter_off" : "tx_q_btn_filter_on", Host.FindActive("m_RefineLabel").GetComponent<UISprite>().spriteName);
			}
		});
	}

	[Fact]
	public void ManaGivenToATreeRaisesItsLevelAndEffect()
	{
		GameServer.User owner = null;
		ChatGuildTests.OnHome((state, player) => owner = player, () => {
			MyPageTransControl.Instance.Trans("GardenMenu");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_Summary", "ユニットのHPが1%上がる。") && ChatGuildTests.Idle(), 300));
			Tap("m_ClickMana");
			Tap("1000");
			Tap("tx_c1_btn_yes");
			Tap("tx_c1_btn_ok");
			// 500 mana a level at level 1: level 2, and the rest kept toward level 3.
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_Level", "【Lv.2】") && MyPageTests.Shows("m_Summary", "ユニットのHPが2%上がる。"), 100));
			var mana = ((List<object>)owner.Settings["garden_mana"]).Cast<Dictionary<string, object>>().First();
			Assert.Equal(2000, Convert.ToInt32(mana["mana_count"]));
			// The mana held, shown by the garden's mana button, closed.
			Touch("m_Mana");
			Assert.True(MyPageTests.Run(() => Host.ActiveObjects().Exists(go => go.name == "m_ManaLabel" && go.GetComponent<UILabel>().text.StartsWith(mana["mana_name"] + "：[ff0000]2000[-]")), 30));
			Touch("m_Close");
			Assert.True(MyPageTests.Run(() => Host.FindActive("PopupManaDisp(Clone)") == null, 30));
		});
	}
}
