// The gacha and shop jobs as a player does them: on a returning player's home (ChatGuildTests.OnHome) the gacha is
// opened, drawn to its result list (the jewel swiped down, each card's reveal tapped through), its exchange shops and
// the jewel shop used, its guide followed; what the screen shows and what the server holds are checked.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Obj = System.Collections.Generic.Dictionary<string, object>;

public class GachaTests
{
	// On the gacha top (the rare gacha's page first), idle.
	static void OnGacha(Action<GameServer.State, GameServer.User> seed, Action test)
	{
		ChatGuildTests.OnHome(seed, () => {
			Program.Command("tap LotoButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("Rare10Button") != null && ChatGuildTests.Idle(), 300));
			test();
		});
	}

	static bool Ready(string name)
	{
		return MyPageTests.Run(() => Program.Find(name) != null && ChatGuildTests.Idle(), 300);
	}

	static bool Showing(string text)
	{
		return Host.ActiveObjects().Exists(go => go.GetComponent<UILabel>()?.text.Contains(text) == true);
	}

	// A draw button touched and confirmed (the confirmation naming the gacha, if given), then the draw animation: the
	// jewel swiped down, each card's reveal touched on until the result list shows (the note of the gacha points won
	// closed).
	internal static bool Draw(string button, string gacha = null)
	{
		Program.Command("touch " + button);
		Assert.True(MyPageTests.Run(() => Program.Find("tx_c1_btn_yes") != null, 30));
		Assert.True(gacha == null || Showing("[ff0000]" + gacha + "[000000]をしますか？"));
		Program.Command("tap tx_c1_btn_yes");
		Assert.True(MyPageTests.Run(() => Host.FindActive("LotoAnimMenu(Clone)") != null, 300));
		MyPageTests.Run(() => false, 60);
		Program.Command("drag 568 600 568 0");
		for (int i = 0; i < 30 && !MyPageTests.Run(() => Host.FindActive("ResultListMenu(Clone)") != null, 40); i++) {
			if (Host.FindActive("m_Plane") != null) Program.Command("touch m_Plane");
		}
		// The summon points that a draw gives are told in a popup over the list: closed.
		if (MyPageTests.Run(() => Program.Find("tx_c1_btn_clause") != null, 90)) Program.Command("touch tx_c1_btn_clause");
		return Host.FindActive("ResultListMenu(Clone)") != null;
	}

	// An exchange: the row's button, one more than one, OK; the server's answer is shown and closed.
	internal static void Buy(string button)
	{
		Program.Command("tap " + button);
		Assert.True(MyPageTests.Run(() => Host.FindActive("m_Plus") != null, 30));
		Program.Command("tap m_Plus");
		Program.Command("tap m_Ok");
		Assert.True(MyPageTests.Run(() => Showing("×2\n[000000]と交換しました。"), 100));
		Program.Command("tap tx_c1_btn_clause");
		MyPageTests.Run(() => false, 60);
	}

	internal static int Bought(GameServer.User me, string name)
	{
		return me.Presents.Where(p => (string)p["name"] == name).Sum(p => Convert.ToInt32(p["amount"]));
	}

	// Ten draws: the jewel's multi-draw animation, each card revealed in turn, then the ten units (the player's now) in
	// the result list, with no bonus but the draw's own (it has none: the present box is not the draw's).
	[Fact]
	public void TenDrawsOnTheRareGachaAreRevealedAndListed()
	{
		GameServer.User me = null;
		OnGacha((state, player) => me = player, () => {
			Assert.True(Draw("Rare10Button"));
			var drawn = dataContainer.GachaResultList;
			Assert.Equal(10, drawn.Length);
			Assert.All(drawn, card => Assert.NotNull(me.Card(card.user_card_id)));
			Assert.True(MyPageTests.Shows("m_Labels1", drawn[0].card_name));
			Assert.False(Showing("おまけとして"));
		});
	}

	// The normal gacha (its tab among the fifteen, all on the screen) costs friend points on the server as its page says; with
	// too few left the server refuses the next draw and the page tells so.
	[Fact]
	public void TheNormalGachaIsPaidInFriendPointsUntilTheyRunShort()
	{
		GameServer.User me = null;
		OnGacha((state, player) => {
			me = player;
			player.Base["friend_point"] = 1000;
		}, () => {
			Assert.All(Host.ActiveObjects().Where(go => go.transform.parent?.name == "Grid"), tab => Assert.InRange(UICamera.ScreenPoint(tab).x, 0, Screen.width));
			Program.Command("touch Normal-1");
			Assert.True(Ready("LowSummon1"));
			Assert.True(MyPageTests.Shows("m_FP", "1000"));
			Assert.True(Draw("LowSummon1"));
			Assert.Equal(0, me.Get("friend_point"));
			Assert.Equal(2, me.Cards.Count);
			Program.Command("touch returnButton");
			Assert.True(Ready("LowSummon1"));
			Assert.True(MyPageTests.Shows("m_FP", "0"));
			Program.Command("tap LowSummon1");
			Program.Command("tap tx_c1_btn_yes");
			Assert.True(MyPageTests.Run(() => Showing("フレンドポイントが足りません。"), 100));
			Assert.Equal(2, me.Cards.Count);
		});
	}

	// The friend (the limited) gacha's page seen once, then one gacha of its pair gone from the server (its chance gacha,
	// its ten-draw): opened again from the home, the page shows the error that leads to the title, not its old draws.
	[Theory]
	[InlineData("Normal-1", 4, "LowSummon1", "FriendLotoMenu(Clone)")]
	[InlineData("Limit-1", 39, "Summon1", "LimitLotoMenu(Clone)")]
	public void APageWhoseGachaPairLostOneShowsTheErrorWhenOpenedAgain(string tab, int gone, string button, string page)
	{
		List<object> gachas = null;
		object gacha = null;
		int at = -1;
		try {
			OnGacha((state, player) => {
				gachas = state.List("gachas");
				at = gachas.FindIndex(g => Convert.ToInt32(((Obj)g)["gacha_id"]) == gone);
				gacha = gachas[at];
			}, () => {
				Program.Command("touch " + tab);
				Assert.True(Ready(button));
				gachas.Remove(gacha);
				Program.Command("touch HomeButton");
				Assert.True(MyPageTests.Run(() => Host.FindActive(page) == null && ChatGuildTests.Idle(), 300));
				Program.Command("touch LotoButton");
				Assert.True(Ready("Rare10Button"));
				Program.Command("touch " + tab);
				Assert.True(MyPageTests.Run(() => Showing("タイトルに戻ります。"), 300), Program.Screen());
				Assert.False(MyPageTests.Run(() => Host.FindActive(page) != null, 60));
			});
		} finally {
			if (gacha != null && !gachas.Contains(gacha)) gachas.Insert(at, gacha);
		}
	}

	// Each special gacha's page (its prefab from LotoMenu.xml) draws to the result list, the unit the player's, then
	// the page comes back (the step-up's after its meter has shown the draw's progress).
	[Theory]
	[InlineData("StepUp2", "StepUp1Button", "StepUpMeter(Clone)/EndCollider")]
	[InlineData("Select5", "Select1Button", null)]
	[InlineData("Medal6", "MySummon1Click", null)]
	[InlineData("Fortune8", "Fortune1Button", "MyBonusPopup/OKButton")]
	public void ASpecialGachaIsDrawnToItsResultListAndBack(string tab, string button, string popup)
	{
		GameServer.User me = null;
		OnGacha((state, player) => me = player, () => {
			Program.Command("tap " + tab);
			Assert.True(Ready(button));
			// The popup a page opens with (the step-up's meter, the fortune's bonus), over the page, closed by its touch.
			if (popup != null) {
				Assert.True(MyPageTests.Run(() => Program.Find(popup) != null, 150));
				Program.Command("touch " + popup);
				Assert.True(MyPageTests.Run(() => Program.Find(popup) == null, 150));
			}
			Assert.True(Draw(button));
			Assert.NotNull(me.Card(Assert.Single(dataContainer.GachaResultList).user_card_id));
			Program.Command("tap returnButton");
			for (int i = 0; i < 5 && !MyPageTests.Run(() => Program.Find(button) != null && ChatGuildTests.Idle(), 100); i++) {
				Program.Command("tap EndCollider");
			}
			Assert.True(Ready(button));
		});
	}

	// The event, killer, army and element gachas' pages (their prefabs from LotoMenu.xml) in place of the rare one's: the
	// army's (element's) page first chooses an army (element), whose own gacha the confirmation names; the unit drawn is
	// of that gacha's lineup and the jewels are spent on the server; back on the page, the next draw is refused for too
	// few jewels by the page's own check, and the server gives no more. While the page loads, the rare page still under it
	// takes no touch: its draw touched draws nothing.
	[Theory]
	[InlineData("Event11", null, "Rare1Button", "イベントガチャ")]
	[InlineData("Killer12", null, "Rare1Button", "キラーガチャ")]
	[InlineData("Army13", "LancerArmyButton", "Army1Button", "槍兵ガチャ")]
	[InlineData("Element14", "GreenElementButton", "Element1Button", "風属性ガチャ")]
	public void AGachaKindIsDrawnOnItsPageUntilTheJewelsRunShort(string tab, string choice, string button, string gacha)
	{
		GameServer.User me = null;
		List<int> lineup = null;
		OnGacha((state, player) => {
			me = player;
			player.Base["juel"] = 5;
			lineup = GameServer.State.Ints(state.List("gachas").Cast<Obj>().First(g => (string)g["name"] == gacha)["lineup"]);
		}, () => {
			Program.Command("touch " + tab);
			MyPageTests.Run(() => false, 3);
			Program.Command("touch Rare1Button");
			Assert.False(MyPageTests.Run(() => Program.Find("tx_c1_btn_yes") != null, 30));
			Assert.True(Ready(button));
			if (choice != null) {
				Program.Command("touch " + choice);
				Assert.True(MyPageTests.Run(() => Program.Find(choice) == null, 30));
			}
			Assert.True(Draw(button, gacha));
			var drawn = Assert.Single(dataContainer.GachaResultList);
			Assert.Contains(drawn.card_id, lineup);
			Assert.True(MyPageTests.Shows("m_Labels1", drawn.card_name));
			Assert.Equal(0, me.Get("juel"));
			Program.Command("touch returnButton");
			Assert.True(Ready(button));
			Program.Command("touch " + button);
			Assert.True(MyPageTests.Run(() => Showing("ジュエルが不足しています。"), 30));
			Assert.Equal(2, me.Cards.Count);
		});
	}

	// The medal gacha's select opens the choice of its unit: a unit's card touched shows the unit, its select sends the
	// choice, and the draw (paid with a medal) gives that unit.
	[Fact]
	public void TheMedalGachaGivesTheUnitChosenInItsWindow()
	{
		GameServer.User me = null;
		int medals = 0;
		OnGacha((state, player) => {
			me = player;
			medals = player.Item(101);
		}, () => {
			Program.Command("touch Medal6");
			Assert.True(Ready("MySelectClick"));
			Program.Command("touch MySelectClick");
			Assert.True(MyPageTests.Run(() => Program.Find("unitcard_1002") != null && ChatGuildTests.Idle(), 100));
			Program.Command("touch unitcard_1002");
			Assert.True(MyPageTests.Run(() => MyPageTests.Shows("MyUnitCardName", "剣聖アレン"), 100));
			// A touch on the info window away from its buttons, over the select window's lancer filter beneath it, changes nothing.
			Program.Command("touch LancerArmyButton");
			Assert.False(MyPageTests.Run(() => Host.FindActive("GachaEffectWindow") != null, 30));
			Assert.True(MyPageTests.Shows("MyUnitCardName", "剣聖アレン") && Host.FindActive("R5SelectMedalWindow(Clone)") != null && Program.Find("unitcard_1002") != null);
			Assert.Equal(medals, me.Item(101));
			Program.Command("touch SelectButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("GachaEffectWindow") != null, 300));
			Assert.Equal(1002, Assert.Single(dataContainer.GachaResultList).card_id);
			Assert.NotNull(me.Card(dataContainer.GachaResultList[0].user_card_id));
			Assert.Equal(medals - 1, me.Item(101));
		});
	}

	// A box draw takes its unit out of the box (its window shows it drawn); the window's reset, confirmed, puts every
	// unit back.
	[Fact]
	public void TheBoxGachaGivesEachUnitOnceUntilItIsReset()
	{
		GameServer.User me = null;
		OnGacha((state, player) => me = player, () => {
			Program.Command("tap Box4");
			Assert.True(Ready("Select1Button"));
			Assert.True(Draw("Select1Button"));
			var drawn = (List<object>)((Obj)me.Settings["gacha_4"])["drawn"];
			Assert.Single(drawn);
			Program.Command("tap returnButton");
			Assert.True(Ready("SelectUnitAreaButton"));
			Program.Command("tap SelectUnitAreaButton");
			Assert.True(MyPageTests.Run(() => Host.FindActive("ResetButton") != null, 30));
			Assert.Equal(Convert.ToInt32(drawn[0]) < 5, MyPageTests.Shows("unitNumText", "0/1"));
			Program.Command("tap ResetButton");
			Program.Command("tap tx_c1_btn_yes");
			Assert.True(MyPageTests.Run(() => ((List<object>)((Obj)me.Settings["gacha_4"])["drawn"]).Count == 0 && !MyPageTests.Shows("unitNumText", "0/1"), 100));
		});
	}

	// After a scratch gacha's draw the sheet shows: a cell tapped twice is scratched (kept on the server's sheet with the
	// panel the draw won), its show tapped away.
	[Fact]
	public void AScratchDrawLetsThePlayerScratchACellOfTheSheet()
	{
		GameServer.User me = null;
		OnGacha((state, player) => me = player, () => {
			Program.Command("tap Scratch7");
			Assert.True(Ready("SummonButton"));
			Assert.True(Draw("SummonButton"));
			Assert.True(MyPageTests.Run(() => Host.FindActive("m_Clicks3") != null, 100));
			Program.Command("tap m_Clicks3");
			Program.Command("tap m_Clicks3");
			Assert.True(MyPageTests.Run(() => Program.Find("loto_sheet_kezuri_anim(Clone)/m_Click") != null, 100));
			var sheet = ((List<object>)((Obj)me.Settings["gacha_7"])["sheet"]).Cast<Obj>();
			Assert.Equal(3, Convert.ToInt32(Assert.Single(sheet)["scratched_pos"]));
			MyPageTests.Run(() => false, 40);
			Program.Command("tap loto_sheet_kezuri_anim(Clone)/m_Click");
			Assert.True(MyPageTests.Run(() => Host.FindActive("PlayScratch(Clone)") == null, 60));
		});
	}

	// The scratch gacha's page whose sheet the server refuses (its ten-draw gone from the server since the gacha's list
	// came): the page still opens, its sheet empty.
	[Fact]
	public void TheScratchPageOpensWhenItsSheetIsRefused()
	{
		List<object> gachas = null;
		object ten = null;
		int at = -1;
		try {
			OnGacha((state, player) => {
				gachas = state.List("gachas");
				at = gachas.FindIndex(g => Convert.ToInt32(((Obj)g)["gacha_id"]) == 21);
				ten = gachas[at];
			}, () => {
				gachas.Remove(ten);
				Program.Command("tap Scratch7");
				Assert.True(Ready("SummonButton"), Program.Screen());
			});
		} finally {
			if (ten != null && !gachas.Contains(ten)) gachas.Insert(at, ten);
		}
	}

	// Two of an item bought in the gacha-point shop, the ticket trade's normal, duel and tower panels, each paid in its
	// own points and sent to the present box; a row the player can't pay for is greyed and refuses the tap.
	[Fact]
	public void TwoOfAnItemAreBoughtInEachExchangeShop()
	{
		GameServer.User me = null;
		OnGacha((state, player) => {
			me = player;
			player.Base["gacha_point"] = 10;
		}, () => {
			Program.Command("tap tradeButton");
			Assert.True(Ready("ChangeButton#2"));
			Buy("ChangeButton#2");
			Assert.Equal(2, me.Get("gacha_point"));
			Assert.Equal(2, Bought(me, "力の種"));
			Assert.False(UICamera.Tap(Program.Find("ChangeButton")));
			Program.Command("tap returnButton");
			Assert.True(Ready("Trade-1"));
			Program.Command("tap Trade-1");
			Assert.True(Ready("ChangeNormal"));
			Buy("ChangeButton");
			Assert.Equal(30, me.Get("medal"));
			Assert.Equal(2, Bought(me, "昇華の石"));
			Program.Command("tap ChangeDuel");
			MyPageTests.Run(() => false, 30);
			Buy("ChangeButton#2");
			Assert.Equal(14, me.Get("d_ticket"));
			Assert.Equal(2, Bought(me, "交換メダル"));
			Program.Command("tap ChangeTower");
			MyPageTests.Run(() => false, 30);
			Buy("ChangeButton");
			Assert.Equal(10, me.Get("t_ticket"));
			Assert.Equal(4, Bought(me, "力の種"));
		});
	}

	// The duel panel's medal row gone from the server's list while its unit's row remains: after a buy of an item there,
	// the reload still shows the unit's row.
	[Fact]
	public void TheDuelShopsUnitRowStaysWhenItsMedalRowIsGone()
	{
		Obj shop = null;
		object medals = null;
		GameServer.User me = null;
		try {
			OnGacha((state, player) => {
				shop = state.Section("duel_shop");
				medals = shop["medals"];
				me = player;
			}, () => {
				Program.Command("tap tradeButton");
				Assert.True(Ready("ChangeButton#2"));
				Program.Command("tap returnButton");
				Assert.True(Ready("Trade-1"));
				Program.Command("tap Trade-1");
				Assert.True(Ready("ChangeNormal"));
				Program.Command("tap ChangeDuel");
				Assert.True(MyPageTests.Run(() => MyPageTests.Shows("MyDetailLabel", "決闘の交換所のユニット。") && ChatGuildTests.Idle(), 100));
				shop["medals"] = new List<object>();
				Buy("ChangeButton#3");
				Assert.Equal(2, Bought(me, "攻撃の種"));
				Assert.True(MyPageTests.Run(() => ChatGuildTests.Idle(), 100));
				Assert.True(MyPageTests.Shows("MyDetailLabel", "決闘の交換所のユニット。"), Program.Screen());
			});
		} finally {
			if (shop != null) shop["medals"] = medals;
		}
	}

	// The jewel shop lists the server's packs; a tapped pack goes to the billing service, which refuses it unpaid, and
	// nothing is credited.
	[Fact]
	public void TheJewelShopListsItsPacksAndATappedPackIsRefusedUnpaid()
	{
		GameServer.User me = null;
		int jewels = 0;
		BillingResult refused = null;
		Action<BillingResult> purchased = result => refused = result;
		AndroidInAppPurchaseManager.ActionProductPurchased += purchased;
		try {
			OnGacha((state, player) => {
				me = player;
				jewels = player.Get("juel");
			}, () => {
				Program.Command("tap shopButton");
				Assert.True(MyPageTests.Run(() => MyPageTests.Shows("m_Title", "ジュエル60個") && Host.FindActive("m_Ok") != null, 300));
				Program.Command("tap m_Ok");
				Program.Command("tap ジュエル10個");
				Assert.True(MyPageTests.Run(() => refused != null && ChatGuildTests.Idle(), 100));
				Assert.False(refused.IsSuccess);
				MyPageTests.Run(() => false, 30);
				Assert.Equal(jewels, me.Get("juel"));
				Assert.Equal(jewels, dataContainer.UserBase.juel);
			});
		} finally {
			AndroidInAppPurchaseManager.ActionProductPurchased -= purchased;
		}
	}

	// A player who hasn't seen the gacha guide opens the gacha: the guide's taps lead through the rare, friend, trade and
	// beginner step-up pages to its last line, and it is marked seen.
	[Fact]
	public void TheGachaGuideWalksThroughTheGachaPagesToItsEnd()
	{
		ChatGuildTests.OnHome((state, player) => { }, () => {
			MyPageTutorialData.Set(MyPageTutorialData.TutorialType.GachaTop, false);
			Program.Command("tap LotoButton");
			var pages = new HashSet<string>();
			string last = null;
			while (MyPageTests.Run(() => Host.FindActive("Click(Clone)") != null, 300)) {
				MyPageTests.Run(() => false, 10);
				last = Host.FindActive("Message").GetComponent<UILabel>().text;
				pages.UnionWith(new[] { "FriendLotoMenu(Clone)", "TradeMenu(Clone)", "LotoMenuBeginnerSU(Clone)" }.Where(page => Host.FindActive(page) != null));
				Program.Command("tap Click(Clone)");
			}
			Assert.Contains("召喚の説明はこれで終わり", last);
			Assert.Equal(3, pages.Count);
			Assert.True(MyPageTutorialData.Get(MyPageTutorialData.TutorialType.GachaTop));
		});
	}
}
